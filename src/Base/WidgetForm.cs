using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.ProductionScreen.Base
{
	/// <summary>
	/// Base class of a production screen widget.
	/// </summary>
	public class WidgetForm : TpsControl
	{
	}
}
