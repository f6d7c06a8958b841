using System.Xml.Serialization;
using System.Windows.Forms;

namespace C1.FenleVelClient
{
	/// Represents a NewLine tag
	internal class NewLineBreak : ControlBreakBase
	{
		/// Default ctor for serialization
		public NewLineBreak()
		{ 	}
	}
}
