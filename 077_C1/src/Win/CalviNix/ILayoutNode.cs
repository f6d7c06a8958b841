using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Single-method contract; implementers provide Style, which takes no arguments and returns
	/// nothing.
	/// </summary>
	internal interface ILayoutNode
	{
		void Style();
	}
}
