/*
 * Lays out and paints a rich-text document across one or more presenter pages, and maps between
 * document positions and screen points. It keeps one view per text element, creating views through
 * a table of factories keyed by element type and keeping the view tree in step with the document's
 * elements as text changes. Layout is done lazily: a text position and a height record how far the
 * last layout still holds, edits and painter or style changes lower them, and queries re-run
 * Layout only when they ask beyond that point. Presenters are stacked vertically, each covering a
 * floored slice of the document height, and they are added or removed after layout so that
 * together they cover the whole document.
 */
using C1.UWP;
using C1.Xaml.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.RichTextBox
{
	public sealed class C1RichTextViewManager : IDisposable
	{
		/// <summary>
		/// Width of the line-number gutter; points coming in are shifted left by this much before
		/// hit testing.
		/// </summary>
		private const double LINE_NUMBER_SPACE = 30.0;
		/// <summary>
		/// One view per element, filled by CreateView and pruned by SynchronizeViewTree when
		/// elements are removed.
		/// </summary>
		private Dictionary<C1TextElement, C1TextElementView> _views = new Dictionary<C1TextElement, C1TextElementView>();
		private Dictionary<Type, Func<C1TextElement, C1TextElementView>> _viewTypes;
		private ObservableCollection<C1RichTextPresenterSource> _presenters = new ObservableCollection<C1RichTextPresenterSource>();
		private BeldaTor _document;
		private C1TextPointer _maxValidPosition;
		/// <summary>
		/// Layout is known valid for every y up to this value; negative infinity means no height is
		/// valid yet.
		/// </summary>
		private double _maxValidHeight = double.NegativeInfinity;
		private IStyleOverride _styleOverride;
		private IRichTextPainter _painter;
		/// <summary>
		/// Ranges whose view layout still has to be invalidated; they are applied before the next
		/// layout or position query.
		/// </summary>
		private RangeList<C1TextRange, C1TextPointer> _deferredInvalidateLayout = new RangeList<C1TextRange, C1TextPointer>((s, e) => new C1TextRange(s, e), r => r.Start, r => r.End);
		/// <summary>
		/// Incremented after every Layout call.
		/// </summary>
		internal uint LayoutGeneration = 1;
		internal bool InLayout;

		public C1RichTextViewManager()
		{
			InitializeViewTypes();
			// Starts with a single presenter at index 0, so SinglePresenter is true until
			// PresenterLayoutUpdated adds more.
			_presenters.Add(new C1RichTextPresenterSource(this, 0));
			TabSize = 4;
		}

		public void Dispose()
		{
			// Unhooks the document, painter and style events and disposes every presenter, so no
			// handler keeps this instance alive.
			GC.SuppressFinalize(this);

			if (_document != null)
			{
				_document.TextChanging -= DocumentTextChanging;
				_document.PreviewTextChanged -= DocumentTextChanged;
			}

			foreach (var p in _presenters)
			{
				p.Dispose();
			}
			_views.Clear();
			StyleOverride = null;
			Painter = null;
			_maxValidPosition = null;
			_document = null;
		}

		public BeldaTor Document 
		{ 
			get { return _document; }
			// Replacing the document drops all views and validity state, rebuilds the whole view
			// tree from the root, and then moves the change handlers to the new document so they
			// are attached only once.
			set
			{
				if (_document != null)
				{
					_document.TextChanging -= DocumentTextChanging;
					_document.PreviewTextChanged -= DocumentTextChanged;
				}
				_document = value;
				_maxValidPosition = null;
				_maxValidHeight = double.NegativeInfinity;
				_deferredInvalidateLayout.Clear();
				_views.Clear();
				CreateView(_document);
				// No old elements are passed because the view dictionary was just cleared.
				SynchronizeViewTree(_document.ContentRange, Enumerable.Empty<C1TextElement>());
				_document.TextChanging += DocumentTextChanging;
				_document.PreviewTextChanged += DocumentTextChanged;
			}
		}

		public int TabSize { get; set; }
		internal TextLineNumberMode LineNumberMode { get; set; }
		internal double LineNumberSpace
		{
			get
			{
				// 30 when line numbers are shown, 0 otherwise.
				return LineNumberMode == TextLineNumberMode.None ? 0.0 : LINE_NUMBER_SPACE;
			}
		}

		public ReadOnlyObservableCollection<C1RichTextPresenterSource> Presenters
		{
			// A new read-only wrapper is returned on each call, but it reflects later changes to
			// the underlying collection.
			get { return new ReadOnlyObservableCollection<C1RichTextPresenterSource>(_presenters); }
		}
		public object PresenterInfo { get; set; }
		internal bool SinglePresenter
		{
			get { return _presenters.Count == 1; }
		}

		public IRichTextPainter Painter
		{
			get { return _painter; }
			// The change handler is moved from the old painter to the new one; a painter change
			// invalidates the layout of the range it reports.
			set
			{
				if (_painter != null) { _painter.PainterChanged -= PainterChanged; }
				_painter = value;
				if (_painter != null) { _painter.PainterChanged += PainterChanged; }
			}
		}

		private void PainterChanged(object sender, RichTextPainterChangeEventArgs e)
		{
			InvalidateLayout(e.Range);
		}

		public IStyleOverride StyleOverride
		{
			get { return _styleOverride; }
			set
			{
				if (_styleOverride != null) { _styleOverride.StylesChanged -= StyleOverrideChanged; }
				_styleOverride = value;
				if (_styleOverride != null) { _styleOverride.StylesChanged += StyleOverrideChanged; }
			}
		}

		private void StyleOverrideChanged(object sender, StyleOverrideChangeEventArgs e)
		{
			InvalidateLayout(e.Range);
		}

		internal Dictionary<C1TextElement, C1TextElementView> Views { get { return _views; } }

		public C1TextPointer GetPositionFromPoint(Point point)
		{
			// Subtracts the gutter and clamps at zero, e.g. X = 100 becomes 70 and X = 25 becomes
			// 0.
			point.X = point.X > LineNumberSpace ? point.X - LineNumberSpace : 0;
			AssertLayout(point.Y);
			return GetView(_document).GetPositionFromPoint(point);
		}
		public C1TextElement GetElementFromPoint(Point point)
		{
			point.X = point.X > LineNumberSpace ? point.X - LineNumberSpace : 0;
			AssertLayout(point.Y);
			return GetView(_document).GetElementFromPoint(point);
		}

		public Rect GetRectFromPosition(C1TextPointer position)
		{
			// A position inside a collapsed element has no rectangle of its own, so it is moved to
			// just before that element's content start, repeating outward until an element that is
			// not collapsed or the root is reached.
			while (position.Element.IsCollapsed && !position.Element.IsRoot)
			{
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
			var rect = GetRectFromPosition(position);
			// Lays out at least one line height beyond the current line so that the next line
			// exists.
			AssertLayout(rect.Bottom + rect.Height);
			return GetView(Document).GetPositionInNextLine(dir, position, xCoord);
		}
		public Point GetRelativePointFromPoint(UIElement root, Point point)
		{
			point.X = point.X > LineNumberSpace ? point.X - LineNumberSpace : 0;
			AssertLayout(point.Y);
			int i = 0;
			// Walks down the stacked presenters, subtracting each floored height, to find the one
			// holding y; e.g. with heights 500 and 500, y = 620 gives presenter 1 with y = 120.
			// The last presenter takes any remainder.
			while (i < _presenters.Count - 1 && point.Y >= Math.Floor(_presenters[i].AvailableSize.Height))
			{
				point.Y -= Math.Floor(_presenters[i].AvailableSize.Height);
				++i;
			}
			try
			{
				if (i < _presenters.Count && root != null)
				{
					return _presenters[i].Instance.TransformToVisual(root).TransformPoint(point);
				}
			}
			catch (Exception)
			{
			}
			// If the presenter has no instance, root is null or the transform throws, the locally
			// adjusted point is returned as is.
			return point;
		}

		public Point GetPointFromPointerEvent(UIElement root, PointerRoutedEventArgs pointerEvent)
		{
			return GetPoint(root, (el) => {
				try
				{
					return pointerEvent.GetCurrentPoint(el).Position;
				}
				catch (ArgumentException)
				{
				}
				// A failed lookup yields an infinite point, which can never win the
				// nearest-presenter search in GetPoint.
				return new Point(double.PositiveInfinity, double.PositiveInfinity);
			});
		}
		public Point GetPointFromRelativePoint(UIElement root, Point point)
		{
			return GetPoint(root, (el) => {
				if (root == el)
				{
					return point;
				}
				try
				{
					return root.TransformToVisual(el).TransformPoint(point);
				}
				catch (ArgumentException)
				{
				}
				return new Point(double.PositiveInfinity, double.PositiveInfinity);
			});
		}

		private Point GetPoint(UIElement root, Func<UIElement, Point> pointRelativeTo)
		{
			// The point is hit-tested from the top-most ancestor of root, then the hit element's
			// visual parents are climbed until a presenter is found.
			var rootParent = root.GetParents(true, true).Last() as UIElement;
			var el = root.HitTestProjectionWorkaround(pointRelativeTo(rootParent)).FirstOrDefault() as Windows.UI.Xaml.FrameworkElement;
			while (el != null && !(el is C1RichTextPresenter))
			{
				el = VisualTreeHelper.GetParent(el) as Windows.UI.Xaml.FrameworkElement;
			}
			var presenter = el as C1RichTextPresenter;
			if (presenter == null)
			{
				double dist = double.PositiveInfinity;
				// Distance outside an interval [0, length], zero inside it; e.g. value -10 gives
				// 10, value 250 with length 200 gives 50.
				Func<double, double, double> DistFromRange = (value, length) => value < 0.0 ? -value : Math.Max(value - length, 0.0);
				foreach (var p in _presenters)
				{
					if (p.Instance != null)
					{
						var pt = pointRelativeTo(p.Instance);
						// When nothing was hit, the presenter nearest to the point by summed
						// horizontal and vertical distance is chosen.
						double d = DistFromRange(pt.X, p.Instance.ActualWidth) + DistFromRange(pt.Y, p.Instance.ActualHeight);
						if (d < dist)
						{
							dist = d;
							presenter = p.Instance;
						}
					}
				}
			}
			if (presenter != null)
			{
				var pt = pointRelativeTo(presenter);
				// Adding the presenter's Top turns the presenter-local point into a document-wide
				// coordinate.
				pt.Y += presenter.Source.Top;
				return pt;
			}
			return new Point(0.0, 0.0);
		}

		internal C1RichTextPresenterSource GetPresenterAtHeight(double height)
		{
			// Picks the first presenter whose bottom lies below the height, otherwise the last
			// one.
			return _presenters.FirstOrDefault(p => height < p.Top + p.AvailableSize.Height) ?? _presenters.Last();
		}

		internal int MostVisiblePresenterIndex
		{
			get
			{
				// Returns the index of the presenter with the largest clip area, or -1 when none
				// has a positive area.
				double maxArea = 0;
				int maxIdx = -1;
				for (int i = 0; i < _presenters.Count; ++i)
				{
					var p = _presenters[i].Instance;
					if (p != null)
					{
						double area = p.Clip.Width * p.Clip.Height;
						if (area > maxArea)
						{
							maxArea = area;
							maxIdx = i;
						}
					}
				}
				return maxIdx;
			}
		}

		private void DocumentTextChanging(object sender, C1TextChangedEventArgs e)
		{
			// Runs before the text changes, while the old layout can still report from which
			// height it becomes invalid.
			InvalidateUpToHeight(GetView(Document).InvalidateLayout(e.Range));
			ApplyDeferredInvalidateLayout();
		}

		private void DocumentTextChanged(object sender, C1TextChangedEventArgs e)
		{
			// After the change, the view tree is brought in line with the new elements, validity
			// is cut back to the change start and all presenters are scheduled to repaint.
			SynchronizeViewTree(e.Range, e.OldElements);
			InvalidateUpToPosition(e.Range.Start);
			InvalidatePresenters();
		}

		private void AssertLayout(C1TextPointer position)
		{
			ApplyDeferredInvalidateLayout();
			if (!ValidLayout(position))
			{
				Layout();
			}
		}

		/// <summary>
		/// This overload checks only the valid height and does not apply deferred ranges first.
		/// </summary>
		private void AssertLayout(double y)
		{
			if (!ValidLayout(y))
			{
				Layout();
			}
		}

		internal void InvalidateLayout(C1TextRange range)
		{
			// The position limit drops at once; the view-level invalidation is deferred until
			// layout is next needed.
			InvalidateUpToPosition(range.Start);
			_deferredInvalidateLayout.Add(range);
			InvalidatePresenters();
		}

		private void ApplyDeferredInvalidateLayout()
		{
			foreach (var range in _deferredInvalidateLayout)
			{
				// Each view invalidation returns the height from which layout no longer holds,
				// which lowers the valid height.
				InvalidateUpToHeight(GetView(Document).InvalidateLayout(range));
			}
			_deferredInvalidateLayout.Clear();
		}

		internal void ValidateLayout(C1TextPointer position, double height)
		{
			// Validity only grows here: the height is raised and the position moved forward, never
			// back.
			_maxValidHeight = Math.Max(_maxValidHeight, height);
			if (_maxValidPosition == null || position > _maxValidPosition)
			{
				_maxValidPosition = position;
			}
		}

		private void InvalidateUpToPosition(C1TextPointer position)
		{
			// Invalidating from the very start leaves no valid position at all.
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
			// Only the first presenter's measure is invalidated.
			_presenters.First().InvalidateMeasure();
		}

		internal Size GetAvailableSize(double height)
		{
			Size prevSize = new Size();
			Size prevAvailable = new Size();
			foreach (var p in _presenters)
			{
				var size = p.AvailableSize;
				// Available width excludes the gutter, and both sizes are floored.
				size = new Size(Math.Floor(size.Width > LineNumberSpace ? size.Width - LineNumberSpace : 0), Math.Floor(size.Height));
				// A zero-sized presenter takes over the previous presenter's size; if the first
				// one is zero-sized, the result is zero width and unbounded height.
				if (size.Width == 0 || size.Height == 0)
				{
					if (prevSize.Width == 0 || prevSize.Height == 0)
					{
						return new Size(0, double.PositiveInfinity);
					}
					p.AvailableSize = prevAvailable;
					size = prevSize;
				}
				prevSize = size;
				prevAvailable = p.AvailableSize;
				if (height < size.Height)
				{
					return new Size(size.Width, size.Height - height); // remaining height
				}
				height -= size.Height;
			}
			// Heights beyond the last presenter are treated as repeated pages of its size. With
			// heights 500 and 500, a height of 700 returns 300 remaining from the loop, and 1200
			// leaves 200, then -300, so 300 remains.
			while (height >= 0)
			{
				height -= prevSize.Height;
			}
			return new Size(prevSize.Width, -height); // all height covered
		}

        internal double GetPresenterTop(double height)
        {
            double top = 0;
            Size prevSize = new Size();
            foreach (var p in _presenters)
            {
                var size = p.AvailableSize;
                size = new Size(Math.Floor(size.Width), Math.Floor(size.Height));
                if (size.Width == 0 || size.Height == 0)
                {
                    if (prevSize.Width == 0 || prevSize.Height == 0)
                    {
                        return top;
                    }
                    size = prevSize;
                }
                prevSize = size;
                if (height < size.Height)
                {
					return top;
                }
                height -= size.Height;
				top += size.Height;
            }
            // Same paging as GetAvailableSize, but it returns the top of the page; with heights
            // 500 and 500, a height of 1200 ends at top 1500, and subtracting one page gives 1000.
            while (height >= 0)
            {
                height -= prevSize.Height;
                top += prevSize.Height;
            }
            return top - prevSize.Height; // all height covered
        }

        internal Size PresenterMeasure(C1RichTextPresenterSource presenter, bool needsLayout)
		{
			if (needsLayout)
			{
				Layout();
			}
			var a = presenter.AvailableSize;
			var d = GetView(Document).DesiredSize;
			// With a finite available size, the width is at least the document's desired width and
			// the height is the floored available height; otherwise the desired size is used.
			return new Size(a.Width < double.PositiveInfinity ? Math.Max(d.Width, Math.Floor(a.Width)) : d.Width,
							a.Height < double.PositiveInfinity ? Math.Floor(a.Height) : d.Height);
		}

		internal void Layout()
		{
			InLayout = true;
			ApplyDeferredInvalidateLayout();
			GetView(Document).Layout(new LayoutContext(this));
			// A full layout marks the whole document valid to its end and at every height.
			ValidateLayout(Document.ContentEnd, double.PositiveInfinity);
			foreach (var p in _presenters)
			{
				p.NeedsLayout = false;
			}
			InLayout = false;
			++LayoutGeneration;
		}

		internal void PresenterLayoutUpdated()
		{
			var size = _presenters.Last().AvailableSize;
			// A zero-height presenter would never reduce the remaining height, so nothing is done.
			if (size.Height == 0)
			{
				return;
			}
			double height = GetView(Document).DesiredSize.Height;
			int i = 0;
			// Adds presenters copying the last one's size until their floored heights cover the
			// desired height; e.g. a height of 1200 with 500-high pages needs three presenters.
			// Surplus presenters are then disposed from the end, keeping at least one.
			while (height > 0)
			{
				if (i >= _presenters.Count)
				{
					_presenters.Add(new C1RichTextPresenterSource(this, _presenters.Count) { AvailableSize = size });
				}
				height -= Math.Floor(_presenters[i].AvailableSize.Height);
				++i;
			}
			while (i < _presenters.Count && _presenters.Count > 1)
			{
				_presenters[_presenters.Count - 1].Dispose();
				_presenters.RemoveAt(_presenters.Count - 1);
			}
		}

		internal void Paint(C1RichTextPresenterSource presenter, Rect viewport)
		{
			// Recomputes each presenter's Top as the sum of the floored heights above it.
			double top = 0;
			foreach (var p in _presenters)
			{
				p.Top = top;
				top += Math.Floor(p.AvailableSize.Height);
			}
			// Clips the viewport to the presenter's own slice, then shifts it into document
			// coordinates.
			viewport.Height = Math.Min(viewport.Height, presenter.AvailableSize.Height - viewport.Y);
			viewport.Y += presenter.Top;
			var context = new C1PaintingContext(presenter, viewport);
			GetView(Document).Paint(context);
			if (Painter != null)
			{
				Painter.Paint(context);
			}
		}

		public void InvalidatePaint()
		{
			foreach (var p in _presenters)
			{
				p.SchedulePaint();
			}
		}

		public IEnumerable<UIElement> OfflinePaint(Size presenterSize)
		{
			// Count is read again on each pass, so presenters added while painting are also
			// rendered. Each presenter is measured and painted onto a new Canvas until it no
			// longer needs layout, and the canvases are yielded lazily.
			for (int i = 0; i < Presenters.Count; ++i)
			{
				var p = Presenters[i];
				var presenter = new Windows.UI.Xaml.Controls.Canvas();
				p.InvalidateMeasure();
				while (p.NeedsLayout)
				{
					p.Measure(presenterSize);
					p.Paint(new Rect(new Point(0, 0), new Size(double.PositiveInfinity, double.PositiveInfinity)), presenter);
				}
				p.LayoutUpdated();
				yield return presenter;
			}
		}

		public C1TextElementView GetView(C1TextElement element)
		{
            // Returns null for elements that have no view yet.
            return _views.TryGetValue(element, out C1TextElementView view) ? view : null;
		}

		private void InitializeViewTypes()
		{
			// Factories keyed by element type; CreateView also matches base types, so an element
			// whose type is not listed uses the nearest listed ancestor type.
			_viewTypes = new Dictionary<Type, Func<C1TextElement, C1TextElementView>>()
			{
				{ typeof(BeldaTor),			el => new C1BoxView(new C1FlowView(this, el))},
				{ typeof(C1Paragraph),			el => new C1BoxView(new C1FlowView(this, el))},
				{ typeof(C1Run),				el => new C1RunView(this, el)},
				{ typeof(C1Span),				el => new C1SpanView(this, el)},
				{ typeof(C1InlineUIContainer),	el => new C1BoxView(new C1UIContainerView(this, el)) {Expand = false}},
				{ typeof(C1BlockUIContainer),	el => new C1BoxView(new C1UIContainerView(this, el))},
				{ typeof(C1ListItem),			el => new C1BoxView(new C1ListItemView(this, el))},
				{ typeof(C1Table),				el => new C1BoxView(new C1TableView(this, el)) {Expand = false, TableBorder = true}},
				{ typeof(C1TableRow),			el => new C1TableRowView(this, el)},
				{ typeof(C1TableRowGroup),		el => new C1TableRowView(this, el)},
				{ typeof(C1TableCell),			el => new C1TableCellView(this, el)},
				{ typeof(C1Block),				el => new C1BoxView(new C1FlowView(this, el))},
			};
		}

		/// <summary>
		/// Walks positions from the range start, keeping each container view's children in the same
		/// order as its element's children. A missing view is created and inserted, a view under
		/// another parent is moved here, and a stale view at the index is removed and the same slot
		/// retried. After the last child, extra views are removed and then the walk leaves the
		/// element. The walk stops past the range end only after a slot already matched, or when
		/// there is no further position.
		/// </summary>
		private void SynchronizeViewTree(C1TextRange range, IEnumerable<C1TextElement> oldElements)
		{
			var position = range.Start;
			bool contains;
			do
			{
				contains = false;
				var containerView = GetView(position.Element);
				if (position.Offset < position.Element.Children.Count)
				{
					var element = position.Element.Children[position.Offset];
					var view = GetView(element);
					if (view == null)
					{
						view = CreateView(element);
						containerView.Content.InsertChild(position.Offset, view);
						position = position.GetPositionAtOffset(+1);
					}
					else if (view.Parent != containerView.Content)
					{
						if (view.Parent != null)
						{
							view.Parent.RemoveChild(view);
						}
						containerView.Content.InsertChild(position.Offset, view);
						// Moves to the next sibling slot of the same element.
						position = new C1TextPointer(position.Element, position.Offset + 1);
					}
					else if (position.Offset < containerView.Content.Children.Count())
					{
						if (containerView.Content.Children.ElementAt(position.Offset).Element == element)
						{
							position = position.GetPositionAtOffset(+1);
							contains = true;
						}
						else
						{
							containerView.Content.RemoveChildAt(position.Offset);
						}
					}
					else
					{
						position = position.GetPositionAtOffset(+1);
					}
				}
				else if (position.Offset < containerView.Content.Children.Count())
				{
					containerView.Content.RemoveChildAt(position.Offset);
				}
				else
				{
					position = position.Element.ContentEnd.GetPositionAtOffset(+1);
				}
			} while (position != null && (position <= range.End || !contains));
			// Views of removed elements are dropped from the dictionary only after the tree walk.
			foreach (var el in oldElements)
			{
				_views.Remove(el);
			}
		}

		private C1TextElementView CreateView(C1TextElement element)
		{
			// Searches the element's type and then its base types for a factory, and throws when
			// none matches.
			for (var type = element.GetType(); type != null; type = type.GetTypeInfo().BaseType)
			{
				Func<C1TextElement, C1TextElementView> creator = null;
				_viewTypes.TryGetValue(type, out creator);
				if (creator != null)
				{
					var view = creator(element);
					_views[element] = view;
					return view;
				}
			}
			throw new ArgumentException("Unknown view for element type: " + element.GetType());
		}
	}
}
