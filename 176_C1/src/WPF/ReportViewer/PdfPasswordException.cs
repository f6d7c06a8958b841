/*
 * A parser exception for password failures, which callers can catch by its type.
 */
namespace C1.WPF.ReportViewer
{
    public class PdfPasswordException : PdfParserException
    {
        public PdfPasswordException(string message) : base(message) { }
    }
}
