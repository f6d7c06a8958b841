/*
 * Holds the fill of a conditional formatting rule as a pattern plus back and fore palette colors.
 * These are packed into two 16-bit words when read from or written to a CF record.
 */
using System.Drawing;

namespace C1.ZenraFen
{
    /// <summary>
    /// Represents the pattern formatting of the result of a <see cref="XLConditionalFormattingRule"/>.
    /// </summary>
    public sealed class XLPatternFormatting
    {
        #region Fields (3)
        
        private XLPatternEnum _pattern = XLPatternEnum.None;
        private Color _backColor = new Color(); // 0
        private Color _foreColor = new Color(); // 0
        
        #endregion

        #region Properties (3)

        /// <summary>
        /// Gets or sets the background pattern.
        /// </summary>
        public XLPatternEnum Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }
                
        #endregion

        internal void Load(BiffReader br)
        {
            ushort wShade = br.ReadUInt16();
            ushort wFill = br.ReadUInt16();
            // The pattern sits in the top six bits of the first word. The back color index sits in
            // bits 7–13 of the second word and the fore color index in bits 0–6. For example,
            // wFill 0x0488 gives back index 9 and fore index 8.
            Pattern = (XLPatternEnum)(short)((wShade & 0xFC00) >> 10);
            int icvBack = (int)(wFill & 0x3F80) >> 7;
            int icvFore = (int)wFill & 0x7F;

            // Index 0 means no color and becomes white with alpha 0.
            BackColor = icvBack > 0 ? XLStyle.ColorFromIndex(icvBack) : Color.FromArgb(0, 255, 255, 255);
            ForeColor = icvFore > 0 ? XLStyle.ColorFromIndex(icvFore) : Color.FromArgb(0, 255, 255, 255);
        }

        internal void Save(BiffWriter bw)
        {
            // Colors that IsTransparent reports as transparent are written as index 0, matching
            // how Load treats that index.
            int icvBack = XLStyle.IsTransparent(BackColor) ? (int)0 : XLStyle.IndexFromColor(BackColor);
            int icvFore = XLStyle.IsTransparent(ForeColor) ? (int)0 : XLStyle.IndexFromColor(ForeColor);
            // The pattern value is shifted into the top six bits, and the low bits stay zero.
            ushort wShade = (ushort)((short)Pattern << 10);
            ushort wFill = (ushort)icvFore;
            wFill |= (ushort)(icvBack << 7);

            bw.Write(wShade);
            bw.Write(wFill);
        }
    }
}
