/*
 * Tracks a rubberband selection as a list of rectangles plus their union. The rectangles are
 * painted straight onto the owner's surface, either as focus rectangles or filled with a brush,
 * and removed by invalidating the union. While dragging, a rectangle may have a negative width or
 * height; it is normalized only when drawn, erased, or read through BoundsNormal.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.ElteRo
{
	/// <summary>
	/// Implements a rubberband selection.
	/// </summary>
	internal class Marquee
	{
		internal ElteRo	_owner;
		internal ArrayList			_rects;
		internal Rectangle			_bounds;
		
		internal Marquee(ElteRo owner)
		{
			_owner = owner;
			_rects = new ArrayList();
			_bounds = new Rectangle(0,0,0,0);
		}

		internal Rectangle Bounds
		{
			get { return _bounds; }
		}
		
		/// <summary>
		/// The guaranteed normalized rect.
		/// </summary>
		internal Rectangle BoundsNormal
		{
			get 
			{
				return NormalizeRect(_bounds);
			}
		}

		internal void SetRect(Rectangle rc)
		{
			_rects.Clear();
			_rects.Add(rc);
			_bounds = rc;
		}

		internal void AddRect(Rectangle rc)
		{
			// The first rectangle replaces the bounds instead of being unioned with the empty
			// starting rectangle at the origin, which would stretch the bounds out to 0,0.
			_bounds = (_rects.Count > 0) ?
				Rectangle.Union(rc, _bounds) :
				rc;
			_rects.Add(rc);
		}

		internal void Reset()
		{
			_rects.Clear();
			_bounds = new Rectangle(0,0,0,0);
		}

		internal void Offset(int dx, int dy)
		{
			for (int i = 0; i < _rects.Count; i++)
			{
				Rectangle rc = (Rectangle)_rects[i];
				rc.Offset(dx, dy);
				_rects[i] = rc;
			}
			_bounds.Offset(dx, dy);
		}
		
		internal void Draw()
		{
			Draw(null);
		}

		internal void Draw(Brush brush)
		{
			using (Graphics g = _owner.CreateGraphics())
			{
				Rectangle rc;
				foreach (Rectangle r in _rects)
				{
					rc = NormalizeRect(r);
					if (brush != null)
					{
						g.FillRectangle(brush, rc);
					}
					else
					{
						rc.Inflate(1,1);
						ControlPaint.DrawFocusRectangle(g, rc);
					}
				}
			}
		}

		internal void Erase()
		{
			Rectangle rc = NormalizeRect(_bounds);
			if (rc.Width > 0 || rc.Height > 0)
			{
				// Grown by one pixel to cover the focus rectangle, which Draw also inflates by
				// one.
				rc.Inflate(1,1);
				_owner.Invalidate(rc);
				_owner.Update();
			}
		}

		private static Rectangle NormalizeRect(Rectangle rc)
		{
			// For example, X=50 with Width=-20 becomes X=30 with Width=20.
			if (rc.Width < 0)
			{
				rc.Width = -rc.Width;
				rc.X -= rc.Width;
			}
			if (rc.Height < 0)
			{
				rc.Height = -rc.Height;
				rc.Y -= rc.Height;
			}
			return rc;
		}
	} //class Marquee
} //namespace C1.Win.ElteRo
