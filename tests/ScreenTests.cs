using System;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.ProductionScreen;
using DRAVEVIO.Robotics.ProductionScreen.Base;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProductionScreenTests
{
	/// <summary>
	/// Starts the screen as the example host does.
	/// </summary>
	internal static class Host
	{
		internal static Form Start()
		{
			Form window = ProductionScreenExample.Program.CreateWindow();
			window.Show();
			Application.DoEvents();
			return window;
		}

		internal static WidgetForm Widget(int index)
		{
			return ProductionScreen.Widgets[index].Widget;
		}

		/// <summary>
		/// Runs the window's messages until <paramref name="done"/> holds, for five seconds at most.
		/// </summary>
		internal static void PumpUntil(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!done() && DateTime.Now < end)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}
	}

	public class ScreenTests
	{
		[Fact]
		public void StartShowsPageOneAndAppBar()
		{
			using (Host.Start())
			{
				Assert.True(Host.Widget(0).Visible);
				Assert.True(Host.Widget(1).Visible);
				Assert.False(Host.Widget(2).Visible);
				Assert.True(ProductionScreen.Apps[0].Visible);
				Assert.True(ProductionScreen.Apps[1].Visible);
			}
		}
	}
}
