/*
 * Holds two helpers: a plain collection filled with the axes of an AxesCollection, and an overlay
 * that draws polylines over a Windows Forms control in inverted colors and later erases them. The
 * overlay takes a snapshot of the control when it is built. Polylines gathered with AddPolyline or
 * AddPolylineF are drawn by the first ToggleRubberBand call and wiped by the next, which repaints
 * that area from the snapshot. New polylines are accepted only while nothing is drawn, and the
 * list is emptied once it has been drawn.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Security.Permissions;

namespace C1.Win.DorviRo
{
    /// <summary>
    /// This class is used for avoid seraliaztion axes label, because axes label can be large enough.
    /// </summary>
    class AxesCollectionForSerialization : CollectionBase
    {
        public AxesCollectionForSerialization()
        {
        }

        /// <summary>
        /// Copies each axis reference from the given collection into InnerList in enumeration
        /// order; the source collection is not kept.
        /// </summary>
        public AxesCollectionForSerialization(AxesCollection axesCollection)
        {
            foreach (Axis axis in axesCollection)
            {
                this.InnerList.Add(axis);
            }
        }

        /// <summary>
        /// Read-only access that casts the stored item back to Axis; an index outside the list
        /// throws.
        /// </summary>
        public Axis this[int i]
        {
            get { return (Axis)InnerList[i]; }
        }
    }

    class RubberBandOverlay : IDisposable
    {
        /// <summary>
        /// GDI raster mode where each drawn pixel becomes NOT(pen XOR screen), so lines show in
        /// colors taken from what lies beneath them.
        /// </summary>
        private const int R2_NOTXORPEN = 10;
        private const int GM_ADVANCED = 2;

        private Control _control;
        private Graphics _gr;
        private Bitmap _ctlImage;
        /// <summary>
        /// Empty while no rubber band is on screen; otherwise the control area that was drawn over
        /// and must be restored.
        /// </summary>
        private Rectangle _boundingRectangle = Rectangle.Empty;
        /// <summary>
        /// Polylines waiting to be drawn; null until the first one is added and reset to null by
        /// ClearPolylines.
        /// </summary>
        private List<Point[]> _path;


        #region WinAPI methods

        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int SetROP2(IntPtr hDC, int fnDrawMode);

        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool MoveToEx(IntPtr hDC, int X, int Y, IntPtr pt);

        [DllImport("gdi32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool LineTo(IntPtr hDC, int X, int Y);

        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject([In] IntPtr hdc, [In] IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        public static extern int SetGraphicsMode(IntPtr hdc, int iMode);

        #endregion

        ~RubberBandOverlay()
        {
            Dispose();
        }

        public RubberBandOverlay(Control control)
        {
            _control = control;
            _gr = _control.CreateGraphics();
            _gr.SmoothingMode = SmoothingMode.AntiAlias;

            // The snapshot is the only source used to restore the control later, so anything
            // painted on the control after this point is not brought back by a restore.
            _ctlImage = new Bitmap(control.Width, control.Height, _gr);
            _control.DrawToBitmap(_ctlImage, control.DisplayRectangle);
        }

        public bool IsRubberBandActive()
        {
            return !_boundingRectangle.IsEmpty;
        }

        #region IDisposable implement

        public void Dispose()
        {
            // Each resource is detached from its field before it is disposed, so a second call
            // finds null and does nothing.
            if (_gr != null)
            {
                Graphics graphics = _gr;
                _gr = null;
                graphics.Dispose();
            }

            if (_ctlImage != null)
            {
                Bitmap bitmap = _ctlImage;
                _ctlImage = null;
                bitmap.Dispose();
            }

            this.ClearPolylines();
        }

        #endregion

        public void ClearPolylines()
        {
            if (_path != null)
            {
                List<Point[]> array = _path;
                _path = null;
                array.Clear();
            }
        }

        private Point[] convPoints(PointF[] points)
        {
            Point[] ptr = new Point[points.Length];

            for (int i = 0; i < ptr.Length; i++)
            {
                ptr[i] = Point.Round(points[i]);
            }
            return ptr;
        }

        /// <summary>
        /// Adds the Point[] to figure's path
        /// </summary>
        public void AddPolyline(Point[] points)
        {
            // While a rubber band is shown the points are dropped, because the drawn area and the
            // restore rectangle are already fixed.
            if (_boundingRectangle.IsEmpty)
            {
                if (this._path == null)
                {
                    this._path = new List<Point[]>();
                }
                this._path.Add(points);
            }
        }

        /// <summary>
        /// Adds the PointF[] to figure's path
        /// </summary>
        public void AddPolylineF(PointF[] points)
        {
            if (_boundingRectangle.IsEmpty)
            {
                AddPolyline(convPoints(points));
            }
        }

        /// <summary>
        /// Works as a switch on _boundingRectangle: when it is empty this draws the gathered
        /// polylines, and when it is set this restores that area from the snapshot and marks the
        /// band as gone.
        /// </summary>
        public void ToggleRubberBand()
        {
            if (_boundingRectangle.IsEmpty)
            {
                if (_path == null || _path.Count == 0)
                {
                    return;
                }

                int xmin = int.MaxValue;
                int xmax = int.MinValue;
                int ymin = int.MaxValue;
                int ymax = int.MinValue;
                Rectangle rectangle = Rectangle.Empty;

                foreach (Point[] points in _path)
                {
                    for (int i = 0; i < points.Length; i++)
                    {
                        if (points[i].X < xmin)
                        {
                            xmin = points[i].X;
                        }
                        if (points[i].X > xmax)
                        {
                            xmax = points[i].X;
                        }
                        if (points[i].Y < ymin)
                        {
                            ymin = points[i].Y;
                        }
                        if (points[i].Y > ymax)
                        {
                            ymax = points[i].Y;
                        }
                    }
                }

                // All four limits still at their start values means every gathered array was
                // empty, so there is nothing to draw.
                if (xmin == int.MaxValue && xmax == int.MinValue && ymin == int.MaxValue && ymax == int.MinValue)
                {
                    return;
                }

                // A single distinct point gives no line, so nothing is drawn and the band stays
                // off.
                if (xmin == xmax && ymin == ymax)
                {
                    return;
                }

                // Grows the box by one pixel at the left and top. For example, X from 10 to 20
                // gives X = 9 and Width = 12, so Right is 21.
                _boundingRectangle = new Rectangle(xmin - 1, ymin - 1, xmax - xmin + 2, ymax - ymin + 2);

                using (Bitmap bitmap = new Bitmap(_boundingRectangle.Width, _boundingRectangle.Height, _gr))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {

                        // Fills the small bitmap with the matching part of the snapshot, so the
                        // XOR lines are worked out against the control's clean pixels.
                        graphics.DrawImage(_ctlImage,
                             new Rectangle(Point.Empty, _boundingRectangle.Size),
                             _boundingRectangle,
                             GraphicsUnit.Pixel);

                        // The offset moves control coordinates into bitmap coordinates; a point at
                        // (9, 5) with the box at (9, 5) lands at (0, 0).
                        DrawPolylinesXor(graphics, bitmap, _path, new Point(-_boundingRectangle.X, -_boundingRectangle.Y));

                    }
                    _gr.DrawImage(bitmap, _boundingRectangle, new Rectangle(Point.Empty, _boundingRectangle.Size), GraphicsUnit.Pixel);
                }

                // The polylines are dropped once drawn, so the next band starts from an empty
                // list.
                this.ClearPolylines();
            }
            else
            {
                // Copies the same rectangle from the snapshot back onto the control, which erases
                // the lines.
                _gr.DrawImage(_ctlImage, _boundingRectangle, _boundingRectangle, GraphicsUnit.Pixel);
                _boundingRectangle = Rectangle.Empty;
            }

        }


        public static void DrawPolylinesXor(Graphics gr, Bitmap bitmap, List<Point[]> poits, Point offset)
        {

            // The screen DC is only needed to make a compatible memory DC, so it is released
            // straight away and GDI+ can use gr again.
            IntPtr hdc = gr.GetHdc();
            IntPtr dcHandle = RubberBandOverlay.CreateCompatibleDC(hdc);


            gr.ReleaseHdc(hdc);

            // GetHbitmap makes a separate GDI copy of the bitmap. The lines are drawn into that
            // copy, which is then read back below.
            IntPtr imgHandle = bitmap.GetHbitmap();
            IntPtr oldBitmap = RubberBandOverlay.SelectObject(dcHandle, imgHandle);

            int oldRop = RubberBandOverlay.SetROP2(dcHandle, R2_NOTXORPEN);

            RubberBandOverlay.SetGraphicsMode(dcHandle, GM_ADVANCED);

            foreach (Point[] points in poits)
            {
                Point point = points[0];
                point.Offset(offset);
                RubberBandOverlay.MoveToEx(dcHandle, point.X, point.Y, IntPtr.Zero);

                for (int i = 1; i < points.Length; i++)
                {
                    point = points[i];
                    point.Offset(offset);
                    RubberBandOverlay.LineTo(dcHandle, point.X, point.Y);
                }
            }

            // The old raster mode and bitmap are put back into the memory DC before the HBITMAP is
            // read and deleted.
            RubberBandOverlay.SetROP2(dcHandle, oldRop);
            RubberBandOverlay.SelectObject(dcHandle, oldBitmap);
            Bitmap bmp_res = Bitmap.FromHbitmap(imgHandle);
            // Replaces what gr shows with the GDI copy that holds the lines. The temporary bitmap,
            // HBITMAP and memory DC are then released.
            gr.Clear(Color.Transparent);
            gr.DrawImage(bmp_res, 0, 0);
            bmp_res.Dispose();
            DeleteObject(imgHandle);
            DeleteDC(dcHandle);
        }
    }
}
