using System;
using System.IO;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Xml;

using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.FenleVel.Serialization;
using static C1.FenleVel.Utils;

namespace C1.FendaRio
{
	/// <summary>
	/// Class represents a RDL report.
	/// </summary>
	public abstract class FendaRioReportBase : System.ComponentModel.Component, ITalleRen
	{
		internal const UnitTypeEnum c_DocResolvingUnits = UnitTypeEnum.Document;


		private FendaRioPrintDocumentBase _document;
		private WarningCollection _warnings;
		private System.DateTime _executionTime;
		private string _fileName;
		private object _userData;
		private RdlFormatVersion _rdlVersion;
		private bool _partialRender;
		private bool _isBusy;
		private ProgressStage _progressStage;
		private int _progressMax;
		private int _progressCur;
		private double _progress;
		private double _progressPriorComplete;
		private LongOperationEventHandler _longOperation;
		private ReportPagesAddedEventHandler _reportPagesAdded;
		private int _customStartPageNo;
		private int _customPageCount;

		abstract internal FendaRioPrintDocumentBase CreatePrintDocument();
		abstract internal FendaRioReportBase ParentReport { get; }
		abstract internal bool InternalPrepareParameters(); // false means cancel
		abstract internal bool InternalRenderFirstPass(bool releaseDocument); // false means cancel
		abstract internal void InternalRenderSecondPass();
		abstract internal bool HasDialogParameters();

		/// <summary>
		/// Gets the name of the document.
		/// </summary>
		[Browsable(false)]
		abstract public string DocumentName { get; }


		#region constructor/destructor

		/// <summary>
		/// A subreport gets no document or warning list of its own; Doc, FC, Warnings and
		/// ExecutionTime all resolve through MasterReport, so only the top-level report needs them.
		/// </summary>
		internal FendaRioReportBase(bool asSubreport)
		{
			if (asSubreport)
			{
				_document = null;
				_warnings = null;
			}
			else
			{
				// This calls an abstract method from the base constructor, so the derived override
				// runs before the derived constructor body has run.
				_document = CreatePrintDocument();
				_warnings = new WarningCollection();
			}
		}

		public FendaRioReportBase()
			: this(false)
		{
		}

		/// <summary>
		/// The finalizer calls Dispose(false), which leaves the managed document untouched.
		/// </summary>
		~FendaRioReportBase()
		{
			Dispose(false);
		}

		#endregion

		#region Support of serializer and type conversion

		[System.Xml.Serialization.XmlAttribute("xmlns")]
		private string SerializeXmlns
		{
			// The xmlns attribute is computed from RdlVersion on save, and the setter discards the
			// value on load. The namespace is read earlier by RdlSerializer.GetRdlFormatInfo,
			// which then sets RdlVersion.
			get { return RdlSerializer.GetRdlXmlNamespacce(RdlVersion); }
			set { }
		}

		#endregion

		/// <summary>
		/// Disposes of the resources (other than memory) used by the <see cref="FendaRioReportBase"/>.
		/// </summary>
		/// <param name="disposing">
		/// true to release both managed and unmanaged resources; 
		/// false to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && _document != null)
			{
				_document.Dispose();
				_document = null;
			}
		}

		/// <summary>
		/// This function is called when partial rendering is finished and we 
		/// need to cleanup all data created in the process of generation and 
		/// which is not need anymore.
		/// </summary>
		protected virtual void ClearTemporaryInfo()
		{
		}

		internal void InitProgressStage(ProgressStage stage, int progressMax)
		{
			_progressStage = stage;
			_progressMax = progressMax;

			_progressCur = 0;
			_progress = 0.0;
		}

		private void GenerateProgressEvent(bool fl100Percent)
		{
			double p = GeneratingComplete;

			// The change threshold is 0.009, so listeners get at most about one event per percent.
			// The final 100% event is always raised. Example: going from 0.412 to 0.418 raises
			// nothing, while going from 0.412 to 0.422 raises an event.
			if (Math.Abs(p - _progressPriorComplete) > 0.009 || fl100Percent)
			{
				_progressPriorComplete = p;

				if (_longOperation != null)
				{
					// Exceptions from LongOperation handlers are swallowed, so a failing listener
					// never aborts rendering.
					try
					{
						LongOperationEventArgs args = new LongOperationEventArgs(p, false);
						_longOperation(this, args);
					}
					catch
					{
					}
				}
			}
		}

		internal void GenerateProgressEvent()
		{
			_progressCur++;
			// This is the counted mode. Each call advances one step, and the step that reaches
			// _progressMax forces the final event.
			GenerateProgressEvent(_progressCur >= _progressMax);
		}

		internal void GenerateProgressEvent(double progress)
		{
			_progress = progress;
			// This is the fractional mode, used when the stage was set up with progressMax == -1.
			// A value within 0.009 of 1.0 counts as complete.
			GenerateProgressEvent(Math.Abs(1.0 - _progress) < 0.009);
		}

		internal RdlSerializer CreateSerializer()
		{
			RdlSerializer serializer = new RdlSerializer();
			this.InitSerializer(serializer);
			return serializer;
		}

		/// <summary>
		/// Register types need to be inherited from 
		/// general class Report or general interface in inherited class
		/// </summary>
		/// <param name="serializer"></param>
		internal virtual void InitSerializer(RdlSerializer serializer)
		{
		}

		internal void AddWarning(object source, string description)
		{
			Warnings.Add(new Warning(description, source));
		}

		/// <summary>
		/// The description is a composite format string, and args fill its placeholders.
		/// </summary>
		internal void AddWarning(object source, string description, params object[] args)
		{
			AddWarning(source, string.Format(description, args));
		}

		internal void RenderIfEmpty()
		{
			if (IsEmpty)
			{
				Render();
			}
		}

		internal static FendaRioReportBase SubreportFromStream(Stream stream)
		{
			return RdlSerializer.LoadReport(stream, true, null);
		}

		internal static FendaRioReportBase SubreportFromFile(string fileName)
		{
			return RdlSerializer.LoadReport(fileName, true, null);
		}

		internal FC FC
		{
			// This is resolved through the root report, because subreports hold a null _document.
			get { return MasterReport._document.FC; }
		}

		internal FendaRioPrintDocumentBase Doc
		{
			get { return MasterReport._document; }
		}

		internal FendaRioReportBase MasterReport
		{
			get
			{
				FendaRioReportBase parentReport = ParentReport;
				// This walks up the parent chain recursively until it reaches a report with no
				// parent.
				return (parentReport != null) ? parentReport.MasterReport : this;
			}
		}


		/// <summary>
		/// Returns true if report rendering is finished in partial rendering mode.
		/// </summary>
		internal bool PartialRender
		{
			get { return _partialRender; }
			set { _partialRender = value; }
		}

		internal event ReportPagesAddedEventHandler ReportPagesAdded
		{
			add { _reportPagesAdded += value; }
			remove { _reportPagesAdded -= value; }
		}

		internal int CustomStartPageNo
		{
			get { return _customStartPageNo; }
			set { _customStartPageNo = value; }
		}

		internal int CustomPageCount
		{
			get { return _customPageCount; }
			set { _customPageCount = value; }
		}



		#region Public methods

		/// <summary>
		/// Reports whether this report supports loading/saving of reports with 
		/// the given version of RDL format.
		/// </summary>
		/// <param name="rdlFormatVersion"></param>
		/// <returns></returns>
		public bool IsRdlVersionSupported(RdlFormatVersion rdlFormatVersion)
		{
			return rdlFormatVersion == RdlFormatVersion.RDL2008
				|| rdlFormatVersion == RdlFormatVersion.RDL2010;
		}

		/// <summary>
		/// This method is used to clear generated pages only.
		/// At the same time properties of the report are remained.
		/// </summary>
		public void ClearGeneratedPages()
		{
			// This method is not guarded against a null _document, unlike Clear, so calling it on
			// a subreport instance would fail.
			_document.Clear();
		}

		/// <summary>
		/// Copy from another report instance.
		/// </summary>
		/// <param name="source"></param>
		public virtual void AssignFrom(FendaRioReportBase source)
		{
		}

		/// <summary>
		/// Clear report definition.
		/// </summary>
		public virtual void Clear()
		{
			if (_document != null)
			{
				_document.Clear();
			}

			if (_warnings != null)
			{
				_warnings.Clear();
			}

			// The execution time is reset whenever the report definition is cleared, not only when
			// the report is rendered.
			_executionTime = DateTime.Now;
		}

		/// <summary>
		/// Load report definition from a stream.
		/// </summary>
		/// <param name="stream"></param>
		public void Load(Stream stream)
		{
			// The existing pages and warnings are dropped before the new definition is read into
			// this same instance.
			Clear();
			CreateSerializer().LoadReport(stream, this);
		}

		/// <summary>
		/// Load report definition from a file.
		/// </summary>
		/// <param name="fileName"></param>
		public void Load(string fileName)
		{
			Clear();
			CreateSerializer().LoadReport(fileName, this);
			// The file name is recorded only after the load succeeds, so a failed load keeps the
			// previous FileName.
			_fileName = fileName;
		}

		/// <summary>
		/// Save report definition to a stream.
		/// </summary>
		/// <param name="stream"></param>
		public void Save(Stream stream)
		{
			CreateSerializer().SaveReport(stream, this);
		}

		/// <summary>
		/// Save report definition to a file.
		/// </summary>
		/// <param name="fileName"></param>
		public void Save(string fileName)
		{
			CreateSerializer().SaveReport(fileName, this);
			_fileName = fileName;
		}
		#endregion


		#region Render split into phases

		#region Shared

		internal void Cleanup()
		{
			// Cleanup always ends by clearing _isBusy, which allows the next Render. Render calls
			// it from a finally block.
			ClearTemporaryInfo();
			_progressStage = null;

			_isBusy = false;
		}

		internal void OnReportPagesAdded(int firstPageIndex, int pageCount)
		{
			if (_reportPagesAdded != null)
			{
				_reportPagesAdded(this, new PagesEventArgs(firstPageIndex, pageCount));
			}
		}

		#endregion

		#region Render parameters

		private bool PrepareParameters()
		{
			// Busy is set before any work starts, so GeneratingComplete reports stage-based
			// progress from this point on.
			_isBusy = true;

			// This assumes a top-level report, because subreports have null _document and
			// _warnings.
			_document.Clear();
			_warnings.Clear();

			_executionTime = DateTime.Now;
			return InternalPrepareParameters();
		}

		#endregion

		#region Render document - first pass

		private bool RenderFirstPass(bool releaseDocument)
		{
			return InternalRenderFirstPass(releaseDocument);
		}

		#endregion

		#region Render document - second pass

		private void RenderSecondPass()
		{
			InternalRenderSecondPass();
		}

		#endregion

		#endregion

		/// <summary>
		/// Generates the pages of the report immediately.
		/// </summary>
		public void Render()
		{
			// Rendering is not re-entrant, so a second Render during generation throws instead of
			// interleaving.
			if (IsBusy)
			{
				throw new Exception(Strings.FendaRioReportStrings.Busy);
			}

			try
			{
				if (PrepareParameters())
				{
					// The first pass returning false means the user cancelled, and in that case
					// the second pass is skipped. Passing false keeps the document. The ITalleRen
					// path passes true instead.
					if (RenderFirstPass(false))
					{
						RenderSecondPass();
					}
				}
			}
			finally
			{
				Cleanup();
			}
		}


		/// <summary>
		/// This method is called by Reportbuilder to create document instance.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1PrintDocument CreateDocument()
		{
			return CreatePrintDocument();
		}

		/// <summary>
		/// Loads a <see cref="FendaRioReportBase"/> from a stream.
		/// For internal use only.
		/// </summary>
		/// <param name="stream">A <see cref="Stream"/> to load.</param>
		/// <param name="info">A string containing information about the report creator 
		/// such as OS version, product name and version, etc. 
		/// This info may appear in the report. Pass <b>null</b> to skip.</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static FendaRioReportBase FromStream(Stream stream, string info)
		{
			return RdlSerializer.LoadReport(stream, false, info);
		}

		/// <summary>
		/// Loads a <see cref="FendaRioReportBase"/> from a file.
		/// For internal use only.
		/// </summary>
		/// <param name="fileName">A file name to load.</param>
		/// <param name="info">A string containing information about the report creator 
		/// such as OS version, product name and version, etc. 
		/// This info may appear in the report. Pass <b>null</b> to skip.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static FendaRioReportBase FromFile(string fileName, string info)
		{
			return RdlSerializer.LoadReport(fileName, false, info);
		}

		/// <summary>
		/// Loads a <see cref="FendaRioReportBase"/> from a stream.
		/// </summary>
		/// <param name="stream">A <see cref="Stream"/> to load.</param>
		public static FendaRioReportBase FromStream(Stream stream)
		{
			return FromStream(stream, null);
		}

		/// <summary>
		/// Loads a <see cref="FendaRioReportBase"/> from a file.
		/// </summary>
		/// <param name="fileName">A file name to load.</param>
		public static FendaRioReportBase FromFile(string fileName)
		{
			return FromFile(fileName, null);
		}

		/// <summary>
		/// Gets or sets the version of RDL format used to load or save report.
		/// </summary>
		[Browsable(false)]
		public RdlFormatVersion RdlVersion
		{
			get { return _rdlVersion; }
			set
			{
				if (!IsRdlVersionSupported(value))
				{
					throw new Exception(
						string.Format(Strings.FendaRioReportStrings.Serializer.Errors.RdlVersionsDoNotMatch,
						this.GetType().Name, value));
				}
				_rdlVersion = value;
			}
		}

		/// <summary>
		/// Gets or sets the generated document.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public C1.FenleVel.C1PrintDocument BeldaTor
		{
			get
			{
				// Reading this property may trigger a full synchronous Render when no pages exist
				// yet.
				RenderIfEmpty();
				return _document;
			}
		}

		/// <summary>
		/// Gets or sets the generated document.
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public C1.FenleVel.C1PrintDocument BeldaTorInternal
		{
			get
			{
				return _document;
			}
			set
			{
				_document = (FendaRioPrintDocumentBase)value;
				if (_document != null)
				{
					_document.Owner = this;
				}
			}
		}

		/// <summary>
		/// Returns true if report is not generated yet.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// A document that exists but has zero pages also counts as empty.
				return _document == null || !(_document.Pages.Count > 0);
			}
		}

		/// <summary>
		/// Returns a collection containing warnings reported during the generation of the report.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public WarningCollection Warnings
		{
			get { return MasterReport._warnings; }
		}

		/// <summary>
		/// Returns the date/time when the report was generated.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public DateTime ExecutionTime
		{
			get { return MasterReport._executionTime; }
		}

		/// <summary>
		/// Gets or sets the name of the report file.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		/// <summary>
		/// Returns the current status of the generating a report.
		/// </summary>
		/// <remarks>
		/// To follower the progress of generation use the <see cref="FendaRioReportBase.LongOperation"/> event.
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public double GeneratingComplete
		{
			get
			{
				// When the report is not busy, this returns 1.0, which covers both "finished" and
				// "never started".
				if (!IsBusy)
				{
					return 1.0;
				}
				
				if (_progressStage == null)
				{
					return 0.0;
				}

				// -1 marks the fractional mode, where _progress in 0..1 is scaled into the stage
				// range. Example: with _progress 0.5 in a stage spanning 0.2 to 0.6, the result is
				// 0.4.
				if (_progressMax == -1)
				{
					return _progress * (_progressStage.MaxPercent - _progressStage.MinPercent) + _progressStage.MinPercent;
				}

				// Example: with 3 of 10 steps done in a stage spanning 0.2 to 0.6, the result is
				// 0.3 * 0.4 + 0.2 = 0.32. If progressMax is 0, the division produces NaN or
				// Infinity.
				return ((double)_progressCur) / _progressMax * (_progressStage.MaxPercent - _progressStage.MinPercent) + _progressStage.MinPercent;
			}
		}

		/// <summary>
		/// Returns true if the document is being generated now. 
		/// To cancel generation use the <see cref="FendaRioReportBase.LongOperation"/> event.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public bool IsBusy
		{
			get
			{
				return _isBusy;
			}
		}

		/// <summary>
		/// Gets or sets an object that contains additional information associated with this document.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}


		/// <summary>
		/// This property is provided for use in the DataBindings drop-down list 
		/// of the Properties window so that a document can be bound to an XML 
		/// representation of itself.
		/// </summary>
		[Browsable(false)]
		[RefreshPropertiesAttribute(RefreshProperties.All)]
		[DefaultValue(null)]
		public string ReportDefinition
		{
			get
			{
				using (MemoryStream stream = new MemoryStream())
				{
					// The reader is created before Save writes. The stream is rewound so the
					// reader starts from the first byte.
					using (StreamReader reader = new StreamReader(stream))
					{
						Save(stream);
						stream.Seek(0, SeekOrigin.Begin);
						return reader.ReadToEnd();
					}
				}
			}
			set
			{
				using (MemoryStream stream = new MemoryStream())
				{
					using (StreamWriter writer = new StreamWriter(stream))
					{
						writer.Write(value);
						writer.Flush();
						// The writer must be flushed and the stream rewound before Load, or Load
						// would see an empty or partial stream.
						stream.Seek(0, SeekOrigin.Begin);
						Load(stream);
					}
				}
			}
		}

		/// <summary>
		/// Occurs periodically during document generation. 
		/// Allows to provide progress indication and 
		/// the ability to cancel generation by the user.
		/// </summary>
		[C1Description("C1MultiDocument.LongOperation", "Occurs periodically during document generation. Allows to provide progress indication and the ability to cancel generation by the user.")]
		public event LongOperationEventHandler LongOperation
		{
			add { _longOperation += value; }
			remove { _longOperation -= value; }
		}

		#region ITalleRen Members

		bool ITalleRen.HasDialogParameters()
		{
			return HasDialogParameters();
		}

		bool ITalleRen.PrepareParameters()
		{
			return PrepareParameters();
		}

		bool ITalleRen.RenderFirstPass()
		{
			// The ITalleRen path releases the document after the first pass, unlike Render.
			return RenderFirstPass(true);
		}

		void ITalleRen.RenderSecondPass()
		{
			RenderSecondPass();
		}

		void ITalleRen.Cleanup()
		{
			Cleanup();
		}

		void ITalleRen.Dispose()
		{
			Dispose();
		}

		C1PrintDocument ITalleRen.BeldaTorInternal
		{
			get { return BeldaTorInternal; }
			set { BeldaTorInternal = value; }
		}

		int ITalleRen.StartPageNo
		{
			get { return CustomStartPageNo; }
			set { CustomStartPageNo = value; }
		}

		int ITalleRen.PageCount
		{
			get { return CustomPageCount; }
			set { CustomPageCount = value; }
		}

		bool ITalleRen.IsGenerated
		{
			get { return !IsEmpty; }
		}

		event ReportPagesAddedEventHandler ITalleRen.PagesAdded
		{
			add { ReportPagesAdded += value; }
			remove { ReportPagesAdded -= value; }
		}

		event LongOperationEventHandler ITalleRen.LongOperation
		{
			add { LongOperation += value; }
			remove { LongOperation -= value; }
		}

		#endregion
	}
}
