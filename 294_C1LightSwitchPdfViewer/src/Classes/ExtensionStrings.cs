/// <summary>
/// Holds the viewer's user-facing text as string constants: status captions for loading a file,
/// URL, report list or report, error messages for each load, render or parameter step that can
/// fail, and the two captions of a multi-value parameter control. The C1License enum declared here
/// carries two long members, Value and Trial.
/// </summary>
public enum C1License : long
{
    Value = 626089824000000000,
    Trial = 30
}

namespace C1.LightSwitch.PdfViewer.Classes
{
    internal static class Strings
    {
        public const string LoadingFile = "Loading file";
        public const string LoadingUrl = "Loading url";
        public const string LoadingReportsTree = "Loading reports list";
        public const string LoadingReport = "Loading report";
        public const string Error = "Error";
        public static class Errors
        {
            public const string InvalidParameters     = "Invalid parameters.";
            /// <summary>
            /// This is a composite format string. {0} receives the source text, so it must go
            /// through string.Format or an equivalent, and any literal brace added to the text
            /// would need doubling.
            /// </summary>
            public const string UpdateFromStringField= "Can not load document from \"{0}\".";
            public const string ListChildren          = "Can not load list of reports from server.";
            public const string LoadReport            = "Can not start report rendering.";
            public const string SetExecutionParameters= "Can not set values of report parameters.";
            public const string LoadRenderedReport    = "Can not load rendered report.";
            public const string Render                = "Can not get rendered content of report.";
            public const string GetReportParameters   = "Can not get report parameters.";
            public const string LoadFromUrl           = "Can not load document from URL.";
            public const string LoadFromFile          = "Can not load document from file.";
            public const string UpdateContentFromBinaryField = "Can not load document from database.";
            public const string UnsupportedDataLocation= "Unknown type of data location \"{0}\".";
            /// <summary>
            /// The \r\n in this message and the next two puts the formatted {0} value on its own
            /// line below the caption.
            /// </summary>
            public const string FileNotFound          = "File not found:\r\n{0}";
            public const string InvalidUrl            = "Invalid URL:\r\n{0}";
            public const string InvalidSSRSAddress    = "Invalid address of MS Reporting Services:\r\n{0}";
        }

        public static class MultiValueParameterControl
        { 
            public const string AllValues = "All values";
            public const string ValuesNotSelected = "Values not selected";
        }       
    }
}
