/*
 * Five implicit values run from Value0 = 0 to Value4 = 4; Value0 is the default.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues49
    {
		// Fields
        Value0 = 0,
        Value1,
        Value2,
        Value3,
        Value4,
    }
}
