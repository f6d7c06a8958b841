/*
 * Maps a document's element tree to a tree of views and lays them out as one vertical flow split
 * across presenter sources stacked top to bottom. Views are made per element type from a table of
 * factories and kept in step with the document through its TextChanging and PreviewTextChanged
 * events. Layout validity is tracked by a furthest valid position and a valid height. Edits,
 * painter changes and style changes lower those marks, and queries run Layout only when they reach
 * beyond them. After layout, presenters are added or removed to cover the desired height, and
 * painting maps each presenter's viewport into flow coordinates.
 */
namespace C1.WPF.RichTextBox
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;
	using System.Windows.Media;
	using C1.WPF.RichTextBox.Documents;

	public sealed class C1RichTextViewManager : IDisposable
	{
		/// <summary>
		/// Maps each element to its view; GetView returns null for elements that have no view.
		/// </summary>
		private Dictionary<C1TextElement, C1TextElementView> _views = new Dictionary<C1TextElement, C1TextElementView>();
		private Dictionary<Type, Func<C1TextElement, C1TextElementView>> _viewTypes;
		private BeldaTor _document;
		private ObservableCollection<C1RichTextPresenterSource> _presenters = new ObservableCollection<C1RichTextPresenterSource>();
		/// <summary>
		/// Flow height up to which layout is known to be valid; negative infinity means none, and a
		/// full Layout sets it to positive infinity.
		/// </summary>
		private double _maxValidHeight = double.NegativeInfinity;
		/// <summary>
		/// Furthest text position with valid layout; null means no position is valid.
		/// </summary>
		private C1TextPointer _maxValidPosition;
		private IStyleOverride _styleOverride;
		private IRichTextPainter _painter;
		internal bool InLayout;
		private static readonly Func<C1TextPointer, C1TextPointer, C1TextRange> CreateRange = (s, e) => new C1TextRange(s, e);
		private static readonly Func<C1TextRange, C1TextPointer> GetRangeStart = (r) => r.Start;
		private static readonly Func<C1TextRange, C1TextPointer> GetRangeEnd = (r) => r.End;
		/// <summary>
		/// Holds ranges queued by InvalidateLayout; they reach the view tree only when
		/// ApplyDeferredInvalidateLayout runs, from a text change, AssertLayout(position) or
		/// Layout.
		/// </summary>
		private RangeList<C1TextRange, C1TextPointer> _deferredInvalidateLayout = new RangeList<C1TextRange, C1TextPointer>(CreateRange, GetRangeStart, GetRangeEnd);
		/// <summary>
		/// Gives how far a coordinate lies outside [0, length]: -5 gives 5, 120 with length 100
		/// gives 20, and 50 gives 0.
		/// </summary>
		private static readonly Func<double, double, double> DistanceOutside = (value, length) => value < 0 ? -value : Math.Max(value - length, 0);
		/// <summary>
		/// Increased at the end of every full Layout.
		/// </summary>
		internal uint LayoutGeneration = 1;

		public C1RichTextViewManager()
		{
			this.InitializeViewTypes();
			// The manager starts with a single presenter at index 0, and PresenterLayoutUpdated
			// never removes the last one.
			this._presenters.Add(new C1RichTextPresenterSource(this, 0));
			this.TabSize = 4;
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);

			if (this._document != null)
			{
				this._document.TextChanging -= DocumentTextChanging;
				this._document.PreviewTextChanged -= DocumentTextChanged;
			}
			foreach (var source in this._presenters)
				source.Dispose();
			this._views.Clear();

			this.StyleOverride = null;
			this.Painter = null;
		}

		/// <summary>
		/// Setting a new document resets all validity and rebuilds the views; the value is
		/// dereferenced, so it must not be null.
		/// </summary>
		public BeldaTor Document
		{
			get
			{
				return this._document;
			}
			set
			{
				if (this._document != null)
				{
					this._document.TextChanging -= DocumentTextChanging;
					this._document.PreviewTextChanged -= DocumentTextChanged;
				}

				this._document = value;
				this._maxValidPosition = null;
				this._maxValidHeight = double.NegativeInfinity;
				this._deferredInvalidateLayout.Clear();

				this._views.Clear();
                this.CreateView(this._document);
				// After CreateView builds the root view, a sync across the whole content range
				// with no old elements creates every child view.
				this.SynchronizeViewTree(this._document.ContentRange, Enumerable.Empty<C1TextElement>());

				this._document.TextChanging += DocumentTextChanging;
				this._document.PreviewTextChanged += DocumentTextChanged;
			}
		}

		public int TabSize { get; set; }

		public ReadOnlyObservableCollection<C1RichTextPresenterSource> Presenters
		{
			get
			{
				// Each call returns a new read-only wrapper over the live collection, so changes
				// to the presenters show through it.
				return new ReadOnlyObservableCollection<C1RichTextPresenterSource>(this._presenters);
			}
		}


        public object PresenterInfo { get; set; }

		internal bool SinglePresenter => _presenters.Count == 1;

        public IRichTextPainter Painter
		{
			get { return this._painter; }
			set
			{
				if (this._painter != null)
				{
					this._painter.PainterChanged -= PainterChanged;
				}

				this._painter = value;

				if (this._painter != null)
				{
					this._painter.PainterChanged += PainterChanged;
				}
			}
		}

		private void PainterChanged(object sender, RichTextPainterChangeEventArgs e)
		{
			this.InvalidateLayout(e.Range);
		}

		public IStyleOverride StyleOverride
		{
			get
			{
				return this._styleOverride;
			}
			set
			{
				if (this._styleOverride != null)
				{
					this._styleOverride.StylesChanged -= StyleOverrideChanged;
				}

				this._styleOverride = value;

				if (this._styleOverride != null)
				{
					this._styleOverride.StylesChanged += StyleOverrideChanged;
				}
			}
		}

		private void StyleOverrideChanged(object sender, StyleOverrideChangeEventArgs e)
		{
			this.InvalidateLayout(e.Range);
		}

		internal Dictionary<C1TextElement, C1TextElementView> Views { get { return this._views; } }

        #region Hit test

        public C1TextPointer GetPositionFromPoint(Point point)
		{
			// Only the y coordinate is checked; layout runs when the point lies below the valid
			// height.
			this.AssertLayout(point.Y);
			return GetView(this._document).GetPositionFromPoint(point);
		}
		public C1TextElement GetElementFromPoint(Point point)
		{
			this.AssertLayout(point.Y);
			return GetView(this._document).GetElementFromPoint(point);
		}

		public Rect GetRectFromPosition(C1TextPointer position)
		{
			// A collapsed element has no rectangle of its own, so the position steps to just
			// before it, repeating through collapsed ancestors until a visible element or the root
			// is reached.
			while (position.Element.IsCollapsed && !position.Element.IsRoot)
				position = position.Element.ContentStart.GetPositionAtOffset(-1);

			this.AssertLayout(position);
			return GetView(this._document).GetRectFromPosition(position);
		}

		public C1Line GetLine(C1TextPointer position)
		{
			this.AssertLayout(position);
			return GetView(this.Document).GetLine(position);
		}

	    internal C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
	    {
	        var rect = this.GetRectFromPosition(position);
            // Layout is ensured one line height past the current line's bottom, so the line below
            // is laid out before it is queried.
            this.AssertLayout(rect.Bottom + rect.Height);
            return GetView(this.Document).GetPositionInNextLine(dir, position, xCoord);
	    }

	    public Point GetRelativePointFromPoint(UIElement root, Point point)
		{
			this.AssertLayout(point.Y);

			// Get presenter
			var i = 0;
			// Each presenter's floored height is subtracted in turn; with two 500-high presenters,
			// y 720 lands in the second at local y 220. The last presenter takes any remaining y.
			while (i < this._presenters.Count - 1 && point.Y >= Math.Floor(this._presenters[i].AvailableSize.Height))
			{
				point.Y -= Math.Floor(this._presenters[i].AvailableSize.Height);
				i++;
			}

			// TransformToVisual throws when the two visuals share no tree; the point is then
			// returned as computed.
			try
			{
				if (i < this._presenters.Count)
					return this._presenters[i].Instance.TransformToVisual(root).Transform(point);
			}
			catch (Exception)
			{ /* May be different visual trees ignore them all... */
			}

			return point;
		}

		public Point GetPointFromMouseEvent(UIElement root, MouseEventArgs mouseEvent)
		{
			return this.GetPoint(root, (el) =>
			{
				try
				{
					return mouseEvent.GetPosition(el);
				}
				catch (ArgumentException) { }
				// An infinite point stands for failure: it hits nothing and lies farthest from
				// every presenter.
				return new Point(double.PositiveInfinity, double.PositiveInfinity);
			});
		}

		public Point GetPointFromRelativePoint(UIElement root, Point point)
		{
			return this.GetPoint(root, (el) =>
			{
				if (root == el)
					return point;

				try
				{
					return root.TransformToVisual(el).Transform(point);
				}
				catch (ArgumentException) { }
				return new Point(double.PositiveInfinity, double.PositiveInfinity);
			});
		}

		private Point GetPoint(UIElement root, Func<UIElement, Point> pointRelativeTo)
		{
			// Get presenter
			var rt = root.GetParents(true, true).Last() as UIElement;
			var presenter = root.HitTestProjectionWorkaround(pointRelativeTo(rt)).FirstOrDefault() as FrameworkElement;
			while (presenter != null && !(presenter is C1RichTextPresenter))
				presenter = VisualTreeHelper.GetParent(presenter) as FrameworkElement;

			// If sender outside of presenter select closest presenter, which should be OK, as presenter fill rather bid area
			if (presenter as C1RichTextPresenter == null)
			{
				var dist = double.PositiveInfinity;
				foreach (var presenterSource in this._presenters)
				{
					if (presenterSource.Instance != null)
					{
						var p = pointRelativeTo(presenterSource.Instance);
						// Sums the horizontal and vertical distances outside the presenter's
						// bounds; a point inside scores 0.
						var p2 = DistanceOutside.Invoke(p.X, presenterSource.Instance.ActualWidth) + DistanceOutside.Invoke(p.Y, presenterSource.Instance.ActualHeight);
						if (p2 < dist)
						{
							dist = p2;
							presenter = presenterSource.Instance;
						}
					}
				}
			}

			if (presenter as C1RichTextPresenter != null)
			{
				var p = pointRelativeTo(presenter);
				// Adding the presenter's Top turns presenter coordinates into flow coordinates.
				p.Y = p.Y + ((C1RichTextPresenter)presenter).Source.Top;
				return p;
			}

			// An empty point is returned when no presenter has an instance.
			return new Point();
		}

		internal C1RichTextPresenterSource GetPresenterAtHeight(double height)
		{
			// Returns the first presenter whose bottom lies below the height; heights past every
			// presenter map to the last one.
			return this._presenters.FirstOrDefault(p => height < p.Top + p.AvailableSize.Height) ?? this._presenters.Last();
		}

		internal int MostVisiblePresenterIndex
		{
			get
			{
				double maxVis = 0;
				int bestIdx = -1;
				for (int i = 0; i < this._presenters.Count; i++)
				{
					var presenter = this._presenters[i].Instance;
					if (presenter != null)
					{
						// Visible area is taken from the clip; the result is -1 when no presenter
						// has a positive area.
						var vis = presenter.Clip.Width * presenter.Clip.Height;
						if (vis > maxVis)
						{
							maxVis = vis;
							bestIdx = i;
						}
					}
				}
				return bestIdx;
			}
		}

        #endregion

        private void DocumentTextChanging(object sender, C1TextChangedEventArgs e)
		{
			// Before the change, the root view invalidates the affected range and returns the
			// height from which layout is stale. Queued ranges are flushed too, so they apply to
			// the tree as it was before the edit.
			this.InvalidateUpToHeight(this.GetView(Document).InvalidateLayout(e.Range));
			this.ApplyDeferredInvalidateLayout();
		}

		private void DocumentTextChanged(object sender, C1TextChangedEventArgs e)
		{
			// After the change, the view tree is resynced with new and removed elements, position
			// validity drops to the change start, and presenters are repainted and remeasured.
			this.SynchronizeViewTree(e.Range, e.OldElements);
			this.InvalidateUpToPosition(e.Range.Start);
			this.InvalidatePresenters();
		}

		private void AssertLayout(C1TextPointer position)
		{
			this.ApplyDeferredInvalidateLayout();
			// Layout is full, not incremental from the given position.
			if (!this.ValidLayout(position))
				this.Layout();
		}

		private void AssertLayout(double y)
		{
			if (!this.ValidLayout(y))
				this.Layout();
		}

        internal void InvalidateLayout(C1TextRange range)
		{
			this.InvalidateUpToPosition(range.Start);
			// The height mark is not lowered here; the range waits until
			// ApplyDeferredInvalidateLayout hands it to the views.
			this._deferredInvalidateLayout.Add(range);
			this.InvalidatePresenters();
		}

		private void ApplyDeferredInvalidateLayout()
		{
			foreach (var range in this._deferredInvalidateLayout)
				this.InvalidateUpToHeight(this.GetView(Document).InvalidateLayout(range));
			this._deferredInvalidateLayout.Clear();
		}

		internal void ValidateLayout(C1TextPointer position, double height)
		{
			this._maxValidHeight = Math.Max(this._maxValidHeight, height);
			// Both marks only move forward here; the invalidation methods move them back.
			if (this._maxValidPosition == null || position > this._maxValidPosition)
				this._maxValidPosition = position;
		}

		private void InvalidateUpToPosition(C1TextPointer position)
		{
			// A change at the very start makes everything invalid, so the mark is cleared without
			// a comparison.
			if (position == Document.ContentStart) // Fastest way to invalidate all
				this._maxValidPosition = null;
			else if (this._maxValidPosition != null && position < this._maxValidPosition)
				this._maxValidPosition = position;
		}

		private void InvalidateUpToHeight(double height)
		{
			this._maxValidHeight = Math.Min(height, this._maxValidHeight);
		}

		internal bool ValidLayout(C1TextPointer position)
		{
			return this._maxValidPosition != null && position <= this._maxValidPosition;
		}

		private bool ValidLayout(double height)
		{
			return height <= this._maxValidHeight;
		}

		private void InvalidatePresenters()
		{
			foreach (var presenter in this._presenters)
				presenter.SchedulePaint();
			// Only the first presenter is flagged; its Measure runs Layout, which lays out the
			// whole flow and clears the flag on every presenter.
			this._presenters.First().InvalidateMeasure();
		}

		internal Size GetAvailableSize(double height)
		{
			var w = new Size();
			foreach (var presenter in this._presenters)
			{
				var availableSize = presenter.AvailableSize;
				availableSize = new Size(Math.Floor(availableSize.Width), Math.Floor(availableSize.Height));

				if ((availableSize.Width == 0 || availableSize.Height == 0) && (w.Width == 0 || w.Height == 0))
				{
					return new Size(0, double.PositiveInfinity);
				}
				else
				{
					if (availableSize.Width == 0 || availableSize.Height == 0)
					{
						// The zero-sized presenter keeps its own floored size, and the walk
						// carries on with the previous size.
						presenter.AvailableSize = availableSize;
						availableSize = w;
					}
				}
				w = availableSize;

				if (height < availableSize.Height)
					return new Size(availableSize.Width, availableSize.Height - height);
				height -= availableSize.Height;
			}

			// With two 500-high presenters and height 1200, the walk leaves 200; the loop takes it
			// to -300, so the result is 300 with the last width.
			while (height >= 0)
			{
				height -= w.Height;
			}
			return new Size(w.Width, -height);
		}
		
		internal double GetPresenterTop(double height)
		{
			var top = 0.0;
			var w = new Size();
			foreach (var presenter in this._presenters)
			{
				var availableSize = presenter.AvailableSize;
				availableSize = new Size(Math.Floor(availableSize.Width), Math.Floor(availableSize.Height));

				if ((availableSize.Width == 0 || availableSize.Height == 0) && (w.Width == 0 || w.Height == 0))
				{
					return top;
				}
				else
				{
					if (availableSize.Width == 0 || availableSize.Height == 0)
						availableSize = w;
				}
				w = availableSize;

				if (height < availableSize.Height)
					return top;
				height -= availableSize.Height;
				top += availableSize.Height;
			}

			while (height >= 0)
			{
				height -= w.Height;
				top += w.Height;
			}
			return top - w.Height;
		}
		internal Size PresenterMeasure(C1RichTextPresenterSource presenter, bool needsLayout)
		{
			if (needsLayout)
				this.Layout();

			var s = presenter.AvailableSize;
			var d = this.GetView(this.Document).DesiredSize;
			// The width is at least the presenter's floored width and at least the content's
			// width. The height is the floored available height, or the content height when it is
			// unbounded.
			return new Size(s.Width < double.PositiveInfinity ? Math.Max(d.Width, Math.Floor(s.Width)) : d.Width,
							s.Height < double.PositiveInfinity ? Math.Floor(s.Height) : d.Height);
		}

		internal void Layout()
		{
			this.InLayout = true;

			this.ApplyDeferredInvalidateLayout();
			this.GetView(Document).Layout(new LayoutContext(this));
			// After a full layout the whole document counts as valid at every height.
			this.ValidateLayout(Document.ContentEnd, double.PositiveInfinity);
			foreach (C1RichTextPresenterSource source in this._presenters)
			source.NeedsLayout = false;

			this.InLayout = false;
			this.LayoutGeneration++;
		}

        internal void PresenterLayoutUpdated()
		{
			// A last presenter with zero height has not been sized, so the count is left alone.
			var lastAvailableSize = this._presenters.Last().AvailableSize;
			if (lastAvailableSize.Height == 0)
				return;

			// Create presenters at end
			var h = this.GetView(this.Document).DesiredSize.Height;
			var i = 0;
			// Presenters with the last one's size are added until their floored heights cover the
			// desired height; 1200 with 500-high presenters needs three. Extras beyond that are
			// disposed, and at least one presenter always remains.
			while (h > 0)
			{
				if (i >= this._presenters.Count)
					this._presenters.Add(new C1RichTextPresenterSource(this, this._presenters.Count) { AvailableSize = lastAvailableSize });
				h -= Math.Floor(this._presenters[i].AvailableSize.Height);
				i++;
			}

			// Delete unneeded presenters
			while (i < this._presenters.Count && this._presenters.Count > 1)
			{
				this._presenters.Last().Dispose();
				this._presenters.RemoveAt(this._presenters.Count - 1);
			}
		}

		internal void Paint(C1RichTextPresenterSource presenter, Rect viewport)
		{
			// Setup presenter top
			var top = 0.0;
			// Each paint recomputes every Top as the running sum of floored heights, so later code
			// reads current offsets.
			foreach (var p in this._presenters)
			{
				p.Top = top;
				top += Math.Floor(p.AvailableSize.Height);
			}

			// Convert coordinate system from presenter to flow and clip viewport
			viewport.Height = Math.Min(viewport.Height, presenter.AvailableSize.Height - viewport.Y);
			viewport.Y += presenter.Top;

			var painter = new C1PaintingContext(presenter, viewport);
			this.GetView(Document).Paint(painter);

			// The optional painter draws after the view tree, using the same context.
			if (this.Painter != null)
				this.Painter.Paint(painter);
		}

		public void InvalidatePaint()
		{
			foreach (var presenter in this._presenters)
				presenter.SchedulePaint();
		}

		/// <summary>
		/// The iterator is lazy and reads Count on every turn, so presenters added by LayoutUpdated
		/// are painted too.
		/// </summary>
		public IEnumerable<UIElement> OfflinePaint(Size presenterSize)
		{
			var i = 0;
			while (i < this.Presenters.Count)
			{
				var presenter = Presenters[i];
				var canvas = new Canvas();

				presenter.InvalidateMeasure();
				// Measure and Paint repeat until the layout flag clears; Paint returns early and
				// remeasures while layout is pending.
				while (presenter.NeedsLayout)
				{
					presenter.Measure(presenterSize);
					presenter.Paint(new Rect(new Point(), new Size(double.PositiveInfinity, double.PositiveInfinity)), canvas);
				}
#pragma warning disable 618
                presenter.LayoutUpdated(); // This must be executed before return
#pragma warning restore 618
				yield return canvas;
				i++;
			}
		}

		#region View Manager

		public C1TextElementView GetView(C1TextElement element)
		{
			C1TextElementView view;
			this._views.TryGetValue(element, out view);
			return view;
		}

		private void InitializeViewTypes()
		{
			// Keys are exact types; CreateView walks base types, so a subtype uses its nearest
			// registered ancestor, and C1Block catches block types not listed.
			this._viewTypes = new Dictionary<Type, Func<C1TextElement, C1TextElementView>>
            {
                { typeof(BeldaTor),           el => new C1BoxView(new C1FlowView(this, el)) },
                { typeof(C1Paragraph),          el => new C1BoxView(new C1FlowView(this, el)) },
                { typeof(C1Run),                el => new C1RunView(this, el) },
                { typeof(C1Span),               el => new C1SpanView(this, el) },
                { typeof(C1InlineUIContainer),  el => new C1BoxView(new C1UIContainerView(this, el)) { Expand = false } },
                { typeof(C1BlockUIContainer),   el => new C1BoxView(new C1UIContainerView(this, el)) },
                { typeof(C1ListItem),           el => new C1BoxView(new C1ListItemView(this, el)) },
                { typeof(C1Table),              el => new C1BoxView(new C1TableView(this, el)) { Expand = false, TableBorder = true } },
                { typeof(C1TableRow),           el => new C1TableRowView(this, el) },
                { typeof(C1TableRowGroup),      el => new C1TableRowView(this, el) },
                { typeof(C1TableCell),          el => new C1TableCellView(this, el) },
                { typeof(C1Block),              el => new C1BoxView(new C1FlowView(this, el)) }

            };
		}

        private void SynchronizeViewTree(C1TextRange range, IEnumerable<C1TextElement> oldElements)
		{
			// The walk goes one child slot at a time, comparing each element's children with its
			// view's children.
			var position = range.Start;

			// Synchronize all content of view that is included in range
			bool startSyncElement = false;
			do
			{
				startSyncElement = false;

                C1TextElementView view = this.GetView(position.Element);

				// Case 1: Element on this position exists
				if (position.Offset < position.Element.Children.Count)
				{
					var newElement = position.Element.Children[position.Offset];

					// Create view and insert - if not exist
					var childView = this.GetView(newElement);
					if (childView == null)
					{
						childView = this.CreateView(newElement);
						// A new element gets a view inserted at the same index, and the walk moves
						// on.
						view.Content.InsertChild(position.Offset, childView);
						position = position.GetPositionAtOffset(1);
						continue;
					}

					// Assert parent interconnect OK
					if (childView.Parent != view.Content)
					{
						if (childView.Parent != null)
							childView.Parent.RemoveChild(childView);
						view.Content.InsertChild(position.Offset, childView);
						position = new C1TextPointer(position.Element, position.Offset + 1);
						continue;
					}

					// Validate - if element can be reused from old collection
					if (position.Offset < view.Content.Children.Count())
					{
						// The same element in the same slot is reused; startSyncElement lets the
						// loop end once past the range.
						if (view.Content.Children.ElementAt(position.Offset).Element == newElement)
						{
							position = position.GetPositionAtOffset(1);
							startSyncElement = true;
						}
						else
						{
							// The position does not move, so after the removal the same slot is
							// checked again.
							view.Content.RemoveChildAt(position.Offset); // Remove as there are non-reusable element.
						}
					}
					else
					{
						position = position.GetPositionAtOffset(1);
					}

					continue;
				}

				// Case 2: Position of nonexisting element
				//         - remove from end (for that element count can't be smaller then content count...
				//         - jump for next element (just removed from view)
				if (position.Offset < view.Content.Children.Count())
				{
					// The view has more children than the element; the extras are removed one at a
					// time.
					view.Content.RemoveChildAt(position.Offset);
					continue;
				}

				// Case 3: Position out of bounds without element. Just move position;
				{
					// Past the last child, the walk moves out to the position after this element's
					// end.
					position = position.Element.ContentEnd.GetPositionAtOffset(1);
					continue;
				}

			} while (position != null && (position <= range.End || !startSyncElement));

			// Remove leftover child views - dispose
			foreach (var el in oldElements)
				this._views.Remove(el);
		}

		private C1TextElementView CreateView(C1TextElement element)
		{
			// The type hierarchy is walked from the element's own type upward; if no ancestor is
			// registered, an exception is thrown.
			for (var t = element.GetType(); t != null; t = t.BaseType)
			{
				Func<C1TextElement, C1TextElementView> func = null;
				this._viewTypes.TryGetValue(t, out func);
				if (func != null)
				{
					var view = func(element);
					this._views[element] = view;
					return view;
				}
			}

			throw new ArgumentException("Unknown view for element type: " + element.GetType());
		}

		#endregion
	}
}
