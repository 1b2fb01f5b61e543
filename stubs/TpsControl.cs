// Stand-in for the teach pendant SDK's base control and operator window control, which cannot be
// had here: plain Windows Forms user controls.
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
	/// <summary>
	/// Base class of the controls shown on the teach pendant.
	/// </summary>
	public class TpsControl : UserControl
	{
	}
}

namespace DRAVEVIO.Robotics.Tps.Controls
{
	/// <summary>
	/// The pendant's operator window control; it is the sender of the operator messages.
	/// </summary>
	public class TpsCtrlTpx : DRAVEVIO.Robotics.Tps.Windows.Forms.TpsControl
	{
	}
}

namespace DRAVEVIO.Robotics.Tps.Resources
{
	/// <summary>
	/// Resource manager of the pendant's localized texts.
	/// </summary>
	public class TpsResourceManager : System.Resources.ResourceManager
	{
		/// <summary>
		/// Reads the resources of <paramref name="baseName"/> embedded in <paramref name="assembly"/>.
		/// </summary>
		public TpsResourceManager(string baseName, System.Reflection.Assembly assembly)
			: base(baseName, assembly)
		{
		}
	}
}
