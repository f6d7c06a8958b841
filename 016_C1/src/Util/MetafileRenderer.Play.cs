// The playback half of MetafileRenderer, which no part holds: written from its callers (PlayMetafile calls WS with the
// reference context; the record handlers read objectTable, deviceHandle, SourceMetafile, DeviceResolution). It prepares
// the metafile, plays it on a graphics of the reference device and hands each record to EnumerateRecord.
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.Util
{
	internal abstract partial class MetafileRenderer
	{
		void WS(Metafile metafile, MetafileFactory factory)
		{
			objectTable = new Hashtable();
			clipStack = null;
			ReferenceContext = factory;
			DeviceResolution = factory.Dpi;
			SourceMetafile = PrepareMetafile(metafile, factory);
			// the text and transform records act on the reference device itself
			deviceHandle = factory.DeviceContext;
			try
			{
				using (Graphics g = Graphics.FromHdc(deviceHandle))
					g.EnumerateMetafile(SourceMetafile, PointF.Empty, enumerateProc);
			}
			finally
			{
				deviceHandle = System.IntPtr.Zero;
			}
		}

		/// <summary>Whether a closed figure is an axis-aligned rectangle (four or five corner points, the fifth
		/// closing it), and its bounds (FieldPainter draws such a figure as a rectangle).</summary>
		protected static bool GetBoundsForLine(PointF[] pts, out RectangleF bounds)
		{
			bounds = RectangleF.Empty;
			if (pts == null || pts.Length < 4 || pts.Length > 5 || (pts.Length == 5 && pts[4] != pts[0]))
				return false;
			for (int i = 0; i < 4; i++)
			{
				PointF a = pts[i], b = pts[(i + 1) % 4];
				if (a.X != b.X && a.Y != b.Y)
					return false;
			}
			float left = System.Math.Min(System.Math.Min(pts[0].X, pts[1].X), System.Math.Min(pts[2].X, pts[3].X));
			float top = System.Math.Min(System.Math.Min(pts[0].Y, pts[1].Y), System.Math.Min(pts[2].Y, pts[3].Y));
			float right = System.Math.Max(System.Math.Max(pts[0].X, pts[1].X), System.Math.Max(pts[2].X, pts[3].X));
			float bottom = System.Math.Max(System.Math.Max(pts[0].Y, pts[1].Y), System.Math.Max(pts[2].Y, pts[3].Y));
			bounds = RectangleF.FromLTRB(left, top, right, bottom);
			return true;
		}
	}
}
