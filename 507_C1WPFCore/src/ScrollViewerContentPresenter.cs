/*
 * Wraps a C1ScrollViewer's content and exposes extent sizes and a layout offset to it. Content
 * that implements IScrollViewerLargeScrolling supplies its own extent and takes the offset; any
 * other content falls back to this presenter's measured size and ignores offsets.
 */
using global::System.Windows;
using global::System.Windows.Controls;
using global::System.Windows.Media;

namespace C1.WPF.Core
{
    internal class ScrollViewerContentPresenter : global::System.Windows.Controls.ContentPresenter
    {
        /// <summary>
        /// Keeps the owning viewer so the presenter stays tied to the C1ScrollViewer that created
        /// it.
        /// </summary>
        internal ScrollViewerContentPresenter(C1ScrollViewer scrollViewer)
        {
            ScrollViewer = scrollViewer;
        }

        internal C1ScrollViewer ScrollViewer
        {
            get;
        }

        public bool CanSetLayoutOffset
        {
            get
            {
                // Only content implementing IScrollViewerLargeScrolling can take a layout offset
                // through this presenter.
                return Content is IScrollViewerLargeScrolling;
            }
        }

        public void SetLayoutOffset(double offsetX, double offsetY)
        {
            IScrollViewerLargeScrolling scollViewerLargeScrolling = Content as IScrollViewerLargeScrolling;
            if (scollViewerLargeScrolling != null)
            {
                // Assigns only when either coordinate differs, so repeated calls with the same
                // offset do not set the content's Offset again.
                if (scollViewerLargeScrolling.Offset.X != offsetX ||
                    scollViewerLargeScrolling.Offset.Y != offsetY)
                {
                    scollViewerLargeScrolling.Offset = new Point(offsetX, offsetY);
                }
            }
        }

        public double ExtentWidth
        {
            get
            {
                IScrollViewerLargeScrolling scollViewerLargeScrolling = Content as IScrollViewerLargeScrolling;
                if (scollViewerLargeScrolling != null)
                {
                    return scollViewerLargeScrolling.ExtentWidth;
                }

                // Content that does not take offsets reports its measured size, which is zero
                // until the presenter has been measured.
                return DesiredSize.Width;
            }
        }

        public double ExtentHeight
        {
            get
            {
                IScrollViewerLargeScrolling scollViewerLargeScrolling = Content as IScrollViewerLargeScrolling;
                if (scollViewerLargeScrolling != null)
                {
                    return scollViewerLargeScrolling.ExtentHeight;
                }

                // Mirrors ExtentWidth for the vertical axis.
                return DesiredSize.Height;
            }
        }
    }
}
