using System;
using System.Security;
using System.Text;

namespace C1.Xaml.RichTextBox
{
    internal static class Clipboard
    {
        #region Private Fields

        /// <summary>
        /// The four offsets are filled with ten-digit zero-padded numbers, so the header length is
        /// the same whatever the values.
        /// </summary>
        private const string CopyPlaceholder =
            "Version:1.0\r\n" +
            "StartHTML:{0}\r\n" +
            "EndHTML:{1}\r\n" +
            "StartFragment:{2}\r\n" +
            "EndFragment:{3}\r\n" +
            "SourceURL:https://www.vendor.example/en/components \r\n" +
            "\r\n" +
            "{4}";

        #endregion Private Fields

        #region Internal Methods

        public static bool IsEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        ///  Converts a string marked in CF_HTML format to html encoding
        ///  This conversion makes no changes to the string other than to 
        ///  strip away the CF_HTML header describing the fragment size.
        /// </summary>
        /// <param name="data">
        /// string containing clipboard data marked as CF_HTML
        /// that must be converted.  If data does not start with the
        /// CF_HTML header it is returned unchanged.
        /// </param>
        /// <returns>
        /// Returns the passed string without the CF_HTML header.
        /// </returns>
        public static string GetHtmlData(string data = null, bool ignoreClipboard = false)
        {
            try
            {
                if (data == null) return string.Empty;

                int startHTML = GetClipboardParam(data, "StartHTML:");
                int endHTML = GetClipboardParam(data, "EndHTML:");
                // Without valid offsets the data is returned as it is; an end at or before the
                // start also keeps the whole string.
                return startHTML > -1 && endHTML > startHTML ? data.Substring(startHTML, endHTML - startHTML) : data;
            }
            catch (SecurityException)
            {
            }

            // Reached only when reading the data throws a security exception.
            return string.Empty;
        }

        private static int GetClipboardParam(string clip, string name)
        {
            int index = clip.IndexOf(name, StringComparison.OrdinalIgnoreCase);
            if (index > -1)
            {
                index += name.Length;
                // The value runs up to the next line break; a value with no line break after it is
                // treated as absent.
                var newLineIndex = clip.IndexOfAny(new char[] { '\r', '\n' }, index);
                int parameterValue;
                if (newLineIndex > -1 && int.TryParse(clip.Substring(index, newLineIndex - index), out parameterValue))
                {
                    // Offsets past the end are clamped to the string length so Substring cannot
                    // overrun.
                    return Math.Min(parameterValue, clip.Length);
                }
            }
            return -1;
        }

        /// <summary>
        ///  Copies a string to the clipboard that may contain non-ascii or
        ///  unicode characters.
        /// </summary>
        /// <param name="text">
        /// String to copy to the clipboard.
        /// </param>
        /// <param name="copyHtml">
        /// Indicates if the html data should be copied too.
        /// </param>
        public static void SetData(string html, string text, bool copyHtml, string rtf = null)
        {
            try
            {
                // Create UNICODE copy string with Windows standard header providing info on how long it is
                string headerFill = FillZeros(0, 10);
                // The header is measured with zero offsets and an empty body; padding keeps that
                // length equal to the final one.
                int headerLength = string.Format(CopyPlaceholder, headerFill, headerFill, headerFill, headerFill, string.Empty).Length;
                string headerFiller = FillZeros(headerLength, 10);
                // The end offset counts UTF-8 bytes, because the header offsets are byte
                // positions; non-ASCII text would make a character count too short.
                string footerFiller = FillZeros(Encoding.UTF8.GetByteCount(html) + headerLength, 10);
                var startHTML = headerFiller;
                // The fragment has the same bounds as the whole HTML body.
                var endHTML = footerFiller;
                string convertCopyToHtml = string.Format(CopyPlaceholder, headerFiller, footerFiller, startHTML, endHTML, html);

                var dataPackage = new Windows.ApplicationModel.DataTransfer.DataPackage();
                // A null text is replaced by an empty string so plain text is always placed on the
                // clipboard.
                if (text == null)
                    text = "";
                dataPackage.SetText(text);
                if (copyHtml)
                {
                    dataPackage.SetHtmlFormat(convertCopyToHtml);
                    if (rtf != null)
                        dataPackage.SetRtf(rtf);
                }

                Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(dataPackage);
            }
            catch
            {
                // Swallow exceptions generated by a call to Clipboard.SetContent().
            }
        }

        private static string FillZeros(int number, int qty)
        {
            //fill the number with zeros
            var conv = number.ToString();
            // Numbers already at least as long as qty are returned unpadded; 42 with qty 10 gives
            // "0000000042".
            if (conv.Length < qty)
            {
                var builder = new StringBuilder();
                for (var i = 0; i < qty - conv.Length; i++)
                {
                    builder.Append("0");
                }
                builder.Append(conv);
                return builder.ToString();
            }
            return conv;
        }

        #endregion Internal Methods
    }
}
