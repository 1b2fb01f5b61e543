using System.Windows.Forms;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.ProductionScreen
{
	/// <summary>
	/// A widget that the host hands to the production screen, and the page it is shown on.
	/// </summary>
	public class WidgetInfo
	{
		/// <summary>
		/// Gets or sets the widget.
		/// </summary>
		public WidgetForm Widget { get; set; }

		/// <summary>
		/// Gets or sets the widget's name.
		/// </summary>
		public string WidgetName { get; set; }

		/// <summary>
		/// Gets or sets the widget page, counted from 1.
		/// </summary>
		public int Page { get; set; }
	}

	/// <summary>
	/// Describes a TP app.
	/// </summary>
	public class AppInfo
	{
		/// <summary>
		/// Gets or sets the app's name.
		/// </summary>
		public string ApplicationName { get; set; }
	}

	/// <summary>
	/// The button of a TP app in the production screen's app bar.
	/// </summary>
	public class AppButton : Button
	{
		/// <summary>
		/// Gets or sets the app's description.
		/// </summary>
		public AppInfo AppInfo { get; set; }

		/// <summary>
		/// Gets or sets the app's control.
		/// </summary>
		public TpsControl Application { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the app is started.
		/// </summary>
		public bool RunningState { get; set; }
	}

	/// <summary>
	/// Settings of the production screen.
	/// </summary>
	public static class ProductionScreenSettings
	{
		/// <summary>
		/// Gets or sets the number of widget pages.
		/// </summary>
		public static int NumberOfWidgetPages { get; set; } = 2;
	}
}
