// Written from its callers (no part holds it): the base of the font file's records (sfnt header, table records,
// cmap records and subtables, the OpenType tables), each of which reads itself from a FontDataReader.
internal abstract class BinaryRecord
{
    public abstract void Read(FontDataReader reader);
}

// Written from its callers: the platform ID of a cmap encoding record (OpenType 'cmap').
internal enum CmapPlatform : ushort
{
    Unicode = 0,
    Macintosh = 1,
    Iso = 2,
    Microsoft = 3
}

// Written from its callers (PointSegment, QuadraticSegment, CurveSegment, SegmentList, GlyphContour): the base of a
// glyph contour's segments, each of which maps its points through a matrix.
internal abstract class ge
{
    public abstract void ApplyTransform(PdfMatrix matrix);
}
