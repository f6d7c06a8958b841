/*
 * Declares an empty internal class that has no members and no behavior.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Util.VisualEffects
{
    internal class NullEffect
    {
    }
}
