/*
 * Turns operator messages that arrive on the TAF reflector under one category into typed .NET
 * events for the production screen, and sends operator answers back under a second category. A
 * single instance is created lazily by GetOpListener, whose constructor subscribes the static
 * ReflectorMessage handler. TearDown unsubscribes it and clears the instance, after which incoming
 * messages are ignored until GetOpListener is called again. ReflectorMessage dispatches on the
 * message name, casts the attached data, builds an OpMessageEventArgs through one of three factory
 * methods and raises the matching event. RespondMessage and RespondListView send the operator's
 * button and list choice back, together with the caller reference that the message box and list
 * view events supplied.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.Rapid.Tpx;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;

namespace DRAVEVIO.Robotics.ProductionScreen
{
    /// <summary>
    /// Listeners to view MessageBox, ListView, TPWrite, TPErase and TPAbort 
    /// </summary>
    public class OpListener : IProdScrOpListenerAPI
    {
        #region constants
        /// <summary>
        /// Module name given to ErrorHandler with every error logged in this class.
        /// </summary>
        internal const string CURRENT_MODULE = "OpListener";
        /// <summary>
        /// Incoming messages are handled only under this category, while answers and focus notices
        /// go out under TPX_CAT_OP_RESPONSE.
        /// </summary>
        internal const string TPX_CAT_OP_MESSAGE = "TPX_OP_MESSAGE";
        internal const string TPX_CAT_OP_RESPONSE = "TPX_OP_MESSAGE_RESPONSE";
        internal const string TPX_MSG_OP_REFRESH = "REFRESH OP";
        internal const string TPX_MSG_OP_BLOCK_FOCUS = "BLOCK FOCUS";
        /// <summary>
        /// These instruction names serve both as reflector message names in ReflectorMessage and as
        /// the inputs that ConvertInstruction maps; TPWrite and TPPrint are treated alike in both
        /// places.
        /// </summary>
        internal const string TPX_MSG_TPWRITE = "TPWrite";
        internal const string TPX_MSG_TPPRINT = "TPPrint";
        internal const string TPX_MSG_IMESSAGEBOX = "IMessageBox";
        internal const string TPX_MSG_ILISTVIEW = "IListView";
        internal const string TPX_MSG_TPABORT = "TPAbort";
        internal const string TPX_MSG_TPERASE = "TPErase";
        /// <summary>
        /// Message names used by RespondMessage and RespondListView when they send the operator's
        /// answer.
        /// </summary>
        internal const string TPX_MSG_IMESSAGEBOX_ANSWER = "IMESSAGEBOX ANSWER";
        internal const string TPX_MSG_ILISTVIEW_ANSWER = "ILISTVIEW ANSWER";
        #endregion

        #region member variables
        /// <summary>
        /// The single instance. GetOpListener sets it, TearDown clears it, and the static
        /// ReflectorMessage reads it and does nothing while it is null.
        /// </summary>
        private static OpListener _this;
        /// <summary>
        /// Lock object for the lazy creation in GetOpListener.
        /// </summary>
        private static readonly object _opKey = new object();

        /// <summary>
        /// Each Is...Subscribed property is true when at least one handler is attached.
        /// ReflectorMessage checks these before doing any work or sending a focus notice. Abort has
        /// no such property.
        /// </summary>
        internal bool IsMessageBoxSubscribed
        {
            get
            {
                return (OpMessageBoxReceived != null);
            }
        }

        internal bool IsListViewSubscribed
        {
            get
            {
                return (OpListViewReceived != null);
            }
        }

        internal bool IsWriteSubscribed
        {
            get
            {
                return (OpWriteReceived != null);
            }
        }

        internal bool IsEraseSubscribed
        {
            get
            {
                return (OpEraseReceived != null);
            }
        }
        #endregion

        #region events
        public event OpMessageHandler OpMessageBoxReceived;

        /// <summary>
        /// Raises the event only when handlers exist. The same pattern is repeated for the other
        /// four events.
        /// </summary>
        internal void OnOpMessageBoxReceived(OpMessageEventArgs e)
        {
            if (OpMessageBoxReceived != null)
            {
                OpMessageBoxReceived(this, e);
            }
        }

        public event OpMessageHandler OpListViewReceived;

        internal void OnOpListViewReceived(OpMessageEventArgs e)
        {
            if (OpListViewReceived != null)
            {
                OpListViewReceived(this, e);
            }
        }

        public event OpMessageHandler OpWriteReceived;

        internal void OnOpWriteReceived(OpMessageEventArgs e)
        {
            if (OpWriteReceived != null)
            {
                OpWriteReceived(this, e);
            }
        }

        public event OpMessageHandler OpEraseReceived;

        internal void OnOpEraseReceived(OpMessageEventArgs e)
        {
            if (OpEraseReceived != null)
            {
                OpEraseReceived(this, e);
            }
        }

        /// <summary>
        /// ReflectorMessage does not check for abort subscribers, so the arguments are always built
        /// and this method alone decides whether anyone is told.
        /// </summary>
        public event OpMessageHandler OpAbortReceived;

        internal void OnOpAbortReceived(OpMessageEventArgs e)
        {
            if (OpAbortReceived != null)
            {
                OpAbortReceived(this, e);
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Instances come only from GetOpListener. Subscribing here means the reflector starts
        /// routing messages as soon as the instance exists.
        /// </summary>
        private OpListener()
        {
            TafReflector.SubscribeCategory(null, ReflectorMessage, TPX_CAT_OP_MESSAGE);
        }
        #endregion

        #region public static functions
        /// <summary>
        /// Gets the OpListener
        /// </summary>
        public static OpListener GetOpListener()
        {
            // The lock makes concurrent first calls share one instance, so the reflector
            // subscription is made only once.
            lock (_opKey)
            {
                if (_this == null)
                {
                    _this = new OpListener();
                    // The new instance is also registered with the ProductionScreen singleton.
                    ProductionScreen.Instance._opListener = _this;
                }
            }
            return _this;
        }
        #endregion

        #region IProdScrOpListenerAPI Members
        /// <summary>
        /// Reverses the constructor's subscription. Because _this is cleared, a later GetOpListener
        /// builds a fresh instance that subscribes again and starts with no event handlers
        /// attached.
        /// </summary>
        void IProdScrOpListenerAPI.TearDown()
        {
            TafReflector.UnsubscribeCategory(null, ReflectorMessage, TPX_CAT_OP_MESSAGE);
            _this = null;
        }

        /// <summary>
        /// Gets the number of OpListeners subscribed to a specific type.
        /// </summary>
        int IProdScrOpListenerAPI.GetNumberOfListeners(OpListenerTypes type)
        {
            int retVal;
            try
            {
                // Counts the handlers in the event's invocation list. Example: with two handlers
                // attached to OpWriteReceived, TPWrite returns 2; with none attached it returns 0.
                switch (type)
                {
                    case OpListenerTypes.MessageBox:
                        // No subscriber counts 0, so -1 only means an unsupported type.
                        retVal = OpMessageBoxReceived == null ? 0 : OpMessageBoxReceived.GetInvocationList().Length;
                        break;
                    case OpListenerTypes.ListView:
                        retVal = OpListViewReceived == null ? 0 : OpListViewReceived.GetInvocationList().Length;
                        break;
                    case OpListenerTypes.TPWrite:
                        retVal = OpWriteReceived == null ? 0 : OpWriteReceived.GetInvocationList().Length;
                        break;
                    case OpListenerTypes.TPErase:
                        retVal = OpEraseReceived == null ? 0 : OpEraseReceived.GetInvocationList().Length;
                        break;
                    case OpListenerTypes.TPAbort:
                        retVal = OpAbortReceived == null ? 0 : OpAbortReceived.GetInvocationList().Length;
                        break;
                    default:
                        // Any other type gives -1.
                        retVal = -1;
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception here also yields -1, the same value returned for an unsupported
                // type.
                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex);
                retVal = -1;
            }
            return retVal;
        }
        #endregion

        #region private functions
        /// <summary>
        /// Reflector message handling from TPX
        /// </summary>
        /// <param name="sender">object which sends the reflection message</param>
        /// <param name="message">reflection message</param>
        private static void ReflectorMessage(object sender, TafReflectionMessage message)
        {
            // The outer catch logs the exception and passes it to ExceptionHandler, so no failure
            // propagates back into the reflector.
            try
            {
                // Messages that arrive after TearDown, or before the first GetOpListener call, are
                // dropped here.
                if (_this == null)
                {
                    return;
                }
                // The category is the only filter applied before dispatching on the message name.
                if (message.Category == TPX_CAT_OP_MESSAGE)
                {
                    // TPPrint follows exactly the same path as TPWrite, and ConvertInstruction
                    // maps both to OpMessageInstruction.TPWrite.
                    if ((message.Message == TPX_MSG_TPWRITE) || (message.Message == TPX_MSG_TPPRINT))
                    {
                        if (_this.IsWriteSubscribed)
                        {// inform that data is received and Operator block should keep focus
                            // The focus notice is sent before the data is cast, so it goes out
                            // even if the casts below fail.
                            TafReflector.SendTafReflectorMessage(new TafReflectionMessage(TPX_CAT_OP_RESPONSE, TPX_MSG_OP_BLOCK_FOCUS));

                            // cast additional data
                            TpxEventArgs args = message.Data as TpxEventArgs;
                            // A failed cast is only logged and execution continues. Building the
                            // arguments from a null value then throws, the inner catch logs that
                            // exception, and no event is raised.
                            if (args == null)
                            {// not possible to convert
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpxEventArgs");
                            }
                            TpsCtrlTpx sndr = message.Sender as TpsCtrlTpx;
                            if (sndr == null)
                            {// not possible to convert
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpsCtrlTpx");
                            }
                            try
                            {
                                // Write, erase and abort events are built without a
                                // CallerReference. Only message box and list view events carry one
                                // that can be used for a reply.
                                OpMessageEventArgs ev = _this.CreateEventArgs(sndr, args);
                                _this.OnOpWriteReceived(ev);
                            }
                            catch (Exception ex)
                            {
                                // The inner catch also covers exceptions thrown by subscribers.
                                // They are logged here and do not reach the outer catch, which
                                // would also call ExceptionHandler.
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex.ToString());
                            }
                        }
                    } // TPWrite
                    else if (message.Message == TPX_MSG_IMESSAGEBOX)
                    {
                        if (_this.IsMessageBoxSubscribed)
                        {// inform that data is received and Operator block should keep focus
                            TafReflector.SendTafReflectorMessage(new TafReflectionMessage(TPX_CAT_OP_RESPONSE, TPX_MSG_OP_BLOCK_FOCUS));

                            // cast additional data
                            TpReadFKEventArgs args = message.Data as TpReadFKEventArgs;
                            if (args == null)
                            {// not possible to convert
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpReadFKEventArgs");
                            }
                            try
                            {
                                // message.Sender is passed without a cast and becomes
                                // CallerReference. The subscriber hands it back to RespondMessage
                                // as messageReference so the answer can name its originator.
                                OpMessageEventArgs ev = _this.CreateMsgBoxEventArgs(message.Sender, args);
                                _this.OnOpMessageBoxReceived(ev);
                            }
                            catch (Exception ex)
                            {
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex.ToString());
                            }
                        }
                    } // MessageBox
                    else if (message.Message == TPX_MSG_ILISTVIEW)
                    {
                        if (_this.IsListViewSubscribed)
                        {// inform that data is received and Operator block should keep focus
                            TafReflector.SendTafReflectorMessage(new TafReflectionMessage(TPX_CAT_OP_RESPONSE, TPX_MSG_OP_BLOCK_FOCUS));

                            // cast additional data
                            TpReadListEventArgs args = message.Data as TpReadListEventArgs;
                            if (args == null)
                            {// not possible to convert
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpReadListEventArgs");
                            }
                            try
                            {
                                // As with the message box, message.Sender becomes CallerReference,
                                // and the subscriber returns it to RespondListView.
                                OpMessageEventArgs ev = _this.CreateListViewEventArgs(message.Sender, args);
                                _this.OnOpListViewReceived(ev);
                            }
                            catch (Exception ex)
                            {
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex.ToString());
                            }
                        }
                    } // ListView
                    else if (message.Message == TPX_MSG_TPABORT)
                    {
                        // Unlike the other branches, TPAbort checks for no subscriber and sends no
                        // focus notice. The arguments are always built, and OnOpAbortReceived
                        // skips raising when no handlers exist.
                        TpxEventArgs args = message.Data as TpxEventArgs;
                        if (args == null)
                        {// not possible to convert
                            ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpxEventArgs");
                        }
                        TpsCtrlTpx sndr = message.Sender as TpsCtrlTpx;
                        if (sndr == null)
                        {// not possible to convert
                            ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpsCtrlTpx");
                        }
                        try
                        {
                            OpMessageEventArgs ev = _this.CreateEventArgs(sndr, args);
                            _this.OnOpAbortReceived(ev);
                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex.ToString());
                        }
                    } // TPAbort
                    else if (message.Message == TPX_MSG_TPERASE)
                    {
                        // Erase is gated on a subscriber like write, message box and list view,
                        // but it sends no focus notice.
                        if (_this.IsEraseSubscribed)
                        {
                            // cast additional data
                            TpxEventArgs args = message.Data as TpxEventArgs;
                            if (args == null)
                            {// not possible to convert
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpxEventArgs");
                            }
                            TpsCtrlTpx sndr = message.Sender as TpsCtrlTpx;
                            if (sndr == null)
                            {// not possible to convert
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Failed to convert TpsCtrlTpx");
                            }
                            try
                            {
                                OpMessageEventArgs ev = _this.CreateEventArgs(sndr, args);
                                _this.OnOpEraseReceived(ev);
                            }
                            catch (Exception ex)
                            {
                                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex.ToString());
                            }
                        }
                    } // TPErase
                    else
                    {
                        // Any other message name in this category is only written to the trace.
                        NetTrace.Write(String.Format("[ProdScr] OpListener, reflector received: {0}\n", message.Message));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.AddErrorMessage(CURRENT_MODULE, "Reflector message handling failed.", ex);
                ExceptionHandler.HandleException("ProductionScreen", "ReflectorMessage", ex);
            }
        }

        /// <summary>
        /// Informs OP server that a message box has been read
        /// </summary>
        /// <param name="messageReference">reference to the message</param>
        /// <param name="textResult">button text</param>
        /// <param name="result">result</param>
        public void RespondMessage(object messageReference, string textResult, int result)
        {
            try
            {
                // If messageReference is null, the response is still sent, carrying
                // OPMessageResponse's default field values.
                OPMessageResponse arg = new OPMessageResponse();
                if (messageReference != null)
                {
                    arg.Originator = messageReference;
                    arg.ButtonIndex = result;
                    arg.ButtonText = textResult;
                    // A message box answer always reports list index -1, whereas RespondListView
                    // passes on the caller's index.
                    arg.ListIndex = -1;
                }
                TafReflector.SendTafReflectorMessage(new TafReflectionMessage(TPX_CAT_OP_RESPONSE, TPX_MSG_IMESSAGEBOX_ANSWER) { Data = arg });
            }
            catch (Exception ex)
            {
                // Failures are logged and traced but not rethrown, so the caller receives no
                // indication that the answer was not sent.
                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex);
                NetTrace.Write(String.Format("[ProdScr] OpListener, RespondMessage failed: '{0}'\n", ex.Message));
            }
        }

        /// <summary>
        /// Informs OP server that a list view has been read
        /// </summary>
        /// <param name="messageReference">reference to the list view</param>
        /// <param name="buttonText">button text</param>
        /// <param name="buttonIndex">button index</param>
        /// <param name="listIndex">list index</param>
        public void RespondListView(object messageReference, string buttonText, int buttonIndex, int listIndex)
        {
            try
            {
                OPMessageResponse arg = new OPMessageResponse();
                // Same rule as RespondMessage: without a reference, the answer is sent with
                // default field values.
                if (messageReference != null)
                {
                    arg.Originator = messageReference;
                    arg.ButtonIndex = buttonIndex;
                    arg.ButtonText = buttonText;
                    arg.ListIndex = listIndex;
                }
                TafReflector.SendTafReflectorMessage(new TafReflectionMessage(TPX_CAT_OP_RESPONSE, TPX_MSG_ILISTVIEW_ANSWER) { Data = arg });
            }
            catch (Exception ex)
            {
                // As in RespondMessage, a failure is only logged and traced.
                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex);
                NetTrace.Write(String.Format("[ProdScr] OpListener, RespondListView failed: '{0}'\n", ex.Message));
            }
        }

        /// <summary>
        /// Creates event arguments used for the MessageBox event
        /// </summary>
        /// <param name="sender">object which invokes the event</param>
        /// <param name="args">rapid event arguments</param>
        internal OpMessageEventArgs CreateMsgBoxEventArgs(object sender, TpReadFKEventArgs args)
        {
            OpMessageEventArgs ev = new OpMessageEventArgs();
            // The instruction name and execution level are translated into the screen's own enums
            // by ConvertInstruction and ConvertExecutionLevel.
            ev.Instruction = ConvertInstruction(args.InstructionName);
            ev.ExecutionLevel = ConvertExecutionLevel(args.ExecutionLevel);
            ev.Abort = args.Abort;
            ev.TaskName = args.TaskName;
            ev.Time = args.Time;
            ev.CallerReference = sender;
            // Without UIData, the event carries only the instruction, level, abort flag, task,
            // time and caller reference.
            if (args.UIData != null)
            {
                ev.ImageName = args.UIData.ImageName;
                ev.Icon = args.UIData.Icon;
                ev.Header = args.UIData.Header;
                ev.Message = args.UIData.Message;
                // Explicit button texts take precedence. Texts are derived from the Buttons value
                // only when they are null or empty and ButtonsEnabled is set. Example: empty
                // ButtonTexts, ButtonsEnabled true and Buttons YesNo give the localized yes and no
                // strings; with ButtonsEnabled false, ButtonTexts keeps its default.
                if ((args.UIData.ButtonTexts != null) && (args.UIData.ButtonTexts.Length > 0))
                {
                    ev.ButtonTexts = args.UIData.ButtonTexts;
                }
                else
                {
                    if (args.UIData.ButtonsEnabled)
                    {
                        ev.ButtonTexts = GetButtonsTexts(args.UIData.Buttons);
                    }
                }
            }
            return ev;
        }

        /// <summary>
        /// Creates event arguments used for the ListView event
        /// </summary>
        /// <param name="sender">object which invokes the event</param>
        /// <param name="args">rapid event arguments</param>
        internal OpMessageEventArgs CreateListViewEventArgs(object sender, TpReadListEventArgs args)
        {
            OpMessageEventArgs ev = new OpMessageEventArgs();
            ev.Instruction = ConvertInstruction(args.InstructionName);
            ev.ExecutionLevel = ConvertExecutionLevel(args.ExecutionLevel);
            ev.Abort = args.Abort;
            ev.TaskName = args.TaskName;
            ev.Time = args.Time;
            ev.CallerReference = sender;
            // Texts and ImageNames are each copied element by element into a new array. Either one
            // stays at its default when its source is null.
            if (args.Texts != null)
            {
                List<string> texts = new List<string>();
                foreach (string text in args.Texts)
                {
                    texts.Add(text);
                }
                ev.ListViewTexts = texts.ToArray();
            }
            if (args.ImageNames != null)
            {
                List<string> images = new List<string>();
                foreach (string image in args.ImageNames)
                {
                    images.Add(image);
                }
                ev.ListViewImages = images.ToArray();
            }
            if (args.UIData != null)
            {
                ev.ImageName = args.UIData.ImageName;
                ev.Icon = args.UIData.Icon;
                ev.Header = args.UIData.Header;
                ev.Message = args.UIData.Message;
                // Same button rule as in CreateMsgBoxEventArgs: explicit texts first, then texts
                // derived from Buttons only if ButtonsEnabled is set.
                if ((args.UIData.ButtonTexts != null) && (args.UIData.ButtonTexts.Length > 0))
                {
                    ev.ButtonTexts = args.UIData.ButtonTexts;
                }
                else
                {
                    if (args.UIData.ButtonsEnabled)
                    {
                        ev.ButtonTexts = GetButtonsTexts(args.UIData.Buttons);
                    }
                }
            }
            return ev;
        }

        /// <summary>
        /// Used for write, erase and abort. The instruction's text goes into Message, and no UI
        /// data, buttons, list entries or caller reference are set.
        /// </summary>
        internal OpMessageEventArgs CreateEventArgs(TpsCtrlTpx sender, TpxEventArgs args)
        {
            return new OpMessageEventArgs()
            {
                Instruction = ConvertInstruction(args.InstructionName),
                ExecutionLevel = ConvertExecutionLevel(args.ExecutionLevel),
                Abort = args.Abort,
                TaskName = args.TaskName,
                Time = args.Time,
                Message = args.Text
            };
        }

        /// <summary>
        /// Example: 'TPPrint' maps to TPWrite. Any name not listed, including null, falls through
        /// to Unknown.
        /// </summary>
        internal OpMessageInstruction ConvertInstruction(string instr)
        {
            switch (instr)
            {
                case TPX_MSG_TPWRITE:
                case TPX_MSG_TPPRINT:
                    return OpMessageInstruction.TPWrite;
                case TPX_MSG_IMESSAGEBOX:
                    return OpMessageInstruction.MessageBox;
                case TPX_MSG_ILISTVIEW:
                    return OpMessageInstruction.ListView;
                case TPX_MSG_TPABORT:
                    return OpMessageInstruction.TPAbort;
                case TPX_MSG_TPERASE:
                    return OpMessageInstruction.TPErase;
            }
            return OpMessageInstruction.Unknown;
        }

        /// <summary>
        /// ExecutionLevel.Internal is reported as Repeating. Any level other than the three handled
        /// here gives Unknown.
        /// </summary>
        internal OpMessageExecutionLevel ConvertExecutionLevel(ExecutionLevel level)
        {
            if (level == ExecutionLevel.Task)
            {
                return OpMessageExecutionLevel.Task;
            }
            else if (level == ExecutionLevel.Internal)
            {
                return OpMessageExecutionLevel.Repeating;
            }
            else if (level == ExecutionLevel.System)
            {
                return OpMessageExecutionLevel.System;
            }
            return OpMessageExecutionLevel.Unknown;
        }

        /// <summary>
        /// Each button label is looked up through the production screen's resource manager.
        /// Example: YesNoCancel yields the localized yes, no and cancel strings in that order. A
        /// value with no case here yields an empty array.
        /// </summary>
        private string[] GetButtonsTexts(MessageBoxButtons buttons)
        {
            List<string> retVal = new List<string>();
            try
            {
                switch (buttons)
                {
                    case MessageBoxButtons.AbortRetryIgnore:
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_ABORT"));
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_RETRY"));
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_IGNORE"));
                        break;
                    case MessageBoxButtons.OK:
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_OK"));
                        break;
                    case MessageBoxButtons.OKCancel:
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_OK"));
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_CANCEL"));
                        break;
                    case MessageBoxButtons.RetryCancel:
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_RETRY"));
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_CANCEL"));
                        break;
                    case MessageBoxButtons.YesNo:
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_YES"));
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_NO"));
                        break;
                    case MessageBoxButtons.YesNoCancel:
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_YES"));
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_NO"));
                        retVal.Add(ProductionScreen.Instance._tpsRM.GetString("COMMON_TXT_CANCEL"));
                        break;
                }
            }
            catch (Exception ex)
            {
                // If a lookup throws, the error is logged and the texts collected so far are
                // returned, so the array can be shorter than the button set.
                ErrorHandler.AddErrorMessage(CURRENT_MODULE, ex);
            }
            return retVal.ToArray();
        }
        #endregion
    }
}
