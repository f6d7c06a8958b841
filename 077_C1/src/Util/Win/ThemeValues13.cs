/*
 * Its single member is Value1 = 1; the default 0 matches nothing declared.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues13
    {
		// Fields
        Value1 = 1,
    }
}
