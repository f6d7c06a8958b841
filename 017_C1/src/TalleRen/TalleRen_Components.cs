/*
 * Holds the report component's state and drives rendering. RenderReport and RenderReport(filter,
 * reuse) wrap RenderReportInternal, which clears the document, normalizes sections and fields,
 * runs start events and scripts, then opens, sorts and filters the data source. It then calls
 * RenderDoc, which lays out records through the first group that has a header or footer, or else
 * straight through the Detail section. Subreports point to their owner through _ownerReport;
 * GetLayout, GetExportFilter, FireReportError and the Cancel getter follow that link, so a
 * subreport renders into the top-level report's layout. InitProgress and GenerateProgressEvent
 * feed the LongOperation handler, which can cancel the render. Cleanup follows every render, and
 * the static PropDesc tables list the properties that load, save and copy for each kind of object.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.ComponentModel.Design;
using System.Reflection;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.TalleRen.Design;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.TalleRen.Util;
using C1.Util.Licensing;

namespace C1.TalleRen
{
	[LicenseProvider]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[DefaultProperty("ReportName")]
	[ToolboxBitmap(typeof(C1PrintDocument), "TalleRen.TalleRen.png")]
	[Designer(typeof(ReportDesigner))]
	[Guid("0483DF21-24A7-4227-85AA-EE344E25173F")]
	public partial class TalleRen : Component, ISupportInitialize, IFontOwner
	{
		//-------------------------------------------------------------------
		// constants
		static Build s_LineSpacingBuild = Build.ParseFromString("2.6.20091.52011");

		//-------------------------------------------------------------------
		// data

		// report name
		internal string _name;

		// report tag
		internal object _tag;

		// collection of groups (GroupCollection)
		internal ArrayList _groups;

		// collection of sections (SectionCollection)
		internal ArrayList _sections;

		// collection of fields (FieldCollection)
		internal ArrayList _fields;

		// data source (DataSource)
		internal DataSource _dataSource;

		// layout properties (page size, margins, columns, etc.) (Layout)
		internal Layout _layout;

		// default font for report (auto-instantiated, no need to lock beforehand)
		internal FontHolder _font;

		// maximum number of pages to display
		internal int _maxPages;

		// DoEvents flag
		internal bool _doEvents;

		// JScript handlers
		internal string _onOpen;
		/// <summary>
		/// Each of these holds script text for _script.Execute. _onClose runs after EndReport,
		/// _onNoData after NoData, and _onPage after StartPage. _onError runs only after a
		/// ReportError handler has set Handled.
		/// </summary>
		internal string _onClose;
		internal string _onNoData;
		internal string _onPage;
		internal string _onError;

		// whether the report has changed since last rendering
		internal bool _isDirty;

		// spitOutlineRootLevel property
		internal int _outlineRootLevel;

		// label offset
		internal int _labelOffset;

		// grow/shrink mode
		internal GrowShrinkModeEnum _gsMode;

		// IgnoreScriptErrors property
		internal bool _ignoreScriptErrors;

		// ExposeScriptObjects property
		internal bool _exposeScriptObjects;

		// script (ReportScript)
		internal ReportScript _script;

		// report currently being rendered (only set for subreports)
		internal TalleRen _ownerReport;

		// sorted fields used during rendering
		internal ArrayList _sortedFields;

		// operation status flags
		internal bool _cancel;				// cancel report, don't request data
		/// <summary>
		/// The Cancel getter returns true when either flag is set, and a subreport copies both
		/// flags from its owner whenever Cancel is read.
		/// </summary>
		internal bool _cancelSR;			// cancel report, request data but ignore it

		// busy flag
		internal bool _isRendering;

		// provider for call to PrintDocument
		internal PrintDoc _printDoc;

		// export filter used while rendering
		internal ExportFilter _exportFilter;

		// report metadata (ReportInfo)
		internal ReportInfo _reportInfo;

		// number of detail records per page
		internal int _recordsPerPage;

		// UsePrinterResolution property
		internal bool _usePrinterRes = true;

		// ReportList property
		TalleRen[] _reportList;

		//-------------------------------------------------------------------
		// ISupportInitialize implementations 
		internal bool _initComplete;
		/// <summary>
		/// Signals the object that initialization is starting.
		/// </summary>
		public void BeginInit()	{
			// Initialize leaves this flag true, so a designer's BeginInit/EndInit pair drops it to
			// false and then restores it.
			_initComplete = false;
		}
		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		public void EndInit() {
			_initComplete = true;
		}

		//-------------------------------------------------------------------
		// constructor and Initializer
		/// <summary>
		/// Initializes a new instance of the TalleRen class.
		/// </summary>
		public TalleRen()
		{
			// validate license
			LicenseInfo info = ProviderInfo.Validate(typeof(TalleRen), this);
			// Initialize must run before the next line because it creates _layout, whose document
			// receives the license result's ShouldNag flag.
			Initialize();
			_layout._doc._addNagWatermark = info.ShouldNag;
		}

		/// <summary>
		/// Initializes a new instance of the TalleRen class using the specified run-time license key.
		/// </summary>
		/// <param name="runtimeKey">Run-time License key.</param>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public TalleRen(string runtimeKey)	{

			// validate license
			LicenseInfo info = ProviderInfo.Validate(typeof(C1PrintDocument), this, Assembly.GetCallingAssembly(), runtimeKey);
			// Validation here also passes the calling assembly and the runtime key. As in the
			// parameterless constructor, Initialize has to come before _layout._doc is touched.
			Initialize();

			_layout._doc._addNagWatermark = info.ShouldNag;
		}

		// initialize component
		void Initialize()
		{
			// initialize stuff
			_dataSource = new DataSource(this);
			// _layout and _reportInfo must exist before Clear runs at the end of this method,
			// because Clear calls _layout.Clear and _reportInfo.Clear, and Normalize sets
			// _layout's owner.
			_layout = new Layout(this);
			_script = new ReportScript(this);
			_printDoc = new PrintDoc(this);
			_reportInfo = new ReportInfo();

			// default stuff
			_doEvents = true;
			// These defaults match the DefaultValue attributes on the DoEvents, IgnoreScriptErrors
			// and ExposeScriptObjects properties, so the designer sees them as unchanged.
			_ignoreScriptErrors = true;
			_exposeScriptObjects = false;

			// done
			_font = new FontHolder(this);
			// Setting the flag here makes a component built in code usable without
			// BeginInit/EndInit. Clear then swaps in a fresh DataSource and FontHolder and adds
			// the five default sections through Normalize.
			_initComplete = true;

			// clear all data
			Clear();
		}

        //------------------------------------------------------------------------
        private Field CreateField(XmlNode node)
        {
            // A custom field is described by a CustomField child element that carries asm and
            // class attributes. If either attribute is missing, the method falls through and
            // returns a plain Field.
            XmlNode customField = node.SelectSingleNode("CustomField");
            if (customField != null && customField.Attributes["asm"] != null && customField.Attributes["class"] != null)
            {
                string asm = (string)customField.Attributes["asm"].InnerText;
                string cls = (string)customField.Attributes["class"].InnerText;
                if (asm != null && cls != null)
                {
                    // Names in the C1.Win.TalleRen namespace are rewritten to their C1.TalleRen
                    // equivalents. The assembly test ignores case, while the two class tests are
                    // case-sensitive.
                    if (string.Compare(asm, "C1.Win.TalleRen.CustomFields.2", true) == 0)
                        asm = "C1.TalleRen.CustomFields.2";

                    if (string.Compare(cls, "C1.Win.TalleRen.CustomFields.Chart") == 0)
                        cls = "C1.TalleRen.CustomFields.Chart";

                    if (string.Compare(cls, "C1.Win.TalleRen.CustomFields.Gradient") == 0)
                        cls = "C1.TalleRen.CustomFields.Gradient";

                    Field field = null;
                    try
                    {
                        // If the assembly cannot be found, LoadWithPartialName returns null and
                        // the GetType call throws. GetType also throws for an unknown type, since
                        // throwOnError is true; each of these failures is wrapped below with the
                        // class and assembly names.
                        Assembly assembly = Assembly.LoadWithPartialName(asm);
                        Type fieldType = assembly.GetType(cls, true, true);
                        if (!typeof(Field).IsAssignableFrom(fieldType))
                            throw new InvalidCastException(fieldType.FullName);
                        // The custom type needs a public parameterless constructor for Activator
                        // to build it.
                        field = (Field)Activator.CreateInstance(fieldType);
                        field._ownerReport = this;
                    }
                    catch(Exception ex)
                    {
                        string msg = string.Format(FenleVel.TalleRenStrings.FailedToCreateCustomField, cls, asm);
                        throw new Exception(msg, ex);
                    }
                    // TblPersister fills the common properties from the CustomField element first,
                    // and then the field reads its own child nodes. This matches the order in
                    // which Save writes them.
                    TblPersister.Load(field, customField);
                    field.Load(customField.ChildNodes);

                    return field;
                }
            }
			
            return new Field();
        }

		//-------------------------------------------------------------------
		void RenderDoc()
		{
			// stop if there are no sections
			if (_sections.Count == 0)
				return;

			// get first section to have a header or footer to start rendering
			Group group = null;
			// Chooses the lowest-index group for which GetHeaderSection(false) or
			// GetFooterSection(false) returns a section. group is reset to null on every pass, so
			// it stays null when no group qualifies.
			for (int i = 0; i < _groups.Count; i++)
			{
				group = (Group)_groups[i];
				if ( group.GetHeaderSection(false) != null || group.GetFooterSection(false) != null)
					break;
				group = null;
			}

			// go page-by-page
			_dataSource.MoveFirst();
			if (group != null)
			{
				// The loop stops only when the data source reaches EOF or Cancel turns true, so
				// each group.Render call must move the data source forward or the loop never ends.
				while (!_dataSource.EOF() && !Cancel)
				{
					group.Render();
				}
			}
			else
			{
				Section detail = Sections.Detail;

				// skip on labels (specified by client)
				double x, y;
				// Label slots are skipped without rendering: each offset step calls
				// GetSectionPosition and UpdateSectionPosition with the detail height. With
				// LabelOffset 2, two label positions are used up before the first record.
				if (Layout.ColumnLayout == ColumnLayoutEnum.Labels)
				{
					for (int i = 0; i < LabelOffset; i++)
					{
						Layout.GetSectionPosition(detail, out x, out y);
						Layout.UpdateSectionPosition(y, detail.Height);
					}
				}

				//
				// Fill the pages with records.
				//

				// get bookmark to start rendering
				_dataSource.GetBookmark();

				// render the detail a page at a time
				int n = 0;
				// With RecordsPerPage at its default of 0, n never equals it after a record, so no
				// page breaks are forced. The later n < 0 test is also false, so no padding
				// happens.
				int recordsPerPage = RecordsPerPage;
				while (!Cancel && !_dataSource.EOF())
				{
					// next page (if the current one is full); only when another record follows,
					// so a full last page starts no blank one
					if (n > 0 && n == recordsPerPage)
					{
						Layout.NewPage();
						n = 0;
					}

					// Each pass renders the current record, counts it, advances the data source
					// and reports progress. Progress may set Cancel, which ends the loop on the
					// next test.
					detail.Render();

					// next detail record
					n++;
					_dataSource.MoveNext();

					GenerateProgressEvent();
				}

				//
				// If the last page is not full and the client specified a custom
				// number of records per page, then complete the page with blank
				// records until the custom count is reached.
				//
				if (n < recordsPerPage)
				{
					// The current bookmark is kept and the data source is pointed at int.MaxValue
					// for the padding renders. Afterwards the saved bookmark is put back, so the
					// MovePrevious below starts from where the records ended.
					int bookmark = _dataSource.GetBookmark();
					_dataSource.SetBookmark(int.MaxValue);
					// Example with RecordsPerPage 3 and 7 records: the pages hold 3, 3 and 1, n
					// ends at 1, and two blank detail renders fill the last page. With 6 records,
					// n ends at 3 and nothing is padded.
					for (int i = n;  i < recordsPerPage && !Cancel;  i++)
					{
						detail.Render();
					}
					_dataSource.SetBookmark(bookmark);
				}
			}

			//
			// Fake a render if the recordset is empty to render the section 
			// only if it exists
			//
			if (_dataSource.Recordset == null)
			{
				// When the data source has no recordset, the Detail section is still rendered
				// once, whichever branch ran above.
				Section detail = Sections.Detail;
				detail.Render();
			}

			// normalize recordset
			_dataSource.MovePrevious();
		}
		//-------------------------------------------------------------------
		void Cleanup()
		{
			// cleanup stuff
			_sortedFields = null;
			// The _isRendering reset lets the next RenderReportInternal pass its busy check.
			// Clearing _labelOffset means LabelOffset applies to a single render.
			_isRendering = false;
			_exportFilter = null;
			_labelOffset = 0;
			// A subreport's data sources stay open here. The top-level report's CloseDataSources
			// reaches them through its fields.
			if (!IsSubreport())
				CloseDataSources();
		}
		//-------------------------------------------------------------------
		void CloseDataSources()
		{
			// close data source
			if (_dataSource != null)
				_dataSource.Close();

			// close subreport data sources
			if (Fields != null)
			{
				// Recurses through each field's subreport, so nested subreports are closed from
				// the top down. Each one is also detached from its owner.
				foreach (Field field in Fields)
				{
					if (field.Subreport != null)
						field.Subreport.CloseDataSources();
				}
			}

			// detach from the owner report
			_ownerReport = null;

			// clear overlay replacements
			if (_layout != null && _layout._overlayReplacements != null)
				_layout._overlayReplacements.Clear();
		}
		//-------------------------------------------------------------------
		/*this method is implementation for EditExpression's delegate */
		static string _editExpression(TalleRen report, string expression)
		{
			// The edited text is returned only when the dialog closes with OK; otherwise the
			// caller gets back the expression it passed in.
			using (ScriptEditorForm dlg = new ScriptEditorForm(report))
			{
				dlg.Expression = expression;
				dlg.ShowDialog();
				if (dlg.DialogResult == DialogResult.OK)
					expression = dlg.Expression;
			}
			return expression;		
		}
        #region ** overrides
		protected override void Dispose( bool disposing )
		{
			// Cleanup runs first, so the data sources of a top-level report are closed before its
			// layout is disposed and the base component is released.
			Cleanup();
			if (this.Layout != null)
				this.Layout.Dispose();
			base.Dispose( disposing );
		}

		//-------------------------------------------------------------------
		// events
		/// <summary>
		/// Raises the <see cref="StartReport"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void OnStartReport(EventArgs e)
		{
			// Each On* method raises its event only when handlers are attached, with this report
			// as sender. The Fire* helpers below call them and then run the matching script.
			if (StartReport != null)
				StartReport(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="EndReport"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void OnEndReport(EventArgs e)
		{
			if (EndReport != null)
				EndReport(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="NoData"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected void OnNoReportData(EventArgs e)
		{
			if (NoData != null)
				NoData(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="StartPage"/> event passing in the event 
		/// information.
		/// </summary>
		/// <param name="e">A <see cref="ReportEventArgs"/> that contains the event data.</param>
		protected void OnStartPage(ReportEventArgs e)
		{
			if (StartPage != null)
				StartPage(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="EndPage"/> event passing in the event 
		/// information.
		/// </summary>
		/// <param name="e">A <see cref="ReportEventArgs"/> that contains the event data.</param>
		protected void OnEndPage(ReportEventArgs e)
		{
			if (EndPage != null)
				EndPage(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="StartSection"/> event passing in the event 
		/// information.
		/// </summary>
		/// <param name="e">A <see cref="ReportEventArgs"/> that contains the event data.</param>
		protected void OnStartSection(ReportEventArgs e)
		{
			if (StartSection != null)
				StartSection(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="PrintSection"/> event passing in the event 
		/// information.
		/// </summary>
		/// <param name="e">A <see cref="ReportEventArgs"/> that contains the event data.</param>
		protected void OnPrintSection(ReportEventArgs e)
		{
			if (PrintSection != null)
				PrintSection(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="EndSection"/> event passing in the event 
		/// information.
		/// </summary>
		/// <param name="e">A <see cref="ReportEventArgs"/> that contains the event data.</param>
		protected  void OnEndSection(ReportEventArgs e)
		{
			if (EndSection != null)
				EndSection(this, e);
		}
		//-------------------------------------------------------------------
		/// <summary>
		/// Raises the <see cref="ReportError"/> event passing in the event 
		/// information.
		/// </summary>
		/// <param name="e">A <see cref="ReportEventArgs"/> that contains the event data.</param>
		protected void OnReportError(ReportEventArgs e)
		{
			if (ReportError != null)
				ReportError(this, e);
		}
        #endregion

        #region ** dynamic event support
        // Raise the dynamic events
        internal protected void OnInitializeParametersDialog(DialogEventArgs e)
		{
			if (InitializeParametersDialog != null)
				InitializeParametersDialog(this, e);
		}
		/// <summary>
		/// Raised through FireAddOutlineTag, which reads Handled and Text back from the args after
		/// the handlers return.
		/// </summary>
		internal protected void OnAddOutlineEntry(ReportEventArgs e)
		{
			if (AddOutlineEntry != null)
				AddOutlineEntry(this, e);
		}
		#endregion

		//-------------------------------------------------------------------
		// (internal) progress event helpers (for generation)
		internal enum ProgressStageEnum
		{
			/// <summary>
			/// GeneratingComplete maps RenderDoc to 0–70% and RenderOverlays to 70–100% of the
			/// total progress.
			/// </summary>
			RenderDoc,
			RenderOverlays
		}
		/// <summary>
		/// Stage, step count, expected step total and the last reported fraction. A negative
		/// _progressMax means the total is unknown, and GeneratingComplete switches to a virtual
		/// progress curve.
		/// </summary>
		ProgressStageEnum _progressStage;
		int _progressCur;
		int _progressMax;
		double _progressPriorComplete;
		internal void InitProgress(ProgressStageEnum progressStage, int progressMax)
		{
			_progressStage = progressStage;
			_progressCur = 0;
			_progressMax = progressMax;
			// Starting from double.MinValue makes the first GenerateProgressEvent call always
			// fire, because the difference from any fraction exceeds the threshold.
			_progressPriorComplete = double.MinValue;
		}
		internal void GenerateProgressEvent()
		{
			// update progress
			_progressCur++;

			// get complete percentage (if the progress max is negative, we are in
			// progress but max is unknown - we use a repeating progress pattern)
			double complete = this.GeneratingComplete;

			// see if we need to fire the event
			const double c_RepaintThreshold = 0.009;
			// Fires when progress moves by more than 0.009, or on the final step. Example: with
			// 1000 records in the RenderDoc stage, each step adds 0.0007, so the event fires about
			// every 13 records (13 × 0.0007 = 0.0091).
			if (Math.Abs(complete - _progressPriorComplete) > c_RepaintThreshold || _progressCur == _progressMax)
			{
				// reset prior value, update status
				_progressPriorComplete = complete;
				// The handler's answer is copied into Cancel on every firing, so RenderDoc's loop
				// checks it on its next pass.
				Cancel = !OnLongOperation(complete, true);
			}
		}
		internal bool OnLongOperation(double complete, bool canCancel)
		{
			// With no handler, or when a handler throws, the method returns true and rendering
			// goes on; the exception is swallowed. Only a handler that sets e.Cancel stops the
			// render.
			if (_longOperation != null)
			{
				try 
				{
					LongOperationEventArgs e = new LongOperationEventArgs(complete, canCancel);
					_longOperation(this, e);
					return !e.Cancel;
				}
				catch 
				{
				}
			}
			else
			{
				return true;
			}
			return true;
		}

		//-------------------------------------------------------------------
		// internal helpers
		internal bool IsReportOrAnySubReportDirty()
		{
			// get state for this report
			if (IsDirty)
				return true;

			// get state for sub reports
			foreach (Field fld in this.Fields)
			{
				// Searches depth-first through subreport fields and returns at the first dirty
				// report, so any nested change marks the whole report as needing a render.
				TalleRen sr = fld.Subreport;
				if (sr != null && sr.IsReportOrAnySubReportDirty())
					return true;
			}
			return false;
		}
		// fire report events
		internal void FireStartReport()
		{
			// When DoEvents is enabled, pending window messages are processed before each event.
			// This keeps a UI responsive and lets a Cancel set from the UI take effect during
			// rendering.
			if (_doEvents)
				System.Windows.Forms.Application.DoEvents();
			OnStartReport(EventArgs.Empty);
		}
		internal void FireEndReport()
		{
			// Unlike the start helpers, FireEndReport pumps no messages. It raises the event first
			// and then runs the OnClose script.
			OnEndReport(EventArgs.Empty);
			_script.Execute(_onClose);
		}
		internal void FireNoData()
		{
			OnNoReportData(EventArgs.Empty);
			_script.Execute(_onNoData);
		}
		internal void FireStartPage()
		{
			if (_doEvents)
				System.Windows.Forms.Application.DoEvents();
            // The page number comes from the top-level layout, so a subreport reports the page of
            // the document it is rendered into.
            OnStartPage(new ReportEventArgs(GetLayout()._currPage));
			_script.Execute(_onPage);
		}
		internal void FireEndPage()
		{
			if (_doEvents)
				System.Windows.Forms.Application.DoEvents();
			OnEndPage(new ReportEventArgs(GetLayout()._currPage));
		}
		internal void FireStartSection(int section)
		{
			if (_doEvents)
				System.Windows.Forms.Application.DoEvents();
			Section s = (Section)_sections[section];
			OnStartSection(new ReportEventArgs(GetLayout()._currPage, section));
			// The section's format script runs after the StartSection handlers, so script changes
			// apply on top of anything a handler did.
			_script.Execute(s._onFormat);
		}
		internal void FirePrintSection(int section)
		{
			if (_doEvents)
				System.Windows.Forms.Application.DoEvents();
			Section s = (Section)_sections[section];
			OnPrintSection(new ReportEventArgs(GetLayout()._currPage, section));
			// The section's print script runs after the PrintSection handlers.
			_script.Execute(s._onPrint);
		}
		internal void FireEndSection(int section)
		{
			if (_doEvents)
				System.Windows.Forms.Application.DoEvents();
			OnEndSection(new ReportEventArgs(GetLayout()._currPage, section));
		}
		// fires a report error event
		internal void FireReportError(Exception exception, bool fatal)
		{
			// new behavior, based on the report that contains the subreport
			if ( _ownerReport != null )
			{
				// A subreport forwards the error to its owner, so the top-level report's handlers
				// decide. If none sets Handled, the exception is rethrown and the OnError script
				// is skipped. After a handled error, _onError runs with false as the extra
				// argument.
				_ownerReport.FireReportError(exception, fatal);
				return;
			}

			// get args for the event
			ReportEventArgs args = new ReportEventArgs(GetLayout()._currPage, exception, fatal);

			// notify client, stop report if desired
			OnReportError(args);

			// if the client didn't handle the error, throw it up the chain
			if (!args.Handled)
				throw exception;

			// run the error script
			_script.Execute(_onError, false);
		}
		// add an outline entry
		internal string FireAddOutlineTag(string tagText, int section)
		{
			if (_doEvents)
				System.Windows.Forms.Application.DoEvents();
            ReportEventArgs args = new ReportEventArgs(GetLayout()._currPage, section, tagText);
			OnAddOutlineEntry(args);
			// A handler that sets Handled suppresses the outline entry by returning null.
			// Otherwise the text is returned, including any replacement the handler wrote to
			// args.Text.
			return args.Handled ? null : args.Text;
		}

		//-------------------------------------------------------------------
		// section access
		internal Section GetSection(SectionTypeEnum st, bool onlyIfVisible)
		{
			// Sections sit at the index equal to their SectionTypeEnum value, as Load places each
			// one by its Type. A value past the end of the list returns null instead of throwing.
			int index = (int)st;
			if (index >= _sections.Count)
				return null;

			Section section = (Section)_sections[index];
			if (onlyIfVisible && !section._visible)
				return null;
			return section;
		}
		internal Section GetSection(SectionTypeEnum st)
		{
			// The short overload returns visible sections only.
			return GetSection(st, true);
		}

		// get layout/export filter from the top-level report
		internal Layout GetLayout()
		{
			// Walks _ownerReport up to the top-level report, so every subreport lays out into that
			// report's Layout.
			TalleRen report = this;
			while (report._ownerReport != null)
				report = report._ownerReport;
			return report.Layout;
		}
		internal ExportFilter GetExportFilter()
		{
			TalleRen report = this;
			while (report._ownerReport != null)
				report = report._ownerReport;
			// Subreports export through the top-level report's filter, found by the same walk as
			// GetLayout.
			return report._exportFilter;
		}
		internal bool IsSubreport()
		{
			return _ownerReport != null;
		}

		//-------------------------------------------------------------------
		// rendering
		internal void RenderReport()
		{
			try
			{
				// Cleanup always runs, and any exception from it is discarded so that it cannot
				// hide an exception thrown by the render itself.
				RenderReportInternal();
			}
			finally
			{
				try { Cleanup(); } catch { }
			}
		}
		internal void RenderReport(ExportFilter filter, bool reuse)
		{
			try
			{
				// get record source to check for parameters
				string recordSource = this.DataSource.RecordSource;
				// The record source is trimmed and upper-cased only for the PARAMETERS prefix test
				// below; null becomes an empty string.
				if (recordSource == null)
					recordSource = string.Empty;
				else
					recordSource = recordSource.Trim().ToUpper();

				if (IsDirty)
				{
					// render into the filter
					_exportFilter = filter;
					RenderReportInternal();
					// A filter that is not paged, or that draws no images, leaves the report dirty
					// afterwards. The next export then renders again instead of reusing this
					// document.
					if (!filter.IsPaged() || !filter.UsesImages())
						IsDirty = true;
				}
				else
				{
					// export the existing document if possible
					if (!recordSource.StartsWith("PARAMETERS") && filter.UsesImages() && filter.IsPaged())
					{
						// A clean report whose record source has no PARAMETERS prefix is passed to
						// the paged, image-based filter without rendering again.
						filter.StartReport(this);
						filter.EndReport();
						return;
					}

					// render into a temporary document, keep the current one
					C1PrintDocument doc = _layout._doc;
					// Otherwise the render goes into a temporary document, so the existing
					// rendered document is restored afterwards and the report stays clean.
					_layout._doc = new C1PrintDocument("RUNTIME_LICENSE_KEY");
					_exportFilter = filter;
					RenderReportInternal();
					_layout._doc = doc;
					IsDirty = false;
				}
			}
			finally
			{
				try { Cleanup(); } catch { }
			}
		}
		internal void RenderReportInternal()
		{
			// can't render while rendering
			if (_isRendering)
				throw new Exception(TalleRenStrings.Busy);

			// prepare for rendering
			_layout.ClearDoc();
			// Normalize gives every field its owner, index and expression before SortFields copies
			// the fields into _sortedFields for this render.
			Normalize();
			SortFields(false);
			// Cancel flags from any earlier run are cleared, so only a handler, script or the data
			// source can stop this one.
			_cancel = _cancelSR = false;
			_script.Reset();

			// nothing to render
			if (_sections.Count == 0)
				return;

			// The order is StartReport, opening the data source, OnOpen script, sort and filter,
			// then NoData. Each step can set Cancel, which returns before any document is started.
			FireStartReport();
			if (Cancel)
				return;

			// open data source
			if (_dataSource.Recordset == null)
				_dataSource.Open(IsSubreport());
			// The data source may cancel during Open, for example when its own step asks for
			// input. Its cancel becomes the report's Cancel.
			if (_dataSource.Cancel())
			{
				Cancel = true;
				return;
			}

			// The OnOpen script runs after the data source is open and before sorting and
			// filtering.
			_script.Execute(_onOpen);
			if (Cancel)
				return;

			// sort and filter the data
			_dataSource.SortAndFilter(false);
			if (_dataSource.Cancel())
			{
				Cancel = true;
				return;
			}

			// no data
			if (!_dataSource.HasData())
			{
				// With no data, NoData fires and the OnNoData script runs. Rendering still goes on
				// unless one of them sets Cancel.
				FireNoData();
				if (Cancel)
					return;
			}

			// render the document
			_isRendering = true;
			// Progress starts only once _isRendering is true, because GeneratingComplete returns
			// 1.0 whenever the report is not busy. A negative record count selects virtual
			// progress.
			InitProgress(ProgressStageEnum.RenderDoc, _dataSource.GetRecCount());
			_dataSource.MoveFirst();
			try
			{
				// StartDoc may itself trigger cancellation, for example through page events. In
				// that case RenderDoc never runs, and the finally block ends the document.
				_layout.StartDoc();
				if (Cancel)
					return;
				RenderDoc();
				_layout.EndDoc();
				FireEndReport();
				// The report becomes clean only after the whole document and EndReport have
				// completed. An exception or cancel leaves IsDirty unchanged.
				IsDirty = false;
			}
			finally
			{
				// On the top-level report, a document still in the Generating state because of an
				// exception or early return is closed here. Subreports leave the shared document
				// to their owner.
				if (!IsSubreport() && _layout._doc.BusyState == BusyStateEnum.Generating)
					_layout._doc.EndDoc();
			}
		}

		//-------------------------------------------------------------------
		// make sure all sections exist and all objects point to this report
		internal void Normalize()
		{
			// The first five sections always follow this order. Group sections come after them in
			// header/footer pairs.
			string[] names = new string[] { "Detail", "Header", "Footer", "PageHeader", "PageFooter" };

			// add missing sections
			int count = _sections.Count;
			// Missing sections are appended up to five plus two per group; sections beyond that
			// count are kept.
			int needed = 5 + 2 * _groups.Count;
			for (int i = count; i < needed; i++)
			{
				Section section = new Section(this);
				// Example with 2 groups: needed is 9, and sections 5 to 8 are named GroupHeader0,
				// GroupFooter0, GroupHeader1 and GroupFooter1. Odd indices are headers, and (i -
				// 5) / 2 gives the group number.
				if (i >= 5)
					section.Name = string.Format(CultureInfo.CurrentCulture, "Group{0}{1}", i % 2 != 0 ? "Header" : "Footer", (i - 5) / 2);
				else
					section.Name = names[i];
				// Added sections start hidden, so GetSection's visible-only lookup skips them
				// until they are shown.
				section._visible = false;
				_sections.Add(section);
			}

			// update owners
			_dataSource._ownerReport = this;
			_layout._ownerReport = this;
			// The layout is marked dirty on every Normalize, so it recomputes after any change in
			// structure.
			_layout._layoutDirty = true;

			// groups
			for (int i = 0; i < _groups.Count; i++)
			{
				Group group = (Group)_groups[i];
				group._ownerReport = this;
				group._index = i;
				// Group and field expressions are built only when missing, so expressions that are
				// already built are kept.
				if (group._groupByExpr == null)
					group.UpdateExpression();
				// Page counts are cleared only for a top-level report. A subreport keeps the
				// counts its groups have gathered.
				if (_ownerReport == null)
					group._pageCounts.Clear();
			}

			// sections
			for (int i = 0; i < _sections.Count; i++)
			{
				Section section = (Section)_sections[i];
				section._ownerReport = this;
				section._index = i;
			}

			// fields
			for (int i = 0; i < _fields.Count; i++)
			{
				Field field = (Field)_fields[i];
				field._ownerReport = this;
				field._index = i;
				// The field's font is passed back through its own setter, so the setter's handling
				// runs for every field attached here.
				field.Font = field.Font;
				if (field._expr == null)
					field.UpdateExpression();
			}
		}
		// sort fields (main list or rendering copy)
		internal void SortFields(bool mainList)
		{
			// Sorting in place reorders the persisted field list. The rendering copy leaves
			// _fields in its stored order.
			if (mainList)
			{
				_fields.Sort(new FieldComparer());
				return;
			}
			_sortedFields = new ArrayList(_fields);
			_sortedFields.Sort(new FieldComparer());
		}

		// whether the report needs to be rendered again
		internal bool IsDirty
		{
			// Set by loads, property changes and font changes, and cleared after a full render.
			// IsEmptyOrDirty uses it to decide whether BeldaTor renders again.
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		// IFontOwner
		void IFontOwner.OnFontChanged()
		{
			// Any change to the report's default font forces the next render.
			IsDirty = true;
		}

		//-------------------------------------------------------------------
		// Loading and saving
		internal static TblPersister.PropDesc[] xszDataSourceProps = new TblPersister.PropDesc[] {
            new TblPersister.PropDesc("ConnectionString"), 
            new TblPersister.PropDesc("RecordSource"), 
            new TblPersister.PropDesc("Filter"), 
			new TblPersister.PropDesc("MaxRecords"),
			new TblPersister.PropDesc("MinRecords"),
			new TblPersister.PropDesc("CommandTimeOut")
		};

		/// <summary>
		/// These tables drive TblPersister.Load, Save and Copy. An entry added or removed here
		/// changes what Load, Save and CopyFrom handle together, and the nested tables serve Font,
		/// ReportInfo, DataSource and Layout.
		/// </summary>
		internal static TblPersister.PropDesc[] xszLayoutProps = new TblPersister.PropDesc[] {
                                                                           new TblPersister.PropDesc("Width"), 
                                                                           new TblPersister.PropDesc("MarginLeft"), 
                                                                           new TblPersister.PropDesc("MarginTop"), 
                                                                           new TblPersister.PropDesc("MarginRight"), 
                                                                           new TblPersister.PropDesc("MarginBottom"), 
                                                                           new TblPersister.PropDesc("Orientation"), 
                                                                           new TblPersister.PropDesc("Columns"), 
                                                                           new TblPersister.PropDesc("ColumnLayout"), 
                                                                           new TblPersister.PropDesc("PaperSize"), 
                                                                           new TblPersister.PropDesc("CustomWidth"), 
                                                                           new TblPersister.PropDesc("CustomHeight"), 
                                                                           new TblPersister.PropDesc("PageHeader"), 
                                                                           new TblPersister.PropDesc("PageFooter"),
			                                                               new TblPersister.PropDesc("Picture"),
			                                                               new TblPersister.PropDesc("PictureAlign"),
			                                                               new TblPersister.PropDesc("PictureScale"),
			                                                               new TblPersister.PropDesc("PictureShow"),
			                                                               new TblPersister.PropDesc("LabelSpacingX"),
			                                                               new TblPersister.PropDesc("LabelSpacingY")
		                                                                   };

		/// <summary>
		/// Shared by the report's default font and by each field's Font entry.
		/// </summary>
		internal static TblPersister.PropDesc[] xszFontProps = new TblPersister.PropDesc[] {
			new TblPersister.PropDesc("Bold"), 
			new TblPersister.PropDesc("Italic"), 
			new TblPersister.PropDesc("Underline"), 
			new TblPersister.PropDesc("Strikethrough"), 
			new TblPersister.PropDesc("Name"), 
			new TblPersister.PropDesc("Size") 
		};

		/// <summary>
		/// Group properties, read from Groups/Group elements on load and written in the same order
		/// on save.
		/// </summary>
		internal static TblPersister.PropDesc[] xszGroupProps = new TblPersister.PropDesc[] {
                                                                      new TblPersister.PropDesc("Name"), 
                                                                      new TblPersister.PropDesc("GroupBy"), 
                                                                      new TblPersister.PropDesc("Sort"), 
                                                                      new TblPersister.PropDesc("KeepTogether"), 
                                                                      new TblPersister.PropDesc("Tag") 
		                                                              };

		/// <summary>
		/// The Type entry is also read directly by Load to place each section at its index in
		/// _sections.
		/// </summary>
		internal static TblPersister.PropDesc[] xszSectionProps = new TblPersister.PropDesc[] {
                                                                        new TblPersister.PropDesc("Name"), 
                                                                        new TblPersister.PropDesc("Type"), 
                                                                        new TblPersister.PropDesc("Height"), 
                                                                        new TblPersister.PropDesc("KeepTogether"), 
                                                                        new TblPersister.PropDesc("ForcePageBreak"), 
                                                                        new TblPersister.PropDesc("Visible"), 
                                                                        new TblPersister.PropDesc("CanGrow"), 
                                                                        new TblPersister.PropDesc("CanShrink"), 
                                                                        new TblPersister.PropDesc("BackColor"), 
                                                                        new TblPersister.PropDesc("Repeat"), 
                                                                        new TblPersister.PropDesc("OnFormat"), 
                                                                        new TblPersister.PropDesc("OnPrint"), 
                                                                        new TblPersister.PropDesc("Tag") 
		                                                                };

		/// <summary>
		/// Field properties; Font nests xszFontProps. After loading, Load may override LineSpacing
		/// and BackColor depending on the file's version attribute and whether a BackStyle element
		/// is present.
		/// </summary>
		internal static TblPersister.PropDesc[] xszFieldProps = new TblPersister.PropDesc[] {
                                                                      new TblPersister.PropDesc("Name"), 
                                                                      new TblPersister.PropDesc("Section"), 
                                                                      new TblPersister.PropDesc("Text"), 
                                                                      new TblPersister.PropDesc("Calculated"), 
                                                                      new TblPersister.PropDesc("Format"), 
                                                                      new TblPersister.PropDesc("BarCode"), 
                                                                      new TblPersister.PropDesc("CheckBox"), 
                                                                      new TblPersister.PropDesc("RTF"), 
                                                                      new TblPersister.PropDesc("Left"), 
                                                                      new TblPersister.PropDesc("Top"), 
                                                                      new TblPersister.PropDesc("Width"), 
                                                                      new TblPersister.PropDesc("Height"), 
                                                                      new TblPersister.PropDesc("ZOrder"), 
                                                                      new TblPersister.PropDesc("Align"), 
                                                                      new TblPersister.PropDesc("BackColor"), 
                                                                      new TblPersister.PropDesc("BackStyle"), 
                                                                      new TblPersister.PropDesc("ForeColor"), 
                                                                      new TblPersister.PropDesc("BorderStyle"), 
                                                                      new TblPersister.PropDesc("LineWidth"), 
                                                                      new TblPersister.PropDesc("BorderColor"), 
                                                                      new TblPersister.PropDesc("LineSlant"), 
                                                                      new TblPersister.PropDesc("Picture"), 
                                                                      new TblPersister.PropDesc("PictureAlign"), 
                                                                      new TblPersister.PropDesc("PictureScale"), 
                                                                      new TblPersister.PropDesc("MarginLeft"), 
                                                                      new TblPersister.PropDesc("MarginTop"), 
                                                                      new TblPersister.PropDesc("MarginRight"), 
                                                                      new TblPersister.PropDesc("MarginBottom"), 
                                                                      new TblPersister.PropDesc("Visible"), 
                                                                      new TblPersister.PropDesc("HideDuplicates"), 
                                                                      new TblPersister.PropDesc("RunningSum"), 
                                                                      new TblPersister.PropDesc("ForcePageBreak"), 
                                                                      new TblPersister.PropDesc("WordWrap"), 
                                                                      new TblPersister.PropDesc("LineSpacing"), 
                                                                      new TblPersister.PropDesc("CanGrow"), 
                                                                      new TblPersister.PropDesc("CanShrink"), 
                                                                      new TblPersister.PropDesc("Anchor"), 
                                                                      new TblPersister.PropDesc("TextDirection"), 
                                                                      new TblPersister.PropDesc("Font", null, xszFontProps), 
                                                                      new TblPersister.PropDesc("Subreport"), 
                                                                      new TblPersister.PropDesc("Tag"), 
                                                                      new TblPersister.PropDesc("LinkTarget"), 
                                                                      new TblPersister.PropDesc("KeepTogether") 
		                                                              };

		/// <summary>
		/// Report metadata fields, persisted through the ReportInfo entry of xszReportProps.
		/// </summary>
		internal static TblPersister.PropDesc[] xszReportInfoProps = new TblPersister.PropDesc[] {
                                                                           new TblPersister.PropDesc("Author"), 
                                                                           new TblPersister.PropDesc("Title"), 
                                                                           new TblPersister.PropDesc("Subject"), 
                                                                           new TblPersister.PropDesc("Keywords"), 
                                                                           new TblPersister.PropDesc("Creator") 
                                                                           };

		/// <summary>
		/// ReportName is paired with the Name element, which GetReportList and Load(XmlDocument,
		/// string) search for under Reports/Report.
		/// </summary>
		internal static TblPersister.PropDesc[] xszReportProps = new TblPersister.PropDesc[] {
                                                                       new TblPersister.PropDesc("ReportName", "Name", null), 
                                                                       new TblPersister.PropDesc("ReportInfo", null, xszReportInfoProps), 
                                                                       new TblPersister.PropDesc("DataSource", null, xszDataSourceProps), 
                                                                       new TblPersister.PropDesc("Layout", null, xszLayoutProps), 
                                                                       new TblPersister.PropDesc("Font", null, xszFontProps), 
                                                                       new TblPersister.PropDesc("OnOpen"), 
                                                                       new TblPersister.PropDesc("OnClose"), 
                                                                       new TblPersister.PropDesc("OnNoData"), 
                                                                       new TblPersister.PropDesc("OnPage"), 
                                                                       new TblPersister.PropDesc("OnError"), 
                                                                       new TblPersister.PropDesc("MaxPages"), 
                                                                       new TblPersister.PropDesc("DoEvents"), 
                                                                       new TblPersister.PropDesc("Tag"), 
                                                                       new TblPersister.PropDesc("GrowShrinkMode"), 
                                                                       new TblPersister.PropDesc("IgnoreScriptErrors"), 
                                                                       new TblPersister.PropDesc("ExposeScriptObjects"), 
                                                                       new TblPersister.PropDesc("RecordsPerPage"), 
                                                                       new TblPersister.PropDesc("OutlineRootLevel"), 
                                                                       new TblPersister.PropDesc("UseGdiPlusTextRendering"),
                                                                       new TblPersister.PropDesc("EmfType")
		                                                               };

		//-------------------------------------------------------------------
		// inner classes
		class Build
		{
			/// <summary>
			/// Text that fails to parse yields defValue, so a non-numeric part becomes 0 instead of
			/// throwing.
			/// </summary>
			public static int IntParse(string s, int defValue)
			{
				int r;
				return int.TryParse(s, out r) ? r : defValue;
			}

			static public Build ParseFromString(string buildString)
			{
				string[] parts = buildString.Split('.');
				if (parts.Length != 4 || parts[2].Length < 5)
					return null;

				Build retVal = new Build();
				retVal._major = IntParse(parts[0], 0);
				retVal._minor = IntParse(parts[1], 0);
				retVal._year = IntParse(parts[2].Substring(0, 4), 0);
				retVal._version = IntParse(parts[2].Substring(4), 0);
				retVal._buildnum = IntParse(parts[3], 0);
				return retVal;
			}

			/// <summary>
			/// Compares field by field in the order major, minor, year, version, build number. It
			/// returns the first nonzero difference, so a negative result means a is older.
			/// </summary>
			static public int Compare(Build a, Build b)
			{
				int comp = a._major - b._major;
				if (comp != 0)
					return comp;

				comp = a._minor - b._minor;
				if (comp != 0)
					return comp;

				comp = a._year - b._year;
				if (comp != 0)
					return comp;

				comp = a._version - b._version;
				if (comp != 0)
					return comp;

				return a._buildnum - b._buildnum;
			}

			/// <summary>
			/// Joins year and version with no separator, so the 2.6.20091.52011 example formats
			/// back to the same string.
			/// </summary>
			public override string ToString() { return string.Format("{0}.{1}.{2}{3}.{4}", _major, _minor, _year, _version, _buildnum); }

			public int Major { get { return _major; } }
			public int Minor { get { return _minor; } }
			public int Year { get { return _year; } }
			public int Version { get { return _version; } }
			public int Buildnum { get { return _buildnum; } }

			int _major, _minor, _year, _version, _buildnum;
		}
	}
}
