/*
 * Holds Value1 = 1 and Value2 = 2, so its default of 0 is unnamed.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues11
    {
		// Fields
        Value1 = 1,
        Value2,
    }
}
