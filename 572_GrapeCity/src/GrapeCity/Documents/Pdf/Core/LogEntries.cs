// Two log entries that the PDF library's functions write (an object whose content is invalid, an object kind not
// implemented), written from their callers beside the entries of Log/LogEntry.cs.
namespace GrapeCity.Documents.Pdf
{
    using GrapeCity.Documents.Pdf.Log;

    /// <summary>
    /// A warning that an object's content is invalid: the object's type and id, and what is wrong.
    /// </summary>
    internal class LogEntryInvalidObjectContent : LogEntry
    {
        public LogEntryInvalidObjectContent(object obj, string error)
            : base(LogEntrySeverity.Warning, string.Format("Invalid content of {0}: {1}", Describe(obj), error))
        {
        }

        internal static string Describe(object obj)
        {
            var id = GrapeCity.Documents.Pdf.Parser.PdfWrapperUtils.GetObjID(obj);
            var name = obj?.GetType().Name ?? "null";
            return id.IsEmpty() ? name : string.Format("{0} [{1}]", name, id);
        }
    }

    /// <summary>
    /// A warning that an object kind is read but not implemented.
    /// </summary>
    internal class LogEntryObjectNotImplemented : LogEntry
    {
        public LogEntryObjectNotImplemented(object obj)
            : base(LogEntrySeverity.Warning, string.Format("{0} is not implemented.", LogEntryInvalidObjectContent.Describe(obj)))
        {
        }
    }
}
