using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Util.Win;

namespace C1.Framework.Extension
{
    /// <summary>
    /// Provide extension methods for <see cref="TextBox"/> class.
    /// </summary>
    public static class TextBoxEx
    {
        /// <summary>
        /// Asks an edit control for its formatting rectangle, the area where it actually lays out
        /// text.
        /// </summary>
        private const int EM_GETRECT = 0xB2;

        /// <summary>
        /// Draws the text of the specified text box.
        /// </summary>
        /// <param name="textBox">The source text box.</param>
        /// <param name="graphics">The specified graphics.</param>
        /// <param name="text">The text will be drawn.</param>
        /// <param name="foreColor">The fore color of the text.</param>
        /// <param name="backColor">The back color of the text.</param>
        public static void DrawText(this TextBox textBox, Graphics graphics, string text, Color foreColor, Color backColor)
        {
            // NoPrefix keeps '&' literal and TextBoxControl mimics edit-control line breaking, so
            // the drawn text matches what the box shows.
            var flags = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding;
            if (textBox.RightToLeft == RightToLeft.Yes)
                flags |= TextFormatFlags.RightToLeft;
            // Left and Right swap under right-to-left so the alignment follows the reading
            // direction, as the text box itself does.
            switch (textBox.TextAlign)
            {
                case HorizontalAlignment.Left:
                    flags |= (textBox.RightToLeft == RightToLeft.Yes ? TextFormatFlags.Right : TextFormatFlags.Left);
                    break;
                case HorizontalAlignment.Right:
                    flags |= (textBox.RightToLeft == RightToLeft.Yes ? TextFormatFlags.Left : TextFormatFlags.Right);
                    break;
                default:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
            }
            var rcInternal = (Win32.RECT)Rectangle.Empty;
            // Accessing Handle creates the window if it does not exist yet.
            Win32.SendMessage(textBox.Handle, EM_GETRECT, IntPtr.Zero, ref rcInternal);
            Rectangle rect = rcInternal.ToRectangle();
            // Only wrapped multiline text has padding removed; single-line text is centred
            // vertically instead, and multiline without wrapping uses the raw rectangle.
            if (textBox.Multiline && textBox.WordWrap)
            {
                flags |= TextFormatFlags.WordBreak;
                rect.Y += textBox.Padding.Top;
                rect.X += textBox.Padding.Left;
                rect.Width -= textBox.Padding.Horizontal;
                rect.Height -= textBox.Padding.Vertical;
            }
            else if (!textBox.Multiline)
                flags |= TextFormatFlags.VerticalCenter;

            TextRenderer.DrawText(graphics, text, textBox.Font, rect, foreColor, backColor, flags);
        }
    }
}
