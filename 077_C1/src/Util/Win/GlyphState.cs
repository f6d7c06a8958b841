/*
 * Six states numbered 1 to 6, counting on from Value1 = 1; the zero default names none of them.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Win
{
    enum GlyphState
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
