// Written from its caller: TorveRexDocument.ScrollIfNeeded (a selection dragged to the viewport's edge scrolls the
// page list by a rectangle). UWP's ScrollViewer has no ScrollIntoView(Rect); the rule is the least scroll that
// brings the rectangle into view (C1.WPF's internal extension of the same name is on WPF's ScrollViewer).
using Windows.Foundation;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.PdfViewer
{
    internal static class ScrollViewerExtensions
    {
        /// <summary>Scrolls <paramref name="sv"/> by the least amount that shows <paramref name="r"/>.</summary>
        internal static void ScrollIntoView(this ScrollViewer sv, Rect r)
        {
            Point offset = GetScrollOffset(sv.HorizontalOffset, sv.VerticalOffset, sv.ViewportWidth, sv.ViewportHeight, r);
            if (offset.X != sv.HorizontalOffset || offset.Y != sv.VerticalOffset)
                sv.ChangeView(offset.X, offset.Y, null, true);
        }

        /// <summary>
        /// The offsets that show <paramref name="r"/> (content coordinates) in a viewport of the given size: each axis
        /// moves only when the rectangle lies partly outside; of a rectangle larger than the viewport, the edge that the
        /// view is past (left or top) is shown first.
        /// </summary>
        internal static Point GetScrollOffset(double horizontalOffset, double verticalOffset, double viewportWidth, double viewportHeight, Rect r)
        {
            double x = horizontalOffset, y = verticalOffset;
            if (x > r.Left)
                x = r.Left;
            else if (x < r.Right - viewportWidth)
                x = r.Right - viewportWidth;
            if (y > r.Top)
                y = r.Top;
            else if (y < r.Bottom - viewportHeight)
                y = r.Bottom - viewportHeight;
            return new Point(x, y);
        }
    }
}
