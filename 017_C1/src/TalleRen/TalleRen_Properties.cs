using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Security.Permissions;
using C1.TalleRen.Util;
using C1.TalleRen.Design;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.TalleRen
{
	// public properties
	public partial class TalleRen
	{
        #region ** Rendering Properties
        /// <summary>
		/// Gets or sets the <see cref="System.Drawing.Imaging.EmfType"/> to use when rendering Metafiles.
		/// </summary>
		[Browsable(true),
		DefaultValue(EmfType.EmfOnly),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public EmfType EmfType
		{
			get { return _layout._doc.EmfType; }
			set
			{
				if (_layout._doc.EmfType != value)
				{
					_layout._doc.EmfType = value;
					IsDirty = true;
				}
			}
		}
		/// <summary>
		/// Gets or sets whether text is rendered using GDI+.
		/// </summary>
		[Browsable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(false)]
		public bool UseGdiPlusTextRendering
		{
			get { return _layout._doc.UseGdiPlusTextRendering; }
			set
			{
				if (_layout._doc.UseGdiPlusTextRendering != value)
				{
					_layout._doc.UseGdiPlusTextRendering = value;
					IsDirty = true;
				}
			}
		}
        #endregion

        #region ** Report specification properties
        /// <summary>
		/// Gets or sets the name of the report.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.Name", "Gets or sets the report name."),
		C1Category(typeof(TalleRenStrings), "Design"),
		DefaultValue(null),
		MergableProperty(false), 
		ParenthesizePropertyName(true), 
		RefreshProperties(RefreshProperties.All)]
		public string ReportName
		{
			get { return _name; }
			set { _name = value; }
		}
		//
		/// <summary>
		/// Gets the object that correspond to report information.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.ReportInfo", "Gets an object with report metadata (author, keywords, etc).")]
		[TypeConverter(typeof(ExpandableObjectConverter)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Category(typeof(TalleRenStrings), "Design")]
		public ReportInfo ReportInfo
		{
			get { return _reportInfo; }
			set { _reportInfo = value; }
		}

		//
		/// <summary>
		/// Gets the report's <see cref="DataSource"/> object.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.DataSource", "Specifies the data source for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1Category(typeof(TalleRenStrings), "Data")]
		public DataSource DataSource
		{
			get { return _dataSource; }
		}

		//
		/// <summary>
		/// Gets the report's <see cref="Layout"/> object.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.Layout", "Specifies the page layout for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Category(typeof(TalleRenStrings), "Layout")]
		public Layout Layout
		{
			get { return _layout;  }
			set { return; }
		}

		/// <summary>
		/// Gets the report's default <see cref="FontHolder"/> object.
		/// </summary>
		/// <value>A <see cref="FontHolder"/> that is the font value for the report.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.Font", "Specifies the default font for the report.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), C1Category(typeof(TalleRenStrings), "Appearance")]
		public FontHolder Font
		{
			get { return _font; }
			set {
				if (value != null && value.Font != null)
				{
					_font = new FontHolder(this, value._font);
				}
			}
		}
        #endregion

       #region ** Behavior properties
		//
		/// <summary>
		/// Gets or sets the max number of pages to render (0 is no limit).
		/// </summary>
		/// <value>An <see cref="System.Int32"/> that is the max number of pages to render.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.MaxPages", "Gets or sets the maximum number of pages to render."),
		DefaultValue(0), 
		C1Category(typeof(TalleRenStrings), "Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MaxPages
		{
			get { return _maxPages;  }
			set { _maxPages = value; }
		}
		//
		/// <summary>
		/// Gets or sets whether the doc should call DoEvents while rendering.
		/// </summary>
		/// <value>A <see cref="System.Boolean"/> that specifies whether the doc should call DoEvents while rendering..</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.DoEvents", "Specifies whether to process messages while rendering the report."),
		DefaultValue(true), 
		C1Category(typeof(TalleRenStrings), "Behavior")]
		public bool DoEvents
		{
			get { return _doEvents;  }
			set { _doEvents = value; }
		}
		//
		/// <summary>
		/// Gets or sets the script executed when the report starts rendering.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.OnOpen", "Gets or sets the script executed when the report starts rendering."),
		Editor(typeof(StatementEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		C1Category(typeof(TalleRenStrings), "Script")]
		public string OnOpen
		{
			get { return _onOpen; }
			set { _onOpen = value; }
		}
		/// <summary>
		/// Gets or sets the script executed when the report finishes rendering.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.OnClose", "Gets or sets the script executed when the report finishes rendering."),
		Editor(typeof(StatementEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		C1Category(typeof(TalleRenStrings), "Script")]
		public string OnClose
		{
			get { return _onClose; }
			set { _onClose = value; }
		}
		/// <summary>
		/// Gets or sets the script executed when the report has no data.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.OnNoData", "Gets or sets the script executed when the report has no data."),
		Editor(typeof(StatementEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		C1Category(typeof(TalleRenStrings), "Script")]
		public string OnNoData
		{
			get { return _onNoData; }
			set { _onNoData = value; }
		}
		/// <summary>
		/// Gets or sets the script executed when a new page is created.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.OnPage", "Gets or sets the script executed when a new page is created."),
		Editor(typeof(StatementEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		C1Category(typeof(TalleRenStrings), "Script")]
		public string OnPage
		{
			get { return _onPage; }
			set { _onPage = value; }
		}
		/// <summary>
		/// Gets or sets the script executed when an error occurs.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.OnError", "Gets or sets the script executed when an error occurs."),
		Editor(typeof(StatementEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null),
		C1Category(typeof(TalleRenStrings), "Script")]
		public string OnError
		{
			get { return _onError; }
			set { _onError = value; }
		}
		//
		/// <summary>
		/// Gets or sets the value of the 'Page' variable used by script expressions.
		/// </summary>
		/// <value>An <see cref="System.Int32"/> that is the value of the 'Page' variable.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.Page", "Gets or sets the value of the 'Page' variable (available in expressions and scripts)."),
        C1Category(typeof(TalleRenStrings), "Data"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public int Page
		{
			get { return GetLayout()._currPageScript;  }
			set { GetLayout()._currPageScript = value; }
		}

		//
		/// <summary>
		/// Gets or sets a value that determines whether to cancel generation of the current report.
		/// </summary>
		/// <value>A <see cref="System.Boolean"/> that is the value that determines whether to cancel generation of the current report.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.Cancel", "Specifies whether to cancel generation of the current report."), Browsable(false), 
		C1Category(typeof(TalleRenStrings), "Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Cancel
		{
			get
			{
				if (!_cancel && _ownerReport != null)
					_cancel = _ownerReport._cancel;
				if (!_cancelSR && _ownerReport != null)
					_cancelSR = _ownerReport._cancelSR;
				return _cancel || _cancelSR;
			}
			set { _cancel = value;  }
		}

		/// <summary>
		/// Gets a value indicating whether the component is currently generating a report.
		/// </summary>
		/// <value>A <see cref="System.Boolean"/> that is the value indicating whether the component is currently generating a report.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.IsBusy", "Determines whether the component is currently generating a report."), 
        Browsable(false), C1Category(typeof(TalleRenStrings), "Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsBusy
		{
			get { return _isRendering;	}
		}

		// TalleRen Tag property ('Tag' is normally used for ambient properties)
		/// <summary>
		/// Gets or sets user-defined data associated with the Report.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.Tag", "Gets or sets user-defined data associated with the Report."),
		TypeConverter(typeof(StringConverter)),
		DefaultValue(null), 
		C1Category(typeof(TalleRenStrings), "Design"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Tag
		{
			get { return _tag; }
			set {
				if (_tag == value) return;
				_tag = value;
				IsDirty = true;
			}
		}

		// helper for header/footer expressions and scripts
		/// <summary>
		/// Gets a <see cref="TalleRen"/> that is the main report that contains this subreport (null for main reports).
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.ParentReport", "Gets the main report that contains this subreport (null for main reports)."), Browsable(false), C1Category(typeof(TalleRenStrings), "Design"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TalleRen ParentReport
		{
			get { return _ownerReport; }
		}

		//-------------------------------------------------------------------
		// return the PrintDocument for this report
		[Browsable(false)]
		public PrintDocument Document
		{
			get
			{
				this._printDoc.UpdatePrintDocFromLayout();
				return this._printDoc;
			}
		}
		//-------------------------------------------------------------------
		//generates list of page images
		[Browsable(false)]
		public ArrayList PageImages
		{
			get
			{
				// Generate the pageimages
				return GetLayout().CreatePageImages();
			}
		}
		//-------------------------------------------------------------------
		// return the C1PrintDocument for this report
		/// <summary>
		/// Gets the <see cref="C1PrintDocument"/> for this report.
		/// </summary>
		[Browsable(false)]
		public C1PrintDocument BeldaTor
		{
			get 
			{ 
				// render report if we have to
                RenderIfEmpty();

				// return layout component
				return GetLayout()._ownerReport.Layout._doc;
			}
		}

		/// <summary>
		/// Renders the report if it is empty or dirty.
		/// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void RenderIfEmpty()
        {
			if (this.IsEmptyOrDirty)
				GetLayout()._ownerReport.Render();
        }

		/// <summary>
		/// Gets a value indicating whether the user should call Render.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool IsEmptyOrDirty
		{
			get 
			{ 
                TalleRen rpt = GetLayout()._ownerReport;
                C1PrintDocument doc = rpt.Layout._doc;
				return doc == null || doc.Pages == null || doc.Pages.Count <= 0 || rpt.IsReportOrAnySubReportDirty();
			}
		}

		/// <summary>
		/// Gets this <see cref="TalleRen"/> <see cref="BeldaTor"/>.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public C1PrintDocument BeldaTorInternal
		{
			get
			{
				return this.Layout._doc;
			}
		}

		//-------------------------------------------------------------------
		// return a collection of groups in the report
		[Browsable(false)]
		public GroupCollection Groups { get { return new GroupCollection(this); } }
		//-------------------------------------------------------------------
		// return a collection of sections in the report
		[Browsable(false)]
		public SectionCollection Sections { get { return new SectionCollection(this); } }
		//-------------------------------------------------------------------
		// return a collection of fields in the report
		[Browsable(false)]
		public FieldCollection Fields { get { return new FieldCollection(this); } }

		//-------------------------------------------------------------------
		// direct access to report XML
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets an XML string that defines the report.
		/// </summary>
		/// <value>A <see cref="System.String"/> that defines the report.</value>
		[Browsable(false), DefaultValue(null),
		RefreshProperties(RefreshProperties.All)]
		public string ReportDefinition
		{
			get
			{
				StringWriter s = new StringWriter( CultureInfo.InvariantCulture );
				XmlTextWriter w = new XmlTextWriter(s);
				Save(w, true);
				s.Close();
				return s.ToString();
			}
			set
			{
				object userSource = this.DataSource.DataObject;
				this.Clear();
				if (value == null || value.Length == 0)
				{
					this.DataSource.DataObject = userSource;
					return;
				}
				
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.LoadXml(value);
                    XmlNode node = doc.SelectSingleNode("Report");
                    Load(node);
				}
				finally
				{
					Normalize();
					this.DataSource.DataObject = userSource;
				}
			}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the level to start adding entries to the document outline.
		/// </summary>
		/// <value>An <see cref="System.Int32"/> that is the level to start adding entries to the document outline.</value>
        [Browsable(true), C1Category(typeof(TalleRenStrings), "Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(0)]
		public int OutlineRootLevel
		{
			get { return _outlineRootLevel; }
			set { _outlineRootLevel = value; }
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets the offset for label printing.
		/// </summary>
		/// <value>An <see cref="System.Int32"/> that is the value of the offset for label printing.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), 
		C1Category(typeof(TalleRenStrings), "Behavior")]
		public int LabelOffset
		{
			get { return _labelOffset; }
			set
			{
				if (_labelOffset != value)
				{
					if (value < 0)
						throw new ArgumentException(TalleRenStrings.LabelOffsetCannotBeNegative);
					_labelOffset = value;
					IsDirty = true;
				}
			}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets a value that determines whether to grow or shrink fields according to TalleRen or WYSIWYG behavior.
		/// </summary>
		/// <value>A <see cref="GrowShrinkModeEnum"/> that is the method used to process CanGrow/CanShrink fields.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.GrowShrinkMode", "Gets or sets the method used to process CanGrow/CanShrink fields."), 
		DefaultValue(GrowShrinkModeEnum.TalleRen), 
		C1Category(typeof(TalleRenStrings), "Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GrowShrinkModeEnum GrowShrinkMode
		{
			get { return _gsMode; }
			set
			{
				if (_gsMode != value)
				{
					_gsMode = value;
					IsDirty = true;
				}
			}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets a value that specifies whether the component should use the .NET printing support to obtain high-resolution graphics.
		/// </summary>
		/// <value>A value that specifies whether the component should use the .NET printing support to obtain high-resolution graphics.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.UsePrinterResolution", "Specifies whether the component should use the .NET printing support to obtain high-resolution graphics."), 
		DefaultValue(true), C1Category(typeof(TalleRenStrings), "Behavior")]
		public bool UsePrinterResolution
		{
			get { return _usePrinterRes; }
			set
			{
				if (value != _usePrinterRes)
				{
					_usePrinterRes = value;
					_layout._refDC = new C1.Util.ReferenceDC(_usePrinterRes); // in-case paper size changes..
				}
			}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets a value that specifies whether the component should ignore script errors by default.
		/// </summary>
		/// <value>A value that specifies whether the component should ignore script errors by default.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.IgnoreScriptErrors", "Specifies whether the component should ignore script errors by default."), 
		DefaultValue(true), C1Category(typeof(TalleRenStrings), "Behavior")]
		public bool IgnoreScriptErrors
		{
			get { return _ignoreScriptErrors; }
			set {_ignoreScriptErrors = value;}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets a value that specifies whether script objects should be exposed to subreports.
		/// </summary>
		/// <value>A value that specifies whether script objects should be exposed to subreports.</value>
		[C1Description(typeof(TalleRenStrings), "TalleRen.ExposeScriptObjects", "Specifies whether script objects should be exposed to subreports."), 
		DefaultValue(false), C1Category(typeof(TalleRenStrings), "Behavior")]
		public bool ExposeScriptObjects
		{
			get { return _exposeScriptObjects; }
			set {_exposeScriptObjects = value;}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Gets or sets a value that determines the number of detail records to render per page.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.RecordsPerPage", "Gets or sets the number of detail records to render per page or group."), 
		DefaultValue(0), C1Category(typeof(TalleRenStrings), "Behavior"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RecordsPerPage
		{
			get { return _recordsPerPage; }
			set
			{
				if (_recordsPerPage != value)
				{
					_recordsPerPage = value;
					IsDirty = true;
				}
			}
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Used by Page/Page+Of function to support links between reports. 
		/// The value of this property is updated by the list of save files before exporting to HTML.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TalleRen[] ReportList
		{
			get { return _reportList; }
			set { _reportList = value; }
		}
        #endregion

        #region ** Script event properties
        //-------------------------------------------------------------------
		// (properties) Scripts
		// (actual event handlers)
		/// <summary>
		/// Occurs when the component starts rendering the report.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.StartReport", "Fired when the control starts rendering the report.")]
		public event EventHandler StartReport;
		/// <summary>
		/// Occurs when the component finishes rendering the report.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.EndReport", "Fired when the control finishes rendering the report.")]
		public event EventHandler EndReport;
		/// <summary>
		/// Occurs when the control starts rendering a report and the data source is empty.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.NoData", "Fired when the control starts rendering a report and the data source is empty.")]
		public event EventHandler NoData;
		/// <summary>
		/// Occurs when the component starts rendering each page.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.StartPage", "Fired when the control starts rendering each page.")]
		public event ReportEventHandler StartPage;
		/// <summary>
		/// Occurs when the component finishes rendering each page.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.EndPage", "Fired when the control finishes rendering each page.")]
		public event ReportEventHandler EndPage;
		/// <summary>
		/// Occurs before each section is formatted.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.StartSection", "Fired before each section is formatted.")]
		public event ReportEventHandler StartSection;
		/// <summary>
		/// Occurs before each section is printed.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.PrintSection", "Fired before each section is printed.")]
		public event ReportEventHandler PrintSection;
		/// <summary>
		/// Occurs when the component finishes rendering each section.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.EndSection", "Fired when the control finishes rendering each section.")]
		public event ReportEventHandler EndSection;
		/// <summary>
		/// Occurs when an error occurs while rendering a report.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.ReportError", "Fired when an error occurs while rendering a report.")]
		public event ReportEventHandler ReportError;

		/// <summary>
		/// Occurs before the component displays the Report Parameters dialog.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.InitializeParametersDialog", "Fired before the control displays the Report Parameters dialog.")]
		public event DialogEventHandler InitializeParametersDialog;
		/// <summary>
		/// Occurs before the component adds an outline entry to the report.
		/// </summary>
		[C1Description(typeof(TalleRenStrings), "TalleRen.AddOutlineEntry", "Fired before the control adds an outline entry to the report.")]
		public event AddOutlineEntryHandler AddOutlineEntry;
		/// <summary>
		/// Occurs while generating (Layout) and while exporting (ExportFilter).
		/// </summary>
		public event LongOperationEventHandler LongOperation
		{
			add    { _longOperation += value; }
			remove { _longOperation -= value; }
		}
		LongOperationEventHandler _longOperation;
		#endregion
	}
}
