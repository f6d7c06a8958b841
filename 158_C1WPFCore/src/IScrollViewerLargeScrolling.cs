using System.Windows;

namespace C1.WPF.Core
{
    /// <summary>
    /// Extends IScrollInfo to fix bug with ScrollableWidth/ScrollableHeight
    /// when scroll extents are bigger than int.MaxValue.
    /// </summary>
    public interface IScrollViewerLargeScrolling
    {
        double ExtentWidth { get; }
        double ExtentHeight { get; }
        Point Offset { get; set; }
    }
}
