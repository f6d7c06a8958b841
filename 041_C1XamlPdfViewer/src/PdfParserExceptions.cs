/*
 * Defines a base parser exception and a password subtype, which any catch for the base type also
 * handles.
 */
using System;

namespace C1.Xaml.PdfViewer
{
    public class PdfParserException : Exception
    {
        public PdfParserException(string message)
            : base(message)
        {
        }
    }

    public class PdfPasswordException : PdfParserException
    {
        public PdfPasswordException(string message)
            : base(message)
        {
        }
    }
}
