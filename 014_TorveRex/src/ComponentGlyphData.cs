/// <summary>
/// Holds one component of a composite glyph and turns its scale values and offsets into a
/// PdfMatrix. Matrix builds the matrix on first use, while the stored one is still identity. The
/// translation is each offset multiplied by the larger absolute scale in its row, so scaleX 0.5,
/// scale01 0 and xOffset 100 give x = 50.
/// </summary>
internal class ComponentGlyphData
{
    internal ushort flags;
    internal ushort glyphIndex;

    internal int arg1;
    internal int arg2;

    internal float xOffset;
    internal float yOffset;

    /// <summary>
    /// Scales default to 1, so a component without scale data keeps its size.
    /// </summary>
    internal float scaleX = 1.0f;
    internal float scale01;
    internal float scale10;
    internal float scaleY = 1.0f;

    public PdfMatrix Matrix
    {
        get
        {
            if (_fontMatrix.IsIdentity)
                MakeFontMatrix();
            return _fontMatrix;
        }
    }

    void MakeFontMatrix()
    {
        float mt0 = (float)System.Math.Max(System.Math.Abs(scaleX), System.Math.Abs(scale01));

        if (System.Math.Abs(System.Math.Abs(scaleX) - System.Math.Abs(scale10)) < 0f)
        {
            mt0 *= 2f;
        }

        float mt1 = (float)System.Math.Max(System.Math.Abs(scale10), System.Math.Abs(scaleY));

        if (System.Math.Abs(System.Math.Abs(scale10) - System.Math.Abs(scaleY)) < 0f)
        {
            mt1 *= 2f;
        }

        float x = mt0 * xOffset;

        float y = mt1 * yOffset;

        _fontMatrix = new PdfMatrix(scaleX, scale01, scale10, scaleY, x, y);
    }

    private PdfMatrix _fontMatrix = PdfMatrix.IdentityMatrix;
}
