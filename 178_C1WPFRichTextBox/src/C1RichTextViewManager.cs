using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using C1.WPF.Core;
using C1.WPF.RichTextBox.Documents;
using System.Linq;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Manages a Document view and drive presenters to render it
    /// </summary>
    public sealed class C1RichTextViewManager : IDisposable
    {
        private Dictionary<Type, Func<C1TextElement, C1TextElementView>> _viewTypes;
        private Dictionary<C1TextElement, C1TextElementView> _views = new Dictionary<C1TextElement, C1TextElementView>();
        private ObservableCollection<C1RichTextPresenterSource> _presenters = new ObservableCollection<C1RichTextPresenterSource>();
        private BeldaTor _document;
        private C1TextPointer _maxValidPosition;
        private double _maxValidHeight = double.NegativeInfinity;
        private RangeList<C1TextRange, C1TextPointer> _deferredInvalidateLayout
            = new RangeList<C1TextRange, C1TextPointer>(
                    (s, e) => new C1TextRange(s, e),
                    (r) => r.Start,
                    (r) => r.End
                );
        private IStyleOverride _styleOverride;
        private IRichTextPainter _painter;

        internal uint LayoutGeneration = 1;
        internal bool InLayout;

        private const double LINE_NUMBER_SPACE = 30;

        public C1RichTextViewManager()
        {
            this.InitializeViewTypes();
            _presenters.Add(new C1RichTextPresenterSource(this, 0));
            TabSize = 4;
        }

        public void Dispose()
        {
            // The document events are unhooked first, so text changes after dispose do not reach
            // disposed presenters.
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
            this.StyleOverride = null;
            this.Painter = null;
            _maxValidPosition = null;
            _document = null;
        }

        /// <summary>
        /// Document object that this view manager is managing.
        /// If Document is set to null, it will create a new document.
        /// </summary>
        public BeldaTor Document
        {
            get { return _document; }
            set
            {
                if (_document != null)
                {
                    _document.TextChanging -= DocumentTextChanging;
                    _document.PreviewTextChanged -= DocumentTextChanged;
                }
                _document = value ?? new BeldaTor();
                _maxValidPosition = null;
                _maxValidHeight = double.NegativeInfinity;
                // Deferred ranges point into the old document, so they are dropped before the new
                // one is attached.
                _deferredInvalidateLayout.Clear();
                _views.Clear();
                // The view tree is rebuilt for the new document.
                this.CreateView(_document);
                this.SynchronizeViewTree(_document.ContentRange, Enumerable.Empty<C1TextElement>());
                _document.TextChanging += DocumentTextChanging;
                _document.PreviewTextChanged += DocumentTextChanged;
            }
        }

        /// <summary>
        /// Size of a tab character in spaces.
        /// </summary>
        public int TabSize { get; set; }

        internal TextLineNumberMode LineNumberMode { get; set; }
        internal double LineNumberSpace => LineNumberMode == TextLineNumberMode.None ? 0 : LINE_NUMBER_SPACE;

        /// <summary>
        /// Gets a ReadOnlyList of presenters assigned to this View manager.
        /// </summary>
        public ReadOnlyObservableCollection<C1RichTextPresenterSource> Presenters
        {
            get { return new ReadOnlyObservableCollection<C1RichTextPresenterSource>(_presenters); }
        }

        /// <summary>
        /// Additional info used by presenters that doesn't support the whole document being on a single presenter.
        /// </summary>
        public object PresenterInfo { get; set; }

        /// <summary>
        /// Indicates whether there's only one presenter active.
        /// </summary>
        internal bool SinglePresenter { get { return _presenters.Count == 1; } }

        /// <summary>
        /// Renderer used to draw additional information on the presenters.
        /// </summary>
        public IRichTextPainter Painter
        {
            get
            {
                return _painter;
            }
            set
            {
                if (_painter != null)
                {
                    _painter.PainterChanged -= PainterChanged;
                }
                _painter = value;
                if (_painter != null)
                {
                    _painter.PainterChanged += PainterChanged;
                }
            }
        }

        private void PainterChanged(object sender, RichTextPainterChangeEventArgs e)
        {
            this.InvalidateLayout(e.Range);
        }

        /// <summary>
        /// StyleOverride determines the size of visual components in the document
        /// according to the current environment. Use this property to change
        /// the presentation of the whole document avoiding to apply style formatting on visual
        /// elements (e.g. Using a mobile style override to present the document on phones).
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

        private void StyleOverrideChanged(object sender, StyleOverrideChangeEventArgs e)
        {
            this.InvalidateLayout(e.Range);
        }

        internal Dictionary<C1TextElement, C1TextElementView> Views { get { return _views; } }

        /// <summary>
        /// Returns the position that is closest to the point given in the local units (DIPs).
        /// </summary>
        /// <param name="point"> The <see cref="C1.WPF.RichTextBox.C1RichTextBox"/>'s local
        /// position for hit-test to return position from.
        /// </param>
        /// <returns>
        /// Text pointer corresponding to the nearest insertion point
        /// at <paramref name="point" /> or <see cref="C1.WPF.RichTextBox.C1RichTextBox.Document"/>'s content end
        /// if <paramref name="point" /> is not within
        /// <see cref="C1.WPF.RichTextBox.C1RichTextBox"/>'s content area.
        /// </returns>
        public C1TextPointer GetPositionFromPoint(Point point)
        {
            // Removes the line number gutter. Points inside the gutter clamp to x = 0.
            point.X = point.X > this.LineNumberSpace ? point.X - this.LineNumberSpace : 0;
            AssertLayout(point.Y);
            return GetView(_document).GetPositionFromPoint(point);
        }

        public C1TextElement GetElementFromPoint(Point point)
        {
            point.X = point.X > this.LineNumberSpace ? point.X - this.LineNumberSpace : 0;
            AssertLayout(point.Y);
            return GetView(_document).GetElementFromPoint(point);
        }

        /// <summary>
        /// Returns relative bounds rect that corresponds to input position.
        /// </summary>
        /// <returns cref="Rect">
        /// Relative bounds rect corresponding to input position.
        /// </returns>
        public Rect GetRectFromPosition(C1TextPointer position)
        {
            // Resolve to the closest none collapsed element
            while (position.Element.IsCollapsed && !position.Element.IsRoot)
            {
                // Steps to just before the collapsed element, so the rectangle comes from visible
                // content.
                position = position.Element.ContentStart.GetPositionAtOffset(-1);
            }
            AssertLayout(position);
            return GetView(_document).GetRectFromPosition(position);
        }

        public C1Line GetLine(C1TextPointer position)
        {
            AssertLayout(position);
            return GetView(Document).GetLine(position);
        }

        internal C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
        {
            var r = GetRectFromPosition(position);
            // Makes sure layout covers about one more line below, so the next-line lookup has
            // valid lines.
            AssertLayout(r.Bottom + r.Height);
            return GetView(Document).GetPositionInNextLine(dir, position, xCoord);
        }

        /// <summary>
        /// Returns Point in the local units relative to the elements's Root.
        /// </summary>
        /// <param name="point"> The <see cref="C1.WPF.RichTextBox.C1RichTextBox"/>'s local
        /// position for hit-test to return position from.
        /// </param>
        /// <param name="root">
        /// Visual element that Autonomous view is rooted on or one of its descendant.
        /// </param>
        /// <returns>
        /// Point in the local units relative to the elements's Root.
        /// </returns>
        public Point GetRelativePointFromPoint(UIElement root, Point point)
        {
            point.X = point.X > this.LineNumberSpace ? point.X - this.LineNumberSpace : 0;
            AssertLayout(point.Y);
            var p = 0;
            // Finds the presenter that holds y by taking off floored page heights. The last
            // presenter takes any remaining height.
            while (p < _presenters.Count - 1 && point.Y >= Math.Floor(_presenters[p].AvailableSize.Height))
            {
                point.Y -= Math.Floor(_presenters[p].AvailableSize.Height);
                p++;
            }
            // The transform fails if the presenter is not in root's visual tree. In that case the
            // point is returned unchanged.
            try
            {
                if (p < _presenters.Count && root != null) // The presenter is not part of the visual tree.
                {
                    return _presenters[p].Instance.TransformToVisual(root).Transform(point);
                }
            }
            catch (Exception) { }
            return point;
        }

        /// <summary>
        /// Ensures that the layout on the relevant area is up to date and calculates
        /// the distance between a point over a mouse event and the upper-left corner of a specific control.
        /// </summary>
        /// <param name="root">
        /// Visual element to use as the root for the coordinate frame of reference.
        /// </param>
        /// <param name="mouseEvent">
        /// Mouse event used to compute the position of the point.
        /// </param>
        /// <returns>
        /// Returns an adjusted point.
        ///</returns>
        public Point GetPointFromMouseEvent(UIElement root, MouseEventArgs mouseEvent)
        {
            return GetPoint(root, el =>
            {
                try { return mouseEvent.GetPosition(el); } catch (ArgumentException) { }
                // Infinite coordinates mark a failed conversion. The hit test then finds nothing,
                // and the code falls back to the nearest presenter.
                return new Point(double.PositiveInfinity, double.PositiveInfinity);
            });
        }

        /// <summary>
        /// Ensures that the layout on the relevant area is up to date and calculates
        /// the distance between a point over a touch event and the upper-left corner of a specific control.
        /// </summary>
        /// <param name="root">
        /// Visual element to use as the root for the coordinate frame of reference.
        /// </param>
        /// <param name="touchEvents">
        /// Touch event used to compute the position of the point.
        /// </param>
        /// <returns>
        /// Returns an adjusted point.
        ///</returns>
        public Point GetPointFromTouchEvent(UIElement root, TouchEventArgs touchEvents)
        {
            return GetPoint(root, el =>
            {
                try { return touchEvents.GetTouchPoint(el).Position; } catch (ArgumentException) { }
                return new Point(double.PositiveInfinity, double.PositiveInfinity);
            });
        }

        /// <summary>
        /// Ensures that the layout on the relevant area is up to date and maps a point relative
        /// to the upper-left corner of a control to the coordinate
        /// system of another control.
        /// </summary>
        /// <param name="root">
        /// Visual element to use as the root for the coordinate frame of reference.
        /// </param>
        /// <param name="point">
        /// Point relative to the upper-left corner of <paramref name="root"/>.
        /// </param>
        /// <returns>
        /// Returns an adjusted point.
        ///</returns>
        public Point GetPointFromRelativePoint(UIElement root, Point point)
        {
            return GetPoint(root, el =>
            {
                if (root == el)
                {
                    return point;
                }
                try { return root.TransformToVisual(el).Transform(point); } catch (ArgumentException) { }
                return new Point(double.PositiveInfinity, double.PositiveInfinity);
            });
        }

        private Point GetPoint(UIElement root, Func<UIElement, Point> pointRelativeTo)
        {
            // Hit testing starts at the top visual ancestor, so presenters outside root's bounds
            // can still be found.
            var rootParent = root.GetParents(true, true).Last() as UIElement;
            var hit = root.HitTestProjectionWorkaround(pointRelativeTo(rootParent)).FirstOrDefault() as FrameworkElement;
            while (hit != null && !(hit is C1RichTextPresenter))
            {
                hit = VisualTreeHelper.GetParent(hit) as FrameworkElement;
            }
            var presenter = hit as C1RichTextPresenter;
            if (presenter == null)
            {
                var distance = double.PositiveInfinity;
                // Distance from the point to a presenter's edge along one axis. It is 0 inside, so
                // a point inside any presenter wins at once.
                Func<double, double, double> calcDistance = (value, length) =>
                    {
                        if (value < 0)
                        {
                            return -value;
                        }
                        else
                        {
                            return Math.Max(value - length, 0);
                        }
                    };
                foreach (var p in _presenters)
                {
                    if (p.Instance != null)
                    {
                        var point = pointRelativeTo(p.Instance);
                        var d = calcDistance(point.X, p.Instance.ActualWidth) + calcDistance(point.Y, p.Instance.ActualHeight);
                        if (d < distance)
                        {
                            distance = d;
                            presenter = p.Instance;
                        }
                    }
                }
            }
            if (presenter != null)
            {
                var point = pointRelativeTo(presenter);
                // Turns a presenter-local y into a document y, using the Top set during Paint.
                point.Y += presenter.Source.Top;
                return point;
            }
            return new Point();
        }

        internal C1RichTextPresenterSource GetPresenterAtHeight(double height)
        {
            // If height is past every presenter, the last presenter is returned.
            return _presenters.FirstOrDefault(p => height < p.Top + p.AvailableSize.Height) ?? _presenters.Last();
        }

        internal int MostVisiblePresenterIndex 
        { 
            get
            {
                double area = 0;
                int mostVisible = -1;
                for (int i = 0; i < _presenters.Count; i++)
                {
                    var p = _presenters[i].Instance;
                    if (p != null)
                    {
                        // Visible area comes from the clip rectangle. Returns -1 when no presenter
                        // has a visible area.
                        var w = p.Clip.Width * p.Clip.Height;
                        if (w > area)
                        {
                            area = w;
                            mostVisible = i;
                        }
                    }
                }
                return mostVisible;
            }
        }

        /// <summary>
        /// This runs before the text changes, while the view still holds the old layout. The height
        /// it returns limits the valid region.
        /// </summary>
        private void DocumentTextChanging(object sender, C1TextChangedEventArgs e)
        {
            // Invalidate layout of the non changing portion of text that
            // affects the changing one.
            // After this newlines between the elements layout can be in a inconsistent state.
            InvalidateUpToHeight(this.GetView(Document).InvalidateLayout(e.Range));

            // Apply deferred invalidate layout to all ranges that were not invalidated above.
            ApplyDeferredInvalidateLayout();
        }

        /// <summary>
        /// This runs after the change. Views must be synchronized before layout is invalidated, so
        /// the new elements have views.
        /// </summary>
        private void DocumentTextChanged(object sender, C1TextChangedEventArgs e)
        {
            // Synchronize view tree with state document
            this.SynchronizeViewTree(e.Range, e.OldElements);

            // At this point the whole text document is valid, but layout can be invalid.

            InvalidateUpToPosition(e.Range.Start);
            InvalidatePresenters();
        }

        private void AssertLayout(C1TextPointer position)
        {
            // We need to ensure that layout is valid before hit-testing.
            ApplyDeferredInvalidateLayout();
            // Deferred ranges are applied first, so their invalidation lowers the valid position
            // before it is checked.
            if (!ValidLayout(position))
            {
                Layout();
            }
        }

        /// <summary>
        /// Unlike the overload that takes a position, this does not apply deferred ranges first. It
        /// checks the valid height as it stands.
        /// </summary>
        private void AssertLayout(double y)
        {
            // We need to ensure that layout is valid before hit-testing.
            if (!ValidLayout(y))
            {
                Layout();
            }
        }

        internal void InvalidateLayout(C1TextRange range)
        {
            // The valid position is moved back right away, but the view invalidation is deferred
            // until AssertLayout, the next text change or Layout.
            InvalidateUpToPosition(range.Start);
            _deferredInvalidateLayout.Add(range);
            InvalidatePresenters();
        }

        private void ApplyDeferredInvalidateLayout()
        {
            foreach (var r in _deferredInvalidateLayout)
            {
                InvalidateUpToHeight(this.GetView(Document).InvalidateLayout(r));
            }
            _deferredInvalidateLayout.Clear();
        }

        internal void ValidateLayout(C1TextPointer position, double height)
        {
            // _maxValidHeight starts at -infinity (no height is laid out), and Layout always
            // passes infinity, so after a full layout every height counts as valid.
            _maxValidHeight = Math.Max(_maxValidHeight, height);
            // Only moves the valid position forward. Invalidation moves it back.
            if (_maxValidPosition == null || position > _maxValidPosition)
            {
                _maxValidPosition = position;
            }
        }

        private void InvalidateUpToPosition(C1TextPointer position)
        {
            // A change at the very start clears the valid position, because ValidLayout needs a
            // non-null value to report anything as valid.
            if (position == Document.ContentStart)
            {
                _maxValidPosition = null;
            }
            else if (_maxValidPosition != null && position < _maxValidPosition)
            {
                _maxValidPosition = position;
            }
        }

        private void InvalidateUpToHeight(double height)
        {
            // Keeps the lowest invalid height seen, so hit-tests below it trigger a layout.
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
            foreach (var p in _presenters)
            {
                p.SchedulePaint();
                p.ResetLineNumber();
            }
            // Only the first presenter is invalidated. Its measure drives layout for the whole
            // document.
            _presenters.First().InvalidateMeasure();
        }

        /// <summary>
        /// Maps a document height to the size still free on the presenter that contains it. It
        /// walks the presenters in order, removing each one's floored height.
        /// </summary>
        internal Size GetAvailableSize(double height)
        {
            // Empty presenters should get the available size from the next non-empty presenter.
            Size lastSize = new Size();
            Size lastAvailableSize = new Size();
            foreach (var presenter in _presenters)
            {
                var availableSize = presenter.AvailableSize;
                // Width has the line number gutter taken off and is floored, matching the floored
                // heights used to split the document across presenters.
                availableSize = new Size(Math.Floor((availableSize.Width > this.LineNumberSpace) ? availableSize.Width - this.LineNumberSpace : 0), Math.Floor(availableSize.Height));
                if (availableSize.Width == 0 || availableSize.Height == 0)
                {
                    // An empty presenter with no non-empty one before it means there is no page
                    // size yet. Returning infinite height lets layout run as one unbounded flow.
                    if (lastSize.Width == 0 || lastSize.Height == 0)
                    {
                        return new Size(0, double.PositiveInfinity);
                    }
                    // The empty presenter takes the size of the previous non-empty presenter,
                    // and the measuring goes on with that size.
                    presenter.AvailableSize = lastAvailableSize;
                    availableSize = lastSize;
                }
                lastSize = availableSize;
                lastAvailableSize = presenter.AvailableSize;
                if (height < availableSize.Height)
                {
                    return new Size(availableSize.Width, availableSize.Height - height);
                }
                height -= availableSize.Height;
            }
            // If the last size has zero height this loop never ends. The early return above only
            // guards the case where no non-empty presenter came before.
            while (height >= 0)
            {
                height -= lastSize.Height;
            }
            // Past the last presenter, height is reduced by whole presenter heights until it goes
            // negative, so -height is what is left of the current page. Example: last size 500,
            // height 1200 gives -300, so 300 remains.
            return new Size(lastSize.Width, -height);
        }

        /// <summary>
        /// Returns the document y where the presenter containing height begins, with the same page
        /// splitting as GetAvailableSize. Example: heights 500 and 500, height 700 gives 500.
        /// </summary>
        internal double GetPresenterTop(double height)
        {
            var top = 0.0;
            Size lastSize = new Size();
            foreach (var presenter in _presenters)
            {
                var availableSize = presenter.AvailableSize;
                // Unlike GetAvailableSize, this width keeps the gutter, but only the heights
                // affect the result. Heights are floored the same way so both methods agree on
                // page breaks.
                availableSize = new Size(Math.Floor(availableSize.Width), Math.Floor(availableSize.Height));
                if (availableSize.Width == 0 || availableSize.Height == 0)
                {
                    if (lastSize.Width == 0 || lastSize.Height == 0)
                    {
                        return top;
                    }
                    availableSize = lastSize;
                }
                lastSize = availableSize;
                if (height < availableSize.Height)
                {
                    return top;
                }
                height -= availableSize.Height;
                top += availableSize.Height;
            }
            // This loop carries the same no-progress risk as GetAvailableSize when lastSize.Height
            // is zero.
            while (height >= 0)
            {
                height -= lastSize.Height;
                top += lastSize.Height;
            }
            // This loop overshoots by one page, so one page height is taken back to get the top of
            // the page that holds height.
            return top - lastSize.Height;
        }

        internal Size PresenterMeasure(C1RichTextPresenterSource presenter, bool needsLayout)
        {
            if (needsLayout)
            {
                // The layout is out of date, updated it
                Layout();
            }
            var availableSize = presenter.AvailableSize;
            var size = GetView(Document).DesiredSize;
            // Width grows to fit the content, but height is fixed to the page when it is bounded.
            // Overflow goes to later presenters.
            return new Size(availableSize.Width < double.PositiveInfinity ? Math.Max(size.Width, Math.Floor(availableSize.Width)) : size.Width,
                            availableSize.Height < double.PositiveInfinity ? Math.Floor(availableSize.Height) : size.Height);
        }

        internal void Layout()
        {
            // InLayout marks the span of the pass. LayoutGeneration goes up only after the pass,
            // so caches can detect a new layout.
            InLayout = true;
            ApplyDeferredInvalidateLayout();
            GetView(Document).Layout(new LayoutContext(this));
            // After a full pass the whole document is marked valid, down to content end and any
            // height.
            ValidateLayout(Document.ContentEnd, double.PositiveInfinity);
            foreach (var presenter in _presenters)
            {
                presenter.NeedsLayout = false;
            }
            InLayout = false;
            LayoutGeneration++;
        }

        /// <summary>
        /// Called after a presenter's layout pass. It resizes the presenter list to match the
        /// document height.
        /// </summary>
        internal void PresenterLayoutUpdated()
        {
            var size = _presenters.Last().AvailableSize;
            // A last presenter with zero height would add presenters forever in the loop below, so
            // paging is skipped.
            if (size.Height == 0)
                return;
            var height = GetView(Document).DesiredSize.Height;
            int i = 0;
            // Each presenter takes its floored height off the document's desired height.
            // Presenters are added, sized like the last one, until the content fits.
            while (height > 0)
            {
                if (i >= _presenters.Count)
                {
                    _presenters.Add(new C1RichTextPresenterSource(this, _presenters.Count) { AvailableSize = size });
                }
                height -= Math.Floor(_presenters[i].AvailableSize.Height);
                i++;
            }
            // Spare trailing presenters are disposed and removed, but the first one is always
            // kept.
            while (i < _presenters.Count && _presenters.Count > 1)
            {
                _presenters[_presenters.Count - 1].Dispose();
                _presenters.RemoveAt(_presenters.Count - 1);
            }
        }

        internal void Paint(C1RichTextPresenterSource presenter, Rect viewport)
        {
            double top = 0;
            foreach (var p in _presenters)
            {
                // Tops are rebuilt from the floored heights on every paint. Paint offsets and GetPoint
                // both read them.
                p.Top = top;
                top += Math.Floor(p.AvailableSize.Height);
            }
            // Keeps the viewport inside this presenter's page, so content that belongs to the next
            // page is not drawn.
            viewport.Height = Math.Min(viewport.Height, presenter.AvailableSize.Height - viewport.Y);
            // Moves the viewport into document coordinates, because the document view paints one
            // continuous surface.
            viewport.Y += presenter.Top;
            var context = new C1PaintingContext(presenter, viewport);
            GetView(Document).Paint(context);
            if (Painter != null)
            {
                Painter.Paint(context);
            }
        }

        /// <summary>
        /// Indicates that the Painter should be invoked on the next rendering cycle.
        /// </summary>
        public void InvalidatePaint()
        {
            foreach (var p in _presenters)
            {
                p.SchedulePaint();
            }
        }

        /// <summary>
        /// Renders the <see cref="C1.WPF.RichTextBox.C1RichTextBox"/> <see cref="C1.WPF.RichTextBox.Documents.BeldaTor"/>
        /// without creating a source. Useful for fast text rendering.
        /// </summary>
        /// <param name="presenterSize">
        /// Size of the presenters in which <see cref="C1.WPF.RichTextBox.C1RichTextBox"/> should be rendered.
        /// </param>
        /// <returns>
        /// List of <see cref="Canvas"/> elements containing the <see cref="C1.WPF.RichTextBox.C1RichTextBox"/>
        /// text rendered in one or more panels according to the text to be rendered.
        /// </returns>
        /// <remarks>
        /// Elements rendered can be source for the <see cref="System.Windows.Media.VisualBrush"/> to 
        /// create sources for printing or rendering in screen.
        /// </remarks>
        public IEnumerable<UIElement> OfflinePaint(Size presenterSize)
        {
            // This is an iterator, so nothing is rendered until the caller enumerates it.
            for (int i = 0; i < Presenters.Count; i++)
            {
                var presenter = Presenters[i];
                var canvas = new Canvas();
                presenter.InvalidateMeasure();
                // Measuring can reset NeedsLayout, so measure and paint repeat until this
                // presenter's layout settles.
                while (presenter.NeedsLayout)
                {
                    presenter.Measure(presenterSize);
                    presenter.Paint(new Rect(new Point(), new Size(double.PositiveInfinity, double.PositiveInfinity)), canvas);
                }
                // This may add or remove presenters. Presenters.Count is read again on each pass
                // of the outer loop, so presenters created here are rendered too.
                presenter.LayoutUpdated();
                yield return canvas;
            }
        }

        public C1TextElementView GetView(C1TextElement element)
        {
            C1TextElementView view;
            _views.TryGetValue(element, out view);
            return view;
        }

        private void InitializeViewTypes()
        {
            _viewTypes = new Dictionary<Type, Func<C1TextElement, C1TextElementView>>
                {
                    { typeof(BeldaTor), el => new C1BoxView(new C1FlowView(this, el)) },
                    { typeof(C1Paragraph), el => new C1BoxView(new C1FlowView(this, el)) },
                    { typeof(C1Run), el => new C1RunView(this, el) },
                    { typeof(C1Span), el => new C1SpanView(this, el) },
                    { typeof(C1InlineUIContainer), el => new C1BoxView(new C1UIContainerView(this, el)) { Expand = false } },
                    { typeof(C1BlockUIContainer), el => new C1BoxView(new C1UIContainerView(this, el)) },
                    { typeof(C1ListItem), el => new C1BoxView(new C1ListItemView(this, el)) },
                    { typeof(C1Table), el => new C1BoxView(new C1TableView(this, el)) { Expand = false, TableBorder = true } },
                    { typeof(C1TableRow), el => new C1TableRowView(this, el) },
                    { typeof(C1TableRowGroup), el => new C1TableRowView(this, el) },
                    { typeof(C1TableCell), el => new C1TableCellView(this, el) },
                    // Fallback for unkown C1TextElement derived types:
                    { typeof(C1.WPF.RichTextBox.Documents.C1Block), el => new C1BoxView(new C1FlowView(this, el)) },
                };
        }

        /// <summary>
        /// Walks from range.Start, reconciling child views with the document's children at each
        /// offset. It creates, moves, or removes views and keeps order.
        /// </summary>
        private void SynchronizeViewTree(C1TextRange range, IEnumerable<C1TextElement> oldElements)
        {
            // Synchronize Start and End elements.
            C1TextPointer cursor = range.Start;
            bool skip;
            do
            {
                skip = false;
                var view = GetView(cursor.Element);
                if (cursor.Offset < cursor.Element.Children.Count)
                {
                    var element = cursor.Element.Children[cursor.Offset];
                    var elementView = GetView(element);
                    if (elementView == null)
                    {
                        // View does not exists, create it.
                        elementView = CreateView(element);
                        view.Content.InsertChild(cursor.Offset, elementView);
                        cursor = cursor.GetPositionAtOffset(1);
                    } else if (elementView.Parent != view.Content)
                    {
                        if (elementView.Parent != null)
                        {
                            elementView.Parent.RemoveChild(elementView);
                        }
                        view.Content.InsertChild(cursor.Offset, elementView);
                        // A new pointer is used instead of GetPositionAtOffset, so the cursor
                        // stays at this level after the moved view is reattached.
                        cursor = new C1TextPointer(cursor.Element, cursor.Offset + 1);
                    }
                    else if (cursor.Offset < view.Content.Children.Count())
                    {
                        if (view.Content.Children.ElementAt(cursor.Offset).Element == element)
                        {
                            // Found an existing element with the same view and with the same element, skip it
                            cursor = cursor.GetPositionAtOffset(1);
                            skip = true;
                        }
                        else
                        {
                            // View does not correspond to the element, remove it
                            view.Content.RemoveChildAt(cursor.Offset);
                        }
                    } else
                    {
                        cursor = cursor.GetPositionAtOffset(1);
                    }
                } else if (cursor.Offset < view.Content.Children.Count())
                {
                    // Orphan view, remove it
                    view.Content.RemoveChildAt(cursor.Offset);
                } else {
                    // Proceed to the next element
                    cursor = cursor.Element.ContentEnd.GetPositionAtOffset(1);
                }
            } while (cursor != null && (cursor <= range.End || !skip));

            // Views for removed elements are dropped only after the walk, so views that were moved
            // were already reattached during it.
            foreach (var element in oldElements)
            {
                _views.Remove(element);
            }
        }

        private C1TextElementView CreateView(C1TextElement element)
        {
            // Walks up the base types, so subclasses use the nearest registered view. The
            // exception fires only if no ancestor type is registered.
            for (var elementType = element.GetType(); elementType != null; elementType = elementType.BaseType)
            {
                Func<C1TextElement, C1TextElementView> construct = null;
                _viewTypes.TryGetValue(elementType, out construct);
                if (construct != null)
                {
                    var view = construct(element);
                    _views[element] = view;
                    return view;
                }
            }
            throw new ArgumentException("Unknown view for element type: " + element.GetType());
        }
    }
}
