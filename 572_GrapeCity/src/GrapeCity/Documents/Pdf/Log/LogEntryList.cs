/*
 * Ordered list of log entries, appended to and scanned by index in Log.
 */
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Log
{
    internal class LogEntryList : List<LogEntryBase>
    {
    }
}
