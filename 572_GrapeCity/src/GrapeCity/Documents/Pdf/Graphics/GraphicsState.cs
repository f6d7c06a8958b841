using System;
using System.Collections.Generic;
using System.Drawing;
using System.Numerics;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using static GrapeCity.Documents.Pdf.Graphics.ColorSpaces.ColorSpace;
using GrapeCity.Documents.Pdf.Text;

namespace GrapeCity.Documents.Pdf.Graphics
{
    // ISO 32000-1, 8.4 Graphics state, page 116
    // see also CONTENT STREAMS AND RESOURCES, https://www.adobe.com/content/dam/acom/en/devnet/pdf/adobe_supplement_iso32000.pdf
    internal class GraphicsState
    {
        //hack: mapping of PDF LineCapStyle values to the Pen values, transformed to our namespace:
        public static readonly Dictionary<LineCapStyle, PenLineCap> PdfCapStyleToDrawingCapStyle =
            new Dictionary<LineCapStyle, PenLineCap>
            {
                {LineCapStyle.Butt, PenLineCap.Flat},
                {LineCapStyle.Round, PenLineCap.Round},
                {LineCapStyle.ProjectingSquare, PenLineCap.Square}
            };

        //hack: mapping of PDF LineJoinStyle values to the Pen values, transformed to our namespace:
        public static readonly Dictionary<LineJoinStyle, PenLineJoin> PdfJoinStyleToDrawingJoinStyle =
            new Dictionary<LineJoinStyle, PenLineJoin>
            {
                {LineJoinStyle.Bevel, PenLineJoin.Bevel},
                {LineJoinStyle.Miter, PenLineJoin.Miter},
                {LineJoinStyle.Round, PenLineJoin.Round}
            };

        #region defaults

        // the transform matrix that initially converts drawing coordinates to the device space
        public static readonly Matrix3x2 c_DefMatrix = Matrix3x2.Identity;

        // default line width
        public const float c_DefLineWidth = 1;

        // default line cap style
        public const LineCapStyle c_DefLineCapStyle = LineCapStyle.Butt;

        // default line join style
        public const LineJoinStyle c_DefLineJoinStyle = LineJoinStyle.Miter;

        // default miter limit
        public const float c_DefMiterLimit = 10f;

        // default line dash pattern
        public const float[] c_DefLineDashPattern = null;

        // default value of the offset into the dash pattern
        public const float c_DefLineDashPhase = 0;

        // default stroking color
        public static readonly ColorBase c_DefStrokeColor = ColorSpaces.DeviceGray.Color.Black;

        // default nonstroking color
        public static readonly ColorBase c_DefNonstrokeColor = ColorSpaces.DeviceGray.Color.Black;

        // default blend mode to be used in the transparent imaging model
        public const PdfBlendMode c_DefBlendMode = PdfBlendMode.Normal;

        // default stroking alpha
        public const float c_DefStrokeAlpha = 1f;

        // default nonstroking alpha
        public const float c_DefNonstrokeAlpha = 1f;

        // default text rendering mode
        public const TextRenderingMode c_DefTextRenderingMode = TextRenderingMode.Fill;

        // default rendering intent (determines how to map colors using a color table)
        public const RenderingIntent c_DefRenderingIntent = RenderingIntent.RelativeColorimetric;

        // default flatness tolerance
        public const float c_DefFlatnessTolerance = 0;

        // default smoothness tolerance
        public const float c_DefSmoothnessTolerance = 1f;

        // default setting for applying overprint when the nonstroking color is utilized
        public const bool c_DefApplyOverprint = false;

        // default setting for applying overprint for nonstroking operations
        public const bool c_DefApplyNonStrokeOverprint = false;

        // default setting controlling the default overprint behavior when Overprint is true
        public const int c_DefOverprintMode = 0;

        // default black-generation function
        public static readonly GraphicsStateParams.Function c_DefBlackGenerationFunction =
            GraphicsStateParams.Function.Default;

        // default undercolor-removal function
        public static readonly GraphicsStateParams.Function c_DefUndercolorRemovalFunction =
            GraphicsStateParams.Function.Default;

        // default transfer function
        public static readonly GraphicsStateParams.FunctionArray c_DefTransferFunction =
            GraphicsStateParams.FunctionArray.Default;

        // default setting of the automatic stroke adjustment parameter
        public const bool c_DefAutomaticStrokeAdjustment = false;

        // default font name
        public const string c_DefFontName = null;

        // default font size (a negative value means the font hasn't been specified)
        public const float c_DefFontSize = -1;

        // default value of the character spacing
        public const float c_DefTextCharacterSpacing = 0;

        // default value of the word spacing
        public const float c_DefTextWordSpacing = 0;

        // default value of the horizontal scaling factor
        public const float c_DefTextHorizontalScaling = 100;

        // default value of the leading
        public const float c_DefTextLeading = 0;

        // default value of the text rise
        public const float c_DefTextRise = 0;

        // default value of the text knockout parameter
        public const bool c_DefTextKnockout = true;

        // default text space transformation matrix
        public static readonly Matrix3x2 c_DefTextMatrix = Matrix3x2.Identity;

        // default text line transformation matrix
        public static readonly Matrix3x2 c_DefTextLineMatrix = Matrix3x2.Identity;

        // default soft mask
        public static readonly SoftMaskBase c_DefSoftMask = SoftMaskBase.None;

        #endregion

        #region PDF parameters

        /// <summary>
        /// Starts at identity and changes only through assignment, AssignFrom or ResetToDefault;
        /// GetTextRenderingMatrix applies it last, after the text matrix.
        /// </summary>
        public Matrix3x2 Matrix = c_DefMatrix;
        public float LineWidth = c_DefLineWidth;
        /// <summary>
        /// Has no initializer, so a new instance starts at the enum's zero value until
        /// ResetToDefault assigns c_DefLineCapStyle; the same holds for LineJoinStyle,
        /// LineDashPattern, LineDashPhase and BlendMode.
        /// </summary>
        public LineCapStyle LineCapStyle;
        public LineJoinStyle LineJoinStyle;
        public float MiterLimit = c_DefMiterLimit;
        /// <summary>
        /// Null or empty means a solid line in CreateGlyphStrokePen.
        /// </summary>
        public float[] LineDashPattern;
        public float LineDashPhase;

        // blend mode:
        public PdfBlendMode BlendMode;

        // alpha constants:
        public float StrokeAlpha = c_DefStrokeAlpha;
        /// <summary>
        /// Expected in 0..1: TryGetNonstrokeColor turns it into a byte, and values outside that
        /// range do not fit.
        /// </summary>
        public float NonstrokeAlpha = c_DefNonstrokeAlpha;

        // color spaces - formally "current color space" in stroking and nonstroking operations:
        public ColorBase StrokeColor = c_DefStrokeColor;
        public ColorBase NonstrokeColor = c_DefNonstrokeColor;

        public RenderingIntent RenderingIntent = c_DefRenderingIntent;
        public float FlatnessTolerance = c_DefFlatnessTolerance;
        public float SmoothnessTolerance = c_DefSmoothnessTolerance;

        //True if painting operations other than text, shading and images shall be subject to automatic stroke adjustment
        public bool AutomaticStrokeAdjustment = c_DefAutomaticStrokeAdjustment;


        //Overprint:
        public bool ApplyOverprint = c_DefApplyOverprint;
        public bool ApplyNonStrokeOverprint = c_DefApplyNonStrokeOverprint;
        public int OverprintMode = c_DefOverprintMode;

        public GraphicsStateParams.Function BlackGenerationFunction = c_DefBlackGenerationFunction;
        public GraphicsStateParams.Function UndercolorRemovalFunction = c_DefUndercolorRemovalFunction;
        public GraphicsStateParams.FunctionArray TransferFunction = c_DefTransferFunction;
        public SoftMaskBase SoftMask = c_DefSoftMask;

        // text state params:
        public Font Font = null;
        public string FontName = c_DefFontName;
        /// <summary>
        /// Stays negative until a font size is set; CreateGlyphStrokePen divides by it, so a
        /// negative size gives a negative width ratio and zero gives an infinite or NaN one before
        /// Math.Min.
        /// </summary>
        public float FontSize = c_DefFontSize;
        public float TextCharacterSpacing = c_DefTextCharacterSpacing;
        public float TextWordSpacing = c_DefTextWordSpacing;
        /// <summary>
        /// A percentage, so 100 means no horizontal scaling; GetTextRenderingMatrix divides it by
        /// c_DefTextHorizontalScaling to get a factor.
        /// </summary>
        public float TextHorizontalScaling = c_DefTextHorizontalScaling;
        public float TextLeading = c_DefTextLeading;
        public TextRenderingMode TextRenderingMode = c_DefTextRenderingMode;
        public float TextRise = c_DefTextRise;
        public bool TextKnockout = c_DefTextKnockout;
        public Matrix3x2 TextMatrix = c_DefTextMatrix;
        public Matrix3x2 TextLineMatrix = c_DefTextLineMatrix;

        #endregion

        /// <summary>
        /// Builds font size, horizontal scaling and rise as a row-vector matrix, then maps it
        /// through the text matrix and finally the current transform. Example: FontSize 12, scaling
        /// 50 and rise 3 give M11 = 6, M22 = 12 and M32 = 3 before the two multiplications.
        /// </summary>
        public Matrix3x2 GetTextRenderingMatrix()
        {
            var matrix = Matrix3x2.Identity;
            // Divides by the constant 100 and not by a variable, so a scaling of 0 flattens glyphs
            // horizontally without a division by zero.
            matrix.M11 = FontSize*TextHorizontalScaling/c_DefTextHorizontalScaling;
            matrix.M22 = FontSize;
            // M32 is the Y translation in System.Numerics row-vector matrices, so the rise moves
            // text vertically in text space.
            matrix.M32 = TextRise;

            // The order matters: text-space scaling comes first, then TextMatrix, then Matrix.
            // Swapping the operands would scale the page translation by the font size.
            matrix = Matrix3x2.Multiply(matrix, TextMatrix);
            matrix = Matrix3x2.Multiply(matrix, Matrix);

            return matrix;
        }

        /// <summary>
        /// Makes a pen for outlining glyphs in glyph space, where the font size is already taken
        /// out, so line width and dash lengths are divided by font-related values.
        /// </summary>
        public Pen CreateGlyphStrokePen(Color c)
        {
            var qpen = new Pen(c);
            // Throws KeyNotFoundException when LineCapStyle is not one of the three mapped values,
            // such as an out-of-range integer cast from the LC entry; the join lookup below works
            // the same way.
            qpen.LineCap = PdfCapStyleToDrawingCapStyle[LineCapStyle];
            qpen.LineJoin = PdfJoinStyleToDrawingJoinStyle[LineJoinStyle];
            qpen.MiterLimit = MiterLimit;
            qpen.DashOffset = LineDashPhase;

            // The null-conditional check returns false for both null and empty patterns, and both
            // fall through to a solid line.
            if (LineDashPattern?.Length > 0)
            {
                var m = new float[LineDashPattern.Length];
                // The divisor is never less than 1, so a zero or thin line width cannot blow up
                // dash lengths. Example: a pattern [3, 1] with LineWidth 0.5 stays [3, 1], and
                // with LineWidth 2 it becomes [1.5, 0.5].
                var lw = Math.Max(1, LineWidth);
                for (int i = 0; i < m.Length; ++i)
                    m[i] = LineDashPattern[i] / lw;
                qpen.DashPattern = m;
            }
            else
                qpen.DashStyle = DashStyle.Solid;

            // Quarter of the line width per unit of font size, capped at 0.04. Example: LineWidth
            // 1 and FontSize 12 give about 0.0208; LineWidth 4 and FontSize 12 give 0.0833, which
            // is capped to 0.04.
            qpen.Width = Math.Min(0.04f, LineWidth / FontSize * 0.25f);

            return qpen;
        }

        #region color conversion

        /// <summary>
        /// Rounds alpha to a byte by adding 0.5 before truncating: 1 becomes 255, and 0.5 becomes
        /// 128. Alpha above about 1.0 or below 0 falls outside 0..255 before the cast.
        /// </summary>
        public bool TryGetNonstrokeColor(out Color c)
        {
            return NonstrokeColor.TryDecodeColor(
                (byte) (NonstrokeAlpha*255 + 0.5f),
                out c);
        }

        public bool TryGetStrokeColor(out Color c)
        {
            return StrokeColor.TryDecodeColor(
                (byte) (StrokeAlpha*255 + 0.5f),
                out c);
        }

        #endregion

        /// <summary>
        /// Copies every PDF parameter field. A new field has to be added here and in
        /// ResetToDefault, or save and restore will drop it. LineDashPattern is an array, so the
        /// reference is shared with the source.
        /// </summary>
        public virtual void AssignFrom(GraphicsState source)
        {
            Matrix = source.Matrix;
            LineWidth = source.LineWidth;
            LineCapStyle = source.LineCapStyle;
            LineJoinStyle = source.LineJoinStyle;
            MiterLimit = source.MiterLimit;
            LineDashPattern = source.LineDashPattern;
            LineDashPhase = source.LineDashPhase;
            BlendMode = source.BlendMode;
            StrokeAlpha = source.StrokeAlpha;
            NonstrokeAlpha = source.NonstrokeAlpha;
            StrokeColor = source.StrokeColor;
            NonstrokeColor = source.NonstrokeColor;
            RenderingIntent = source.RenderingIntent;
            FlatnessTolerance = source.FlatnessTolerance;
            SmoothnessTolerance = source.SmoothnessTolerance;
            AutomaticStrokeAdjustment = source.AutomaticStrokeAdjustment;
            TextKnockout = source.TextKnockout;
            ApplyOverprint = source.ApplyOverprint;
            ApplyNonStrokeOverprint = source.ApplyNonStrokeOverprint;
            OverprintMode = source.OverprintMode;
            BlackGenerationFunction = source.BlackGenerationFunction;
            UndercolorRemovalFunction = source.UndercolorRemovalFunction;
            TransferFunction = source.TransferFunction;
            SoftMask = source.SoftMask;
            Font = source.Font;
            FontName = source.FontName;
            FontSize = source.FontSize;
            TextCharacterSpacing = source.TextCharacterSpacing;
            TextWordSpacing = source.TextWordSpacing;
            TextHorizontalScaling = source.TextHorizontalScaling;
            TextLeading = source.TextLeading;
            TextRenderingMode = source.TextRenderingMode;
            TextRise = source.TextRise;
            TextMatrix = source.TextMatrix;
            TextLineMatrix = source.TextLineMatrix;
        }

        // Returns a copy of this object
        public virtual GraphicsState Clone()
        {
            // A shallow copy: the dash array, colours, font and functions are shared with the
            // original, so change them by replacing the reference, not by editing in place.
            return (GraphicsState) MemberwiseClone();
        }

        /// <summary>
        /// Sets every field to its declared default, including the ones with no initializer, so a
        /// new instance matches the defaults only after this call.
        /// </summary>
        public virtual void ResetToDefault()
        {
            Matrix = c_DefMatrix;
            LineWidth = c_DefLineWidth;
            LineCapStyle = c_DefLineCapStyle;
            LineJoinStyle = c_DefLineJoinStyle;
            MiterLimit = c_DefMiterLimit;
            LineDashPattern = c_DefLineDashPattern;
            LineDashPhase = c_DefLineDashPhase;
            BlendMode = c_DefBlendMode;
            StrokeAlpha = c_DefStrokeAlpha;
            NonstrokeAlpha = c_DefNonstrokeAlpha;
            StrokeColor = c_DefStrokeColor;
            NonstrokeColor = c_DefNonstrokeColor;
            RenderingIntent = c_DefRenderingIntent;
            FlatnessTolerance = c_DefFlatnessTolerance;
            SmoothnessTolerance = c_DefSmoothnessTolerance;
            AutomaticStrokeAdjustment = c_DefAutomaticStrokeAdjustment;
            TextKnockout = c_DefTextKnockout;
            ApplyOverprint = c_DefApplyOverprint;
            ApplyNonStrokeOverprint = c_DefApplyNonStrokeOverprint;
            OverprintMode = c_DefOverprintMode;
            BlackGenerationFunction = c_DefBlackGenerationFunction;
            UndercolorRemovalFunction = c_DefUndercolorRemovalFunction;
            TransferFunction = c_DefTransferFunction;
            SoftMask = c_DefSoftMask;
            // No c_Def constant exists for Font, so null is written here directly to match the
            // field's initializer.
            Font = null;
            FontName = c_DefFontName;
            FontSize = c_DefFontSize;
            TextCharacterSpacing = c_DefTextCharacterSpacing;
            TextWordSpacing = c_DefTextWordSpacing;
            TextHorizontalScaling = c_DefTextHorizontalScaling;
            TextLeading = c_DefTextLeading;
            TextRenderingMode = c_DefTextRenderingMode;
            TextRise = c_DefTextRise;
            TextMatrix = c_DefTextMatrix;
            TextLineMatrix = c_DefTextLineMatrix;
        }
    }
}
