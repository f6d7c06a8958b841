/*
 * Five implicit values, Value0 to Value4, numbered 0 to 4.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	internal enum SplitEdge
	{
		Value0,
		Value1,
		Value2,
		Value3,
		Value4
	}
}
