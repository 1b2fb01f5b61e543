using System.Windows.Forms;
using DRAVEVIO.Robotics.ProductionScreen;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProductionScreenTests
{
	public class ScreenTests
	{
		[Fact]
		public void StartShowsPageOneAndAppBar()
		{
			using (Form window = ProductionScreenExample.Program.CreateWindow())
			{
				window.Show();
				Application.DoEvents();
				Assert.True(ProductionScreen.Widgets[0].Widget.Visible);
				Assert.True(ProductionScreen.Widgets[1].Widget.Visible);
				Assert.False(ProductionScreen.Widgets[2].Widget.Visible);
				Assert.True(ProductionScreen.Apps[0].Visible);
			}
		}
	}
}
