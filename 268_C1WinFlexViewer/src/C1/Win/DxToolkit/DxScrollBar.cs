/*
 * Two thin subclasses fix the orientation of DxScrollBar at construction, passing false for the
 * horizontal bar and true for the vertical one.
 */
using C1.Util.DX;

namespace C1.Win.DxToolkit
{
    /// <summary>
    /// ScrollBar
    /// </summary>
    internal class DxHScrollBar : DxScrollBar
    {
        public DxHScrollBar()
            : base(false)
        {
        }
    }

    /// <summary>
    /// ScrollBar
    /// </summary>
    internal class DxVScrollBar : DxScrollBar
    {
        public DxVScrollBar()
            : base(true)
        {
        }
    }
}
