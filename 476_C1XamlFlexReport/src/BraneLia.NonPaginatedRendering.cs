using System;
using System.Collections.Generic;
#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using C1.Win.FlexReport.Rendering;
    using FC = C1.Win.FlexReport.Rendering.FC;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
#else
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Popups;
using C1.Xaml.FlexReport.Rendering;
    using FC = C1.Xaml.FlexReport.Rendering.FC;
using C1.Xaml.FlexReport.ScriptEngine;
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using Windows.UI.Xaml;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents a report designed by using the <see cref="FlexReportDesigner"/> and provides API for rendering it.
    /// </summary>
    public partial class BraneLia : BeldaTorSource, IC1Serializable, IRepeatedFooter
    {
        #region Document and BeldaTorSource implementation

        private void FinalizeRendering()
        {
            _scriptContext.Reset();
            _scriptEngine.Reset();
            CloseMainDataSource();

            // A new builder gives the next render an empty outline tree.
            _outlinesBuilder = new ReportOutlinesBuilder();
            _outlinesBuilder.Owner = this;

            _watermark.AfterRender();
            _overlay.AfterRender();


            foreach (Section section in _sections)
            {
                section.AfterRender();
            }

            foreach (Group group in _groups)
            {
                group.AfterRender();
            }

            foreach (DataSource dataSource in _dataSources)
            {
                dataSource.AfterRender();
            }

            foreach (Parameter parameter in Parameters)
            {
                ((ReportParameter)parameter).AfterRender();
            }

            // Disposed only once; the null marks it as gone.
            if (_measureContext != null)
            {
                _measureContext.Dispose();
                _measureContext = null;
            }
        }


        private void UpdateCurrentGroupPageInfo(SectionBrick sectionBrick)
        {
            // Page headers and footers are not part of any group's page span.
            if (_currentGroupPageInfo == null || sectionBrick.SectionType == SectionTypeEnum.PageHeader ||
            sectionBrick.SectionType == SectionTypeEnum.PageFooter)
            {
                return;
            }

            if (_currentGroupPageInfo.FirstFragment == null)
            {
                _currentGroupPageInfo.FirstFragment = sectionBrick.RenderFragment;
            }

            _currentGroupPageInfo.LastFragment = sectionBrick.RenderFragment;

            // Every enclosing group's span is extended too, so an outer group ends at its last
            // nested content.
            for (GroupPageInfo pageInfo = _currentGroupPageInfo.Parent; pageInfo != null; pageInfo = pageInfo.Parent)
            {
                pageInfo.LastFragment = sectionBrick.RenderFragment;
            }
        }

        private void RenderSectionBrickNonPaginated(SectionBrick sectionBrick, double left, double top, double width)
        {
            _outlinesBuilder.AddBrickOutlines(sectionBrick);

            sectionBrick.Bounds = new Rect(left, top, width, sectionBrick.Height);

            double movedDown = 0;
            AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref movedDown);

            _pageRow.Pages[0].Sections.Add(sectionBrick);
            _nonPaginatedSize.Width = Math.Max(_nonPaginatedSize.Width, sectionBrick.Right);
            _nonPaginatedSize.Height = Math.Max(_nonPaginatedSize.Height, sectionBrick.Bottom);

            UpdateCurrentGroupPageInfo(sectionBrick);
        }

        private bool RenderSectionBrickNonPaginated(SectionBrick sectionBrick)
        {
            // A change of column layout starts below the tallest column, at the left margin, in
            // column 1.
            if (_pageRow.Columns > 1 && _columnLayout != sectionBrick.ColumnLayout)
            {
                _topPosition = _maxColumnBottom;
                _leftPosition = _pageRow.Pages[0].MarginLeft;
                _columnLayout = sectionBrick.ColumnLayout;
                _column = 1;
            }

            if (_columnLayout == ColumnLayout.None)
            {
                // Without column layout, the section spans all columns but is never narrower than
                // its own brick.
                RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, Math.Max(_pageRow.ColumnWidth * _pageRow.Columns, sectionBrick.Width));
            }
            else
            {
                RenderSectionBrickNonPaginated(sectionBrick, _leftPosition, _topPosition, _pageRow.ColumnWidth);
            }

            if (_columnLayout == ColumnLayout.Across && _layout.Columns > 1)
            {
                _maxColumnBottom = Math.Max(_maxColumnBottom, sectionBrick.Bottom);
                // Across layout fills columns left to right. After the last column, it wraps below
                // the tallest section in the row.
                if (_column >= _pageRow.Columns)
                {
                    _column = 1;
                    _topPosition = _maxColumnBottom;
                    _leftPosition = _pageRow.Pages[0].MarginLeft;
                    _maxHeightAvailable = false;
                }
                else
                {
                    _column++;
                    _leftPosition += _pageRow.ColumnWidth;
                }
            }
            else
            {
                _topPosition = sectionBrick.Bottom;
                _maxColumnBottom = _topPosition;
                if (_columnLayout == ColumnLayout.Down)
                {
                    _columnTopPosition = _topPosition;
                }
            }

            SectionBrickProcessingFinished(sectionBrick);

            return true;
        }

        private bool RenderSectionNonPaginated(Section section)
        {
            SectionBrick sectionBrick = BuildSectionBrick(section);
            if (sectionBrick == null)
                return false;

            DoOnPrintSection(section);
            section.RefreshBrick(sectionBrick);

            return RenderSectionBrickNonPaginated(sectionBrick);
        }

        private bool RenderPageHeaderFooterNonPaginated(Section section, HdrFtrEnum hdrFtr, bool headerVisible, bool footerVisible)
        {
            section.InternalCalculateSize(false, true);

            if (!section.Visible)
                return false;

            DoOnPrintSection(section);

            // The print event has already fired even when these page settings then suppress the
            // section.
            if (headerVisible && (hdrFtr == HdrFtrEnum.NotWithReportHdr || hdrFtr == HdrFtrEnum.NotWithReportHdrFtr))
                return false;

            if (footerVisible && (hdrFtr == HdrFtrEnum.NotWithReportFtr || hdrFtr == HdrFtrEnum.NotWithReportHdrFtr))
                return false;

            SectionBrick sectionBrick = section.BuildBrick();
            if (sectionBrick == null)
                return false;

            section.RefreshBrick(sectionBrick);

            return RenderSectionBrickNonPaginated(sectionBrick);
        }

        private void RenderGroupNonPaginated(IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContextNonPaginated renderContext)
        {
            Group group = groups[groupIndex];
            group.ResetState();

            renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
            GroupDataScope dataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
            _scriptContext.PushDataScope(dataScope);

            PushCurrentGroupPageInfo(new GroupPageInfo
            {
                Group = group
            });

            // Footer fields are precalculated before the header and the group's records render.
            group.SectionFooter.PrecalculateFields();

            var outlineInfo = OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
            if (outlineInfo != null)
            {
                _outlinesBuilder.PushOutline(outlineInfo, null);
            }

            // Render header
            RenderSectionNonPaginated(group.SectionHeader);

            // Children except the last get lastGroup false; the last child inherits this group's
            // flag. The child list must hold at least one node.
            if (groupIndex < groups.Count - 1)
            {
                GroupNodeList childNodes = (GroupNodeList)groupNode.List;
                for (int i = 0; i < childNodes.Count - 1; i++)
                {
                    RenderGroupNonPaginated(context, groups, groupIndex + 1, childNodes[i], false, renderContext);
                }
                RenderGroupNonPaginated(context, groups, groupIndex + 1, childNodes[childNodes.Count - 1], lastGroup, renderContext);
            }
            else
            {
                RenderDetailsNonPaginated(context, dataScope.DataHandler, renderContext);
            }

            // Worked example: group 0 gives 6 and group 1 gives 8. Fields in Detail, or in a
            // section whose SectionTypeEnum value is at or above this, have their sums over the
            // group reset. This happens after the children render and before this group's footer.
            int indexInFooterState = groupIndex * 2 + 6;
            foreach (FieldBase field in _fields)
            {
                if ((int)field.Section >= indexInFooterState || field.Section == SectionTypeEnum.Detail)
                {
                    field.ResetSumOverGroupFields();
                }
            }

            // The footer evaluates on the group's last record.
            dataScope.DataHandler.MoveLast();
            RenderSectionNonPaginated(group.SectionFooter);

            if (outlineInfo != null)
            {
                _outlinesBuilder.PopOutline();
            }

            PopCurrentGroupPageInfo();
            _scriptContext.PopDataScope();
        }

        private void RenderDetailsNonPaginated(IExecutionContext context, DataHandler dataHandler, DataRenderContextNonPaginated renderContext)
        {
            int lineNo = 0;
            int recordsPerPage = RecordsPerPage;
            Section detail = _sections.Detail;

            dataHandler.MoveFirst();
            // The loop runs past EOF until lineNo reaches RecordsPerPage, padding with detail
            // sections. With RecordsPerPage at 0 or below it stops at EOF.
            while (!dataHandler.EOF() || (lineNo < recordsPerPage))
            {
                RenderSectionNonPaginated(detail);

                lineNo++;
                renderContext.ProcessedRecordCount++;
                // Padding passes push ProcessedRecordCount above RecordCount. Progress is reported
                // only up to RecordCount, so it never goes past 0.9.
                if (renderContext.ProcessedRecordCount <= renderContext.RecordCount)
                {
                    context.LongOperationThrowIfCancelled(0.1 + 0.8 * renderContext.ProcessedRecordCount / renderContext.RecordCount);
                }

                dataHandler.MoveNext();
            }
        }

        private void RefreshDocumentPage()
        {
            lock (_contentSyncObject)
            {
                var builtContent = _pageRow.Pages[0];

                // Updating the document tree.
                C1Page page;
                RenderSection currentSection;
                RenderSectionFragment currentSectionFragment;

                if (_renderContent.Pages.Count <= 0)
                {
                    page = new C1Page(RenderDocument);
                    page.Owner = this;
                    page.PageIndex = 0;
                    page.X = 0;
                    page.Y = 0;
                    page.PageNo = builtContent.PageNo;
                    page.PageCount = builtContent.PageCount;
#if WINFORMS
                    page.Margins = new C1.Win.Interop.Thickness(0, 0, 0, 0);
#else
                    page.Margins = new Windows.UI.Xaml.Thickness(0, 0, 0, 0);
#endif

                    currentSection = new RenderSection();
                    _renderContent.Document.Body.Sections.Add(currentSection);

                    currentSectionFragment = new RenderSectionFragment(currentSection);
                    page.Fragments.Add(currentSectionFragment);
                }
                else
                {
                    page = _renderContent.Pages[0];
                    currentSection = _renderContent.Document.Body.Sections[0];
                    currentSectionFragment = (RenderSectionFragment)page.Fragments[0];
                }

                // The page is at least as wide as the layout page, even when the content is
                // narrower.
                page.FullWidth = Math.Max(_nonPaginatedSize.Width, builtContent.PageWidth);

                page.FullHeight = _nonPaginatedSize.Height;
                currentSectionFragment.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);

                foreach (SectionBrick brick in builtContent.Sections)
                {
                    // A render object that already has an owner was attached before; only its
                    // fragment is added.
                    if (brick.RenderObject.Owner == null)
                    {
                        if (brick.SectionType == SectionTypeEnum.PageHeader)
                        {
                            // Use Default PageLayout, because report isn't paginated
                            currentSection.PageLayouts.Default.PageHeader = brick.RenderObject;
                        }
                        else if (brick.SectionType == SectionTypeEnum.PageFooter)
                        {
                            currentSection.PageLayouts.Default.PageFooter = brick.RenderObject;
                        }
                        else
                        {
                            currentSection.ChildObjects.Add(brick.RenderObject);
                        }
                    }
                    currentSectionFragment.ChildFragments.Add(brick.RenderFragment);
                }

                var watermarkFragment = _watermark.Render(page, "Watermark");
                if (watermarkFragment != null)
                {
                    currentSection.PageLayouts.Default.Watermark = watermarkFragment.RenderObject;
                }

                if (_renderContent.Pages.Count <= 0)
                {
                    _renderContent.Pages.Add(page);
                }

            }

            // Events are raised outside the lock.
            if (_fireDocumentSourceEvents)
            {
                PageCount = 1;
                FirePageCountChanged();
                OnPagesLoaded(0, 1);
            }
        }

        private void InternalRenderNonPaginated(IExecutionContext context)
        {
            try
            {
                _secondPassRenderers = new List<ISecondPassRenderer>();

                InitializeRendering(context);

                _nonPaginatedSize = Utils.ZeroSize;

                _pageRow = new PageRow();
                _pageRow.PageY = 0;
                _pageRow.InitLayoutNonPaginated(_layout);

                _pageDesc = new PageDesc();
                _pageDesc.PageX = 0;
                _pageDesc.PageNo = 1;
                _pageDesc.PageCount = _pageCount;
                _pageDesc.InitLayoutNonPaginated(_layout);

                _pageRow.Pages.Add(_pageDesc);

                _topPosition = _pageRow.TopPosition;
                _columnTopPosition = _topPosition;
                _maxColumnBottom = _pageRow.TopPosition;
                _leftPosition = _pageDesc.MarginLeft;
                _column = 1;

                // The page script can change the layout, so layout and start positions are
                // computed again after it.
                DoOnPage();
                _pageRow.InitLayoutNonPaginated(_layout);
                _pageDesc.InitLayoutNonPaginated(_layout);

                _topPosition = _pageRow.TopPosition;
                _maxColumnBottom = _pageRow.TopPosition;
                _leftPosition = _pageDesc.MarginLeft;

                MainDataHandlerMoveFirst();

                var pageFooterVisible = false;
                // The value records whether the report header rendered. It decides whether the
                // page header is suppressed by the HdrFtr setting.
                var pageHeaderVisible = RenderSectionNonPaginated(_sections.Header);
                context.LongOperationThrowIfCancelled(0.05);

                RenderPageHeaderFooterNonPaginated(_sections.PageHeader, _layout.PageHeader, pageHeaderVisible, pageFooterVisible);

                context.LongOperationThrowIfCancelled(0.1);

                // With no data source, the detail section is rendered once.
                if (_mainDataHandler == EmptyDataHandler.Instance)
                {
                    RenderSectionNonPaginated(_sections.Detail);
                }
                else
                {
                    DataRenderContextNonPaginated renderContext = new DataRenderContextNonPaginated();
                    renderContext.RecordCount = _mainDataHandler.Count;
                    renderContext.BaseDataHandler = _mainDataHandler;

                    if (_mainGroupNodes != null)
                    {
                        for (int i = 0; i < _mainGroupNodes.Count - 1; i++)
                        {
                            RenderGroupNonPaginated(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
                        }

                        RenderGroupNonPaginated(context, _groups, 0, _mainGroupNodes[_mainGroupNodes.Count - 1], true, renderContext);
                    }
                    else
                    {
                        RenderDetailsNonPaginated(context, _mainDataHandler, renderContext);
                    }
                }

                MainDataHandlerMoveLast();

                pageFooterVisible = RenderSectionNonPaginated(_sections.Footer);
                RenderPageHeaderFooterNonPaginated(_sections.PageFooter, _layout.PageFooter, pageHeaderVisible, pageFooterVisible);

                RefreshDocumentPage();

                OnEndPage(1);

                foreach (var renderer in _secondPassRenderers)
                {
                    renderer.Render(this);
                }

                RenderDocument.DocumentInfo = _reportInfo.ToDocumentInfo();
            }
            finally
            {
                DoOnEndReport();
                FinalizeRendering();
                _pageRow = null;
                _pageDesc = null;
                _currentGroupPageInfo = null;
                _secondPassRenderers = null;

                _errorStyle = null;
                _errorCaptionStyle = null;
                _errorTextStyle = null;
            }
        }

        /// <summary>
        /// Sums the heights of visible queued sections against the space left above
        /// EstimateBottomPosition. Worked example: 100 left with heights 40 and 70 gives 110 after
        /// the second section, so it does not fit.
        /// </summary>
        private bool IsCachedSectionsFit(List<DataRenderContext.CachedSection> cachedSections)
        {
            double currentHeight = 0;
            double maxHeight = _pageRow.EstimateBottomPosition - _topPosition;
            int i = 0;
            while (i < cachedSections.Count)
            {
                var cachedSection = cachedSections[i];
                if (!cachedSection.Visible)
                {
                    i++;
                    continue;
                }

                currentHeight += cachedSection.Height;
                if (FC.G(currentHeight, maxHeight))
                {
                    return false;
                }

                i++;
                for (; i < cachedSections.Count; i++)
                {
                    if (cachedSections[i].Visible)
                        break;
                }

                // Only the last visible section may carry print-at-page-bottom subsections, and
                // then only if its last subsection is one. Any earlier visible section with
                // print-at-page-bottom makes the block fail the fit test.
                if (i >= cachedSections.Count)
                {
                    if (cachedSection.HasSubSectionWithPrintAtPageBottom && !cachedSection.LastSubSectionPrintAtPageBottom)
                        return false;
                }
                else
                {
                    if (cachedSection.SectionPrintAtPageBottom || cachedSection.HasSubSectionWithPrintAtPageBottom)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Each queued section is replayed with its own data scope, bookmark, group page info,
        /// stack level and field states. Afterwards the queue is emptied, keep-together ends, and
        /// the current scope's bookmark is restored to its value on entry.
        /// </summary>
        private void RenderCachedSections(DataRenderContext renderContext)
        {
            int groupBookmark = _scriptContext.DataScope.DataHandler.GetBookmark();

            foreach (var cachedSection in renderContext.CachedSections)
            {
                _scriptContext.SetDataScope(cachedSection.DataScope);
                cachedSection.DataHandler.SetBookmark(cachedSection.Bookmark);
                _currentGroupPageInfo = cachedSection.GroupPageInfo;
                // Clamped because the render group stack may have fewer entries now than when the
                // section was queued.
                _renderGroupStack.Level = Math.Min(cachedSection.LevelInRenderGroupStack, _renderGroupStack.Count);
                if (cachedSection.FieldStates != null)
                {
                    foreach (var fieldStateInfo in cachedSection.FieldStates)
                    {
                        fieldStateInfo.Item1.SetState(fieldStateInfo.Item2);
                    }
                }

                RenderSection(cachedSection.Section);
            }

            renderContext.CachedSections.Clear();
            renderContext.KeepTogetherToSection = SectionTypeEnum.Undefined;
            _scriptContext.DataScope.DataHandler.SetBookmark(groupBookmark);
        }

        /// <summary>
        /// With no keep-together target active, the section renders immediately. Otherwise it is
        /// only queued, and this method always returns false, so a caller's needNewPage never comes
        /// from a cached section.
        /// </summary>
        private bool RenderSection(Section section, DataRenderContext renderContext, DataHandler dataHandler)
        {
            if (renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined)
            {
                return RenderSection(section);
            }

            // Field states are captured before sizing. The replay in RenderCachedSections can then
            // restore each field to its value at the time the section was queued.
            List<Tuple<FieldBase, object>> fieldStates = null;
            var fields = section.Fields;
            foreach (FieldBase field in fields)
            {
                var fieldState = field.GetState();
                if (fieldState != null)
                {
                    if (fieldStates == null)
                    {
                        fieldStates = new List<Tuple<FieldBase, object>>();
                    }
                    fieldStates.Add(new Tuple<FieldBase, object>(field, fieldState));
                }
            }

            section.InternalCalculateSize(false, true);
            renderContext.CachedSections.Add(new DataRenderContext.CachedSection(this, dataHandler, section, fieldStates));

            // If the queue fits, it is flushed only once the section that ends the keep-together
            // span arrives. If it does not fit, a new area is opened at the stack level of the
            // first queued section, and the whole queue renders there.
            if (IsCachedSectionsFit(renderContext.CachedSections))
            {
                if (section.Type == renderContext.KeepTogetherToSection)
                {
                    RenderCachedSections(renderContext);
                }
            }
            else
            {
                // The group stack level is switched for the page break and then restored. Repeated
                // headers on the new area follow the level where the kept block began, not the
                // current nesting.
                var renderGroupStackLevel = _renderGroupStack.Level;
                _renderGroupStack.Level = renderContext.CachedSections[0].LevelInRenderGroupStack;
                VNewPageArea(true);
                _renderGroupStack.Level = renderGroupStackLevel;
                RenderCachedSections(renderContext);
            }

            return false;
        }

        /// <summary>
        /// Empty starts true. Only a visible footer with Repeat gets height reserved. In a
        /// multi-column layout using column layout, it is reserved only when the column layout is
        /// Down.
        /// </summary>
        private RenderGroupInfo BuildRenderGroupInfo(Group group, DataScope dataScope)
        {
            RenderGroupInfo result = new RenderGroupInfo
            {
                Group = group,
                DataScope = dataScope,
                Empty = true
            };

            Section groupFooter = group.SectionFooter;
            if (groupFooter.Visible == false || groupFooter.Repeat == false)
            {
                return result;
            }

            if (_pageRow.Columns > 1 && groupFooter.UseColumnLayout && Layout.ColumnLayout != ColumnLayoutEnum.Down)
                return result;

            // The footer is measured at the group's last record under a temporary data scope. Its
            // real height is then known before any of the group renders.
            using (var dataScopeHolder = new DataScopeHolder(_scriptContext, dataScope))
            {
                dataScope.DataHandler.MoveLast();
                groupFooter.InternalCalculateSize(false, true);
                result.GroupFooterRenderHeight = groupFooter.RenderHeight;
            }

            if (_pageRow.Columns > 1 && groupFooter.UseColumnLayout)
            {
                result.RepeatType = GroupFooterRepeatType.RepeatForColumn;
                // Worked example: EstimateBottomPosition 700 and footer 30 leave 670 for the
                // group's content. RenderGroup adds the 30 back just before the real footer
                // renders.
                _pageRow.EstimateBottomPosition = _pageRow.EstimateBottomPosition - result.GroupFooterRenderHeight;
            }
            else
            {
                result.RepeatType = GroupFooterRepeatType.RepeatForPage;
                _pageRow.EstimatePageBottomPosition = _pageRow.EstimatePageBottomPosition - result.GroupFooterRenderHeight;
                _pageRow.EstimateBottomPosition = _pageRow.EstimateBottomPosition - result.GroupFooterRenderHeight;
            }

            return result;
        }

        private bool RenderGroup(IExecutionContext context, GroupCollection groups, int groupIndex, GroupNode groupNode, bool lastGroup, DataRenderContext renderContext)
        {
            Group group = groups[groupIndex];
            group.ResetState();

            // A keep-together target is set only when no break is pending.
            if (_pendingBreak == BreakType.None)
            {
                switch (group.KeepTogether)
                {
                    case KeepTogetherEnum.KeepWholeGroup:
                        if (!_maxHeightAvailable)
                        {
                            // An outer group's footer stays the target. Only an empty target, or
                            // one that reaches just the first detail, is widened to this group's
                            // footer.
                            if (renderContext.KeepTogetherToSection == SectionTypeEnum.Detail ||
                                renderContext.KeepTogetherToSection == SectionTypeEnum.Undefined)
                            {
                                renderContext.KeepTogetherToSection = group.SectionFooter.Type;
                            }
                        }
                        break;
                    case KeepTogetherEnum.KeepFirstDetail:
                        if (!_maxHeightAvailable)
                        {
                            renderContext.KeepTogetherToSection = SectionTypeEnum.Detail;
                        }
                        break;
                }
            }

            renderContext.BaseDataHandler.SetBookmark(groupNode.List.GetFirstRecord());
            GroupDataScope dataScope = new GroupDataScope(group, group.Name, groupNode, renderContext.BaseDataHandler);
            _scriptContext.PushDataScope(dataScope);

            PushCurrentGroupPageInfo(new GroupPageInfo
            {
                Group = group
            });

            group.SectionFooter.PrecalculateFields();

            var outlineInfo = OutlineInfo.Build(group.OutlineLabel, group.Name, group.OutlineParent);
            if (outlineInfo != null)
            {
                _outlinesBuilder.PushOutline(outlineInfo, null);
            }

            RenderGroupInfo renderInfo = BuildRenderGroupInfo(group, dataScope);
            _renderGroupStack.Add(renderInfo);

            // The flag is captured before the header renders. It is put back only if the header
            // signals a new page and repeats.
            bool localMaxHeightAvailable = _maxHeightAvailable;
            bool needNewPage = RenderSection(group.SectionHeader, renderContext, renderContext.BaseDataHandler);
            if (needNewPage && group.SectionHeader.Repeat)
            {
                if (localMaxHeightAvailable)
                {
                    _maxHeightAvailable = true;
                }
            }

            // Nested groups and details render one level deeper. The level is lowered again after
            // this group's footer.
            _renderGroupStack.Level++;

            if (groupIndex < groups.Count - 1)
            {
                needNewPage = false;
                GroupNodeList childNodes = (GroupNodeList)groupNode.List;
                for (int i = 0; i < childNodes.Count - 1; i++)
                {
                    needNewPage |= RenderGroup(context, groups, groupIndex + 1, childNodes[i], false, renderContext);
                }
                needNewPage |= RenderGroup(context, groups, groupIndex + 1, childNodes[childNodes.Count - 1], lastGroup, renderContext);
            }
            else
            {
                needNewPage = RenderDetails(context, dataScope.DataHandler, renderContext);
            }

            // Same reset rule as in the non-paginated path. For groupIndex 0 the threshold is 6,
            // and each nesting level adds 2.
            int indexInFooterState = groupIndex * 2 + 6;
            foreach (FieldBase field in _fields)
            {
                if ((int)field.Section >= indexInFooterState || field.Section == SectionTypeEnum.Detail)
                {
                    field.ResetSumOverGroupFields();
                }
            }

            // Returns the height reserved in BuildRenderGroupInfo, so the footer can use the space
            // held for it.
            switch (renderInfo.RepeatType)
            {
                case GroupFooterRepeatType.RepeatForPage:
                    _pageRow.EstimateBottomPosition += renderInfo.GroupFooterRenderHeight;
                    _pageRow.EstimatePageBottomPosition += renderInfo.GroupFooterRenderHeight;
                    break;
                case GroupFooterRepeatType.RepeatForColumn:
                    _pageRow.EstimateBottomPosition += renderInfo.GroupFooterRenderHeight;
                    break;
            }
            dataScope.DataHandler.MoveLast();
            RenderSection(group.SectionFooter, renderContext, renderContext.BaseDataHandler);
            _renderGroupStack.RemoveAt(_renderGroupStack.Count - 1);
            _renderGroupStack.Level--;

            if (outlineInfo != null)
            {
                _outlinesBuilder.PopOutline();
            }

            PopCurrentGroupPageInfo();
            _scriptContext.PopDataScope();

            // Only a top-level group that is not the last one starts a new page area after itself.
            // This happens when it or a descendant padded its details to RecordsPerPage.
            if (needNewPage && !lastGroup && groupIndex <= 0)
            {
                VNewPageArea(true);
            }

            return needNewPage;
        }

        private bool RenderDetails(IExecutionContext context, DataHandler dataHandler, DataRenderContext renderContext)
        {
            int lineNo = 0;
            int recordsPerPage = RecordsPerPage;
            Section detail = _sections.Detail;

            dataHandler.MoveFirst();
            while (!dataHandler.EOF())
            {
                // The bookmark holder keeps the detail record position while the new page area is
                // opened.
                if (recordsPerPage > 0 && lineNo == recordsPerPage)
                {
                    using (var bookmarkHolder = new BookmarkHolder(dataHandler))
                    {
                        VNewPageArea(true);
                        lineNo = 0;
                    }
                }

                RenderSection(detail, renderContext, dataHandler);

                lineNo++;
                renderContext.ProcessedRecordCount++;
                // Progress runs from 0.1 to 0.9 over the records. Worked example: 50 of 100
                // processed gives 0.1 + 0.4 = 0.5.
                context.LongOperationThrowIfCancelled(0.1 + 0.8 * renderContext.ProcessedRecordCount / renderContext.RecordCount);

                dataHandler.MoveNext();
            }

            // After the last record, the remaining slots up to RecordsPerPage are filled with more
            // detail sections. True tells the caller a page break follows. With no records, a
            // whole page of slots is filled. When the count ends exactly on RecordsPerPage,
            // nothing is added and false is returned.
            if (recordsPerPage > 0)
            {
                if (lineNo < recordsPerPage)
                {
                    for (int i = lineNo; i < recordsPerPage; i++)
                    {
                        RenderSection(detail, renderContext, dataHandler);
                    }

                    return true;
                }
            }

            return false;
        }

        private void SkipLabelOffset()
        {
            if (LabelOffset <= 0)
                return;

            if (Layout.ColumnLayout != ColumnLayoutEnum.Labels)
                return;

            if (Layout.Columns <= 1)
                return;

            // Worked example: LabelOffset 7 with 3 columns skips 2 full rows (2 × detail height)
            // and starts in column 7 % 3 + 1 = 2, one label width to the right.
            int recordsInOneRowHeight = LabelOffset / Layout.Columns;

            _column = LabelOffset % Layout.Columns + 1;
            _topPosition += Sections.Detail.Height * recordsInOneRowHeight;
            _leftPosition += Layout.Width * (_column - 1);
            // The flag stays set only when no whole row was skipped.
            _maxHeightAvailable = recordsInOneRowHeight > 0 ? false : true;
            _columnLayout = ColumnLayout.Across;
        }

        private void InternalRender(IExecutionContext context)
        {
            try
            {
                _secondPassRenderers = new List<ISecondPassRenderer>();

                InitializeRendering(context);

                _vBreaks = new Breaks();
                _hBreaks = new Breaks();
                _renderGroupStack = new RenderGroupStack();
                _renderingReportHeader = true;

                // The report footer is sized at the last record before any page exists. The
                // handler then returns to the first record for the report header.
                MainDataHandlerMoveLast();
                _sections.Footer.InternalCalculateSize(false, true);

                MainDataHandlerMoveFirst();
                VNewPageArea(false);
                _columnLayout = ColumnLayout.None;

                bool pageHeaderVisible;
                var pageHeaderHeight = 0.0;

                pageHeaderVisible = RenderSection(_sections.Header);
                // A break requested by the report header is honoured before the page header. A
                // column break opens a new column, any other break a new page.
                if (_pendingBreak != BreakType.None)
                {
                    VNewPageArea(_pendingBreak == BreakType.Column);
                    _pendingBreak = BreakType.None;
                }
                _renderingReportHeader = false;

                var heightAdjustmentForReportHeader = true;

                // The page header is drawn on every page of the first row unless the report header
                // rendered and the setting excludes it.
                if (!pageHeaderVisible || _layout.PageHeader == HdrFtrEnum.AllPages || _layout.PageHeader == HdrFtrEnum.NotWithReportFtr)
                {
                    var pageHeader = _sections.PageHeader;
                    for (int i = 0; i < _pageRow.Pages.Count; i++)
                    {
                        _pageDesc = _pageRow.Pages[i];
                        pageHeader.InternalCalculateSize(false, true);

                        if (!pageHeader.Visible)
                            continue;
                        double pageHeaderRenderHeight = pageHeader.RenderHeight;
                        // If the first page has no room for the header, no page header space is
                        // added and positions stay unchanged.
                        if (i == 0 && FC.L(_pageRow.EstimateBottomPosition - _topPosition, pageHeaderRenderHeight))
                        {
                            heightAdjustmentForReportHeader = false;
                            break;
                        }

                        if (BehaviorOptions.AllowHorizontalSplitting)
                        {
                            RenderPageHeaderFooterSection(pageHeader,
                                _pageDesc.MarginLeft,
                                _topPosition,
                                _pageDesc.PageWidth - _pageDesc.MarginRight,
                                _topPosition + pageHeaderRenderHeight);
                        }
                        else
                        {
                            RenderPageHeaderFooterSection(pageHeader,
                                _pageDesc.MarginLeft,
                                _topPosition,
                                _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns,
                                _topPosition + pageHeaderRenderHeight);
                        }

                        // The tallest header across the row's pages sets the offset for all of
                        // them.
                        pageHeaderHeight = Math.Max(pageHeaderHeight, pageHeaderRenderHeight);
                    }

                    if (heightAdjustmentForReportHeader)
                    {
                        _topPosition += pageHeaderHeight;
                        _columnTopPosition = _topPosition;
                        _maxColumnBottom = _topPosition;
                        _pageRow.TopPosition += pageHeaderHeight;
                    }
                }

                context.LongOperationThrowIfCancelled(0.1);

                _pageDesc = _pageRow.Pages[0];
                _maxHeightAvailable = heightAdjustmentForReportHeader;

                if (_mainDataHandler == EmptyDataHandler.Instance)
                {
                    RenderSection(_sections.Detail);
                }
                else
                {
                    DataRenderContext renderContext = new DataRenderContext();
                    renderContext.RecordCount = _mainDataHandler.Count;
                    renderContext.BaseDataHandler = _mainDataHandler;

                    if (_mainGroupNodes != null)
                    {
                        for (int i = 0; i < _mainGroupNodes.Count - 1; i++)
                        {
                            RenderGroup(context, _groups, 0, _mainGroupNodes[i], false, renderContext);
                        }

                        RenderGroup(context, _groups, 0, _mainGroupNodes[_mainGroupNodes.Count - 1], true, renderContext);
                    }
                    else
                    {
                        SkipLabelOffset();
                        RenderDetails(context, _mainDataHandler, renderContext);
                    }
                }

                MainDataHandlerMoveLast();

                // A repeating report footer is not rendered here.
                if (_sections.Footer.Repeat == false)
                {
                    _renderingReportFooter = true;
                    RenderSection(_sections.Footer);
                    _renderingReportFooter = false;
                }

                RenderPageFooters(_topPosition);

                PushPageRow(_pageRow);

                OnEndPage(_pageRow.Pages[_pageRow.Pages.Count - 1].PageNo);

                foreach (var renderer in _secondPassRenderers)
                {
                    renderer.Render(this);
                }

                RenderDocument.DocumentInfo = _reportInfo.ToDocumentInfo();
            }
            catch (MaxPagesException)
            {
                // to print report header and footer even that the report can't be normally finished
                foreach (var renderer in _secondPassRenderers)
                {
                    renderer.Render(this);
                }
            }
            finally
            {
                DoOnEndReport();
                FinalizeRendering();
                // Break and last-page state are cleared so the next render starts fresh; -1 marks
                // no bookmark.
                _pendingBreak = BreakType.None;
                _lastPageDataScope = null;
                _lastPageGlobalBookmark = -1;
                _pageRow = null;
                _pageDesc = null;
                _vBreaks = null;
                _hBreaks = null;
                _renderGroupStack = null;
                _secondPassRenderers = null;
                _currentGroupPageInfo = null;

                _errorStyle = null;
                _errorCaptionStyle = null;
                _errorTextStyle = null;
            }
        }

        #endregion Document and BeldaTorSource implementation
    }
}
