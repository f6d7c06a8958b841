/*
 * Renders one piece of a CoverElement as a templated content control, holding layout values
 * (orientation, bounds, draw rect, lane) that other code assigns through internal properties.
 * GetMouseAction turns a pointer position into a move, resize-beginning, resize-ending or no
 * action plus a cursor. The chunk's place in its owner's chunk list decides which ends may resize.
 * OnApplyTemplate must run before vertical thumb hit-testing works, because it fetches the
 * TopThumb and BottomThumb parts and tags them with cursors. CoverElementChunkCollection sets or
 * clears each chunk's owner as chunks are added, replaced or removed, which IsFirst, IsLast and
 * thumb visibility depend on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents a control that used to render covered items in a small cell.
    /// </summary>
    [TemplatePart(Name = "TopThumb", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "BottomThumb", Type = typeof(FrameworkElement))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", MessageId = "C1.WPF.Schedule.CoverElementChunk")]
    public class CoverElementChunk : ContentControl
    {
        #region Fields
        /// <summary>
        /// Widths in the same units as position.X and ActualWidth: the left 20 units of a chunk
        /// show the drag cursor, and 8 units at either horizontal end are resize zones.
        /// </summary>
        private const double _moveAreaWidth = 20;
        private const double _resizeAreaWidth = 8;

        private readonly CoveredElementsCollection _coveredElements;
        /// <summary>
        /// A single hand cursor instance, handed out by GetMouseAction whenever the pointer is in
        /// the move area.
        /// </summary>
        private CoreCursor dragCursor = new CoreCursor(CoreCursorType.Hand, 2);

        /// <summary>
        /// While this is null, GetMouseAction returns None and ShowResizeThumbs hides both thumbs.
        /// </summary>
        private Orientation? _orientation;
        private CoverElement _owner;

        private FrameworkElement _topThumb;
        private const string TopThumbName = "TopThumb";
        private FrameworkElement _bottomThumb;
        private const string BottomThumbName = "BottomThumb";
        private bool _showResizeThumbs;

        /// <summary>
        /// These start empty (and the lane at -1), and change only through the internal properties
        /// below.
        /// </summary>
        private Rect _tunnelBoundRect = Rect.Empty;
        private Rect _drawRect = Rect.Empty;
        private int _lane = -1;
        #endregion

        #region c-tors
        /// <summary>
        /// Initializes a new instance of the <see cref="CoverElementChunk"/> class.
        /// </summary>
        public CoverElementChunk()
        {
            // The default style supplies the template, which is expected to contain the TopThumb
            // and BottomThumb parts used for vertical resizing.
            DefaultStyleKey = typeof(CoverElementChunk);
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            VerticalContentAlignment = VerticalAlignment.Stretch;

            // Created once and never replaced; InitUIandData passes its Elements to the host when
            // building the data context.
            _coveredElements = new CoveredElementsCollection();
        }
        #endregion

        #region public

        /// <summary>
        /// Gets the owning <see cref="CoverElement"/>.
        /// </summary>
        public CoverElement Owner { get { return _owner; } }

        /// <summary>
        /// Gets the collection of elements covered by the control.
        /// </summary>
        public CoveredElementsCollection CoveredElements { get { return _coveredElements; } }

        /// <summary>
        /// Gets value that indicates whether this chunk is the first chunk in the owner's chunk collection.
        /// </summary>
        public Boolean IsFirst
        {
            // Without an owner the chunk is neither first nor last. Otherwise its index in the
            // owner's Chunks decides, e.g. index 0 of 3 is first.
            get
            {
                if (_owner == null)
                    return false;
                return _owner.Chunks.IndexOf(this) == 0;
            }
        }

        /// <summary>
        /// Gets value that indicates whether this chunk is the last chunk in the owner's chunk collection.
        /// </summary>
        public Boolean IsLast
        {
            get
            {
                if (_owner == null)
                    return false;
                // An owner with one chunk makes it both first and last, so both of its ends can be
                // resized.
                return _owner.Chunks.IndexOf(this) == _owner.Chunks.Count - 1;
            }
        }
        #endregion

        #region internal

        internal Orientation? Orientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
            }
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

        internal Int32 Lane
        {
            get { return _lane; }
            set { _lane = value; }
        }

        /// <summary>
        /// Called by CoverElementChunkCollection as chunks are inserted, replaced, removed or
        /// cleared.
        /// </summary>
        internal void SetOwner(CoverElement owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Returns the action a press at the given local position would start. The out cursor stays
        /// null when no cursor change is wanted.
        /// </summary>
        internal CoverPaneChunkActionEnum GetMouseAction(Point position, out CoreCursor cursor)
        {
            cursor = null;

            if (Orientation.HasValue)
            {
                // Check thumbs.
                if (_showResizeThumbs)
                {
                    // Only vertical chunks hit-test the template thumbs; horizontal chunks use
                    // fixed edge zones instead.
                    if (Orientation.Value == Windows.UI.Xaml.Controls.Orientation.Vertical)
                    {
                        // We have to return the point translated to top level visual so HitTestResult works.
                        var pos = TransformToVisual(Window.Current.Content).Transform(position);
                        // Thumbs are recognised by the CoreCursor placed in their Tag by
                        // OnApplyTemplate. A tagged element that is neither thumb sets the cursor
                        // but the loop goes on.
                        var elements = UIElementEx.HitTestProjectionWorkaround(this, pos);

                        foreach (var uie in (IEnumerable<UIElement>)elements)
                        {
                            if (uie is FrameworkElement && ((FrameworkElement)uie).Tag is CoreCursor)
                            {
                                cursor = (uie as FrameworkElement).Tag as CoreCursor;
                                if (uie == _topThumb)
                                    return CoverPaneChunkActionEnum.ResizeBeginning;
                                if (uie == _bottomThumb)
                                    return CoverPaneChunkActionEnum.ResizeEnding;
                            }
                        }
                    }
                }
                if (Orientation.Value == Windows.UI.Xaml.Controls.Orientation.Horizontal)
                {
                    // Example with ActualWidth 100: X 5 on the first chunk gives ResizeBeginning,
                    // and X 95 on the last gives ResizeEnding. X 5 on a middle chunk falls through
                    // to Move with the hand cursor.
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

                // Every point outside a resize zone means Move. Only the left 20 units swap in the
                // hand cursor; elsewhere the cursor keeps any value set above.
                if (position.X <= _moveAreaWidth)
                    cursor = dragCursor;
                return CoverPaneChunkActionEnum.Move;
            }
            // A chunk with no orientation yet cannot be dragged or resized.
            return CoverPaneChunkActionEnum.None;
        }
        #endregion

        #region Initialization
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", MessageId = "C1.WPF.Schedule.CoverElementChunk.InitUIandData(System.Object,C1.WPF.Schedule.CoverElementsPane)")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", MessageId = "C1.WPF.Schedule.CoverElementChunk.InitUIandData(System.Object,C1.WPF.Schedule.CoverElementsPane)")]
        internal void InitUIandData(Object dataObject, CoverElementsPane pane)
        {
            // With no host, the data context, content and template are left unchanged.
            var host = pane.Host;
            if (host != null)
            {
                // Content is set to the same object as DataContext, so the content template binds
                // to the host-built data.
                DataContext = host.GetChunkDataContext(pane, dataObject, CoveredElements.Elements);
                Content = DataContext;

                var chunkTemplate = host.GetChunkDataTemplate(pane, this);
                // A null template from the host keeps whatever ContentTemplate is already set.
                if (chunkTemplate != null)
                    ContentTemplate = chunkTemplate;
            }
        }
        #endregion

        /// <summary>
        /// Identifies the <see cref="ResizeThumbLeftMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ResizeThumbLeftMarginProperty =
                DependencyProperty.Register("ResizeThumbLeftMargin", typeof(int), typeof(CoverElementChunk), new PropertyMetadata(0));

        /// <summary>
        /// Distance of the left end of the thumbs to the left edge of the control.
        /// </summary>
        public int ResizeThumbLeftMargin
        {
            get
            {
                return (int)GetValue(ResizeThumbLeftMarginProperty);
            }
            set
            {
                SetValue(ResizeThumbLeftMarginProperty, value);
            }
        }

        /// <summary>
        /// Stores the flag that GetMouseAction checks before hit-testing thumbs. It shows the top
        /// thumb only on the first vertical chunk and the bottom thumb only on the last, so a lone
        /// vertical chunk shows both.
        /// </summary>
        internal void ShowResizeThumbs(Boolean show)
        {
            _showResizeThumbs = show;
            if (show && Orientation.HasValue)
            {
                if (_topThumb != null)
                {
                    if (Orientation.Value == Windows.UI.Xaml.Controls.Orientation.Vertical && IsFirst)
                        _topThumb.Visibility = Visibility.Visible;
                    else
                        _topThumb.Visibility = Visibility.Collapsed;
                }
                if (_bottomThumb != null)
                {
                    if (Orientation.Value == Windows.UI.Xaml.Controls.Orientation.Vertical && IsLast)
                        _bottomThumb.Visibility = Visibility.Visible;
                    else
                        _bottomThumb.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Hiding also runs when thumbs are requested but the orientation is still unknown.
                if (_topThumb != null)
                    _topThumb.Visibility = Visibility.Collapsed;
                if (_bottomThumb != null)
                    _bottomThumb.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:Windows.UI.Xaml.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Either part may be missing from a custom template; a null thumb is skipped here, in
            // ShowResizeThumbs and in GetMouseAction.
            _topThumb = GetTemplateChild(TopThumbName) as FrameworkElement;
            if (_topThumb != null)
            {
                // The north-south cursor in Tag is what GetMouseAction reads back to report the
                // resize cursor.
                _topThumb.Tag = new CoreCursor(CoreCursorType.SizeNorthSouth, 3);
            }
            _bottomThumb = GetTemplateChild(BottomThumbName) as FrameworkElement;
            if (_bottomThumb != null)
            {
                _bottomThumb.Tag = new CoreCursor(CoreCursorType.SizeNorthSouth, 3);
            }
        }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", MessageId = "C1.WPF.Schedule.CoverElementChunkCollection")]
    public class CoverElementChunkCollection : C1.MisaVia.C1ObservableCollection<CoverElementChunk>
    {
        private readonly CoverElement _owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoverElementChunkCollection"/> class.
        /// </summary>
        /// <param name="owner">The CoverElement that owns this collection.</param>
        public CoverElementChunkCollection(CoverElement owner)
        {
            // An owner is required because every inserted chunk is pointed at it.
            if (owner == null)
                throw new ArgumentNullException("owner");
            _owner = owner;
        }

        /// <summary>
        /// Gets the owner of the collection.
        /// </summary>
        public CoverElement Owner { get { return _owner; } }
        #region Collection modification

        protected override void InsertItem(int index, CoverElementChunk item)
        {
            // Each chunk added here gets this collection's owner, so its IsFirst and IsLast
            // reflect its position in this list.
            item.SetOwner(_owner);
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            // The removed chunk loses its owner, so it reports neither first nor last afterwards.
            this[index].SetOwner(null);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Owners are cleared while the items are still present, since base.ClearItems empties
            // the list.
            for (int i = 0; i < Count; i++)
            {
                this[i].SetOwner(null);
            }
            base.ClearItems();
        }

        protected override void SetItem(int index, CoverElementChunk item)
        {
            // The outgoing chunk is released before the incoming one takes the owner, so only the
            // chunk in the list keeps it.
            this[index].SetOwner(null);
            item.SetOwner(_owner);
            base.SetItem(index, item);
        }
        #endregion
    }
}
