using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Drawing.Imaging;

namespace C1.Win.TalleRen
{
    /// <summary>
    /// Allows us to coerce the [RichTextBox] Rtf property while avoiding exceptions for bad input.
    /// </summary>
    internal class RtfUtil
    {
        private const int MAXPIX = 90000;
        private static RichTextBox _rtf;
        private static Regex _regex;

        internal static string RtfToPlainText(string text)
        {
            Font font = null;
            return RtfToPlainText(text, ref font);
        }

        internal static string RtfToPlainText(string text, ref Font font)
        {
            // Null and strings shorter than two characters are returned as they are.
            if (text == null || text.Length < 2) return text;

            // is it RTF enclosed in braces? (some RTF codes may trail braces)
            for (int i = text.Length - 1; i > 0; i--)
            {
                char ch = text[i];
                // Only text whose last non-blank character is a closing brace is treated as RTF;
                // anything else is returned unchanged.
                if (ch > ' ')
                {
                    if (ch == '}')
                        break;
                    return text;
                }
            }

            // One RichTextBox is created lazily and shared by every call on this class.
            if (_rtf == null)
            {
                _rtf = new RichTextBox();
            }

            try
            {
                if (text.StartsWith(@"{\rtf1"))
                {
                    _rtf.Rtf = text;
                }
                else
                {
                    // The caller's font is applied only to a bare fragment, not to a full {\rtf1
                    // document.
                    if (font != null)
                    {
                        _rtf.Font = font;
                    }
                    _rtf.Rtf = @"{\rtf1" + text + "}";
                }
                text = _rtf.Text;
                _rtf.Select(0, 1);
                // Reports the font of the first character; if parsing fails, the font and text go
                // back unchanged.
                font = _rtf.SelectionFont;
            }
            catch
            {
            }
            return text;
        }
        
        internal static string ImageToRTF(Image img, double widTwips, double heiTwips)
        {
            if (_rtf == null)
            {
                _rtf = new RichTextBox();
            }

            if (_regex == null)
            {
                _regex = new Regex(@"\\picw[0-9]*\\pich[0-9]*\\picwgoal[0-9]*\\pichgoal[0-9]*",RegexOptions.Compiled);
            }

            // Get the metrics in twips and in hundredths of a millimeter
            Size szT = new Size((int)widTwips, (int)heiTwips);
            // Hundredths of a millimetre are twips / 1440 * 2540; for example 1440 twips (one
            // inch) gives 2540.
            Size szPix = new Size((int)(widTwips / 1440 * 2540), (int)(heiTwips / 1440 * 2540));

            // Get the image aspect ratio, use new image to avoid aspect ratio 
            // change due to DPI differences between image and windows
            Size szImg = img.Size;
            double pix = szImg.Width * szImg.Height;
            // Images over MAXPIX pixels, and any non-Bitmap, are redrawn as a new Bitmap before
            // pasting. Both sides are multiplied by MAXPIX / pix, so a small non-Bitmap image is
            // enlarged instead.
            if (pix > MAXPIX || !(img is Bitmap))
            {
                double div = (MAXPIX / pix);
                szImg.Width = (int)Math.Max(1,szImg.Width * div);
                szImg.Height = (int)Math.Max(1,szImg.Height * div);
                img = new Bitmap(img,szImg);
            }

            // Paste the image into a RichTextBox control
            string rtf = null;
            try
            {
                // The picture goes through the system clipboard, so whatever the clipboard held
                // before is replaced and then left holding an empty string.
                Clipboard.SetDataObject(img);
                _rtf.Clear();
                _rtf.Paste();
                rtf = _rtf.Rtf;
                _rtf.Clear();
                Clipboard.SetDataObject(string.Empty);
            }
            catch
            {
                // Any failure while using the clipboard or the control returns an empty fragment
                // instead of throwing.
                return string.Empty;
            }

            // Extract the image tag from the RTF
            string str = string.Format(CultureInfo.InvariantCulture,@"\picw{0}\pich{1}\picwgoal{2}\pichgoal{3}", szPix.Width, szPix.Height, szT.Width, szT.Height);
            // Replaces the sizes written by the control with the requested ones, so the picture is
            // drawn at widTwips by heiTwips whatever its pixel size.
            rtf = _regex.Replace(rtf, str);

            int pos0 = rtf.IndexOf(@"{\pict");
            // This takes the first closing brace after the picture group starts, so the result
            // runs from {\pict up to and including that brace.
            int pos1 = rtf.IndexOf("}", pos0 + 1);
            if (pos0 < 0 || pos1 < 0)
            {
                return string.Empty;
            }
            return rtf.Substring(pos0, pos1 - pos0 + 1);
        }
    }
}
