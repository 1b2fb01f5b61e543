using DRAVEVIO.Robotics.ProductionScreen.Base;

namespace DRAVEVIO.Robotics.ProductionScreen
{
	/// <summary>
	/// Represents store information on widgets needing attention request
	/// </summary>
	internal class WidgetAttentionRequest : AttentionRequest
	{
		/// <summary>
		/// The type alone tells ProcessNextRequest to focus a widget rather than an app.
		/// </summary>
		internal WidgetAttentionRequest(object entity, AttentionRequestPriority priority)
			: base(entity, priority)
		{ 
		}
	}
}
