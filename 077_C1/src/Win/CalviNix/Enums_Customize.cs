/*
 * Two enums, each with three implicit values from 0 to 2, defaulting to Value0.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	internal enum TriStateValue
	{
		Value0,
		Value1,
		Value2
	}

	internal enum CustomizeOptionIcons
	{
		Value0,
		Value1,
		Value2
	}
}
