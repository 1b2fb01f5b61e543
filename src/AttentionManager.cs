using System;
using System.Threading;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using DRAVEVIO.Robotics.Tps.Windows.Forms;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;

namespace DRAVEVIO.Robotics.ProductionScreen
{
	/// <summary>
	/// PS-API AttentionHandler class.
	/// </summary>
	public class AttentionManager : IProdScrAttentionAPI
	{
		#region Public API Methods

		/// <summary>
		/// Ensures returned instance is the same instance.
		/// </summary>
		/// <returns>AttentionManager</returns>
		public static AttentionManager GetAttentionManager()
		{
			// The lock stops two threads that call at the same time from each building an
			// instance.
			lock (_attentionKey)
			{
				if (_this == null)
				{
					_this = new AttentionManager();
					// The production screen is given the new instance so that it can call back
					// into the attention API.
					ProductionScreen.Instance._attention = _this;
				}
			}
			return _this;
		}

		/// <summary>
		/// This method should be called by the Production Screen when TearDown occurs. It will remove all pending requests. 
		/// </summary>
		void IProdScrAttentionAPI.TearDown()
		{
			// First cleanup our threads
			lock (_attentionKey)
			{
				if (_blinkTimer != null)
				{
					_blinkTimer.Dispose();
					// The timer is stopped before the queues are drained so a tick cannot run against
					// a half-emptied blink queue.
					_blinkTimer = null;
				}
			}
			// Loop blink queue until empty
			AttentionRequest next = _blinkQueue.Next;
			// The queue is emptied one entry at a time through Next, so a request whose entity
			// cannot be removed would keep this loop running.
			while (!next.IsEmpty)
			{
				_blinkQueue.RemoveRequestForEntity(next.Entity);
				next = _blinkQueue.Next;
			}

			// Disable blink before clearing the queue, to circumvent potential deadlock with processnextrequest
			ProductionScreen.Instance.DisableBlink();

			// Loop focus queue until empty
			next = _focusQueue.Next;
			// ReleaseFocus also runs ProcessNextRequest, so each pass may move focus, and the last
			// one restores the stored view.
			while (!next.IsEmpty)
			{
				ReleaseFocus(next.Entity);
				next = _focusQueue.Next;
			}
			
			// Asks the operator view to refresh once the attention state is cleared.
			TafReflector.SendTafReflectorMessage(new TafReflectionMessage("TPX_OP_MESSAGE_RESPONSE", "REFRESH OP"));

			// shut down the instance
			_this = null;
		}

		/// <summary>
		/// Retrieves the number of focus requests.
		/// </summary>
		/// <returns></returns>
		int IProdScrAttentionAPI.GetNumberOfFocusRequests()
		{
			// -1 means the count could not be read, not that the queue is empty.
			try
			{
				return _focusQueue.NumberOfRequests;
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				return -1;
			}
		}

		/// <summary>
		/// Retrieves the number of blink requests.
		/// </summary>
		/// <returns></returns>
		int IProdScrAttentionAPI.GetNumberOfBlinkRequests()
		{
			try
			{
				return _blinkQueue.NumberOfRequests;
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				return -1;
			}
		}

		/// <summary>
		/// Enables the button blink.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <returns></returns>
		AttentionRequestReply IProdScrAttentionAPI.EnableButtonBlink(object sender)
		{
			// Exceptions are turned into InternalError here, so callers through the interface
			// never see them.
			try
			{
				return EnableButtonBlink(sender);
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				return AttentionRequestReply.InternalError;
			}
		}

		/// <summary>
		/// Disables the button blink.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <returns></returns>
		AttentionRequestReply IProdScrAttentionAPI.DisableButtonBlink(object sender)
		{
			// Reports Ok whether or not the sender had a blink request.
			try
			{
				DisableButtonBlink(sender);
				return AttentionRequestReply.Ok;
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				return AttentionRequestReply.InternalError;
			}
		}

		/// <summary>
		/// Entities have the possibility to release the focus once they got it. This would make the assigned priority emptied. 
		/// </summary>
		/// <param name="sender">The entity that have received the focus can call release focus.</param>
		void IProdScrAttentionAPI.ReleaseFocus(object sender)
		{
			// Errors are only logged; a failed release is not reported to the caller.
			try
			{
				ReleaseFocus(sender);
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
			}
		}

		/// <summary>
		/// Entities (widget, app or app form) demands to get attention on the screen. If the priority of this request is higher it will come forward to the TPP user. 
		/// This method is used by widgets.
		/// </summary>
		/// <param name="widget">The widget.</param>
		/// <param name="priority">The priority.</param>
		/// <returns>AttentionRequestReply</returns>
		public AttentionRequestReply RequestWidgetFocus(WidgetForm widget, AttentionRequestPriority priority)
		{
			// If there are no registered widgets, return
			if (ProductionScreen.Widgets == null)
			{
				// InternalError here means there is no widget list at all, while ComponentNotFound
				// means the list exists but lacks this widget.
				return AttentionRequestReply.InternalError;
			}

			try
			{
				// Find the layout needed for this widget
				WidgetInfo widgetInfo = ProductionScreen.Widgets.Find(delegate(WidgetInfo x)
				{
					// Widgets are matched by reference, not by name.
					if (x.Widget == widget)
						return true;
					else
						return false;
				});

				// Check result
				if (widgetInfo == null)
					return AttentionRequestReply.ComponentNotFound;


				// If the "read-only" priority is selected, focus can be switched without affecting the queue
				if (priority == AttentionRequestPriority.ReadOnly)
				{
					// ReadOnly only moves focus while the queue is empty and never takes a place
					// in it, so it cannot push aside a queued request.
					if (!_focusQueue.HasRequests)
						ProductionScreen.Instance.FocusOnWidget(widget);
					return AttentionRequestReply.Ok;
				}

				// Else: Normal priorities, and therefore also queue manipulations
				AttentionRequestReply answer;
				// Storing the view and adding the request happen under one lock, so the snapshot
				// is taken only for the first request.
				lock (_attentionKey)
				{
					// If no previous requests, store current state
					if (!_focusQueue.HasRequests)
						ProductionScreen.Instance.StoreCurrentView();

					// Add a request to the logical queue      
					answer = _focusQueue.AddRequest(new WidgetAttentionRequest(widgetInfo.Widget, priority));
				}

				// evaluate next request
				if (answer == AttentionRequestReply.Ok)
					ProcessNextRequest();

				// Finally, get the reply from the add request and return it.
				return answer;
			}
			catch (Exception e)
			{
				// ProcessNextRequest runs outside the lock; an exception there still comes back as
				// InternalError.
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				return AttentionRequestReply.InternalError;
			}
		}

		/// <summary>
		/// Part of the "Compound Attention Request". This will request to get focus on a widget with a specific name.
		/// If the request is accepted (Ok or AcceptedInQueue as return code), the "cookie" can be used to release the focus later. If the request is not Accepted, the cookie will be invalid.
		/// This method is used by widgets
		/// </summary>
		/// <param name="widgetName">The widget's name, case sensitive. </param>
		/// <param name="priority">The priority. </param>
		/// <param name="cookie">The cookie. This is invalid if the request is not accepted.</param>
		/// <returns></returns>
		public AttentionRequestReply RequestWidgetFocusByName(string widgetName, AttentionRequestPriority priority, out Object cookie)
		{
			// if no registered widgets, leave
			cookie = _emptyCookie;
			// The cookie is set before any return, so the out value is assigned on every path.
			if (ProductionScreen.Widgets == null)
			{
				return AttentionRequestReply.InternalError;
			}

			try
			{
				// Same as combination of subscribe to widget by Name AND RequestWidgetFocus(X,priority)
				WidgetInfo widgetInfo = null;
				// The first widget with a matching name (case sensitive) is used; any later ones
				// with the same name are never reached.
				foreach (WidgetInfo x in ProductionScreen.Widgets)
				{
					if (x.WidgetName == widgetName)
					{
						widgetInfo = x;
						break;
					}
				}

				if (widgetInfo == null)
					return AttentionRequestReply.ComponentNotFound;

				// The cookie is the widget object itself, so passing it to ReleaseFocus removes
				// the queued request for that widget.
				AttentionRequestReply reply = RequestWidgetFocus(widgetInfo.Widget, priority);

				// check reply for validity of the cookie
				if (reply == AttentionRequestReply.Ok || reply == AttentionRequestReply.AcceptedInQueue)
					cookie = widgetInfo.Widget;

				return reply;
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
			}
			// Reached only after an exception; the cookie is reset because an earlier step may
			// have changed it.
			cookie = _emptyCookie;
			return AttentionRequestReply.InternalError;

		}

		/// <summary>
		/// Entities (widget, app or app form) demands to get attention on the screen. If the priority of this request is higher it will come forward to the TPP user. 
		/// This method is used by Trueapps
		/// </summary>
		/// <param name="app">The app.</param>
		/// <param name="priority">The priority.</param>
		/// <param name="startApp">if set to <c>true</c> will automatically start the app if not started.</param>
		/// <param name="viewApp">if set to <c>true</c> app is in view.</param>
		/// <returns></returns>
		public AttentionRequestReply RequestAppFocus(TpsControl app, AttentionRequestPriority priority, bool startApp, bool viewApp)
		{
			// If there are no registered apps, return
			if (ProductionScreen.Apps == null)
			{
				// Same split as for widgets: a missing list gives InternalError, a missing app
				// gives AppNotFound.
				return AttentionRequestReply.InternalError;
			}

			try
			{
				// Find the button for this app
				AppButton btn = ProductionScreen.Apps.Find(delegate(AppButton x)
				{
					// Apps are matched by control reference; the button's application name is then
					// stored for the later lookup.
					if (x.Application == app)
						return true;
					else
						return false;
				});

				// Check result
				if (btn == null)
					return AttentionRequestReply.AppNotFound;

				// Do the rest in a common, safe method 
				return RequestAppFocusInt(btn, priority, startApp, btn.AppInfo.ApplicationName, viewApp);
			}
			catch (Exception e)
			{
				// Exceptions from RequestAppFocusInt are also caught here.
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				return AttentionRequestReply.InternalError;
			}
		}

		/// <summary>
		/// Part of the "Compound Attention Request". This will request to get focus on an app with a specific name.
		/// If the request is accepted (Ok or AcceptedInQueue as return code), the "cookie" can be used to release the focus later. If the request is not Accepted, the cookie will be invalid.
		/// This method is used by Trueapps
		/// </summary>
		/// <param name="appName">The app's name, case sensitive. </param>
		/// <param name="priority">The priority. </param>
		/// <param name="startApp">if set to <c>true</c> will automatically start the app if not started.</param>
		/// <param name="viewApp">if set to <c>true</c> app is in view.</param>
		/// <param name="cookie">The cookie. This is invalid if the request is not accepted.</param>
		/// <returns></returns>
		public AttentionRequestReply RequestAppFocusByName(string appName, AttentionRequestPriority priority, bool startApp, bool viewApp, out Object cookie)
		{
			// if no registered apps, leave
			cookie = _emptyCookie;
			// As with widgets, the out cookie is set before any early return.
			if (ProductionScreen.Apps == null)
			{
				return AttentionRequestReply.InternalError;
			}

			try
			{
				// Same as combination of subscribe to app by Name AND RequestAppFocus(X,priority)
				AppButton btn = ProductionScreen.Apps.Find(delegate(AppButton x)
				{
					// Only the first button whose application name matches exactly is used.
					if (x.AppInfo.ApplicationName == appName)
						return true;
					else
						return false;
				});

				// Check result
				if (btn == null)
					return AttentionRequestReply.AppNotFound;

				// The cookie is the app control, the same object queued as the request entity, so
				// ReleaseFocus can find it.
				AttentionRequestReply reply = RequestAppFocusInt(btn, priority, startApp, appName, viewApp);

				// check reply for validity of the cookie
				if (reply == AttentionRequestReply.Ok || reply == AttentionRequestReply.AcceptedInQueue)
					cookie = btn.Application;

				return reply;

			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
				// The cookie is reset because the exception may come after it was assigned.
				cookie = _emptyCookie;
				return AttentionRequestReply.InternalError;
			}
		}



		/// <summary>
		/// Used by the widget or the app to release a focus. The queue will then proceed to the next track and make the correct changes. .
		/// If the request that is released is the current focused request, the system will restore the former (or current, if nor requested) used view. 
		/// For Normal requests, the former view will be startview, if no widget or apps attempted. 
		/// </summary>
		/// <param name="sender">The request sender</param>
		public void ReleaseFocus(Object sender)
		{
			// The next request is processed after the lock is released, so focus and view changes
			// run outside it.
			try
			{
				// Secure
				lock (_attentionKey)
				{
					// remove request
					_focusQueue.RemoveRequestForEntity(sender);

					// Only apps that are not widgets get an explicit focus release; widgets just
					// leave the queue.
					if (!(sender is WidgetForm))
						if (sender is TpsControl)
							ProductionScreen.Instance.ReleaseFocusOnApp(sender as TpsControl);
				}

				// process next event
				ProcessNextRequest();
			}
			catch (Exception e)
			{
				ErrorHandler.AddErrorMessage(CURRENT_MODULE, e);
			}
		}

		/// <summary>
		/// Entities can request Button blink, button will blink for the number of times that is defined in the times parameter.
		///  If the request is already running for a higher number, then the higher number will force the button to continue to blink, even if lower number is requested in a later call.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="times">Number of times the button should blink, 0 to terminate a view blinking instance.</param>
		/// <returns>AttentionRequestReply; Accepted, AlreadyAccepted or InternalError</returns>
		public AttentionRequestReply ButtonBlink(Object sender, int times)
		{
			// Times above MAXNUMOFBLINKS are cut down to it, e.g. 25 becomes 10; zero or less
			// stops the blink on the first tick.
			AttentionRequestReply reply = AttentionRequestReply.Ok;
			int blinkTimes = times > MAXNUMOFBLINKS ? MAXNUMOFBLINKS : times;

			// Every ButtonBlink call queues its request under this manager, so while one runs,
			// further calls get AlreadyInUse and do not reset the count.
			lock (_attentionKey)
			{
				// Add Request first to avoid deadlocks. An error wont matter since the button will just continue to blink.
				reply = _blinkQueue.AddRequest(new AttentionRequest(this, AttentionRequestPriority.Normal));

				// Start blink if no error or if already blinking
				if (reply == AttentionRequestReply.Ok)
					ProductionScreen.Instance.EnableBlink();
				else if (reply != AttentionRequestReply.AcceptedInQueue)
					return AttentionRequestReply.AlreadyInUse;

				// One tick per second counts this down, so a value of 10 keeps the request for
				// about 10 to 11 seconds.
				_blinkCtr = blinkTimes;

				// launch blink die thread if not running
				if (_blinkTimer == null)
					_blinkTimer = new Timer(BlinkTimer_Tick, null, 0, BLINKINTERVAL);
			}
			// The timer starts at once and fires every BLINKINTERVAL milliseconds under the same
			// lock as here.
			return AttentionRequestReply.Ok;

		}

		/// <summary>
		/// Entities can subscribe to Button blink. This forces the Majority button to stay in a blinking state until the request originator stops it. 
		/// This is something for instance for the QM software. It tells the firmware that there are alarms that have not been acknowledged yet.
		///  Note that PickWorks will own their own blink via there active window functionality.
		/// Pickworks alarm shall continuely blink (in a non standard way but at the highest priority as long as there are unacknowledged alarms).
		/// </summary>
		/// <param name="sender">The sender.</param>
		public AttentionRequestReply EnableButtonBlink(Object sender)
		{
			// The request is added before blinking starts; only the first accepted sender (Ok)
			// turns blinking on.
			lock (_attentionKey)
			{
				// Add Request first to avoid deadlocks. An error wont matter since the button will only continue to blink.
				// This tactic leaves the button blinking at program shutdown.
				AttentionRequestReply reply = _blinkQueue.AddRequest(new AttentionRequest(sender, AttentionRequestPriority.Normal));

				// Start blink if no error or if already blinking
				if (reply == AttentionRequestReply.Ok)
					ProductionScreen.Instance.EnableBlink();

				// AcceptedInQueue means someone else is already blinking the button; AlreadyInUse
				// means this sender has already subscribed.
				return reply;
			}
		}

		/// <summary>
		/// Entities can unsubscribe from Button blink. The Majority button stops blinking when no other blink requests remain.
		/// </summary>
		/// <param name="sender">The sender.</param>
		public void DisableButtonBlink(Object sender)
		{
			// The button only stops when the last subscriber is gone, so one sender cannot stop a
			// blink that others asked for.
			lock (_attentionKey)
			{
				_blinkQueue.RemoveRequestForEntity(sender);

				// Disable if no more requests in the cluster
				if (!_blinkQueue.HasRequests)
					ProductionScreen.Instance.DisableBlink();
			}
		}

		/// <summary>
		/// Trueapps and widgets can request to be brought to the front of the P-screen.
		/// As a response to the Majority button push, or for an application to force an attention request via attention manager.
		/// </summary>
		/// <returns></returns>
		public ActivationRequestReply BringMainToFront()
		{
			// Always returns Ok; the outcome of the screen call is not checked.
			ProductionScreen.Instance.BringMainToFront();
			return ActivationRequestReply.Ok;
		}

		/// <summary>
		/// TrueApps and widgets can request that they are brought to the back, using the internal minimize operation of the sub-forms.
		/// </summary>
		/// <returns></returns>
		public ActivationRequestReply SendMainToBack()
		{
			ProductionScreen.Instance.SendMainToBack();
			return ActivationRequestReply.Ok;
		}

		/// <summary>
		/// Finds the widget page.
		/// </summary>
		/// <param name="widget">The widget.</param>
		/// <returns></returns>
		public int FindWidgetPage(TpsControl widget)
		{
			// Only widgets have a page; any other control gives -1.
			if (!(widget is WidgetForm))
				return -1;

			return ProductionScreen.Instance.FindWidgetPage(widget);
		}

		/// <summary>
		/// Selects the widget page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <returns></returns>
		public ActivationRequestReply SelectWidgetPage(int page)
		{
			// Pages count from 1; anything outside 1..NumberOfWidgetPages is rejected.
			if (page < 1 || page > ProductionScreenSettings.NumberOfWidgetPages)
				return ActivationRequestReply.Rejected;

			// Page changes are refused while any focus request is queued, so they cannot override
			// the focused request.
			if (_focusQueue.HasRequests)
				return ActivationRequestReply.Rejected;

			if (!ProductionScreen.Instance.ActivateWidgetPage(page))
				return ActivationRequestReply.InternalError;

			return ActivationRequestReply.Ok;
		}

		/// <summary>
		/// Selects the app page.
		/// </summary>
		/// <param name="page">The page.</param>
		/// <returns></returns>
		public ActivationRequestReply SelectAppPage(int page)
		{
			// Same rules as widget pages, but the upper bound is the screen's current number of
			// app pages.
			if (page < 1 || page > ProductionScreen.Instance.NumberOfAppPages)
				return ActivationRequestReply.Rejected;

			if (_focusQueue.HasRequests)
				return ActivationRequestReply.Rejected;

			if (!ProductionScreen.Instance.ActivateAppPage(page))
				return ActivationRequestReply.InternalError;

			return ActivationRequestReply.Ok;
		}


		#endregion

		#region Private/internal Methods
		/// <summary>
		/// Internal request handler. Used to avoid some duplicate code. 
		/// </summary>
		/// <param name="btn">The button.</param>
		/// <param name="priority">The priority.</param>
		/// <param name="startApp">if set to <c>true</c> [start app].</param>
		/// <param name="appName">Name of the app.</param>
		/// <param name="viewApp">if set to <c>true</c> [view app].</param>
		/// <returns></returns>
		private AttentionRequestReply RequestAppFocusInt(AppButton btn, AttentionRequestPriority priority, bool startApp, string appName, bool viewApp)
		{
			// If the "read-only" priority is selected, focus can be switched without affecting the queue
			if (priority == AttentionRequestPriority.ReadOnly)
			{
				// ReadOnly may start the app and focus it, but only while no focus request is
				// queued, and it never joins the queue.
				if (!_focusQueue.HasRequests)
				{
					// Start app?
					if (!btn.RunningState)
						if (startApp)
							ProductionScreen.Instance.StartApp(btn);

					// If we have focus, focus on it
					ProductionScreen.Instance.FocusOnApp(btn.Application, viewApp);
				}
				return AttentionRequestReply.Ok;
			}

			// Else: Normal priorities, and therefore also queue manipulations
			AttentionRequestReply answer;
			// The app is started under the lock, before its request is queued, so it can already
			// be running when ProcessNextRequest focuses it.
			lock (_attentionKey)
			{
				// If no previous requests, store current state
				if (!_focusQueue.HasRequests)
					ProductionScreen.Instance.StoreCurrentView();

				// Start app?
				if (!btn.RunningState)
					if (startApp)
						ProductionScreen.Instance.StartApp(btn);

				// Add a request to the logical queue      
				answer = _focusQueue.AddRequest(new AppAttentionRequest(btn.Application, priority, startApp, appName, viewApp));
			}

			// evaluate next request
			if (answer == AttentionRequestReply.Ok)
				ProcessNextRequest();

			// Finally, get the reply from the add request and return it.
			return answer;
		}

		/// <summary>
		/// Processes the next request.
		/// </summary>
		/// <returns></returns>
		private Object ProcessNextRequest()
		{
			// This can run from several threads outside the lock, so the front request may change
			// between calls.
			AttentionRequest nextRequestBlock = _focusQueue.Next;
			if (!nextRequestBlock.IsEmpty)
			{
				// Widget or app handling depends on the request's runtime type; a base
				// AttentionRequest is returned without any focus change.
				if (nextRequestBlock is WidgetAttentionRequest)
					ProductionScreen.Instance.FocusOnWidget(nextRequestBlock.Entity as WidgetForm);
				else if (nextRequestBlock is AppAttentionRequest)
				{
					// The button is found again by name rather than kept, so a renamed or removed
					// app leaves the request in the queue unfocused.
					AppAttentionRequest ar = nextRequestBlock as AppAttentionRequest;
					AppButton btn = ProductionScreen.Apps.Find(delegate(AppButton x)
					{
						if (x.AppInfo.ApplicationName == ar.AppName)
							return true;
						else
							return false;
					});

					// Check result
					if (btn == null)
						return _emptyCookie;

					// Start app?
					if (!btn.RunningState)
						if (ar.StartApp)
							ProductionScreen.Instance.StartApp(btn);

					// ensure it is running before focusing
					if (btn.RunningState)
						ProductionScreen.Instance.FocusOnApp(ar.Entity as TpsControl, ar.ViewApp);
				}
				// The focused entity is returned; an empty queue returns the empty cookie after
				// the view is restored.
				return nextRequestBlock.Entity;
			}
			// else restore previous view, clear private vars.
			ProductionScreen.Instance.RestoreStoredView();
			return _emptyCookie;
		}

		/// <summary>
		/// Handling of blink queue requests is a bit complicated. First it should not be possible for requester to set blinking an infinite amount of times,
		///  as this would stall quickly when the requester stops. Therefore a "MAXNUMOFBLINKS" is in place. If stalling does happen, 
		/// the majority button will stop blinking. When requester requests again, the majority button will blink again, if not disabled via StopButtonBink. 
		/// This is removing one instance of Alarm in the Blinkqueue, and if the queue is empty, MS firmware will remove blink from a button.
		/// </summary>
		/// <param name="state">The state.</param>
		private void BlinkTimer_Tick(Object state)
		{
			// Stop blink thread if there are no pending requests, or if counter is zero thread is needed not anymore, will fire once each second. 
			lock (_attentionKey)
			{
				// A count at or below zero ends this manager's blink request and stops the timer.
				if (_blinkCtr <= 0)
				{
					// A tick already queued when TearDown stopped the timer finds no timer left.
					if (_blinkTimer != null)
						_blinkTimer.Dispose();
					_blinkTimer = null;
					// Only the request this manager queued in ButtonBlink is removed; other
					// senders keep the button blinking.
					_blinkQueue.RemoveRequestForEntity(this); // while blink la(p)sing, this blink request stall. 

					// Disable main button blink if no more requests
					if (!_blinkQueue.HasRequests)
						ProductionScreen.Instance.DisableBlink();
				}
				else
				{
					// Counts one interval down per tick while the lock is held.
					--_blinkCtr;
				}
			}
		}

		#endregion

		#region DataMembers
		/// <summary>
		/// Name of current Module
		/// </summary>
		internal const string CURRENT_MODULE = "AttentionHandler";

		/// <summary>
		/// Max number of times the button blinks for one request
		/// </summary>
		private const int MAXNUMOFBLINKS = 10;

		/// <summary>
		/// Blink timer interval in milliseconds
		/// </summary>
		private const int BLINKINTERVAL = 1000;

		/// <summary>
		/// The collection where the TP apps and the widgets are gathered. 
		/// </summary>
		private static AttentionCollection _focusQueue = null;

		/// <summary>
		/// The collection where the ProductionScreen buttons are gathered. 
		/// </summary>
		private static AttentionCollection _blinkQueue = null;

		/// <summary>
		/// This instance of the attention manager.
		/// </summary>
		private static AttentionManager _this = null;

		/// <summary>
		/// The cookie that is returned in an empty request query. 
		/// </summary>
		private Object _emptyCookie = new Object();

		/// <summary>
		/// Number of times the button should blink
		/// </summary>
		private int _blinkCtr;

		/// <summary>
		/// Timer for button blinking
		/// </summary>
		private Timer _blinkTimer = null;

		/// <summary>
		/// Locking Reference
		/// </summary>
		private static object _attentionKey = new object();
		#endregion

		#region Constructors
		/// <summary>
		/// Private constructor
		/// </summary>
		private AttentionManager()
		{
			// The queues are static and created only once, so a new instance after TearDown reuses
			// the existing queues.
			if (_focusQueue == null)
				_focusQueue = new AttentionCollection();
			if (_blinkQueue == null)
				_blinkQueue = new AttentionCollection();

			// The static reference is set here as well, so it points to the newest instance even
			// when built outside GetAttentionManager.
			_this = this;
		}
		#endregion

	}
}
