namespace C1.ZenraFen
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Represents the font formatting power.
    /// </summary>
    public sealed class XLFontFormatting
    {
        /// <summary>
        /// The Nam buffer.
        /// </summary>
        private byte[] _nameBuffer;

        /// <summary>
        /// Initializes a new instance of the <see cref="XLFontFormatting"/> class.
        /// </summary>
        public XLFontFormatting()
            : base()
        {
            // A height of -1 marks the font height as unset.
            FontHeight = -1;
            FontWeight = (int)XLFontWeight.Normal;
            // The marks start with escapement, underline, bold, italic and strikeout all set.
            Marks = cfOptionMarks.EscpmntMdfyd | cfOptionMarks.UnderlnMdfyd | cfOptionMarks.BoldMdfyd | cfOptionMarks.ItalicMdfyd | cfOptionMarks.StrkMdfyd;
        }

        /// <summary>
        /// Gets or sets the name of the font.
        /// </summary>
        internal string FontName { get; set; }

        /// <summary>
        /// Gets or sets the height of the font in twips.
        /// </summary>
        public int FontHeight { get; set; }

        /// <summary>
        /// Gets or sets the escapement flag (superscript, subscript, or normal).
        /// </summary>
        public XLFontScript Escapement { get; set; }

        /// <summary>
        /// Gets or sets the underline type.
        /// </summary>
        public XLUnderlineStyle Underline { get; set; }

        /// <summary>
        /// Gets or sets the escapement style.
        /// </summary>
        internal XLFontScript EscapementModified { get; set; }

        /// <summary>
        /// Gets or sets the underline style.
        /// </summary>
        internal XLUnderlineStyle UnderlineModified { get; set; }

        /// <summary>
        /// Gets or sets the font weight (boldness).
        /// </summary>
        public int FontWeight { get; set; }

        /// <summary>
        /// Gets or sets the font weight modified flag.
        /// </summary>
        internal int FontWeightModified { get; set; }

        /// <summary>
        /// Gets or sets the color of the font.
        /// </summary>
        public Color FontColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to set the biff font as bold.
        /// </summary>
        public bool Bold
        {
            get
            {
                return this.FontWeight >= (int)XLFontWeight.Bold;
            }

            set
            {
                this.FontWeight = value ? (int)XLFontWeight.Bold : (int)XLFontWeight.Normal;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is an italic font.
        /// </summary>
        public bool Italic
        {
            get
            {
                return (this.Options & cfFontOptions.Posture) != 0;
            }

            set
            {
                this.Options = value ? (this.Options | cfFontOptions.Posture) : (this.Options & ~cfFontOptions.Posture);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is a strikeout font.
        /// </summary>
        public bool Strikeout
        {
            get
            {
                return (this.Options & cfFontOptions.Cancellation) != 0;
            }

            set
            {
                this.Options = value ? (this.Options | cfFontOptions.Cancellation) : (this.Options & ~cfFontOptions.Cancellation);
            }
        }

        /// <summary>
        /// Gets the font name buffer.
        /// </summary>
        private byte[] NameBuffer
        {
            get
            {
                // A null buffer gives a fresh zero-filled buffer of 64 bytes, the fixed size the
                // record needs, without storing it.
                if (this._nameBuffer == null)
                {
                    return new byte[2 * 32];
                }
                else if (this._nameBuffer.Length != (2 * 32))
                {
                    // A buffer of any other length is copied into 64 bytes, cut off or padded with
                    // zeros, so Save always writes exactly 64 bytes.
                    byte[] bNameBuffer = this._nameBuffer;
                    this._nameBuffer = new byte[2 * 32];
                    Array.Copy(bNameBuffer, 0, this._nameBuffer, 0, Math.Min(2 * 32, bNameBuffer.Length));
                }

                return this._nameBuffer;
            }

            set
            {
                this._nameBuffer = value;
            }
        }

        /// <summary>
        /// Gets the font options.
        /// </summary>
        private cfFontOptions Options { get; set; }

        /// <summary>
        /// Gets the option mark for stream.
        /// </summary>
        private cfOptionMarks Marks { get; set; }

        /// <summary>
        /// Loads its data from a BIFF stream.
        /// </summary>
        /// <param name="br">A BiffReader instance.</param>
        internal void Load(BiffReader br)
        {
            NameBuffer = br.ReadBytes(2 * 32);
            FontHeight = br.ReadInt32();
            Options = (cfFontOptions)(byte)br.ReadInt32();
            FontWeight = br.ReadUInt16();
            int escp = br.ReadUInt16();
            // Escapement values above 9 are read as 0; a value from ReadUInt16 is never negative.
            Escapement = ((XLFontScript)(byte)((escp < 0 || escp > 9) ? 0 : (byte)escp));
            int uls = br.ReadInt32();
            Underline = ((XLUnderlineStyle)(byte)((uls < 0 || uls > 9) ? 0 : (byte)uls));
            int clrIndex = br.ReadInt32();
            br.ReadInt32();
            Marks = (cfOptionMarks)(byte)br.ReadInt32();
            // A negative color index is read as transparent white, which Save writes back as -1.
            FontColor = clrIndex >= 0 ? XLStyle.ColorFromIndex(clrIndex) : Color.FromArgb(0, 255, 255, 255);
            EscapementModified = (XLFontScript)(byte)br.ReadUInt32();
            UnderlineModified = (XLUnderlineStyle)(byte)br.ReadInt32();
            FontWeightModified = br.ReadInt32();
            br.ReadInt32();
            br.ReadInt32();
            br.ReadInt32();
            br.ReadUInt16();
        }

        /// <summary>
        /// Writes its data into a BIFF stream.
        /// </summary>
        /// <param name="bw">A BiffWriter instance.</param>
        internal void Save(BiffWriter bw)
        {
            bw.Write(NameBuffer);
            bw.Write(FontHeight);
            bw.Write((int)(byte)Options);
            bw.Write(unchecked((ushort)FontWeight));
            // An escapement of None is written as 0xFF; the two branches have different types, so the
            // written width depends on how BiffWriter resolves the overload.
            bw.Write((Escapement == XLFontScript.None) ? (ushort)0xFF : (byte)Escapement);
            bw.Write((Underline == XLUnderlineStyle.None) ? 0xFF : (byte)Underline);
            // A transparent color is written as -1, matching the negative index that Load turns
            // back into transparent.
            int clr = XLStyle.IsTransparent(FontColor) ? -1 : XLStyle.IndexFromColor(FontColor);
            bw.Write(clr);
            bw.Write(0);
            bw.Write((int)Marks);
            bw.Write((int)(byte)EscapementModified);
            bw.Write((int)(byte)UnderlineModified);
            bw.Write(FontWeightModified);
            bw.Write(1);
            bw.Write(0);
            bw.Write(0);
            bw.Write((ushort)1);
        }
    }

    /// <summary>
    /// Describes the border formatting power.
    /// </summary>
    public sealed class XLBorderFormatting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XLBorderFormatting"/> class.
        /// </summary>
        public XLBorderFormatting()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating the style of the left border.
        /// </summary>
        public XLLineStyleEnum LeftBorder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the style of the right border.
        /// </summary>
        public XLLineStyleEnum RightBorder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the style of the top border.
        /// </summary>
        public XLLineStyleEnum TopBorder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the style of the bottom border.
        /// </summary>
        public XLLineStyleEnum BottomBorder { get; set; }

        /// <summary>
        /// Gets or sets the left border color.
        /// </summary>
        public Color LeftColor { get; set; }

        /// <summary>
        /// Gets or sets the right border color.
        /// </summary>
        public Color RightColor { get; set; }

        /// <summary>
        /// Gets or sets the top border color.
        /// </summary>
        public Color TopColor { get; set; }

        /// <summary>
        /// Gets or sets the bottom border color.
        /// </summary>
        public Color BottomColor { get; set; }

        /// <summary>
        /// Gets or sets the diagonal style.
        /// </summary>
        public XLDiagonalFlags Diagonal { get; set; }

        /// <summary>
        /// Gets or sets the diagonal border line style.
        /// </summary>
        public XLLineStyleEnum DiagonalStyle { get; set; }

        /// <summary>
        /// Gets or sets the diagonal border color.
        /// </summary>
        public Color DiagonalColor { get; set; }

        /// <summary>
        /// Loads its data from a BIFF stream.
        /// </summary>
        /// <param name="br">A BiffReader instance.</param>
        internal void Load(BiffReader br)
        {
            uint borderStyle = br.ReadUInt32();
            uint borderStyle2 = br.ReadUInt32();
            // Word one: left, right, top and bottom styles in 4-bit fields from bit 0, left color
            // at bits 16-22, right color at bits 23-29.
            LeftBorder = (XLLineStyleEnum)(byte)(borderStyle & 0xF);
            RightBorder = (XLLineStyleEnum)(byte)((borderStyle & 0xF0) >> 4);
            TopBorder = (XLLineStyleEnum)(byte)((borderStyle & 0xF00) >> 8);
            BottomBorder = (XLLineStyleEnum)(byte)((borderStyle & 0xF000) >> 12);
            // Left color comes from bits 16-22, e.g. 0x000A0000 gives index 10.
            int leftColor = (int)(borderStyle & 0x7F0000) >> 16;
            int rightColor = (int)(borderStyle & 0x3F800000) >> 23;
            // Word two: top color bits 0-6, bottom color bits 7-13, diagonal color bits 14-20,
            // diagonal style bits 21-24.
            int topColor = (int)(borderStyle2 & 0x7F);
            int bottomColor = (int)(borderStyle2 & 0x3F80) >> 7;
            // Color index 0 is read as transparent white, which Save writes back as 0.
            LeftColor = leftColor > 0 ? XLStyle.ColorFromIndex(leftColor) : Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
            RightColor = rightColor > 0 ? XLStyle.ColorFromIndex(rightColor) : Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
            TopColor = topColor > 0 ? XLStyle.ColorFromIndex(topColor) : Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
            BottomColor = bottomColor > 0 ? XLStyle.ColorFromIndex(bottomColor) : Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
            DiagonalStyle = (XLLineStyleEnum)(byte)((borderStyle2 & 0x1E00000) >> 21);
            int diagonalColor = (int)(borderStyle2 & 0x1FC000) >> 14;
            DiagonalColor = diagonalColor > 0 ? XLStyle.ColorFromIndex(diagonalColor) : Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
        }

        /// <summary>
        /// Writes its data into a BIFF stream.
        /// </summary>
        /// <param name="bw">A BiffWriter instance.</param>
        internal void Save(BiffWriter bw)
        {
            // Transparent colors are written as index 0, the value Load reads back as transparent.
            int leftClr = XLStyle.IsTransparent(LeftColor) ? 0 : XLStyle.IndexFromColor(LeftColor);
            int rightClr = XLStyle.IsTransparent(RightColor) ? 0 : XLStyle.IndexFromColor(RightColor);
            int topClr = XLStyle.IsTransparent(TopColor) ? 0 : XLStyle.IndexFromColor(TopColor);
            int bottomClr = XLStyle.IsTransparent(BottomColor) ? 0 : XLStyle.IndexFromColor(BottomColor);
            int diagonalClr = XLStyle.IsTransparent(DiagonalColor) ? 0 : XLStyle.IndexFromColor(DiagonalColor);
            uint borderStyle = (byte)LeftBorder;
            borderStyle |= (uint)(byte)RightBorder << 4;
            borderStyle |= (uint)(byte)TopBorder << 8;
            borderStyle |= (uint)(byte)BottomBorder << 12;
            // The color indices are not masked to seven bits, so a larger index would spill into
            // the next field.
            borderStyle |= (uint)(leftClr) << 16;
            borderStyle |= (uint)(rightClr) << 23;
            uint border2 = (uint)topClr;
            border2 |= (uint)(bottomClr) << 7;
            border2 |= (uint)(diagonalClr) << 14;
            border2 |= (uint)(byte)DiagonalStyle << 21;
            bw.Write(borderStyle);
            bw.Write(border2);
        }
    }

    /// <summary>
    /// Describes the pattern formatting power.
    /// </summary>
    public sealed class XLPatternFormatting
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XLPatternFormatting"/> class.
        /// </summary>
        public XLPatternFormatting()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating the pattern of fill.
        /// </summary>
        public XLPatternEnum Pattern { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating the back ground color.
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the color of the pattern.
        /// </summary>
        public Color ForeColor { get; set; }

        /// <summary>
        /// Loads its data from a BIFF stream.
        /// </summary>
        /// <param name="br">A BiffReader instance.</param>
        internal void Load(BiffReader br)
        {
            ushort pMode = br.ReadUInt16();
            ushort clrCell = br.ReadUInt16();
            // The pattern is held in the top 6 bits of the first word.
            Pattern = (XLPatternEnum)(short)((pMode & 0xFC00) >> 10);
            // Back color is in bits 7-13 and fore color in bits 0-6, e.g. 0x0401 gives back 8 and
            // fore 1.
            int bClrIndex = (clrCell & 0x3F80) >> 7;
            int fClrIndex = clrCell & 0x7F;
            // Index 0 means transparent white for both colors.
            BackColor = bClrIndex > 0 ? XLStyle.ColorFromIndex(bClrIndex) : Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
            ForeColor = fClrIndex > 0 ? XLStyle.ColorFromIndex(fClrIndex) : Color.FromArgb(0, 0xFF, 0xFF, 0xFF);
        }

        /// <summary>
        /// Writes its data into a BIFF stream.
        /// </summary>
        /// <param name="bw">A BiffWriter instance.</param>
        internal void Save(BiffWriter bw)
        {
            int bClr = XLStyle.IsTransparent(BackColor) ? 0 : XLStyle.IndexFromColor(BackColor);
            int fClr = XLStyle.IsTransparent(ForeColor) ? 0 : XLStyle.IndexFromColor(ForeColor);
            // Only the pattern is written in the first word; its lower 10 bits are always 0.
            ushort pMode = (ushort)((short)Pattern << 10);
            ushort clrCell = (ushort)fClr;
            clrCell |= (ushort)(bClr << 7);
            bw.Write(pMode);
            bw.Write(clrCell);
        }
    }

    /// <summary>
    /// Represents a ranges collection for conditional formatting.
    /// </summary>
    public class XLConditionalFormattingRangeCollection : System.Collections.ObjectModel.Collection<XLRange>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XLConditionalFormattingRangeCollection"/> class.
        /// </summary>
        /// <param name="cf">The XLConditionalFormatting instance.</param>
        internal XLConditionalFormattingRangeCollection(XLConditionalFormatting cf)
        {
            this.ConditionalFormatting = cf;
        }

        /// <summary>
        /// Gets the XLConditionalFormatting instance.
        /// </summary>
        public XLConditionalFormatting ConditionalFormatting { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether it is in tough recalculation mode.
        /// </summary>
        public bool ToughRecalc { get; set; }

        /// <inheritdoc/>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var item in this)
            {
                // Ranges are separated by single spaces, the same form that XLRange.Create splits.
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }

                sb.Append(item);
            }

            return sb.ToString();
        }
    }
}
