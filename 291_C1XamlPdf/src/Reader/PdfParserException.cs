/*
 * Two message-only exceptions; catching PdfParserException also catches PdfPasswordException,
 * which derives from it.
 */
using System;

namespace C1.Xaml.Pdf.Reader
{
    class PdfParserException : Exception
    {
        public PdfParserException(string message) : base(message) { }
    }

    class PdfPasswordException : PdfParserException
    {
        public PdfPasswordException(string message) : base(message) { }
    }
}
