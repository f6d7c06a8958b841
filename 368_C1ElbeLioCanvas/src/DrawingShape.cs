// The base classes of the canvas's shapes (DrawingShape, FilledShape, LinedShape), the container interface and the
// enumerations the shapes name. No Windows Forms part declares them: they are written from the shapes of
// 368_C1ElbeLioCanvas and 021_ElbeLio (and the shapes' callers in 021's RtfShape and 302's RtfDrawingCanvas).
// ShapeType holds the shape type numbers of the Office drawing format, which the readers cast from the "spt"
// value of a shape; coordinates are in twips.
using System.Drawing;

namespace C1.ElbeLio.Canvas
{
    /// <summary>
    /// An object that holds drawing shapes (a shape of a document, a canvas).
    /// </summary>
    public interface IShapeContainer
    {
    }

    /// <summary>
    /// The base of the displayed items of a drawing canvas: two corner points in twips, in the order given.
    /// </summary>
    public abstract class DrawingShape
    {
        private IShapeContainer _owner;
        private Point _start;
        private Point _end;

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
        }

        /// <summary>
        /// Gets or sets the first point of the shape.
        /// </summary>
        public Point StartPoint
        {
            get { return _start; }
            set { _start = value; }
        }

        /// <summary>
        /// Gets or sets the second point of the shape.
        /// </summary>
        public Point EndPoint
        {
            get { return _end; }
            set { _end = value; }
        }

        /// <summary>
        /// Gets or sets the bounds of the shape: the rectangle between its two points, whichever lies first.
        /// Setting it puts the start at the top left corner and the end at the bottom right one.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                return Rectangle.FromLTRB(System.Math.Min(_start.X, _end.X), System.Math.Min(_start.Y, _end.Y),
                    System.Math.Max(_start.X, _end.X), System.Math.Max(_start.Y, _end.Y));
            }
            set
            {
                _start = value.Location;
                _end = new Point(value.Right, value.Bottom);
            }
        }

        /// <summary>
        /// The kind of the shape, written as the shape's type number.
        /// </summary>
        internal abstract ShapeType ShapeType { get; }

        /// <summary>
        /// How the shape is anchored.
        /// </summary>
        internal abstract AnchorType AnchorType { get; }
    }

    /// <summary>
    /// The base of the shapes that enclose an area, which may hold text.
    /// </summary>
    public abstract class FilledShape : DrawingShape
    {
        private C1.ElbeLio.Objects.RtfParagraphContent _content;

        internal FilledShape(IShapeContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Gets the text of the shape.
        /// </summary>
        public C1.ElbeLio.Objects.RtfParagraphContent Content
        {
            get { return _content; }
            internal set { _content = value; }
        }
    }

    /// <summary>
    /// The base of the shapes that are lines.
    /// </summary>
    public abstract class LinedShape : DrawingShape
    {
        internal LinedShape(IShapeContainer container)
            : base(container)
        {
        }
    }

    /// <summary>
    /// How a shape is anchored.
    /// </summary>
    internal enum AnchorType : ushort
    {
        Default = 0x0000,
        Picture = 0x0002
    }

    /// <summary>
    /// The shape type numbers of the Office drawing format.
    /// </summary>
    internal enum ShapeType
    {
        Unknown = 0,
        Ellipse = 3,
        Diamond = 4,
        IsocelesTriangle = 5,
        RightTriangle = 6,
        Parallelogram = 7,
        Trapezoid = 8,
        Hexagon = 9,
        Octagon = 10,
        Star = 12,
        Arrow = 13,
        ThickArrow = 14,
        HomePlate = 15,
        Cube = 16,
        Balloon = 17,
        Seal = 18,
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
        Ribbon = 53,
        Ribbon2 = 54,
        Chevron = 55,
        Pentagon = 56,
        NoSmoking = 57,
        Seal8 = 58,
        Seal16 = 59,
        Seal32 = 60,
        Wave = 64,
        FoldedCorner = 65,
        IrregularSeal1 = 71,
        IrregularSeal2 = 72,
        LightningBolt = 73,
        Heart = 74,
        PictureFrame = 75,
        Bevel = 84,
        LeftBracket = 85,
        RightBracket = 86,
        LeftBrace = 87,
        RightBrace = 88,
        Seal24 = 92,
        BlockArc = 95,
        SmileyFace = 96,
        VerticalScroll = 97,
        HorizontalScroll = 98,
        EllipseRibbon = 107,
        EllipseRibbon2 = 108,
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
        TextCanUp = 174,
        TextCanDown = 175,
        Sun = 183,
        Moon = 184,
        BracketPair = 185,
        BracePair = 186,
        Seal4 = 187,
        DoubleWave = 188,
        TextBox = 202
    }

    /// <summary>
    /// How a picture is placed in a cell.
    /// </summary>
    public enum ImageScaling
    {
        None,
        Clip,
        Scale,
        Stretch
    }

    /// <summary>
    /// How a picture's colors are shown.
    /// </summary>
    public enum PictureViewType
    {
        Auto,
        GrayScale,
        BlackAndWhite
    }
}

namespace C1.ElbeLio
{
    /// <summary>
    /// The direction of the text in a text box.
    /// </summary>
    public enum RtfTextFlow
    {
        LeftToRight = 0x00,
        TopToBottom = 0x01,
        BottomToTop = 0x02
    }

    internal partial class ElbeLioDocument
    {
        /// <summary>
        /// Measures a text on one line in points.
        /// </summary>
        internal static SizeF w(string text, Font font)
        {
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.PageUnit = GraphicsUnit.Point;
                return g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
            }
        }
    }
}

namespace C1.ElbeLio.Objects
{
    /// <summary>
    /// The paragraphs of a text box. The document model that fills them (paragraphs, reader, writer) stands in no
    /// Windows Forms part.
    /// </summary>
    public class RtfParagraphContent
    {
    }
}

// the layout classes 368's Shapes.cs imports stand in no Windows Forms part; the namespace is declared for its using
namespace C1.ElbeLio.Layout
{
}
