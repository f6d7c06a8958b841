/*
 * Six values, Value1 = 1 to Value6 = 6; a zero-initialized value matches none of them.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues69
    {
		// Fields
        Value1 = 1,
        Value2,
        Value3,
        Value4,
        Value5,
        Value6,
    }
}
