/*
 * Builds a clip Geometry for a scroll viewer's content area: a rectangle the size of the
 * ScrollContentPresenter plus its margin, with rounded corners except where a visible scroll bar
 * meets that corner. Base-class callbacks for CornerRadius and scroll bar visibility, assigning
 * ScrollContentPresenter, and the presenter's SizeChanged all call UpdateOutput. UpdateOutput
 * rebuilds the path, caches it in _output and raises PropertyChanged for Output so bindings read
 * the new geometry. Output stays null until the first build succeeds.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.Silverlight
{
    /// <summary>
    /// A Util-Class that computes and outputs the corner radius of the ContentPresenter of a ScrollViewer.
    /// </summary>
    public class ScrollViewerContentPresenterClip : ScrollViewerCornerRadiusBase
    {
        #region Fields
        /// <summary>
        /// Stores the backing field for the <see cref="Output"/>-Property.
        /// </summary>
        private Geometry _output;
        #endregion

        #region Dependency-Properties
        /// <summary>
        /// The DependencyProperty for the <see cref="ScrollContentPresenter"/>-Property.
        /// </summary>
        public static readonly DependencyProperty ScrollContentPresenterProperty =
            DependencyProperty.Register("ScrollContentPresenter", typeof(ScrollContentPresenter), typeof(ScrollViewerContentPresenterClip),
            new PropertyMetadata(null, new PropertyChangedCallback((d, a) =>(d as ScrollViewerContentPresenterClip).UpdateContentPresenter(a.NewValue as ScrollContentPresenter))));
        #endregion

        #region Methods

        /// <summary>
        /// Update the cached ContentPresenter.
        /// </summary>
        private void UpdateContentPresenter(ScrollContentPresenter scrollContentPresenter)
        {
            if (scrollContentPresenter != null)
            {
                // Rebuilds the clip whenever the presenter is resized, because the geometry uses
                // its ActualWidth and ActualHeight.
                scrollContentPresenter.SizeChanged += (s, e) => UpdateOutput();
            }

            // Also runs when the presenter is set to null; UpdateOutput then does nothing and the
            // previous geometry stays in place.
            UpdateOutput();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the SCrollContentPresenter of a SCrollViewer.
        /// </summary>
        public ScrollContentPresenter ScrollContentPresenter
        {
            get { return (ScrollContentPresenter)GetValue(ScrollContentPresenterProperty); }
            set { SetValue(ScrollContentPresenterProperty, value); }
        }


        /// <summary>
        /// Gets a CornerRadius Geometry for the properties of this class.
        /// </summary>
        public Geometry Output
        {
            get
            {
                return _output;
            }
        }
        #endregion

        #region Overides
        /// <summary>
        /// Updates the computed output CornerRadiusGeometry.
        /// </summary>
        protected override void UpdateOutput()
        {
            // A presenter that has not been measured yet (size 0) or a zero CornerRadius leaves
            // _output and its listeners unchanged, so no degenerate path is produced.
            if (ScrollContentPresenter != null &&
                ScrollContentPresenter.ActualWidth > 0 &&
                ScrollContentPresenter.ActualHeight > 0 &&
                CornerRadius != default(CornerRadius)
                )
            {
                PathGeometry geometry = new PathGeometry();

                PathFigure figure = new PathFigure()
                {
                    StartPoint = new Point(CornerRadius.TopLeft, 0)
                };

                // Margins are added, so an ActualWidth of 100 with left and right margins of 2
                // gives a path 104 wide.
                double width = ScrollContentPresenter.ActualWidth + ScrollContentPresenter.Margin.Left+ ScrollContentPresenter.Margin.Right;
                double height = ScrollContentPresenter.ActualHeight + ScrollContentPresenter.Margin.Top + ScrollContentPresenter.Margin.Bottom;

                // A corner is squared off when a visible scroll bar touches it. With every corner
                // at 4, the vertical bar visible and the horizontal bar collapsed, tmp is (4, 0,
                // 0, 4), so only the two left corners stay round.
                CornerRadius tmp = new CornerRadius(
                    CornerRadius.TopLeft,
                    VerticalScrollBarVisibility == Visibility.Visible ? 0 : CornerRadius.TopRight,
                    VerticalScrollBarVisibility == Visibility.Visible || HorizontalScrollBarVisibility == Visibility.Visible ? 0 : CornerRadius.BottomRight,
                    HorizontalScrollBarVisibility == Visibility.Visible ? 0 : CornerRadius.BottomLeft);

                // The path runs clockwise from the end of the top-left curve: top edge, right
                // edge, bottom edge, then left edge, ending back at StartPoint.
                figure.Segments.Add(new LineSegment { Point = new Point(width - tmp.TopRight, 0) });

                // Each arc's radius equals its corner size. A zero corner adds no arc, so the two
                // straight edges meet at a square corner.
                if (tmp.TopRight > 0)
                    figure.Segments.Add(new ArcSegment()
                    {
                        SweepDirection = SweepDirection.Clockwise,
                        Size = new Size(tmp.TopRight, tmp.TopRight),
                        Point = new Point(width, tmp.TopRight)
                    });

                figure.Segments.Add(new LineSegment() { Point = new Point(width, height - tmp.BottomRight) });

                if (tmp.BottomRight > 0)
                    figure.Segments.Add(new ArcSegment() { SweepDirection = SweepDirection.Clockwise, Size = new Size(tmp.BottomRight, tmp.BottomRight), Point = new Point(width - tmp.BottomRight, height) });

                figure.Segments.Add(new LineSegment() { Point = new Point(tmp.BottomLeft, height) });

                if (tmp.BottomLeft > 0)
                    figure.Segments.Add(new ArcSegment() { SweepDirection = SweepDirection.Clockwise, Size = new Size(tmp.BottomLeft, tmp.BottomLeft), Point = new Point(0, height - tmp.BottomLeft) });

                figure.Segments.Add(new LineSegment() { Point = new Point(0, tmp.TopLeft) });

                if (tmp.TopLeft > 0)
                    figure.Segments.Add(new ArcSegment() { SweepDirection = SweepDirection.Clockwise, Size = new Size(tmp.TopLeft, tmp.TopLeft), Point = new Point(tmp.TopLeft, 0) });

                geometry.Figures.Add(figure);

                // A new PathGeometry is built on every update instead of editing the old one, so a
                // consumer holding the previous value keeps an unchanged shape.
                _output = geometry;

                // Raised only after a successful rebuild, which is the only time Output changes.
                RaisePropertyChanged("Output");
            }
        }
        #endregion
    }
}
