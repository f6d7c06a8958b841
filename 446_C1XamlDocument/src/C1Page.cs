namespace C1.Xaml.Document
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using Windows.Foundation;
	using Windows.UI.Xaml;
	using C1.Xaml.Document.Util;

	/// <summary>
	/// Provides information about a <see cref="C1PageDocumentSource"/> page content and layout.
	/// </summary>
	/// <remarks>
	/// <para>Application classes should not derive from the <see cref="C1Page"/> class.</para>
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class C1Page : IPageObject, ICloneableObject, IC1KeyedItem<int>
	{
		/// <summary>
		/// Collects the best candidate text fragment in each of three bands relative to the hit
		/// point: H holds fragments whose vertical span contains the point, L those lying wholly
		/// below it, T those lying wholly above it.
		/// </summary>
		class FindNearestParagraphData
		{
			public struct FragmentInfo
			{
				public RenderTextFragment Fragment;
				public double OffsX;
				public double OffsY;
			}

			public FragmentInfo HFragment;
			public double HDistance;

			public FragmentInfo LFragment;
			public double LVertDistance;
			public double LHorzDistance;

			public FragmentInfo TFragment;
			public double TVertDistance;
			public double THorzDistance;
		}

		private IC1PageOwner _owner;

		private BeldaTor _document;

		private int _pageIndex;
		private int _pageNo;
		private int _pageCount;

		private int _x;
		private int _y;

		private double _fullWidth;
		private double _fullHeight;
		private Thickness _margins;

		private RenderFragmentCollection _fragments;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Page"/> class.
		/// </summary>
		/// <param name="document">Owner document.</param>
		public C1Page(BeldaTor document)
		{
			_document = document;
		}

		/// <summary>
		/// Classifies the point into one of eight margin cells or the body, testing clockwise from
		/// the top-left corner; the first cell that contains it wins, so a point on a shared edge
		/// goes to the earlier cell.
		/// </summary>
		private void CheckPageArea(HitTestInfo result, Point point)
		{
			var rect = new Rect(0d, 0d, _margins.Left, _margins.Top);

			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginLeftTop;
				return;
			}

			rect.X = _margins.Left;
			rect.Width = _fullWidth - _margins.Left - _margins.Right;
			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginTop;
				return;
			}

			rect.X = _fullWidth - _margins.Right;
			rect.Width = _margins.Right;
			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginRightTop;
				return;
			}

			rect.Y = _margins.Top;
			rect.Height = _fullHeight - _margins.Top - _margins.Bottom;
			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginRight;
				return;
			}

			rect.Y = _fullHeight - _margins.Bottom;
			rect.Height = _margins.Bottom;
			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginRightBottom;
				return;
			}

			rect.X = _margins.Left;
			rect.Width = _fullWidth - _margins.Left - _margins.Right;
			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginBottom;
				return;
			}

			rect.X = 0d;
			rect.Width = _margins.Left;
			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginLeftBottom;
				return;
			}

			rect.Y = _margins.Top;
			rect.Height = _fullHeight - _margins.Top - _margins.Bottom;
			if (rect.Contains(point))
			{
				result.PageArea = PageArea.MarginLeft;
				return;
			}

			// Only reached when no margin cell matched; the edges are inclusive, so a point
			// exactly on the right or bottom page edge still counts as the page body.
			if ((point.X >= 0d) && (point.X <= _fullWidth) &&
				(point.Y >= 0d) && (point.Y <= _fullHeight))
			{
				result.PageArea = PageArea.PageBody;
				return;
			}

			result.PageArea = PageArea.None;
		}

		/// <summary>
		/// Returns how far pos lies outside the range [min, max], or zero when it lies inside. For
		/// example, pos 3 with range 5..9 gives 2, and pos 12 gives 3.
		/// </summary>
		private double GetDistance(double pos, double min, double max)
		{
			if (pos.L(min))
				return min - pos;
			else if (pos.G(max))
				return pos - max;
			return 0d;
		}

		/// <summary>
		/// Callback for the text-fragment enumeration. Offsets turn the fragment's local bounds
		/// into page coordinates. It always returns true, so the enumeration visits every
		/// intersecting fragment.
		/// </summary>
		private bool FindNearestFragment(Point pt,
			RenderTextFragment paragraph, double offsX, double offsY, FindNearestParagraphData data)
		{
			var absRect = paragraph.Bounds;
			absRect.X += offsX;
			absRect.Y += offsY;

			if ((absRect.Top.LEQ(pt.Y)) && (absRect.Bottom.GEQ(pt.Y)))
			{
				var distance = GetDistance(pt.X, absRect.Left, absRect.Right);
				// A fragment on the same line as the point is ranked by horizontal distance only;
				// the first one found wins ties because the comparison is strict.
				if ((data.HFragment.Fragment == null) || data.HDistance.G(distance))
				{
					data.HFragment.Fragment = paragraph;
					data.HFragment.OffsX = offsX;
					data.HFragment.OffsY = offsY;
					data.HDistance = distance;
				}
			}
			else if (absRect.Bottom.L(pt.Y))
			{
				var vertDistance = pt.Y - absRect.Bottom;
				var horzDistance = GetDistance(pt.X, absRect.Left, absRect.Right);
				if ((data.TFragment.Fragment == null) ||
					(data.TVertDistance.G(vertDistance)) ||
					(((data.TVertDistance.EQ(vertDistance)) && (data.THorzDistance.G(horzDistance)))))
				{
					data.TFragment.Fragment = paragraph;
					data.TFragment.OffsX = offsX;
					data.TFragment.OffsY = offsY;
					data.TVertDistance = vertDistance;
					data.THorzDistance = horzDistance;
				}
			}
			else
			{
				var vertDistance = absRect.Top - pt.Y;
				var horzDistance = GetDistance(pt.X, absRect.Left, absRect.Right);
				if ((data.LFragment.Fragment == null) ||
					(data.LVertDistance.G(vertDistance)) ||
					(((data.LVertDistance.EQ(vertDistance)) && (data.LHorzDistance.G(horzDistance)))))
				{
					data.LFragment.Fragment = paragraph;
					data.LFragment.OffsX = offsX;
					data.LFragment.OffsY = offsY;
					data.LVertDistance = vertDistance;
					data.LHorzDistance = horzDistance;
				}
			}

			return true;
		}

		/// <summary>
		/// Recursive depth-first walk. Bounds are expressed in the coordinate space of the current
		/// collection. A false result from the callback stops the whole walk.
		/// </summary>
		private bool EnumerateTextFragments(RenderFragmentCollection fragments,
			Rect bounds, double offsX, double offsY, EnumerateTextFragmentsCallback callback)
		{
			var localBounds = bounds;
			foreach (var fragment in fragments)
			{
				// Intersection is tested against the untranslated bounds, while children are
				// tested against localBounds, which is shifted into the child's space.
				if (FC.AreIntersecting(bounds, fragment.Bounds))
				{
					if ((fragment is RenderTextFragment) &&
						(!callback((RenderTextFragment)fragment, offsX, offsY)))
						return false;

					if (fragment.HasChildFragments)
					{
						var offs = fragment.GetTopLeftChildrenOffset();

						// Child coordinates are relative to the parent's top-left corner plus its
						// children offset. For example, a parent at X 10 with offset 2 inside
						// offset 5 gives children an absolute X of 17.
						var offsX1 = offsX + fragment.Bounds.X + offs.X;
						var offsY1 = offsY + fragment.Bounds.Y + offs.Y;

						localBounds.X = bounds.X - (fragment.Bounds.X + offs.X);
						localBounds.Y = bounds.Y - (fragment.Bounds.Y + offs.Y);

						if (!EnumerateTextFragments(fragment.ChildFragments,
							localBounds, offsX1, offsY1, callback))
							return false;
					}
				}
			}

			return true;
		}

		internal void EnumerateTextFragments(Rect bounds, EnumerateTextFragmentsCallback callback)
		{
			if (HasFragments)
				EnumerateTextFragments(Fragments, bounds, 0d, 0d, callback);
		}

		/// <summary>
		/// Draws the page to specified <paramref name="graphics"/> surface.
		/// </summary>
		/// <param name="graphics">Surface to draw page at.</param>
		/// <param name="pointPx">Position of the page's top-left corner on the <paramref name="graphics"/> surface.</param>
		/// <param name="visibilityRectPx">Area that is used to draw visible parts of the page only.</param>
		/// <param name="highlightingManager">Object that provides search text highlighting capabilities.</param>
		/// <param name="drawAttrs">Draw attributes.</param>
		public void Draw(C1Graphics graphics, Point pointPx, Rect? visibilityRectPx,
			IC1HighlightingManager highlightingManager, DrawAttrs drawAttrs)
		{
			// Page size is converted from document units to pixels. Pages outside the visible
			// rectangle are skipped before anything is drawn.
			var rect = new Rect(pointPx.X, pointPx.Y, 
				graphics.ToPixelsX(FullWidth, _document.MeasurementUnits),
				graphics.ToPixelsY(FullHeight, _document.MeasurementUnits));

			if ((visibilityRectPx.HasValue) && (!visibilityRectPx.Value.IntersectsWith(rect)))
				return;

			if (drawAttrs.Whiten)
				graphics.FillRectangle(C1Colors.White, rect);
			else if (drawAttrs.FillColor.A != 0)
				graphics.FillRectangle(drawAttrs.FillColor, rect);

			if (!HasFragments)
				return;

			foreach (var fragment in _fragments)
			{
				// Fragment bounds are in document units relative to the page, so they are
				// converted to pixels and then shifted by the page origin.
				var pxInfo = graphics.ToPixels(fragment.Bounds, _document.MeasurementUnits);
				pxInfo.X += pointPx.X;
				pxInfo.Y += pointPx.Y;
				fragment.Draw(graphics, pxInfo, visibilityRectPx, highlightingManager);
			}
		}

		/// <summary>
		/// Returns a <see cref="HitTestInfo"/> component that represents the information 
		/// found through a hit test operation at a specified <paramref name="point"/>.
		/// </summary>
		/// <param name="point">Target location.</param>
		/// <returns>A <see cref="HitTestInfo"/> component.</returns>
		public HitTestInfo HitTest(Point point)
		{
			var result = new HitTestInfo();

			CheckPageArea(result, point);

			if (HasFragments)
			{
				var localBounds = Bounds;

				// Searches from last to first so that the fragment drawn last, which is on top, is
				// hit first. Only one top-level fragment is examined.
				for (var i = _fragments.Count - 1; i >= 0; i--)
				{
					var fragment = _fragments[i];
					if (fragment.Bounds.Contains(point))
					{
						fragment.CalcHitTest(result, point, localBounds, 0d, 0d);
						break;
					}
				}

				// When the point is not over any text, this falls back to the nearest text
				// position. Preference goes to the same line, then to text below, then to text
				// above.
				if (result.TextPosition == null)
				{
					var data = new FindNearestParagraphData();
					EnumerateTextFragments(localBounds, (p, offsX, offsY) => FindNearestFragment(point, p, offsX, offsY, data));

					var res = data.HFragment;
					if (res.Fragment == null)
						res = data.LFragment;
					if (res.Fragment == null)
						res = data.TFragment;

					if (res.Fragment != null)
					{
						result.TextPosition = res.Fragment.GetNearestTextPosition(point, res.OffsX, res.OffsY);
						// Marks the position as approximate, because the point was not inside the
						// text.
						result.IsInsideText = false;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets a parent document.
		/// </summary>
		public BeldaTor Document
		{
			get { return _document; }
		}

		/// <summary>
		/// Gets or sets an owner.
		/// </summary>
		public IC1PageOwner Owner
		{
			get { return _owner; }
			internal set { _owner = value; }
		}

		/// <summary>
		/// Gets or sets a zero-based index of the page in the <see cref="C1PageDocumentSource"/>'s page collection. 
		/// </summary>
		public int PageIndex
		{
			get { return _pageIndex; }
			internal set { _pageIndex = value; }
		}

		/// <summary>
		/// Gets or sets full (with margins) width of the page (see the <see cref="Unit"/> property for more
		/// information about measurement units).
		/// </summary>
		public double FullWidth
		{
			get { return _fullWidth; }
			set { _fullWidth = value; }
		}

		/// <summary>
		/// Gets or sets full (with margins) height of the page (see the <see cref="Unit"/> property for more
		/// information about measurement units).
		/// </summary>
		public double FullHeight
		{
			get { return _fullHeight; }
			set { _fullHeight = value; }
		}

		/// <summary>
		/// Gets or sets the margins of the page (see the <see cref="Unit"/> property for more
		/// information about measurement units).
		/// </summary>
		public Thickness Margins
		{
			get { return _margins; }
			set { _margins = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the page has any fragments.
		/// </summary>
		public bool HasFragments
		{
			get 
			{ 
				return (_fragments != null) && 
					(_fragments.Count > 0); 
			}
		}

		/// <summary>
		/// Gets a collection of render fragments.
		/// </summary>
		public RenderFragmentCollection Fragments
		{
			get 
			{ 
				// The collection is created lazily with this page as its owner, so reading
				// Fragments on an empty page allocates it. Use HasFragments to test without
				// allocating.
				if (_fragments == null)
					_fragments = new RenderFragmentCollection() { Owner = this };
				return _fragments; 
			}
		}

		/// <summary>
		/// Gets an absolute bounding rectangle of the page (in document units).
		/// </summary>
		public Rect Bounds
		{
			get
			{
				// localized (relative to its page area) bounding rectangle
				return new Rect(0d, 0d, FullWidth, FullHeight);
			}
		}

		/// <summary>
		/// Gets or sets the X position of the page.
		/// </summary>
		public int X
		{
			get { return _x; }
			set { _x = value; }
		}

		/// <summary>
		/// Gets or sets the Y position of the page.
		/// </summary>
		public int Y
		{
			get { return _y; }
			set { _y = value; }
		}

		/// <summary>
		/// Gets or sets the current page number.
		/// </summary>
		public int PageNo
		{
			get { return _pageNo; }
			set { _pageNo = value; }
		}

		/// <summary>
		/// Gets or sets the total number of pages.
		/// </summary>
		public int PageCount
		{
			get { return _pageCount; }
			set { _pageCount = value; }
		}

		IPageObject IPageObject.Parent
		{
			get { return null; }
		}
		object ICloneableObject.CreateSame()
		{
			return new C1Page(_document);
		}
		void ICloneableObject.AssignFrom(object source)
		{
			// _pageIndex and _owner are not copied; the clone keeps its own values.
			var src = (C1Page)source;

			_document = src._document;

			_pageNo = src._pageNo;
			_pageCount = src._pageCount;

			_x = src._x;
			_y = src._y;

			_fullWidth = src._fullWidth;
			_fullHeight = src._fullHeight;
			_margins = src._margins;

			RenderFragmentCollection.Assign(this, src._fragments, ref _fragments);
		}

		int IC1KeyedItem<int>.GetKey()
		{
			return _pageIndex;
		}
	}
}
