using System;
using DRAVEVIO.Robotics.ProductionScreen.Base;

namespace DRAVEVIO.Robotics.ProductionScreen
{
	/// <summary>
	/// Attention Request class used as a base of inheritance for other specialised request
	/// </summary>
	internal class AttentionRequest
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AttentionRequest"/> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="priority">The priority.</param>
		internal AttentionRequest(object entity, AttentionRequestPriority priority)
		{
			// The timestamp breaks ties between equal priorities in AttentionCollection, so it is
			// taken at construction and cannot be changed later.
			TimeStamp = System.DateTime.Now;
			Priority = priority;
			Entity = entity;
		}
		/// <summary>
		/// Creates an empty <see cref="AttentionRequest"/> instance for none-state
		/// </summary>
		internal static AttentionRequest Empty
		{
			// Each call builds a new instance, so an empty request must be checked through
			// IsEmpty, never by comparing references.
			get { return (new AttentionRequest(null, AttentionRequestPriority.Normal) { IsEmpty = true }); }
		}

		#endregion

		#region Data Members

		/// <summary>
		/// True, if empty
		/// </summary>
		private bool _isEmpty = false;
		/// <summary>
		/// The <see cref="DateTime"/> of request.
		/// </summary>
		private DateTime _timeStamp = DateTime.Now;

		/// <summary>
		/// The priority of the request.
		/// </summary>
		private AttentionRequestPriority _activationPriority = AttentionRequestPriority.Normal;

		/// <summary>
		/// The entity making the request.
		/// </summary>
		private object _entity = null;

		#endregion

		#region Properties

		/// <summary>
		/// Indicates if an attention request is "none" or not
		/// </summary>
		internal bool IsEmpty
		{
			get { return _isEmpty; }
			// The private setters leave a request fixed once created; a new priority means
			// replacing the request.
			private set { _isEmpty = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="DateTime"/> when widget requested.
		/// </summary>
		/// <value>The timestamp.</value>
		internal DateTime TimeStamp
		{
			get { return _timeStamp; }
			private set { _timeStamp = value; }
		}

		/// <summary>
		/// Gets or sets the request <see cref="AttentionRequestPriority"/>.
		/// </summary>
		/// <value>The priority.</value>
		internal AttentionRequestPriority Priority
		{
			get { return _activationPriority; }
			private set { _activationPriority = value; }
		}

		/// <summary>
		/// Gets or sets the entity.
		/// </summary>
		/// <value>The entity.</value>
		internal object Entity
		{
			get { return _entity; }
			private set { _entity = value; }
		}		
		#endregion
	}

	/// <summary>
	/// Represents store information on TP apps needing attention request
	/// </summary>
	internal class AppAttentionRequest : AttentionRequest
	{
		#region Constructors and Init

		/// <summary>
		/// Initializes a new instance of the <see cref="AppAttentionRequest"/> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="priority">The priority.</param>
		/// <param name="startApp">if set to <c>true</c> [start app].</param>
		/// <param name="appName">Name of the app.</param>
		/// <param name="viewApp">if set to <c>true</c> [view app].</param>
		internal AppAttentionRequest(object entity, AttentionRequestPriority priority, bool startApp,
									 string appName, bool viewApp): base(entity, priority)
		{
			// AppName is what ProcessNextRequest uses to find the app button again, so it has to
			// match the button's application name.
			StartApp = startApp;
			AppName = appName;
			ViewApp = viewApp;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets a value indicating whether [start app].
		/// </summary>
		/// <value><c>true</c> if [start app]; otherwise, <c>false</c>.</value>
		internal bool StartApp
		{
			get { return _startApp; }
			set { _startApp = value; }
		}

		/// <summary>
		/// Gets or sets the name of the app.
		/// </summary>
		/// <value>The name of the app.</value>
		internal string AppName
		{
			get { return _appName; }
			set { _appName = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [view app].
		/// </summary>
		/// <value><c>true</c> if [view app]; otherwise, <c>false</c>.</value>
		internal bool ViewApp
		{
			get { return _viewApp; }
			set { _viewApp = value; }
		}			

		#endregion

		#region Data Members

		/// <summary>
		/// Field for <see cref="StartApp"/> Property
		/// </summary>
		bool _startApp;

		/// <summary>
		/// Field for <see cref="AppName"/> Property
		/// </summary>
		string _appName;

		/// <summary>
		/// Field for <see cref="ViewApp"/> Property
		/// </summary>
		bool _viewApp;
			
		#endregion
	}
}
