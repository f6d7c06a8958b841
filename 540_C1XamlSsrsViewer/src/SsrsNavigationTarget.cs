using Windows.Foundation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Event args provided when the viewer navigates to a new report.
    /// </summary>
    public class NavigationTargetEventArgs : Windows.UI.Xaml.RoutedEventArgs
    {
        private SsrsNavigationTarget _ssrsTarget;

        internal NavigationTargetEventArgs(SsrsNavigationTarget ssrsTarget)
        {
            _ssrsTarget = ssrsTarget;
        }

        /// <summary>
        /// Description of the report that was loaded, including path, execution id, page index, zoom level, scrolled position.
        /// </summary>
        public SsrsNavigationTarget SsrsTarget { get { return _ssrsTarget; } }
    }

    /// <summary>
    /// Event args provided when the file has been saved through <see cref="C1SsrsViewer.SaveAs"/> call.
    /// </summary>
    /// <remarks>
    /// Normally, when saving from Windows Universal Apps, you will receive two events (ByFileName and ByLocation).
    /// But when the debugger is attached, you will only receive ByFileName event.
    /// </remarks>
    public class FileSavedNotificationEventArgs : Windows.UI.Xaml.RoutedEventArgs
    {
        private string _header;
        private string _path;

        internal FileSavedNotificationEventArgs(string header, string path)
        {
            _header = header;
            _path = path;
        }

        /// <summary>
        /// Notification header. You can show this header on your completion notification. Normally is "Report has been saved successfully."
        /// </summary>
        public string NotificationHeader { get { return _header; } }

        /// <summary>
        /// Path of the file to be opened. Only available when you are in ByFileName tranmission mode or in Windows and WPF build. Normally, this path is the temporary storage of the system.
        /// <para>If you need the file path in ByLocation mode, please set manually: <code>redirect.FilePath = fileStream.Name;</code></para>
        /// </summary>
        public string FilePath { get { return _path; } }
    }

    /// <summary>
    /// Represents a logical location within the report hierarchy.
    /// </summary>
    public class SsrsNavigationTarget
    {
        /// <summary>
        /// URI location of the report server and report.
        /// </summary>
        public SSRSReportLocationBase Location;

        /// <summary>
        /// URI session location for the report.
        /// </summary>
        internal SSRSSessionReportLocation ContextLocation;

        /// <summary>
        /// Page of the report that was navigated to.
        /// </summary>
        internal int PageIndex;

        /// <summary>
        /// Horizontal scroll position of the report.
        /// </summary>
        internal double OffsetX;

        /// <summary>
        /// Vertical scroll position of the report.
        /// </summary>
        internal double OffsetY;

        /// <summary>
        /// Title of the report.
        /// </summary>
        public string ReportTitle = string.Empty;

        /// <summary>
        /// Zoom level of the report.
        /// </summary>
        internal float Zoom = 1.0f;

        /// <summary>
        /// Used by the decoders, which fill the fields afterwards.
        /// </summary>
        internal SsrsNavigationTarget()
        {
        }

        internal SsrsNavigationTarget(SSRSReportLocationBase location)
        {
            this.Location = location;
        }

        internal SsrsNavigationTarget(SSRSReportLocationBase location, int pageIndex, Point offset)
        {
            this.Location = location;
            this.PageIndex = pageIndex;
            this.OffsetX = offset.X;
            this.OffsetY = offset.Y;
        }

        /// <summary>
        /// Decodes a navigation target from the EncodeAsString output.
        /// </summary>
        /// <param name="et">Encoded information for a navigation target, starting with SSRSReportLocation; or SSRSDrillthroughReportLocation;.</param>
        public static SsrsNavigationTarget DecodeFromString(string et)
        {
            if (et == null)
                return null;
            SsrsNavigationTarget result = null;

            CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
            // Fields are ';'-separated; a report path, server or ID containing ';' would shift
            // every later field. The title is Base64 so it cannot contain ';'.
            string[] args = et.Split(new char[] { ';' });
            int i = 0;
            result = new SsrsNavigationTarget();
            // Layout: type;server;session;path;page;zoom;x;y;title. An empty session field means
            // no session context.
            if (et.StartsWith("SSRSReportLocation;") && args.Length >= 9)
            {
                // An empty session field is skipped so the target carries no session context.
                if (args[2].Length > 0)
                    result.ContextLocation = new SSRSSessionReportLocation(args[1], args[2]);
                result.Location = new SSRSReportLocation(args[1], args[3]);
                result.PageIndex = int.Parse(args[4], ci);
                result.Zoom = float.Parse(args[5], ci);
                result.OffsetX = double.Parse(args[6], ci);
                result.OffsetY = double.Parse(args[7], ci);
                i = 8;
            }
            else if (et.StartsWith("SSRSDrillthroughReportLocation;") && args.Length >= 10)
            {
                if (args[2].Length > 0)
                    result.ContextLocation = new SSRSSessionReportLocation(args[1], args[2]);
                result.Location = new SSRSDrillthroughReportLocation(args[1], args[3], args[4]);
                result.PageIndex = int.Parse(args[5], ci);
                result.Zoom = float.Parse(args[6], ci);
                result.OffsetX = double.Parse(args[7], ci);
                result.OffsetY = double.Parse(args[8], ci);
                i = 9;
            }
            else
            {
                // Unknown prefixes and too few fields yield null; malformed numbers still throw
                // from Parse.
                return null;
            }

            string titleArg = args[i];
            // Base64 output is always at least 4 characters, so anything shorter is treated as no
            // title.
            if (titleArg == null || titleArg.Length < 4)
            {
                result.ReportTitle = string.Empty;
            }
            else
            {
                var bytes = Convert.FromBase64String(titleArg);
                result.ReportTitle = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }

            return result;
        }

        /// <summary>
        /// Encodes the navigation target information as a string for communication between apps. The returned string includes the following properties:
        /// Viewer TypeCode, ReportServer, SessionID, ReportPath or ExecutionID, DrillthroughID, PageIndex, Zoom, OffsetX, OffsetY, Report Title.
        /// </summary>
        public string EncodeAsString()
        {
            var sb = new StringBuilder();
            CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;

            SSRSReportLocationBase loc = this.Location;
            if (loc != null)
            {
                SSRSReportLocation reportLoc = loc as SSRSReportLocation;
                SSRSDrillthroughReportLocation dReportLoc = loc as SSRSDrillthroughReportLocation;

                // A location of any other type gets no type prefix, and DecodeFromString will
                // return null for the result.
                if (reportLoc != null)
                    sb.Append("SSRSReportLocation;");
                else if (dReportLoc != null)
                    sb.Append("SSRSDrillthroughReportLocation;");

                sb.Append(loc.ReportServer).Append(';');
                if (this.ContextLocation != null)
                    sb.Append(this.ContextLocation.SessionID);
                sb.Append(';');

                if (reportLoc != null)
                {
                    sb.Append(reportLoc.ReportPath).Append(';');
                }
                else if (dReportLoc != null)
                {
                    sb.Append(dReportLoc.ExecutionID).Append(';');
                    sb.Append(dReportLoc.DrillthroughID).Append(';');
                }

                sb.Append(this.PageIndex.ToString(ci)).Append(';');
                // Invariant culture keeps the decimal separator '.', so encode and decode agree
                // across locales.
                sb.Append(this.Zoom.ToString(ci)).Append(';');
                sb.Append(this.OffsetX.ToString(ci)).Append(';');
                sb.Append(this.OffsetY.ToString(ci)).Append(';');

                // With no title the string ends in ';', which decodes as an empty title field.
                if (!string.IsNullOrEmpty(this.ReportTitle))
                {
                    var bytes = System.Text.Encoding.UTF8.GetBytes(this.ReportTitle);
                    sb.Append(Convert.ToBase64String(bytes));
                }
            }
            // Returns an empty string when there is no location.
            return sb.ToString();
        }

        /// <summary>
        /// Loads information from a page state into a new navigation target.
        /// </summary>
        /// <param name="pageState">Dictionary to use as the page state.</param>
        /// <param name="prefix">Keys in the dictionary will be prefixed with this value. Useful for using multiple NavigationTarget objects in the same container.</param>
        public static SsrsNavigationTarget LoadFromPageState(Dictionary<string, object> pageState, string prefix = "")
        {
            if (pageState == null)
            {
                return null;
            }
            if (prefix == null)
            {
                prefix = string.Empty;
            }
            object value;
            if (!pageState.TryGetValue(prefix + "ReportServer", out value))
            {
                return null;
            }
            // A server is required; without it, or without a report path or execution id, no
            // target is returned.
            string reportServer = value as string;
            if (string.IsNullOrEmpty(reportServer))
            {
                return null;
            }

            string reportPath = null;
            if (pageState.TryGetValue(prefix + "ReportPath", out value))
            {
                reportPath = value as string;
            }
            
            string sessionID = null;
            if (pageState.TryGetValue(prefix + "SessionID", out value))
            {
                sessionID = value as string;
            }

            string executionID = null;
            if (pageState.TryGetValue(prefix + "ExecutionID", out value))
            {
                executionID = value as string;
            }

            string drillthroughID = null;
            if (pageState.TryGetValue(prefix + "DrillthroughID", out value))
            {
                drillthroughID = value as string;
            }

            var result = new SsrsNavigationTarget();
            if (!string.IsNullOrEmpty(sessionID))
            {
                result.ContextLocation = new SSRSSessionReportLocation(reportServer, sessionID);
            }
            // A report path takes precedence over an execution id when both are stored.
            if (!string.IsNullOrEmpty(reportPath))
            {
                result.Location = new SSRSReportLocation(reportServer, reportPath);
            }
            else if (!string.IsNullOrEmpty(executionID))
            {
                result.Location = new SSRSDrillthroughReportLocation(reportServer, executionID, drillthroughID);
            }
            else
            {
                return null;
            }


            if (pageState.TryGetValue(prefix + "ReportTitle", out value))
            {
                // Cast, not 'as', so a non-string title throws here.
                result.ReportTitle = (string)value;
            }
            // Values of any other type are ignored so defaults remain.
            if (pageState.TryGetValue(prefix + "PageIndex", out value) && value is int)
            {
                result.PageIndex = (int)value;
            }
            if (pageState.TryGetValue(prefix + "Zoom", out value) && value is float)
            {
                result.Zoom = (float)value;
            }
            if (pageState.TryGetValue(prefix + "OffsetX", out value) && value is double)
            {
                result.OffsetX = (double)value;
            }
            if (pageState.TryGetValue(prefix + "OffsetY", out value) && value is double)
            {
                result.OffsetY = (double)value;
            }

            return result;
        }

        /// <summary>
        /// Saves information to a page state from this object.
        /// </summary>
        /// <param name="pageState">Dictionary to use as the page state.</param>
        /// <param name="prefix">Keys in the dictionary will be prefixed with this value. Useful for using multiple NavigationTarget objects in the same container.</param>
        public void SaveToPageState(Dictionary<string, object> pageState, string prefix = "")
        {
            if (pageState == null)
            {
                return;
            }
            if (prefix == null)
            {
                prefix = string.Empty;
            }
            // Location must be set; this throws when it is null.
            pageState[prefix + "ReportServer"] = Location.ReportServer;
            if (ContextLocation != null)
            {
                pageState[prefix + "SessionID"] = ContextLocation.SessionID;
            }
            else
            {
                pageState.Remove(prefix + "SessionID");
            }
            var reportLoc = Location as SSRSReportLocation;
            if (reportLoc != null)
            {
                pageState[prefix + "ReportPath"] = reportLoc.ReportPath;
            }
            else
            {
                var dReportLoc = Location as SSRSDrillthroughReportLocation;
                if (dReportLoc != null)
                {
                    pageState.Remove(prefix + "ReportPath");
                    pageState[prefix + "ExecutionID"] = dReportLoc.ExecutionID;
                    pageState[prefix + "DrillthroughID"] = dReportLoc.DrillthroughID;
                }
            }
            if (!string.IsNullOrEmpty(ReportTitle))
            {
                pageState[prefix + "ReportTitle"] = ReportTitle;
            }
            // Default values are not written, so loading with the same prefix restores the same
            // defaults. Stale title, page, zoom and offset keys from an earlier save are not removed.
            if (PageIndex > 0)
            {
                pageState[prefix + "PageIndex"] = PageIndex;
            }
            if (Zoom != 1)
            {
                pageState[prefix + "Zoom"] = Zoom;
            }
            if (OffsetX != 0)
            {
                pageState[prefix + "OffsetX"] = OffsetX;
            }
            if (OffsetY != 0)
            {
                pageState[prefix + "OffsetY"] = OffsetY;
            }
        }
    }
}
