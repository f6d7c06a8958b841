// Written from its callers (C1.Font's parsers and tables, the viewers' CharObject); 587_C1TorveRexReaderFont holds
// FontSourceMember, GlyphObject and OffsetTable in the PDF library's namespace, over its own outline classes.
#if WINDOWS_UWP
using Windows.Foundation;
#else
using System.Windows;
#endif
using C1.Font.Shape;

namespace C1.Font
{
    /// <summary>
    /// A piece of a font source that reads itself from the reader's current position.
    /// </summary>
    internal abstract class FontSourceMember
    {
        public abstract void Parser(FontSourceReader reader);
    }

    /// <summary>
    /// A glyph of a font: its index, its outlines and the size they were made at.
    /// </summary>
    internal class GlyphObject
    {
        public ushort GlyphIndex { get; set; }

        public C1PathGeometry Outlines { get; set; }

        public double FontSize { get; set; }
    }

    /// <summary>
    /// The sfnt offset table; "OTTO" in place of the version marks CFF outlines.
    /// </summary>
    internal class OffsetTable : FontSourceMember
    {
        public ushort MajorVersion { get; set; }
        public ushort MinorVersion { get; set; }
        public ushort NumTables { get; set; }
        public ushort SearchRange { get; set; }
        public ushort EntrySelector { get; set; }
        public ushort RangeShift { get; set; }
        public bool HasCFFData { get; set; }

        public override void Parser(FontSourceReader reader)
        {
            var off = reader.Offset;
            HasCFFData = Util.IntToString(reader.GetULong()) == "OTTO";
            reader.Offset = off;

            MajorVersion = reader.GetUShort();
            MinorVersion = reader.GetUShort();
            NumTables = reader.GetUShort();
            SearchRange = reader.GetUShort();
            EntrySelector = reader.GetUShort();
            RangeShift = reader.GetUShort();
        }
    }

    /// <summary>
    /// A point of a glyph contour in font units; off-curve points are quadratic control points.
    /// </summary>
    internal struct PointRec
    {
        public PointRec(double x, double y, bool onCurve)
        {
            Point = new Point(x, y);
            OnCurve = onCurve;
        }

        public Point Point;
        public bool OnCurve;
    }

    /// <summary>
    /// An affine matrix (M11 M12 / M21 M22 / OffsetX OffsetY) applied to row vectors, as the glyph outlines use it.
    /// </summary>
    internal struct C1Matrix
    {
        public C1Matrix(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
        {
            M11 = m11; M12 = m12; M21 = m21; M22 = m22; OffsetX = offsetX; OffsetY = offsetY;
        }

        public double M11, M12, M21, M22, OffsetX, OffsetY;

        public static C1Matrix Identity
        {
            get { return new C1Matrix(1, 0, 0, 1, 0, 0); }
        }

        /// <summary>
        /// The matrix that applies <paramref name="a"/> first, then <paramref name="b"/>.
        /// </summary>
        public static C1Matrix AppendMatrix(C1Matrix a, C1Matrix b)
        {
            return new C1Matrix(
                a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
                a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
                a.OffsetX * b.M11 + a.OffsetY * b.M21 + b.OffsetX, a.OffsetX * b.M12 + a.OffsetY * b.M22 + b.OffsetY);
        }

        public Point Transform(Point p)
        {
            return new Point(p.X * M11 + p.Y * M21 + OffsetX, p.X * M12 + p.Y * M22 + OffsetY);
        }
    }
}
