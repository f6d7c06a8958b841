// The base of the drawing canvas's shapes (DrawingShape), its container interface (IShapeContainer), the shape
// type numbers (ShapeType) and the fill (DrawingFill, FillType). No UWP part declares them (types.tsv); they are
// written from their callers: the shapes of src/Canvas, RtfShape, RtfDrawingCanvas, ElbeLioDocument and the
// DOCX reader and writer. ShapeType holds the shape type numbers of the Office drawing format (the "spt" value
// that the readers cast to it, e.g. "_x0000_t202" for a text box); coordinates are in twips.
using System;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI;
using C1.Xaml.Imaging;
using C1.Xaml.Word.Objects;
#else
using System.Drawing;
using Rect = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Size = System.Drawing.SizeF;
using Colors = System.Drawing.Color;
using C1.Win.Bitmap;
using C1.ElbeLio.Objects;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Canvas
#else
namespace C1.ElbeLio.Canvas
#endif
{
    /// <summary>
    /// An object that holds drawing shapes (a document's shape, a canvas).
    /// </summary>
    public interface IShapeContainer
    {
    }

    /// <summary>
    /// The shape type numbers of the Office drawing format.
    /// </summary>
    internal enum ShapeType
    {
        /// <summary>A free-form shape (its outline given by vertices and segments): the Office drawing format's type 0.</summary>
        None = 0,
        /// <summary>A shape whose type number the reader did not know (the Office format's msosptNil).</summary>
        Unknown = 0x0FFF,
        Rectangle = 1,
        RoundRectangle = 2,
        Ellipse = 3,
        Diamond = 4,
        IsocelesTriangle = 5,
        RightTriangle = 6,
        Parallelogram = 7,
        Trapezoid = 8,
        Hexagon = 9,
        Octagon = 10,
        Plus = 11,
        Star = 12,
        Arrow = 13,
        ThickArrow = 14,
        HomePlate = 15,
        Cube = 16,
        Balloon = 17,
        Seal = 18,
        Arc = 19,
        Line = 20,
        Plaque = 21,
        Can = 22,
        Donut = 23,
        TextSimple = 24,
        TextOctagon = 25,
        TextHexagon = 26,
        TextCurve = 27,
        TextWave = 28,
        TextRing = 29,
        TextOnCurve = 30,
        TextOnRing = 31,
        StraightConnector1 = 32,
        BentConnector2 = 33,
        BentConnector3 = 34,
        BentConnector4 = 35,
        BentConnector5 = 36,
        CurvedConnector2 = 37,
        CurvedConnector3 = 38,
        CurvedConnector4 = 39,
        CurvedConnector5 = 40,
        Callout1 = 41,
        Callout2 = 42,
        Callout3 = 43,
        AccentCallout1 = 44,
        AccentCallout2 = 45,
        AccentCallout3 = 46,
        BorderCallout1 = 47,
        BorderCallout2 = 48,
        BorderCallout3 = 49,
        AccentBorderCallout1 = 50,
        AccentBorderCallout2 = 51,
        AccentBorderCallout3 = 52,
        Ribbon = 53,
        Ribbon2 = 54,
        Chevron = 55,
        Pentagon = 56,
        NoSmoking = 57,
        Seal8 = 58,
        Seal16 = 59,
        Seal32 = 60,
        WedgeRectCallout = 61,
        WedgeRRectCallout = 62,
        WedgeEllipseCallout = 63,
        Wave = 64,
        FoldedCorner = 65,
        LeftArrow = 66,
        DownArrow = 67,
        UpArrow = 68,
        LeftRightArrow = 69,
        UpDownArrow = 70,
        IrregularSeal1 = 71,
        IrregularSeal2 = 72,
        LightningBolt = 73,
        Heart = 74,
        PictureFrame = 75,
        QuadArrow = 76,
        LeftArrowCallout = 77,
        RightArrowCallout = 78,
        UpArrowCallout = 79,
        DownArrowCallout = 80,
        LeftRightArrowCallout = 81,
        UpDownArrowCallout = 82,
        QuadArrowCallout = 83,
        Bevel = 84,
        LeftBracket = 85,
        RightBracket = 86,
        LeftBrace = 87,
        RightBrace = 88,
        LeftUpArrow = 89,
        BentUpArrow = 90,
        BentArrow = 91,
        Seal24 = 92,
        StripedRightArrow = 93,
        NotchedRightArrow = 94,
        BlockArc = 95,
        SmileyFace = 96,
        VerticalScroll = 97,
        HorizontalScroll = 98,
        CircularArrow = 99,
        NotchedCircularArrow = 100,
        UturnArrow = 101,
        CurvedRightArrow = 102,
        CurvedLeftArrow = 103,
        CurvedUpArrow = 104,
        CurvedDownArrow = 105,
        CloudCallout = 106,
        EllipseRibbon = 107,
        EllipseRibbon2 = 108,
        FlowChartProcess = 109,
        FlowChartDecision = 110,
        FlowChartInputOutput = 111,
        FlowChartPredefinedProcess = 112,
        FlowChartInternalStorage = 113,
        FlowChartDocument = 114,
        FlowChartMultidocument = 115,
        FlowChartTerminator = 116,
        FlowChartPreparation = 117,
        FlowChartManualInput = 118,
        FlowChartManualOperation = 119,
        FlowChartConnector = 120,
        FlowChartPunchedCard = 121,
        FlowChartPunchedTape = 122,
        FlowChartSummingJunction = 123,
        FlowChartOr = 124,
        FlowChartCollate = 125,
        FlowChartSort = 126,
        FlowChartExtract = 127,
        FlowChartMerge = 128,
        FlowChartOfflineStorage = 129,
        FlowChartOnlineStorage = 130,
        FlowChartMagneticTape = 131,
        FlowChartMagneticDisk = 132,
        FlowChartMagneticDrum = 133,
        FlowChartDisplay = 134,
        FlowChartDelay = 135,
        TextPlainText = 136,
        TextStop = 137,
        TextTriangle = 138,
        TextTriangleInverted = 139,
        TextChevron = 140,
        TextChevronInverted = 141,
        TextRingInside = 142,
        TextRingOutside = 143,
        TextArchUpCurve = 144,
        TextArchDownCurve = 145,
        TextCircleCurve = 146,
        TextButtonCurve = 147,
        TextArchUpPour = 148,
        TextArchDownPour = 149,
        TextCirclePour = 150,
        TextButtonPour = 151,
        TextCurveUp = 152,
        TextCurveDown = 153,
        TextCascadeUp = 154,
        TextCascadeDown = 155,
        TextWave1 = 156,
        TextWave2 = 157,
        TextWave3 = 158,
        TextWave4 = 159,
        TextInflate = 160,
        TextDeflate = 161,
        TextInflateBottom = 162,
        TextDeflateBottom = 163,
        TextInflateTop = 164,
        TextDeflateTop = 165,
        TextDeflateInflate = 166,
        TextDeflateInflateDeflate = 167,
        TextFadeRight = 168,
        TextFadeLeft = 169,
        TextFadeUp = 170,
        TextFadeDown = 171,
        TextSlantUp = 172,
        TextSlantDown = 173,
        TextCanUp = 174,
        TextCanDown = 175,
        FlowChartAlternateProcess = 176,
        FlowChartOffpageConnector = 177,
        Callout90 = 178,
        AccentCallout90 = 179,
        BorderCallout90 = 180,
        AccentBorderCallout90 = 181,
        LeftRightUpArrow = 182,
        Sun = 183,
        Moon = 184,
        BracketPair = 185,
        BracePair = 186,
        Seal4 = 187,
        DoubleWave = 188,
        ActionButtonBlank = 189,
        ActionButtonHome = 190,
        ActionButtonHelp = 191,
        ActionButtonInformation = 192,
        ActionButtonForwardNext = 193,
        ActionButtonBackPrevious = 194,
        ActionButtonEnd = 195,
        ActionButtonBeginning = 196,
        ActionButtonReturn = 197,
        ActionButtonDocument = 198,
        ActionButtonSound = 199,
        ActionButtonMovie = 200,
        HostControl = 201,
        TextBox = 202,
    }

    /// <summary>
    /// The kinds of fill of the Office drawing format (fillType).
    /// </summary>
    public enum FillType
    {
        Solid = 0,
        Pattern = 1,
        Texture = 2,
        Picture = 3,
        Shade = 4,
        ShadeCenter = 5,
        ShadeShape = 6,
        ShadeScale = 7,
        ShadeTitle = 8,
        Background = 9
    }

    /// <summary>
    /// The base of the shapes of a drawing canvas: two corner points in twips, in the order given, its options,
    /// outline and fill colour.
    /// </summary>
    public abstract class DrawingShape
    {
        IShapeContainer _owner;
        Point _start;
        Point _end;
        internal Color _fillColor;
        internal DrawingFill _fill;
        internal int[,] _verticies;
        internal int[] _segmentInfo;

        internal DrawingShape(IShapeContainer container)
        {
            _owner = container;
        }

        /// <summary>
        /// Gets the container of the shape.
        /// </summary>
        public IShapeContainer Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>
        /// Gets or sets the first corner of the shape.
        /// </summary>
        public Point StartPoint
        {
            get { return _start; }
            set { _start = value; }
        }

        /// <summary>
        /// Gets or sets the second corner of the shape.
        /// </summary>
        public Point EndPoint
        {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// Gets or sets the bounds of the shape in twips: the rectangle between its two points, whichever lies first.
        /// Setting it puts the start at the top left corner and the end at the bottom right one.
        /// </summary>
        public Rect Rectangle
        {
            get { return new Rect(Left, Top, Width, Height); }
            set
            {
                _start = new Point(value.Left, value.Top);
                _end = new Point(value.Right, value.Bottom);
            }
        }

        /// <summary>Gets the left edge in twips.</summary>
        public int Left
        {
            get { return (int)Math.Min(_start.X, _end.X); }
        }

        /// <summary>Gets the top edge in twips.</summary>
        public int Top
        {
            get { return (int)Math.Min(_start.Y, _end.Y); }
        }

        /// <summary>Gets the right edge in twips.</summary>
        public int Right
        {
            get { return (int)Math.Max(_start.X, _end.X); }
        }

        /// <summary>Gets the bottom edge in twips.</summary>
        public int Bottom
        {
            get { return (int)Math.Max(_start.Y, _end.Y); }
        }

        /// <summary>Gets the width in twips.</summary>
        public int Width
        {
            get { return Right - Left; }
        }

        /// <summary>Gets the height in twips.</summary>
        public int Height
        {
            get { return Bottom - Top; }
        }

        /// <summary>Gets or sets the shape's option flags (text fitting and wrapping).</summary>
        internal ShapeFlags Options { get; set; }

        /// <summary>Gets or sets the shape's id in its drawing.</summary>
        internal int Id { get; set; }

        /// <summary>Gets or sets the shape's rotation in degrees.</summary>
        internal float Rotation { get; set; }

        /// <summary>Gets or sets the outline's colour.</summary>
        internal Color LineColor { get; set; } = Color.FromArgb(255, 0, 0, 0);

        /// <summary>Gets or sets the outline's width in twips (0: no outline).</summary>
        internal int LineWidth { get; set; } = 15;

        /// <summary>Gets or sets the outline's compound style (single, double...).</summary>
        internal ShapeLineStyle LineStyle { get; set; }

        /// <summary>Gets or sets the outline's dash pattern.</summary>
        internal ShapeDashedLineStyle DashedLineStyle { get; set; }

        /// <summary>Gets or sets how text wraps around the shape.</summary>
        internal ShapeWrapType Wrap { get; set; }

        /// <summary>Gets or sets whether the shape is before or behind the text.</summary>
        internal ZIndexType ZIndex { get; set; }

        /// <summary>Gets or sets whether the shape is hidden.</summary>
        internal bool IsHidden { get; set; }

        /// <summary>Gets or sets the hyperlink the shape opens.</summary>
        internal string Hyperlink { get; set; }

        /// <summary>Gets or sets a value of the caller's.</summary>
        public object Tag { get; set; }

        /// <summary>Gets or sets the shape's shadow (null: none).</summary>
        internal ShapeEffect Shadow { get; set; }

        /// <summary>Gets whether the shape has a shadow.</summary>
        internal bool IsShadow
        {
            get { return Shadow != null; }
        }

        /// <summary>Gets or sets the shape's 3-D extrusion (null: none).</summary>
        internal ShapeEffect Extrusion { get; set; }

        /// <summary>Gets whether the shape has a 3-D extrusion.</summary>
        internal bool IsExtrusion
        {
            get { return Extrusion != null; }
        }

        // The adjustments and text box settings of the shapes that have them (kept here, as the shapes' files name them).
        internal int _arcSize;
        internal float _adjust;
        internal int _textLeft, _textTop, _textRight, _textBottom;
        internal RtfTextFlow _textFlow;
        internal TextBoxShape _nextTextBox;

        /// <summary>
        /// The kind of the shape, written as its type number.
        /// </summary>
        internal abstract ShapeType ShapeType { get; }

        /// <summary>
        /// How the shape is anchored.
        /// </summary>
        internal abstract AnchorType AnchorType { get; }
    }

    /// <summary>
    /// A shadow or a 3-D extrusion of a shape: its kind, colour and offset in twips.
    /// </summary>
    internal class ShapeEffect
    {
        internal ShapeEffect(DrawingShape owner)
        {
            Owner = owner;
            Color = Color.FromArgb(255, 128, 128, 128);
            OffsetX = OffsetY = 25400 / 635;
        }

        internal DrawingShape Owner { get; private set; }

        internal ShadowType Type { get; set; }

        internal Color Color { get; set; }

        internal int OffsetX { get; set; }

        internal int OffsetY { get; set; }

        /// <summary>Makes a copy of the effect for another shape.</summary>
        internal ShapeEffect Clone(DrawingShape owner)
        {
            var effect = (ShapeEffect)MemberwiseClone();
            effect.Owner = owner;
            return effect;
        }
    }

    /// <summary>
    /// The fill of a shape: a colour with its opacity, or a picture.
    /// </summary>
    public class DrawingFill
    {
        DrawingShape _owner;

        internal DrawingFill(DrawingShape owner)
        {
            _owner = owner;
            FillType = FillType.Solid;
            Color = Color.FromArgb(255, 255, 255, 255);
        }

        /// <summary>Gets the shape that this fill fills.</summary>
        internal DrawingShape Owner { get { return _owner; } }

        /// <summary>Gets or sets the fill colour.</summary>
        public Color Color { get; set; }

        /// <summary>Gets or sets the picture of a picture fill.</summary>
        public C1Bitmap Image { get; set; }

        /// <summary>Gets or sets the kind of fill.</summary>
        public FillType FillType { get; set; }

        /// <summary>Gets or sets the name of the fill's picture (the Office drawing format's fillBlipName).</summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the fill's opacity in the Office drawing format's units, from 0 (transparent) to 65536
        /// (opaque), kept in the colour's alpha.
        /// </summary>
        public int Opacity
        {
            get { return (int)Math.Round(Color.A * 65536.0 / 255); }
            set
            {
                var a = (byte)Math.Round(Math.Max(0, Math.Min(65536, value)) * 255.0 / 65536);
                Color = Color.FromArgb(a, Color.R, Color.G, Color.B);
            }
        }

        /// <summary>
        /// Makes a copy of this fill for another shape.
        /// </summary>
        internal DrawingFill Clone(DrawingShape owner)
        {
            var fill = (DrawingFill)MemberwiseClone();
            fill._owner = owner;
            return fill;
        }
    }
}
