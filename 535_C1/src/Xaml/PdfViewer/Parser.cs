/*
 * Exception types for the PDF reader: PdfParserException for content it cannot parse or does not
 * support, and PdfPasswordException deriving from it.
 */
using System;
using Windows.Foundation;
using Windows.Globalization.DateTimeFormatting;
using Windows.Security.Cryptography;
using Windows.Storage.Streams;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Panel = Windows.UI.Xaml.Controls.Panel;

namespace C1.Xaml.PdfViewer
{
    using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
    using ICSharpCode.SharpZipLib.Zip.Compression;

    public class PdfParserException : Exception
    {
        public PdfParserException(String message)
                : base(message)
        {
        }
    }

    /// <summary>
    /// Deriving from PdfParserException means a handler for parse errors also catches password
    /// failures, such as an unsupported revision.
    /// </summary>
    public class PdfPasswordException : PdfParserException
    {
        public PdfPasswordException(String message)
                : base(message)
        {
        }
    }
}
