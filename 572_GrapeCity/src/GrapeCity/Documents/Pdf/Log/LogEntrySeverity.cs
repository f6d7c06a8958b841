/*
 * Log entry severities, ordered from Info (0) to Critical (3), and hidden from editor browsing.
 */
using GrapeCity.Documents.Pdf.Spec;
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.Log
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal enum LogEntrySeverity
    {
        Info,
        Warning,
        Error,
        Critical
    }
}
