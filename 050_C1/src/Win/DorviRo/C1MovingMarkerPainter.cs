/*
 * Draws temporary marker polylines over a control and later erases them by repainting from a
 * snapshot. The constructor captures the control's image into _bitmap. AddMarkerLines queues
 * polylines while no marker is shown. DrawMarkerLines alternates between two steps: first it
 * paints the queued lines over a piece of the snapshot, shows that on screen, records the area in
 * _rect and drops the queue; the next call copies that area back from the snapshot and empties
 * _rect. A small CollectionBase wrapper holding axes for serialization follows.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	class C1MovingMarkerPainter : IDisposable
    {
        [DllImport("gdi32.dll")] static extern int SetROP2(IntPtr hdc, int fnDrawMode);
        [DllImport("gdi32.dll")] static extern bool MoveToEx(IntPtr hdc, int x, int y, IntPtr lpPoint);
        [DllImport("gdi32.dll")] static extern bool LineTo(IntPtr hdc, int x, int y);
        [DllImport("gdi32.dll", SetLastError = true)] static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("gdi32.dll")] public static extern IntPtr SelectObject([In]IntPtr hdc, [In]IntPtr hgdiobj);
        [DllImport("gdi32.dll")] static extern bool DeleteObject(IntPtr target);
        [DllImport("gdi32.dll")] static extern bool DeleteDC(IntPtr hdc);
        [DllImport("gdi32.dll")] public static extern int SetGraphicsMode(IntPtr hdc, int iMode);


        private Control _ctrl;
		private Graphics _graphics;
		private Bitmap _bitmap;
		/// <summary>
		/// Queued polylines; null when nothing is queued, since ClearMarkerLines drops the list
		/// after each draw.
		/// </summary>
		private List<Point[]> _lineCollections;
		/// <summary>
		/// Screen area covered by the drawn marker; empty means nothing is shown, and
		/// DrawMarkerLines, AddMarkerLines and IsVisible all branch on it.
		/// </summary>
		private Rectangle _rect = Rectangle.Empty;

		public C1MovingMarkerPainter(Control ctrl)
		{
			_ctrl = ctrl;
			_graphics = _ctrl.CreateGraphics();
			_graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// Erasing restores pixels from this construction-time image, not from the live
			// control.
			_bitmap = new Bitmap(ctrl.Width, ctrl.Height, _graphics);
			_ctrl.DrawToBitmap(_bitmap, ctrl.DisplayRectangle);
		}

		~C1MovingMarkerPainter()
		{
			Dispose();
		}

		public bool IsVisible
		{
			get { return !_rect.IsEmpty; }
		}

		public void Dispose()
		{
			if (_graphics != null)
			{
				Graphics tmp = _graphics;
				_graphics = null;
				tmp.Dispose();
			}
			if (_bitmap != null)
			{
				Bitmap tmp = _bitmap;
				_bitmap = null;
				tmp.Dispose();
			}
			ClearMarkerLines();
		}

		public void ClearMarkerLines()
		{
			if (_lineCollections != null)
			{
				List<Point[]> tmp = _lineCollections;
				_lineCollections = null;
				tmp.Clear();
			}
		}

		private Point[] pointsFromPointFs(PointF[] fpnts)
		{
			Point[] pnts = new Point[fpnts.Length];
			for (int j = 0; j < pnts.Length; j++)
			{
				pnts[j] = Point.Round(fpnts[j]);
			}
			return pnts;
		}

		public void AddMarkerLines(Point[] pnts)
		{
			// Lines are accepted only while no marker is shown; calls made while one is visible
			// are dropped.
			if (_rect.IsEmpty)
			{
				if (_lineCollections == null)
				{
					_lineCollections = new List<Point[]>();
				}
				_lineCollections.Add(pnts);
			}
		}
		public void AddMarkerLines(PointF[] fpnts)
		{
			if (_rect.IsEmpty)
			{
				// Each coordinate is rounded to the nearest pixel before queueing.
				AddMarkerLines(pointsFromPointFs(fpnts));
			}
		}

		public void DrawMarkerLines()
		{
			if (_rect.IsEmpty)
			{
				if (_lineCollections == null || _lineCollections.Count == 0)
					return;

				int mxmin = int.MaxValue, mxmax = int.MinValue, mymin = int.MaxValue, mymax = int.MinValue;
				Rectangle rectBound = Rectangle.Empty;

				foreach (Point[] pnts in _lineCollections)
				{
					for (int i = 0; i < pnts.Length; i++)
					{
						if (pnts[i].X < mxmin)
							mxmin = pnts[i].X;
						if (pnts[i].X > mxmax)
							mxmax = pnts[i].X;
						if (pnts[i].Y < mymin)
							mymin = pnts[i].Y;
						if (pnts[i].Y > mymax)
							mymax = pnts[i].Y;
					}
				}
				// Still true when the list holds only empty arrays, so nothing is drawn.
				if (mxmin == int.MaxValue && mxmax == int.MinValue && mymin == int.MaxValue && mymax == int.MinValue)
					return;

				// A single-pixel set draws nothing, leaves _rect empty and keeps the queue.
				if (mxmin == mxmax && mymin == mymax)
					return;

				// Points (10,20) and (30,25) give x 9, y 19, width 22, height 7.
				_rect = new Rectangle(mxmin - 1, mymin - 1, mxmax - mxmin + 2, mymax - mymin + 2);

				using (Bitmap bmp = new Bitmap(_rect.Width, _rect.Height, _graphics))
				{
					using (Graphics memGrph = Graphics.FromImage(bmp))
					{
						// Lines are mixed against the snapshot's pixels, not the current screen.
						memGrph.DrawImage(_bitmap, new Rectangle(Point.Empty, _rect.Size), _rect, GraphicsUnit.Pixel);
						// The negative offset moves control coordinates to the offscreen bitmap's
						// origin, so (10,20) lands at (1,1).
						DrawXorLineCollection(memGrph, bmp, _lineCollections, new Point(-_rect.X, -_rect.Y));
					}
					_graphics.DrawImage(bmp, _rect, new Rectangle(Point.Empty, _rect.Size), GraphicsUnit.Pixel);
				}

                ClearMarkerLines();
            }
			else
			{
				// Erases by copying the same rectangle back from the snapshot.
				_graphics.DrawImage(_bitmap, _rect, _rect, GraphicsUnit.Pixel);
				_rect = Rectangle.Empty;
			}
		}

	    #region Методы перерисовки 

        public static void DrawXorLineCollection(Graphics graphics, Bitmap bmp, List<Point[]> lineCollections, Point offset)
        {
            IntPtr hDC, hBmp;
            // The HDC is needed only to create a compatible DC, so it is released at once.
            IntPtr hGrDC = graphics.GetHdc();
            hDC = CreateCompatibleDC(hGrDC);
            graphics.ReleaseHdc(hGrDC);
            // GDI draws on an HBITMAP copy of bmp; the result is converted back and drawn onto
            // graphics.
            hBmp = bmp.GetHbitmap();
            IntPtr hOldBmp = SelectObject(hDC, hBmp);

            // The previous mix mode is kept and restored once all lines are drawn.
            int oldRop = SetROP2(hDC, 10);

            SetGraphicsMode(hDC, 2);
            foreach (Point[] pnts in lineCollections)
            {
                // Every polyline needs at least one point, since the first is read
                // unconditionally.
                Point pnt = pnts[0];
                pnt.Offset(offset);
                MoveToEx(hDC, pnt.X, pnt.Y, IntPtr.Zero);
                for (int i = 1; i < pnts.Length; i++)
                {
                    pnt = pnts[i];
                    pnt.Offset(offset);
                    LineTo(hDC, pnt.X, pnt.Y);
                }
            }
            SetROP2(hDC, oldRop);
            Bitmap bm = Image.FromHbitmap(hBmp);

            // Clearing first makes the GDI result replace the target's pixels instead of blending
            // with them.
            graphics.Clear(Color.Transparent);
            graphics.DrawImage(bm, 0, 0);

            // The original bitmap is put back into the DC before the HBITMAP and DC are deleted.
            SelectObject(hDC, hOldBmp);
            DeleteObject(hBmp);
            DeleteDC(hDC);
        }

	    #endregion

	}

	#region AxesCollectionForSerialization class
	/// <summary>
	/// Copies the axes of an AxesCollection into a CollectionBase exposing a typed, read-only
	/// indexer.
	/// </summary>
	class AxesCollectionForSerialization : System.Collections.CollectionBase
	{
		public AxesCollectionForSerialization()
		{
		}

		public AxesCollectionForSerialization(AxesCollection axes)
		{
			foreach (Axis axis in axes)
			{
				this.InnerList.Add(axis);
			}
		}

		public Axis this[int index]
		{
			get
			{
				return (Axis)InnerList[index];
			}
		}
	}
	#endregion

}
