/*
 * Four implicit values, Value0 to Value3, numbered 0 to 3.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace C1.Win.CalviNix
{
	internal enum ConverterSupportKind
	{
		Value0,
		Value1,
		Value2,
		Value3
	}
}
