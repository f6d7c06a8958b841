/*
 * Signals a failure while parsing a PDF document, carrying only a message.
 */
using System;

namespace C1.WPF.ReportViewer
{
    public class PdfParserException : Exception
    {
        public PdfParserException(string message) : base(message) { }
    }
}
