/*
 * Shows a PDF document inside a LightSwitch screen, taking it from a binary field or from a string
 * field that names a file, a URL or a Reporting Services report. Each change of the bound item's
 * Value runs UpdateContent, which cancels pending requests and picks a loader by field type;
 * string values are parsed into one of the private data-location classes and handed to
 * LoadFromFile, LoadFromUrl or LoadFromSSRS. Reporting Services loading is an asynchronous chain:
 * the catalog is listed into the reports tree while report parameters are fetched, a parameters
 * panel is built, and LoadReport, SetExecutionParameters and Render follow each other through
 * completion handlers before the PDF bytes reach the viewer. Progress and failures are shown as
 * StateBase objects in three overlay grids whose templates are chosen by type name. Dependency
 * properties bound to the item's Properties dictionary forward display settings to the inner
 * viewer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.LightSwitch.Presentation;
using Microsoft.LightSwitch.Model;
using C1.Silverlight;
using C1.Silverlight.Extended;
using C1.Silverlight.PdfViewer;
using C1.Silverlight.DateTimeEditors;
using C1.LightSwitch.PdfViewer.Classes;
using C1.LightSwitch.PdfViewer.Classes.Controls;
using C1.LightSwitch.PdfViewer.ReportingService;
using C1.LightSwitch.PdfViewer.ReportExecution;




namespace C1.LightSwitch.PdfViewer.Presentation.Controls
{
    public partial class TorveRexViewer : UserControl, IContentVisual
    {
        /// <summary>Identifies the <see cref="C1LicenseProperty"/> dependency property.</summary>
        public static readonly DependencyProperty C1LicenseProperty = 
			DependencyProperty.Register("C1LicenseProperty", typeof(string), typeof(TorveRexViewer), 
            new PropertyMetadata(string.Empty, OnC1LicensePropertyChanged));
        
		/// <summary>Identifies the <see cref="DataLocationTypeProperty"/> dependency property.</summary>
        public static readonly DependencyProperty DataLocationTypeProperty = 
			DependencyProperty.Register("DataLocationTypeProperty", typeof(DataLocationType), typeof(TorveRexViewer), 
            new PropertyMetadata(DataLocationType.Auto, OnDataLocationTypePropertyChanged));
        
		/// <summary>Identifies the <see cref="ShowErrorMessagesProperty"/> dependency property.</summary>
        public static readonly DependencyProperty ShowErrorMessagesProperty = 
			DependencyProperty.Register("ShowErrorMessagesProperty", typeof(bool), typeof(TorveRexViewer), 
            new PropertyMetadata(true, OnShowErrorMessagesPropertyChanged));
        
		/// <summary>Identifies the <see cref="ZoomProperty"/> dependency property.</summary>
        public static readonly DependencyProperty ZoomProperty = 
			DependencyProperty.Register("ZoomProperty", typeof(double), typeof(TorveRexViewer), 
            new PropertyMetadata(1.0, OnZoomPropertyChanged));
        
		/// <summary>Identifies the <see cref="ToolbarVisibleProperty"/> dependency property.</summary>
        public static readonly DependencyProperty ToolbarVisibleProperty = 
			DependencyProperty.Register("ToolbarVisibleProperty", typeof(bool), typeof(TorveRexViewer), 
            new PropertyMetadata(true, OnToolbarVisiblePropertyChanged));

        /// <summary>Identifies the <see cref="ViewModeProperty"/> dependency property.</summary>
		public static readonly DependencyProperty ViewModeProperty =
			DependencyProperty.Register("ViewModeProperty", typeof(ViewMode), typeof(TorveRexViewer), 
			new PropertyMetadata(default(ViewMode), OnViewModePropertyChanged));

        /// <summary>Identifies the <see cref="HorizontalScrollBarVisibilityProperty"/> dependency property.</summary>
		public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = 
			DependencyProperty.Register("HorizontalScrollBarVisibilityProperty", typeof(ScrollBarVisibility), typeof(TorveRexViewer), 
            new PropertyMetadata(ScrollBarVisibility.Auto, OnHorizontalScrollBarVisibilityPropertyChanged));
        
		/// <summary>Identifies the <see cref="VerticalScrollBarVisibilityProperty"/> dependency property.</summary>
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = 
			DependencyProperty.Register("VerticalScrollBarVisibilityProperty", typeof(ScrollBarVisibility), typeof(TorveRexViewer), 
            new PropertyMetadata(ScrollBarVisibility.Auto, OnVerticalScrollBarVisibilityPropertyChanged));

        /// <summary>Identifies the <see cref="SelectionBackgroundColorProperty"/> dependency property.</summary>
		public static readonly DependencyProperty SelectionBackgroundColorProperty =
			DependencyProperty.Register("SelectionBackgroundColorProperty", typeof(Color), typeof(TorveRexViewer), 
			new PropertyMetadata(Color.FromArgb(127, 0, 96, 240), OnSelectionBackgroundColorPropertyChanged));

        /// <summary>Identifies the <see cref="PageSeparationProperty"/> dependency property.</summary>
		public static readonly DependencyProperty PageSeparationProperty =
			DependencyProperty.Register("PageSeparationProperty", typeof(Thickness), typeof(TorveRexViewer), 
			new PropertyMetadata(new Thickness(4), OnPageSeparationPropertyChanged));

        #region private types

        /// <summary>
        /// Passed as the userState of LoadReportAsync and then handed on unchanged to
        /// SetExecutionParametersAsync and RenderAsync, so every completion handler in the
        /// execution chain knows which ReportItem it works for and can name its Path in an error
        /// state.
        /// </summary>
        private class RenderReportCallback
        {
            public ReportItem ReportItem;
            /// <summary>
            /// Both call sites set RenderButton; the completion handlers read only ReportItem.
            /// </summary>
            public RenderReason Reason;
            
            public RenderReportCallback(ReportItem reportItem, RenderReason reason)
            {
                this.ReportItem = reportItem;
                this.Reason = reason;
            }
        }

        #region data locations

        /// <summary>
        /// Common base for the three parsed kinds of document source; UpdateContentFromStringField
        /// tells them apart with type tests, not through members of this class.
        /// </summary>
        private abstract class DataLocationBase
        {
            protected DataLocationBase()
            {
            }
        }

        /// <summary>
        /// A document source that is a path to an existing local file.
        /// </summary>
        private class FileDataLocation : DataLocationBase
        {
            public string FileName;

            public FileDataLocation(string fileName)
            {
                this.FileName = fileName;
            }

            /// <summary>
            /// Succeeds only when File.Exists reports the path, so a missing or unreachable path
            /// yields null and lets TryParseDataLocationType go on to the URL and Reporting
            /// Services forms.
            /// </summary>
            public static FileDataLocation TryParse(string s)
            {
                if (!File.Exists(s))
                {
                    return null;
                }

                return new FileDataLocation(s);
            }

            /// <summary>
            /// Used when DataLocationType is forced to FileName; the thrown message shows the path
            /// on its own line and is caught by UpdateContentFromStringField, which wraps it in an
            /// ErrorException state.
            /// </summary>
            public static FileDataLocation Parse(string s)
            {
                FileDataLocation val = TryParse(s);

                if (val == null)
                {
                    throw new Exception(string.Format("File not found:\r\n{0}", s));
                }

                return val;
            }
        }

        /// <summary>
        /// A document source read over HTTP by the shared WebClient.
        /// </summary>
        private class UrlDataLocation : DataLocationBase
        {
            public Uri Uri;

            public UrlDataLocation(Uri uri)
            {
                this.Uri = uri;
            }

            /// <summary>
            /// Uses UriKind.RelativeOrAbsolute, so relative text is accepted as well as absolute
            /// URLs; only strings that Uri.TryCreate rejects give null.
            /// </summary>
            public static UrlDataLocation TryParse(string s)
            {
                Uri u;

                if (!Uri.TryCreate(s, UriKind.RelativeOrAbsolute, out u))
                {
                    return null;
                }

                return new UrlDataLocation(u);
            }

            /// <summary>
            /// Used when DataLocationType is forced to Url; the exception is turned into an error
            /// state by the caller's catch.
            /// </summary>
            public static UrlDataLocation Parse(string s)
            {
                UrlDataLocation val = TryParse(s);

                if (val == null)
                {
                    throw new Exception(string.Format("Invalid URL:\r\n{0}", s));
                }

                return val;
            }
        }

        /// <summary>
        /// A Reporting Services location: Server is the base address that the two .asmx endpoint
        /// names are appended to, ReportPath may be null or empty to show only the reports tree,
        /// and Parameters holds name/value pairs taken from the location string.
        /// </summary>
        private class SSRSDataLocation : DataLocationBase
        {
            public string Server;
            public string ReportPath;
            public List<Parameter> Parameters;

            /// <summary>
            /// Used for tree clicks, where only the path is known; Server and Parameters stay null,
            /// so GetReportParametersCompleted falls back to default values and its error state
            /// carries no server.
            /// </summary>
            public SSRSDataLocation(string reportPath)
            {
                this.ReportPath = reportPath;
            }


            public SSRSDataLocation(string server, string reportPath, List<Parameter> parameters)
            {
                this.Server = server;
                this.ReportPath = reportPath;
                this.Parameters = parameters;
            }

            /// <summary>
            /// Reads from i up to the next '=', trims the key and moves i just past the '=';
            /// returns null and leaves i unchanged when no '=' follows, which TryParse then treats
            /// as an unknown key. For "Server=srv;Report=/a" at i = 0 it finds '=' at 6, returns
            /// "Server" and sets i to 7.
            /// </summary>
            private static string GetKey(string s, ref int i)
            {
                int n = s.IndexOf('=', i);

                if (n < 0)
                {
                    return null;
                }

                string key = s.Substring(i, n - i).Trim();
                i = n + 1;
                return key;
            }

            /// <summary>
            /// Reads from i up to the next ';', or to the end when none follows, without trimming,
            /// and moves i past the ';' or to the string length, which ends the TryParse loop.
            /// Continuing the GetKey example from i = 7, it finds ';' at 10, returns "srv" and sets
            /// i to 11; the next key is "Report" and its value "/a" runs to the end.
            /// </summary>
            private static string GetValue(string s, ref int i)
            {
                string value;
                int n = s.IndexOf(';', i);

                if (n < 0)
                {
                    value = s.Substring(i);
                    i = s.Length;
                }
                else
                {
                    value = s.Substring(i, n - i);
                    i = n + 1;
                }

                return value;
            }

            /// <summary>
            /// Turns null into an empty string and drops one trailing '/', so "folder/" becomes
            /// "folder"; only the last character is removed, so "folder//" keeps one slash.
            /// </summary>
            private static string CheckPath(string s)
            {
                if (s == null)
                {
                    return string.Empty;
                }

                if (s.EndsWith("/"))
                {
                    return s.Substring(0, s.Length - 1);
                }

                return s;
            }

            public static SSRSDataLocation TryParse(string s)
            {
                // [Server=server-name;] Report=report-path [; Parameter=parameter-name;parameter-value]
                // server (optional) - URL of Reporting Services Web service;
                // report (required) - Path of report on the report server;
                // parameter (optional) - One or more report parameter values, where parameter-name is the name of the report parameter 
                // and parameter-value is the parameter value. repeat to specify multiple parameters.

                string server = null, reportPath = null;
                List<Parameter> parameters = null;
                int i = 0;
                // Cleared by an unknown key or by a parameter with an empty name; such a string is
                // then re-read as a URL below instead of failing outright.
                bool valid = true;

                while (i < s.Length)
                {
                    string key = GetKey(s, ref i);

                    // Keys are compared ignoring case, and a later key of the same kind overwrites
                    // an earlier value.
                    if (string.Compare(key, "server", true) == 0)
                    {
                        server = GetValue(s, ref i);
                    }
                    else if (string.Compare(key, "report", true) == 0)
                    {
                        reportPath = GetValue(s, ref i);
                    }
                    else if (string.Compare(key, "parameter", true) == 0)
                    {
                        // A parameter consumes two values in a row, the name and then the value,
                        // each ended by ';', as in Parameter=Region;North which gives name
                        // "Region" and value "North".
                        string name = GetValue(s, ref i);
                        string value = GetValue(s, ref i);

                        if (string.IsNullOrEmpty(name))
                        {
                            valid = false;
                            break;
                        }

                        if (parameters == null)
                        {
                            parameters = new List<Parameter>();
                        }

                        parameters.Add(new Parameter(name, value));
                    }
                    else
                    {
                        valid = false;
                        break;
                    }
                }

                // The key-value form is accepted only with a non-empty server; a string that names
                // just a report drops to the URL split, where the whole text is treated as an
                // address.
                if (valid && !string.IsNullOrEmpty(server))
                {
                    return new SSRSDataLocation(CheckPath(server), CheckPath(reportPath), parameters);
                }

                //////////////////////////////////////////////////////////////
                // try to parse sting as full URL
                Uri u;

                // If Uri.TryCreate rejects the string no location can be built, and this is the
                // only place TryParse returns null.
                if (!Uri.TryCreate(s, UriKind.RelativeOrAbsolute, out u))
                {
                    return null;
                }

                // Trimmed only for the URL split; the key reading above trims each key on its own.
                s = s.Trim();

                // skip "//" from the server name
                i = s.IndexOf("//");

                // Without "//" the search for the end of the server name starts at the beginning
                // of the string.
                if (i < 0)
                {
                    i = 0;
                }
                else
                {
                    i += 2;
                }

                // skip server name
                i = s.IndexOf("/", i);

                // No '/' after the server name: the whole string becomes the server with no
                // report, so LoadFromSSRS shows just the reports tree.
                if (i < 0)
                {
                    return new SSRSDataLocation(CheckPath(s), null, null);
                }

                // skip virtual path 
                i = s.IndexOf("/", i + 1);

                // Only a server and one path segment, the virtual directory, are present, so again
                // the whole string becomes the server with no report.
                if (i < 0)
                {
                    return new SSRSDataLocation(CheckPath(s), null, null);
                }

                // take part of URL before virtual path as "server" and the rest as "reportPath"
                server = CheckPath(s.Substring(0, i));
                // For a URL whose path is /vdir/folder/rpt, server ends just before the '/' that
                // follows vdir and reportPath is folder/rpt; CheckReportPath adds the leading '/'
                // later.
                reportPath = CheckPath(s.Substring(i + 1));
                return new SSRSDataLocation(CheckPath(server), CheckPath(reportPath), null);
            }

            /// <summary>
            /// Used when DataLocationType is MSReportingServices; TryParse gives null only when
            /// Uri.TryCreate rejects the string, and that case becomes an exception here.
            /// </summary>
            public static SSRSDataLocation Parse(string s)
            {
                SSRSDataLocation val = TryParse(s);

                if (val == null)
                {
                    throw new Exception(string.Format("Invalid address of MS Reporting Services:\r\n{0}", s));
                }

                return val;
            }
            
        }

        #endregion

        /// <summary>
        /// Name/value pair taken from a location string; GetReportParametersCompleted matches it to
        /// server parameters by name, ignoring case.
        /// </summary>
        private class Parameter
        {
            public string Name;
            public string Value;

            public Parameter(string name, string value)
            {
                this.Name = name;
                this.Value = value;
            }
        }

        #endregion


        #region public types

        /// <summary>
        /// Base of the objects shown in the three state overlays; SetState puts the object into a
        /// ContentControl and picks the DataTemplate resource whose key is TemplateName, so an
        /// ErrorSSRSReportFault looks up "ErrorSSRSReportFaultTemplate".
        /// </summary>
        public abstract class StateBase
        {
            public virtual string TemplateName
            {
                get
                {
                    return this.GetType().Name + "Template";
                }
            }
            protected StateBase()
            {
            }
        }

        /// <summary>
        /// Shown while a binary field is loaded; it carries no data, so its template can show only
        /// a generic message.
        /// </summary>
        public class Loading : StateBase
        {
            public Loading()
                : base()
            {
            }
        }

        /// <summary>
        /// Loading state that also tells what is being loaded (Caption) and from where (Source),
        /// such as a file name, a URL or a report path.
        /// </summary>
        public class LoadingFrom : Loading
        {
            private string _caption;
            private string _source;
            public LoadingFrom(string caption, string source)
                : base()
            {
                _caption = caption;
                _source = source;
            }
            public string Caption
            {
                get
                {
                    return _caption;
                }
            }
            public string Source
            {
                get
                {
                    return _source;
                }
            }
        }

        /// <summary>
        /// Any state of this type or a subclass is suppressed when ShowErrorMessages is false; see
        /// SetState for how each overlay handles that.
        /// </summary>
        public class Error : StateBase
        {
            private string _description;
            public Error(string description)
                : base()
            {
                _description = description;
            }
            public string Description
            {
                get
                {
                    return _description;
                }
            }
        }

        /// <summary>
        /// Adds the caught exception; ExceptionType and ExceptionMessage return empty strings when
        /// it is null, so templates can bind to them without null checks.
        /// </summary>
        public class ErrorException : Error
        {
            private Exception _exception;
            public ErrorException(string description, Exception exception)
                : base(description)
            {
                _exception = exception;
            }
            public Exception Exception
            {
                get
                {
                    return _exception;
                }
            }
            public string ExceptionType
            {
                get
                {
                    if (_exception != null)
                    {
                        return _exception.GetType().Name;
                    }
                    return string.Empty;
                }
            }
            public string ExceptionMessage
            {
                get
                {
                    if (_exception != null)
                    {
                        return _exception.Message;
                    }
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Error of a Reporting Services call tied to a server but not to a report, used when
        /// listing the catalog fails.
        /// </summary>
        public class ErrorSSRSFault : ErrorException
        {
            private string _server;
            public ErrorSSRSFault(string description, Exception exception, string server)
                : base(description, exception)
            {
                _server = server;
            }
            public string Server
            {
                get
                {
                    return _server;
                }
            }
        }

        /// <summary>
        /// Error of a call about one report; Server is null when the parameters of a report clicked
        /// in the tree fail to load, because that location has no server.
        /// </summary>
        public class ErrorSSRSReportFault : ErrorSSRSFault
        {
            private string _report;
            public ErrorSSRSReportFault(string description, Exception exception, string server, string report)
                : base(description, exception, server)
            {
                _report = report;
            }
            public string Report
            {
                get
                {
                    return _report;
                }
            }
        }

        #endregion


        /// <summary>
        /// Width in pixels given to the reports tree column when it is shown and no earlier width
        /// has been remembered.
        /// </summary>
        const double c_DefReportsTreeWidth = 250.0;
        /// <summary>
        /// Number of parameters placed side by side in one row of the parameters panel; the row and
        /// column arithmetic in UpdateParametersPanel is built on it.
        /// </summary>
        const int c_ParametersGridColCount = 2;


        /// <summary>
        /// Read from the item's Properties when the control loads and kept up to date by the
        /// C1License property; passed to C1NagScreen.Validate.
        /// </summary>
        private string _c1License;
        /// <summary>
        /// Chooses how UpdateContentFromStringField reads the string value; Auto tries each kind of
        /// location in turn.
        /// </summary>
        private DataLocationType _dataLocationType;
        /// <summary>
        /// Read by SetState each time a state is set; changing it does not re-template a state that
        /// is already shown.
        /// </summary>
        private bool _showErrorMessages = true;
        /// <summary>
        /// Catalog of the current server, shared by the reports tree, ListChildrenCompleted and
        /// GetReportParametersCompleted; cleared when the server changes.
        /// </summary>
        private ReportItemList _reports = new ReportItemList();
        /// <summary>
        /// Editors currently in gParameters, in prompt order; btnRender_Click copies their values
        /// back into the parameters.
        /// </summary>
        private List<ParameterControl> _parameterControls = new List<ParameterControl>();
        /// <summary>
        /// Created on the first URL load and reused afterwards, so its single completion handler is
        /// attached once.
        /// </summary>
        private WebClient _webClient;
        /// <summary>
        /// Server whose clients and catalog are current; LoadFromSSRS rebuilds both only when a
        /// location names a different server, and setting this to null forces a rebuild.
        /// </summary>
        private string _currentSSRSServer;
        /// <summary>
        /// Catalog and parameter client for ReportService2005.asmx, created by LoadFromSSRS.
        /// </summary>
        private ReportingService2005SoapClient _reportingService;
        /// <summary>
        /// Execution client for ReportExecution2005.asmx, running LoadReport,
        /// SetExecutionParameters and Render in turn.
        /// </summary>
        private ReportExecutionServiceSoapClient _reportExecution;

        /// <summary>
        /// Last width of the visible reports tree, kept by tvReports_SizeChanged; 0 until the tree
        /// has been sized, which selects the default width.
        /// </summary>
        private double _lastReportsTreeWidth;
        /// <summary>
        /// Report last opened; read by the Render button, which only closes the document while this
        /// is null.
        /// </summary>
        private ReportItem _currentReport;
        /// <summary>
        /// Set on the first Loaded event so that later Loaded events neither subscribe to
        /// PropertyChanged again nor reload the content.
        /// </summary>
        private bool _loaded;


        /// <summary>Creates new instance of <see cref="TorveRexViewer"/>.</summary>
        public TorveRexViewer()
        {
            // Must run first so the named elements used below, such as Viewer, exist before
            // CloseDocument touches them.
            InitializeComponent();

            // Each binding path indexes the Properties dictionary of the DataContext by the
            // extension's property id, so the change callbacks below forward the designer's
            // settings to the inner viewer.
            this.SetBinding(TorveRexViewer.C1LicenseProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/C1LicenseProperty]"));
            this.SetBinding(TorveRexViewer.DataLocationTypeProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/DataLocationTypeProperty]"));
            this.SetBinding(TorveRexViewer.ShowErrorMessagesProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/ShowErrorMessagesProperty]"));

            this.SetBinding(TorveRexViewer.ZoomProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/ZoomProperty]"));
            this.SetBinding(TorveRexViewer.ToolbarVisibleProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/ToolbarVisibleProperty]"));
            this.SetBinding(TorveRexViewer.ViewModeProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/ViewModeProperty]"));
            this.SetBinding(TorveRexViewer.HorizontalScrollBarVisibilityProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/HorizontalScrollBarVisibilityProperty]"));
            this.SetBinding(TorveRexViewer.VerticalScrollBarVisibilityProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/VerticalScrollBarVisibilityProperty]"));
            this.SetBinding(TorveRexViewer.SelectionBackgroundColorProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/SelectionBackgroundColorProperty]"));
            this.SetBinding(TorveRexViewer.PageSeparationProperty,
                new System.Windows.Data.Binding("Properties[C1.LightSwitch.PdfViewer:TorveRexViewer/PageSeparationProperty]"));

            // Content is first read in the Loaded handler, once the DataContext is available.
            this.Loaded += new RoutedEventHandler(TorveRexViewer_Loaded);
            WebRequest.RegisterPrefix("http://", System.Net.Browser.WebRequestCreator.ClientHttp);
            // Starts with every overlay, the reports tree and the parameters panel hidden.
            CloseDocument();
        }

        /// <summary>Make report full path.</summary>
        /// <param name="reportPath">Report part or full path.</param>
        /// <returns>Full report path.</returns>
        private static string CheckReportPath(string reportPath)
        {
            // make full report path from relative path
            if (!reportPath.StartsWith("/"))
            {
                // For example "Sales/Q1/" becomes "/Sales/Q1/" here and "/Sales/Q1" once the
                // trailing slash is dropped; a path of just "/" ends up empty.
                reportPath = "/" + reportPath;
            }

            // remove last "/" symbol
            if (reportPath.EndsWith("/"))
            {
                return reportPath.Substring(0, reportPath.Length - 1);
            }

            return reportPath;
        }

        /// <summary>Parses color representation "#AARRGGBB".</summary>
        /// <param name="color"><see cref="string"/> representation of color.</param>
        /// <returns>Parsed <see cref="Color"/> object.</returns>
        private Color ParseColor(string color)
        {
            // Expects exactly eight hex digits after an optional '#', two each for alpha, red,
            // green and blue; "#80FF0000" gives a = 128, r = 255, g = 0, b = 0. Shorter text makes
            // Substring throw and non-hex digits make byte.Parse throw.
            int start = color.StartsWith("#") ? 1 : 0;
            byte a = byte.Parse(color.Substring(start, 2), System.Globalization.NumberStyles.HexNumber);
            byte r = byte.Parse(color.Substring(start + 2, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(color.Substring(start + 4, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(color.Substring(start + 6, 2), System.Globalization.NumberStyles.HexNumber);
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>Handles <see cref="UserControl.Loaded"/> event.</summary>
        /// <param name="sender"><see cref="TorveRexViewer"/>.</param>
        /// <param name="e">Empty event arguments.</param>
        private void TorveRexViewer_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded)
            {
                return;
            }

            _loaded = true;
            // Without an IContentItem DataContext the control stays empty and never subscribes,
            // and since _loaded is already set a later Loaded event will not retry.
            IContentItem contentItem = this.DataContext as IContentItem;

            if (contentItem == null)
            {
                return;
            }

            // The same property id as the C1License binding is read directly from the Properties
            // dictionary and cast to string before validation.
            _c1License = (string)((IDictionary<string, object>)contentItem.Properties)["C1.LightSwitch.PdfViewer:TorveRexViewer/C1LicenseProperty"];
            C1NagScreen.Validate("VelteNor PdfViewer for LightSwitch", _c1License, this.Viewer);

            // Subscribed before the first UpdateContent so that every later change of Value
            // reloads the document.
            contentItem.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(contentItem_PropertyChanged);
            UpdateContent(contentItem);
        }
        /// <summary>Handles <see cref="IContentItem.PropertyChanged"/> event for content.</summary>
        /// <param name="sender">Content of <see cref="TorveRexViewer"/>.</param>
        /// <param name="e">Got property name in event arguments.</param>
        private void contentItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property names are ignored, so only a new value of the field reloads the
            // viewer.
            if (e.PropertyName == "Value")
            {
                UpdateContent(this.DataContext as IContentItem);
            }
        }

        #region update states

        /// <summary>Sets visibility of reports tree and splitter.</summary>
        /// <param name="visible">Flag of whether the reports tree and splitter is visible.</param>
        private void SetReportsTreeVisible(bool visible)
        {
            // Acts only on a real change of visibility, so repeated calls with the same flag leave
            // the column width alone.
            if (visible)
            {
                if (this.tvReports.Visibility != System.Windows.Visibility.Visible)
                {
                    tvReports.Visibility = System.Windows.Visibility.Visible;
                    splReports.Visibility = System.Windows.Visibility.Visible;
                    // Restores the width remembered by tvReports_SizeChanged, or
                    // c_DefReportsTreeWidth when none has been recorded yet.
                    gRoot.ColumnDefinitions[0].Width = new GridLength(_lastReportsTreeWidth == 0 ? c_DefReportsTreeWidth : _lastReportsTreeWidth, GridUnitType.Pixel);
                }
            }
            else
            {
                if (this.tvReports.Visibility != System.Windows.Visibility.Collapsed)
                {
                    // скрыть TreeView
                    tvReports.Visibility = System.Windows.Visibility.Collapsed;
                    splReports.Visibility = System.Windows.Visibility.Collapsed;
                    // Auto width lets the first column shrink to its collapsed content.
                    gRoot.ColumnDefinitions[0].Width = GridLength.Auto;
                }
            }
        }

        /// <summary>Sets visibility of parameters panel.</summary>
        /// <param name="visible">Flag of whether the parameters panel is visible.</param>
        private void SetParamsPanelVisible(bool visible)
        {
            if (visible)
            {
                if (this.bTop.Visibility != System.Windows.Visibility.Visible)
                {
                    this.bTop.Visibility = System.Windows.Visibility.Visible;
                    // Row 1 of gViewer holds the parameters panel; Auto sizes it to its content,
                    // and the zero height below removes it from the layout.
                    this.gViewer.RowDefinitions[1].Height = GridLength.Auto;
                }
            }
            else
            {
                if (this.bTop.Visibility != System.Windows.Visibility.Collapsed)
                {
                    this.bTop.Visibility = System.Windows.Visibility.Collapsed;
                    this.gViewer.RowDefinitions[1].Height = new GridLength(0);
                }
            }
        }

        private DataTemplate GetDataTemplate(string templateName)
        {
            // Looks the key up in this control's own Resources and casts the result to
            // DataTemplate.
            return (DataTemplate)this.Resources[templateName];
        }

        /// <summary>Sets some viewer sub-state.</summary>
        /// <param name="grid"><see cref="Grid"/> container of content state.</param>
        /// <param name="cc"><see cref="ContentControl"/> object with state.</param>
        /// <param name="state">State of viewer.</param>
        private void SetState(Grid grid, ContentControl cc, StateBase state)
        {
            // Null hides the overlay grid but leaves its old Content in place until the next state
            // is set.
            if (state == null)
            {
                grid.Visibility = Visibility.Collapsed;
                return;
            }
            cc.Content = state;

            // With ShowErrorMessages off, an error for the whole control closes the document,
            // which also hides this overlay; an error in the viewer or tree overlay keeps the
            // overlay visible but shows EmptyStateTemplate.
            if ((state is Error) && !_showErrorMessages)
            {
                if (grid == gControlState)
                {
                    CloseDocument();
                    return;
                }
                else
                {
                    cc.ContentTemplate = GetDataTemplate("EmptyStateTemplate");
                }
            }
            else
            {
                cc.ContentTemplate = GetDataTemplate(state.TemplateName);
            }

            grid.Visibility = Visibility.Visible;
        }

        /// <summary>Sets state of whole control.</summary>
        /// <param name="state">State of control.</param>
        private void SetControlState(StateBase state)
        {
            // The control overlay and the viewer and tree overlays exclude each other: a non-null
            // control state clears the other two, and SetViewerState and SetTreeState clear this
            // one. Passing null to each other keeps the calls from recursing.
            if (state != null)
            {
                SetViewerState(null);
                SetTreeState(null);
            }

            SetState(this.gControlState, this.ccControlState, state);
        }

        /// <summary>Sets state of viewer.</summary>
        /// <param name="state">State of viewer.</param>
        private void SetViewerState(StateBase state)
        {
            // Showing a viewer state clears any control-wide state; the tree state is left as it
            // is, so both overlays can be shown together.
            if (state != null)
            {
                SetControlState(null);
            }

            SetState(this.gRendererState, this.ccRendererState, state);
        }

        /// <summary>Sets state of reports tree.</summary>
        /// <param name="state">State of reports tree.</param>
        private void SetTreeState(StateBase state)
        {
            // Likewise leaves the viewer state alone, so the catalog can load while a report
            // loads.
            if (state != null)
            {
                SetControlState(null);
            }

            SetState(this.gTreeState, this.ccTreeState, state);
        }

        #endregion

        /// <summary>Closes currently opened document.</summary>
        private void CloseDocument()
        {
            // Forgetting the server makes the next Reporting Services location rebuild its clients
            // and reload the catalog.
            _reportingService = null;
            _currentSSRSServer = null;

            // clear all
            this.SetControlState(null);
            this.SetViewerState(null);
            this.SetTreeState(null);
            SetReportsTreeVisible(false);
            SetParamsPanelVisible(false);

            // close currently opened report
            if (this.Viewer.PageCount > 0)
            {
                // Only reached when the viewer holds pages.
                this.Viewer.CloseDocument();
            }
        }

        /// <summary>Cancels requests of document from URI and files.</summary>
        private void CancelRequests()
        {
            // Called at the start of each UpdateContent. A cancelled WebClient read completes with
            // Cancelled set and aborted SOAP clients complete with
            // CommunicationObjectAbortedException; every completion handler returns early on
            // these, so results of a superseded request are not shown.
            if (_webClient != null)
            {
                _webClient.CancelAsync();
            }

            if (_reportExecution != null)
            {
                _reportExecution.Abort();
            }

            if (_reportingService != null)
            {
                _reportingService.Abort();
            }

            // Aborted clients cannot be reused, so the next SSRS location builds new ones.
            _currentSSRSServer = null;
        }

        #region LoadFrom... methods

        /// <summary>Updates document from byte array.</summary>
        /// <param name="contentItem"><see cref="IContentItem"/> of CustomContent with BinaryField.</param>
        private void UpdateContentFromBinaryField(IContentItem contentItem)
        {
            // The field value is expected as a byte array; any other type, null or zero length
            // closes the document without an error.
            byte[] buffer = contentItem.Value as byte[];

            if ((buffer == null) || (buffer.Length <= 0))
            {
                CloseDocument();
                return;
            }

            // Shows the plain Loading state; it is cleared on success or replaced by an error
            // below.
            this.SetControlState(new Loading());

            //////////////////////////////////////////////////////////////
            try
            {
                SetReportsTreeVisible(false);
                SetParamsPanelVisible(false);

                using (MemoryStream ms = new MemoryStream(buffer))
                {
                    this.Viewer.LoadDocument(ms, null);
                }

                this.SetControlState(null);
            }
            catch (Exception ex)
            {
                this.SetControlState(new ErrorException("Can not load document from database.", ex));
            }
        }

        /// <summary>Tries to parse string as full URL or database connection string.</summary>
        /// <param name="s">String to parse.</param>
        /// <returns>parsed DataLocationBase.</returns>
        private DataLocationBase TryParseDataLocationType(string s)
        {
            // Order of tries: the key-value Reporting Services form when the lower-cased text
            // begins with server, report or parameter, then an existing file, then anything
            // Uri.TryCreate accepts, and last the Reporting Services parser again.
            if (string.IsNullOrEmpty(s))
            {
                return null;
            }

            // try to parse sting as database connection string
            DataLocationBase val;
            string lows = s.ToLower();

            // A string that passes this prefix test is returned as a Reporting Services location
            // whenever SSRSDataLocation.TryParse gives a result, so it never reaches the file
            // test.
            if (lows.StartsWith("server") || lows.StartsWith("report") || lows.StartsWith("parameter"))
            {
                val = SSRSDataLocation.TryParse(s);
                if (val != null)
                {
                    return val;
                }
            }

            // FileDataLocation
            val = FileDataLocation.TryParse(s);
            if (val != null)
            {
                return val;
            }

            // UrlDataLocation
            val = UrlDataLocation.TryParse(s);
            if (val != null)
            {
                return val;
            }

            // SSRSDataLocation
            return SSRSDataLocation.TryParse(s);
        }

        /// <summary>Loads document from file.</summary>
        /// <param name="fdl"><see cref="FileDataLocation"/> object.</param>
        private void LoadFromFile(FileDataLocation fdl)
        {
            // Opening and loading the file run synchronously on the calling thread; any exception
            // from either becomes an ErrorException state.
            SetControlState(new LoadingFrom("Loading file", fdl.FileName));

            //////////////////////////////////////////////////////////////
            try
            {
                // Leaving Reporting Services: forgetting the server makes a later report location
                // rebuild its clients and catalog.
                _reportingService = null;
                _currentSSRSServer = null;
                SetReportsTreeVisible(false);
                SetParamsPanelVisible(false);

                using (Stream fs = new FileStream(fdl.FileName, FileMode.Open, FileAccess.Read))
                {
                    this.Viewer.LoadDocument(fs, null);
                }

                this.SetControlState(null);
            }
            catch (Exception ex)
            {
                this.SetControlState(new ErrorException("Can not load document from file.", ex));
            }
        }

        /// <summary>Loads document from URL.</summary>
        /// <param name="udl"><see cref="UrlDataLocation"/> object.</param>
        private void LoadFromUrl(UrlDataLocation udl)
        {
            // AbsoluteUri throws InvalidOperationException for a relative Uri; this line is
            // outside the try, so the exception reaches the catch of UpdateContentFromStringField,
            // which shows it as an error state.
            SetControlState(new LoadingFrom("Loading url", udl.Uri.AbsoluteUri));

            try
            {
                _reportingService = null;
                _currentSSRSServer = null;
                SetReportsTreeVisible(false);
                SetParamsPanelVisible(false);

                // The WebClient and its handler are created once; a read still running is
                // cancelled so its completion, marked Cancelled, is ignored.
                if (_webClient == null)
                {
                    _webClient = new WebClient();
                    _webClient.OpenReadCompleted += new OpenReadCompletedEventHandler(webClient_OpenReadCompleted);
                }
                else if (_webClient.IsBusy)
                {
                    _webClient.CancelAsync();
                }

                // Starts the asynchronous read; the loading state stays until
                // webClient_OpenReadCompleted replaces or clears it.
                _webClient.OpenReadAsync(udl.Uri, udl);
            }
            catch (Exception ex)
            {
                this.SetControlState(new ErrorException("Can not load document from URL.", ex));
            }
        }

        /// <summary>Occurs when <see cref="WebClient.OpenReadAsync(Uri)"/> is completed.</summary>
        /// <param name="sender"><see cref="WebClient"/>.</param>
        /// <param name="e">Event arguments.</param>
        private void webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // Cancelled reads come from CancelRequests or a newer LoadFromUrl; the newer request
            // owns the state overlay, so nothing is changed here.
            if (e.Cancelled)
            {
                return;
            }

            if (e.Error != null)
            {
                SetControlState(new ErrorException("Can not load document from URL.", e.Error));
                return;
            }

            //////////////////////////////////////////////////////////////
            // try to load document 
            if (!e.Cancelled && (e.Result != null))
            {
                try
                {
                    // The response stream is handed to the viewer as it is.
                    this.Viewer.LoadDocument(e.Result, null);
                }
                catch (Exception ex)
                {
                    this.SetControlState(new ErrorException("Can not load document from URL.", ex));
                    return;
                }
            }
            else
            {
                // A completed read without a result closes any document that is shown.
                this.Viewer.CloseDocument();
            }

            // Reached after a successful load or an empty result; hides the Reporting Services
            // panels and clears the loading state.
            SetReportsTreeVisible(false);
            SetParamsPanelVisible(false);
            SetControlState(null);
        }

        /// <summary>Update tree representation of reports.</summary>
        private void RefreshReportsTree()
        {
            // Setting null first forces the tree to rebind, since assigning the same _reports
            // instance again would not count as a change.
            this.tvReports.ItemsSource = null;
            this.tvReports.ItemsSource = _reports;
        }

        /// <summary>Request report parameters.</summary>
        /// <param name="reportPath">Path of the report.</param>
        /// <param name="callbackData">Additional data for completion event handler.</param>
        private void GetReportParameters(string reportPath, object callbackData)
        {
            // Uses _reportingService, so LoadFromSSRS must have created it; the third argument
            // asks the server to evaluate the parameters for rendering, and callbackData comes
            // back as UserState in GetReportParametersCompleted.
            _reportingService.GetReportParametersAsync(reportPath, null, true, null, null, callbackData);
        }

        /// <summary>Loads document from SQL Server Reporting Services.</summary>
        /// <param name="sdl"><see cref="SSRSDataLocation"/> object.</param>
        private void LoadFromSSRS(SSRSDataLocation sdl)
        {
            // The tree is shown at once, before the catalog arrives, so its loading state is
            // visible.
            SetReportsTreeVisible(true);

            // update list of report if server is changed
            if (_currentSSRSServer != sdl.Server)
            {
                // Set before the requests start, so a repeated location for the same server while
                // the list is still loading does not start a second listing.
                _currentSSRSServer = sdl.Server;
                SetTreeState(new LoadingFrom("Loading reports list", sdl.Server));

                System.ServiceModel.BasicHttpBinding binding;
                System.ServiceModel.EndpointAddress endpoint;

                //////////////////////////////////////////////////////////////
                // client of Reporting Services Web service ReportService2005.asmx
                binding = new System.ServiceModel.BasicHttpBinding();
                // Raised to int.MaxValue so that a large catalog reply is not rejected by the
                // binding's default size limits.
                binding.MaxBufferSize = int.MaxValue;
                binding.MaxReceivedMessageSize = int.MaxValue;

                // Endpoints are the server base address plus fixed .asmx names, which is why
                // CheckPath removes a trailing '/' from Server.
                endpoint = new System.ServiceModel.EndpointAddress(sdl.Server + "/ReportService2005.asmx");
                _reportingService = new ReportingService2005SoapClient(binding, endpoint);
                _reportingService.ListChildrenCompleted += new EventHandler<ListChildrenCompletedEventArgs>(_reportingService_ListChildrenCompleted);
                _reportingService.GetReportParametersCompleted += new EventHandler<GetReportParametersCompletedEventArgs>(_reportingService_GetReportParametersCompleted);

                //////////////////////////////////////////////////////////////
                // client of Reporting Services Web service ReportExecution2005.asmx
                binding = new System.ServiceModel.BasicHttpBinding();
                // Same limits here, because Render returns the whole PDF in a single message.
                binding.MaxBufferSize = int.MaxValue;
                binding.MaxReceivedMessageSize = int.MaxValue;

                endpoint = new System.ServiceModel.EndpointAddress(sdl.Server + "/ReportExecution2005.asmx");
                _reportExecution = new ReportExecutionServiceSoapClient(binding, endpoint);
                _reportExecution.LoadReportCompleted += new EventHandler<LoadReportCompletedEventArgs>(_reportExecution_LoadReportCompleted);
                _reportExecution.SetExecutionParametersCompleted += new EventHandler<SetExecutionParametersCompletedEventArgs>(_reportExecution_SetExecutionParametersCompleted);
                _reportExecution.RenderCompleted += new EventHandler<RenderCompletedEventArgs>(_reportExecution_RenderCompleted);

                // Cleared before listing so the reports of a previous server are not mixed with
                // the new ones.
                _reports.Clear();
                // Lists the whole catalog from the root, recursively; sdl comes back as UserState
                // so an error can name the server.
                _reportingService.ListChildrenAsync("/", true, sdl);
            }

            // don`t show invalid parameters panel
            SetParamsPanelVisible(false);

            // render report or close it
            if (!string.IsNullOrEmpty(sdl.ReportPath))
            {
                // Parameters are fetched before each first render from a location; the chain
                // continues in GetReportParametersCompleted.
                SetViewerState(new LoadingFrom("Loading report", sdl.ReportPath));
                GetReportParameters(CheckReportPath(sdl.ReportPath), sdl);
            }
            else
            {
                // A location without a report shows only the tree and an empty viewer.
                SetViewerState(null);
                this.Viewer.CloseDocument();
            }
        }

        #endregion

        /// <summary>Opens selected report.</summary>
        /// <param name="ri">Report for opening.</param>
        private void OpenReport(ReportItem ri)
        {
            // Remembered for the Render button, which re-renders this report with edited values.
            _currentReport = ri;
            // The panel is rebuilt from the report's parameters before rendering, even when they
            // are invalid, so the user can fill them in.
            UpdateParametersPanel(ri);

            //////////////////////////////////////////////////////////////
            // try to open report if parameters are valid
            if (_currentReport.Parameters.IsValid())
            {
                // Starts the execution chain: LoadReportCompleted, then
                // SetExecutionParametersCompleted, then RenderCompleted, with the callback object
                // carried through each step.
                _reportExecution.LoadReportAsync(CheckReportPath(ri.Path), null, new RenderReportCallback(ri, RenderReason.RenderButton));
            }
            else
            {
                // Invalid parameters leave an empty viewer next to the panel for input.
                SetViewerState(null);
                this.Viewer.CloseDocument();
            }
        }

        #region _reportingService_ handlers

        /// <summary>Occurs when GetReportParametersAsync completed.</summary>
        /// <param name="sender">Service.</param>
        /// <param name="e">Get parameters results.</param>
        private void _reportingService_GetReportParametersCompleted(object sender, GetReportParametersCompletedEventArgs e)
        {
            // UserState is the location passed to GetReportParameters: the parsed one for a string
            // value, or one built from the path for a tree click.
            var sdl = e.UserState as SSRSDataLocation;

            // Aborted calls come from CancelRequests; the newer request owns the display, so
            // nothing is shown.
            if (e.Error is System.ServiceModel.CommunicationObjectAbortedException)
            {
                return;
            }

            if (e.Error != null)
            {
                // The error goes to the viewer overlay, so the reports tree stays usable.
                SetViewerState(new ErrorSSRSReportFault("Can not get report parameters.", e.Error, sdl.Server, sdl.ReportPath));
                return;
            }

            // A report named in the location string may not be in the catalog yet, since the
            // listing runs at the same time; it is then added and the tree refreshed.
            ReportItem ri = _reports.FindByPath(sdl.ReportPath, ItemTypeEnum.Report);

            if (ri == null)
            {
                ri = _reports.FindOrAdd(sdl.ReportPath, ItemTypeEnum.Report);
                RefreshReportsTree();
            }

            // create parameters and set already specified value
            ri.Parameters.Clear();

            // Parameters are rebuilt from the server's list each time this runs, replacing any
            // earlier values of the report.
            foreach (ReportingService.ReportParameter rp in e.Result)
            {
                string[] paramValue = null;

                // parameter should be prompted
                if (rp.PromptUser)
                {
                    // Only prompted parameters take a value from the location string, matched by
                    // name ignoring case; the single string becomes a one-element array.
                    var ps = (sdl.Parameters == null) ? null : sdl.Parameters.FirstOrDefault(n => string.Compare(n.Name, rp.Name, true) == 0);
                    if (ps != null)
                    {
                        paramValue = new string[] { ps.Value };
                    }
                }

                if (paramValue == null)
                {
                    // Otherwise, and for every parameter the user is not prompted for, the
                    // server's default values are used.
                    paramValue = rp.DefaultValues;
                }

                ri.Parameters.Add(new Classes.ReportParameter(rp, paramValue));
            }

            //////////////////////////////////////////////////////////////
            // open report
            ri.ParametersInitialized = true;
            // ParametersInitialized makes later tree clicks skip this fetch and reuse the values
            // now stored in the report item.
            OpenReport(ri);
        }

        /// <summary>
        /// Uses Prompt, or Name when Prompt is empty, and adds a trailing colon when missing, so
        /// "Region" shows as "Region:"; the caption is placed in the caption column col of the
        /// given row.
        /// </summary>
        private TextBlock BuildParameterCaption(int row, int col, Classes.ReportParameter rp)
        {
            TextBlock tb = new TextBlock();
            string s = string.IsNullOrEmpty(rp.Info.Prompt) ? rp.Info.Name : rp.Info.Prompt;

            if (!s.EndsWith(":"))
            {
                s += ":";
            }

            tb.Text = s;
            tb.Margin = new Thickness(2);
            Grid.SetRow(tb, row);
            Grid.SetColumn(tb, col);
            this.gParameters.Children.Add(tb);
            return tb;
        }

        /// <summary>Updates parameters panel of the viewer.</summary>
        /// <param name="ri">Report for viewing.</param>
        private void UpdateParametersPanel(ReportItem ri)
        {
            // Removes old editors, children and rows; the column definitions are cleared and
            // rebuilt further down.
            _parameterControls.Clear();
            this.gParameters.Children.Clear();
            this.gParameters.RowDefinitions.Clear();

            //////////////////////////////////////////////////////////////
            // create Rows for Grid
            int paramCount = ri.Parameters.PromptParamCount;

            // With no prompted parameters the panel stays hidden and keeps no editors, so the
            // Render button pushes no values.
            if (paramCount <= 0)
            {
                SetParamsPanelVisible(false);
                return;
            }

            // Rounds the count up to whole rows: 5 prompted parameters with 2 per row give 5/2 = 2
            // plus 1 for the remainder, so 3 rows.
            int rowCount = Math.Max(1, paramCount / c_ParametersGridColCount + (((paramCount % c_ParametersGridColCount) == 0) ? 0 : 1));
            int i;

            for (i = 0; i < rowCount; i++)
            {
                RowDefinition rd = new RowDefinition();
                rd.Height = GridLength.Auto;
                this.gParameters.RowDefinitions.Add(rd);

                // A 4-pixel spacer follows every row but the last, so 3 rows produce 5 grid rows.
                if (i < rowCount - 1)
                {
                    rd = new RowDefinition();
                    rd.Height = new GridLength(4, GridUnitType.Pixel);
                    this.gParameters.RowDefinitions.Add(rd);
                }
            }

            // A last star row takes any spare height, making 6 grid rows for 3 parameter rows.
            RowDefinition rowSplitter = new RowDefinition();
            rowSplitter.Height = new GridLength(1, GridUnitType.Star);
            this.gParameters.RowDefinitions.Add(rowSplitter);

            //////////////////////////////////////////////////////////////
            // create Columns for Grid
            this.gParameters.ColumnDefinitions.Clear();

            // Each parameter column is an Auto caption column and a star editor column, with a
            // 10-pixel gap between pairs; 2 per row give 5 grid columns.
            for (i = 0; i < c_ParametersGridColCount; i++)
            {
                this.gParameters.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
                this.gParameters.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                if (i < c_ParametersGridColCount - 1)
                {
                    this.gParameters.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Pixel) });
                }
            }

            //////////////////////////////////////////////////////////////
            // create parameters controls
            int promptIndex = 0;
            // Loops over all parameters but counts only prompted ones in promptIndex, so
            // parameters that are not prompted leave no gaps in the grid.
            for (int i0 = 0; i0 < ri.Parameters.Count; i0++)
            {
                Classes.ReportParameter rp = ri.Parameters[i0];

                // only prompted parameters
                if (!rp.Info.PromptUser)
                {
                    continue;
                }

                ParameterControl pc = null;
                // Each logical row takes two grid rows (content plus a 4-pixel spacer), so
                // prompted parameter index 5 lands in grid row (5/2)*2 = 4.
                int row = (promptIndex / c_ParametersGridColCount) * 2;
                // Each logical column takes three grid columns (caption, editor, 10-pixel gap), so
                // prompted parameter index 5 gets caption column (5%2)*3 = 3 and editor column 4.
                int col = (promptIndex % c_ParametersGridColCount) * 3;
                promptIndex++;

                //////////////////////////////////////////////////////////////
                // (first case)
                // Cannot display multivalue parameter as combo box: type is Multivalue
                if (rp.Info.MultiValue && (rp.ValidValues.Count > 0))
                {
                    // Multi-value parameters with a list of valid values get a multi-select
                    // editor.
                    BuildParameterCaption(row, col, rp);
                    pc = new MultiValueParameterControl();
                }
                //////////////////////////////////////////////////////////////
                // (second case)
                // parameter have valid values
                else if (rp.ValidValues.Count > 0)
                {
                    // Single-value parameters with valid values get a combo box of those values.
                    BuildParameterCaption(row, col, rp);
                    pc = new ComboParameterControl();
                }
                else
                {
                    //////////////////////////////////////////////////////////////
                    // (third case)
                    // Cannot display parameter of this type
                    switch (rp.Info.Type)
                    {
                        case ReportingService.ParameterTypeEnum.Boolean:
                            // Nullable booleans get a caption and TreeStateParameterControl;
                            // non-nullable ones get BoolParameterControl with no caption
                            // TextBlock.
                            if (rp.Info.Nullable)
                            {
                                BuildParameterCaption(row, col, rp);
                                pc = new TreeStateParameterControl();
                            }
                            else
                            {
                                pc = new BoolParameterControl();
                            }
                            break;

                        case ReportingService.ParameterTypeEnum.DateTime:
                            BuildParameterCaption(row, col, rp);
                            pc = new DateTimeParameterControl();
                            break;

                        case ReportingService.ParameterTypeEnum.Float:
                            BuildParameterCaption(row, col, rp);
                            pc = new FloatParameterControl();
                            break;

                        case ReportingService.ParameterTypeEnum.Integer:
                            BuildParameterCaption(row, col, rp);
                            pc = new IntegerParameterControl();
                            break;

                        case ReportingService.ParameterTypeEnum.String:
                            BuildParameterCaption(row, col, rp);
                            pc = new StringParameterControl();
                            break;
                    }
                }

                // If no editor was chosen nothing is added, and the slot stays empty because
                // promptIndex has already advanced.
                if (pc != null)
                {
                    pc.Parameter = rp;
                    Grid.SetRow(pc, row);
                    // The editor sits in the column right after its caption.
                    Grid.SetColumn(pc, col + 1);
                    this.gParameters.Children.Add(pc);
                    _parameterControls.Add(pc);
                }
            }

            SetParamsPanelVisible(true);
        }

        /// <summary>Occurs when RenderAsync completed.</summary>
        /// <param name="sender">Service.</param>
        /// <param name="e">Render results results.</param>
        private void _reportExecution_RenderCompleted(object sender, RenderCompletedEventArgs e)
        {
            // The callback supplies the report only for error messages; the server comes from
            // _currentSSRSServer.
            RenderReportCallback callback = e.UserState as RenderReportCallback;

            if (e.Error is System.ServiceModel.CommunicationObjectAbortedException)
            {
                return;
            }

            if (e.Error != null)
            {
                // Shown in the viewer overlay, so the tree and the parameters panel stay usable
                // for another try.
                this.SetViewerState(new ErrorSSRSReportFault("Can not get rendered content of report.", e.Error, _currentSSRSServer, callback.ReportItem.Path));
                return;
            }

            try
            {
                // e.Result is copied into a new stream and the position reset to 0 before loading,
                // because Write leaves the position at the end of the data.
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(e.Result, 0, e.Result.Length);
                    ms.Seek(0, System.IO.SeekOrigin.Begin);
                    this.Viewer.LoadDocument(ms, null);
                }

                // Success clears the loading state of the viewer.
                this.SetViewerState(null);
            }
            catch (Exception ex)
            {
                this.SetViewerState(new ErrorSSRSReportFault("Can not load rendered report.", ex, _currentSSRSServer, callback.ReportItem.Path));
            }
        }

        /// <summary>Occurs when SetExecutionParametersAsync completed.</summary>
        /// <param name="sender">Service.</param>
        /// <param name="e">Set parameters results.</param>
        private void _reportExecution_SetExecutionParametersCompleted(object sender, SetExecutionParametersCompletedEventArgs e)
        {
            // ExecutionID from the SetExecutionParameters result is sent again with Render through
            // SetExecutionHeader.
            RenderReportCallback callback = e.UserState as RenderReportCallback;

            if (e.Error is System.ServiceModel.CommunicationObjectAbortedException)
            {
                return;
            }

            if (e.Error != null)
            {
                this.SetViewerState(new ErrorSSRSReportFault("Can not set values of report parameters.", e.Error, _currentSSRSServer, callback.ReportItem.Path));
                return;
            }


            //////////////////////////////////////////////////////////////
            // render loaded report as "PDF"
            using (this.SetExecutionHeader(e.Result.ExecutionID))
            {
                // PDF is the requested format and the second argument, device info, is null;
                // RenderCompleted receives the bytes.
                _reportExecution.RenderAsync("PDF", null, callback);
            }
        }

        /// <summary>
        /// Makes the execution client's channel current for an OperationContextScope and adds the
        /// ExecutionHeader to its outgoing headers, so a call started while the scope is open
        /// carries the execution id returned by LoadReport. Callers start the async call inside a
        /// using block, and disposing the scope afterwards restores the previous context.
        /// </summary>
        private System.ServiceModel.OperationContextScope SetExecutionHeader(string executionId)
        {
            // set Header for "_reportExecution.Render"
            // "ExecutionHeader.ExecutionID" property should be specified
            System.ServiceModel.OperationContextScope val = new System.ServiceModel.OperationContextScope(_reportExecution.InnerChannel);
            ExecutionHeader eh = new ExecutionHeader();
            eh.ExecutionID = executionId;
            System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add(eh.CreateMessageHeader());
            return val;
        }

        /// <summary>Occurs when LoadReportAsync completed.</summary>
        /// <param name="sender">Service.</param>
        /// <param name="e">Load report results.</param>
        private void _reportExecution_LoadReportCompleted(object sender, LoadReportCompletedEventArgs e)
        {
            // First step of the execution chain; its result holds the execution id the next two
            // calls need.
            RenderReportCallback callback = e.UserState as RenderReportCallback;

            if (e.Error is System.ServiceModel.CommunicationObjectAbortedException)
            {
                return;
            }

            if (e.Error != null)
            {
                this.SetViewerState(new ErrorSSRSReportFault("Can not start report rendering.", e.Error, _currentSSRSServer, callback.ReportItem.Path));
                return;
            }

            //////////////////////////////////////////////////////////////
            // set parameters for loaded report
            using (this.SetExecutionHeader(e.Result.ExecutionID))
            {
                // Values are read from the report item at this point, after btnRender_Click has
                // pushed any editor values into its parameters.
                ReportExecution.ParameterValue[] pv = callback.ReportItem.GetParameterValues();
                // The invariant culture's name is passed as parameter language, and the callback
                // travels on to SetExecutionParametersCompleted.
                _reportExecution.SetExecutionParametersAsync(pv, System.Globalization.CultureInfo.InvariantCulture.Name, callback);
            }
        }

        /// <summary>Occurs when ListChildrenAsync completed.</summary>
        /// <param name="sender">Service.</param>
        /// <param name="e">List children results.</param>
        private void _reportingService_ListChildrenCompleted(object sender, ListChildrenCompletedEventArgs e)
        {
            // UserState is the location that started the listing, so an error can name its server.
            SSRSDataLocation sdl = e.UserState as SSRSDataLocation;

            if (e.Error is System.ServiceModel.CommunicationObjectAbortedException)
            {
                return;
            }

            if (e.Error != null)
            {
                // Only the tree overlay shows the error; a report from the same location can still
                // load.
                this.SetTreeState(new ErrorSSRSFault("Can not load list of reports from server.", e.Error, sdl.Server));
                return;
            }

            //////////////////////////////////////////////////////////////
            foreach (CatalogItem item in e.Result)
            {
                // Each catalog item, folders included, is passed to _reports.FindOrAdd.
                _reports.FindOrAdd(item);
            }

            RefreshReportsTree();
            // Clears the loading state of the tree only; the viewer state is left to the report
            // chain.
            SetTreeState(null);
        }
        #endregion

        #region UpdateContent
        /// <summary>Detects whether the <see cref="IContentItem.ResultingDataType"/> is string.</summary>
        /// <param name="contentItem">Item to udpate.</param>
        /// <returns>
        /// <c>True</c> if the content type is a string or a nullable string.
        /// </returns>
        private bool IsStringField(IContentItem contentItem)
        {
            if (contentItem == null) { return false; }
            // Compares the LightSwitch data type id, accepting both the plain and the nullable
            // form; a null item counts as neither string nor binary.
            return ((contentItem).ResultingDataType.Id == "Microsoft.LightSwitch:String") || (contentItem).ResultingDataType.Id == "Microsoft.LightSwitch:String?";
        }

        /// <summary>Detects whether the <see cref="IContentItem.ResultingDataType"/> is binary.</summary>
        /// <param name="contentItem">Item to udpate.</param>
        /// <returns>
        /// <c>True</c> if the content type is a binary or a nullable binary.
        /// </returns>
        private bool IsBinaryField(IContentItem contentItem)
        {
            if (contentItem == null) { return false; }
            return ((contentItem).ResultingDataType.Id == "Microsoft.LightSwitch:Binary") || (contentItem).ResultingDataType.Id == "Microsoft.LightSwitch:Binary?";
        }

        /// <summary>Updates viewer from string value.</summary>
        /// <param name="contentItem"><see cref="IContentItem"/> of CustomContent with StringField.</param>
        private void UpdateContentFromStringField(IContentItem contentItem)
        {
            // find and get value of content
            string s = contentItem.StringValue;

            // An empty string closes the document without an error.
            if (string.IsNullOrEmpty(s))
            {
                CloseDocument();
                return;
            }

            //////////////////////////////////////////////////////////////
            try
            {
                // Parse failures in the forced modes throw and are caught below, so each mode ends
                // in an error state; Auto reports an Error state for text it cannot classify.
                switch (_dataLocationType)
                {
                    case DataLocationType.Auto:
                        {
                            // set data location type automatically
                            DataLocationBase ds = TryParseDataLocationType(s);

                            if (ds == null)
                            {
                                SetControlState(new Error(string.Format("Unknown type of data location \"{0}\".", s)));
                            }
                            else if (ds is FileDataLocation)
                            {
                                LoadFromFile((FileDataLocation)ds);
                            }
                            else if (ds is UrlDataLocation)
                            {
                                LoadFromUrl((UrlDataLocation)ds);
                            }
                            else
                            {
                                // Everything that is neither a file nor a URL here is a Reporting
                                // Services location.
                                LoadFromSSRS((SSRSDataLocation)ds);
                            }
                        }
                        break;

                    case DataLocationType.FileName:
                        LoadFromFile(FileDataLocation.Parse(s));
                        break;

                    case DataLocationType.Url:
                        LoadFromUrl(UrlDataLocation.Parse(s));
                        break;

                    case DataLocationType.MSReportingServices:
                        LoadFromSSRS(SSRSDataLocation.Parse(s));
                        break;

                    // Unknown enum values close the document.
                    default:
                        CloseDocument();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Shows the text that failed, wrapped in quotes, together with the exception.
                SetControlState(new ErrorException(string.Format("Can not load document from \"{0}\".", s), ex));
            }
        }

        /// <summary>Updates viewer from content item.</summary>
        /// <param name="contentItem"><see cref="IContentItem"/> of CustomContent.</param>
        private void UpdateContent(IContentItem contentItem)
        {
            // Pending requests are cancelled before anything else, even when the new value turns
            // out empty or of another type.
            CancelRequests();

            if (contentItem == null)
            {
                CloseDocument();
                return;
            }

            //////////////////////////////////////////////////////////////
            if (IsStringField(contentItem))
            {
                UpdateContentFromStringField(contentItem);
            }
            else if (IsBinaryField(contentItem))
            {
                UpdateContentFromBinaryField(contentItem);
            }
            else
            {
                // Fields of other data types show nothing.
                CloseDocument();
            }
        }
        #endregion

        #region DependencyProperty handlers

        /// <summary>Handles changes of <see cref="TorveRexViewer"/> dependency properties.</summary>
        private static void OnC1LicensePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnC1LicensePropertyChanged((string)e.OldValue, (string)e.NewValue);
        }
        private void OnC1LicensePropertyChanged(string oldValue, string newValue)
        {
            // Only stored; validation with the nag screen runs once, in the Loaded handler.
            _c1License = newValue;
        }

        private static void OnDataLocationTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnDataLocationTypePropertyChanged((DataLocationType)e.OldValue, (DataLocationType)e.NewValue);
        }

        private void OnDataLocationTypePropertyChanged(DataLocationType oldValue, DataLocationType newValue)
        {
            // Re-reads the current string value in the new mode; binary fields do not depend on
            // this setting.
            if (_dataLocationType != newValue)
            {
                _dataLocationType = newValue;

                // update content
                IContentItem contentItem = this.DataContext as IContentItem;

                if (IsStringField(contentItem))
                {
                    UpdateContentFromStringField(contentItem);
                }
            }
        }

        private static void OnShowErrorMessagesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnShowErrorMessagesPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnShowErrorMessagesPropertyChanged(bool oldValue, bool newValue)
        {
            if (_showErrorMessages != newValue)
            {
                // Stored only; the next SetState call reads it.
                _showErrorMessages = newValue;
            }
        }

        private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnZoomPropertyChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnZoomPropertyChanged(double oldValue, double newValue)
        {
            // Passed to the viewer as is; the registered default is 1.0.
            this.Viewer.Zoom = newValue;
        }

        private static void OnToolbarVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnToolbarVisiblePropertyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        private void OnToolbarVisiblePropertyChanged(bool oldValue, bool newValue)
        {
            // The boolean is mapped to Visible or Collapsed for the viewer's toolbar.
            this.Viewer.ToolbarVisibility = newValue ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        private static void OnViewModePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnViewModePropertyChanged((C1.Silverlight.PdfViewer.ViewMode)e.OldValue, (C1.Silverlight.PdfViewer.ViewMode)e.NewValue);
        }

        private void OnViewModePropertyChanged(C1.Silverlight.PdfViewer.ViewMode oldValue, C1.Silverlight.PdfViewer.ViewMode newValue)
        {
            this.Viewer.ViewMode = newValue;
        }

        private static void OnHorizontalScrollBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnHorizontalScrollBarVisibilityPropertyChanged((ScrollBarVisibility)e.OldValue, (ScrollBarVisibility)e.NewValue);
        }
        private void OnHorizontalScrollBarVisibilityPropertyChanged(ScrollBarVisibility oldValue, ScrollBarVisibility newValue)
        {
            this.Viewer.HorizontalScrollBarVisibility = newValue;
        }

        private static void OnVerticalScrollBarVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnVerticalScrollBarVisibilityPropertyChanged((ScrollBarVisibility)e.OldValue, (ScrollBarVisibility)e.NewValue);
        }

        private void OnVerticalScrollBarVisibilityPropertyChanged(ScrollBarVisibility oldValue, ScrollBarVisibility newValue)
        {
            this.Viewer.VerticalScrollBarVisibility = newValue;
        }

        private static void OnSelectionBackgroundColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnSelectionBackgroundColorPropertyChanged((Color)e.OldValue, (Color)e.NewValue);
        }
        private void OnSelectionBackgroundColorPropertyChanged(Color oldValue, Color newValue)
        {
            // A new brush is built for each color change.
            this.Viewer.SelectionBackground = new SolidColorBrush(newValue);
        }

        private static void OnPageSeparationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TorveRexViewer)d).OnPageSeparationPropertyChanged((Thickness)e.OldValue, (Thickness)e.NewValue);
        }
        private void OnPageSeparationPropertyChanged(Thickness oldValue, Thickness newValue)
        {
            this.Viewer.PageSeparation = newValue;
        }

        #endregion

        #region IContentVisual Members
        /// <summary>Gets display control.</summary>
        object IContentVisual.Control
        {
            get
            {
                // LightSwitch gets the inner PDF viewer, not this user control, as the display
                // control.
                return this.Viewer;
            }
        }
        /// <summary>Display <see cref="IContentVisual.Control"/>.</summary>
        void IContentVisual.Show()
        {
        }

        #endregion

        #region UI event handlers

        private void tvReports_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width is recorded only while the tree is visible, so collapsing it into an Auto
            // column does not overwrite the width to restore.
            if (tvReports.Visibility != System.Windows.Visibility.Collapsed)
            {
                _lastReportsTreeWidth = tvReports.ActualWidth;
            }
        }

        private void tvReports_ItemClick(object sender, SourcedEventArgs e)
        {
            // Clicks on anything other than a tree item are ignored.
            C1TreeViewItem ctvi = e.Source as C1TreeViewItem;

            if (ctvi == null)
            {
                return;
            }

            ReportItem ri = ctvi.DataContext as ReportItem;

            // work only with reports items
            if ((ri == null) || (ri.ItemType != ItemTypeEnum.Report))
            {
                return;
            }

            //////////////////////////////////////////////////////////////
            // load report parameters if it not loaded yet and render it
            if (!ri.ParametersInitialized)
            {
                // First open of a report: hide stale parameters, fetch the parameter list, and let
                // GetReportParametersCompleted call OpenReport.
                SetParamsPanelVisible(false);
                SetViewerState(new LoadingFrom("Loading report", ri.Path));
                // The location carries only the path, so no value comes from a location string and
                // server defaults apply.
                GetReportParameters(CheckReportPath(ri.Path), new SSRSDataLocation(ri.Path));
                return;
            }

            //////////////////////////////////////////////////////////////
            // open report
            OpenReport(ri);
        }

        private void btnRender_Click(object sender, RoutedEventArgs e)
        {
            // With no report opened there is nothing to render, so the viewer is emptied.
            if (_currentReport == null)
            {
                this.Viewer.CloseDocument();
                return;
            }

            //////////////////////////////////////////////////////////////
            // update parameters
            foreach (ParameterControl pc in _parameterControls)
            {
                // Copies each editor's input into its ReportParameter before validation.
                pc.UpdateParameterValue();
            }

            //////////////////////////////////////////////////////////////
            // try to open report if parameters are valid
            if (_currentReport.Parameters.IsValid())
            {
                SetViewerState(new LoadingFrom("Loading report", _currentReport.Path));
                // Same chain as OpenReport, but the panel is not rebuilt, so the edited values
                // stay visible.
                _reportExecution.LoadReportAsync(CheckReportPath(_currentReport.Path), null, new RenderReportCallback(_currentReport, RenderReason.RenderButton));
            }
            else
            {
                // Invalid input keeps the current document and only shows a warning.
                C1MessageBox.Show("Invalid parameters.", "Error", C1MessageBoxIcon.Warning);
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Returns a fixed value and reads no state of the control.
        /// </summary>
        public PropertySort IncludeExtended
        {
            get
            {
                return PropertySort.Alphabetical;
            }
        }

        /// <summary>
        /// Returns a fixed value and reads no state of the control.
        /// </summary>
        public C1TimeEditorFormat IncludeDateTimeEditors
        {
            get
            {
                return C1TimeEditorFormat.TimeSpan;
            }
        }
        #endregion

        /// <summary>
        /// Tag stored in RenderReportCallback; the shown call sites pass RenderButton.
        /// </summary>
        private enum RenderReason
        {
            Open,
            RenderButton
        }
    }
}
