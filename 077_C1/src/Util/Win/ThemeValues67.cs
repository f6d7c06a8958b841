/*
 * Value1 = 1 through Value5 = 5; the zero default lies outside them.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues67
    {
		// Fields
        Value1 = 1,
        Value2,
        Value3,
        Value4,
        Value5,
    }
}
