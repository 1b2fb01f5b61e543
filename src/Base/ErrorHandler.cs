using System;

namespace DRAVEVIO.Robotics.ProductionScreen.Base
{
	/// <summary>
	/// Logs the errors of the production screen's modules, one line each, to standard error.
	/// </summary>
	public static class ErrorHandler
	{
		/// <summary>
		/// Logs <paramref name="e"/> for <paramref name="module"/>.
		/// </summary>
		public static void AddErrorMessage(string module, Exception e)
		{
			AddErrorMessage(module, e.GetType().Name + ": " + e.Message);
		}

		/// <summary>
		/// Logs <paramref name="message"/> for <paramref name="module"/>.
		/// </summary>
		public static void AddErrorMessage(string module, string message)
		{
			Console.Error.WriteLine("[ProdScr] {0}: {1}", module, message);
		}

		/// <summary>
		/// Logs <paramref name="message"/> and <paramref name="e"/> for <paramref name="module"/>.
		/// </summary>
		public static void AddErrorMessage(string module, string message, Exception e)
		{
			AddErrorMessage(module, message + " " + e.GetType().Name + ": " + e.Message);
		}
	}
}
