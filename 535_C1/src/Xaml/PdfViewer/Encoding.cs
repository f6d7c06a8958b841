// Written from its callers (PdfParser, PdfPage, PdfPageElement, PdfEncoding: Encoding.Default for the binary readers
// over a document's bytes and for tokens read from them; Encoding.BigEndianUnicode and UTF8 through the base class):
// the viewer's text encoding of PDF bytes is one character a byte (ISO-8859-1, .NET's Latin1: a character above 255
// is written as '?'), so that a document's bytes pass through a BinaryReader and a token's text unchanged. The viewer
// names it in its own namespace because the Windows Store profile it was written for has no Encoding.Default (on
// .NET, Encoding.Default is UTF-8, which would join bytes). The Windows Forms reader's counterpart is 424_C1's
// C1.TorveRex.Reader.Encoding (Windows-1252).
namespace C1.Xaml.PdfViewer
{
    internal abstract class Encoding : System.Text.Encoding
    {
        /// <summary>Bytes as characters 0-255 and back.</summary>
        public static new System.Text.Encoding Default { get { return Latin1; } }
    }
}
