/*
 * Three values, 1 to 3, counting from Value1; zero is left unnamed.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum ThemeValues55
    {
		// Fields
        Value1 = 1,
        Value2,
        Value3,
    }
}
