/*
 * Builds rounded-rectangle GraphicsPaths for filling, and computes a path's outline by calling
 * flat GDI+ functions directly. OutlinePath copies a managed path's points, types and fill mode
 * into unmanaged memory and creates a native path from them. It outlines that path in place, reads
 * the result back into a new managed GraphicsPath and deletes the native handle. A non-zero GDI+
 * status throws, and OutlinePath turns any exception into a null result.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace Util.VisualEffects
{
    internal class RoundedRectPainter
    {
        /// <summary>
        /// Traces the corners clockwise from top-left, joining each quarter arc to the next edge.
        /// The radius is first clamped to half the width and half the height. Example: a 100 by 40
        /// rectangle with radius 30 clamps to 20, giving diameter 40. The bottom edge and lower
        /// arcs sit one unit above rc.Bottom. A radius of zero or less yields a plain rectangle.
        /// </summary>
        public static GraphicsPath CreateRoundedPath(RectangleF rc, float fRadiu)
        {
            GraphicsPath pPath = new GraphicsPath();
            if (fRadiu > 0)
            {
                float fMaxHalfWidth = rc.Width * 0.5f;
                float fMaxHalfHeight = rc.Height * 0.5f;
                fRadiu = Math.Min(fRadiu, fMaxHalfWidth);
                fRadiu = Math.Min(fRadiu, fMaxHalfHeight);

                float fDiameter = fRadiu * 2;

                pPath.AddArc(rc.Left, rc.Top, fDiameter, fDiameter, 180, 90);
                pPath.AddLine(rc.Left + fRadiu, rc.Top, rc.Right - fRadiu, rc.Top);

                pPath.AddArc(rc.Right - fDiameter, rc.Top, fDiameter, fDiameter, 270, 90);
                pPath.AddLine(rc.Right, rc.Top + fRadiu, rc.Right, rc.Bottom - fRadiu - 1);

                pPath.AddArc(rc.Right - fDiameter, rc.Bottom - fDiameter - 1, fDiameter, fDiameter, 0, 90);
                pPath.AddLine(rc.Right - fRadiu, rc.Bottom - 1, rc.Left + fRadiu, rc.Bottom - 1);

                pPath.AddArc(rc.Left, rc.Bottom - fDiameter - 1, fDiameter, fDiameter, 90, 90);
                pPath.AddLine(rc.Left, rc.Bottom - fRadiu - 1, rc.Left, rc.Top + fRadiu);
            }
            else
            {
                pPath.AddRectangle(rc);
            }
            return pPath;
        }
        /// <summary>
        /// Does nothing when br is null; the temporary path is disposed after the fill.
        /// </summary>
        public static void FillRoundedRect(Graphics g, Brush br, RectangleF rc, float fRadiu)
        {
            if (br != null)
            {
                using (GraphicsPath pPath = CreateRoundedPath(rc, fRadiu))
                {
                    g.FillPath(br, pPath);
                }
            }
        }
    }

    internal partial class GdiPlusPathInterop
    {
        /// <summary>
        /// Two floats in sequential layout mirror the native GDI+ point, so Marshal.SizeOf gives
        /// the per-point stride for packing and reading point buffers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal class NativePointF // maps to a C based structure Gdiplus.PointF
        {
            internal float X;
            internal float Y;

            internal NativePointF()
            {
            }

            internal NativePointF(PointF p)
            {
                this.X = p.X;
                this.Y = p.Y;
            }

            internal NativePointF(Point p)
            {
                this.X = p.X;
                this.Y = p.Y;
            }

            internal PointF ToPointF()
            {
                return new PointF(this.X, Y);
            }
        }


        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        private static extern int GdipGetPointCount(IntPtr path, out int count);

        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        private static extern int GdipGetPathPoints(IntPtr path, IntPtr points, int count);

        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        private static extern int GdipGetPathTypes(IntPtr path, byte[] types, int count);

        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        private static extern int GdipGetPathFillMode(IntPtr path, out int fillMode);

        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        private static extern int GdipCreatePath2(IntPtr points, IntPtr types, int count, int fillMode, out IntPtr path);

        /// <summary>
        /// Replaces the native path in place with its outline; a null matrix means no transform,
        /// and flatness bounds how far flattened curves may stray.
        /// </summary>
        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        private static extern int GdipWindingModeOutline(IntPtr path, IntPtr matrix, float flatness);

        [DllImport("gdiplus.dll", CharSet = CharSet.Unicode)]
        private static extern int GdipDeletePath(IntPtr path);

        /// <summary>
        /// The native handle is deleted when the outline succeeds and when the outline call fails.
        /// Any exception, from marshalling or a GDI+ status, ends in a null return, so callers must
        /// check for null.
        /// </summary>
        public static GraphicsPath OutlinePath(GraphicsPath path, float flatness)
        {
            try
            {
                IntPtr inPath = CreateNativePath(path);
                int status = GdipWindingModeOutline(inPath, IntPtr.Zero, flatness);
                if (0 != status)
                {
                    GdipDeletePath(inPath);
                    throw new Exception("GdiPlusException");
                }
                GraphicsPath outPath = ReadNativePath(inPath);
                status = GdipDeletePath(inPath);
                if (0 != status)
                {
                    throw new Exception("GdiPlusException");
                }

                return outPath;
            }
            catch
            {
                return null;
            }
        }

        public static GraphicsPath OutlineDefault(GraphicsPath path)
        {
            return OutlinePath(path, 0.25f);
        }

        /// <summary>
        /// Returns a native path handle that the caller owns and must free with GdipDeletePath. The
        /// point count comes from the types array. Both unmanaged buffers are freed right after
        /// GdipCreatePath2, before its status is checked.
        /// </summary>
        private static IntPtr CreateNativePath(GraphicsPath path)
        {
            PointF[] points = path.PathPoints;
            byte[] types = path.PathTypes;
            FillMode fillMode = path.FillMode;

            IntPtr gdipPath = IntPtr.Zero;
            int pointCount = types.Length;

            IntPtr gdipPoints = MarshalPoints(points);
            IntPtr gdipTypes = Marshal.AllocHGlobal(pointCount);
            Marshal.Copy(types, 0, gdipTypes, pointCount);

            int status = GdipCreatePath2(gdipPoints, gdipTypes, pointCount, (int)fillMode, out gdipPath);

            Marshal.FreeHGlobal(gdipPoints);
            Marshal.FreeHGlobal(gdipTypes);

            if (0 != status)
            {
                throw new Exception("GdiPlusException");
            }
            return gdipPath;
        }

        private static GraphicsPath ReadNativePath(IntPtr path)
        {
            int count = 0;
            int status;
            status = GdipGetPointCount(path, out count);
            if (0 != status)
            {
                throw new Exception("GdiPlusException");
            }

            //get the path points
            int sizeInBytes = count * Marshal.SizeOf(typeof(NativePointF));
            // Sized from NativePointF's layout, e.g. 10 points at 8 bytes each take 80 bytes.
            IntPtr buffer = Marshal.AllocHGlobal(sizeInBytes);
            status = GdipGetPathPoints(path, buffer, count);
            if (0 != status)
            {
                Marshal.FreeHGlobal(buffer);
                throw new Exception("GdiPlusException");
            }
            // The points are converted to a managed array before the buffer is freed.
            PointF[] points = ReadPoints(buffer, count);
            Marshal.FreeHGlobal(buffer);

            //get path types
            byte[] types = new byte[count];
            // Types are read straight into a managed array, so no unmanaged buffer is needed.
            status = GdipGetPathTypes(path, types, count);
            if (0 != status)
            {
                throw new Exception("GdiPlusException");
            }

            //get path fill mode
            int fillmode = 0;
            status = GdipGetPathFillMode(path, out fillmode);
            if (0 != status)
            {
                throw new Exception("GdiPlusException");
            }
            // The managed path holds its own copies, so the caller can delete the native handle
            // afterward.
            return new GraphicsPath(points, types, (FillMode)fillmode);
        }

        /// <summary>
        /// Packs points into one unmanaged block that the caller frees with Marshal.FreeHGlobal;
        /// null input throws before any allocation.
        /// </summary>
        private static IntPtr MarshalPoints(PointF[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            NativePointF p = new NativePointF();
            int gdipPointSize = Marshal.SizeOf(p.GetType());
            int count = points.Length;
            IntPtr gdipPoints = Marshal.AllocHGlobal(count * gdipPointSize);
            for (int i = 0; i < count; i++)
            {
                // Element i goes at offset i times the point size, e.g. 0, 8, 16 for three points;
                // false skips freeing old contents because the block is freshly allocated.
                Marshal.StructureToPtr(new NativePointF(points[i]), (IntPtr)((long)gdipPoints + i * gdipPointSize), false);
            }
            return gdipPoints;
        }
    }
}
