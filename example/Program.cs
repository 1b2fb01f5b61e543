using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.ProductionScreen;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace ProductionScreenExample
{
	/// <summary>
	/// The host's part: a window with the production screen, its widgets and its apps.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Runs the window; closing it disposes the screen.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.Run(CreateWindow());
		}

		/// <summary>
		/// Creates the window and the screen in it, and hands the screen its widgets and apps.
		/// </summary>
		public static Form CreateWindow()
		{
			Form window = new Form() { Text = "Production Screen", ClientSize = new Size(640, 480) };
			window.Controls.Add(new ProductionScreen() { Dock = DockStyle.Fill });
			ProductionScreen.Widgets = new List<WidgetInfo>()
			{
				new WidgetInfo() { Widget = Labelled(new WidgetForm(), "Cycle time"), WidgetName = "Cycle time", Page = 1 },
				new WidgetInfo() { Widget = Labelled(new WidgetForm(), "Parts"), WidgetName = "Parts", Page = 1 },
				new WidgetInfo() { Widget = Labelled(new WidgetForm(), "Signals"), WidgetName = "Signals", Page = 2 },
			};
			ProductionScreen.Apps = new List<AppButton>()
			{
				new AppButton() { Text = "Jogging", AppInfo = new AppInfo() { ApplicationName = "Jogging" }, Application = Labelled(new TpsControl(), "Jogging app") },
				new AppButton() { Text = "Program", AppInfo = new AppInfo() { ApplicationName = "Program" }, Application = Labelled(new TpsControl(), "Program app") },
			};
			return window;
		}

		/// <summary>
		/// Shows <paramref name="text"/> on <paramref name="control"/>.
		/// </summary>
		private static T Labelled<T>(T control, string text) where T : TpsControl
		{
			control.BorderStyle = BorderStyle.FixedSingle;
			control.Controls.Add(new Label() { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
			return control;
		}
	}
}
