/*
 * Maps each document element to a view object, using a factory table keyed by element type, and
 * keeps that view tree in step with edits to the document. It also tracks how far the current
 * layout is still valid, both as a document position and as a height. Edits, painter changes and
 * style-override changes shrink that valid region and schedule repaints. Hit-testing and geometry
 * queries first call AssertLayout, which reruns Layout on the root view only when the request lies
 * beyond the valid region. Output is split over presenter sources stacked vertically by floored
 * height, and PresenterLayoutUpdated adds or removes presenters so their total height fits the
 * root view's desired height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Windows.Foundation;
using Windows.Storage;
using Windows.System;
using Windows.UI.Input;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using C1.Xaml.RichTextBox.Documents;
using System.Collections.ObjectModel;
using Windows.ApplicationModel;
using Windows.UI.Core;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.RichTextBox
{
  /// <summary>
  /// Manages the views used to lay out and paint a document.
  /// </summary>
  public sealed class C1RichTextViewManager : IDisposable
  {
        /// <summary>
        /// Factory per element type, filled once by the constructor; CreateView looks up the
        /// element's type and then its base types.
        /// </summary>
        private Dictionary<Type, Func<C1TextElement, C1TextElementView>> _viewTypes;
        /// <summary>
        /// One view per element; GetView returns null for elements that have no entry.
        /// </summary>
        private Dictionary<C1TextElement, C1TextElementView> _views = new Dictionary<C1TextElement, C1TextElementView>();
        private BeldaTor _document;
        /// <summary>
        /// Layout is valid for positions up to and including this pointer; null means no position
        /// is valid.
        /// </summary>
        private C1TextPointer _maxValidPosition;
        /// <summary>
        /// Starts at negative infinity so every height check fails until the first Layout.
        /// </summary>
        private double _maxValidHeight = double.NegativeInfinity;
        /// <summary>
        /// Ranges queued by InvalidateLayout; they reach the root view's InvalidateLayout only when
        /// ApplyDeferredInvalidateLayout runs during a position query, an edit or Layout.
        /// </summary>
        private RangeList<C1TextRange, C1TextPointer> _deferredInvalidateLayout = new RangeList<C1TextRange, C1TextPointer>((s, e) => new C1TextRange(s, e), r => r.Start, r => r.End);
        private ObservableCollection<C1RichTextPresenterSource> _presenters = new ObservableCollection<C1RichTextPresenterSource>();
        private IStyleOverride _styleOverride;
        private IRichTextPainter _painter;
        /// <summary>
        /// Incremented at the end of each Layout call, so it counts completed layouts starting from
        /// 1.
        /// </summary>
        internal uint LayoutGeneration = 1;

        /// <summary>
        /// True only while Layout is running its body.
        /// </summary>
        internal bool InLayout;

        /// <summary>
        /// Create a new C1RichTextViewManager.
        /// </summary>
        public C1RichTextViewManager()
        {
            InitializeViewTypes();
            // Presenter index 0 always exists: InvalidatePresenters uses First(),
            // PresenterLayoutUpdated uses Last(), and the removal loop there keeps at least one.
            _presenters.Add(new C1RichTextPresenterSource(this, 0));
            TabSize = 4;
        }

        /// <summary>
        /// Releases the resources used by the view manager.
        /// </summary>
        public void Dispose()
        {
            // Unhooks the document events so the document no longer calls back into this manager.
            GC.SuppressFinalize(this);
            if (_document != null)
            {
                _document.TextChanging -= DocumentTextChanging;
                _document.PreviewTextChanged -= DocumentTextChanged;
            }
            foreach (var presenter in _presenters)
            {
                presenter.Dispose();
            }
            _views.Clear();
            // Assigning null goes through the property setters, which also detach the
            // StylesChanged and PainterChanged handlers.
            StyleOverride = null;
            Painter = null;
        }

        /// <summary>
        /// Gets or sets the document to present.
        /// </summary>
        public BeldaTor Document
        {
            get { return _document; }
            set
            {
                // The value must not be null, because the root view is created from it and its
                // ContentRange is read.
                if (_document != null)
                {
                    _document.TextChanging -= DocumentTextChanging;
                    _document.PreviewTextChanged -= DocumentTextChanged;
                }
                _document = value;
                // A new document invalidates all layout state and all existing views before the
                // root view is rebuilt.
                _maxValidPosition = null;
                _maxValidHeight = double.NegativeInfinity;
                _deferredInvalidateLayout.Clear();
                _views.Clear();
                CreateView(_document);
                // No old elements need removing from the view map because it was just cleared; the
                // whole content range is synchronized.
                SynchronizeViewTree(_document.ContentRange, Enumerable.Empty<C1TextElement>());
                // TextChanging invalidates the layout against the text before the edit, and
                // PreviewTextChanged rebuilds views afterwards.
                _document.TextChanging += DocumentTextChanging;
                _document.PreviewTextChanged += DocumentTextChanged;
            }
        }

        /// <summary>
        /// Gets or sets the width of the text tab stops in terms of the equivalent number of spaces.
        /// </summary>
        public int TabSize { get; set; }

        /// <summary>
        /// Gets a collection of presenters used to show the presented content.
        /// </summary>
        public ReadOnlyObservableCollection<C1RichTextPresenterSource> Presenters
        {
            get
            {
                // A new read-only wrapper over the live list is made on each call, so changes to
                // the list show through it.
                return new ReadOnlyObservableCollection<C1RichTextPresenterSource> (_presenters);
            }
        }

        /// <summary>
        /// Gets or sets the custom information to be passed to the Inline.PresenterInfo property.
        /// </summary>
        public object PresenterInfo { get; set; }

        internal bool SinglePresenter
        {
            get { return _presenters.Count == 1; }
        }

        /// <summary>
        /// Gets or sets the painter to allow custom text highlighting.
        /// </summary>
        public IRichTextPainter Painter
        {
            get { return _painter; }
            set
            {
                if (_painter != null)
                {
                    _painter.PainterChanged -= PainterChanged;
                }
                _painter = value;
                if ( _painter != null)
                {
                    _painter.PainterChanged += PainterChanged;
                }
            }
        }

        /// <summary>
        /// Painter changes are queued as deferred invalidations of the affected range.
        /// </summary>
        private void PainterChanged(object sender, RichTextPainterChangeEventArgs e)
        {
            InvalidateLayout(e.Range);
        }

        /// <summary>
        /// Gets or sets the style override used to change the styles of document ranges.
        /// </summary>
        public IStyleOverride StyleOverride
        {
            get { return _styleOverride; }
            set
            {
                if (_styleOverride != null)
                {
                    _styleOverride.StylesChanged -= StyleOverrideChanged;
                }
                _styleOverride = value;
                if (_styleOverride != null)
                {
                    _styleOverride.StylesChanged += StyleOverrideChanged;
                }
            }
        }

        /// <summary>
        /// Style changes are handled in the same way as painter changes.
        /// </summary>
        private void StyleOverrideChanged(object sender, StyleOverrideChangeEventArgs e)
        {
            InvalidateLayout(e.Range);
        }

        internal Dictionary<C1TextElement, C1TextElementView> Views
        {
            get { return _views; }
        }
        #region hit testing

        /// <summary>
        /// Gets the document position at the given point.
        /// </summary>
        public C1TextPointer GetPositionFromPoint(Point point)
        {
            // Layout must reach down to the point's height before the root view can resolve it.
            AssertLayout(point.Y);
            return GetView(_document).GetPositionFromPoint(point);
        }

        /// <summary>
        /// Gets the document element at the given point.
        /// </summary>
        public C1TextElement GetElementFromPoint(Point point)
        {
            AssertLayout(point.Y);
            return GetView(_document).GetElementFromPoint(point);
        }

        /// <summary>
        /// Gets the rectangle occupied by the given document position.
        /// </summary>
        public Rect GetRectFromPosition(C1TextPointer position)
        {
            // Steps out of collapsed elements to the position just before each one's content
            // start, so the rectangle comes from a laid-out place; it stops at the root.
            while (position.Element.IsCollapsed)
                if (position.Element.IsRoot)
                    break;
                else
                    position = position.Element.ContentStart.GetPositionAtOffset(-1);
            AssertLayout(position);
            return GetView(_document).GetRectFromPosition(position);
        }

        /// <summary>
        /// Gets the line that contains the given position.
        /// </summary>
        /// <param name="position">The position in the document.</param>
        public C1Line GetLine(C1TextPointer position)
        {
            AssertLayout(position);
            return GetView(Document).GetLine(position);
        }

        internal C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            var rect = GetRectFromPosition(position);
            // Requires layout one further line height below the current line. For example, a rect
            // at Y 100 with height 20 requires valid layout down to 140.
            AssertLayout(rect.Bottom + rect.Height);
            return GetView(Document).GetPositionInNextLine(dir, position, xCoord);
        }

        /// <summary>
        /// Transforms the given point from the presenters relative point to the root point of the shared presenter.
        /// </summary>
        public Point GetRelativePointFromPoint(UIElement root, Point point)
        {
            AssertLayout(point.Y);
            var i = 0;
            // Subtracts floored presenter heights until the point falls inside one; the last
            // presenter takes any overflow. With heights 500 and 500, Y 730 maps to presenter 1 at
            // Y 230.
            while (i < _presenters.Count - 1 && point.Y >= Math.Floor(_presenters[i].AvailableSize.Height))
            {
              point.Y = point.Y - Math.Floor(_presenters[i].AvailableSize.Height);
              i++;
            }
            // If the cast or transform throws, for example when Instance is null, the
            // presenter-local point is returned untransformed.
            try
            {
                if (i < _presenters.Count)
                {
                    var presenter = (UIElement)_presenters[i].Instance;
                    var transform = presenter.TransformToVisual(root);
                    return transform.TransformPoint(point);
                }
            }
            catch (Exception)
            {
            }
            return point;
        }

        /// <summary>
        /// Gets the document point from the Point element of a PointerRoutedEventArgs event.
        /// </summary>
        public Point GetPointFromPointerEvent(UIElement root, PointerRoutedEventArgs pointerEvent)
        {
            return GetPoint(root, el =>
            {
                try
                {
                    // An ArgumentException from GetCurrentPoint yields an infinite point, so
                    // GetPoint treats that element as infinitely far away.
                    return pointerEvent.GetCurrentPoint(el).Position;
                }
                catch (ArgumentException)
                {
                }
                return new Point(double.PositiveInfinity, double.PositiveInfinity);
            });
        }

        /// <summary>
        /// Gets the document point from a point relative to the given root element.
        /// </summary>
        public Point GetPointFromRelativePoint(UIElement root, Point point)
        {
            return GetPoint(root, el =>
            {
                // Avoids a transform when the target is the root itself.
                if (root == el)
                {
                    return point;
                }
                try
                {
                    var transform = root.TransformToVisual(el);
                    return transform.TransformPoint(point);
                }
                catch (ArgumentException)
                {
                }
                return new Point(double.PositiveInfinity, double.PositiveInfinity);
            });
        }

        private Point GetPoint(UIElement root, Func<UIElement, Point> pointRelativeTo)
        {
            // The last element returned by GetParents serves as the reference for the hit test;
            // the hit is then walked up the visual tree to the nearest C1RichTextPresenter.
            var parent = root.GetParents(true, true).Last() as UIElement;
            var hit = root.HitTestProjectionWorkaround(pointRelativeTo(parent)).FirstOrDefault() as FrameworkElement;
            while (hit != null && !(hit is C1RichTextPresenter))
            {
                hit = VisualTreeHelper.GetParent(hit) as FrameworkElement;
            }
            var presenter = hit as C1RichTextPresenter;
            // If nothing was hit on a presenter, the closest presenter is chosen instead.
            if (presenter == null)
            {
                double distance = double.PositiveInfinity;
                // Distance outside a span, or 0 inside it. For example, with length 100, a value
                // of -5 gives 5, 120 gives 20 and 50 gives 0.
                Func<double, double, double> dif = (value, length) => { return value < 0 ? -value : Math.Max(value - length, 0); };
                foreach (var presenterSource in _presenters)
                {
                    if (presenterSource.Instance != null)
                    {
                        var point = pointRelativeTo(presenterSource.Instance);
                        // The X and Y distances are summed, so a point inside a presenter's bounds
                        // scores 0 and wins.
                        var newDistance = dif(point.X, presenterSource.Instance.ActualWidth) + dif(point.Y, presenterSource.Instance.ActualHeight);
                        if (newDistance < distance)
                        {
                            distance = newDistance;
                            presenter = presenterSource.Instance;
                        }
                    }
                }
            }
            if (presenter != null)
            {
                var point = pointRelativeTo(presenter);
                // Converts the presenter-local point to document coordinates by adding that
                // presenter's stacked top.
                point.Y += presenter.Source.Top;
                return point;
            }
            // Returns (0,0) when no presenter has an instance.
            return default(Point);
        }

        internal C1RichTextPresenterSource GetPresenterAtHeight(double height)
        {
            // Picks the first presenter whose bottom lies below the height, or the last presenter
            // for heights past all of them. Top values come from Paint.
            return _presenters.FirstOrDefault(p => height < p.Top + p.AvailableSize.Height) ?? _presenters.Last();
        }

        internal int MostVisiblePresenterIndex
        {
            // Index of the presenter with the largest Clip area, or -1 when no presenter has an
            // instance or every area is zero.
            get
            {
                double area = 0;
                int index = -1;
                for (int i = 0;  i < _presenters.Count; ++i)
                {
                    var presenter = _presenters[i].Instance;
                    if (presenter == null)
                        continue;
                    var newArea = presenter.Clip.Width * presenter.Clip.Height;
                    if (newArea > area)
                    {
                        area = newArea;
                        index = i;
                    }
                }
                return index;
            }
        }

        #endregion

        private void DocumentTextChanging(object sender, C1TextChangedEventArgs e)
        {
            // The root view reports the height from which its layout is stale, and the valid
            // height is lowered to it. Pending deferred ranges are flushed against the text as it
            // stands before the edit.
            InvalidateUpToHeight(GetView(Document).InvalidateLayout(e.Range));
            ApplyDeferredInvalidateLayout();
        }

        private void DocumentTextChanged(object sender, C1TextChangedEventArgs e)
        {
            // After the edit, views are created or moved, and views of removed elements are
            // dropped. Position validity is cut back to the start of the change, and every
            // presenter is scheduled.
            SynchronizeViewTree(e.Range, e.OldElements);
            InvalidateUpToPosition(e.Range.Start);
            InvalidatePresenters();
        }

        private void AssertLayout(C1TextPointer position)
        {
            // Only the position-based check flushes deferred ranges, because they lower the valid
            // height, not the valid position.
            ApplyDeferredInvalidateLayout();
            if (!ValidLayout(position))
            {
                Layout();
            }
        }

        private void AssertLayout(double y)
        {
            if (!ValidLayout(y))
            {
                Layout();
            }
        }

        /// <summary>
        /// Position validity drops at once, but the height limit waits until the queued range is
        /// flushed. Repaint and remeasure are scheduled.
        /// </summary>
        internal void InvalidateLayout(C1TextRange range)
        {
            InvalidateUpToPosition(range.Start);
            _deferredInvalidateLayout.Add(range);
            InvalidatePresenters();
        }

        private void ApplyDeferredInvalidateLayout()
        {
            foreach (var range in _deferredInvalidateLayout)
            {
                InvalidateUpToHeight(GetView(Document).InvalidateLayout(range));
            }
            _deferredInvalidateLayout.Clear();
        }

        /// <summary>
        /// Only widens the valid region: the height takes the maximum, and the position moves only
        /// forward.
        /// </summary>
        internal void ValidateLayout(C1TextPointer position, double height)
        {
            _maxValidHeight = Math.Max(_maxValidHeight, height);
            if (_maxValidPosition == null || position > _maxValidPosition)
            {
                _maxValidPosition = position;
            }
        }

        private void InvalidateUpToPosition(C1TextPointer position)
        {
            // Invalidating from the very start clears the position, because ValidLayout uses <=,
            // and keeping ContentStart would still count the start as valid.
            if (position == Document.ContentStart)
            {
                _maxValidPosition = null;
                return;
            }
            // Only lowers the valid position; a later position leaves it unchanged.
            if (_maxValidPosition != null && position < _maxValidPosition)
            {
                _maxValidPosition = position;
            }
        }

        private void InvalidateUpToHeight(double height)
        {
            // Only lowers the valid height.
            _maxValidHeight = Math.Min(height, _maxValidHeight);
        }

        internal bool ValidLayout(C1TextPointer position)
        {
            return _maxValidPosition != null && position <= _maxValidPosition;
        }

        private bool ValidLayout(double height)
        {
            return height <= _maxValidHeight;
        }

        private void InvalidatePresenters()
        {
            foreach (var presenter in _presenters)
            {
                presenter.SchedulePaint();
            }
            // Every presenter repaints, but only the first is remeasured.
            _presenters.First().InvalidateMeasure();
        }

        internal Size GetAvailableSize(double height)
        {
            var previousSize = new Size();
            Size size;
            // Finds the presenter containing the height and returns its width and the height left
            // below that point. Floored sizes are used, and a zero-sized presenter inherits the
            // previous presenter's size, which is also written back to it.
            foreach (var presenterSrc in _presenters)
            {
                size = presenterSrc.AvailableSize;
                size = new Size(Math.Floor(size.Width), Math.Floor(size.Height));
                if (size.Width == 0 || size.Height == 0)
                {
                    if (previousSize.Width == 0 || previousSize.Height == 0)
                    {
                        // If the first presenter has no size, the result is zero width and
                        // infinite height.
                        return new Size(0, double.PositiveInfinity);
                    }
                    presenterSrc.AvailableSize = previousSize;
                    size = previousSize;
                }
                previousSize = size;
                if (height < size.Height)
                {
                    return new Size(size.Width, size.Height - height);
                }
                height -= size.Height;
            }
            // Past all presenters, the last size repeats as virtual pages. With two 500-high
            // presenters and height 1200, the loop leaves 200, the while loop leaves -300, and the
            // result has height 300.
            while (height >= 0)
            {
                height -= previousSize.Height;
            };
            return new Size(previousSize.Width, -height);
        }

        internal double GetPresenterTop(double height)
        {
            var value = 0d;
            var previousSize = new Size();
            Size size;
            // Uses the same walk as GetAvailableSize, but returns the top of the presenter
            // containing the height and never writes sizes back. It returns 0 when the first
            // presenter has no size.
            foreach (var presenterSrc in _presenters)
            {
                size = presenterSrc.AvailableSize;
                size = new Size(Math.Floor(size.Width), Math.Floor(size.Height));
                if (size.Width == 0 || size.Height == 0)
                {
                    if (previousSize.Width == 0 || previousSize.Height == 0)
                    {
                        return value;
                    }
                    size = previousSize;
                }
                previousSize = size;
                if (height < size.Height)
                {
                    return value;
                }
                height -= size.Height;
                value += size.Height;
            }
            // With two 500-high presenters and height 1200, the loop ends at value 1000 and height
            // 200. The while loop reaches 1500, and the result is 1000.
            while (height >= 0)
            {
                height -= previousSize.Height;
                value += previousSize.Height;
            };
            return value - previousSize.Height;
        }

        internal Size PresenterMeasure(C1RichTextPresenterSource presenter, bool needsLayout)
        {
            if (needsLayout)
            {
                Layout();
            }
            var available = presenter.AvailableSize;
            var needed = GetView(Document).DesiredSize;
            // A bounded width grows to at least the needed width, and a bounded height is the
            // floored available height. For example, available 300.6 by 400.9 with needed 350 by
            // 900 gives 350 by 400.
            return new Size(available.Width < double.PositiveInfinity ? Math.Max(needed.Width, Math.Floor(available.Width)) : needed.Width,
                            available.Height < double.PositiveInfinity ? Math.Floor(available.Height) : needed.Height);
        }

        internal void Layout()
        {
            InLayout = true;
            // Queued ranges are flushed first so the root view lays out everything that was
            // invalidated.
            ApplyDeferredInvalidateLayout();
            GetView(Document).Layout(new LayoutContext(this));
            // After a full layout, every position and height counts as valid until the next
            // invalidation.
            ValidateLayout(Document.ContentEnd, double.PositiveInfinity);
            foreach(var presenter in _presenters)
            {
                presenter.NeedsLayout = false;
            }
            InLayout = false;
            ++LayoutGeneration;
        }

        internal void PresenterLayoutUpdated()
        {
            var available = _presenters.Last().AvailableSize;
            // A last presenter with zero height cannot size new pages, so the presenter count is
            // left alone.
            if (available.Height == 0)
                return;
            var needed = GetView(Document).DesiredSize;
            var neededHeight = needed.Height;
            var presenterNo = 0;
            // Counts the presenters needed to cover the desired height, adding new ones sized like
            // the last. A desired height of 1200 with 500-high pages needs 3 presenters; an
            // infinite available height needs only 1.
            while (neededHeight > 0)
            {
                if (presenterNo >= _presenters.Count)
                {
                    _presenters.Add(new C1RichTextPresenterSource(this, _presenters.Count) { AvailableSize = available });
                }
                neededHeight -= Math.Floor(_presenters[presenterNo].AvailableSize.Height);
                presenterNo++;
            }
            // Disposes and removes the surplus presenters from the end, never going below one.
            while (presenterNo < _presenters.Count && _presenters.Count > 1)
            {
                _presenters[_presenters.Count - 1].Dispose();
                _presenters.RemoveAt(_presenters.Count - 1);
            }
        }

        internal void Paint(C1RichTextPresenterSource presenter, Rect viewport)
        {
            // Tops are recomputed from floored heights on every paint, so GetPresenterAtHeight
            // and GetPoint see the current stacking.
            var top = 0d;
            foreach (var x in _presenters)
            {
                x.Top = top;
                top += Math.Floor(x.AvailableSize.Height);
            }
            // Clips the viewport to the presenter's remaining height, then shifts it into document
            // coordinates. With Top 500, height 500 and a viewport at Y 100 with height 600, the
            // result has height 400 at Y 600.
            viewport.Height = Math.Min(viewport.Height, presenter.AvailableSize.Height - viewport.Y);
            viewport.Y += presenter.Top;
            var context = new C1PaintingContext(presenter, viewport);
            GetView(Document).Paint(context);
            if (Painter != null)
            {
                // The custom painter draws after the document, into the same context.
                Painter.Paint(context);
            }
        }

        /// <summary>
        /// Schedules the painting of all presenters.
        /// </summary>
        public void InvalidatePaint()
        {
            foreach (var presenter in _presenters)
            {
                presenter.SchedulePaint();
            }
        }

        /// <summary>
        /// Paints each presenter onto its own canvas.
        /// </summary>
        public IEnumerable<UIElement> OfflinePaint(Size presenterSize)
        {
            // Lazy: each canvas is produced only when enumeration reaches it. Count is read on
            // each pass, so presenters added by LayoutUpdated are also painted.
            for (var i = 0; i < Presenters.Count; ++i)
            {
                var presenter = Presenters[i];
                var paintCanvas = new Canvas();
                presenter.InvalidateMeasure();
                // Measures and paints repeatedly into the same canvas until the presenter no
                // longer needs layout.
                while (presenter.NeedsLayout)
                {
                    presenter.Measure(presenterSize);
                    presenter.Paint(new Rect(new Point(), new Size(double.PositiveInfinity, double.PositiveInfinity)), paintCanvas);
                }
                presenter.LayoutUpdated();
                yield return paintCanvas;
            }
        }

        /// <summary>
        /// Gets a C1TextElementView object that the renderer is using to render the given element.
        /// </summary>
        public C1TextElementView GetView(C1TextElement element)
        {
            C1TextElementView view;
            // Returns null for elements without a view.
            _views.TryGetValue(element, out view);
            return view;
        }

        private void InitializeViewTypes()
        {
            // The root and paragraphs get flow views inside boxes. Inline containers and tables
            // use non-expanding boxes, and tables also get a border. Row groups reuse the row
            // view. C1Block covers block types without an entry of their own.
            _viewTypes = new Dictionary<Type, Func<C1TextElement, C1TextElementView>>
            {
                { typeof(BeldaTor), (el) => new C1BoxView(new C1FlowView(this, el)) },
                { typeof(C1Paragraph), (el) => new C1BoxView(new C1FlowView(this, el)) },
                { typeof(C1Run), (el) => new C1RunView(this, el) },
                { typeof(C1Span), (el) => new C1SpanView(this, el) },
                { typeof(C1InlineUIContainer), (el) => new C1BoxView(new C1UIContainerView(this, el)) { Expand = false } },
                { typeof(C1BlockUIContainer), (el) => new C1BoxView(new C1UIContainerView(this, el)) },
                { typeof(C1ListItem), (el) => new C1BoxView(new C1ListItemView(this, el)) },
                { typeof(C1Table), (el) => new C1BoxView(new C1TableView(this, el)) { Expand = false, TableBorder = true } },
                { typeof(C1TableRow), (el) => new C1TableRowView(this, el) },
                { typeof(C1TableRowGroup), (el) => new C1TableRowView(this, el) },
                { typeof(C1TableCell), (el) => new C1TableCellView(this, el) },
                { typeof(C1Block), (el) => new C1BoxView(new C1FlowView(this, el)) }
            };
        }

        private void SynchronizeViewTree(C1TextRange range, IEnumerable<C1TextElement> oldElements)
        {
            // Walks positions from the range start, comparing each element's children with its
            // view's Content children. It creates missing views, moves views whose parent is
            // wrong, keeps matches and removes stale view children.
            var pos = range.Start;
            bool need;
            do
            {
                need = false;
                var view = GetView(pos.Element);
                if (pos.Offset < pos.Element.Children.Count)
                {
                    var obj = pos.Element.Children[pos.Offset];
                    var child = GetView(obj);
                    if (child == null)
                    {
                        child = CreateView(obj);
                        // A newly created view is inserted at the matching offset.
                        view.Content.InsertChild(pos.Offset, child);
                        pos = pos.GetPositionAtOffset(1);
                    }
                    else if (child.Parent != view.Content)
                    {
                        if (child.Parent != null)
                        {
                            child.Parent.RemoveChild(child);
                        }
                        view.Content.InsertChild(pos.Offset, child);
                        // Steps past the moved child at the parent level with a new pointer,
                        // unlike the other branches, which use GetPositionAtOffset.
                        pos = new C1TextPointer(pos.Element, pos.Offset + 1);
                    }
                    else if (pos.Offset < view.Content.Children.Count())
                    {
                        if (view.Content.Children.ElementAt(pos.Offset).Element == obj)
                        {
                            pos = pos.GetPositionAtOffset(1);
                            // Only a confirmed match sets need, which allows the loop to stop once
                            // it is past the range end.
                            need = true;
                        }
                        else
                        {
                            // Removal does not advance, so the same offset is compared again
                            // against the next view child.
                            view.Content.RemoveChildAt(pos.Offset);
                        }
                    }
                    else
                    {
                        pos = pos.GetPositionAtOffset(1);
                    }
                }
                else if (pos.Offset < view.Content.Children.Count())
                {
                    // The element has no more children, but extra view children remain; they are
                    // removed one per pass.
                    view.Content.RemoveChildAt(pos.Offset);
                }
                else
                {
                    // Past the last child, the walk moves to the position after the element's end,
                    // back in its parent.
                    pos = pos.Element.ContentEnd.GetPositionAtOffset(1);
                }
            } while (pos != null && (pos <= range.End || !need));
            foreach (var el in oldElements)
            {
                // Views of removed elements leave the map after the tree is rebuilt.
                _views.Remove(el);
            }
        }

        private C1TextElementView CreateView(C1TextElement element)
        {
            // Walks from the exact type up the base types, so the most derived registered type
            // wins. The new view replaces any earlier entry for the element, and an
            // ArgumentException is thrown when no ancestor type is registered.
            for (Type type = element.GetType(); type != null; type = type.GetTypeInfo().BaseType)
            {
                Func<C1TextElement, C1TextElementView> ctor = null;
                _viewTypes.TryGetValue(type, out ctor);
                if (ctor != null)
                {
                    var view = ctor(element);
                    _views[element] = view;
                    return view;
                }
            }
            throw new ArgumentException("Unknown view for element type: " + element.GetType());
        }

  }
}
