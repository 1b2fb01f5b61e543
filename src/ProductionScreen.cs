using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.ProductionScreen
{
	/// <summary>
	/// The production screen: the main button, the widgets of the active widget page, the app bar
	/// of the active app page, and the control of the app in view over the widgets.
	/// </summary>
	public class ProductionScreen : TpsControl
	{
		#region Constructors and Init

		/// <summary>
		/// Builds the screen and makes it the instance that the attention manager and the
		/// operator-message listener reach.
		/// </summary>
		public ProductionScreen()
		{
			Instance = this;
			_tpsRM = new TpsResourceManager("DRAVEVIO.Robotics.ProductionScreen.ProductionScreenTexts", typeof(ProductionScreen).Assembly);

			_widgetArea = new FlowLayoutPanel() { Dock = DockStyle.Fill, AutoScroll = true };
			_appBar = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 56 };
			_mainButton = new Button() { Dock = DockStyle.Top, Height = 48, Text = "Production Screen", UseVisualStyleBackColor = false };
			_normalColor = _mainButton.BackColor;
			// Docking runs from the last control to the first, so the widget area fills what the
			// main button and the app bar leave.
			Controls.Add(_widgetArea);
			Controls.Add(_appBar);
			Controls.Add(_mainButton);

			_blinkTimer = new Timer() { Interval = BLINKINTERVAL };
			_blinkTimer.Tick += delegate
			{
				_mainButton.BackColor = _mainButton.BackColor == BLINKCOLOR ? _normalColor : BLINKCOLOR;
			};
		}

		/// <summary>
		/// Shows widget page 1 and app page 1.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			ActivateWidgetPage(1);
			ActivateAppPage(1);
		}

		/// <summary>
		/// Tears the attention manager and the operator-message listener down.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					if (_attention != null)
						_attention.TearDown();
					_attention = null;
					if (_opListener != null)
						_opListener.TearDown();
					_opListener = null;
				}
				catch (Exception e)
				{
					ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				}
				_blinkTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Name of current Module
		/// </summary>
		internal const string CURRENT_MODULE = "ProductionScreen";

		/// <summary>
		/// Number of app buttons on an app page.
		/// </summary>
		internal const int APPSPERPAGE = 4;

		/// <summary>
		/// Main button blink interval in milliseconds.
		/// </summary>
		private const int BLINKINTERVAL = 500;

		/// <summary>
		/// Colour the blinking main button alternates with its own.
		/// </summary>
		private static readonly Color BLINKCOLOR = Color.Orange;

		/// <summary>
		/// The screen that is shown.
		/// </summary>
		public static ProductionScreen Instance;

		/// <summary>
		/// The widgets, handed in by the host.
		/// </summary>
		public static List<WidgetInfo> Widgets;

		/// <summary>
		/// The app buttons, handed in by the host.
		/// </summary>
		public static List<AppButton> Apps;

		/// <summary>
		/// The attention manager, once created.
		/// </summary>
		internal IProdScrAttentionAPI _attention;

		/// <summary>
		/// The operator-message listener, once created.
		/// </summary>
		internal IProdScrOpListenerAPI _opListener;

		/// <summary>
		/// The screen's localized texts.
		/// </summary>
		internal TpsResourceManager _tpsRM;

		/// <summary>
		/// The main button, which blinks on request.
		/// </summary>
		internal Button _mainButton;

		/// <summary>
		/// Alternates the main button's colour while it blinks.
		/// </summary>
		internal Timer _blinkTimer;

		/// <summary>
		/// The main button's own colour.
		/// </summary>
		private Color _normalColor;

		/// <summary>
		/// Holds the widgets.
		/// </summary>
		private FlowLayoutPanel _widgetArea;

		/// <summary>
		/// Holds the app buttons.
		/// </summary>
		private FlowLayoutPanel _appBar;

		/// <summary>
		/// The active widget page and app page.
		/// </summary>
		private int _widgetPage, _appPage;

		/// <summary>
		/// The app whose control is in view, or null.
		/// </summary>
		private TpsControl _appInView;

		/// <summary>
		/// The view stored by <see cref="StoreCurrentView"/>, or null.
		/// </summary>
		private Tuple<int, int, TpsControl> _storedView;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of app pages that the apps fill.
		/// </summary>
		internal int NumberOfAppPages
		{
			get { return Apps == null ? 0 : (Apps.Count + APPSPERPAGE - 1) / APPSPERPAGE; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Stores the active widget page, the active app page and the app in view.
		/// </summary>
		internal void StoreCurrentView()
		{
			_storedView = Tuple.Create(_widgetPage, _appPage, _appInView);
		}

		/// <summary>
		/// Brings the stored view back; nothing changes when none is stored.
		/// </summary>
		internal void RestoreStoredView()
		{
			if (_storedView == null)
				return;
			ActivateWidgetPage(_storedView.Item1);
			ActivateAppPage(_storedView.Item2);
			ViewApp(_storedView.Item3);
			_storedView = null;
		}

		/// <summary>
		/// Shows the widget's page, takes any app out of view and focuses the widget.
		/// </summary>
		internal void FocusOnWidget(WidgetForm widget)
		{
			ActivateWidgetPage(FindWidgetPage(widget));
			ViewApp(null);
			widget.Focus();
		}

		/// <summary>
		/// Adds the app's control to the screen, out of view, and marks the app running.
		/// </summary>
		internal void StartApp(AppButton btn)
		{
			btn.Application.Visible = false;
			btn.Application.Dock = DockStyle.Fill;
			Controls.Add(btn.Application);
			btn.RunningState = true;
		}

		/// <summary>
		/// Shows the app page that holds the app's button and focuses the button; with
		/// <paramref name="viewApp"/> the app's control comes into view.
		/// </summary>
		internal void FocusOnApp(TpsControl app, bool viewApp)
		{
			int index = Apps.FindIndex(delegate(AppButton x) { return x.Application == app; });
			ActivateAppPage(index / APPSPERPAGE + 1);
			Apps[index].Focus();
			if (viewApp)
				ViewApp(app);
		}

		/// <summary>
		/// Takes the app out of view if it is in view.
		/// </summary>
		internal void ReleaseFocusOnApp(TpsControl app)
		{
			if (_appInView == app)
				ViewApp(null);
		}

		/// <summary>
		/// Brings <paramref name="app"/> into view over the widgets, or no app when null.
		/// </summary>
		private void ViewApp(TpsControl app)
		{
			if (_appInView != null)
				_appInView.Visible = false;
			_appInView = app;
			if (app != null)
			{
				app.Visible = true;
				app.BringToFront();
			}
		}

		/// <summary>
		/// Starts the main button blinking.
		/// </summary>
		internal void EnableBlink()
		{
			_blinkTimer.Start();
		}

		/// <summary>
		/// Stops the main button blinking; from another thread it is handed to the screen's thread.
		/// </summary>
		internal void DisableBlink()
		{
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(DisableBlink));
				return;
			}
			_blinkTimer.Stop();
			_mainButton.BackColor = _normalColor;
		}

		/// <summary>
		/// Restores and activates the screen's window.
		/// </summary>
		internal void BringMainToFront()
		{
			Form window = FindForm();
			window.WindowState = FormWindowState.Normal;
			window.Activate();
		}

		/// <summary>
		/// Minimizes the screen's window.
		/// </summary>
		internal void SendMainToBack()
		{
			FindForm().WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// Finds the page of a registered widget; -1 when it is not registered.
		/// </summary>
		internal int FindWidgetPage(TpsControl widget)
		{
			WidgetInfo info = Widgets == null ? null : Widgets.Find(delegate(WidgetInfo x) { return x.Widget == widget; });
			return info == null ? -1 : info.Page;
		}

		/// <summary>
		/// Shows the widgets of <paramref name="page"/>.
		/// </summary>
		internal bool ActivateWidgetPage(int page)
		{
			if (Widgets == null)
				return false;
			foreach (WidgetInfo info in Widgets)
			{
				if (info.Widget.Parent != _widgetArea)
					_widgetArea.Controls.Add(info.Widget);
				info.Widget.Visible = info.Page == page;
			}
			_widgetPage = page;
			return true;
		}

		/// <summary>
		/// Shows the app buttons of <paramref name="page"/>.
		/// </summary>
		internal bool ActivateAppPage(int page)
		{
			if (Apps == null)
				return false;
			for (int i = 0; i < Apps.Count; i++)
			{
				if (Apps[i].Parent != _appBar)
					_appBar.Controls.Add(Apps[i]);
				Apps[i].Visible = i / APPSPERPAGE + 1 == page;
			}
			_appPage = page;
			return true;
		}

		#endregion
	}
}
