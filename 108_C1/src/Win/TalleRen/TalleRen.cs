namespace C1.Win.TalleRen
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using Drawing = System.Drawing;
	using System.Drawing.Printing;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Text;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml;

	using C1.Win.TalleRen.Util;
	using C1.Win.TalleRen.Util.Styles;
	using Metafile.Util.Localization;
	using Localizer = Metafile.Util.Localization.C1Localizer;
	using C1.Util.Localization;
	using PropertyMap = C1.Win.TalleRen.Util.ReportSerializer.PropertyMap;

	/// <summary>
	/// The TalleRen control provides a quick and easy way to 
	/// generate form-based reports.
	/// </summary>
	[
	Drawing.ToolboxBitmap(typeof(TalleRen), "TalleRen.png"),
	LicenseProvider(typeof(LicenseProvider)),
	Designer(typeof(System.ComponentModel.Design.ComponentDesigner)),
	DefaultProperty("ReportName")
	]
	public class TalleRen : Component, ISupportInitialize, IFontOwner, IC1LibrarySupport
	{
		internal string ReportNameValue;
		internal object TagValue;
		internal ArrayList GroupList;
		internal ArrayList SectionList;
		internal ArrayList FieldList;
		internal DataSource DataSourceValue;
		internal Layout LayoutValue;
		internal FontHolder FontValue;
		internal int MaxPagesValue;
		internal bool DoEventsEnabled;
		internal string OnOpenScript;
		internal string OnCloseScript;
		internal string OnNoDataScript;
		internal string OnPageScript;
		internal string OnErrorScript;
		internal bool IsDirtyFlag;
		internal int OutlineRootLevelValue;
		internal int LabelOffsetValue;
		internal GrowShrinkModeEnum GrowShrinkModeValue;
		internal bool IgnoreScriptErrorsValue;
		internal bool ExposeScriptObjectsValue;
		internal ReportScript ScriptRunner;
		internal TalleRen ParentReportValue;
		internal ArrayList SortedFieldList;
		internal bool CancelRequested;
		internal bool CancelFlag;
		internal bool IsBusyFlag;
		internal StyleContext DefaultStyles;
		internal PrintDoc DocumentValue;
		internal int PageCacheCount;			// 109's Layout: pages to render before it stops (0: all)
		internal bool EmittedAllCachedPages;	// 109's Layout: PageCacheCount pages are rendered
		internal bool IsInitialized;
		internal ExportFilter ExportFilterValue;
		internal bool IsDesignTime;
		internal ReportInfo ReportInfoValue;
		internal bool UsePrinterResolutionValue = true;
		private Assembly callingAssembly = Assembly.GetCallingAssembly();
		private TalleRen[] reportList;

		internal static PropertyMap[] DataSourceProperties;
		internal static PropertyMap[] LayoutProperties;
		internal static PropertyMap[] FontProperties;
		internal static PropertyMap[] GroupProperties;
		internal static PropertyMap[] SectionProperties;
		internal static PropertyMap[] FieldProperties;
		internal static PropertyMap[] ReportInfoProperties;
		internal static PropertyMap[] ReportProperties;

		static TalleRen()
		{
			DataSourceProperties = CreateMaps(
				"ConnectionString", "RecordSource", "Filter", "MaxRecords", "CommandTimeOut");

			LayoutProperties = CreateMaps(
				"Width", "MarginLeft", "MarginTop", "MarginRight", "MarginBottom",
				"Orientation", "Columns", "ColumnLayout", "PaperSize", "CustomWidth",
				"CustomHeight", "PageHeader", "PageFooter", "Picture", "PictureAlign",
				"PictureScale", "PictureShow", "LabelSpacingX", "LabelSpacingY");

			FontProperties = CreateMaps(
				"Bold", "Italic", "Underline", "Strikethrough", "Name", "Size");

			GroupProperties = CreateMaps(
				"Name", "GroupBy", "Sort", "KeepTogether", "Tag");

			SectionProperties = CreateMaps(
				"Name", "Type", "Height", "KeepTogether", "ForcePageBreak",
				"Visible", "CanGrow", "CanShrink", "BackColor", "Repeat",
				"OnFormat", "OnPrint", "Tag");

			FieldProperties = CreateMaps(
				"Name", "Section", "Text", "Calculated", "Format",
				"BarCode", "CheckBox", "RTF", "Left", "Top",
				"Width", "Height", "ZOrder", "Align", "BackColor",
				"BackStyle", "ForeColor", "BorderStyle", "LineWidth", "BorderColor",
				"LineSlant", "Picture", "PictureAlign", "PictureScale", "MarginLeft",
				"MarginTop", "MarginRight", "MarginBottom", "Visible", "HideDuplicates",
				"RunningSum", "ForcePageBreak", "WordWrap", "LineSpacing", "CanGrow",
				"CanShrink", "Anchor", "TextDirection", "Font", "Subreport",
				"Tag", "LinkTarget", "KeepTogether");
			FieldProperties[38] = new PropertyMap("Font", (string)null, FontProperties);

			ReportInfoProperties = CreateMaps(
				"Author", "Title", "Subject", "Keywords", "Creator");

			ReportProperties = new PropertyMap[]
			{
				new PropertyMap("ReportName", "Name", (PropertyMap[])null),
				new PropertyMap("ReportInfo", (string)null, ReportInfoProperties),
				new PropertyMap("DataSource", (string)null, DataSourceProperties),
				new PropertyMap("Layout", (string)null, LayoutProperties),
				new PropertyMap("Font", (string)null, FontProperties),
				new PropertyMap("OnOpen"),
				new PropertyMap("OnClose"),
				new PropertyMap("OnNoData"),
				new PropertyMap("OnPage"),
				new PropertyMap("OnError"),
				new PropertyMap("MaxPages"),
				new PropertyMap("DoEvents"),
				new PropertyMap("Tag"),
				new PropertyMap("GrowShrinkMode"),
				new PropertyMap("IgnoreScriptErrors"),
				new PropertyMap("ExposeScriptObjects")
			};
		}

		private static PropertyMap[] CreateMaps(params string[] names)
		{
			PropertyMap[] maps = new PropertyMap[names.Length];
			for (int i = 0; i < names.Length; i++)
				maps[i] = new PropertyMap(names[i]);
			return maps;
		}

		public TalleRen()
		{
			LicenseInfo license = ComponentLicenseProvider.CreateLicenseInfo(typeof(TalleRen), this);
			if (license.IsLocked && license.Edition == LicenseStatus.Design)
				IsDesignTime = true;

			InitializeReport();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected TalleRen(string initInfo)
		{
			LicenseInfo license = ComponentLicenseProvider.CreateLicenseInfoWithKey(typeof(TalleRen), this, initInfo);
			if (license.Edition != LicenseStatus.Licensed)
				throw new LicenseException(typeof(TalleRen));

			InitializeReport();
		}

		private void InitializeReport()
		{
			DefaultStyles = new StyleContext(Drawing.StringFormat.GenericTypographic);
			DataSourceValue = new DataSource(this);
			LayoutValue = new Layout(this);
			ScriptRunner = new ReportScript(this);
			DocumentValue = new PrintDoc(this);
			ReportInfoValue = new ReportInfo();
			LayoutValue.Pages.Listener = DocumentValue;

			DoEventsEnabled = true;
			IgnoreScriptErrorsValue = true;
			ExposeScriptObjectsValue = false;

			// add a Font holder...
			FontValue = new FontHolder(this);

			// default styles
			Style style = DefaultStyles.GetDefaultStyle();
			style.SetProperty("Font", FontValue.Font);
			style.SetProperty("BackColor", Drawing.Brushes.White);
			style.SetProperty("ForeColor", Drawing.Brushes.Black);
			style.SetProperty("Opaque", false);
			style.SetProperty("AlignHorz", LineKind.Left);

			this.IsInitialized = true;

			Clear();
		}

		protected override void Dispose(bool disposing)
		{
			Cleanup();
			if (Layout != null)
				Layout.DisposeMembers();

			base.Dispose(disposing);
		}

		#region ** 'late-bound' support for the designer
		/// <summary>
		/// Gets an <see cref="Assembly"/> that represents the assembly
		/// that created this component.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Assembly GetCallingAssembly()
		{
			return callingAssembly;
		}

		Assembly IC1LibrarySupport.GetLibraryAssembly()
		{
			return GetCallingAssembly();
		}

		#endregion **Late-bound support for the designer

		#region ** ISupportInitialize interface and friends

		public void BeginInit()
		{
			IsInitialized = false;
		}

		public void EndInit()
		{
			IsInitialized = true;
		}
		#endregion

		#region ** IFontOwner interface
		void IFontOwner.ResetFonts()
		{
			Style style = DefaultStyles.GetDefaultStyle();
			style.SetProperty("Font", FontValue.Font);
			this.IsDirty = true;
		}
		#endregion

		#region Editing

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public delegate string EditExpressionDelegate(TalleRen report, String expression);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public EditExpressionDelegate EditExpression = new EditExpressionDelegate(_EditExpression);
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public EditExpressionDelegate EditStatement = new EditExpressionDelegate(_EditExpression);

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public delegate DialogResult EditDataSourceDelegate(TalleRen report);

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public EditDataSourceDelegate EditDataSource = null;
		#endregion

		#region ** events
		/// <summary>
		/// Occurs when the Report starts rendering.
		/// </summary>
		[C1Description("StartReport", "Fired when the control starts rendering the report.")]
		public event System.EventHandler StartReport;
		/// <summary>
		/// Occurs when the Report ends rendering.
		/// </summary>
		[C1Description("EndReport", "Fired when the control finishes rendering the report.")]
		public event System.EventHandler EndReport;
		/// <summary>
		/// Occurs when the Report has no data.
		/// </summary>
		[C1Description("NoData", "Fired when the control starts rendering a report and the data source is empty.")]
		public event System.EventHandler NoData;
		/// <summary>
		/// Occurs when a new Page is starting to be rendered.
		/// </summary>
		[C1Description("StartPage", "Fired when the control starts rendering each page.")]
		public event ReportEventHandler StartPage;
		/// <summary>
		/// Occurs after a Page has been rendered.
		/// </summary>
		[C1Description("EndPage", "Fired when the control finishes rendering each page.")]
		public event ReportEventHandler EndPage;

		/// <summary>
		/// Occurs when a new Section is starting to be formatted.
		/// </summary>
		[C1Description("StartSection", "Fired before each section is formatted.")]
		public event ReportEventHandler StartSection;
		/// <summary>
		/// Occurs when a new Section is starting to be printed.
		/// </summary>
		[C1Description("PrintSection", "Fired before each section is printed.")]
		public event ReportEventHandler PrintSection;
		/// <summary>
		/// Occurs after a Section has been rendered.
		/// </summary>
		[C1Description("EndSection", "Fired when the control finishes rendering each section.")]
		public event ReportEventHandler EndSection;

		/// <summary>
		/// Occurs if the Report encounters an error condition.
		/// </summary>
		[C1Description("ReportError", "Fired when an error occurs while rendering a report.")]
		public event ReportEventHandler ReportError;

		/// <summary>
		/// Occurs before the report parameters dialog box is shown.
		/// </summary>
		[C1Description("InitializeParametersDialog", "Fired before the control displays the Report Parameters dialog.")]
		public event DialogEventHandler InitializeParametersDialog;
		/// <summary>
		/// Occurs before an outline entry is added to the report.
		/// </summary>
		[C1Description("AddOutlineEntry", "Fired before the control adds an outline entry to the report.")]
		public event AddOutlineEntryHandler AddOutlineEntry;

		#endregion ** events

		#region ** internal methods for firing events
		// fire StartReport event
		internal void FireStartReport()
		{
			if (DoEventsEnabled) System.Windows.Forms.Application.DoEvents();
			OnStartReport(System.EventArgs.Empty);
		}
		internal void FireEndReport()
		{
			OnEndReport(System.EventArgs.Empty);

			ScriptRunner.Execute(OnCloseScript);
		}
		internal void FireNoReportData()
		{
			OnNoReportData(System.EventArgs.Empty);

			ScriptRunner.Execute(OnNoDataScript);
		}
		internal void FireStartPage()
		{
			if (DoEventsEnabled) System.Windows.Forms.Application.DoEvents();
			OnStartPage(new ReportEventArgs(GetRootLayout().nPage));

			ScriptRunner.Execute(OnPageScript);
		}
		internal void FireEndPage()
		{
			if (DoEventsEnabled) System.Windows.Forms.Application.DoEvents();
			OnEndPage(new ReportEventArgs(GetRootLayout().nPage));
		}
		internal void FireStartSection(int sectionIndex)
		{
			if (DoEventsEnabled) System.Windows.Forms.Application.DoEvents();
			Section s = (Section)SectionList[sectionIndex];
			OnStartSection(new ReportEventArgs(GetRootLayout().nPage, sectionIndex));
			ScriptRunner.Execute(s.onFormat);
		}
		internal void FirePrintSection(int sectionIndex)
		{
			if (DoEventsEnabled) System.Windows.Forms.Application.DoEvents();
			Section s = (Section)SectionList[sectionIndex];
			OnPrintSection(new ReportEventArgs(GetRootLayout().nPage, sectionIndex));
			ScriptRunner.Execute(s.onPrint);
		}
		internal void FireEndSection(int sectionIndex)
		{
			if (DoEventsEnabled) System.Windows.Forms.Application.DoEvents();
			OnEndSection(new ReportEventArgs(GetRootLayout().nPage, sectionIndex));
		}
		internal void HandleError(Exception ex, bool exitOnError)
		{
			// pass errors up to parent report
			if (ParentReportValue != null)
			{
				ParentReportValue.HandleError(ex, exitOnError);
			}
			else
			{
				ReportEventArgs e = new ReportEventArgs(GetRootLayout().nPage, ex, exitOnError);
				OnReportError(e);
				if (!e.Handled)
					throw ex;
				else
					ScriptRunner.Execute(OnErrorScript, false);
			}
		}
		internal string RaiseAddOutlineEntry(string entry, int groupIndex)
		{
			if (DoEventsEnabled) System.Windows.Forms.Application.DoEvents();
			ReportEventArgs e = new ReportEventArgs(GetRootLayout().nPage, groupIndex, entry);
			OnAddOutlineEntry(e);
			return (!e.Handled)
				? e.Text
				: null;
		}
		#endregion ** internal methods for firing events

		#region Event dispatching
		protected void OnStartReport(System.EventArgs e)
		{
			if (StartReport != null)
				StartReport(this, e);
		}
		protected void OnEndReport(System.EventArgs e)
		{
			if (EndReport != null)
				EndReport(this, e);
		}
		protected void OnNoReportData(System.EventArgs e)
		{
			if (NoData != null)
				this.NoData(this, e);
		}
		protected void OnStartPage(ReportEventArgs e)
		{
			if (this.StartPage != null)
				this.StartPage(this, e);
		}
		protected void OnEndPage(ReportEventArgs e)
		{
			if (this.EndPage != null)
				this.EndPage(this, e);
		}
		protected void OnStartSection(ReportEventArgs e)
		{
			if (this.StartSection != null)
				this.StartSection(this, e);
		}
		protected void OnPrintSection(ReportEventArgs e)
		{
			if (this.PrintSection != null)
				this.PrintSection(this, e);
		}
		protected void OnEndSection(ReportEventArgs e)
		{
			if (this.EndSection != null)
				this.EndSection(this, e);
		}
		protected void OnReportError(ReportEventArgs e)
		{
			if (this.ReportError != null)
				this.ReportError(this, e);
		}

		protected internal void OnInitializeParametersDialog(DialogEventArgs e)
		{
			if (this.InitializeParametersDialog != null)
				this.InitializeParametersDialog(this, e);
		}

		protected internal void OnAddOutlineEntry(ReportEventArgs e)
		{
			if (this.AddOutlineEntry != null)
				this.AddOutlineEntry(this, e);
		}
		#endregion Event dispatching

		#region ** public properties
		/// <summary>
		/// Gets or sets the name of the TalleRen component.
		/// </summary>
		/// <remarks>
		/// The name identifies the report in the list of reports that
		/// may be contained in an XML report definition file.
		/// </remarks>
		[
		ParenthesizePropertyName(true),
		C1Description("R.Name", "Gets or sets the report name."),
		RefreshProperties(RefreshProperties.All),
		C1Category("Design"),
		DefaultValue(null),
		MergableProperty(false)
		]
		public string ReportName
		{
			get { return this.ReportNameValue; }
			set { this.ReportNameValue = value; }
		}

		/// <summary>
		/// Gets a <see cref="ReportInfo"/> object containing publishing metadata about the report.
		/// </summary>
		[
		TypeConverter(typeof(ExpandableObjectConverter)),
		C1Description("R.ReportInfo", "Gets an object with report metadata (author, keywords, etc)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Design")
		]
		public ReportInfo ReportInfo
		{
			get { return ReportInfoValue; }
			set { ReportInfoValue = value; }
		}

		/// <summary>
		/// Gets a <see cref="C1.Win.TalleRen.DataSource"/> object specifying the data source for the report.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1Category("Data"),
		C1Description("R.DataSource", "Specifies the data source for the report.")
		]
		public DataSource DataSource
		{
			get { return DataSourceValue; }
		}

		/// <summary>
		/// Gets a <see cref="Layout"/> object specifying the appearance for the report.
		/// </summary>
		[
		C1Category("Layout"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("R.Layout", "Specifies the page layout for the report.")
		]
		public Layout Layout
		{
			get { return LayoutValue; }
		}

		/// <summary>
		/// Gets the FontHolder object used to display the text on the report.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("R.Font", "Specifies the default font for the report."),
		C1Category("Appearance")
		]
		public FontHolder Font
		{
			get { return FontValue; }
			set
			{
				if (value != null && value.Font != null)
				{
					FontValue = new FontHolder(this, value.Font);
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum amount of pages that will be
		/// formatted.
		/// </summary>
		/// <remarks>
		/// If zero, all pages are rendered.
		/// </remarks>
		[
		C1Category("Behavior"),
		DefaultValue(0),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("R.MaxPages", "Gets or sets the maximum number of pages to render.")
		]
		public int MaxPages
		{
			get { return MaxPagesValue; }
			set { MaxPagesValue = value; }
		}

		/// <summary>
		/// Gets or sets whether messages should be processed while the Report is being generated.
		/// </summary>
		[
		C1Description("R.DoEvents", "Specifies whether to process messages while rendering the report."),
		C1Category("Behavior"),
		DefaultValue(true)
		]
		public bool DoEvents
		{
			get { return this.DoEventsEnabled; }
			set { this.DoEventsEnabled = value; }
		}

		/// <summary>
		/// Gets or sets the script to execute when the report starts.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		Editor(typeof(C1.Win.TalleRen.Design.ScriptEditor), typeof(UITypeEditor)),
		C1Category("Script"),
		C1Description("R.OnOpen", "Gets or sets the script executed when the report starts rendering.")
		]
		public string OnOpen
		{
			get { return this.OnOpenScript; }
			set { this.OnOpenScript = value; }
		}

		/// <summary>
		/// Gets or sets the script to execute when the report finishes.
		/// </summary>
		[
		C1Category("Script"),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("R.OnClose", "Gets or sets the script executed when the report finishes rendering."),
		Editor(typeof(C1.Win.TalleRen.Design.ScriptEditor), typeof(UITypeEditor))
		]
		public string OnClose
		{
			get { return this.OnCloseScript; }
			set { this.OnCloseScript = value; }
		}

		/// <summary>
		/// Gets or sets the script to execute when
		/// there is no data for the report to present.
		/// </summary>
		[
		C1Description("R.OnNoData", "Gets or sets the script executed when the report has no data."),
		C1Category("Script"),
		Editor(typeof(C1.Win.TalleRen.Design.ScriptEditor), typeof(UITypeEditor)),
		DefaultValue(null),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string OnNoData
		{
			get { return this.OnNoDataScript; }
			set { this.OnNoDataScript = value; }
		}

		/// <summary>
		/// Gets or sets the script to execute when a new page starts. 
		/// </summary>
		[
		DefaultValue(null),
		C1Category("Script"),
		C1Description("R.OnPage", "Gets or sets the script executed when a new page is created."),
		Editor(typeof(C1.Win.TalleRen.Design.ScriptEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string OnPage
		{
			get { return this.OnPageScript; }
			set { this.OnPageScript = value; }
		}

		/// <summary>
		/// Gets or sets the script to execute when an error in the report occurs.
		/// </summary>
		[
		Editor(typeof(C1.Win.TalleRen.Design.ScriptEditor), typeof(UITypeEditor)),
		C1Category("Script"),
		C1Description("R.OnError", "Gets or sets the script executed when an error occurs."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null)
		]
		public string OnError
		{
			get { return this.OnErrorScript; }
			set { this.OnErrorScript = value; }
		}

		/// <summary>
		/// Gets or sets current page in a report.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("R.Page", "Gets or sets the value of the 'Page' variable (available in expressions and scripts)."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int Page
		{
			get { return this.GetRootLayout().nPage; }
			set { this.GetRootLayout().nPage = value; }
		}

		/// <summary>
		/// Gets or sets whether a report should cease processing.
		/// </summary>
		[
		Browsable(false),
		C1Category("Behavior"),
		C1Description("R.Cancel", "Specifies whether to cancel generation of the current report."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Cancel
		{
			get
			{
				if (!CancelRequested && ParentReportValue != null)
					CancelRequested = ParentReportValue.CancelRequested;
				if (!CancelFlag && ParentReportValue != null)
					CancelFlag = ParentReportValue.CancelFlag;

				return CancelRequested || CancelFlag;
			}
			set { CancelRequested = value; }
		}

		/// <summary>
		/// Gets a value that indicates whether the TalleRen is currently
		/// in the process of rendering a report.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Behavior"),
		C1Description("R.IsBusy", "Determines whether the component is currently generating a report."),
		Browsable(false)
		]
		public bool IsBusy
		{
			get { return IsBusyFlag; }
		}

		/// <summary>
		/// Gets or sets an object associated with the Report.
		/// </summary>
		[
		DefaultValue(null),
		C1Category("Design"),
		C1Description("R.Tag", "Gets or sets user-defined data associated with the Report."),
		TypeConverter(typeof(StringConverter)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object Tag
		{
			get { return TagValue; }
			set
			{
				if (TagValue == value) return;
				TagValue = value;
				IsDirty = true;
			}
		}

		/// <summary>
		/// Gets the main report that contains this sub-report (null for main reports).
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("R.ParentReport", "Gets the main report that contains this subreport (null for main reports)."),
		C1Category("Design"),
		Browsable(false)
		]
		public TalleRen ParentReport
		{
			get { return ParentReportValue; }
		}
		#endregion ** public properties

		#region ** public methods
		/// <summary>
		/// Static helper method that provides the ability to determine
		/// the list of available reports contained in a report definition file.
		/// </summary>
		/// <param name="fileName">The path to the report definition file.</param>
		public static string[] GetReportList(string fileName)
		{
			System.Xml.XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.PreserveWhitespace = true;
			doc.Load(fileName);
			return GetReportList(doc);
		}

		public static string[] GetReportList(System.Xml.XmlDocument doc)
		{
			XmlNodeList nl = doc.SelectNodes(@"Reports/Report/Name");
			if (nl.Count < 1)
				return null;

			string[] reports = (string[])Array.CreateInstance(typeof(string), nl.Count);
			for (int i = 0; i < nl.Count; i++)
				reports[i] = nl[i].InnerText;

			return reports;
		}

		/// <summary>
		/// Gets the names of the reports contained in a report definition file.
		/// </summary>
		///<param name="fileName">The path to the report definition file.</param>
		public string[] GetReportInfo(string fileName)
		{
			return TalleRen.GetReportList(fileName);
		}
		public string[] GetReportInfo(System.Xml.XmlDocument doc)
		{
			return TalleRen.GetReportList(doc);
		}

		/// <summary>
		/// Loads a report definition file into the Report.
		/// </summary>
		/// <param name="fileName">The path to the report definition file.</param>
		/// <param name="reportName">Sets the name of the report to load.</param>
		public void Load(string fileName, string reportName)
		{
			if (IsBusyFlag)
			{
				string msg = Localizer.GetString("The component is busy rendering a report.");
				throw new Exception(msg);
			}

			System.Xml.XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.PreserveWhitespace = true;
			doc.Load(fileName);
			this.Load(doc, reportName);
		}

		/// <summary>
		/// Loads a report definition into the Report.
		/// </summary>
		/// <param name="doc">An xml document containing report layout.</param>
		/// <param name="reportName">Sets the name of the report to load.</param>
		public void Load(System.Xml.XmlDocument doc, string reportName)
		{
			// check for busy state
			if (IsBusyFlag)
			{
				string msg = Localizer.GetString("The component is busy rendering a report.");
				throw new Exception(msg);
			}

			// get base URI
			string baseUri = doc.BaseURI;
			if (baseUri.StartsWith("file:///"))
				baseUri = baseUri.Substring(8);

			// get report list
			string[] reports = GetReportInfo(doc);
			if (reports == null || reports.Length == 0)
			{
				string msg = Localizer.GetString("File '{0}' does not contain any report definitions.");
				msg = string.Format(msg, baseUri);
				throw new ArgumentException(msg);
			}

			// find report name in list
			foreach(string report in reports)
			{
				if (string.Compare(report, reportName, true, CultureInfo.CurrentCulture) == 0)
				{
					this.ReportName = report;
					break;
				}
			}

			// find report by name
			XmlNode nrep = null;
			foreach (XmlNode n in doc.SelectNodes(@"Reports/Report/Name"))
			{
				if (string.Compare(n.InnerText, reportName, true, CultureInfo.InvariantCulture) == 0)
				{
					nrep = n.ParentNode;
					break;
				}
			}

			// check that the report node was found
			if (nrep == null)
			{
				string msg = Localizer.GetString("Report '{0}' not found in '{1}'.");
				msg = string.Format(msg, reportName, baseUri);
				throw new ArgumentException(msg);
			}

			// Set base URI for images
			if (baseUri.Length > 0)
				PictureHolder.SetReportFile(baseUri);

			// we got it: initialize with selected report
			LoadFromXmlNode(nrep);
		}

		internal void LoadFromXmlNode(XmlNode nreport)
		{
			this.Clear();

			ReportSerializer.LoadProperties(this, ReportProperties, nreport);

			bool transparentDefaulFields = nreport.SelectSingleNode("Fields/Field/BackStyle") != null;

			GroupList = new ArrayList();
			XmlNodeList ngroups = nreport.SelectNodes(@"Groups/Group");
			for (int i = 0; i < ngroups.Count; i++)
			{
				Group g = new Group(this);
				ReportSerializer.LoadProperties(g, GroupProperties, ngroups[i]);
				GroupList.Add(g);
			}

			SectionList = new ArrayList();
			XmlNodeList nsections = nreport.SelectNodes(@"Sections/Section");
			for (int i = 0; i < nsections.Count; i++)
			{
				Section s = new Section(this);
				ReportSerializer.LoadProperties(s, SectionProperties, nsections[i]);

				int n = i;
				XmlNode nType = nsections[i].SelectSingleNode("Type");
				if (nType != null)
				{
					try
					{
						n = int.Parse(nType.InnerText, NumberStyles.Any, CultureInfo.InvariantCulture);
					}
					catch
					{
					}
				}
				if (n < 0)
				{
					n = i;
				}

				while (SectionList.Count <= n)
					SectionList.Add(new Section(this)); // make sure list goes up to the given section type
				SectionList[n] = s;
			}

			FieldList = new ArrayList();
			XmlNodeList nfields = nreport.SelectNodes(@"Fields/Field");
			for (int i = 0; i < nfields.Count; i++)
			{
				XmlNode nField = nfields[i];
				Field f = LoadField(nField);
				f._parent = this;

				// If a font child node is present, create a new one.
				XmlNodeList nFont = nfields[i].SelectNodes("Font");
				if (nFont.Count > 0)
					f.Font = new FontHolder(this);

				ReportSerializer.LoadProperties(f, FieldProperties, nField);

				if (transparentDefaulFields
					&& f.BackColor != Drawing.Color.Transparent
					&& nField.SelectSingleNode("BackStyle") == null)
					f.BackColor = Drawing.Color.Transparent;

				FieldList.Add(f);
			}

			LinkElements();
			IsDirty = true;
		}

		private Field LoadField(XmlNode nField)
		{
			const string s_CustomFieldNode = "CustomField";
			const string s_Asm = "asm";
			const string s_Class = "class";

			XmlNode nCustomField = nField.SelectSingleNode(s_CustomFieldNode);
			if (
				nCustomField != null &&
				nCustomField.Attributes[s_Asm] != null &&
				nCustomField.Attributes[s_Class] != null)
			{
				string asm = nCustomField.Attributes[s_Asm].InnerText;
				string cls = nCustomField.Attributes[s_Class].InnerText;
				if (asm != null && cls != null)
				{
					Field field = null;
					try
					{
						Assembly ass = Assembly.LoadWithPartialName(asm);
						Type type = ass.GetType(cls, true, true);
						if (!typeof(Field).IsAssignableFrom(type))
							throw new InvalidCastException();
						field = (Field)Activator.CreateInstance(type);
						field._parent = this;
					}
					catch (Exception e)
					{
						string msg = "Failed to create custom field '{0}' from assembly '{1}'.\r\nPlease make sure the assembly and its dependencies are available.";
						msg = Localizer.GetString(msg);
						msg = string.Format(msg, cls, asm);
						throw new Exception(msg, e);
					}
					ReportSerializer.LoadProperties(field, nCustomField);
					field.Load(nCustomField.ChildNodes);
					return field;
				}
			}

			return new Field();
		}

		/// <summary>
		/// Save the Report to the specified file.
		/// </summary>
		/// <param name="fileName"></param>
		public void Save(string fileName)
		{
			this.Save(fileName, false);
		}

		/// <summary>
		/// Save the Report to the specified file.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="embedAll"></param>
		public void Save(string fileName, bool embedAll)
		{
			this.Save(fileName, embedAll, embedAll);
		}

		/// <summary>
		/// Save the Report to the specified file.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="embedPics"></param>
		/// <param name="embedSubs"></param>
		public void Save(string fileName, bool embedPics, bool embedSubs)
		{
			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(fileName, GetEncoding());
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 2;
				writer.WriteStartDocument();
				writer.WriteStartElement("Reports");
				Save(writer, embedPics, embedSubs);
				writer.WriteEndElement();
			}
			finally
			{
				if (writer != null) writer.Close();
			}
		}

		internal Encoding GetEncoding()
		{
			foreach (Field f in this.Fields)
			{
				string t = f.Text;
				int len = t == null ? 0 : t.Length;
				for (int i = 0; i < len; i++)
				{
					if (t[i] > 255)
						return Encoding.UTF8;
				}
			}
			return Encoding.Default;
		}

		public void Save(System.Xml.XmlTextWriter writer)
		{
			Save(writer, false, false);
		}
		public void Save(System.Xml.XmlTextWriter writer, bool embed)
		{
			Save(writer, embed, embed);
		}
		/// <summary>
		/// Save the Report to the specified XmlTextWriter.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="embedPics"></param>
		/// <param name="embedSubs"></param>
		public void Save(XmlTextWriter writer, bool embedPics, bool embedSubs)
		{
			// save name
			string repName = this.ReportName;
			if (repName == null || repName.Length == 0) repName = "Unnamed Report";

			// save version
			string version = this.GetType().Assembly.GetName().Version.ToString();

			// save report definition
			writer.WriteComment(@"Report *** " + repName + @" ***");
			writer.WriteStartElement(@"Report");
			writer.WriteAttributeString("version", version);
			ReportSerializer.SaveProperties(this, ReportProperties, writer, embedPics, embedSubs);

			// save groups
			writer.WriteStartElement(@"Groups");
			foreach (Group g in this.Groups)
			{
				writer.WriteStartElement(@"Group");
				ReportSerializer.SaveProperties(g, GroupProperties, writer, embedPics, embedSubs);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// save sections
			writer.WriteStartElement(@"Sections");
			foreach (Section s in this.Sections)
			{
				writer.WriteStartElement(@"Section");
				ReportSerializer.SaveProperties(s, SectionProperties, writer, embedPics, embedSubs);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// save fields
			writer.WriteStartElement(@"Fields");
			foreach (Field f in this.Fields)
			{
				writer.WriteStartElement("Field");
				ReportSerializer.SaveProperties(f, FieldProperties, writer, embedPics, embedSubs);

				// handle custom fields
				if (f.GetType() != typeof(Field))
				{
					writer.WriteStartElement("CustomField");
					Type type = f.GetType();
					writer.WriteAttributeString("asm", type.Assembly.GetName().Name);
					writer.WriteAttributeString("class", type.FullName);
					ReportSerializer.SaveProperties(f, writer, embedPics, embedSubs);
					f.Save(writer);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// done
			writer.WriteEndElement();
		}

		/// <summary>
		/// Clears the report data and layout.
		/// </summary>
		public void Clear()
		{
			// general
			ReportNameValue = null;
			GroupList = new ArrayList();
			SectionList = new ArrayList();
			FieldList = new ArrayList();
			DataSourceValue = new DataSource(this);
			MaxPagesValue = 0;
			OnOpenScript = null;
			OnCloseScript = null;
			OnNoDataScript = null;
			OnPageScript = null;
			OnErrorScript = null;
			OutlineRootLevelValue = 0;
			LabelOffsetValue = 0;
			FontValue = new FontHolder(this);
			GrowShrinkModeValue = GrowShrinkModeEnum.TalleRen;
			LayoutValue.Initialize();
			ReportInfoValue.Clear();

			// state
			SortedFieldList = null;
			CancelRequested = false;
			CancelFlag = false;
			IsBusyFlag = false;
			IsDirtyFlag = false;

			this.LinkElements();
		}

		/// <summary>
		/// Evaluates the specified expression and returns the resulting value.
		/// </summary>
		/// <param name="expression">Expression to evaluate.</param>
		/// <returns>Value of the expression.</returns>
		public object Evaluate(string expression)
		{
			return ScriptRunner.Evaluate(expression);
		}

		/// <summary>
		/// Executes the given statement.
		/// </summary>
		/// <param name="statement">Statement to execute.</param>
		public void Execute(string statement)
		{
			ScriptRunner.Execute(statement);
		}

		/// <summary>
		/// Parses the given expression.
		/// </summary>
		/// <param name="expression">Expression to parse.</param>
		/// <returns>An exception if the expression is invalid, or null if the expression is OK.</returns>
		public Exception ParseExpression(string expression)
		{
			try
			{
				ScriptRunner.ParseExpression(expression);
			}
			catch (Exception ex)
			{
				return ex;
			}
			return null;
		}

		/// <summary>
		/// Parses the given statement.
		/// </summary>
		/// <param name="statement">Statement to parse.</param>
		/// <returns>An exception if the statement is invalid, or null if the statement is OK.</returns>
		public Exception ParseStatement(string statement)
		{
			try
			{
				ScriptRunner.ParseStatement(statement);
			}
			catch (Exception ex)
			{
				return ex;
			}
			return null;
		}
		#endregion ** public methods

		#region ** render methods

		/// <summary>
		/// Gets the PrintDocument that can be used to print a rendered TalleRen.
		/// </summary>
		[Browsable(false)]
		public PrintDocument Document
		{
			get
			{
				DocumentValue.UpdatePrintDocFromLayout();
				return DocumentValue;
			}
		}

		/// <summary>
		/// Gets an ArrayList containing the rendered page images.
		/// </summary>
		[Browsable(false)]
		public ArrayList PageImages
		{
			get
			{
				// get the layout that actually has the images
				return this.GetRootLayout().Pages;
			}
		}

		/// <summary>
		/// Creates a paginated document based on the report's layout and its data source.
		/// </summary>
		public void Render()
		{
			RenderInternal();
		}

		/// <summary>
		/// Renders the report into a stream using the given format.
		/// </summary>
		/// <param name="stream">The output stream that receives the rendered document.</param>
		/// <param name="fmt">The format to render the document.</param>
		public void RenderToStream(Stream stream, FileFormatEnum fmt)
		{
			RenderToStream(stream, fmt, null, null);
		}

		/// <summary>
		/// Renders the report into a stream using the given format.
		/// </summary>
		/// <param name="stream">The output stream that receives the rendered document.</param>
		/// <param name="fmt">The format to render the document.</param>
		/// <param name="idPrefix">Prefix used for identifiers in generated HTML documents.</param>
		/// <param name="fileName">Name of the main document file, or a directory for adjunct files.</param>
		public void RenderToStream(Stream stream, FileFormatEnum fmt, string idPrefix, string fileName)
		{
			if (Directory.Exists(fileName))
			{
				fileName = Path.Combine(fileName, @"temp.xml");
			}
			ExportFilter filter = null;
			switch (fmt)
			{
				case FileFormatEnum.HTMLDrillDown:
					filter = new HtmlFilter(stream, false, true, idPrefix, fileName);
					break;
				case FileFormatEnum.HTMLPaged:
					filter = new HtmlFilter(stream, true, false, idPrefix, fileName);
					break;
				case FileFormatEnum.HTML:
					filter = new HtmlFilter(stream, false, false, idPrefix, fileName);
					break;
				case FileFormatEnum.PDFEmbedFonts:
					filter = new PdfFilter(stream, true, false);
					break;
				case FileFormatEnum.PDF:
					filter = new PdfFilter(stream, false, false);
					break;
                case FileFormatEnum.PDFProtected:
                    filter = new PdfFilter(stream, true, true);
                    break;
				case FileFormatEnum.RTF:
					filter = new RtfFilter(stream);
					break;
				case FileFormatEnum.RTFLabels:
					filter = new RtfLabelFilter(stream);
					break;
				case FileFormatEnum.Text:
					filter = new TextFilter(stream);
					break;
				case FileFormatEnum.TextSinglePage:
					filter = new TextFilter(stream);
					((TextFilter)filter).Paged = false;
					break;
				case FileFormatEnum.TIFF:
					filter = new TiffFilter(stream);
					break;
				default:
					string msg = Localizer.GetString("Cannot render format '{0}' into streams (use RenderToFile instead).");
					msg = string.Format(msg, fmt);
					throw new NotSupportedException(msg);
			}
			if (filter != null)
				RenderWithFilter(filter, true);
		}

		/// <summary>
		/// Renders the report into a file using the given format.
		/// </summary>
		/// <param name="fileName">The name of the file to create.</param>
		/// <param name="fmt">The format to render the document.</param>
		public void RenderToFile(string fileName, FileFormatEnum fmt)
		{
			ExportFilter filter = null;
			switch (fmt)
			{
				case FileFormatEnum.HTMLDrillDown:
					filter = new HtmlFilter(fileName, false, true);
					break;
				case FileFormatEnum.HTMLPaged:
					filter = new HtmlFilter(fileName, true, false);
					break;
				case FileFormatEnum.HTML:
					filter = new HtmlFilter(fileName, false, false);
					break;
				case FileFormatEnum.PDFEmbedFonts:
					filter = new PdfFilter(fileName, true, false);
					break;
				case FileFormatEnum.PDF:
					filter = new PdfFilter(fileName, false, false);
					break;
				case FileFormatEnum.PDFProtected:
					filter = new PdfFilter(fileName, true, true);
					break;
				case FileFormatEnum.PDFPrintUtil:
					filter = new PdfFilter(fileName, false, false);
					break;
				case FileFormatEnum.RTF:
					filter = new RtfFilter(fileName);
					break;
				case FileFormatEnum.RTFLabels:
					filter = new RtfLabelFilter(fileName);
					break;
				case FileFormatEnum.Text:
					filter = new TextFilter(fileName);
					break;
				case FileFormatEnum.TextSinglePage:
					filter = new TextFilter(fileName);
					((TextFilter)filter).Paged = false;
					break;
				case FileFormatEnum.Metafile:
					filter = new MetafileFilter(fileName);
					break;
				case FileFormatEnum.Excel:
					filter = new XlsFilter(fileName);
					break;
				case FileFormatEnum.TIFF:
					filter = new TiffFilter(fileName);
					break;
			}
			if (filter != null)
				RenderWithFilter(filter, true);
		}

		/// <summary>
		/// Renders the report content using the given filter.
		/// </summary>
		/// <param name="filter">ExportFilter used to render the report.</param>
		public void RenderToFilter(ExportFilter filter)
		{
			if (filter._disposed)
			{
				string msg = Localizer.GetString("This filter has been disposed of and cannot be re-utilized.");
				throw new System.ApplicationException(msg);
			}
			RenderWithFilter(filter, false);
		}

		#endregion ** render methods

		/// <summary>
		/// Gets the collection of groups in this report.
		/// </summary>
		[Browsable(false)]
		public GroupCollection Groups
		{
			get { return new GroupCollection(this); }
		}

		/// <summary>
		/// Gets the collection of sections in this report.
		/// </summary>
		[Browsable(false)]
		public SectionCollection Sections
		{
			get { return new SectionCollection(this); }
		}

		/// <summary>
		/// Gets the collection of fields in this report.
		/// </summary>
		[Browsable(false)]
		public FieldCollection Fields
		{
			get { return new FieldCollection(this); }
		}

		/// <summary>
		/// Gets or sets the definition of the report as a string containing report markup.
		/// </summary>
		/// <remarks>
		/// Setting the report definition does not clear the data source object, so after
		/// resetting the definition, you can keep working with the same data as before.
		/// </remarks>
		[Browsable(false), DefaultValue(null), RefreshProperties(RefreshProperties.All)]
		public string ReportDefinition
		{
			get
			{
				using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
				{
					XmlTextWriter xmlwriter = new XmlTextWriter(writer);
					Save(xmlwriter, true);
					writer.Close();
					return writer.ToString();
				}
			}
			set
			{
				// save datasource
				object dso = this.DataSource.DataObject;

				// reset everything
				this.Clear();
				if (value == null || value.Length == 0)
				{
					this.DataSource.DataObject = dso;
					return;
				}

				// initialize
				try
				{
					System.Xml.XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(value);
					XmlNode node = doc.SelectSingleNode("Report");
					this.LoadFromXmlNode(node);

				}
				finally
				{
					// make sure we don't lose the data source
					this.LinkElements();
					this.DataSource.DataObject = dso;
				}
			}
		}

		/// <summary>
		/// Copies the layout of the given report to this report.
		/// </summary>
		/// <param name="sourceReport">Report to copy the layout from.</param>
		public void CopyFrom(TalleRen sourceReport)
		{
			// plain copy properties
			this.Clear();
			ReportSerializer.CopyProperties(this, sourceReport, ReportProperties);

			// create and copy groups, sections, fields
			// (must use colllections, since objects change dynamically)
			GroupList = new ArrayList();
			foreach (Group src in sourceReport.Groups)
			{
				Group dst = new Group(this);
				ReportSerializer.CopyProperties(dst, src, GroupProperties);
				GroupList.Add(dst);
			}
			SectionList = new ArrayList();
			foreach (Section src in sourceReport.Sections)
			{
				Section dst = new Section(this);
				ReportSerializer.CopyProperties(dst, src, SectionProperties);
				SectionList.Add(dst);
			}
			FieldList = new ArrayList();
			foreach (Field src in sourceReport.Fields)
			{
				Field dst = (Field)src.Clone();
				dst._parent = this;
				FieldList.Add(dst);
			}

			// copy other properties
			this.DataSource.DataObject = sourceReport.DataSource.DataObject;
			this.DataSource.Recordset = sourceReport.DataSource.Recordset;
			this.LinkElements();
			IsDirty = true;
		}

		/// <summary>
		/// Gets or sets the Outline Level used to indent report outlines.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		C1Category("Behavior")
		]
		public int OutlineRootLevel
		{
			get { return OutlineRootLevelValue; }
			set { OutlineRootLevelValue = value; }
		}

		/// <summary>
		/// Gets or sets the number of blank cells before the first "Detail" section.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		C1Category("Behavior"),
		Browsable(false)
		]
		public int LabelOffset
		{
			get { return LabelOffsetValue; }
			set
			{
				if (LabelOffsetValue != value)
				{
					if (value < 0) throw new ArgumentException(Localizer.GetString("Label offset cannot be negative."));
					LabelOffsetValue = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Adds an object to the script namespace.
		/// </summary>
		/// <param name="name">Name of the object to add.</param>
		/// <param name="value">Value of the object to add to the namespace.</param>
		public void AddScriptObject(string name, object value)
		{
			ScriptRunner.AddGlobalObject(name, value);
		}

		/// <summary>
		/// Adds an object to the script namespace and makes it optionally available in sub reports.
		/// </summary>
		/// <param name="name">Name of the object to add.</param>
		/// <param name="value">Value of the object to add to the namespace.</param>
		/// <param name="addToSubreports">Whether to expose the script object to subreports.</param>
		public void AddScriptObject(string name, object value, bool addToSubreports)
		{
			ScriptRunner.AddGlobalObject(name, value);
			if (addToSubreports)
			{
				foreach (Field fld in this.Fields)
				{
					if (fld.Subreport != null)
						fld.Subreport.AddScriptObject(name, value, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates how to process CanGrow/CanShrink fields.
		/// </summary>
		[
		C1Description("R.GrowShrinkMode", "Gets or sets the method used to process CanGrow/CanShrink fields."),
		DefaultValue(GrowShrinkModeEnum.TalleRen),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Behavior")
		]
		public GrowShrinkModeEnum GrowShrinkMode
		{
			get { return GrowShrinkModeValue; }
			set
			{
				if (GrowShrinkModeValue != value)
				{
					GrowShrinkModeValue = value;
					IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether the report should use the printer
		/// resolution in order to provide higher-resolution output.
		/// </summary>
		[
		DefaultValue(true),
		C1Description("R.UsePrinterResolution", "Specifies whether the component should use the .NET printing support to obtain high-resolution graphics."),
		C1Category("Behavior")
		]
		public bool UsePrinterResolution
		{
			get { return UsePrinterResolutionValue; }
			set
			{
				if (value != UsePrinterResolutionValue)
				{
					UsePrinterResolutionValue = value;
					LayoutValue.DocumentPropertiesChanged(UsePrinterResolutionValue);
				}
			}
		}


		/// <summary>
		/// Gets or sets whether to ignore script errors by default.
		/// </summary>
		[
		C1Category("Behavior"),
		DefaultValue(true),
		C1Description("R.IgnoreScriptErrors", "Specifies whether the component should ignore script errors by default.")
		]
		public bool IgnoreScriptErrors
		{
			get { return IgnoreScriptErrorsValue; }
			set { IgnoreScriptErrorsValue = value; }
		}

		/// <summary>
		/// Gets or sets whether script objects defined in the parent report are also accessible from subreports.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("R.ExposeScriptObjects", "Specifies whether script objects should be exposed to subreports."),
		DefaultValue(false)
		]
		public bool ExposeScriptObjects
		{
			get { return ExposeScriptObjectsValue; }
			set { ExposeScriptObjectsValue = value; }
		}

		/// <summary>
		/// Gets or sets a list of reports associated with this report.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public TalleRen[] ReportList
		{
			get { return reportList; }
			set { reportList = value; }
		}

		#region ** internal editing methods
		private static string _EditExpression(TalleRen report, string express)
		{
			using (C1.Win.TalleRen.Design.ScriptEditorForm pane = new C1.Win.TalleRen.Design.ScriptEditorForm(report))
			{
				pane.Expression = express;
				pane.ShowDialog();
				if (pane.DialogResult == DialogResult.OK)
					express = pane.Expression;
			}
			return express;
		}
		#endregion ** internal editing methods

		#region ** internal properties
		internal bool IsDirty
		{
			get { return IsDirtyFlag; }
			set { IsDirtyFlag = value; }
		}
		#endregion ** internal properties

		#region ** internal methods
		/// <summary>
		/// Gets the section of the given type.
		/// </summary>
		/// <param name="index">Section type.</param>
		/// <param name="visibleOnly">Whether to return only visible sections.</param>
		internal Section GetSection(SectionTypeEnum index, bool visibleOnly)
		{
			// check index
			if ((int)index >= SectionList.Count)
				return null;

			// find and return the section
			Section s = (Section)SectionList[(int)index];
			if (visibleOnly && !s.visible)
				return null;
			return s;
		}
		/// <summary>
		/// Gets a visible section of the given type.
		/// </summary>
		/// <param name="index">Section type.</param>
		internal Section GetSection(SectionTypeEnum index)
		{
			return GetSection(index, true);
		}

		/// <summary>
		/// Gets the Layout object of the top-level report.
		/// </summary>
		internal Layout GetRootLayout()
		{
			// find parent report, if any
			TalleRen r = this;
			while (r.ParentReportValue != null)
				r = r.ParentReportValue;

			// return parent layout
			return r.Layout;
		}

		internal ExportFilter GetRootExportFilter()
		{
			TalleRen r = this;
			while (r.ParentReportValue != null)
				r = r.ParentReportValue;

			return r.ExportFilterValue;
		}

		internal bool IsSubreport()
		{
			return ParentReportValue == null
				? false
				: true;
		}

		internal void RenderInternal()
		{
			try
			{
				GenerateReport();
			}
			finally
			{
				try
				{
					Cleanup();
				}
				catch
				{}
			}
		}

		internal void RenderWithFilter(ExportFilter filter, bool disposeOnExit)
		{
			try
			{
				// check whether the report is dirty
				if (!this.IsDirty)
				{
					// can use fast export only when the filter works with page images
					if (filter.UsesImages() && filter.IsPaged())
					{
						filter.StartReport(this);
						filter.EndReport();
						return;
					}

					// in any other case, re-generate the report...
					RenderTarget pages = LayoutValue.Pages;
					LayoutValue.Pages = new SectionPagers();

					this.ExportFilterValue = filter;
					this.GenerateReport();

					LayoutValue.Pages = pages;
					this.IsDirty = false;
				}
				else
				{
					// if the report is dirty, just generate it
					this.ExportFilterValue = filter;
					GenerateReport();
					if (!filter.IsPaged() || !filter.UsesImages())
					{
						this.IsDirty = true;
					}
				}
			}
			finally
			{
				try
				{
					Cleanup();
				}
				catch
				{}
				if (disposeOnExit)
				{
					IDisposable disposable = filter as IDisposable;
					if (disposable != null)
						disposable.Dispose();
				}
			}
		}

		internal void GenerateReport()
		{
			// check state
			if (IsBusyFlag)
				throw new Exception(Localizer.GetString("The component is busy rendering a report."));

			LayoutValue.ResetRenderingCachedData();
			this.LinkElements();
			this.SortFields(false);

			// clear cancel flag
			CancelRequested = CancelFlag = false;

			ScriptRunner.Reset();

			// done if no sections
			if (SectionList.Count == 0) 
				return;

			// signal the start of the report
			FireStartReport();
			if (this.Cancel)
				return;           

			// open data source
			if (this.DataSourceValue.Recordset == null)
				this.DataSourceValue.LoadRecordset(this.IsSubreport());
			if (this.DataSourceValue.HasFailed())
			{
				this.Cancel = true;
				return;
			}
			
			// run OnOpen event
			ScriptRunner.Execute(OnOpenScript);
			if (this.Cancel)
				return;

			// re-apply in case OnOpen changed the query
			this.DataSourceValue.ApplySortAndFilter(false);
			if (this.DataSourceValue.HasFailed())
			{
				this.Cancel = true;
				return;
			}

			// no visible records?
			if (!this.DataSourceValue.HasRows())
			{
				FireNoReportData();
				if (this.Cancel)
					return;
			}
			
			// initialize engine
			this.IsBusyFlag = true;
			this.DataSourceValue.MoveFirst();
			this.LayoutValue.InitEngine();
			if (this.Cancel)
				return;
            // generate sections
			this.GenerateSections();
			this.LayoutValue.EndReport();

			// signal the end of the rendering
			this.FireEndReport();

			this.IsDirty = false;
		}

		void GenerateSections()
		{
			// done if no sections
			if (SectionList.Count == 0)
				return;

			// find top-level group (if any)
			Group topGroup = null;
			for (int i = 0; i < GroupList.Count; i++)
			{
				topGroup = (Group)GroupList[i];
				if (topGroup.GetHead(false) != null || topGroup.GetFoot(false) != null)
					break;
				topGroup = null;
			}

			// go over all records until the end of the database
			this.DataSourceValue.MoveFirst();
			if (topGroup != null)
			{
				while (!this.DataSourceValue.EOF() && !this.Cancel)
				{
					topGroup.Generate();
				}
			}
			else
			{
				Section dt = this.Sections.Detail;
				if (this.LayoutValue.ColumnLayout == ColumnLayoutEnum.Labels)
				{
					double left, top;
					for (int i = 0; i < LabelOffsetValue; i++)
					{
						this.LayoutValue.EmitSection(dt, out left, out top);
						this.LayoutValue.AdvancePosition(top, dt.Height);
					}
				}
				while (!this.DataSourceValue.EOF() && !this.Cancel)
				{
					dt.Print();
					this.DataSourceValue.MoveNext();
				}
			}

			// make sure we print at least one Detail if there's no recordset in the report
			if(this.DataSourceValue.Recordset == null)
			{
				Section dt = this.Sections.Detail;
				dt.Print();
			}

			this.DataSourceValue.MovePrevious();
		}

		// Teardown method which can be called consistently
		// to ensure that the TalleRen is properly cleaned
		// up after a given rendering operation.
		void Cleanup()
		{
			SortedFieldList = null;

			// not busy anymore...
			IsBusyFlag = false;

			// the current filter is gone (don't export automatically anymore)
			this.ExportFilterValue = null;

			LabelOffsetValue = 0;

			// cleanup data source(s)
			if (!this.IsSubreport())
				this.RemoveDataSources();
		}

		void RemoveDataSources()
		{
			if (DataSourceValue != null)
				DataSourceValue.ReloadIfNeeded();

			// cleanup sub-reports
			if (this.Fields != null)
			{
				foreach (Field f in this.Fields)
				{
					if (f.Subreport != null)
						f.Subreport.RemoveDataSources();
				}
			}

			// sub reports
			ParentReportValue = null;

			if (LayoutValue != null && LayoutValue.ImageCache != null)
				LayoutValue.ImageCache.Clear();
		}

		/// <summary>
		/// Creates any missing sections and links groups, sections and fields to this report.
		/// </summary>
		internal void LinkElements()
		{
			string[] sectionNames = new string[] { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };

			// make sure there is a section for each report part and group header/footer
			int sectionCount = 5 + 2 * GroupList.Count;
			for (int i = SectionList.Count; i < sectionCount; i++)
			{
				Section s = new Section(this);
				s.Name = i >= 5
					? string.Format(CultureInfo.CurrentCulture, "Group{0}{1}", i % 2 != 0 ? "Header" : "Footer", (i - 5) / 2)
					: sectionNames[i];
				s.visible = false;
				SectionList.Add(s);
			}

			DataSourceValue.parentReport = this;
			LayoutValue.prtReport = this;
			LayoutValue.m_nNeedSetPageSize = true;

			for (int i = 0; i < GroupList.Count; i++)
			{
				Group g = (Group)GroupList[i];
				g.report = this;
				g.index = i;
				if (g.groupByExpression == null)
					g.Compile();
				if (ParentReportValue == null)
					g.lastValues.Clear();
			}

			for (int i = 0; i < SectionList.Count; i++)
			{
				Section s = (Section)SectionList[i];
				s.parentReport = this;
				s.sectionType = i;
			}

			for (int i = 0; i < FieldList.Count; i++)
			{
				Field f = (Field)FieldList[i];
				f._parent = this;
				f._index = i;
				f.Font = f.Font;
				if (f._compiled == null)
					f.Compile();
			}
		}

		internal void SortFields(bool sortNow)
		{
			if (sortNow)
			{
				FieldList.Sort(new FieldComparer());
			}
			else
			{
				SortedFieldList = new ArrayList(FieldList);
				SortedFieldList.Sort(new FieldComparer());
			}
		}
		#endregion ** internal methods
	}
}
