// Written from their callers (BraneLia.PublicApi.cs: the report's StartSection, PrintSection, StartPage, EndPage, ReportError and
// GetScriptObject events, raised by the report engine linked from 476): the events' delegate types.
namespace C1.Win.FlexReport
{
    /// <summary>Handles the report's section and page events.</summary>
    public delegate void ReportEventHandler(object sender, ReportEventArgs e);

    /// <summary>Handles a script error raised while the report is generated.</summary>
    public delegate void ReportErrorEventHandler(object sender, ReportErrorEventArgs e);

    /// <summary>Handles the request for a script object the report's scripts name.</summary>
    public delegate void ReportGetScriptObjectEventHandler(object sender, ReportGetScriptObjectEventArgs e);
}
