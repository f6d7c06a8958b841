using System.Xml.Serialization;
using System.Windows.Forms;

namespace C1.FenleVelClient
{
	/// Implements NewColumn tag
	internal class NewColumnBreak : ControlBreakBase
	{
		/// Default ctor for serialization
		public NewColumnBreak()
		{ 	}
	}
}
