/*
 * Three members numbered 0, 1 and 2; the default equals Value0.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues15
    {
		// Fields
        Value0 = 0,
        Value1,
        Value2,
    }
}
