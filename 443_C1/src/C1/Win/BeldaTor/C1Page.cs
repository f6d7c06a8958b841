using System;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;
#if (UseImports)
using C1.Win.ImportServices;
#endif
using PNTR = System.IntPtr;

namespace C1.Win.BeldaTor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1Page : IPageObject, ICloneableObject, IC1KeyedItem<int>
	{
		private IC1PageOwner _owner;
		private BeldaTor _document;

		private int _pageIndex;
		private int _pageNo;
		private int _pageCount;

		#region Transient

		private int _x;
		private int _y;

		#endregion

		#region Serializable
		private double _fullWidth;
		private double _fullHeight;

		private Thickness _margins;
		private RenderFragmentCollection _fragments;
		#endregion

		// ctors

		public C1Page(BeldaTor document)
		{
			_document = document;
		}

		// methods

		private void CheckPageArea(HitTestInfo result, Point point)
		{
			// corners
			Rect bounds = new Rect(0, 0, _margins.Left, _margins.Top);
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginLeftTop;
				return;
			}

			bounds.X = _margins.Left;
			bounds.Width = _fullWidth - _margins.Left - _margins.Right;
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginTop;
				return;
			}

			bounds.X = _fullWidth - _margins.Right;
			bounds.Width = _margins.Right;
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginRightTop;
				return;
			}

			bounds.Y = _margins.Top;
			bounds.Height = _fullHeight - _margins.Top - _margins.Bottom;
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginRight;
				return;
			}

			bounds.Y = _fullHeight - _margins.Bottom;
			bounds.Height = _margins.Bottom;
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginRightBottom;
				return;
			}

			bounds.X = _margins.Left;
			bounds.Width = _fullWidth - _margins.Left - _margins.Right;
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginBottom;
				return;
			}

			bounds.X = 0;
			bounds.Width = _margins.Left;
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginLeftBottom;
				return;
			}

			bounds.Y = _margins.Top;
			bounds.Height = _fullHeight - _margins.Top - _margins.Bottom;
			if (bounds.Contains(point))
			{
				result.PageArea = PageArea.MarginLeft;
				return;
			}

			if (point.X >= 0 && point.X <= _fullWidth && point.Y >= 0 && point.Y <= _fullHeight)
			{
				result.PageArea = PageArea.PageBody;
				return;
			}

			result.PageArea = PageArea.None;
		}

		#region Hit-test

		private static double GetDistance(double pos, double min, double max)
		{
			if (FC.L(pos, min)) return min - pos;
			else if (FC.G(pos, max)) return pos - max;
			else return 0;
		}

		class FindNearestParagraphData
		{
			public struct FragmentInfo
			{
				public IC1TextFragment Fragment;
				public double OffsX;
				public double OffsY;
			}

			public FindNearestParagraphData()
			{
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

		private bool FindNearestFragment(IC1TextMeasurementContext tmc, Point pt, IC1TextFragment tf, double offsX, double offsY, FindNearestParagraphData data)
		{
			if (!tf.HasText(tmc)) return true; // line with no text: any space is empty space
			Rect r = tf.Fragment.Bounds;
			r.X += offsX;
			r.Y += offsY;

			// horizontal
			if (FC.LEQ(r.Top, pt.Y) && FC.GEQ(r.Bottom, pt.Y))
			{
				double dist = GetDistance(pt.X, r.Left, r.Right);
				if (data.HFragment.Fragment == null || FC.G(data.HDistance, dist))
				{
					data.HFragment.Fragment = tf;
					data.HFragment.OffsX = offsX;
					data.HFragment.OffsY = offsY;
					data.HDistance = dist;
				}
			}
			// top
			else if (FC.L(r.Bottom, pt.Y))
			{
				double vertDist = pt.Y - r.Bottom;
				double horzDist = GetDistance(pt.X, r.Left, r.Right);
				if (data.TFragment.Fragment == null || FC.G(data.TVertDistance, vertDist) ||
					FC.EQ(data.TVertDistance, vertDist) && FC.G(data.THorzDistance, horzDist))
				{
					data.TFragment.Fragment = tf;
					data.TFragment.OffsX = offsX;
					data.TFragment.OffsY = offsY;
					data.TVertDistance = vertDist;
					data.THorzDistance = horzDist;
				}
			}
			// left
			else
			{
				double vertDist = r.Top - pt.Y;
				double horzDist = GetDistance(pt.X, r.Left, r.Right);
				if (data.LFragment.Fragment == null || FC.G(data.LVertDistance, vertDist) ||
					FC.EQ(data.LVertDistance, vertDist) && FC.G(data.LHorzDistance, horzDist))
				{
					data.LFragment.Fragment = tf;
					data.LFragment.OffsX = offsX;
					data.LFragment.OffsY = offsY;
					data.LVertDistance = vertDist;
					data.LHorzDistance = horzDist;
				}
			}

			return true;
		}
		#endregion

		private bool EnumerateFragments<TFragment>(RenderFragmentCollection fragments, double offsX, double offsY, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
		{
			foreach (RenderFragment fragment in fragments)
			{
				TFragment fTemp = fragment as TFragment;
				if (fTemp != null && !callback(fTemp, offsX, offsY)) return false;
				if (fragment.HasChildFragments)
				{
					Point p = fragment.GetTopLeftChildrenOffset();
					double offsX2 = offsX + fragment.Bounds.X + p.X;
					double offsY2 = offsY + fragment.Bounds.Y + p.Y;
					if (!EnumerateFragments(fragment.ChildFragments, offsX2, offsY2, callback)) return false;
				}
			}
			return true;
		}

		private bool EnumerateFragments<TFragment>(RenderFragmentCollection fragments, Rect bounds, double offsX, double offsY, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
		{
			Rect nestedBounds = bounds;
			foreach (RenderFragment fragment in fragments)
			{
				if (FC.AreIntersecting(bounds, fragment.Bounds))
				{
					TFragment fTemp = fragment as TFragment;
					if (fTemp != null && !callback(fTemp, offsX, offsY)) return false;
					if (fragment.HasChildFragments)
					{
						Point p = fragment.GetTopLeftChildrenOffset();
						double offsX2 = offsX + fragment.Bounds.X + p.X;
						double offsY2 = offsY + fragment.Bounds.Y + p.Y;
						nestedBounds.X = bounds.X - (fragment.Bounds.X + p.X);
						nestedBounds.Y = bounds.Y - (fragment.Bounds.Y + p.Y);
						if (!EnumerateFragments(fragment.ChildFragments, nestedBounds, offsX2, offsY2, callback)) return false;
					}
				}
			}
			return true;
		}

		internal void EnumerateFragments<TFragment>(EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
		{
			if (HasFragments)
			{
				this.EnumerateFragments(Fragments, 0, 0, callback);
			}
		}

		internal void EnumerateFragments<TFragment>(Rect bounds, EnumerateFragmentsCallback<TFragment> callback) where TFragment : class
		{
			if (HasFragments)
			{
				this.EnumerateFragments(Fragments, bounds, 0, 0, callback);
			}
		}

		// IPageObject

		public virtual void Draw(C1Graphics graphics, Point pointPx, Rect? visibilityRectPx, IC1HighlightingManager highlightingManager, DrawAttrs drawAttrs)
		{
			var pageRectPx = new Rect(
				pointPx.X, pointPx.Y,
				graphics.ToPixelsX(FullWidth, _document.MeasurementUnits),
				graphics.ToPixelsY(FullHeight, _document.MeasurementUnits));

			if (visibilityRectPx.HasValue)
			{
				if (!visibilityRectPx.Value.IntersectsWith(pageRectPx))
				{
					return;
				}
			}

			if (!C1Colors.IsTransparent(drawAttrs.FillColor))
			{
				graphics.FillRectangle(drawAttrs.FillColor, pageRectPx);
			}

			if (!HasFragments)
				return;

			foreach (RenderFragment fragment in _fragments)
			{
				Rect bounds = graphics.ToPixels(fragment.Bounds, _document.MeasurementUnits);
				bounds.X += pointPx.X;
				bounds.Y += pointPx.Y;
				fragment.Draw(graphics, bounds, visibilityRectPx, highlightingManager);
			}
		}

		public HitTestInfo HitTest(IC1TextMeasurementContext tmc, Point point)
		{
			HitTestInfo result = new HitTestInfo();

			CheckPageArea(result, point);

			if (HasFragments)
			{
				Rect bounds = Bounds;
				for (int i = _fragments.Count - 1; i >= 0; i--)
				{
					RenderFragment fragment = _fragments[i];
					if (fragment.Bounds.Contains(point))
					{
						Point origin = point;
						fragment.CalcHitTest(tmc, result, origin, bounds, 0, 0);
						break;
					}
				}
			}

			if (result.TextPosition == null && HasFragments)
			{
				FindNearestParagraphData data = new FindNearestParagraphData();
				Rect bounds = Bounds;
				this.EnumerateFragments(bounds, delegate(IC1TextFragment p, double offsX, double offsY)
				{
					return this.FindNearestFragment(tmc, point, p, offsX, offsY, data);
				});

				FindNearestParagraphData.FragmentInfo fi = data.HFragment;
				if (fi.Fragment == null) fi = data.LFragment;
				if (fi.Fragment == null) fi = data.TFragment;

				if (fi.Fragment != null)
				{
					result.TextPosition = fi.Fragment.GetNearestTextPosition(tmc, point, fi.OffsX, fi.OffsY);
					result.IsInsideText = false;
				}
			}

			return result;
		}

		// properties

		public BeldaTor Document { get { return _document; } }
		public IC1PageOwner Owner
		{
			get { return _owner; }
			[Obfuscation(Exclude = true)]
			[DoNotObfuscate]
			internal set { _owner = value; }
		}
		public int PageIndex
		{
			get { return _pageIndex; }
			[Obfuscation(Exclude = true)]
			[DoNotObfuscate]
			internal set { _pageIndex = value; }
		}
		public double FullWidth { get { return _fullWidth; } set { _fullWidth = value; } }
		public double FullHeight { get { return _fullHeight; } set { _fullHeight = value; } }

		public Thickness Margins { get { return _margins; } set { _margins = value; } }
		public bool HasFragments { get { return _fragments != null && _fragments.Count > 0; } }
		public RenderFragmentCollection Fragments
		{
			get 
			{ 
				if (_fragments == null)
				{
					_fragments = new RenderFragmentCollection() 
						{ 
							Owner = this, 
						};
				}

				return _fragments; 
			}
		}
		public Rect Bounds { get { return new Rect(0, 0, FullWidth, FullHeight); } }

		public int X { get { return _x; } set { _x = value; } }
		public int Y { get { return _y; } set { _y = value; } }
		public int PageNo { get { return _pageNo; } set { _pageNo = value; } }
		public int PageCount { get { return _pageCount; } set { _pageCount = value; } }

		IPageObject IPageObject.Parent { get { return null; } }
		int IPageObject.Index { get { return PageIndex; } }

		// ICloneable

		object ICloneableObject.CreateSame()
		{
			return new C1Page(_document);
		}

		void ICloneableObject.AssignFrom(object source)
		{
			C1Page _source = (C1Page)source;

			// copy properties
			_document = _source._document;
			_pageNo = _source._pageNo;
			_pageCount = _source._pageCount;
			_x = _source._x;
			_y = _source._y;
			_fullWidth = _source._fullWidth;
			_fullHeight = _source._fullHeight;
			_margins = _source._margins;
			RenderFragmentCollection.Assign(this, _source._fragments, ref _fragments);
		}

		#region IC1KeyedItem<int> members

		int IC1KeyedItem<int>.GetKey()
		{
			return _pageIndex;
		}

		#endregion
	}
}
