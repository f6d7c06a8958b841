using System;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Represents a <see cref="T:C1.Xaml.Word.Objects.RtfObject"/> that contains border.
    /// </summary>
    public abstract class RtfBorderObject : RtfObject
    {
        /// <summary>
        /// Border widths are in points; a zero or negative width means that edge has no border
        /// written.
        /// </summary>
        float topBorderWidth;
        float leftBorderWidth;
        float rightBorderWidth;
        float bottomBorderWidth;
        float insideHBorderWidth;
        float insideVBorderWidth;
        /// <summary>
        /// The space fields are not set by Init or Reset, so they keep their values across a Reset.
        /// </summary>
        float topSpace;
        float leftSpace;
        float rightSpace;
        float bottomSpace;
        Color topBorderColor;
        Color leftBorderColor;
        Color rightBorderColor;
        Color bottomBorderColor;
        Color insideHBorderColor;
        Color insideVBorderColor;
        RtfBorderStyle topBorderStyle;
        RtfBorderStyle leftBorderStyle;
        RtfBorderStyle rightBorderStyle;
        RtfBorderStyle bottomBorderStyle;
        RtfBorderStyle insideHBorderStyle;
        RtfBorderStyle insideVBorderStyle;

        internal RtfBorderObject(RtfObject owner)
          : base(owner)
        {
            this.Init();
        }

        internal RtfBorderObject()
        {
            this.Init();
        }

        /// <summary>
        /// Defaults: zero width, opaque black colour and Undefined style for all six edges.
        /// </summary>
        void Init()
        {
            this.topBorderWidth = 0.0f;
            this.leftBorderWidth = 0.0f;
            this.rightBorderWidth = 0.0f;
            this.bottomBorderWidth = 0.0f;
            this.insideHBorderWidth = 0.0f;
            this.insideVBorderWidth = 0.0f;
            this.topBorderColor = Color.FromArgb(byte.MaxValue, (byte)0, (byte)0, (byte)0);
            this.leftBorderColor = Color.FromArgb(byte.MaxValue, (byte)0, (byte)0, (byte)0);
            this.rightBorderColor = Color.FromArgb(byte.MaxValue, (byte)0, (byte)0, (byte)0);
            this.bottomBorderColor = Color.FromArgb(byte.MaxValue, (byte)0, (byte)0, (byte)0);
            this.insideHBorderColor = Color.FromArgb(byte.MaxValue, (byte)0, (byte)0, (byte)0);
            this.insideVBorderColor = Color.FromArgb(byte.MaxValue, (byte)0, (byte)0, (byte)0);
            this.topBorderStyle = RtfBorderStyle.Undefined;
            this.leftBorderStyle = RtfBorderStyle.Undefined;
            this.rightBorderStyle = RtfBorderStyle.Undefined;
            this.bottomBorderStyle = RtfBorderStyle.Undefined;
            this.insideHBorderStyle = RtfBorderStyle.Undefined;
            this.insideVBorderStyle = RtfBorderStyle.Undefined;
        }

        /// <summary>
        /// Gets or sets the top border width, in points.
        /// </summary>
        public float TopBorderWidth
        {
            get
            {
                return this.topBorderWidth;
            }
            set
            {
                this.topBorderWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the left border width, in points.
        /// </summary>
        public float LeftBorderWidth
        {
            get
            {
                return this.leftBorderWidth;
            }
            set
            {
                this.leftBorderWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the right border width, in points.
        /// </summary>
        public float RightBorderWidth
        {
            get
            {
                return this.rightBorderWidth;
            }
            set
            {
                this.rightBorderWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the bottom border width, in points.
        /// </summary>
        public float BottomBorderWidth
        {
            get
            {
                return this.bottomBorderWidth;
            }
            set
            {
                this.bottomBorderWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal grid width, in points.
        /// </summary>
        public float HorizontalGridWidth
        {
            get
            {
                return this.insideHBorderWidth;
            }
            set
            {
                this.insideHBorderWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical grid width, in points.
        /// </summary>
        public float VerticalGridWidth
        {
            get
            {
                return this.insideVBorderWidth;
            }
            set
            {
                this.insideVBorderWidth = value;
            }
        }

        /// <summary>
        /// Gets or sets the top space.
        /// </summary>
        public float TopSpace
        {
            get
            {
                return this.topSpace;
            }
            set
            {
                this.topSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets the left space.
        /// </summary>
        public float LeftSpace
        {
            get
            {
                return this.leftSpace;
            }
            set
            {
                this.leftSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets the right space.
        /// </summary>
        public float RightSpace
        {
            get
            {
                return this.rightSpace;
            }
            set
            {
                this.rightSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets the bottom space.
        /// </summary>
        public float BottomSpace
        {
            get
            {
                return this.bottomSpace;
            }
            set
            {
                this.bottomSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the top border.
        /// </summary>
        public Color TopBorderColor
        {
            get
            {
                return this.topBorderColor;
            }
            set
            {
                this.topBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the left border.
        /// </summary>
        public Color LeftBorderColor
        {
            get
            {
                return this.leftBorderColor;
            }
            set
            {
                this.leftBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the right border.
        /// </summary>
        public Color RightBorderColor
        {
            get
            {
                return this.rightBorderColor;
            }
            set
            {
                this.rightBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the bottom border.
        /// </summary>
        public Color BottomBorderColor
        {
            get
            {
                return this.bottomBorderColor;
            }
            set
            {
                this.bottomBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the horizontal grid.
        /// </summary>
        public Color HorizontalGridColor
        {
            get
            {
                return this.insideHBorderColor;
            }
            set
            {
                this.insideHBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the vertical grid.
        /// </summary>
        public Color VerticalGridColor
        {
            get
            {
                return this.insideVBorderColor;
            }
            set
            {
                this.insideVBorderColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the top border.
        /// </summary>
        public RtfBorderStyle TopBorderStyle
        {
            get
            {
                return this.topBorderStyle;
            }
            set
            {
                this.topBorderStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the left border.
        /// </summary>
        public RtfBorderStyle LeftBorderStyle
        {
            get
            {
                return this.leftBorderStyle;
            }
            set
            {
                this.leftBorderStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the right border.
        /// </summary>
        public RtfBorderStyle RightBorderStyle
        {
            get
            {
                return this.rightBorderStyle;
            }
            set
            {
                this.rightBorderStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the bottom border.
        /// </summary>
        public RtfBorderStyle BottomBorderStyle
        {
            get
            {
                return this.bottomBorderStyle;
            }
            set
            {
                this.bottomBorderStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the horizontal grid.
        /// </summary>
        public RtfBorderStyle HorizontalGridStyle
        {
            get
            {
                return this.insideHBorderStyle;
            }
            set
            {
                this.insideHBorderStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the style of the vertical grid.
        /// </summary>
        public RtfBorderStyle VerticalGridStyle
        {
            get
            {
                return this.insideVBorderStyle;
            }
            set
            {
                this.insideVBorderStyle = value;
            }
        }

        /// <summary>
        /// Sets the border around the frame, paragraph or table.
        /// </summary>
        /// <param name="style">Style of border.</param>
        /// <param name="clr">Color of border.</param>
        /// <param name="width">Width of border.</param>
        public void SetRectBorder(RtfBorderStyle style, Color clr, float width)
        {
            // Sets only the four outer edges; the inside horizontal and vertical grid lines are
            // left unchanged.
            this.LeftBorderColor = this.TopBorderColor = this.RightBorderColor = this.BottomBorderColor = clr;
            this.LeftBorderStyle = this.TopBorderStyle = this.RightBorderStyle = this.BottomBorderStyle = style;
            this.LeftBorderWidth = this.TopBorderWidth = this.RightBorderWidth = this.BottomBorderWidth = width;
        }

        internal bool ExistBorder
        {
            get
            {
                // Only the width matters here: a style or colour set with zero width does not
                // count as a border. The grid widths count too.
                if ((double)this.TopBorderWidth <= 0.0 && (double)this.LeftBorderWidth <= 0.0 && ((double)this.RightBorderWidth <= 0.0 && (double)this.BottomBorderWidth <= 0.0) && ((double)this.HorizontalGridWidth <= 0.0 && (double)this.VerticalGridWidth <= 0.0))
                    return false;
                return true;
            }
        }

        internal bool DefaultBorder
        {
            get
            {
                // Exact float comparison with zero. The grid edges are not checked, and colour is
                // ignored.
                if (TopBorderWidth == 0 && TopBorderStyle == RtfBorderStyle.Undefined && LeftBorderWidth == 0 && LeftBorderStyle == RtfBorderStyle.Undefined && RightBorderWidth == 0 && RightBorderStyle == RtfBorderStyle.Undefined && BottomBorderWidth == 0 && BottomBorderStyle == RtfBorderStyle.Undefined)
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Consumes border control words until one that is not border-related appears; that word is
        /// pushed back with Repeat so the caller can read it.
        /// </summary>
        internal void Read(RtfReader reader, out float width, out Color clr, out RtfBorderStyle style)
        {
            width = 0f;
            clr = Color.FromArgb(0xff, 0, 0, 0);
            // With no style word present, a border defaults to Single, not Undefined.
            style = RtfBorderStyle.Single;
            while (reader.Read(false, false))
            {
                if (reader.Name == "brdrnone")
                {
                    // brdrnone ends the read at once and gives width -1, so ExistBorder and
                    // WriteBorder treat the edge as absent.
                    width = -1f;
                    clr = Color.FromArgb(0, 0, 0, 0);
                    style = RtfBorderStyle.Undefined;
                    return;
                }
                if (reader.Name == "brdrw")
                {
                    ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NumberAttribure);
                    // The width is stored in twips and divided by 20 to get points, e.g. 30 twips
                    // gives 1.5 pt.
                    width = ((RtfNumberElement)reader.Element).Number / 20.0f;
                }
                else if (reader.Name == "brdrcf")
                {
                    ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NumberAttribure);
                    // Colour indexes in the file are 1-based, while GetColorByIndex is 0-based;
                    // Write adds the 1 back.
                    clr = Document.GetColorByIndex(((RtfNumberElement)reader.Element).Number - 1);
                }
                else
                {
                    // Unknown name words and any non-name element end the read and are handed back
                    // to the caller.
                    if (reader.ElementType == RtfElementType.NameAttribure)
                    {
                        ElbeLioDocument.RtfTest(reader.ElementType == RtfElementType.NameAttribure);
                        var rtfBorderStyle = ElbeLioDocument.GetBorderStyle(reader.Name);
                        if (rtfBorderStyle != RtfBorderStyle.Undefined)
                        {
                            style = rtfBorderStyle;
                            continue;
                        }
                    }
                    reader.Repeat();
                    return;
                }
            }


        }

        internal virtual void ReadBorder(RtfReader reader, string name)
        {
            float width;
            Color clr;
            RtfBorderStyle style;
            Read(reader, out width, out clr, out style);
            // The edge is chosen from the last two characters of the name, e.g. "brdrt" gives
            // "rt". The name must be at least 2 characters long; an unmatched suffix discards what
            // was read.
            switch (name.Substring(name.Length - 2))
            {
                case "rt":
                    this.topBorderColor = clr;
                    this.topBorderWidth = width;
                    this.topBorderStyle = style;
                    break;
                case "rl":
                    this.leftBorderColor = clr;
                    this.leftBorderWidth = width;
                    this.leftBorderStyle = style;
                    break;
                case "rr":
                    this.rightBorderColor = clr;
                    this.rightBorderWidth = width;
                    this.rightBorderStyle = style;
                    break;
                case "rb":
                    this.bottomBorderColor = clr;
                    this.bottomBorderWidth = width;
                    this.bottomBorderStyle = style;
                    break;
                case "rh":
                    this.insideHBorderColor = clr;
                    this.insideHBorderWidth = width;
                    this.insideHBorderStyle = style;
                    break;
                case "rv":
                    this.insideVBorderColor = clr;
                    this.insideVBorderWidth = width;
                    this.insideVBorderStyle = style;
                    break;
            }
        }

        internal void Write(RtfWriter writer, float width, Color clr, RtfBorderStyle style)
        {
            writer.WriteName(ElbeLioDocument.GetBorderStyleText(style));
            writer.WriteNumber("brdrw", width);
            // Black is the default when reading, so no colour index is written for it.
            if (!RtfColor.IsBlack(clr))
                writer.WriteNumber("brdrcf", 1 + Document.GetColorIndex(clr));
        }

        internal virtual void WriteBorder(RtfWriter writer, string name)
        {
            float width = 0;
            Color clr = Color.FromArgb(0xff, 0, 0, 0);
            RtfBorderStyle style = RtfBorderStyle.Single;
            // Uses the same two-character suffix mapping as ReadBorder; an unknown suffix keeps
            // width 0, so nothing is written.
            switch (name.Substring(name.Length - 2))
            {
                case "rt":
                    clr = this.topBorderColor;
                    width = this.topBorderWidth;
                    style = this.topBorderStyle;
                    break;
                case "rl":
                    clr = this.leftBorderColor;
                    width = this.leftBorderWidth;
                    style = this.leftBorderStyle;
                    break;
                case "rr":
                    clr = this.rightBorderColor;
                    width = this.rightBorderWidth;
                    style = this.rightBorderStyle;
                    break;
                case "rb":
                    clr = this.bottomBorderColor;
                    width = this.bottomBorderWidth;
                    style = this.bottomBorderStyle;
                    break;
                case "rh":
                    clr = this.insideHBorderColor;
                    width = this.insideHBorderWidth;
                    style = this.insideHBorderStyle;
                    break;
                case "rv":
                    clr = this.insideVBorderColor;
                    width = this.insideVBorderWidth;
                    style = this.insideVBorderStyle;
                    break;
            }
            // Width is passed in points; the writer is assumed to convert it to the twips that
            // Read divides by 20.
            if (width > 0)
            {
                writer.WriteName(name);
                Write(writer, width, clr, style);
            }
            else if (name.StartsWith("ts"))
                writer.WriteName(name);
        }

        /// <summary>
        /// The order is top, left, bottom, right, then the inside grid lines.
        /// </summary>
        internal virtual void WriteBorders(RtfWriter writer)
        {
            WriteBorder(writer, "brdrt");
            WriteBorder(writer, "brdrl");
            WriteBorder(writer, "brdrb");
            WriteBorder(writer, "brdrr");
            WriteBorder(writer, "brdrh");
            WriteBorder(writer, "brdrv");
        }

        /// <summary>
        /// Border words are read one at a time through ReadBorder by the owning element, so this
        /// has nothing to do.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
            this.WriteBorders(writer);
        }

        internal override void Read(System.Xml.XmlReader reader)
        {
        }

        internal override void Write(System.Xml.XmlWriter writer)
        {
        }

        internal override void Reset()
        {
            base.Reset();
            // Resets widths, colours and styles, but not the spacing values.
            this.Init();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // Registers every border colour, including unused and black ones, so that
            // GetColorIndex in Write finds an index that is already fixed.
            document.GetColorIndex(this.topBorderColor);
            document.GetColorIndex(this.leftBorderColor);
            document.GetColorIndex(this.bottomBorderColor);
            document.GetColorIndex(this.rightBorderColor);
            document.GetColorIndex(this.insideHBorderColor);
            document.GetColorIndex(this.insideVBorderColor);
            base.BeforeWrite(document);
        }

    }
}
