using System;
using System.Drawing;

namespace C1.Win.FenleVel
{
	// an element of an EmfPageMap
	// these are in display or print order
	// at present they also have the same z-order
	internal class EmfPageMapElem : IComparable
	{
#region fields

		private EmfPageMap.MapItemFlags _flags;
		private Rectangle _rect;
		private string _text;
		/// <summary>
		/// Offsets are relative to the rectangle's left edge, so the map must hold Text.Length + 1
		/// entries; CharRect reads index charIdx + 1.
		/// </summary>
		private int[] _charmap; // each entry corresponds to the character index of the corresponding entry in _text.
								// the array will have one extra value, equal to the width of the rectangle.
								// the array has one entry for each character, plus one more.
								// charmap[i+1] - charmap[i] equals the width of the ith character.
		private object _data;
		/// <summary>
		/// Stays -1 until the owning map assigns the element's position in its list.
		/// </summary>
		private int _idx = -1;

#endregion fields

#region constructor

		public EmfPageMapElem(EmfPageMap.MapItemFlags flags, Rectangle rect, string text, int[] charmap, object data)
		{
			_flags = flags;
			_rect = rect;
			_text = text;
			_charmap = charmap;
			_data = data;
		}

#endregion constructor

#region properties

		public int Idx
		{
			get { return _idx; }
			set { _idx = value; }
		}

		public EmfPageMap.MapItemFlags Flags
		{
			get
			{
				return _flags;
			}
		}

		public Rectangle Rect
		{
			get
			{
				return _rect;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
		}

		public object Data
		{
			get
			{
				return _data;
			}
		}

#endregion properties

#region implementation

		public Rectangle CharRect(int charIdx)
		{
			Rectangle ret = new Rectangle(_rect.X + _charmap[charIdx],
			                              _rect.Y,
			                              _charmap[charIdx + 1] - _charmap[charIdx],
			                              _rect.Height);
			return ret;
		}

		/// <summary>
		/// Spans count characters starting at charIdx; count may be zero, giving a zero-width
		/// rectangle at that character's left edge.
		/// </summary>
		public Rectangle CharRect(int charIdx, int count)
		{
			Rectangle ret = new Rectangle(_rect.X + _charmap[charIdx],
			                              _rect.Y,
			                              _charmap[charIdx + count] - _charmap[charIdx],
			                              _rect.Height);
			return ret;
		}

		/// <summary>
		/// Returns -1 when the point is outside the element or falls in no character cell, for
		/// example on an empty text.
		/// </summary>
		public int CharIdxAt(Point p)
		{
			if (_rect.Contains(p))
			{
				for (int i = 0; i < _charmap.Length - 1; i++)
				{
					if (CharRect(i).Contains(p))
					{
						return i;
					}
				}
			}
			return -1;
		}
#endregion implementation

#region IComparable

		int IComparable.CompareTo(Object o)
		{
			if (o is EmfPageMapElem)
			{
				return _compareToOther((EmfPageMapElem)o);
			}
			if (o is Point)
			{
				return _compareToPoint((Point)o);
			}
			throw new ArgumentException();
		}

		private int _compareToOther(EmfPageMapElem other)
		{
			if (_rect == other.Rect)
			{
				return 0;
			}
			// Elements on the same line are ordered by X first, so a small vertical offset within
			// a line does not change the order.
			if (EmfPageMap.SameLine(_rect, other.Rect))
			{
				// same line; compare X
				if (_rect.X > other.Rect.X)
				{
					return 1;
				}
				if (_rect.X == other.Rect.X)
				{
					if (_rect.Y != other.Rect.Y)
					{
						return _rect.Y.CompareTo(other.Rect.Y);
					}
					if (_rect.Width != other.Rect.Width)
					{
						return _rect.Width.CompareTo(other.Rect.Width);
					}
					return _rect.Height.CompareTo(other.Rect.Height);
				}
				return -1;
			}
			//different lines; compare Y
			if ((_rect.Y < other.Rect.Y) || ((_rect.Y == other.Rect.Y) && (_rect.X <= other.Rect.X)))
			{
				return -1;
			}
			return 1;
		}

		private int _compareToPoint(Point p)
		{
			if (_rect.Contains(p))
			{
				return 0;
			}
			// prefer the item above the point, given 2 items that contain the point
			if ((_rect.Bottom <= p.Y) || ((_rect.Top <= p.Y) && (_rect.Right <= p.X)))
			{
				return -1;
			}
			return 1;
		}
#endregion IComparable
	}
}
