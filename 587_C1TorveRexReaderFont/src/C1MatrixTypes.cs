// Written from their callers (C1Matrix, C1PathGeometry, and 014's PdfMatrix and glyph outlines, which name them through
// an alias): the kind of a matrix, as flags that combine (translation and scaling), and the fill rule of a path. No
// part of this library declares them.
namespace C1.TorveRex.Reader.Font
{
    internal enum C1MatrixTypes : int
    {
        TRANSFORM_IS_IDENTITY = 0,
        TRANSFORM_IS_TRANSLATION = 1,
        TRANSFORM_IS_SCALING = 2,
        TRANSFORM_IS_UNKNOWN = 4,
    }
}

namespace C1.TorveRex.Reader.Font.Shape
{
    internal enum C1FillRule : int
    {
        EvenOdd,
        Nonzero
    }
}
