/*
 * Holds viewer constants; the click-offset limits are set once, on first use of the class, to half
 * the system double-click area, so a 4 by 4 area gives 2 and 2.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexViewer
{
    internal static class Const
    {
        internal static int MaxClickOffsetX;
        internal static int MaxClickOffsetY;

        static Const()
        {
            Size sz = SystemInformation.DoubleClickSize;
            MaxClickOffsetX = sz.Width / 2;
            MaxClickOffsetY = sz.Height / 2;
        }

        internal const float AutoScrollDelta = 10f;
        internal const long AllActionMask = 0x7FFFFFFFFFFFFFFF;        
    }
}
