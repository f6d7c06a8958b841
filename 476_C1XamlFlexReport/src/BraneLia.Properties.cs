// Written from its callers: the report's object model (its sections, groups, fields, data sources, layout,
// fonts, scripts and options), the events it raises while it renders, and the render state its fields and scripts
// read (the current page, the current data scope, the culture and direction in effect). The fields they expose are
// declared in BraneLia.cs; no file of this part holds the members.
using System;
using System.Collections.Generic;
using System.Globalization;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using Windows.Storage;
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    public partial class BraneLia
    {
        #region events

        /// <summary>Occurs when the report starts rendering.</summary>
        public event EventHandler StartReport;
        /// <summary>Occurs when the report has rendered.</summary>
        public event EventHandler EndReport;
        /// <summary>Occurs when the report's data source has no records.</summary>
        public event EventHandler NoData;
        /// <summary>Occurs when the report's definition changes.</summary>
        public event EventHandler ReportDefinitionChanged;
        /// <summary>Occurs before a section is laid out.</summary>
        public event EventHandler<ReportEventArgs> StartSection;
        /// <summary>Occurs when a section is placed on a page.</summary>
        public event EventHandler<ReportEventArgs> PrintSection;
        /// <summary>Occurs when a page starts.</summary>
        public event EventHandler<ReportEventArgs> StartPage;
        /// <summary>Occurs when a page is complete.</summary>
        public event EventHandler<ReportEventArgs> EndPage;
        /// <summary>Occurs when an error happens while the report renders.</summary>
        public event EventHandler<ReportErrorEventArgs> ReportError;
        /// <summary>Occurs when a script names an object the report does not know.</summary>
        public event EventHandler<ReportGetScriptObjectEventArgs> GetScriptObject;

        #endregion

        #region definition

        /// <summary>Gets or sets the report's name.</summary>
        public string ReportName
        {
            get { return _reportName; }
            set
            {
                if (_reportName == value)
                    return;
                _reportName = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>Gets the sections.</summary>
        public SectionCollection Sections { get { return _sections; } }

        /// <summary>Gets the groups.</summary>
        public GroupCollection Groups { get { return _groups; } }

        /// <summary>Gets all the fields of the report.</summary>
        public FieldCollection Fields { get { return _fields; } }

        /// <summary>Gets the data sources.</summary>
        public DataSourceCollection DataSources { get { return _dataSources; } }

        /// <summary>Gets or sets the name of the data source the report is bound to.</summary>
        public string DataSourceName
        {
            get { return _dataSourceName; }
            set
            {
                if (_dataSourceName == value)
                    return;
                _dataSourceName = value;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>Gets the data source the report is bound to (null if no data source has its name).</summary>
        public DataSource DataSource
        {
            get { return _dataSources.FindByName(_dataSourceName); }
        }

        /// <summary>Gets the page and column layout.</summary>
        public Layout Layout { get { return _layout; } }

        /// <summary>Gets the rendering options.</summary>
        public BehaviorOptions BehaviorOptions { get { return _behaviorOptions; } }

        /// <summary>Gets the default font of the fields.</summary>
        public FontHolder Font { get { return _font; } }

        /// <summary>Gets the picture drawn behind each page.</summary>
        public Watermark Watermark { get { return _watermark; } }

        /// <summary>Gets the picture drawn over each page.</summary>
        public Watermark Overlay { get { return _overlay; } }

        /// <summary>Gets the document properties.</summary>
        public ReportInfo ReportInfo { get { return _reportInfo; } }

        /// <summary>Gets or sets the most pages rendered (0: no limit).</summary>
        public int MaxPages { get { return _maxPages; } set { _maxPages = Math.Max(0, value); OnReportDefinitionChanged(); } }

        /// <summary>Gets or sets the records a page holds (0: as many as fit).</summary>
        public int RecordsPerPage { get { return _recordsPerPage; } set { _recordsPerPage = Math.Max(0, value); OnReportDefinitionChanged(); } }

        /// <summary>Gets or sets the labels skipped on the first page of a label report.</summary>
        public int LabelOffset { get { return _labelOffset; } set { _labelOffset = Math.Max(0, value); OnReportDefinitionChanged(); } }

        /// <summary>Gets or sets how fields grow and shrink.</summary>
        public GrowShrinkModeEnum GrowShrinkMode { get { return _growShrinkMode; } set { _growShrinkMode = value; OnReportDefinitionChanged(); } }

        /// <summary>Gets or sets whether subreports see this report's script objects.</summary>
        public bool ExposeScriptObjects { get { return _exposeScriptObjects; } set { _exposeScriptObjects = value; } }

        /// <summary>Gets or sets whether script errors are logged instead of stopping the report.</summary>
        public bool IgnoreScriptErrors { get { return _ignoreScriptErrors; } set { _ignoreScriptErrors = value; } }

        /// <summary>Gets or sets the script run when the report opens.</summary>
        public string OnOpen { get { return _onOpen; } set { _onOpen = value; OnReportDefinitionChanged(); } }
        /// <summary>Gets or sets the script run when the report closes.</summary>
        public string OnClose { get { return _onClose; } set { _onClose = value; OnReportDefinitionChanged(); } }
        /// <summary>Gets or sets the script run when a page starts.</summary>
        public string OnPage { get { return _onPage; } set { _onPage = value; OnReportDefinitionChanged(); } }
        /// <summary>Gets or sets the script run when there is no data.</summary>
        public string OnNoData { get { return _onNoData; } set { _onNoData = value; OnReportDefinitionChanged(); } }
        /// <summary>Gets or sets the script run on an error.</summary>
        public string OnError { get { return _onError; } set { _onError = value; OnReportDefinitionChanged(); } }

        /// <summary>Gets or sets the functions and variables every script of the report sees.</summary>
        public string GlobalScripts
        {
            get { return _globalScripts; }
            set
            {
                _globalScripts = value;
                _isGlobalScriptDirty = true;
                OnReportDefinitionChanged();
            }
        }

        /// <summary>Gets or sets any object the program keeps with the report.</summary>
        public object Tag { get { return _tag; } set { _tag = value; } }

        /// <summary>Gets or sets the culture values are formatted with (null: the current culture).</summary>
        public CultureInfo Culture { get { return _culture; } set { _culture = value; OnReportDefinitionChanged(); } }

        /// <summary>Gets the culture in effect.</summary>
        public CultureInfo ActualCulture
        {
            get { return _culture ?? (ParentReport != null ? ParentReport.ActualCulture : CultureInfo.CurrentCulture); }
        }

        /// <summary>Gets or sets the default direction of the reports that do not set theirs.</summary>
        public static bool DefaultRightToLeft { get { return s_DefaultRightToLeft; } set { s_DefaultRightToLeft = value; } }

        /// <summary>Gets or sets whether the report is laid out right to left (unset: the parent's, or the default).</summary>
        public bool RightToLeft
        {
            get { return ActualRightToLeft; }
            set { _rightToLeft = value; OnReportDefinitionChanged(); }
        }

        /// <summary>Gets the direction in effect.</summary>
        public bool ActualRightToLeft
        {
            get
            {
                if (_rightToLeft.HasValue)
                    return _rightToLeft.Value;
                if (_owner != null)
                    return _owner.RightToLeft;
                return s_DefaultRightToLeft;
            }
        }

        #endregion

        #region files

        /// <summary>Gets or sets the folder the reports' relative file names resolve in when a report sets none.</summary>
        public static StorageFolder DefaultBasePath { get { return s_DefaultBasePath; } set { s_DefaultBasePath = value; } }

        /// <summary>Gets or sets the folder the report's relative file names resolve in.</summary>
        public StorageFolder BasePath { get { return _basePath; } set { _basePath = value; } }

        /// <summary>The folder a report's relative file names resolve in: its own, its parent's, or the default.</summary>
        internal static StorageFolder GetActualBasePath(BraneLia report)
        {
            for (BraneLia r = report; r != null; r = r.ParentReport)
                if (r._basePath != null)
                    return r._basePath;
            return s_DefaultBasePath;
        }

        #endregion

        #region render state

        /// <summary>Gets the report that holds this one as a subreport (null for a main report).</summary>
        public BraneLia ParentReport
        {
            get { return _owner == null ? null : _owner.ParentReport; }
        }

        /// <summary>Gets the number of the page being rendered.</summary>
        public int Page
        {
            get { return _pageDesc == null ? 1 : _pageDesc.PageNo; }
            internal set
            {
                if (_pageDesc != null)
                    _pageDesc.PageNo = value;
            }
        }

        /// <summary>Gets the report's parameters.</summary>
        public new ReportParameterCollection Parameters
        {
            get { return (ReportParameterCollection)base.Parameters; }
        }

        /// <summary>The data scope scripts evaluate in.</summary>
        internal DataScope CurrentDataScope
        {
            get { return _scriptContext.DataScope; }
        }

        /// <summary>Puts the field list in render order (by z-order; equal ones keep their order).</summary>
        internal void SortFields()
        {
            var list = FieldList;
            var sorted = new List<FieldBase>(list);
            var index = new Dictionary<FieldBase, int>();
            for (int i = 0; i < list.Count; i++)
                index[list[i]] = i;
            sorted.Sort((a, b) =>
            {
                int c = FieldComparer.Instance.Compare(a, b);
                return c != 0 ? c : index[a].CompareTo(index[b]);
            });
            list.Clear();
            list.AddRange(sorted);
        }

        #endregion
    }
}
