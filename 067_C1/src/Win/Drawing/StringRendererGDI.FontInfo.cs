/*
 * Builds a GDI font handle for a Font, plus an underlined copy when the font is not already
 * underlined, and reads the metrics the renderer's measuring code needs: the character range, line
 * height, average width, per-character ABC widths and left and right text margins. The constructor
 * creates Handle first because CalculateFontGDI selects it into the device context to query
 * metrics. When the metrics report no valid character range, values fall back to the managed Font
 * and Graphics.MeasureString. Dispose deletes both handles, so each instance owns them and must be
 * disposed after use.
 */
using System;
using System.Drawing;
using C1.Util.Win;

namespace C1.Win.Drawing
{
    public partial class StringRendererGDI
    {
        private class FontInfo : IDisposable
        {
            #region ctor

            /// <summary>
            /// Order matters: Handle must exist before CalculateFontGDI runs, because that method
            /// selects it into the DC. UnderlineHandle stays IntPtr.Zero when the font is already
            /// underlined, and Dispose skips zero handles.
            /// </summary>
            public FontInfo(Graphics graphics, Font font)
            {
                Style = font.Style;
                Handle = this.CreateFontGDI(graphics, font);
                this.Underline = font.Underline;
                if (!this.Underline)
                {
                    // The temporary underlined Font is disposed as soon as its GDI handle exists;
                    // the handle itself lives until Dispose.
                    using (Font underline = new Font(font, Style | FontStyle.Underline))
                    {
                        this.UnderlineHandle = CreateFontGDI(graphics, underline);
                    }
                }
                this.CalculateFontGDI(font, graphics);
            }

            #endregion ctor
            #region Public properties

            public FontStyle Style
            {
                get;
                private set;
            }

            public IntPtr Handle
            {
                get;
                private set;
            }

            public bool Underline
            {
                get;
                private set;
            }

            public IntPtr UnderlineHandle
            {
                get;
                private set;
            }

            public char FirstChar
            {
                get;
                private set;
            }

            public char LastChar
            {
                get;
                private set;
            }

            public int LeftMargin
            {
                get;
                private set;
            }

            public int RightMargin
            {
                get;
                private set;
            }

            

            public int Height
            {
                get;
                private set;
            }

            public char CurrentLastChar
            {
                get;
                private set;
            }

            public int AverageCharWidth
            {
                get;
                private set;
            }

            public int[] AbcWidths
            {
                get;
                private set;
            }

            #endregion Public properties
            #region IDisposable

            public void Dispose()
            {
                // Both checks are needed because UnderlineHandle is never set for an underlined
                // font.
                if (Handle != IntPtr.Zero)
                    Win32.DeleteObject(Handle);
                if (UnderlineHandle != IntPtr.Zero)
                    Win32.DeleteObject(UnderlineHandle);
            }

            #endregion IDisposable
            #region Internal and private

            private void CalculateFontGDI(Font font, Graphics graphics)
            {
                IntPtr hdc = PrepareHdc(graphics);
                IntPtr oldFont = Win32.SelectObject(hdc, Handle);
                var textMetrics = Win32.GetTextMetrics(hdc);
                FirstChar = textMetrics.tmFirstChar;
                LastChar = textMetrics.tmLastChar;
                // A font reporting tmFirstChar greater than tmLastChar is treated as having no
                // usable range, and the managed fallback below is used instead.
                var rangeDefined = FirstChar <= LastChar;
                if (rangeDefined)
                {
                    Height = (int)textMetrics.tmHeight;
                    // ABC widths are requested only up to FirstChar + 1024; e.g. FirstChar 32 and
                    // LastChar 65532 give CurrentLastChar 1056. Lookups past the returned table
                    // give 0 in GetCharABCWidthsGDI.
                    CurrentLastChar = FirstChar + 1024 < LastChar ? (char)(FirstChar + 1024) : LastChar;
                    AverageCharWidth = textMetrics.tmAveCharWidth;
                    AbcWidths = Win32.GetCharABCWidths(hdc, FirstChar, CurrentLastChar);
                }
                // The previous font is reselected before the DC is released, undoing the setup in
                // reverse order.
                Win32.SelectObject(hdc, oldFont);
                ReleaseHdc(graphics, hdc);

                if (!rangeDefined)
                {
                    FirstChar = '\0';
                    LastChar = '\0';
                    Height = font.Height;
                    var familyCellAscent = font.FontFamily.GetCellAscent(font.Style);
                    CurrentLastChar = FirstChar + 1024 < LastChar ? (char)(FirstChar + 1024) : LastChar;
                    var sizeMeasuredStr = graphics.MeasureString(c_stringToMeasureAverageCharWidth, font);
                    // Average width is the measured width of the 26-character sample divided by 26
                    // and truncated; e.g. a 338-pixel measurement gives 13.
                    AverageCharWidth = (int)(sizeMeasuredStr.Width / c_stringToMeasureAverageCharWidth.Length);
                    // An empty table makes every ABC lookup return 0.
                    AbcWidths = new int[0];
                }

                // Margins scale with line height: Height 18 gives a left margin of 3 and a right
                // margin of ceil(4.5) = 5.
                double nMarginDouble = Height / 6.0;
                LeftMargin = (int)Math.Ceiling(nMarginDouble);
                RightMargin = (int)Math.Ceiling(nMarginDouble * 1.5);
            }

            /// <summary>
            /// Converts the Font to a LOGFONT with Font.ToLogFont and creates the handle from its
            /// fields.
            /// </summary>
            private IntPtr CreateFontGDI(Graphics graphics, Font font)
            {
                Win32.LOGFONT lf = new Win32.LOGFONT();
                font.ToLogFont(lf, graphics);

                // For units other than Point the height is replaced by the negated, truncated
                // Size, so a 12.5-unit font gives lfHeight -12; a negative LOGFONT height asks GDI
                // for a character height rather than a cell height.
                if (font.Unit != GraphicsUnit.Point)
                    lf.lfHeight = unchecked((int)-font.Size);

                return Win32.CreateFont(lf.lfHeight, lf.lfWidth, lf.lfEscapement, lf.lfOrientation, lf.lfWeight, lf.lfItalic, lf.lfUnderline, lf.lfStrikeOut, lf.lfCharSet, lf.lfOutPrecision, lf.lfClipPrecision, lf.lfQuality, lf.lfPitchAndFamily, lf.lfFaceName);
            }

            #endregion Internal and private
        }
    }
}
