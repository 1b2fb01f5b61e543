using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.ProductionScreen.Base
{
	/// <summary>
	/// The operator-message listener API that the production screen itself calls.
	/// </summary>
	public interface IProdScrOpListenerAPI
	{
		/// <summary>
		/// Stops relaying operator messages.
		/// </summary>
		void TearDown();

		/// <summary>
		/// Gets the number of listeners subscribed to <paramref name="type"/>.
		/// </summary>
		int GetNumberOfListeners(OpListenerTypes type);
	}

	/// <summary>
	/// Kinds of operator-message listeners.
	/// </summary>
	public enum OpListenerTypes
	{
		MessageBox,
		ListView,
		TPWrite,
		TPErase,
		TPAbort
	}

	/// <summary>
	/// The controller instruction behind an operator message.
	/// </summary>
	public enum OpMessageInstruction
	{
		Unknown,
		TPWrite,
		MessageBox,
		ListView,
		TPAbort,
		TPErase
	}

	/// <summary>
	/// The execution level of the instruction behind an operator message.
	/// </summary>
	public enum OpMessageExecutionLevel
	{
		Unknown,
		Task,
		Repeating,
		System
	}

	/// <summary>
	/// Handles an operator message.
	/// </summary>
	public delegate void OpMessageHandler(object sender, OpMessageEventArgs e);

	/// <summary>
	/// An operator message relayed to a widget.
	/// </summary>
	public class OpMessageEventArgs : EventArgs
	{
		public OpMessageInstruction Instruction { get; set; }
		public OpMessageExecutionLevel ExecutionLevel { get; set; }
		public bool Abort { get; set; }
		public string TaskName { get; set; }
		public DateTime Time { get; set; }
		/// <summary>
		/// The sender of a message box or a list view, to be handed back with the answer.
		/// </summary>
		public object CallerReference { get; set; }
		public string ImageName { get; set; }
		public MessageBoxIcon Icon { get; set; }
		public string Header { get; set; }
		public string Message { get; set; }
		public string[] ButtonTexts { get; set; }
		public string[] ListViewTexts { get; set; }
		public string[] ListViewImages { get; set; }
	}

	/// <summary>
	/// The answer to a message box or a list view; without an originator the indexes stay -1.
	/// </summary>
	public class OPMessageResponse
	{
		public object Originator { get; set; }
		public int ButtonIndex { get; set; } = -1;
		public string ButtonText { get; set; }
		public int ListIndex { get; set; } = -1;
	}
}
