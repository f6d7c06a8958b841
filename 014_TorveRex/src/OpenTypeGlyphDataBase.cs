/*
 * Base for glyph records in the glyph table. CreateGlyph reads the contour count and picks the
 * subclass, after which the caller runs Read at the same position to read the bounding box and the
 * subclass data. The subclass builds Contours only when they are first requested, and
 * GetTransformedOutline keeps the last outline it built.
 */
using C1FillRule = C1.TorveRex.Reader.Font.Shape.C1FillRule;
using C1.Win.Interop;
using System.Collections.Generic;

internal abstract class OpenTypeGlyphDataBase : BinaryRecord
{
    protected abstract void LoadContours();

    private short _numberOfContours;
    private Rect _bounds;
    /// <summary>
    /// Filled by the subclass in LoadContours; null until Contours is first read.
    /// </summary>
    protected List<OpenTypePointData[]> contours;
    private GlyphOutline _gp;
    private double _gpDesignUnit;
    private double _gpFontSize;
    private C1FillRule _gpFillRule;

    protected short ContourCount
    {
        get { return _numberOfContours; }
        private set { _numberOfContours = value; }
    }

    protected Rect Bounds
    {
        get { return _bounds; }
        private set { _bounds = value; }
    }

    internal List<OpenTypePointData[]> Contours
    {
        get
        {
            if (contours == null) LoadContours();

            return contours;
        }
    }

    public GlyphOutline GetTransformedOutline(double designunit, double fontSize, C1FillRule fontdata)
    {
        // The cached outline is reused only while all three arguments equal the ones it was built
        // with; any change rebuilds it from Contours.
        if (_gp == null || _gpDesignUnit != designunit || _gpFontSize != fontSize || _gpFillRule != fontdata)
        {
            _gp = GlyphGeometry.CreateOutline(Contours, designunit, fontSize, fontdata);
            _gpDesignUnit = designunit;
            _gpFontSize = fontSize;
            _gpFillRule = fontdata;
        }

        return _gp;
    }

    public static OpenTypeGlyphDataBase CreateGlyph(FontDataReader reader, OpenTypeGlyphTable glyphData)
    {
        short numberOfContours = reader.ReadInt16();
        OpenTypeGlyphDataBase temp = null;

        // A glyph with no contours yields no object; the two count bytes have already been
        // consumed.
        if (numberOfContours == 0)
        {
            return null;
        }

        // A positive count means a simple glyph with that many contours; a negative count marks a
        // composite glyph.
        if (numberOfContours > 0)
        {
            temp = new OpenTypeSimpleGlyphData();
        }
        else
        {
            // Data which consists of shapes that are defined by 
            // components that are based upon other glyph shapes.
            temp = new OpenTypeComponentGlyphData(glyphData);
        }

        if (temp != null)
        {
            temp.ContourCount = numberOfContours;
        }

        return temp;
    }

    public override void Read(FontDataReader reader)
    {
        // Reads the four signed bounds that follow the contour count.
        short xmin = reader.ReadInt16();
        short ymin = reader.ReadInt16();
        short xmax = reader.ReadInt16();
        short ymax = reader.ReadInt16();
        Bounds = new Rect(new Point(xmin, ymin), new Point(xmax, ymax));
    }
}
