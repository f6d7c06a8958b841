// Written from C1GridSplitter's callers (no part holds them): the state of one resize, the grid definition that it
// changes (a column or a row, seen alike), and the control that shows where the splitter will stand while dragging
// in preview mode.
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    /// <summary>
    /// What a resize started with: the grid, its direction and behaviour, the two definitions it changes and their
    /// lengths at the start.
    /// </summary>
    internal sealed class ResizeData
    {
        public Grid Grid;
        public GridResizeDirection ResizeDirection;
        public GridResizeBehavior ResizeBehavior;
        public SplitBehavior SplitBehavior;
        public double SplitterLength;
        public int SplitterIndex;
        public int Definition1Index;
        public int Definition2Index;
        public DefinitionAbstraction Definition1;
        public DefinitionAbstraction Definition2;
        public GridLength OriginalDefinition1Length;
        public GridLength OriginalDefinition2Length;
        public double OriginalDefinition1ActualLength;
        public double OriginalDefinition2ActualLength;
    }

    /// <summary>
    /// A column or a row definition, with its length and limits under one name.
    /// </summary>
    internal sealed class DefinitionAbstraction
    {
        public DefinitionAbstraction(DependencyObject definition)
        {
            AsColumnDefinition = definition as ColumnDefinition;
            AsRowDefinition = definition as RowDefinition;
        }

        public ColumnDefinition AsColumnDefinition { get; private set; }

        public RowDefinition AsRowDefinition { get; private set; }

        public GridLength Size
        {
            get { return AsColumnDefinition != null ? AsColumnDefinition.Width : AsRowDefinition.Height; }
        }

        public double MinSize
        {
            get { return AsColumnDefinition != null ? AsColumnDefinition.MinWidth : AsRowDefinition.MinHeight; }
        }

        public double MaxSize
        {
            get { return AsColumnDefinition != null ? AsColumnDefinition.MaxWidth : AsRowDefinition.MaxHeight; }
        }
    }

    /// <summary>
    /// The splitter's stand-in while it is dragged in preview mode, drawn with the splitter's <see
    /// cref="C1GridSplitter.PreviewStyle"/>.
    /// </summary>
    public class GridSplitterPreviewControl : Control
    {
        /// <summary>
        /// Takes the splitter's preview style and size.
        /// </summary>
        public void Bind(C1GridSplitter splitter)
        {
            if (splitter.PreviewStyle != null)
            {
                Style = splitter.PreviewStyle;
            }
            Width = splitter.ActualWidth;
            Height = splitter.ActualHeight;
        }
    }
}

namespace C1.Xaml
{
    /// <summary>
    /// Comparison of layout lengths that tolerates the rounding of sums (the splitter checks that a split kept the
    /// two definitions' total).
    /// </summary>
    internal static class DoubleUtil
    {
        const double Epsilon = 2.2204460492503131e-016;

        public static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }
            double tolerance = (System.Math.Abs(value1) + System.Math.Abs(value2) + 10.0) * Epsilon;
            double delta = value1 - value2;
            return -tolerance < delta && delta < tolerance;
        }
    }

    /// <summary>
    /// How far the pointer moved (the splitter starts dragging past two pixels).
    /// </summary>
    internal static class PointDistanceExtensions
    {
        public static double Distance(this Windows.Foundation.Point from, Windows.Foundation.Point to)
        {
            double dx = to.X - from.X, dy = to.Y - from.Y;
            return System.Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
