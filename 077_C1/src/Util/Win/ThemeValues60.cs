/*
 * Two implicit values, Value0 = 0 and Value1 = 1; Value0 is the default.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues60
    {
		// Fields
        Value0 = 0,
        Value1,
    }
}
