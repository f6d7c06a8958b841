// Written from its callers (291_C1XamlPdf's PdfObject, outline, name tree, actions and destinations, which read the
// document through this parser): decoding a text string's bytes, which this version of the parser leaves to
// PdfEncoding.
namespace C1.Xaml.PdfViewer
{
    partial class PdfParser
    {
        /// <summary>A text string's bytes as text (UTF-16BE with its mark, else PDFDocEncoding).</summary>
        internal static string GetString(byte[] bytes)
        {
            return PdfEncoding.GetString(bytes);
        }
    }
}
