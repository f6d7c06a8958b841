/*
 * Builds a cached text key for an XLFont and writes the font as a BIFF FONT record. UniqueCode
 * rebuilds the key only while _changed is set, and the Color and CharSet setters set it again. The
 * key joins the name, the family when it is positive, the size in twentieths of a point, the hex
 * color and a packed attribute word. Save writes the same state in the field order that the
 * XLFont(BiffReader) constructor reads back.
 */
namespace C1.ZenraFen
{
    using System;
    using System.Drawing;
    using System.Text;

    /// <summary>
    /// Represents an Excel font.
    /// </summary>
    internal partial class XLFont
    {
        #region Private Implementation

        /// <summary>
        /// Updates the unique code of this object.
        /// </summary>
        private void UpdateUniqueCode()
        {
            StringBuilder sb = new StringBuilder(FontName);
            if (FontFamily > 0)
            {
                sb.Append(FontFamily);
            }

            // The size is kept in twentieths of a point, so 11 pt gives 220, and the cast
            // truncates any fraction.
            sb.Append((int)(FontSize * 20));
            sb.Append(XLStyle.GetHexColor(Color));
            // The underline goes at bit 8 and up and the script is shifted left 4. Bold adds 1,
            // italic 2 and strikeout 4, so a bold italic font with no underline or script gives 3.
            ushort attr = (ushort)((byte)Underline << 8);
            attr |= (ushort)((byte)Script << 4);
            if (Bold)
            {
                attr |= 1;
            }

            if (Italic)
            {
                attr |= 2;
            }

            if (Strikeout)
            {
                attr |= 4;
            }

            sb.Append(attr);
            this._uCode = sb.ToString();
            this._changed = false;
        }

        #endregion
        #region Internal Implementation

        /// <summary>
        /// Gets the unique code of this XLFOnt instance.
        /// </summary>
        internal string UniqueCode
        {
            get
            {
                // _changed starts true, so the first read always builds the key.
                if (this._changed)
                {
                    this.UpdateUniqueCode();
                }

                return this._uCode;
            }
        }

        /// <summary>
        /// Writes this font instance into a stream.
        /// </summary>
        /// <param name="bw">A BiffWriter instance.</param>
        /// <param name="book">The C1XL XLBook instance.</param>
        internal void Save(BiffWriter bw, C1XLBook book)
        {
            short sz = (short)(this._size * 20.0f);
            int attr = 0;
            if (this.Bold)
            {
                attr |= 1;
            }

            if (this.Italic)
            {
                attr |= 2;
            }

            // Any underline style sets flag 4. The exact style is written separately in the
            // underline byte.
            if ((byte)this.Underline != 0)
            {
                attr |= 4;
            }

            if (this.Strikeout)
            {
                attr |= 8;
            }

            short attrValue = (short)attr;
            short clrValue = book.IndexFromColor(this._clr);
            // The weight is 700 for bold and 400 otherwise, which fits the reader's test of weight
            // >= 700.
            short weight = (short)(this.Bold ? 700 : 400);
            short script = (byte)Script;
            byte underline = (byte)_us;
            byte family = (byte)FontFamily;
            byte unknown = 1;
            string face = this._name;
            // Under the "minor" scheme, family 1 or 2 replaces the stored name with a fixed face.
            // Other families keep _name.
            if (this.Scheme != null && this.Scheme.Equals("minor"))
            {
                switch (this.FontFamily)
                {
                    case 1:
                        face = "Cambria";
                        break;
                    case 2:
                        face = "Calibri";
                        break;
                }
            }

            bw.Open(BiffCode.FONT);
            bw.Write(sz);
            bw.Write(attrValue);
            bw.Write(clrValue);
            bw.Write(weight);
            bw.Write(script);
            bw.Write(underline);
            bw.Write(family);
            bw.Write(unknown);
            bw.Write((byte)0);
            bw.WriteShortString(face);
            bw.Close();
        }
        #endregion
    }
}
