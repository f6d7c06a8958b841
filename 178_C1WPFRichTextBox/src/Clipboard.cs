/*
 * Moves rich content between the Windows clipboard and the editor as HTML strings. Reading prefers
 * the HTML format, then RTF, then an image, which is encoded as PNG and wrapped in an img tag with
 * a base64 data URI; when a StartHTML header is present, only the text from that offset onward is
 * returned. Writing builds a CF_HTML header whose offsets are fixed-width ten-digit numbers, so
 * the header length can be measured before the real offsets are filled in, and places plain text
 * alongside.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using System.Drawing;
using System.Linq;
using System.Security;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Contains helper methods to work with the Windows clipboard.
    /// </summary>
    internal static class Clipboard
    {

        private const int _bufferLength = 1024;
        /// <summary>
        /// Placeholders 0 to 3 take the HTML and fragment offsets and 4 the markup; since the
        /// markup follows the header directly, StartHTML equals the header's own length.
        /// </summary>
        private const string CopyPlaceholder = "Version:1.0\r\nStartHTML:{0}\r\nEndHTML:{1}\r\nStartFragment:{2}\r\nEndFragment:{3}\r\nSourceURL:https://www.vendor.example/components \r\n\r\n{4}";
        /// <summary>
        /// Checks whether operations with the Windows clipboard are possible in the current context.
        /// </summary>
        public static bool IsEnabled
                                        => true;
        /// <summary>
        /// Returns the integer written after the given header name, limited to the last index of
        /// the string, or -1 when the name is missing or no number can be parsed.
        /// </summary>
        private static int GetClipboardParam(string clip, string name)
        {
            var start = clip.IndexOf(name, StringComparison.OrdinalIgnoreCase);
            if (start > -1)
            {
                start += name.Length;
                var end = clip.IndexOfAny(new char[]{'r','\n'}, start);
                int val;
                if (end > -1 && int.TryParse(clip.Substring(start, end - start), out val))
                    return Math.Min(val, clip.Length - 1);
            }
            return -1;
        }
        public static string GetHtmlData(string data = null, bool ignoreClipboard = false)
        {
            string clipboard;
            try
            {
                // With ignoreClipboard the caller's data is parsed as given; otherwise the
                // argument is replaced by clipboard content.
                if (!ignoreClipboard)
                {
                    data = System.Windows.Clipboard.GetData(DataFormats.Html) as string;
                    if (data == null)
                        data = System.Windows.Clipboard.GetData(DataFormats.Rtf) as string;
                    // An image is used only when neither HTML nor RTF is present.
                    if (data == null && System.Windows.Clipboard.ContainsImage())
                    {
                        var img = System.Windows.Clipboard.GetImage();
                        PngBitmapEncoder enc = new PngBitmapEncoder();
                        enc.Frames.Add(BitmapFrame.Create(img));
                        var ms = new MemoryStream();
                        enc.Save(ms);
                        if (ms.Length > 0)
                        {
                            var inline = new StringBuilder();
                            inline.Append("<p><img src=\"data:image/png;base64,");
                            inline.Append(Convert.ToBase64String(ms.ToArray()));
                            inline.Append("\"/></p>");
                            data = inline.ToString();
                        }
                    }
                }

                // Nothing usable yields an empty string, not null.
                if (data == null)
                    return String.Empty;

                int start = GetClipboardParam(data, "StartHTML:");
                int end = GetClipboardParam(data, "EndHTML:");
                // The header is applied only when both offsets parse and EndHTML lies after
                // StartHTML; otherwise the data, such as RTF or the generated img markup, is
                // returned unchanged.
                if (start > -1 && end > start)
                {
                    StringBuilder builder = new StringBuilder();

                    // The offsets count UTF-8 bytes, so the string is re-encoded to seek to
                    // StartHTML; reading then runs to the end of the stream, and EndHTML serves
                    // only in the check above.
                    MemoryStream memstream = new MemoryStream(Encoding.UTF8.GetBytes(data));
                    memstream.Seek(start, System.IO.SeekOrigin.Begin);
                    using (System.IO.TextReader reader = new StreamReader(memstream))
                    {
                        int charBuffSize = _bufferLength;
                        int receivedBytes = -1;
                        char[] charBuffer = new char[charBuffSize];

                        // Read returns 0 only at the end of the stream, so the loop appends
                        // everything after StartHTML in chunks of _bufferLength characters.
                        while ((receivedBytes = reader.Read(charBuffer, 0, charBuffSize)) != 0)
                            builder.Append(charBuffer, 0, receivedBytes);
                    }

                    clipboard = builder.ToString();
                }
                else
                    clipboard = data;
            }
            catch (SecurityException)
            {
                return String.Empty;
            }
            return clipboard;
        }

        /// <summary>
        /// Uses the same format order as GetHtmlData, but tries several image representations and
        /// returns null on any exception.
        /// </summary>
        public static string GetClipboardData()
        {
            try
            {
                var paste = System.Windows.Clipboard.GetData(DataFormats.Html) as string;
                if (paste == null)
                    paste = System.Windows.Clipboard.GetData(DataFormats.Rtf) as string;
                if (paste == null && System.Windows.Clipboard.ContainsImage())
                {
                    var iData = System.Windows.Clipboard.GetDataObject();
                    string[] formats = iData.GetFormats(true);
                    if (formats == null || formats.Length == 0) { return null; }
                    // The first listed format is compared with the Bitmap format further down.
                    string imageFormat = formats[0];

                    if (formats.Contains("PNG"))
                    {
                        // If the PNG entry is not a MemoryStream the cast throws and the catch
                        // below returns null.
                        using (var stream = (MemoryStream)iData.GetData("PNG"))
                        {
                            stream.Position = 0;
                            BitmapImage image = new BitmapImage();
                            image.BeginInit();
                            // OnLoad decodes the image during EndInit, so it stays usable after
                            // the using block disposes the stream.
                            image.CacheOption = BitmapCacheOption.OnLoad;
                            image.StreamSource = stream;
                            image.EndInit();
                            return ConvertBitmapSourceToHtml(image);
                        }
                    }

                    // A leading Bitmap format or the text/_moz_htmlinfo format lets the plain WPF
                    // image getter be used.
                    if (imageFormat == DataFormats.Bitmap || formats.Contains("text/_moz_htmlinfo"))
                    {
                        return ConvertBitmapSourceToHtml(System.Windows.Clipboard.GetImage());
                    }

                    // A System.Drawing.Bitmap is converted through its GDI handle into a WPF
                    // BitmapSource.
                    if (formats.Contains(typeof(Bitmap).FullName))
                    {
                        var bitmap = (Bitmap)iData.GetData(typeof(Bitmap).FullName);
                        var bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                            bitmap.GetHbitmap(),
                            IntPtr.Zero,
                            System.Windows.Int32Rect.Empty,
                            BitmapSizeOptions.FromEmptyOptions());

                        return ConvertBitmapSourceToHtml(bitmapSource);
                    }
                }
                else if (paste != null)
                {
                    int start = GetClipboardParam(paste, "StartHTML:");
                    int end = GetClipboardParam(paste, "EndHTML:");
                    if (start > -1 && end > start)
                    {
                        StringBuilder builder = new StringBuilder();

                        using (MemoryStream memstream = new MemoryStream(Encoding.UTF8.GetBytes(paste)))
                        {
                            memstream.Seek(start, System.IO.SeekOrigin.Begin);
                            using (System.IO.TextReader reader = new StreamReader(memstream))
                            {
                                int charBuffSize = _bufferLength;
                                int receivedBytes = -1;
                                char[] charBuffer = new char[charBuffSize];

                                while ((receivedBytes = reader.Read(charBuffer, 0, charBuffSize)) != 0)
                                    builder.Append(charBuffer, 0, receivedBytes);
                            }

                            return builder.ToString();
                        }
                    }
                    else
                        return paste;
                }

                // Reached when no branch above returned, including when the clipboard holds no
                // image; any exception ends in the catch, which returns null.
                return ConvertBitmapSourceToHtml(System.Windows.Clipboard.GetImage());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Encodes the bitmap as PNG and returns a paragraph holding an img element with a base64
        /// data URI.
        /// </summary>
        private static string ConvertBitmapSourceToHtml(BitmapSource bitmap)
        {
            byte[] imageRaw;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.Save(memoryStream);
                imageRaw = memoryStream.ToArray();
            }

            var imageData = Convert.ToBase64String(imageRaw);
            var sb = new StringBuilder();
            sb.Append("<p><img src=\"data:image/png;base64,");
            sb.Append(imageData);
            sb.Append("\"/></p>");
            return sb.ToString();
        }

        /// <summary>
        /// Sets the data in Windows clipboard.
        /// </summary>
        /// <param name="html">An HTML string to copy to the clipboard.</param>
        /// <param name="text">A raw text to copy to the clipboard.</param>
        /// <param name="copyHtml">Specifies whether to set the specified html to the clipboard also.</param>
        public static void SetData(string html, string text, bool copyHtml, string rtf = null)
        {
            try
            {
                // Ten zero digits give the header its final length, because every real offset is
                // also padded to ten digits.
                var f = FillZeros(0, 10);
                var headLength = string.Format(CopyPlaceholder, f, f, f, f, string.Empty).Length;
                var start = FillZeros(headLength, 10);
                // EndHTML counts UTF-8 bytes of the markup after the header; for a 105-character
                // header and 20 bytes of HTML, StartHTML is 0000000105 and EndHTML 0000000125.
                var end = FillZeros(Encoding.UTF8.GetByteCount(html) + headLength, 10);
                // The fragment spans the whole HTML, so its offsets equal the document offsets.
                var fragmentStart = start;
                var fragmentEnd = end;

                var data = string.Format(CopyPlaceholder, start, end, fragmentStart, fragmentEnd, html);
                var dataObject = new DataObject();
                // Plain text is always set; HTML and the optional RTF are added only when copyHtml
                // is true.
                dataObject.SetText(text);
                if (copyHtml)
                {
                    dataObject.SetData(DataFormats.Html, data);
                    if (rtf != null)
                        dataObject.SetData(DataFormats.Rtf, rtf);
                }
                // Passing true keeps the data on the clipboard after the application exits.
                System.Windows.Clipboard.SetDataObject(dataObject, true);
            }
            catch (SecurityException)
            {
                //intentionally empty
            }
        }

        /// <summary>
        /// Fill with zeros before the number.
        /// </summary>
        /// <param name="number">Quantity.</param>
        /// <param name="qty">Quantity of characters.</param>
        private static string FillZeros(int number, int qty)
        {
            // Left-pads with zeros to qty characters, so 105 with qty 10 gives 0000000105; longer
            // numbers are returned unpadded.
            var r = number.ToString();
            if (r.Length < qty)
            {
                var b = new StringBuilder();
                for (int i = 0; i < qty - r.Length; i++)
                {
                    b.Append('0');
                }
                b.Append(r);
                return b.ToString();
            }
            return r;
        }
    }
}
