/*
 * Drives the operator-message listener of a started production screen from outside. Each test
 * builds an instruction payload and publishes it on the reflector bus under the operator-message
 * category, with a fake operator window as sender. It then checks which listener event was raised
 * and what was published back on the response category. The constructor subscribes to that
 * category and Dispose unsubscribes, and xUnit builds a new instance per test, so each test gets
 * its own window, subscription and reply list. Send clears both captures first, so the asserts
 * after a call see only that message's effects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Dcl;
using DRAVEVIO.Robotics.Dcl.Rapid.Tpx;
using DRAVEVIO.Robotics.ProductionScreen;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using DRAVEVIO.Robotics.Tps.Controls;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;
using Xunit;

namespace ProductionScreenTests
{
	/// <summary>
	/// Sends the operator window's messages on the bus to a listener of a started screen, and
	/// records the replies.
	/// </summary>
	public class OpListenerTests : IDisposable
	{
		/// <summary>
		/// Field initializers run in order, so the window is started before the listener is
		/// fetched, and GetOpListener returns the instance the screen holds, as the first test
		/// asserts.
		/// </summary>
		private readonly Form _window = Host.Start();
		private readonly OpListener _listener = OpListener.GetOpListener();
		/// <summary>
		/// Serves only as the sender identity; tests compare CallerReference and Originator to it
		/// by reference.
		/// </summary>
		private readonly TpsCtrlTpx _operatorWindow = new TpsCtrlTpx();
		private readonly List<TafReflectionMessage> _replies = new List<TafReflectionMessage>();
		/// <summary>
		/// Holds the last event passed to Receive; null means no event was raised since the last
		/// Send.
		/// </summary>
		private OpMessageEventArgs _received;

		public OpListenerTests()
		{
			TafReflector.SubscribeCategory(null, Reply, "TPX_OP_MESSAGE_RESPONSE");
		}

		public void Dispose()
		{
			TafReflector.UnsubscribeCategory(null, Reply, "TPX_OP_MESSAGE_RESPONSE");
			// Disposing the window also stops relaying, as the second half of the teardown test
			// shows.
			_window.Dispose();
		}

		private void Reply(object sender, TafReflectionMessage message)
		{
			_replies.Add(message);
		}

		private void Receive(object sender, OpMessageEventArgs e)
		{
			_received = e;
		}

		/// <summary>
		/// Clearing both captures before publishing is what lets a later Assert.Null or
		/// Assert.Empty prove that this message did nothing; without it, a value left by an earlier
		/// Send would satisfy the check.
		/// </summary>
		private void Send(string instruction, object data)
		{
			_received = null;
			_replies.Clear();
			TafReflector.SendTafReflectorMessage(new TafReflectionMessage("TPX_OP_MESSAGE", instruction) { Data = data, Sender = _operatorWindow });
		}

		/// <summary>
		/// Every field is set to a distinct value so the write test can check that each one is
		/// copied into the event.
		/// </summary>
		private static TpxEventArgs Write(string instruction, ExecutionLevel level)
		{
			return new TpxEventArgs() { InstructionName = instruction, ExecutionLevel = level, Abort = true, TaskName = "T_ROB1", Time = new DateTime(2026, 12, 13), Text = "Cycle done" };
		}

		/// <summary>
		/// Write, print, message box and list view each produce exactly one reply, "BLOCK FOCUS",
		/// once a handler is attached.
		/// </summary>
		private void AssertBlockFocusOnly()
		{
			Assert.Equal("BLOCK FOCUS", Assert.Single(_replies).Message);
		}

		[Fact]
		public void GetOpListenerRegistersWithTheScreen()
		{
			Assert.Same(_listener, ProductionScreen.Instance._opListener);
			Assert.Same(_listener, OpListener.GetOpListener());
		}

		[Fact]
		public void WriteAndPrintAreRelayedToWriteSubscribers()
		{
			// With no write subscriber there is no reply at all, so the block-focus reply depends
			// on someone listening.
			Send("TPWrite", Write("TPWrite", ExecutionLevel.Task));
			Assert.Empty(_replies);

			_listener.OpWriteReceived += Receive;
			Send("TPWrite", Write("TPWrite", ExecutionLevel.Task));
			Assert.Equal(OpMessageInstruction.TPWrite, _received.Instruction);
			Assert.Equal(OpMessageExecutionLevel.Task, _received.ExecutionLevel);
			Assert.True(_received.Abort);
			Assert.Equal("T_ROB1", _received.TaskName);
			Assert.Equal(new DateTime(2026, 12, 13), _received.Time);
			Assert.Equal("Cycle done", _received.Message);
			AssertBlockFocusOnly();

			// Print arrives as the write instruction rather than as a kind of its own.
			Send("TPPrint", Write("TPPrint", ExecutionLevel.Task));
			Assert.Equal(OpMessageInstruction.TPWrite, _received.Instruction);
			AssertBlockFocusOnly();
		}

		[Fact]
		public void MessageBoxIsRelayedWithDefaultOrGivenButtons()
		{
			_listener.OpMessageBoxReceived += Receive;
			UIData ui = new UIData() { Header = "Gripper", Message = "Part lost?", Icon = MessageBoxIcon.Question, ImageName = "gripper.png", ButtonsEnabled = true, Buttons = MessageBoxButtons.YesNoCancel };
			Send("IMessageBox", new TpReadFKEventArgs() { InstructionName = "IMessageBox", UIData = ui });
			Assert.Equal(OpMessageInstruction.MessageBox, _received.Instruction);
			Assert.Equal("Gripper", _received.Header);
			Assert.Equal("Part lost?", _received.Message);
			Assert.Equal(MessageBoxIcon.Question, _received.Icon);
			Assert.Equal("gripper.png", _received.ImageName);
			// With no ButtonTexts given, the texts come from the Buttons value: YesNoCancel gives
			// "Yes", "No", "Cancel" in that order.
			Assert.Equal(new[] { "Yes", "No", "Cancel" }, _received.ButtonTexts);
			Assert.Same(_operatorWindow, _received.CallerReference);
			AssertBlockFocusOnly();

			// Given texts replace the ones taken from Buttons: Buttons is still YesNoCancel, yet
			// only the one given text comes through.
			ui.ButtonTexts = new[] { "Retry grip" };
			Send("IMessageBox", new TpReadFKEventArgs() { InstructionName = "IMessageBox", UIData = ui });
			Assert.Equal(new[] { "Retry grip" }, _received.ButtonTexts);
		}

		[Fact]
		public void ListViewIsRelayedWithItsTextsAndImages()
		{
			_listener.OpListViewReceived += Receive;
			UIData ui = new UIData() { Header = "Program", ButtonsEnabled = true, Buttons = MessageBoxButtons.OKCancel };
			Send("IListView", new TpReadListEventArgs() { InstructionName = "IListView", Texts = new[] { "main", "service" }, ImageNames = new[] { "a.png", "b.png" }, UIData = ui });
			Assert.Equal(OpMessageInstruction.ListView, _received.Instruction);
			Assert.Equal(new[] { "main", "service" }, _received.ListViewTexts);
			Assert.Equal(new[] { "a.png", "b.png" }, _received.ListViewImages);
			Assert.Equal(new[] { "OK", "Cancel" }, _received.ButtonTexts);
			Assert.Same(_operatorWindow, _received.CallerReference);
			AssertBlockFocusOnly();
		}

		[Fact]
		public void AbortIsRelayedWithoutBlockFocus()
		{
			_listener.OpAbortReceived += Receive;
			// Abort and erase are relayed to their handlers but send no block-focus reply.
			Send("TPAbort", Write("TPAbort", ExecutionLevel.Task));
			Assert.Equal(OpMessageInstruction.TPAbort, _received.Instruction);
			Assert.Empty(_replies);
		}

		[Fact]
		public void EraseIsRelayedWithoutBlockFocus()
		{
			_listener.OpEraseReceived += Receive;
			Send("TPErase", Write("TPErase", ExecutionLevel.Task));
			Assert.Equal(OpMessageInstruction.TPErase, _received.Instruction);
			Assert.Empty(_replies);
		}

		[Fact]
		public void AnswersGoBackOnTheResponseCategory()
		{
			_listener.RespondMessage(_operatorWindow, "Yes", 0);
			OPMessageResponse answer = (OPMessageResponse)Assert.Single(_replies).Data;
			Assert.Equal("IMESSAGEBOX ANSWER", _replies[0].Message);
			Assert.Same(_operatorWindow, answer.Originator);
			Assert.Equal("Yes", answer.ButtonText);
			Assert.Equal(0, answer.ButtonIndex);
			// A message-box answer carries ListIndex -1 because no list item is involved.
			Assert.Equal(-1, answer.ListIndex);

			_replies.Clear();
			_listener.RespondListView(_operatorWindow, "OK", 0, 1);
			answer = (OPMessageResponse)Assert.Single(_replies).Data;
			Assert.Equal("ILISTVIEW ANSWER", _replies[0].Message);
			Assert.Equal(1, answer.ListIndex);

			_replies.Clear();
			// With a null originator, the answer is still published, but both indexes come back as
			// -1 although 0 and 1 were passed.
			_listener.RespondListView(null, "OK", 0, 1);
			answer = (OPMessageResponse)Assert.Single(_replies).Data;
			Assert.Null(answer.Originator);
			Assert.Equal(-1, answer.ButtonIndex);
			Assert.Equal(-1, answer.ListIndex);
		}

		[Fact]
		public void ListenersAreCountedAndTearDownStopsRelaying()
		{
			IProdScrOpListenerAPI api = _listener;
			_listener.OpMessageBoxReceived += Receive;
			_listener.OpListViewReceived += Receive;
			// The same handler attached twice counts as two listeners, so the ListView count is 2.
			_listener.OpListViewReceived += Receive;
			_listener.OpWriteReceived += Receive;
			_listener.OpEraseReceived += Receive;
			_listener.OpAbortReceived += Receive;
			Assert.Equal(1, api.GetNumberOfListeners(OpListenerTypes.MessageBox));
			Assert.Equal(2, api.GetNumberOfListeners(OpListenerTypes.ListView));
			Assert.Equal(1, api.GetNumberOfListeners(OpListenerTypes.TPWrite));
			Assert.Equal(1, api.GetNumberOfListeners(OpListenerTypes.TPErase));
			Assert.Equal(1, api.GetNumberOfListeners(OpListenerTypes.TPAbort));

			// After TearDown no event is raised, even though Receive is still attached.
			api.TearDown();
			Send("TPAbort", Write("TPAbort", ExecutionLevel.Task));
			Assert.Null(_received);

			// Disposing the screen tears a new listener down
			OpListener listener = OpListener.GetOpListener();
			listener.OpAbortReceived += Receive;
			// The listener fetched after TearDown gets a handler, yet disposing the window stops
			// it from relaying.
			_window.Dispose();
			Send("TPAbort", Write("TPAbort", ExecutionLevel.Task));
			Assert.Null(_received);
		}

		[Fact]
		public void DataOfTheWrongTypeIsLoggedAndRaisesNoEvent()
		{
			_listener.OpWriteReceived += Receive;
			_listener.OpMessageBoxReceived += Receive;
			_listener.OpListViewReceived += Receive;
			// Standard error is redirected so the listener's conversion failures can be read. The
			// finally block restores it even if a Send throws, so later tests write to the real
			// stream.
			TextWriter error = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				// Each instruction gets a payload of the wrong type, and each log line names the
				// type that instruction expects: TPWrite expects TpxEventArgs, IMessageBox expects
				// TpReadFKEventArgs and IListView expects TpReadListEventArgs.
				Send("TPWrite", new TpReadFKEventArgs());
				Send("IMessageBox", Write("TPWrite", ExecutionLevel.Task));
				Send("IListView", new TpReadFKEventArgs());
			}
			finally
			{
				Console.SetError(error);
			}
			Assert.Null(_received);
			Assert.Contains("OpListener: Failed to convert TpxEventArgs", log.ToString());
			Assert.Contains("OpListener: Failed to convert TpReadFKEventArgs", log.ToString());
			Assert.Contains("OpListener: Failed to convert TpReadListEventArgs", log.ToString());
		}

		[Fact]
		public void ExecutionLevelsAreMapped()
		{
			_listener.OpAbortReceived += Receive;
			// Internal maps to Repeating rather than to a level of the same name, while System
			// maps to System.
			Send("TPAbort", Write("TPAbort", ExecutionLevel.Internal));
			Assert.Equal(OpMessageExecutionLevel.Repeating, _received.ExecutionLevel);
			Send("TPAbort", Write("TPAbort", ExecutionLevel.System));
			Assert.Equal(OpMessageExecutionLevel.System, _received.ExecutionLevel);
		}
	}
}
