namespace C1.ZenraFen
{
    using System;
    using System.Drawing;
    using System.Drawing.Text;

    /// <summary>
    /// Represents an Excel font.
    /// </summary>
    internal partial class XLFont
    {
        #region Internal Implementation

        /// <summary>
        /// Gets the System.Drawing.Font instance of this XLFont instance.
        /// </summary>
        internal Font Font
        {
            get
            {
                // The cached font is dropped when any of its properties no longer match this font,
                // and then a new one is created below.
                if (this._font != null)
                {
                    if (!this._font.Name.Equals(this.FontName))
                    {
                        this._font = null;
                    }
                    else if (this._font.Size != this.FontSize)
                    {
                        this._font = null;
                    }
                    else if (this._font.Italic != this.Italic)
                    {
                        this._font = null;
                    }
                    else if (this._font.Bold != this.Bold)
                    {
                        this._font = null;
                    }
                    else if (this._font.Underline != ((byte)this.Underline != 0))
                    {
                        this._font = null;
                    }
                    else if (this._font.Strikeout != this.Strikeout)
                    {
                        this._font = null;
                    }
                }

                if (this._font == null)
                {
                    FontStyle fontStyle = FontStyle.Regular;
                    if (this.Bold)
                    {
                        fontStyle |= FontStyle.Bold;
                    }

                    if (this.Italic)
                    {
                        fontStyle |= FontStyle.Italic;
                    }

                    if (this.Strikeout)
                    {
                        fontStyle |= FontStyle.Strikeout;
                    }

                    if ((byte)this.Underline != 0)
                    {
                        fontStyle |= FontStyle.Underline;
                    }

                    // A new GDI+ font is created for each mismatch and the old one is just
                    // dropped, not disposed.
                    this._font = new Font(this.FontName, this.FontSize, fontStyle);
                }
                
                return this._font;
            }
        }

        /// <summary>
        /// Creates and returns an XLFont instance with given System.Drawing.Font and color.
        /// </summary>
        /// <param name="font">The instance of System.Drawing.Font to be used.</param>
        /// <param name="clr">The color to be used.</param>
        /// <returns>The newly created XLFont instance if it succeeds; otherwise <c>null</c>.</returns>
        internal static XLFont Create(Font font, Color clr)
        {
            if (font == null)
            {
                return null;
            }

            // A vertical GDI font keeps the "@" prefix on its name so it is stored as a different
            // font; script is always None and any underline becomes Single.
            return new XLFont((font.GdiVerticalFont ? "@" : string.Empty) + font.Name, font.Size, font.Bold, font.Italic, font.Strikeout, XLFontScript.None, font.Underline ? XLUnderlineStyle.Single : XLUnderlineStyle.None, clr);
        }

        /// <summary>
        /// Clones current object and returns the duplicated instance.
        /// </summary>
        /// <returns>The duplicated instance.</returns>
        internal XLFont Clone()
        {
            // The copy is shallow, so the clone starts with the same cached Font object as the
            // original.
            return (XLFont)this.MemberwiseClone();
        }

        /// <summary>
        /// Clones current object with the changed font color.
        /// </summary>
        /// <param name="clr">The new font color.</param>
        /// <returns>The duplicated and changed font instance.</returns>
        internal XLFont Clone(Color clr)
        {
            XLFont result = this.Clone();
            // The color is set through the property so the clone's unique code is rebuilt on its
            // next use while the original stays unchanged.
            result.Color = clr;
            return result;
        }
        #endregion
    }
}
