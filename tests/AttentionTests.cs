/*
 * Tests the attention manager against a live production screen. Each test opens the host window in
 * a using block and makes requests through AttentionManager, or through the IProdScrAttentionAPI
 * the screen calls. It then asserts on which widgets and app controls are visible or focused, on
 * the screen's blink timer, and on the request counts. The expectations rely on the host's setup:
 * Host.Widget(2) is the widget named "Signals" on widget page 2, and the two apps "Jogging" and
 * "Program" share one app page.
 */
using System.Diagnostics;
using System.Windows.Forms;
using DRAVEVIO.Robotics.ProductionScreen;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;
using Xunit;

namespace ProductionScreenTests
{
	public class AttentionTests
	{
		/// <summary>
		/// Short aliases for the priorities; in the enum, ReadOnly is below Normal, which is below
		/// High.
		/// </summary>
		private const AttentionRequestPriority ReadOnly = AttentionRequestPriority.ReadOnly;
		private const AttentionRequestPriority Normal = AttentionRequestPriority.Normal;
		private const AttentionRequestPriority High = AttentionRequestPriority.High;

		/// <summary>
		/// Both properties call GetAttentionManager: this one exposes the request methods, and Api
		/// exposes only what the screen itself calls.
		/// </summary>
		private static AttentionManager Attention
		{
			get { return AttentionManager.GetAttentionManager(); }
		}

		private static IProdScrAttentionAPI Api
		{
			get { return AttentionManager.GetAttentionManager(); }
		}

		/// <summary>
		/// Reads the screen's static Apps list, so index 0 is the "Jogging" button and index 1 the
		/// "Program" button.
		/// </summary>
		private static AppButton App(int index)
		{
			return ProductionScreen.Apps[index];
		}

		[Fact]
		public void RequestWidgetFocusShowsItsPageAndFocusesIt()
		{
			using (Host.Start())
			{
				// With nothing queued, a ReadOnly request still shows page 2 and focuses the
				// widget, but it is not counted as a focus request.
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestWidgetFocus(Host.Widget(2), ReadOnly));
				Assert.True(Host.Widget(2).Visible && Host.Widget(2).Focused);
				Assert.Equal(0, Api.GetNumberOfFocusRequests());

				// A Normal request moves the view to page 1, which hides widget 2.
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestWidgetFocus(Host.Widget(0), Normal));
				Assert.True(Host.Widget(0).Focused);
				Assert.False(Host.Widget(2).Visible);

				// ReadOnly does not move focus while a request is queued
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestWidgetFocus(Host.Widget(2), ReadOnly));
				Assert.False(Host.Widget(2).Visible);
				Assert.Equal(1, Api.GetNumberOfFocusRequests());
			}
		}

		[Fact]
		public void RequestWidgetFocusByNameGivesTheWidgetAsCookie()
		{
			using (Host.Start())
			{
				object cookie;
				// The by-name request hands back the matched widget through the cookie.
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestWidgetFocusByName("Signals", Normal, out cookie));
				Assert.Same(Host.Widget(2), cookie);
				Assert.True(Host.Widget(2).Visible && Host.Widget(2).Focused);

				// Repeating the same name at the same priority is refused, and the cookie then
				// does not hold the widget.
				Assert.Equal(AttentionRequestReply.AlreadyInUse, Attention.RequestWidgetFocusByName("Signals", Normal, out cookie));
				Assert.NotSame(Host.Widget(2), cookie);
			}
		}

		[Fact]
		public void RequestAppFocusStartsTheAppAndViewsIt()
		{
			using (Host.Start())
			{
				// With both flags true, the app is started, its control comes into view and its
				// button is focused.
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestAppFocus(App(0).Application, Normal, true, true));
				Assert.True(App(0).RunningState);
				Assert.True(App(0).Application.Visible);
				Assert.True(App(0).Focused);
			}
		}

		[Fact]
		public void RequestAppFocusByNameGivesTheAppAsCookie()
		{
			using (Host.Start())
			{
				object cookie;
				// With the last flag false, the app still starts and its button is focused, but
				// its control stays hidden.
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestAppFocusByName("Program", Normal, true, false, out cookie));
				Assert.Same(App(1).Application, cookie);
				Assert.True(App(1).RunningState && App(1).Focused);
				Assert.False(App(1).Application.Visible);

				Assert.Equal(AttentionRequestReply.AppNotFound, Attention.RequestAppFocusByName("Welding", Normal, true, false, out cookie));
				Assert.NotSame(App(1).Application, cookie);
			}
		}

		[Fact]
		public void ReleaseFocusHandsOnToTheNextRequestThenRestoresTheView()
		{
			using (Host.Start())
			{
				// A Normal widget request is queued first, so the High app request then takes the
				// view.
				Attention.RequestWidgetFocus(Host.Widget(2), Normal);
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestAppFocus(App(0).Application, High, true, true));
				Assert.True(App(0).Application.Visible);

				// Releasing the app hides its control and passes focus on to the queued widget
				// request.
				Api.ReleaseFocus(App(0).Application);
				Assert.False(App(0).Application.Visible);
				Assert.True(Host.Widget(2).Visible && Host.Widget(2).Focused);

				// Releasing the last request brings back page 1 and leaves the queue empty.
				Attention.ReleaseFocus(Host.Widget(2));
				Assert.True(Host.Widget(0).Visible);
				Assert.False(Host.Widget(2).Visible);
				Assert.Equal(0, Api.GetNumberOfFocusRequests());
			}
		}

		[Fact]
		public void ButtonBlinkStopsByItself()
		{
			using (Host.Start())
			{
				ProductionScreen screen = ProductionScreen.Instance;
				// A second blink request from the same sender is refused while the first one runs.
				// The blink is expected to stop by itself, leaving no blink request counted.
				Assert.Equal(AttentionRequestReply.Ok, Attention.ButtonBlink(this, 1));
				Assert.True(screen._blinkTimer.Enabled);
				Assert.Equal(AttentionRequestReply.AlreadyInUse, Attention.ButtonBlink(this, 1));

				Host.PumpUntil(delegate { return !screen._blinkTimer.Enabled; });
				Assert.False(screen._blinkTimer.Enabled);
				Assert.Equal(0, Api.GetNumberOfBlinkRequests());
			}
		}

		[Fact]
		public void ButtonBlinkLastsWhileAnySenderIsSubscribed()
		{
			using (Host.Start())
			{
				ProductionScreen screen = ProductionScreen.Instance;
				object first = new object(), second = new object();
				// Blinking is a per-sender subscription; the timer keeps running until every
				// subscriber has disabled it.
				Assert.Equal(AttentionRequestReply.Ok, Attention.EnableButtonBlink(first));
				Api.EnableButtonBlink(second);
				Assert.True(screen._blinkTimer.Enabled);

				Attention.DisableButtonBlink(first);
				Assert.True(screen._blinkTimer.Enabled);
				Assert.Equal(AttentionRequestReply.Ok, Api.DisableButtonBlink(second));
				Assert.False(screen._blinkTimer.Enabled);
			}
		}

		[Fact]
		public void SendMainToBackMinimizesAndBringMainToFrontRestores()
		{
			// Minimizing needs a window manager; the request is repeated until it has taken the window
			Process windowManager = Process.Start("openbox");
			try
			{
				using (Form window = Host.Start())
				{
					// The reply is checked inside the condition, so the minimize request is sent
					// again until the window reports Minimized.
					Host.PumpUntil(delegate { return Attention.SendMainToBack() == ActivationRequestReply.Ok && window.WindowState == FormWindowState.Minimized; });
					Assert.Equal(FormWindowState.Minimized, window.WindowState);
					Assert.Equal(ActivationRequestReply.Ok, Attention.BringMainToFront());
					Host.PumpUntil(delegate { return window.WindowState == FormWindowState.Normal; });
					Assert.Equal(FormWindowState.Normal, window.WindowState);
				}
			}
			finally
			{
				// Runs in finally, so the window manager process ends even when an assertion
				// fails.
				windowManager.Kill();
			}
		}

		[Fact]
		public void PagesAreFoundAndSelectedUnlessOutOfRangeOrQueued()
		{
			using (Host.Start())
			{
				Assert.Equal(2, Attention.FindWidgetPage(Host.Widget(2)));
				// An app control is not a registered widget, so it has no page.
				Assert.Equal(-1, Attention.FindWidgetPage(App(0).Application));

				// There are two widget pages (NumberOfWidgetPages is 2), so pages 0 and 3 are out
				// of range. The two apps fill (2 + 4 - 1) / 4 = 1 app page, so app page 2 is also
				// rejected.
				Assert.Equal(ActivationRequestReply.Rejected, Attention.SelectWidgetPage(0));
				Assert.Equal(ActivationRequestReply.Rejected, Attention.SelectWidgetPage(3));
				Assert.Equal(ActivationRequestReply.Rejected, Attention.SelectAppPage(2));
				Assert.Equal(ActivationRequestReply.Ok, Attention.SelectWidgetPage(2));
				Assert.True(Host.Widget(2).Visible);
				Assert.False(Host.Widget(0).Visible);
				Assert.Equal(ActivationRequestReply.Ok, Attention.SelectAppPage(1));

				// Once a focus request is queued, page selection is rejected for both widgets and
				// apps.
				Attention.RequestWidgetFocus(Host.Widget(2), Normal);
				Assert.Equal(ActivationRequestReply.Rejected, Attention.SelectWidgetPage(1));
				Assert.Equal(ActivationRequestReply.Rejected, Attention.SelectAppPage(1));
			}
		}

		[Fact]
		public void TearDownEmptiesQueuesRestoresViewAndStopsBlink()
		{
			string response = null;
			// Records the text of the reply message sent under this category; tearing down is
			// expected to send "REFRESH OP".
			TafReflectionMessageHandler handler = delegate(object sender, TafReflectionMessage message) { response = message.Message; };
			TafReflector.SubscribeCategory(null, handler, "TPX_OP_MESSAGE_RESPONSE");
			try
			{
				using (Host.Start())
				{
					ProductionScreen screen = ProductionScreen.Instance;
					IProdScrAttentionAPI api = Api;
					api.EnableButtonBlink(this);
					Attention.RequestWidgetFocus(Host.Widget(2), Normal);
					Assert.Equal(1, api.GetNumberOfFocusRequests());
					Assert.Equal(1, api.GetNumberOfBlinkRequests());

					api.TearDown();
					Assert.Equal(0, api.GetNumberOfFocusRequests());
					Assert.Equal(0, api.GetNumberOfBlinkRequests());
					Assert.True(Host.Widget(0).Visible);
					Assert.False(screen._blinkTimer.Enabled);
					Assert.Equal("REFRESH OP", response);

					// Clears the reply and adds a blink subscriber, so the second "REFRESH OP" can
					// only come from disposing the screen.
					response = null;
					Api.EnableButtonBlink(this);
				}
				// Disposing the screen tears the attention manager down
				Assert.Equal("REFRESH OP", response);
			}
			finally
			{
				// The reflector's handler table is static, so the handler must be removed or it
				// would keep receiving messages in later tests.
				TafReflector.UnsubscribeCategory(null, handler, "TPX_OP_MESSAGE_RESPONSE");
			}
		}

		[Fact]
		public void RepeatedRequestIsRefusedUnlessOfHigherPriority()
		{
			using (Host.Start())
			{
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestWidgetFocus(Host.Widget(0), Normal));
				// The same widget at the same priority is refused. A higher priority is accepted
				// and still counts as one request, and a lower priority after that is refused
				// again.
				Assert.Equal(AttentionRequestReply.AlreadyInUse, Attention.RequestWidgetFocus(Host.Widget(0), Normal));
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestWidgetFocus(Host.Widget(0), High));
				Assert.Equal(AttentionRequestReply.AlreadyInUse, Attention.RequestWidgetFocus(Host.Widget(0), Normal));
				Assert.Equal(1, Api.GetNumberOfFocusRequests());
			}
		}

		[Fact]
		public void QueueRanksHigherPriorityFirstThenNewest()
		{
			using (Host.Start())
			{
				// The High request holds focus while both Normal requests wait. On release, the
				// newer Normal request (widget 2) wins over the older one.
				Assert.Equal(AttentionRequestReply.Ok, Attention.RequestWidgetFocus(Host.Widget(0), High));
				Assert.Equal(AttentionRequestReply.AcceptedInQueue, Attention.RequestWidgetFocus(Host.Widget(1), Normal));
				Assert.Equal(AttentionRequestReply.AcceptedInQueue, Attention.RequestWidgetFocus(Host.Widget(2), Normal));
				Assert.True(Host.Widget(0).Focused);

				Attention.ReleaseFocus(Host.Widget(0));
				Assert.True(Host.Widget(2).Visible && Host.Widget(2).Focused);
			}
		}

		[Fact]
		public void EleventhPendingRequestIsRefused()
		{
			using (Host.Start())
			{
				// Ten distinct senders are accepted; the eleventh pending request is refused.
				for (int i = 0; i < 10; i++)
					Assert.NotEqual(AttentionRequestReply.TooManyPendingRequests, Attention.EnableButtonBlink(new object()));
				Assert.Equal(AttentionRequestReply.TooManyPendingRequests, Attention.EnableButtonBlink(new object()));
			}
		}

		[Fact]
		public void UnknownOrMissingComponentsAreReported()
		{
			using (Host.Start())
			{
				object cookie;
				// An unregistered widget, an unknown widget name and an unregistered app control
				// are each reported as not found.
				Assert.Equal(AttentionRequestReply.ComponentNotFound, Attention.RequestWidgetFocus(new WidgetForm(), Normal));
				Assert.Equal(AttentionRequestReply.ComponentNotFound, Attention.RequestWidgetFocusByName("Welding", Normal, out cookie));
				Assert.Equal(AttentionRequestReply.AppNotFound, Attention.RequestAppFocus(new TpsControl(), Normal, true, true));

				// With the static lists cleared, the same requests report InternalError instead.
				ProductionScreen.Widgets = null;
				ProductionScreen.Apps = null;
				Assert.Equal(AttentionRequestReply.InternalError, Attention.RequestWidgetFocus(new WidgetForm(), Normal));
				Assert.Equal(AttentionRequestReply.InternalError, Attention.RequestAppFocus(new TpsControl(), Normal, true, true));
			}
		}
	}
}
