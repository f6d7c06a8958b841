/*
 * A content control that draws one run of an appointment across consecutive covered elements and
 * maps pointer positions to move or resize actions. CoverElement.BuildChunks fills its
 * CoveredElements, Orientation and TunnelBoundRect, then calls InitUIandData, which takes content
 * and template from the pane's host; AssignLanes later sets Lane. IsFirst and IsLast, read from
 * the owner's chunk list, decide which end may be resized, both for the thumbs shown by
 * ShowResizeThumbs and for the edge bands tested in GetMouseAction.
 */
using System;
using C1.MisaVia;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.Foundation;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// A chunk is a part of an appointment that is inside one PaneElement.
    /// An appointment may be isolated inside one PaneElement or can be divided
    /// to several chunks that are split by PaneElements.
    /// </summary>
    [TemplatePart(Name = TopThumbName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = BottomThumbName, Type = typeof(FrameworkElement))]
    public class CoverElementChunk : ContentControl
    {
        const string TopThumbName = "TopThumb";
        const string BottomThumbName = "BottomThumb";

        #region Constant

        /// <summary>
        /// Width of the left band where GetMouseAction offers the hand drag cursor; the Move action
        /// itself is returned at any position that matches no resize rule.
        /// </summary>
        const double _moveAreaWidth = 20d;
        /// <summary>
        /// Width of the left and right edge bands that resize a vertical chunk.
        /// </summary>
        const double _resizeAreaWidth = 8d;
        /// <summary>
        /// One static instance shared by all chunks.
        /// </summary>
        private static CoreCursor dragCursor = new CoreCursor(CoreCursorType.Hand, 2);
        #endregion
        #region Private data

        private readonly CoveredElementsCollection _coveredElements;
        /// <summary>
        /// Null until SetOwner is called, and while null IsFirst and IsLast return false.
        /// </summary>
        private CoverElement _owner;
        private FrameworkElement _topThumb;
        private FrameworkElement _bottomThumb;
        /// <summary>
        /// Set by ShowResizeThumbs and read by GetMouseAction to enable the thumb hit test.
        /// </summary>
        private bool _showResizeThumbs;

        private Rect _tunnelBoundRect = Rect.Empty;
        private Rect _drawRect = Rect.Empty;
        /// <summary>
        /// Stays -1 until CoverElement.AssignLanes sets a lane.
        /// </summary>
        private int _lane = -1;
        /// <summary>
        /// Null means GetMouseAction offers no action and ShowResizeThumbs hides both thumbs.
        /// </summary>
        private Orientation? _orientation = null;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="CoverElementChunk"/> class.
        /// </summary>
        public CoverElementChunk()
        {
            DefaultStyleKey = typeof(CoverElementChunk);
            _coveredElements = new CoveredElementsCollection();
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets a parent <see cref="CoverElement"/>.
        /// </summary>
        /// <value>
        /// The owner.
        /// </value>
        public CoverElement Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the collection of <see cref="CoveredElement"/>s that covered by this object.
        /// </summary>
        /// <value>
        /// The covered elements.
        /// </value>
        public CoveredElementsCollection CoveredElements
        {
            get { return _coveredElements; }
        }

        /// <summary>
        /// Gets a value indicating whether this chunk is the first among others owned by the same element.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is first; otherwise, <c>false</c>.
        /// </value>
        public bool IsFirst
        {
            get
            {
                return Owner != null && Owner.Chunks.IndexOf(this) == 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this chunk is the last among others owned by the same element.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is last; otherwise, <c>false</c>.
        /// </value>
        public bool IsLast
        {
            get
            {
                return Owner != null && Owner.Chunks.IndexOf(this) == Owner.Chunks.Count - 1;
            }
        }

        /// <summary>
        /// Gets or sets a value of resize thumb left margin.
        /// </summary>
        public int ResizeThumbLeftMargin
        {
            get { return (int)GetValue(ResizeThumbLeftMarginProperty); }
            set { SetValue(ResizeThumbLeftMarginProperty, value); }
        }

        /// <summary>
        /// Identifies the ResizeThumbLeftMargin dependency property. 
        /// </summary>
        public static readonly DependencyProperty ResizeThumbLeftMarginProperty = DependencyProperty.Register("ResizeThumbLeftMargin", typeof(int), typeof(CoverElementChunk), new PropertyMetadata(0));

        internal Orientation? Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        internal Rect TunnelBoundRect
        {
            get { return _tunnelBoundRect; }
            set { _tunnelBoundRect = value; }
        }

        internal Rect DrawRect
        {
            get { return _drawRect; }
            set { _drawRect = value; }
        }

        internal int Lane
        {
            get { return _lane; }
            set { _lane = value; }
        }
        #endregion

        #region Methods

        internal void SetOwner(CoverElement owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Chooses the action for a pointer position in this chunk's own coordinates, since X is
        /// compared with ActualWidth. The cursor stays null when no rule sets one. Order matters:
        /// thumb hits win, then the vertical edge bands, then any other position returns Move.
        /// </summary>
        internal CoverPaneChunkActionEnum GetMouseAction(Point position, out CoreCursor cursor)
        {
            cursor = null;
            if (Orientation != null)
            {
                if (_showResizeThumbs)
                {
                    switch (Orientation)
                    {
                        case Windows.UI.Xaml.Controls.Orientation.Horizontal:
                            // Hit testing needs window coordinates, so the position is transformed
                            // to Window.Current.Content first. Any hit element tagged with a
                            // cursor sets it, but only the two thumbs return a resize action.
                            var transform = this.TransformToVisual(Window.Current.Content);
                            var p = transform.Transform(position);

                            var temp = this.HitTestProjectionWorkaround(p);
                            foreach (var elem in temp)
                            {
                                if (elem is FrameworkElement && (elem as FrameworkElement).Tag is CoreCursor)
                                {
                                    cursor = (elem as FrameworkElement).Tag as CoreCursor;
                                    if (elem == _topThumb)
                                        return CoverPaneChunkActionEnum.ResizeBeginning;
                                    if (elem == _bottomThumb)
                                        return CoverPaneChunkActionEnum.ResizeEnding;
                                }
                            }
                            break;
                    }
                }

                // A vertical chunk resizes only from 8-pixel bands at the outer ends of the
                // appointment. With ActualWidth 100, X at 92 or more resizes the end if this chunk
                // is last, and X at 8 or less resizes the start if it is first.
                if (Orientation == Windows.UI.Xaml.Controls.Orientation.Vertical)
                {
                    if (IsFirst && position.X <= _resizeAreaWidth)
                    {
                        cursor = new CoreCursor(CoreCursorType.SizeWestEast, 4);
                        return CoverPaneChunkActionEnum.ResizeBeginning;
                    }

                    if (IsLast && position.X >= ActualWidth - _resizeAreaWidth)
                    {
                        cursor = new CoreCursor(CoreCursorType.SizeWestEast, 4);
                        return CoverPaneChunkActionEnum.ResizeEnding;
                    }
                }

                // Inside the 20-pixel band the hand cursor replaces any cursor set by the hit test
                // above.
                if (position.X <= _moveAreaWidth)
                {
                    cursor = dragCursor;
                }

                return CoverPaneChunkActionEnum.Move;
            }

            return CoverPaneChunkActionEnum.None;
        }

        /// <summary>
        /// Does nothing without a pane host. The host builds the data context from the covered
        /// element keys, and that context also becomes Content. A pane's
        /// IntervalAppointmentTemplate overrides the host's template, and a null template leaves
        /// ContentTemplate unchanged.
        /// </summary>
        internal void InitUIandData(object dataObject, CoverElementsPane pane)
        {
            var host = pane.Host;
            if (host != null)
            {
                DataContext = host.GetChunkDataContext(pane, dataObject, CoveredElements.Elements);
                Content = DataContext;

                DataTemplate dt;
                var intervalCoverPane = pane as AppointmentsCoverPane;
                if (intervalCoverPane != null && intervalCoverPane.IntervalAppointmentTemplate != null)
                    dt = intervalCoverPane.IntervalAppointmentTemplate;
                else
                    dt = host.GetChunkDataTemplate(this);
                if (dt != null)
                {
                    ContentTemplate = dt;
                }
            }
        }

        /// <summary>
        /// Thumbs show only for horizontal chunks, the top one on the first chunk and the bottom
        /// one on the last. Vertical, unoriented or hidden chunks collapse both. Thumbs not yet
        /// found in the template are skipped, so a call before OnApplyTemplate changes no
        /// visibility.
        /// </summary>
        internal void ShowResizeThumbs(bool show)
        {
            _showResizeThumbs = show;
            if (show)
            {
                if (Orientation != null)
                {
                    if (_topThumb != null)
                        if (Orientation == Windows.UI.Xaml.Controls.Orientation.Horizontal && IsFirst)
                            _topThumb.Visibility = Visibility.Visible;
                        else
                            _topThumb.Visibility = Visibility.Collapsed;
                    if (_bottomThumb != null)
                        if (Orientation == Windows.UI.Xaml.Controls.Orientation.Horizontal && IsLast)
                            _bottomThumb.Visibility = Visibility.Visible;
                        else
                            _bottomThumb.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            if (_topThumb != null)
                _topThumb.Visibility = Visibility.Collapsed;
            if (_bottomThumb != null)
                _bottomThumb.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region Base class overrided members

        /// <summary>
        /// Finds the thumb parts and stores a north-south cursor in each Tag, which GetMouseAction
        /// reads to recognise a thumb and pick its cursor.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _topThumb = GetTemplateChild(TopThumbName) as FrameworkElement;
            if (_topThumb != null)
                _topThumb.Tag = new CoreCursor(CoreCursorType.SizeNorthSouth, 3);
            _bottomThumb = GetTemplateChild(BottomThumbName) as FrameworkElement;
            if (_bottomThumb != null)
                _bottomThumb.Tag = new CoreCursor(CoreCursorType.SizeNorthSouth, 3);
        }

        #endregion


    }
}
