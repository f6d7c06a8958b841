/*
 * Draws a string into a TextBox's own formatting rectangle with TextRenderer, choosing flags from
 * the box's alignment, right-to-left setting and line mode, so the text lines up with where the
 * control itself places text.
 */
#nullable enable

using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Framework.Extension
{
    /// <summary>
    /// Extend TextBox functionality
    /// </summary>
    public static class TextBoxEx
    {
        private const int EM_GETRECT = 0xB2;

        /// <summary>
        /// Draw text without measuring
        /// </summary>
        /// <param name="textBox">The specified TextBox</param>
        /// <param name="graphics">The specified Graphics</param>
        /// <param name="text">The string of text to draw.</param>
        /// <param name="foreColor">The color to draw text with.</param>
        /// <param name="backColor">The color to draw text back.</param>
        public static void DrawText(this TextBox textBox, Graphics graphics, string text, Color foreColor, Color backColor)
        {
            var formatFlags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding;
            if (textBox.RightToLeft == RightToLeft.Yes)
            {
                formatFlags |= TextFormatFlags.RightToLeft;
            }
            // For right-to-left, alignment is mirrored: Left maps to Right and Right maps to
            // Default (left), while Center stays centered.
            switch (textBox.TextAlign)
            {
                case HorizontalAlignment.Right:
                    formatFlags |= (textBox.RightToLeft == RightToLeft.Yes) ? TextFormatFlags.Default : TextFormatFlags.Right;
                    break;
                case HorizontalAlignment.Center:
                    formatFlags |= TextFormatFlags.HorizontalCenter;
                    break;
                default:
                    formatFlags |= (textBox.RightToLeft == RightToLeft.Yes) ? TextFormatFlags.Right : TextFormatFlags.Default;
                    break;
            }

            var rect = (Win32.RECT)Rectangle.Empty;
            // EM_GETRECT fills rect with the edit control's formatting rectangle in client
            // coordinates, the area it lays text out in.
            Win32.SendMessage(textBox.Handle, EM_GETRECT, IntPtr.Zero, ref rect);
            var r = rect.ToRectangle();

            // Only wrapped multiline text is inset by Padding and broken into lines; single-line
            // text gets SingleLine, and multiline text without word wrap gets neither flag, so
            // explicit line breaks are kept but lines are not wrapped.
            if (textBox.Multiline && textBox.WordWrap)
            {
                formatFlags |= TextFormatFlags.WordBreak;
                r.Y += textBox.Padding.Top;
                r.X += textBox.Padding.Left;
                r.Width -= textBox.Padding.Horizontal;
                r.Height -= textBox.Padding.Vertical;
            }
            else if (!textBox.Multiline)
            {
                formatFlags |= TextFormatFlags.SingleLine;
            }

            TextRenderer.DrawText(graphics, text, textBox.Font, r, foreColor, backColor, formatFlags);
        }
    }
}
