// Stand-in for the pendant SDK's controller types (execution levels, trace, the arguments of the
// operator instructions), which cannot be had here.
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Dcl
{
	/// <summary>
	/// The level a controller instruction runs at.
	/// </summary>
	public enum ExecutionLevel
	{
		Task,
		Internal,
		System
	}

	/// <summary>
	/// The SDK's trace output.
	/// </summary>
	public static class NetTrace
	{
		/// <summary>
		/// Writes <paramref name="text"/> to standard output.
		/// </summary>
		public static void Write(string text)
		{
			Console.Out.Write(text);
		}
	}
}

namespace DRAVEVIO.Robotics.Dcl.Rapid.Tpx
{
	using DRAVEVIO.Robotics.Dcl;

	/// <summary>
	/// Arguments of TPWrite, TPPrint, TPAbort and TPErase.
	/// </summary>
	public class TpxEventArgs : EventArgs
	{
		public string InstructionName { get; set; }
		public ExecutionLevel ExecutionLevel { get; set; }
		public bool Abort { get; set; }
		public string TaskName { get; set; }
		public DateTime Time { get; set; }
		public string Text { get; set; }
	}

	/// <summary>
	/// Arguments of a message box instruction.
	/// </summary>
	public class TpReadFKEventArgs : EventArgs
	{
		public string InstructionName { get; set; }
		public ExecutionLevel ExecutionLevel { get; set; }
		public bool Abort { get; set; }
		public string TaskName { get; set; }
		public DateTime Time { get; set; }
		public UIData UIData { get; set; }
	}

	/// <summary>
	/// Arguments of a list view instruction.
	/// </summary>
	public class TpReadListEventArgs : TpReadFKEventArgs
	{
		public string[] Texts { get; set; }
		public string[] ImageNames { get; set; }
	}

	/// <summary>
	/// What a message box or a list view shows.
	/// </summary>
	public class UIData
	{
		public string ImageName { get; set; }
		public MessageBoxIcon Icon { get; set; }
		public string Header { get; set; }
		public string Message { get; set; }
		public string[] ButtonTexts { get; set; }
		public bool ButtonsEnabled { get; set; }
		public MessageBoxButtons Buttons { get; set; }
	}
}
