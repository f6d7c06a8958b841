/*
 * Paints a hatched rectangle straight onto a host control and erases the previous one by
 * invalidating and repainting its area. Passing the same rectangle again does nothing, and Clear
 * erases without drawing a new one.
 */
namespace C1.Win.BrateTra {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	
	internal class FocusRectangleDrawer
	{
		Rectangle _sizingRect;
		Control	_host;
		static Brush _brush;

		internal FocusRectangleDrawer(Control host)
		{
			_host = host;
			_sizingRect = Rectangle.Empty;
			
			if (_brush == null)
				_brush = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.White);
		}
		
		internal void Clear()
		{
			DrawRectangle(Rectangle.Empty);
		}

		internal void DrawRectangle(Rectangle rc)
		{
			if (!_sizingRect.Equals(rc))
			{
				
				// invalidate last rectangle:
				if (_sizingRect.Width > 0 && _sizingRect.Height > 0)
				{
					_host.Invalidate(_sizingRect);
					// Repaint now, before the new fill, so that a pending paint cannot later wipe
					// the new rectangle where the two overlap.
					_host.Update();
				}

				// draw new rectangle with the hatch brush:
				if (rc.Width > 0 && rc.Height > 0)
				{
					using (Graphics g = _host.CreateGraphics())
					{
						g.FillRectangle(_brush, rc);
					}
				}

				// save last rectangle:
				_sizingRect = rc;
			}
		}
	}
}
