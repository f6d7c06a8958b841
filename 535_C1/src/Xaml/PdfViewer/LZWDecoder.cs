// Written from its caller (PdfPage.ReadInlineImage: an inline image's LZWDecode filter): LZW decoding into a stream,
// a broken code reported through the parser's error action (ParsingError) instead of thrown. The decoding itself is
// PdfDecoder's (C1.Xaml.Pdf), which the streams' filters use.
using System;
using System.IO;

namespace C1.Xaml.PdfViewer
{
    internal class LZWDecoder
    {
        readonly Action<object, ParsingErrorEventArgs> _errorAction;

        public LZWDecoder(Action<object, ParsingErrorEventArgs> errorAction)
        {
            _errorAction = errorAction;
        }

        /// <summary>Writes the decoded bytes to <paramref name="output"/>; on a broken code, nothing, and the error is reported.</summary>
        public void Decode(byte[] data, Stream output)
        {
            try
            {
                var decoded = C1.Xaml.Pdf.PdfDecoder.LzwDecode(data);
                output.Write(decoded, 0, decoded.Length);
            }
            catch (PdfParserException ex)
            {
                if (_errorAction == null)
                    throw;
                _errorAction(this, new ParsingErrorEventArgs(ex));
            }
        }
    }
}
