using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Serialization;
using Script = C1.Win.FlexReport.ScriptEngine.Script;
// on Windows Forms a report's base folder is a path
using StorageFolder = System.String;
// text is measured through GDI+ on Windows Forms
using C1DXTextMeasurementContext = C1.Win.BeldaTor.Util.C1GdiTextMeasurementContext;
// a paragraph's run of text is the library's ParagraphText
using RenderParagraphText = C1.Win.BeldaTor.ParagraphText;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.ScriptEngine;
using C1.Xaml.FlexReport.Serialization;
using Script = C1.Xaml.FlexReport.ScriptEngine.Script;
using Windows.Storage;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	partial class BraneLia
	{
		#region subreping

		private SectionBrick RenderSectionSubreport(Section section, DataRenderContextSubreport renderContext)
		{
			//render regular content and process pending groups
			SectionBrick sectionBrick = BuildSectionBrick(section);
			if (sectionBrick != null)
			{
				DoOnPrintSection(section);
				section.RefreshBrick(sectionBrick);
				// Across layout collects section bricks into a row until it holds Layout.Columns
				// of them, then adds the row as one horizontal panel that counts as a single
				// brick. With 3 columns, the third across section flushes the row and BrickCount
				// grows by 1, not 3.
				if (Layout.Columns > 1 && sectionBrick.ColumnLayout == ColumnLayout.Across)
				{
					renderContext.AcrossSectionRow.Add(sectionBrick);
					if (renderContext.AcrossSectionRow.Count >= Layout.Columns)
					{
						_owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, Layout.Width));
						renderContext.BrickCount++;
						renderContext.AcrossSectionRow = new BrickCollection<SectionBrick>();
					}
				}
				else
				{
					// A non-across section first flushes any partial across row, so bricks keep
					// their render order. The leftover row after the report footer is flushed at
					// the end of InternalRenderSubreport.
					if (renderContext.AcrossSectionRow.Count > 0)
					{
						_owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, Layout.Width));
						renderContext.BrickCount++;
						renderContext.AcrossSectionRow = new BrickCollection<SectionBrick>();
					}
					_owner.AddBrick(sectionBrick);
					renderContext.BrickCount++;
				}
				// Every enclosing group, not only the innermost one, gets its end extended to
				// cover this brick.
				for (var info = renderContext.CurrentGroupInfo; info != null; info = info.Parent)
					info.EndBrickCount = renderContext.BrickCount;
			}
			//process KeepTogether settings
			for (int i = renderContext.KeepTogetherGroups.Count - 1; i >= 0; i--)
			{
				DataRenderContextSubreport.KeepTogetherGroup ktgr = renderContext.KeepTogetherGroups[i];
				// The end test runs before the start test. A keep-together entry that is ended by
				// the first section rendered after it was registered therefore never gets a start
				// brick.
				if (section.Type == ktgr.ToSection)
				{
					// KeepTogetherFor counts the bricks added since the start brick. For example,
					// a start count of 3 and a count of 7 after the ending section gives 4.
					if (ktgr.StartSectionBrick != null)
						ktgr.StartSectionBrick.KeepTogetherFor = renderContext.BrickCount - ktgr.StartBrickCount;
					renderContext.KeepTogetherGroups.RemoveAt(i);
				}
				else if (ktgr.StartSectionBrick == null && sectionBrick !=  null)
				{
					ktgr.StartSectionBrick = sectionBrick;
					ktgr.StartBrickCount = renderContext.BrickCount;
				}
			}

            if (sectionBrick != null)
            {
                GroupPageInfo gpi = CurrentGroupPageInfo;
                // Only groups that belong to this report record fragments here. A group from
                // another report in the chain is left untouched.
                if (gpi != null && gpi.Group.ParentReport == this)
                {
                    // FirstFragment is set once. LastFragment follows every brick, so afterwards
                    // the pair spans the group's rendered output.
                    if (gpi.FirstFragment == null)
                        gpi.FirstFragment = sectionBrick.RenderFragment;
                    gpi.LastFragment = sectionBrick.RenderFragment;
                }
            }

            return sectionBrick;
		}

		private void RenderGroupSubreport(IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContextSubreport renderContext)
		{
			Group groupDef = groups[groupIndex];

			groupDef.ResetState();

			GroupDataScope groupDataScope;

			switch (groupDef.KeepTogether)
			{
				case KeepTogetherEnum.KeepWholeGroup:
					// The entry is registered before the header renders, so the header becomes its
					// start brick.
					renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup { ToSection = groupDef.SectionFooter.Type });
					break;
				case KeepTogetherEnum.KeepFirstDetail:
					renderContext.KeepTogetherGroups.Add(new DataRenderContextSubreport.KeepTogetherGroup { ToSection = SectionTypeEnum.Detail });
					break;
			}

			// The shared data handler is positioned on the group's first record before the scope
			// is built, so header expressions and scripts see that record.
			renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());

			groupDataScope = new GroupDataScope(groupDef, groupDef.Name, groupNode, renderContext.BaseDataHandler);
			// The data scope and the page info are pushed here and popped in reverse order at the
			// end of this method. The outline is pushed only when Build returns one, and popped
			// under the same condition.
			_scriptContext.PushDataScope(groupDataScope);
			PushCurrentGroupPageInfo(new GroupPageInfo { Group = groupDef });

			renderContext.BeginGroup();

			//Precalculate page count field - first pass: partial calculation only (page counts that don't change - like our fields)
			groupDef.SectionFooter.PrecalculateFields();

			//Outline stuff
			OutlineInfo outlinePushed = Rendering.OutlineInfo.Build(groupDef.OutlineLabel, groupDef.Name, groupDef.OutlineParent);
			if (outlinePushed != null)
				Owner.PushOutline(outlinePushed);

			//render section header
			SectionBrick currentSectionHeader = RenderSectionSubreport(groupDef.SectionHeader, renderContext);

			// Groups nest by index: every group except the last recurses into its child nodes, and
			// the innermost group renders the details.
			if (groupIndex < groups.Count - 1)
			{
                GroupNodeList nodeList = (GroupNodeList)groupNode.List;
                for (int i = 0; i < nodeList.Count; i++)
                    RenderGroupSubreport(context, groups, groupIndex + 1, nodeList[i], false, renderContext);
			}
			else
			{
				RenderDetailsSubreport(context, groupDataScope.DataHandler, renderContext);
			}

			// Field sums are reset for sections numbered from this threshold upward, and for
			// section 0. The threshold is 6 for group index 0 and 8 for index 1, so deeper groups
			// reset fewer sections.
			int firstResetSection = groupIndex * 2 + 6;
			foreach (var field in _fields)
			{
				if ((int)field.Section >= firstResetSection || (int)field.Section == 0)
					field.ResetSumOverGroupFields();
			}

			// The footer is rendered on the group's last record, so footer expressions see that
			// row.
			groupDataScope.DataHandler.MoveLast();

			//render group footer
			SectionBrick currentSectionFooter = RenderSectionSubreport(groupDef.SectionFooter, renderContext);

			var endedGroup = renderContext.EndGroup();

            if (currentSectionHeader != null && currentSectionHeader.Repeat)
            {
                // The header repeats over the group's bricks minus one, which excludes the header
                // itself. A group spanning counts 10 to 15 gives 4.
                currentSectionHeader.RepeatFor = endedGroup.EndBrickCount - endedGroup.StartBrickCount - 1;
            }
            if (currentSectionFooter != null && currentSectionFooter.Repeat)
            {
                currentSectionFooter.RepeatFor = endedGroup.StartBrickCount - endedGroup.EndBrickCount + 1;
            }

            if (outlinePushed != null)
                Owner.PopOutline();

            PopCurrentGroupPageInfo();
			_scriptContext.PopDataScope();
		}

		private bool RenderDetailsSubreport(IExecutionContext context, DataHandler dataHandler, DataRenderContextSubreport renderContext)
		{
			int recordsOnPage = 0;
			// With RecordsPerPage of 0 or less, no forced breaks or padding happen.
			int recordsPerPage = RecordsPerPage;

			Section detailSection = _sections.Detail;

			dataHandler.MoveFirst();

			SectionBrick lastSectionBrick = null;
			while (!dataHandler.EOF())
			{
				// The break is attached to the previous brick only when another record follows, so
				// a page that ends exactly on the last record gets no extra break.
				if (recordsPerPage > 0 && recordsOnPage == recordsPerPage)
				{
					lastSectionBrick.ForcePageBreak |= ForcePageBreakEnum.After;
					recordsOnPage = 0;
				}
				lastSectionBrick = RenderSectionSubreport(detailSection, renderContext);
				recordsOnPage++;
				dataHandler.MoveNext();
			}

			//fill the rest of the page with empty detail sections
			if (recordsPerPage > 0 && recordsOnPage < recordsPerPage)
			{
				for (int i = recordsOnPage; i < recordsPerPage; i++)
					RenderSectionSubreport(detailSection, renderContext);
				return true;
			}
			return false;
		}

		private void AssignSubreportParameterValues(ReportParameterValues parameterValues)
		{
			// A null set of values leaves every parameter as it is.
			if (parameterValues == null)
				return;

			foreach (ReportParameterValue parameterValue in parameterValues)
			{
				var parameter = (ReportParameter)Parameters.FindByName(parameterValue.Name);
				if (parameter == null)
					throw new System.Exception(string.Format(Strings.SubreportParameterNotFound, ReportName, parameterValue.Name));

				parameter.Value = parameterValue.Value.Value;

				//recalculate SQL from parameters
				foreach (var dataSource in DataSources)
				{
					// Data sources that use this parameter drop their cached data, so the next
					// Open sees the new value.
					if (dataSource.IsParameterReferenced(parameter))
						dataSource.ResetCachedData();
				}
			}
		}

		internal bool InternalGetSubReportHasData(string filterExpression, ReportParameterValues parameterValues)
		{
			// Once an owner is attached, the already opened main data handler answers the
			// question. Otherwise the data source is opened just for the check.
			if (_owner != null)
				return _mainDataHandler != null && !_mainDataHandler.Empty;

			//subreport DataSource not defined
			if (string.IsNullOrEmpty(_dataSourceName))
				return false;
			var ds = _dataSources.FindByName(_dataSourceName);

			//subreport DataSource not found
			if (ds == null)
				return false;

			try
			{
				//assign parameter values and open datasource
				AssignSubreportParameterValues(parameterValues);
				_scriptEngine.Reset();
				ds.Open(filterExpression);
				return !ds.Empty;
			}
			finally
			{
				// The data source is closed even when assigning parameters or opening it throws.
				ds.Close();
			}
		}

		internal void InternalRenderSubreport(IExecutionContext context, string filterExpression, ReportParameterValues parameterValues)
		{
			try
			{
				_cancel = false;
				AssignSubreportParameterValues(parameterValues);
				
				// Text is measured with the master report's context. It is cleared in the finally
				// block.
				_measureContext = MasterReport.MeasureContext;

				//BeginGenerate
				_scriptEngine.Reset();
				
				// Global scripts run before parameter validation.
				DoOnStartReport();

				//validate parameters 
				List<ParameterValidationError> errors = new List<ParameterValidationError>();
				InternalValidateParameters(errors, context);
				if (errors != null && errors.Count > 0)
				{
					// Any validation error aborts the whole subreport with one generic message.
					// The individual errors are not reported from here.
					throw new System.Exception(Strings.InvalidReportParameters);
				}

				//open data sources
				OpenMainDataSource(filterExpression);

				//init script engine
				ScriptContext.ParseGlobalScripts();

				//sort fields
				SortFields();
                
				foreach (var sect in _sections)
					sect.BeforeRender();
				foreach (var group in _groups)
					group.BeforeRender();

				_mainDataHandler.MoveFirst();

				DataRenderContextSubreport renderContext = new DataRenderContextSubreport { BaseDataHandler = _mainDataHandler, AcrossSectionRow = new BrickCollection<SectionBrick>() };

				//render report header, don't release page, don't check recursive groups
				RenderSectionSubreport(_sections.Header, renderContext);

				//render content 
				if (_mainDataHandler == EmptyDataHandler.Instance)
				{
					//no data source assigned - render only Detail section
					RenderSectionSubreport(_sections.Detail, renderContext);
				}
				else if (_mainGroupNodes != null)
				{
					//regular report
					for (int i = 0; i < _mainGroupNodes.Count; i++)
						RenderGroupSubreport(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
				}
				else
				{
					//grouping not assigned - render only detail section
					RenderDetailsSubreport(context, _mainDataHandler, renderContext);
				}

				_mainDataHandler.MoveLast();

				//render report footer, don't release page, don't check recursive groups
				RenderSectionSubreport(_sections.Footer, renderContext);
				if (renderContext.AcrossSectionRow.Count > 0)
				{
					_owner.AddBrick(HorzStackPanelBrick.Create(renderContext.AcrossSectionRow, Layout.Width));
				}
			}
			finally
			{
				//EndGenerate
				DoOnEndReport();


				_scriptEngine.Reset();
				_scriptContext.Reset();

				CloseMainDataSource();
                _currentGroupPageInfo = null;

                foreach (var sect in _sections)
                    sect.AfterRender();
                foreach (var group in _groups)
                    group.AfterRender();

				_measureContext = null;
				// Cleared so that the next render fetches the error styles from the master again.
				_errorStyle = null;
				_errorCaptionStyle = null;
				_errorTextStyle = null;
			}
		}
		#endregion

		internal void AddSecondPassRenderer(ISecondPassRenderer renderer)
		{
			_secondPassRenderers.Add(renderer);
		}

		internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, Exception ex)
		{
			return BuildErrorMessageBrick(field, caption, ex.Message);
		}

		internal TextBrick BuildErrorMessageBrick(FieldBase field, string caption, string errorMessage)
		{
			// Error styles are built once on the master report and shared by subreports.
			if (_errorStyle == null)
			{
				BraneLia report = MasterReport;
				report.InitErrorStyles();
				if (report != this)
				{
					_errorStyle = report._errorStyle;
					_errorCaptionStyle = report._errorCaptionStyle;
					_errorTextStyle = report._errorTextStyle;
				}
			}

			RenderParagraph para = new RenderParagraph();
			para.Style.Parents = _errorStyle;

			RenderParagraphText text = new RenderParagraphText();
			text.Text = caption;
			text.Style.Parents = _errorCaptionStyle;

			para.Content.Add(text);

			text = new RenderParagraphText();
			text.Text = errorMessage;
			text.Style.Parents = _errorTextStyle;
			para.Content.Add(text);


			return new TextBrick(field) { RenderObject = para, RenderFragment = new RenderParagraphFragment(para) };
		}

#if WINFORMS
		internal C1.Win.BeldaTor.BeldaTor RenderDocument { get { return MasterReport._renderContent.Document; } }
#else
		internal BeldaTor RenderDocument { get { return MasterReport._renderContent.Document; } }
#endif
        internal List<C1Page> RenderPages { get { return MasterReport._renderContent.Pages; } }

#if WINFORMS
		internal C1.Win.FlexReport.ScriptEngine.ScriptEngine ScriptEngine { get { return _scriptEngine; } }
#else
		internal C1.Xaml.FlexReport.ScriptEngine.ScriptEngine ScriptEngine { get { return _scriptEngine; } }
#endif

		internal ReportScriptContext ScriptContext { get { return _scriptContext; } }

		internal List<FieldBase> FieldList { get { return _fields.Items; } }

		internal C1DXTextMeasurementContext MeasureContext { get { return _measureContext; } }

		internal GroupPageInfo CurrentGroupPageInfo { get { return _currentGroupPageInfo; } }

		internal DataHandler MainDataHandler { get { return _mainDataHandler; } }

		/// <summary>
		/// Walks up through each owner's parent report to the topmost report. A report with no
		/// owner is its own master.
		/// </summary>
		internal BraneLia MasterReport { get { return _owner == null ? this : _owner.ParentReport.MasterReport; } }

        internal string GetNextAutoBookmarkId()
        {
            // The counter is incremented before use, so the first id ends in 1.
            _autoBookmarkId++;
            return c_AutoBookmarkPrefix + _autoBookmarkId;
        }

		internal ITalleRenOwner Owner { get { return _owner; } set { _owner = value; } }

		internal void Load(XmlNodeWrapperBase reportNode, StorageFolder basePath, C1FormatVersion formatVersion, IList<XmlNodeWrapperBase> reportNodes)
		{
			TalleRenSerializer reportSerializer = new TalleRenSerializer();
			reportSerializer.FormatVersion = formatVersion;
			reportSerializer.ReportNodes = reportNodes;
			reportSerializer.BasePath = basePath;
			reportSerializer.Deserialize(reportNode, this);
		}

		#region Overrides

        protected internal override bool OnLongOperation(double complete, bool canCancel)
        {
            if (!base.OnLongOperation(complete, canCancel))
                return false;
            // Returns false when the base declines or a cancel was requested.
            return !_cancel;
        }

		internal void DoOnStartReport()
		{
			OnStartReport();
			this._scriptContext.Execute(new Script(_globalScripts, c_ScriptNameGlobalScripts, true), true);
		}

		internal void DoOnEndReport()
		{
			OnEndReport();
			this._scriptContext.Execute(_onClose, c_ScriptNameOnClose, true);

		}

		protected virtual void OnStartReport()
		{
			if (StartReport != null)
				StartReport(this, EventArgs.Empty);
		}

		protected virtual void OnEndReport()
		{
			if (EndReport != null)
				EndReport(this, EventArgs.Empty);
		}

		internal void DoOnPrintSection(Section section)
		{
			OnPrintSection(section);
			this._scriptContext.Execute(section.OnPrint, String.Format("{0}.OnPrint", section.Name), true);
		}

		internal void DoOnFormatSection(Section section)
		{
			OnStartSection(section);
			_scriptContext.Execute(section.OnFormat, String.Format("{0}.OnFormat", section.Name), true);
		}

		internal void DoOnOpen()
		{
			_scriptContext.Execute(OnOpen, c_ScriptNameReportOnOpen, true);
		}

        internal void DoOnPage()
		{
			OnStartPage(MasterReport.Page);
			_scriptContext.Execute(OnPage, c_ScriptNameReportOnPage, true);
		}

		internal object DoOnGetScriptObject(string name)
		{
			object result = OnGetScriptObject(name);
			if (result != null)
				return result;
			// Ancestors are asked only when their ExposeScriptObjects is set. Ancestors that do
			// not expose objects are skipped, but the walk continues past them. The first non-null
			// result wins.
			for (BraneLia ownerReport = ParentReport; ownerReport != null; ownerReport = ownerReport.ParentReport)
			{
				if (ownerReport.ExposeScriptObjects)
				{
					result = ownerReport.OnGetScriptObject(name);
					if (result != null)
						return result;
				}
			}
			return null;
		}

		protected virtual object OnGetScriptObject(string name)
		{
			if (GetScriptObject != null)
			{
				ReportGetScriptObjectEventArgs ea = new ReportGetScriptObjectEventArgs(name);
				GetScriptObject(this, ea);
				return ea.Object;
			}
			return null;
		}

		internal void DoOnError(System.Exception exception, bool fatal)
		{
			//find top parent report
			BraneLia ownerReport = ParentReport;
			// Errors are always forwarded to the topmost report, so only that report logs them and
			// raises events.
			if (ownerReport != null)
			{
				ownerReport.DoOnError(exception, fatal);
				return;
			}

			//add log entry
			AddToLog(fatal ? LogEntrySeverity.Error : LogEntrySeverity.Warning, exception.Message);

			//fire ReportError
			if (!OnReportError(this._pageDesc == null ? 0 : this._pageDesc.PageNo, exception, fatal))
				throw exception;

			//execute script OnError
			this._scriptContext.Execute(_onError, c_ScriptNameReportOnError, false);
		}

		protected virtual bool OnReportError(int pageNo, System.Exception exception, bool fatal)
		{
			if (ReportError != null)
			{
				ReportErrorEventArgs e = new ReportErrorEventArgs(pageNo, exception, fatal);
				ReportError(this, e);
				return e.Handled;
			}
			// Without a ReportError handler, warnings count as handled and fatal errors are
			// rethrown.
			return !fatal;
		}

		internal void DoOnNoData()
		{
			OnNoReportData();
			_scriptContext.Execute(_onNoData, c_ScriptNameReportOnNoData, true);
		}

		protected virtual void OnNoReportData()
		{
			if (NoData != null)
				NoData(this, EventArgs.Empty);
		}

		protected virtual void OnPrintSection(Section section)
		{
			if (PrintSection != null)
				PrintSection(this, new ReportEventArgs(MasterReport.Page, section.Type));
		}

		protected virtual void OnStartSection(Section section)
		{
			if (StartSection != null)
				StartSection(this, new ReportEventArgs(MasterReport.Page, section.Type));
		}

		protected virtual void OnStartPage(int pageNo)
		{
			if (StartPage != null)
				StartPage(this, new ReportEventArgs(pageNo));
		}

		protected virtual void OnEndPage(int pageNo)
		{
			if (EndPage != null)
				EndPage(this, new ReportEventArgs(pageNo));
		}

		protected internal virtual void OnReportDefinitionChanged()
		{
			// Notifications are suppressed while an update is in progress.
			if (_updateCounter != 0)
				return;

			// The content objects are read and replaced under this lock elsewhere.
			lock (_contentSyncObject)
			{
				if (_activeContent != null)
					_activeContent.Dirty = true;
			}

			base.Dirty = true;

			if (ReportDefinitionChanged != null)
				ReportDefinitionChanged(this, EventArgs.Empty);
		}


#if WINFORMS
		protected override C1.Win.BeldaTor.ParameterCollection CreateParametersCollection()
#else
		protected override C1.Xaml.Document.ParameterCollection CreateParametersCollection()
#endif
		{
			ReportParameterCollection result = new ReportParameterCollection();
			result.Owner = this;
			return result;
		}

		protected override void Init()
		{
			base.Init();

#if WINFORMS
			_scriptEngine = new C1.Win.FlexReport.ScriptEngine.ScriptEngine();
#else
			_scriptEngine = new C1.Xaml.FlexReport.ScriptEngine.ScriptEngine();
#endif

			_scriptContext = new ReportScriptContext(this);

			_contentSyncObject = new object();
			_fields = new ReportFields(this);
			_sections = new SectionCollection(this);
			_groups = new GroupCollection(this);
            _dataSources = new DataSourceCollection(this);
            // Every new report starts with one default data source, and that source is selected.
            _dataSources.Items.Add(new DataSource {ParentReport = this, _name = c_DefDataSourceName});
            _dataSourceName = c_DefDataSourceName;
            _font = new FontHolder(null, null);
			_font.PropertyChanged += FontPropertyChanged;
			_layout = new Layout(this);
			_behaviorOptions = new BehaviorOptions(this);
			_watermark = new Watermark(this);
            _overlay = new Watermark(this);
            _reportInfo = new ReportInfo();
			_reportInfo.PropertyChanged += ReportInfoPropertyChanged;

			_paginatedContent = new Content();
			_nonPaginatedContent = new Content();

			_doEvents = true;
			_exposeScriptObjects = false;
			_ignoreScriptErrors = true;

            // Sections are normalized for the group count, which is still zero here.
            _sections.Normalize(_groups.Count);
		}

        internal override void InternalClearContent()
        {
        }

        private C1BookmarkPosition FindBookmark(Content content, string bookmark)
        {
            if (string.IsNullOrEmpty(bookmark))
                return null;

            // Pages are searched in order, so the first page holding the bookmark wins.
            for (int i = 0; i < content.Pages.Count; i++)
            {
                var page = content.Pages[i];
                if (page.HasFragments)
                {
                    RenderFragment fragment = page.Fragments.FindBookmark(bookmark);
                    if (fragment != null)
                        return new C1BookmarkPosition(i, fragment.GetPageBounds());
                }
            }
            return null;
        }

        internal override C1BookmarkPosition InternalExecuteAction(BeldaTorAction action, IExecutionContext context)
        {
            ExecuteScriptAction esa = action as ExecuteScriptAction;
            if (esa != null)
            {
                this._scriptContext.Execute(esa.Script, "OnNavigate", false);
                base.ResetPageCount();
                InternalGenerate(context);
                // Every action result is null. The document is regenerated rather than navigated.
                return null;
            }

            RenderReportAction rra = action as RenderReportAction;
            if (rra != null)
            {
                if (rra.ReportTemplate != null && rra.ReportTemplate.Length != 0)
                {
                    // A template that fails to load does not stop the action: parameters are still
                    // applied and the report is regenerated.
                    try
                    {
                        InternalLoadFromBytes(rra.ReportTemplate);
                    }
                    catch
                    {
                    }
                }

                if (rra.ParameterValues != null && rra.ParameterValues.Count > 0)
                {
                    foreach(var kv in rra.ParameterValues)
                    {
                        var p = Parameters.FindByName(kv.Key);
                        if (p != null)
                        {
                            p.Value = kv.Value;
                        }
                    }
                }
                base.ResetPageCount();
                InternalGenerate(context);
            }
            return null;
        }

        internal override C1BookmarkPosition InternalGetLinkTargetPosition(C1LinkTargetBase linkTarget, IExecutionContext context)
        {
            lock (_contentSyncObject)
            {
                // Content being rendered takes precedence over the last finished content.
                BraneLia.Content result = _renderContent != null ? _renderContent : _activeContent;

                C1LinkTarget ct = linkTarget as C1LinkTarget;
                if (ct != null)
                {
                    return FindBookmark(result, ct.Bookmark);
                }
            }
            return null;
        }

        internal override C1Page InternalGetPage(int pageIndex, IExecutionContext context)
        {
            lock (_contentSyncObject)
            {
                if (_activeContent == null)
                    return null;
                return _activeContent.Pages[pageIndex];
            }
        }

        private LabeledValue FindAllowedValue(LabeledValues values, object value)
        {
            foreach (LabeledValue av in values)
            {
                // Values are matched with the script engine's comparison, and the first match is
                // returned.
                if (ScriptEngine.Compare(av.Value, value) == 0)
                    return av;
            }
            return null;
        }

        private string GetReportParameterDisplayText(object value, ParameterType parameterType, bool checkNull)
        {
#if WINFORMS
            if (checkNull && C1.Win.BeldaTor.Utils.IsNull(value))
#else
            if (checkNull && C1.Xaml.Document.Utils.IsNull(value))
#endif
            {
#if WINFORMS
                return C1.Win.BeldaTor.Strings.Null;
#else
                return C1.Xaml.Document.Strings.Parameter.Null;
#endif
            }

            switch (parameterType)
            {
                case ParameterType.DateTime:
                    // "d" and "T" are the standard short date and long time formats, applied in
                    // the script culture.
                    return ScriptEngineContext.ValueToString(value, ScriptContext.Culture, "d");
#if !WINFORMS // the Windows Forms library's parameters have no time-only type
                case ParameterType.Time:
                    return ScriptEngineContext.ValueToString(value, ScriptContext.Culture, "T");
#endif
                default:
                    return ScriptEngineContext.ValueToString(value, ScriptContext.Culture);
            }
        }

#if !WINFORMS // 371's BraneLia.cs
        internal override void InternalValidateParameters(List<ParameterValidationError> errors, IExecutionContext context)
        {
            // Each parameter's dependencies are queued ahead of it. Their errors are then already
            // recorded when the parameter itself is checked.
            var parametersNeedToCalculateAllowedValues = new List<ReportParameter>();
            foreach (ReportParameter p in Parameters)
            {
                foreach (var dp in p.GetDependentParameters())
                {
                    if (parametersNeedToCalculateAllowedValues.IndexOf(dp) == -1)
                        parametersNeedToCalculateAllowedValues.Add(dp);
                }

                parametersNeedToCalculateAllowedValues.Add(p);
            }
            foreach (var p in parametersNeedToCalculateAllowedValues)
            {
                try
                {
                    p.DisplayText = string.Empty;

                    Array arr = p.Value as Array;
                    bool invalidate = false;
                    var deps = p.GetDependentParameters();
                    if (deps.Count > 0)
                    {
                        foreach (ReportParameter drp in deps)
                        {
                            if (errors.FirstOrDefault(pve => pve.Parameter == drp) != null)
                            {
                                invalidate = true;
                                break;
                            }
                        }
                    }
                    if (invalidate)
                    {
                        // When a dependency failed, the allowed values are not resolved. A
                        // parameter with an allowed-values definition gets an empty list, so its
                        // value cannot match. One without a definition gets no list.
                        if (p.AllowedValuesDefinition.Empty)
                            p.AllowedValues = null;
                        else
                            p.AllowedValues = LabeledValues.Empty;
                    }
                    else
                    {
                        var resolvedAv = p.AllowedValuesDefinition.Resolve();
                        p.AllowedValues = resolvedAv == null ? null : new LabeledValues(resolvedAv);
                    }

                    // An empty value on a non-nullable parameter is reported, and the remaining
                    // checks are skipped.
#if WINFORMS
                    if (C1.Win.BeldaTor.Utils.IsEmpty(p.Value) && !p.Nullable)
#else
                    if (C1.Xaml.Document.Utils.IsEmpty(p.Value) && !p.Nullable)
#endif
                    {
#if WINFORMS
                        ParameterValidationError pve = new ParameterValidationError(p, p.Value, string.Format(C1.Win.BeldaTor.Strings.Parameter.ParameterCanNotBeNull, p.Name));
#else
                        ParameterValidationError pve = new ParameterValidationError(p, p.Value, string.Format(C1.Xaml.Document.Strings.Parameter.ParameterCanNotBeNull, p.Name));
#endif
                        errors.Add(pve);
                        continue;
                    }

                    // This applies only to a single non-empty string value whose display text is
                    // empty.
#if WINFORMS
                    if (p.DataType == ParameterType.String && !p.AllowBlank && arr == null && !C1.Win.BeldaTor.Utils.IsEmpty(p.Value))
#else
                    if (p.DataType == ParameterType.String && !p.AllowBlank && arr == null && !C1.Xaml.Document.Utils.IsEmpty(p.Value))
#endif
                    {
                        if (string.IsNullOrEmpty(GetReportParameterDisplayText(p.Value, p.DataType, false)))
                        {
#if WINFORMS
                            ParameterValidationError pve = new ParameterValidationError(p, p.Value, string.Format(C1.Win.BeldaTor.Strings.Parameter.ParameterCanNotBeEmpty, p.Name));
#else
                            ParameterValidationError pve = new ParameterValidationError(p, p.Value, string.Format(C1.Xaml.Document.Strings.Parameter.ParameterCanNotBeEmpty, p.Name));
#endif
                            errors.Add(pve);
                            continue;
                        }
                    }

                    if (p.AllowedValues != null)
                    {
                        if (arr == null)
                        {
                            LabeledValue av = FindAllowedValue(p.AllowedValues, p.Value);
                            if (av == null)
                            {
                                // An empty value on a nullable parameter passes even when it is
                                // not among the allowed values.
#if WINFORMS
                                if (C1.Win.BeldaTor.Utils.IsEmpty(p.Value) && p.Nullable)
#else
                                if (C1.Xaml.Document.Utils.IsEmpty(p.Value) && p.Nullable)
#endif
                                {
#if WINFORMS
                                    p.DisplayText = C1.Win.BeldaTor.Strings.Parameter.Null;
#else
                                    p.DisplayText = C1.Xaml.Document.Strings.Parameter.Null;
#endif
                                }
                                else
                                {
                                    ParameterValidationError pve = new ParameterValidationError(p, p.Value, string.Format(Strings.InvalidValueForReportParameter, ScriptContext.ValueToStringCheckNull(p.Value)));
                                    errors.Add(pve);
                                }
                            }
                            else
                            {
                                p.DisplayText = av.Label;
                            }
                        }
                        else
                        {
                            //list
                            StringBuilder sb = new StringBuilder();
                            bool isOk = true;
                            for (int i = 0; i < arr.GetLength(0); i++)
                            {
                                object v = arr.GetValue(i);
                                var av = FindAllowedValue(p.AllowedValues, v);
                                if (av == null)
                                {
                                    isOk = false;
                                    ParameterValidationError pve = new ParameterValidationError(p, v, string.Format(Strings.InvalidValueForReportParameter, ScriptContext.ValueToStringCheckNull(v)));
                                    errors.Add(pve);
                                    // The first disallowed item stops the list check and leaves
                                    // DisplayText empty.
                                    break;
                                }
                                else
                                {
                                    sb.Append(av.Label);
                                    sb.Append(',');
                                    sb.Append(' ');
                                }
                            }
                            if (!isOk)
                                continue;
                            // Trims the trailing ", ": labels A and B build "A, B, " and end as
                            // "A, B". The length check covers an empty array.
                            if (sb.Length > 0)
                                sb.Remove(sb.Length - 2, 2);
                            p.DisplayText = sb.ToString();
                        }
                    }
                    else
                    {
                        if (arr == null)
                        {
                            p.DisplayText = GetReportParameterDisplayText(p.Value, p.DataType, true);
                        }
                        else
                        {
                            //list
                            if (arr.GetLength(0) == 0)
                            {
                                p.DisplayText = string.Empty;
                            }
                            else
                            {
                                StringBuilder sb = new StringBuilder();
                                for (int i = 0; i < arr.GetLength(0); i++)
                                {
                                    sb.Append(GetReportParameterDisplayText(arr.GetValue(i), p.DataType, true));
                                    sb.Append(',');
                                    sb.Append(' ');
                                }
                                sb.Remove(sb.Length - 2, 2);
                                p.DisplayText = sb.ToString();
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // A failure while resolving or checking a parameter records an error and
                    // empties its allowed values. The loop then continues with the next parameter.
                    p.AllowedValues = LabeledValues.Empty;
                    ParameterValidationError pve = new ParameterValidationError(p, p.Value, string.Format(Strings.ExceptionWhileBuildingListOfAllowedValues, ex.Message));
                    errors.Add(pve);
                }
            }
        }
#endif

#if !WINFORMS // 371's BraneLia.cs
        internal void BeginGenerate()
        {
            // Each generation starts uncancelled.
            _cancel = false;
        }
#endif
        #endregion
    }
}
