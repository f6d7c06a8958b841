/*
 * Holds one font entry of a binary record stream and converts between it and a
 * System.Drawing.Font. The reading constructor takes the raw fields from a BiffReader and builds a
 * Font from them. If that construction throws, it falls back to other styles or to Arial. The
 * second constructor wraps an existing Font and color. WriteTo rebuilds the raw fields from the
 * wrapped Font before writing, so the Font, not the stored fields, decides what is written.
 */
using System;
using System.Drawing;

namespace C1.ZenraFen
{
    internal class FontRecord
    {
        #region ** Fields
        /// <summary>
        /// Styles tried in this order when the requested style cannot be created; none of them
        /// carries underline or strikeout, so a fallback font loses those.
        /// </summary>
        static private System.Drawing.FontStyle[] FallbackStyles = new System.Drawing.FontStyle[] {
            System.Drawing.FontStyle.Regular,
            System.Drawing.FontStyle.Bold,
            System.Drawing.FontStyle.Italic,
            System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic
        };
		
        /// <summary>
        /// Font size in twentieths of a point: 240 means 12 pt.
        /// </summary>
        internal Int16 Height;
        internal Int16 Style;
        internal Int16 ColorCode;
        internal Int16 Weight;
        internal Int16 Escapement;
        internal Byte Underline;
        internal Byte Family;
        internal Byte Charset;
        internal Byte Reserved;
        internal string FontName;
        internal System.Drawing.Font FontObject;
        
        #endregion

        #region ** Constructors

        internal FontRecord(BiffReader br)
        {
            Height = br.ReadInt16();
            Style = br.ReadInt16();
            ColorCode = br.ReadInt16();
            Weight = br.ReadInt16();
            Escapement = br.ReadInt16();
            Underline = br.ReadByte();
            Family = br.ReadByte();
            Charset = br.ReadByte();
            Reserved = br.ReadByte();
            FontName = br.ReadUnicodeString(true);

            // Bold can come from Style bit 1 or a Weight of 700 or more, and underline from Style
            // bit 4 or any nonzero Underline byte; bit 2 gives italic and bit 8 strikeout.
            System.Drawing.FontStyle style = (System.Drawing.FontStyle)0;
            if ((Style & 1) != 0)
                style |= FontStyle.Bold;
            if ((Style & 2) != 0)
                style |= FontStyle.Italic;
            if ((Style & 4) != 0)
                style |= FontStyle.Underline;
            if ((Style & 8) != 0)
                style |= FontStyle.Strikeout;
            if (Weight >= 700)
                style |= FontStyle.Bold;
            if (Underline != 0)
                style |= FontStyle.Underline;

            float height = ((float)(Height)) / 20;
            // Font rejects a size of zero or less, so such heights become 0.1 pt.
            if (height <= 0)
                height = .1f;
            try
            {
                FontObject = new Font(FontName, height, style, System.Drawing.GraphicsUnit.Point, Charset);
            }
            catch
            {
                foreach (System.Drawing.FontStyle fs in FallbackStyles)
                {
                    try
                    {
                        FontObject = new Font(FontName, height, fs, System.Drawing.GraphicsUnit.Point, Charset);
                        break;
                    }
                    catch { }
                }
            }
            // Reached only when every attempt threw; Arial keeps the requested size and style.
            if (FontObject == null)
                FontObject = new Font("Arial", height, style, System.Drawing.GraphicsUnit.Point, Charset);
        }

        internal FontRecord(System.Drawing.Font font, System.Drawing.Color color)
        {
            this.FontObject = font;
            // Height, Style, Weight and the other raw fields stay zero until WriteTo derives them
            // from the font.
            ColorCode = SellaRex.ColorToIndex(color);
        }
        #endregion

        #region ** Methods

        internal void WriteTo(RecordWriter writer)
        {
            // Recomputed from the font on every write, overwriting values read from a stream; 12
            // pt gives 240, and fractional twentieths are truncated by the cast. Escapement,
            // ColorCode and Reserved are written as stored.
            Height = (short)(FontObject.Size * 20);
            int style = 0;
            if (FontObject.Italic)
                style |= 2;
            if (FontObject.Bold)
                style |= 1;
            if (FontObject.Underline)
                style |= 4;
            if (FontObject.Strikeout)
                style |= 8;

            Style = (short)style;
            Weight = (short)(FontObject.Bold ? 700 : 400);
            Underline = (byte)(FontObject.Underline ? 1 : 0);
            Family = 0;
            Charset = FontObject.GdiCharSet;
            FontName = FontObject.Name;

            writer.R6(RecordType.bgd);
            writer.RA(Height);
            writer.RA(Style);
            writer.RA(ColorCode);
            writer.RA(Weight);
            writer.RA(Escapement);
            writer.R8(Underline);
            writer.R8(Family);
            writer.R8(Charset);
            writer.R8(Reserved);
            // A vertical GDI font is written with '@' before its name.
            if (FontObject.GdiVerticalFont)
                writer.RG('@' + FontName);
            else writer.RG(FontName);
            writer.R7();
        }

        #endregion //methods

        #region ** Properties

        internal System.Drawing.Font Font
        {
            get
            {
                return FontObject;
            }
        }

        internal int ColorIndex
        {
            get
            {
                return ColorCode;
            }
        }

        #endregion //properties
    }
}
