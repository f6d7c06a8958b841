/*
 * Exposes the public surface of the report class: definition settings, XML load and save, script
 * evaluation, rendering and export wrappers, and page images. Every definition setter that changes
 * a value calls OnReportDefinitionChanged; equal assignments return early without notifying.
 * Loading funnels each source type (stream, file, XmlDocument, XDocument) into a document wrapper
 * and then a shared Load overload, while saving goes through TalleRenSerializer. Clear resets the
 * fields that SetReportDefinition and CopyDefinitionFrom then fill. Page content is read and
 * cleared under _contentSyncObject.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Export;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexReport.Legacy;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using C1.Win.Localization;

namespace C1.Win.FlexReport
{
	public partial class BraneLia : BeldaTorSource, IC1Serializable, IRepeatedFooter
	{
		#region Public properties

		/// <summary>
		/// Negative offsets are rejected with ArgumentException before the equality check, so even
		/// an unchanged negative value throws; a non-negative equal value returns without raising a
		/// change notification.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LabelOffset
		{
			get { return _labelOffset; }
			set
			{
				if (value < 0)
				{
					throw new ArgumentException(DevStrings.LabelOffsetCannotBeNegative);
				}

				if (_labelOffset == value)
				{
					return;
				}

				_labelOffset = value;
				OnReportDefinitionChanged();
			}
		}

		[DefaultValue(GrowShrinkModeEnum.TalleRen)]
		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "BraneLia.GrowShrinkMode", "Method used to process CanGrow/CanShrink fields.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GrowShrinkModeEnum GrowShrinkMode
		{
			get { return _growShrinkMode; }
			set
			{
				// Same pattern as the other definition setters: only an actual change stores the
				// value and reaches OnReportDefinitionChanged.
				if (_growShrinkMode == value)
				{
					return;
				}
				_growShrinkMode = value;
				OnReportDefinitionChanged();
			}
		}

		[DefaultValue(true)]
		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "BraneLia.IgnoreScriptErrors", "Indicates whether by default script errors should be ignored.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IgnoreScriptErrors
		{
			get { return _ignoreScriptErrors; }
			set
			{
				if (_ignoreScriptErrors == value) return;
				_ignoreScriptErrors = value;
				OnReportDefinitionChanged();
			}
		}

		[DefaultValue(false)]
		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "BraneLia.ExposeScriptObjects", "Indicates whether master report's script objects should be visible to subreports.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ExposeScriptObjects
		{
			get { return _exposeScriptObjects; }
			set
			{
				if (_exposeScriptObjects == value) return;
				_exposeScriptObjects = value;
				OnReportDefinitionChanged();
			}
		}

		[DefaultValue(0)]
		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "BraneLia.RecordsPerPage", "If non-0, specifies the number of detail records to render per page or group.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RecordsPerPage
		{
			get { return _recordsPerPage; }
			set
			{
				// No range check here, so any int, negative included, is stored; 0 matches the
				// DefaultValue attribute and the value Clear restores.
				if (_recordsPerPage == value) return;
				_recordsPerPage = value;
				OnReportDefinitionChanged();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Page
		{
			// Reading works before any page descriptor exists and yields 0, but writing in that
			// state throws InvalidOperationException.
			get { return _pageDesc == null ? 0 : _pageDesc.PageNo; }
			set
			{
				if (_pageDesc == null) throw new InvalidOperationException();
				_pageDesc.PageNo = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BraneLia ParentReport
		{
			// Null when the report has no owner; otherwise the owner decides the parent.
			get { return _owner == null ? null : _owner.ParentReport; }
		}
		#endregion

		#region Public methods

		[Browsable(false)]
		public string ReportDefinition
		{
			get
			{
				// Save(XmlWriter, true) embeds both images and subreports, and writes only the
				// Report element without the Reports wrapper that Save(Stream…) adds. The
				// XmlWriter is disposed before ToString, so its buffered output has reached the
				// StringWriter.
				using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
				{
					XmlWriterSettings settings = new XmlWriterSettings();
					settings.OmitXmlDeclaration = true;
					using (XmlWriter xr = XmlWriter.Create(writer, settings))
					{
						Save(xr, true);
					}
					writer.Flush();
					return writer.ToString();
				}
			}
			set
			{
				// Assigning through the property always leaves the report marked dirty.
				SetReportDefinition(value, true);
			}
		}

		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "BraneLia.Watermark", "The watermark drawn under the report's main content.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Watermark Watermark
		{
			get { return _watermark; }
		}

		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "BraneLia.Overlay", "The overlay drawn over the report's main content.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Watermark Overlay
		{
			get { return _overlay; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SortFields()
		{
			// After sorting with FieldComparer, each field's m_RenderIndex is renumbered to its
			// new position, e.g. the field sorted third gets 2.
			_fields.Items.Sort(FieldComparer.Instance);

			for (int i = 0; i < _fields.Count; i++)
			{
				_fields[i].m_RenderIndex = i;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginUpdate()
		{
			// BeginUpdate and EndUpdate must be paired so the counter returns to its starting
			// value; every EndUpdate calls OnReportDefinitionChanged.
			_updateCounter++;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndUpdate()
		{
			_updateCounter--;
			OnReportDefinitionChanged();
		}

		#region IBeldaTorSource implementation

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void GetPageMetafile(int pageIndex, out Metafile metafile, out bool disposeMetafile)
		{
			// The metafile is freshly created for each call, so the caller is told to dispose it
			// whenever one is returned; null means the page is not loaded.
			metafile = GetPageImage(pageIndex);
			disposeMetafile = (metafile != null);
		}

		public Metafile GetPageImage(int pageIndex, Graphics referenceGraphics)
		{
			// Null when the page index is beyond the loaded pages or no content is active.
			var page = GetLoadedPage(pageIndex);
			if (page == null) return null;

			float dpiX = referenceGraphics.DpiX;
			float dpiY = referenceGraphics.DpiY;

			IntPtr hdc = referenceGraphics.GetHdc();

			// Page size is converted from the document's measurement units to pixels using the
			// reference graphics' DPI on each axis, so the frame matches MetafileFrameUnit.Pixel.
			RectangleF frame = new RectangleF(
				0,
				0,
				(float)Unit.Convert(page.FullWidth, page.Document.MeasurementUnits, dpiX),
				(float)Unit.Convert(page.FullHeight, page.Document.MeasurementUnits, dpiY));

			// EmfPlusDual records both EMF+ and plain EMF records, so GDI-only consumers can still
			// play the image.
			Metafile metafile = new Metafile(hdc, frame, MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
			using (Graphics gr = Graphics.FromImage(metafile))
			using (C1GdiGraphics g = new C1GdiGraphics(gr))
			{
				// note: draw without highlights
				page.Draw(g, Utils.ZeroPoint, null, null, DrawAttrs.Whiten);
			}

			// The device context taken from the reference graphics is held for the whole drawing
			// and released only after the metafile's graphics are disposed.
			referenceGraphics.ReleaseHdc(hdc);

			return metafile;
		}

		public Metafile GetPageImage(int pageIndex)
		{
			// A 1×1 bitmap serves only as a reference device for DPI and HDC; both it and its
			// graphics are disposed on return while the metafile remains with the caller.
			using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1, 1))
			using (Graphics gr = Graphics.FromImage(bmp))
			{
				return GetPageImage(pageIndex, gr);
			}
		}

		#endregion

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetDirty()
		{
			// Raises the definition-changed notification without altering anything.
			OnReportDefinitionChanged();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetReportDefinition(string reportDefinition, bool isDirty)
		{
			// A null or empty definition only clears the report. Otherwise _basePath is saved
			// across Clear, which nulls it, so relative references in the new definition resolve
			// against the same base. Loading starts from the root's first child using the current
			// FormatVersion.
			if (string.IsNullOrEmpty(reportDefinition))
			{
				Clear();
			}
			else
			{
				string basePath = _basePath;
				Clear();
				_basePath = basePath;

				XmlDocumentWrapperBase doc = CreateXmlDocumentWrapper(reportDefinition);
				Load(doc.Root.GetFirstChild(), GetActualBasePath(this), FormatVersion, null);
			}

			// Dirty is set from the argument after either branch, so loading a definition with
			// isDirty false leaves the report clean.
			Dirty = isDirty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1Page GetLoadedPage(int pageIndex)
		{
			// Uses the same lock as Clear, so a concurrent reader sees either the old page list or
			// the cleared one. Only indexes past the end are checked here.
			lock (_contentSyncObject)
			{
				if (_activeContent == null || pageIndex >= _activeContent.Pages.Count)
				{
					return null;
				}
				return _activeContent.Pages[pageIndex];
			}
		}

		#endregion

		#region Definition management

		public void Clear()
		{
			// Content is emptied under the lock shared with GetLoadedPage before the definition
			// collections are cleared.
			lock (_contentSyncObject)
			{
				_paginatedContent.Clear();
				_nonPaginatedContent.Clear();
			}

			_fields.ClearInt();
			_sections.ClearInt();
			Parameters.ClearInt();
			_groups.ClearInt();
			_dataSources.ClearInt();

			// After clearing, exactly one data source named c_DefDataSourceName exists and is
			// selected, so the report never ends up with zero data sources.
			_dataSources.Items.Add(new DataSource { ParentReport = this, _name = c_DefDataSourceName });
			_dataSourceName = c_DefDataSourceName;

			_font._font = null;
			_font.PropertyChanged += FontPropertyChanged;

			// Nested option objects reset themselves; the scalar fields below return to the same
			// defaults the DefaultValue attributes declare, e.g. IgnoreScriptErrors true and
			// RecordsPerPage 0.
			_layout.Reset();
			_behaviorOptions.Reset();
			_watermark.Reset();
			_overlay.Reset();
			_rightToLeft = null;
			_reportInfo.Clear();
			_exposeScriptObjects = false;
			_ignoreScriptErrors = true;
			_reportName = null;
			_maxPages = 0;
			_onOpen = null;
			_onClose = null;
			_onNoData = null;
			_onPage = null;
			_onError = null;
			_globalScripts = null;
			_labelOffset = 0;
			_growShrinkMode = GrowShrinkModeEnum.TalleRen;
			_recordsPerPage = 0;
			_fileName = null;
			_basePath = null;

			// Sections are normalized for the current group count, which is zero after ClearInt.
			_sections.Normalize(_groups.Count);

			// The page-count notification fires only if pages existed, so clearing an empty report
			// raises nothing.
			if (PageCount != 0)
			{
				PageCount = 0;
				OnPageCountChanged();
			}
		}

		public void Load(Stream stream, string reportName, out bool converted)
		{
			// Loading is refused with an exception while the report is busy generating.
			if (IsBusy) throw new Exception(DevStrings.Busy);
			XmlDocumentWrapperBase doc = CreateXmlDocumentWrapper(stream);
			Load(doc, reportName, out converted);
		}

		public void Load(Stream stream, string reportName)
		{
			// Overloads without the out parameter discard whether the document was converted.
			bool converted;
			Load(stream, reportName, out converted);
		}

		public void Load(string fileName, string reportName, out bool converted)
		{
			if (IsBusy) throw new Exception(DevStrings.Busy);
			XmlDocumentWrapperBase doc = CreateXmlDocumentWrapperFromFile(fileName);
			Load(doc, reportName, out converted);
		}

		public void Load(string fileName, string reportName)
		{
			bool converted;
			Load(fileName, reportName, out converted);
		}

		public void Save(string fileName)
		{
			Save(fileName, false);
		}

		public void Save(string fileName, bool embedAll)
		{
			Save(fileName, embedAll, embedAll);
		}

		public void Save(string fileName, bool embedImages, bool embedSubReports)
		{
			// FileMode.Create overwrites an existing file; FileShare.Read lets other readers open
			// it while it is being written.
			using (FileStream f = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				Save(f, embedImages, embedSubReports);
			}
		}


		public void Load(XmlDocument doc, string reportName, out bool converted)
		{
			Load(XmlDocumentWrapper.FromXmlDocument(doc), reportName, out converted);
		}

		public void Load(XmlDocument doc, string reportName)
		{
			bool converted;
			Load(doc, reportName, out converted);
		}

		public void Load(XDocument doc, string reportName, out bool converted)
		{
			Load(XDocumentWrapper.FromXDocument(doc), reportName, out converted);
		}

		public void Load(XDocument doc, string reportName)
		{
			bool converted;
			Load(doc, reportName, out converted);
		}

		/// <summary>
		/// Writes a full document: a Reports root holding the format version element, then the
		/// report element. CloseOutput false leaves the caller's stream open after the writer is
		/// disposed.
		/// </summary>
		public void Save(Stream stream, bool embedImages, bool embedSubReports)
		{
			XmlWriterSettings writerSettings = new XmlWriterSettings();
			writerSettings.CloseOutput = false;
			writerSettings.Indent = true;
			writerSettings.IndentChars = "  ";

			using (XmlWriter w = XmlWriter.Create(stream, writerSettings))
			{
				w.WriteStartDocument();
				w.WriteStartElement("Reports");
				w.WriteStartElement(c_FormatVersionElementName);
				w.WriteString(FormatVersion.ToString());
				w.WriteEndElement();

				Save(w, embedImages, embedSubReports);

				w.WriteEndElement(); //-Reports
				w.WriteEndDocument();
			}
		}

		public void Save(XmlWriter writer)
		{
			Save(writer, false, false);
		}

		public void Save(XmlWriter writer, bool embed)
		{
			Save(writer, embed, embed);
		}

		public void Save(XmlWriter writer, bool embedImages, bool embedSubReports)
		{
			// BasePath is null for the serializer; the two flags decide whether images and
			// subreports are written inline.
			new TalleRenSerializer { EmbedImages = embedImages, EmbedSubReports = embedSubReports, BasePath = null }
				.Serialize(writer, this, "Report");
		}

		public void CopyDefinitionFrom(BraneLia source)
		{
			// Clear runs first, so any field not copied below keeps Clear's default, e.g.
			// _exposeScriptObjects and _ignoreScriptErrors. Nested objects and collections copy
			// through AssignFrom while scalar fields are assigned directly. A single change
			// notification is raised at the end.
			Clear();

			_font.AssignFrom(source._font);
			_layout.AssignFrom(source._layout);
			_behaviorOptions.AssignFrom(source._behaviorOptions);
			_watermark.AssignFrom(source._watermark);
			_overlay.AssignFrom(source._overlay);
			_reportInfo.AssignFrom(source._reportInfo);

			_maxPages = source._maxPages;
			_reportName = source._reportName;
			_onOpen = source._onOpen;
			_onClose = source._onClose;
			_onNoData = source._onNoData;
			_onPage = source._onPage;
			_onError = source._onError;
			_globalScripts = source._globalScripts;
			_dataSourceName = source._dataSourceName;
			_tag = source._tag;
			_labelOffset = source._labelOffset;
			_growShrinkMode = source._growShrinkMode;
			_recordsPerPage = source._recordsPerPage;
			_credential = source._credential;
			_culture = source._culture;
			_fileName = source._fileName;
			_basePath = source._basePath;
			_rightToLeft = source._rightToLeft;

			Parameters.AssignFrom(source.Parameters);
			_dataSources.AssignFrom(source._dataSources);
			_groups.AssignFrom(source._groups);
			_sections.AssignFrom(source._sections);
			_fields.AssignFrom(source._fields);
			OnReportDefinitionChanged();
		}

		#endregion

		#region Script Context - deprecated, use ScriptHelper instead!

		public object Evaluate(string expression)
		{
			object result;
			// The expression text is passed both as the code and as its script name.
			_scriptContext.Evaluate(expression, expression, out result);
			return result;
		}

		public object Evaluate(string expression, IReportScriptContext context)
		{
			// Each call wraps the report's script context with the caller's context in a new
			// CustomScriptContext, so the extra context applies only to this evaluation.
			CustomScriptContext customScriptContext = new CustomScriptContext(_scriptContext, context);
			object result;
			customScriptContext.Evaluate(expression, expression, out result);
			return result;
		}

		public void Execute(string statement)
		{
			// Statements run under c_ScriptNameUserScript.
			_scriptContext.Execute(statement, c_ScriptNameUserScript, true);
		}

		public void Execute(string statement, IReportScriptContext context)
		{
			CustomScriptContext customScriptContext = new CustomScriptContext(_scriptContext, context);
			customScriptContext.Execute(statement, c_ScriptNameUserScript, true);
		}

		/// <summary>
		/// Errors are returned rather than thrown; null means the expression parsed.
		/// </summary>
		public Exception ParseExpression(string expression)
		{
			try
			{
				_scriptContext.Parse(expression);
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}

		public Exception ParseStatement(string statement)
		{
			try
			{
				_scriptContext.ParseStatement(new Script(statement, c_ScriptNameUserScript, false));
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public Exception ParseStatement(string statement, string name, bool isGlobal)
		{
			try
			{
				_scriptContext.ParseStatement(new Script(statement, name, isGlobal));
				// A successfully parsed global script marks the global scripts dirty so the next
				// ParseGlobalScript re-parses _globalScripts.
				if (isGlobal)
				{
					_isGlobalScriptDirty = true;
				}
				return null;
			}
			catch (Exception e)
			{
				return e;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ParseGlobalScript()
		{
			// Runs only when dirty and non-empty. A parse failure is swallowed and leaves the
			// dirty flag set, so the next call tries again.
			if (_isGlobalScriptDirty && !string.IsNullOrEmpty(_globalScripts))
			{
				try
				{
					_scriptContext.ParseStatement(new Script(_globalScripts, c_ScriptNameGlobalScripts, true));
					_isGlobalScriptDirty = false;
				}
				catch
				{
					//empty
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetGlobalSubs()
		{
			// Parsing first makes the engine's list reflect the current global script text; the
			// same order holds in GetGlobalFunctions.
			ParseGlobalScript();
			return _scriptEngine.GetSubs(true);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetGlobalFunctions()
		{
			ParseGlobalScript();
			return _scriptEngine.GetFunctions(true);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string ValueToString(object value)
		{
			return _scriptContext.ValueToString(value);
		}

		#endregion

		#region Data generation and export

		public void Render()
		{
			// The Render* methods are aliases: each forwards directly to the matching Generate or
			// Export member.
			Generate();
		}

		public IAsyncActionWithProgress<double> RenderAsyncEx()
		{
			return GenerateAsyncEx();
		}

		public Task RenderAsync()
		{
			return GenerateAsync();
		}

		public void RenderToFilter(ExportFilter filter)
		{
			Export(filter);
		}

		public IAsyncActionWithProgress<double> RenderToFilterAsyncEx(ExportFilter filter)
		{
			return ExportAsyncEx(filter);
		}

		public Task RenderToFilterAsync(ExportFilter filter)
		{
			return ExportAsync(filter);
		}

		#endregion

		#region Static properties

		public static C1FormatVersion FormatVersion
		{
			// The static settings below are shared by every report instance in the process.
			get { return s_FormatVersion; }
		}

		public static bool DefaultRightToLeft
		{
			get { return s_DefaultRightToLeft; }
			set { s_DefaultRightToLeft = value; }
		}

		public static string DefaultBasePath
		{
			get { return s_DefaultBasePath; }
			set { s_DefaultBasePath = value; }
		}

		public static string MeasurementPrinterName
		{
			get { return s_MeasurementPrinterName; }
			set { s_MeasurementPrinterName = value; }
		}

		public static MeasurementDevice MeasurementDevice
		{
			get { return s_MeasurementDevice; }
			set { s_MeasurementDevice = value; }
		}

		#endregion

		#region Static methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetActualBasePath(BraneLia report)
		{
			// Precedence: the report's own BasePath, then DefaultBasePath, then the current
			// directory. A null report skips the first step.
			if (report != null && !string.IsNullOrEmpty(report.BasePath))
			{
				return report.BasePath;
			}
			if (!string.IsNullOrEmpty(DefaultBasePath))
			{
				return DefaultBasePath;
			}
			return Environment.CurrentDirectory;
		}

		public static string[] GetReportList(string fileName)
		{
			// Each overload wraps its source into a document wrapper and delegates to the shared
			// GetReportList overload.
			return GetReportList(CreateXmlDocumentWrapperFromFile(fileName));
		}

		public static string[] GetReportList(Stream stream)
		{
			return GetReportList(CreateXmlDocumentWrapper(stream));
		}

		public static string[] GetReportList(XmlDocument doc)
		{
			return GetReportList(XmlDocumentWrapper.FromXmlDocument(doc));
		}

		public static string[] GetReportList(XDocument doc)
		{
			return GetReportList(XDocumentWrapper.FromXDocument(doc));
		}

		#endregion

		#region Events

		#region Obsolete events

		[C1Description(typeof(AttrStrings), "BraneLia.RenderCompleted", "Occurs when the RenderAsync method has completed.")]
		[Obsolete("Use GenerateCompleted instead")]
		public new event EventHandler<AsyncCompletedEventArgs> RenderCompleted
		{
			// Handlers attached here are actually attached to the base GenerateCompleted event.
			add { base.GenerateCompleted += value; }
			remove { base.GenerateCompleted -= value; }
		}

		#endregion

		[C1Description(typeof(AttrStrings), "BraneLia.ReportDefinitionChanged", "Occurs when the current report definition changes.")]
		public event EventHandler ReportDefinitionChanged;

		#region Rendering events

		[C1Description(typeof(AttrStrings), "BraneLia.StartReport", "Occurs when the report starts rendering, before it opens the datasources and checks parameters.")]
		public event EventHandler StartReport;

		[C1Description(typeof(AttrStrings), "BraneLia.EndReport", "Occurs when the report finishes rendering.")]
		public event EventHandler EndReport;

		[C1Description(typeof(AttrStrings), "BraneLia.ReportError", "Occurs when an error occurs while rendering a report.")]
		public event ReportErrorEventHandler ReportError;

		[C1Description(typeof(AttrStrings), "BraneLia.GetScriptObject", "Occurs when an unknown object is found in the report's script or expression.")]
		public event ReportGetScriptObjectEventHandler GetScriptObject;

		[C1Description(typeof(AttrStrings), "BraneLia.NoData", "Occurs when the report starts rendering and the main report data source is empty.")]
		public event EventHandler NoData;

		[C1Description(typeof(AttrStrings), "BraneLia.StartSection", "Occurs before each section is formatted.")]
		public event ReportEventHandler StartSection;

		[C1Description(typeof(AttrStrings), "BraneLia.PrintSection", "Occurs before each Section is printed (after it has been formatted.)")]
		public event ReportEventHandler PrintSection;

		[C1Description(typeof(AttrStrings), "BraneLia.StartPage", "Occurs when a new page starts rendering.")]
		public event ReportEventHandler StartPage;

		[C1Description(typeof(AttrStrings), "BraneLia.EndPage", "Occurs when a page finishes rendering.")]
		public event ReportEventHandler EndPage;

		#endregion        

		#endregion

		#region Implementation interface IC1Serializable

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			// Property-table values are written before the remaining data from Write.
			GetPropsTable().Serialize(writer, this);
			Write(writer);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			// Sections and data sources are emptied before reading, so the deserialized properties
			// fill empty collections.
			_sections.ClearInt();
			_dataSources.ClearInt();
			GetPropsTable().Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
			ReadProp(reader);
		}

		#endregion

		#region Implementation IRepeatedFooter

		Section IRepeatedFooter.Section
		{
			// The report-level footer and the report data scope serve as the repeated footer.
			get { return _sections.Footer; }
		}

		DataScope IRepeatedFooter.DataScope
		{
			get { return _reportDataScope; }
		}

		#endregion

		#region Private: Definition import

		private Field ImportField(XmlNodeWrapperBase fieldNode, string version)
		{
			Field field = new Field();
			field.ParentReport = this;
			field.Import(fieldNode);

			// Definitions whose version cannot be parsed, or that are older than
			// s_LineSpacingBuild, get LineSpacing forced to 100 after import, overriding whatever
			// the node supplied.
			Build build = Build.ParseFromString(version);
			if (build == null || Build.Compare(build, s_LineSpacingBuild) < 0)
			{
				field.LineSpacing = 100;
			}

			return field;
		}

		private FieldBase ImportChartField(XmlNodeWrapperBase fieldNode, string typeName)
		{
			// The typeName argument is not read; every node becomes a ChartField.
			ChartField field = new ChartField();
			field.ParentReport = this;
			field.Import(fieldNode);

			return field;
		}

		private BarCodeField ImportQRCodeField(XmlNodeWrapperBase fieldNode)
		{
			// The node is imported as a BarCodeField.
			BarCodeField field = new BarCodeField();
			field.ParentReport = this;
			field.Import(fieldNode);

			return field;
		}

		private TextField ImportGradientField(XmlNodeWrapperBase fieldNode)
		{
			// The node is imported as a plain TextField.
			TextField field = new TextField();
			field.ParentReport = this;
			field.Import(fieldNode);

			return field;
		}

		#endregion

		#region Private

		/// <summary>
		/// Returns false instead of throwing on any failure, including conversion errors and
		/// exceptions from SetValue.
		/// </summary>
		private static bool ReadPropertyValue(object obj, System.Reflection.PropertyInfo pi, string s)
		{
			object value = null;

			if (pi.PropertyType == typeof(bool))
			{
				int nValue;
				// Booleans are read as integers: "1" gives true and "0" gives false, while "true"
				// fails to parse and returns false.
				if (!int.TryParse(s, out nValue))
				{
					return false;
				}
				value = (nValue != 0);
			}
			else if (pi.PropertyType == typeof(Color))
			{
				Color c;
				if (!Legacy.Utils.TryReadColor(s, out c))
				{
					return false;
				}
				value = c;
			}
			else
			{
				// Other types use their TypeConverter with invariant-culture parsing; converters
				// that cannot read strings give false.
				TypeConverter tc = TypeDescriptor.GetConverter(pi.PropertyType);
				if (tc == null)
				{
					return false;
				}
				try
				{
					if (!tc.CanConvertFrom(typeof(string)))
					{
						return false;
					}
					value = tc.ConvertFromInvariantString(s);
				}
				catch
				{
					return false;
				}
			}

			try
			{
				pi.SetValue(obj, value, null);
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion
	}
}
