/*
 * Defines a text box shape and twenty-three shaped variants of it. Every public TextBoxShape
 * constructor ends in the container-and-text overload. That overload turns null text into an empty
 * string and fills any negative width or height from the SizeF that ElbeLioDocument.w returns for
 * that text in 10-point Times New Roman. It then sets the Rectangle and assigns the default
 * margins and left-to-right flow. The variants go through the internal container-only constructor
 * and store two points as StartPoint and EndPoint, skipping both the measuring and the defaults.
 * Each variant reports its own ShapeType and AnchorType.Default.
 */
using System.ComponentModel;
using System.Drawing;

namespace C1.ElbeLio.Canvas
{
    public class TextBoxShape : FilledShape
    {
        /// <summary>
        /// Left text margin. It is 4500 after a public constructor and 0 after either internal one;
        /// no setter in this class checks its range, so negative values are kept.
        /// </summary>
        private int marginLeft;
        /// <summary>
        /// Top margin, following the same rules as the left one with 2340 as the public-constructor
        /// value.
        /// </summary>
        private int marginTop;
        private int marginRight;
        private int marginBottom;
        /// <summary>
        /// Text direction. It is LeftToRight after a public constructor and the enum's zero value
        /// otherwise, until TextFlow is set.
        /// </summary>
        private RtfTextFlow textFlow;
        /// <summary>
        /// Null until set through NextTextBox; no code in this class reads it.
        /// </summary>
        private TextBoxShape nextTextBox;

        public TextBoxShape()
            : this(null, null, 0, 0, -1, -1)
        {
        }

        public TextBoxShape(string text)
            : this(null, text, 0, 0, -1, -1)
        {
        }

        public TextBoxShape(string text, int x, int y)
            : this(null, text, x, y, -1, -1)
        {
        }

        public TextBoxShape(string text, int x, int y, int width, int height)
            : this(null, text, x, y, width, height)
        {
        }

        public TextBoxShape(IShapeContainer container, string text, int x, int y, int width, int height)
            : base(container)
        {
            // Null text becomes an empty string, so the size lookup below always receives a
            // string.
            string str = text != null ? text : string.Empty;
            // Only negative values are resolved, since 0 counts as a real size. Width and height
            // are handled independently, so one can be explicit while the other is derived.
            if (width < 0 || height < 0)
            {
                // The size is always taken for 10-point Times New Roman, whatever font the text is
                // later given.
                Font font = new Font("Times New Roman", 10f);
                // SizeF holds floats; each one is widened to double before rounding.
                SizeF sizeF = ElbeLioDocument.w(str, font);
                if (width < 0)
                    width = (int)System.Math.Round((double)sizeF.Width);
                if (height < 0)
                    height = (int)System.Math.Round((double)sizeF.Height);
            }
            // The Rectangle is set only after both sizes are final; x and y are never adjusted.
            base.Rectangle = new System.Drawing.Rectangle(x, y, width, height);
            // These four values match the DefaultValue attributes on the margin properties. The
            // attributes assign nothing themselves, so both must be changed together.
            this.marginLeft = 4500;
            this.marginTop = 2340;
            this.marginRight = 4500;
            this.marginBottom = 2340;
            // Matches the DefaultValue attribute on TextFlow.
            this.textFlow = RtfTextFlow.LeftToRight;
        }

        /// <summary>
        /// Used by the shaped subclasses. Only the container reaches the base, so the margins are
        /// 0, the flow is the enum's zero value and no Rectangle is set here.
        /// </summary>
        internal TextBoxShape(IShapeContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Wraps existing paragraph content. Like the container-only constructor, it assigns no
        /// margins, flow or size.
        /// </summary>
        internal TextBoxShape(IShapeContainer container, C1.ElbeLio.Objects.RtfParagraphContent content)
            : base(container)
        {
            this.Content = content;
        }

        /// <summary>
        /// DefaultValue only informs designers and serializers; the field's starting value depends
        /// on which constructor ran.
        /// </summary>
        [DefaultValue(RtfTextFlow.LeftToRight)]
        public RtfTextFlow TextFlow
        {
            get
            {
                return this.textFlow;
            }
            set
            {
                // Any enum value, including an undefined numeric one, is stored without checks.
                this.textFlow = value;
            }
        }

        /// <summary>
        /// The getter and setter read and write the field directly, with no validation and no
        /// notification to the shape or its container.
        /// </summary>
        [DefaultValue(4500)]
        public int TextMarginLeft
        {
            get
            {
                return this.marginLeft;
            }
            set
            {
                this.marginLeft = value;
            }
        }

        /// <summary>
        /// The 2340 default matches the constructor; a negative value set here is kept.
        /// </summary>
        [DefaultValue(2340)]
        public int TextMarginTop
        {
            get
            {
                return this.marginTop;
            }
            set
            {
                this.marginTop = value;
            }
        }

        /// <summary>
        /// Mirrors TextMarginLeft, with the same 4500 default and no checks.
        /// </summary>
        [DefaultValue(4500)]
        public int TextMarginRight
        {
            get
            {
                return this.marginRight;
            }
            set
            {
                this.marginRight = value;
            }
        }

        /// <summary>
        /// Mirrors TextMarginTop, with the same 2340 default and no checks.
        /// </summary>
        [DefaultValue(2340)]
        public int TextMarginBottom
        {
            get
            {
                return this.marginBottom;
            }
            set
            {
                this.marginBottom = value;
            }
        }

        /// <summary>
        /// Stored exactly as assigned, including null or this same box. The property neither reads
        /// nor changes the other box.
        /// </summary>
        public TextBoxShape NextTextBox
        {
            get
            {
                return this.nextTextBox;
            }
            set
            {
                this.nextTextBox = value;
            }
        }

        /// <summary>
        /// The plain box reports TextBox; each subclass below overrides this with its own value.
        /// </summary>
        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextBox;
            }
        }
        /// <summary>
        /// Default anchoring; every subclass in this file returns this same value.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextSimple. Its constructors take two points rather than text and a size,
    /// so no text is set and nothing is measured.
    /// </summary>
    public class TextSimpleShape : TextBoxShape
    {
        /// <summary>
        /// (0, 0) and (-1, -1) are stored as two points; the negative end is not replaced the way
        /// TextBoxShape's -1 size would be.
        /// </summary>
        public TextSimpleShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextSimpleShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextSimpleShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextSimpleShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextSimple;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextOctagon through the same construction path as TextSimpleShape. It
    /// inherits NextTextBox and the margin properties unchanged.
    /// </summary>
    public class TextOctagonShape : TextBoxShape
    {
        public TextOctagonShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextOctagonShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextOctagonShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextOctagonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextOctagon;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextHexagon.
    /// </summary>
    public class TextHexagonShape : TextBoxShape
    {
        public TextHexagonShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        /// <summary>
        /// pt1 becomes StartPoint and pt2 becomes EndPoint. This class does not reorder them, so
        /// pt2 may lie left of or above pt1.
        /// </summary>
        public TextHexagonShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextHexagonShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextHexagonShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextHexagon;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextCurve.
    /// </summary>
    public class TextCurveShape : TextBoxShape
    {
        public TextCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCurveShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextCurve;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextWave. This value is distinct from those of the numbered TextWave1Shape
    /// to TextWave4Shape classes defined with the curve variants.
    /// </summary>
    public class TextWaveShape : TextBoxShape
    {
        public TextWaveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextWaveShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextWaveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextWaveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextWave;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextRing. TextRingInsideShape and TextRingOutsideShape below report
    /// separate values.
    /// </summary>
    public class TextRingShape : TextBoxShape
    {
        public TextRingShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextRingShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextRingShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextRingShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextRing;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextOnCurve, a different value from TextCurveShape's TextCurve.
    /// </summary>
    public class TextOnCurveShape : TextBoxShape
    {
        public TextOnCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextOnCurveShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextOnCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextOnCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextOnCurve;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextOnRing, separate from TextRingShape's value.
    /// </summary>
    public class TextOnRingShape : TextBoxShape
    {
        public TextOnRingShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextOnRingShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextOnRingShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextOnRingShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextOnRing;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextPlainText. It is still built from points like its siblings, not from a
    /// string as TextBoxShape's public constructors are.
    /// </summary>
    public class TextPlainTextShape : TextBoxShape
    {
        public TextPlainTextShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextPlainTextShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextPlainTextShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextPlainTextShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextPlainText;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextStop.
    /// </summary>
    public class TextStopShape : TextBoxShape
    {
        public TextStopShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextStopShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextStopShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextStopShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextStop;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextTriangle.
    /// </summary>
    public class TextTriangleShape : TextBoxShape
    {
        public TextTriangleShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextTriangleShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextTriangleShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextTriangleShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextTriangle;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextTriangleInverted, the paired value to TextTriangleShape's.
    /// </summary>
    public class TextTriangleInvertedShape : TextBoxShape
    {
        public TextTriangleInvertedShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextTriangleInvertedShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextTriangleInvertedShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextTriangleInvertedShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextTriangleInverted;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextChevron.
    /// </summary>
    public class TextChevronShape : TextBoxShape
    {
        public TextChevronShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextChevronShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextChevronShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextChevronShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextChevron;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextChevronInverted, the paired value to TextChevronShape's.
    /// </summary>
    public class TextChevronInvertedShape : TextBoxShape
    {
        public TextChevronInvertedShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextChevronInvertedShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextChevronInvertedShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextChevronInvertedShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextChevronInverted;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextRingInside.
    /// </summary>
    public class TextRingInsideShape : TextBoxShape
    {
        public TextRingInsideShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextRingInsideShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextRingInsideShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextRingInsideShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextRingInside;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextRingOutside.
    /// </summary>
    public class TextRingOutsideShape : TextBoxShape
    {
        public TextRingOutsideShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextRingOutsideShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextRingOutsideShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextRingOutsideShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextRingOutside;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextArchUpCurve.
    /// </summary>
    public class TextArchUpCurveShape : TextBoxShape
    {
        public TextArchUpCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchUpCurveShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextArchUpCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchUpCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextArchUpCurve;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextArchDownCurve.
    /// </summary>
    public class TextArchDownCurveShape : TextBoxShape
    {
        public TextArchDownCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchDownCurveShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextArchDownCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchDownCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextArchDownCurve;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextCircleCurve.
    /// </summary>
    public class TextCircleCurveShape : TextBoxShape
    {
        public TextCircleCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCircleCurveShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextCircleCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextCircleCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextCircleCurve;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextButtonCurve. The matching TextButtonPour value is reported by
    /// TextBoxGenericShape, not by a class in this file.
    /// </summary>
    public class TextButtonCurveShape : TextBoxShape
    {
        public TextButtonCurveShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextButtonCurveShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextButtonCurveShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextButtonCurveShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextButtonCurve;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextArchUpPour.
    /// </summary>
    public class TextArchUpPourShape : TextBoxShape
    {
        public TextArchUpPourShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchUpPourShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextArchUpPourShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchUpPourShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextArchUpPour;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextArchDownPour.
    /// </summary>
    public class TextArchDownPourShape : TextBoxShape
    {
        public TextArchDownPourShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextArchDownPourShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextArchDownPourShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        public TextArchDownPourShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextArchDownPour;
            }
        }

        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }

    /// <summary>
    /// Reports ShapeType.TextCirclePour.
    /// </summary>
    public class TextCirclePourShape : TextBoxShape
    {
        public TextCirclePourShape()
            : this(null, 0, 0, -1, -1)
        {
        }

        public TextCirclePourShape(System.Drawing.Point pt1, System.Drawing.Point pt2)
            : this(null, pt1.X, pt1.Y, pt2.X, pt2.Y)
        {
        }

        public TextCirclePourShape(int x1, int y1, int x2, int y2)
            : this(null, x1, y1, x2, y2)
        {
        }

        /// <summary>
        /// The container is only handed to the base; this class keeps no reference of its own to
        /// it.
        /// </summary>
        public TextCirclePourShape(IShapeContainer container, int x1, int y1, int x2, int y2)
            : base(container)
        {
            StartPoint = new System.Drawing.Point(x1, y1);
            EndPoint = new System.Drawing.Point(x2, y2);
        }

        internal override ShapeType ShapeType
        {
            get
            {
                return ShapeType.TextCirclePour;
            }
        }

        /// <summary>
        /// Like every other class in this file, anchoring stays at AnchorType.Default.
        /// </summary>
        internal override AnchorType AnchorType
        {
            get
            {
                return AnchorType.Default;
            }
        }
    }
}
