/*
 * Short orientation codes 0 to 3, taken from their declared order.
 */
using System.Windows.Forms;

namespace C1.ZenraFen
{
	internal enum TextOrientation : short
    {
	    Horizontal,
	    Stacked,
	    Upward,
	    Downward
    }
}
