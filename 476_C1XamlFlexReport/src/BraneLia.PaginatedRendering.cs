using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexReport.Rendering;
using FC = C1.Win.FlexReport.Rendering.FC;
// text is measured through GDI+ on Windows Forms
using C1DXTextMeasurementContext = C1.Win.BeldaTor.Util.C1GdiTextMeasurementContext;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using C1.Xaml.FlexReport.Rendering;
using FC = C1.Xaml.FlexReport.Rendering.FC;
#endif

#if WINFORMS
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
#else
using Windows.Foundation;
#endif

using Math = System.Math;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    partial class BraneLia : IRepeatedFooter
    {
        #region Rendering

        private void RenderPageFooters(double repeatedFootersTopPosition)
        {
            double pageBottomPosition = _pageRow.PageHeight - _pageRow.MarginBottom;

            // render sections in the pending page:
            // page footer
            if (_pageRow.RenderPageFooter)
            {
                // Footers are evaluated against the data scope and record of the last section
                // placed on this page, not the current one.
                using (DataScopeHolder holder = new DataScopeHolder(_scriptContext, _lastPageDataScope))
                {
                    _mainDataHandler.SetBookmark(_lastPageGlobalBookmark);
                    _pageDesc = _pageRow.Pages[0];

                    Section pageFooter = _sections.PageFooter;
                    pageFooter.InternalCalculateSize(false, true);
                    if (pageFooter.Visible)
                    {
                        // With horizontal splitting the footer spans the page's printable width.
                        // Otherwise it spans only the columns. Example: margin 50, three 200-wide
                        // columns: right edge 650.
                        if (BehaviorOptions.AllowHorizontalSplitting)
                            RenderPageHeaderFooterSection(pageFooter, _pageDesc.MarginLeft, pageBottomPosition - _sections.PageFooter.RenderHeight, _pageDesc.PageWidth - _pageDesc.MarginRight, pageBottomPosition);
                        else
                            RenderPageHeaderFooterSection(pageFooter, _pageDesc.MarginLeft, pageBottomPosition - _sections.PageFooter.RenderHeight, _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, pageBottomPosition);
                        // Repeated footers must end above the page footer.
                        pageBottomPosition -= pageFooter.RenderHeight;
                    }
                }
            }

            // render the repeated footers
            if ((_pageRow.RenderReportFooter || _renderGroupStack.Any(rgi => rgi.RepeatType == GroupFooterRepeatType.RepeatForPage)))
            {
                List<IRepeatedFooter> repeatedFooters = new List<IRepeatedFooter>();
                // Deepest group first, with the report footer appended last, so inner footers are
                // stacked before outer ones. Groups still marked Empty had nothing placed and get
                // no repeated footer.
                for (int i = _renderGroupStack.Level - 1; i >= 0; i--)
                {
                    RenderGroupInfo info = _renderGroupStack[i];
                    if (!info.Empty && info.RepeatType == GroupFooterRepeatType.RepeatForPage)
                        repeatedFooters.Add(info);
                }

                if (_pageRow.RenderReportFooter)
                    repeatedFooters.Add(this);

                RenderRepeatedPageFooters(repeatedFooters, repeatedFootersTopPosition, pageBottomPosition);
            }

            if (_pageRow.RenderPageFooter)
            {
                // render horizontal page footers
                if (_pageRow.Pages.Count > 1)
                { // page footer
                    using (DataScopeHolder holder = new DataScopeHolder(_scriptContext, _lastPageDataScope))
                    {
                        _mainDataHandler.SetBookmark(_lastPageGlobalBookmark);
                        // Page 0 of the row was handled above. These are its horizontal
                        // continuation pages.
                        for (int i = 1; i < _pageRow.Pages.Count; i++)
                        {
                            _pageDesc = _pageRow.Pages[i];
                            _sections.PageFooter.InternalCalculateSize(false, true);
                            if (_sections.PageFooter.Visible)
                            {
                                RenderPageHeaderFooterSection(_sections.PageFooter, _pageDesc.MarginLeft, (_pageRow.PageHeight - _pageRow.MarginBottom) - _sections.PageFooter.RenderHeight, _pageDesc.PageWidth - _pageDesc.MarginRight, _pageRow.PageHeight - _pageRow.MarginBottom);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repeats headers outermost group first. Each header is evaluated at its group's first
        /// record.
        /// </summary>
        private void RenderRepeatedGroupHeaders(bool pageStarted)
        {
            for (int index = 0; index < _renderGroupStack.Level; index++)
            {
                RenderGroupInfo info = _renderGroupStack[index];
                Section groupHeader = info.Group.SectionHeader;
                if (groupHeader.Repeat)
                {
                    using (DataScopeHolder holder = new DataScopeHolder(_scriptContext, info.DataScope))
                    {
                        info.DataScope.DataHandler.MoveFirst();
                        groupHeader.InternalCalculateSize(false, true);
                        if (groupHeader.Visible)
                        {
                            // Column-layout headers are not repeated at the top of a new page in
                            // Across layout. A new column (pageStarted false) and other layouts do
                            // repeat them.
                            if (!groupHeader.UseColumnLayout || _pageRow.Columns <= 1 || !pageStarted ||
                                _columnLayout == ColumnLayout.Down)
                            {
                                DoOnPrintSection(groupHeader);
                                double height = groupHeader.RenderHeight;
                                SectionBrick sectionBrick = groupHeader.BuildBrick();
                                groupHeader.RefreshBrick(sectionBrick);

                                if (_pageRow.Columns > 1 && groupHeader.UseColumnLayout)
                                {
                                    RenderSectionBrick(sectionBrick, _pageDesc, _leftPosition, _topPosition,
                                        _leftPosition + _pageRow.ColumnWidth, _topPosition + height);
                                    _topPosition += height;
                                }
                                else
                                {
                                    RenderSectionLeftToRight(sectionBrick, _topPosition, _topPosition + height);
                                    // A full-width header lowers the column start as well, so
                                    // later columns begin under it.
                                    _pageRow.TopPosition += height;
                                    _topPosition += height;
                                    _columnTopPosition = _topPosition;
                                }
                                SectionBrickProcessingFinished(sectionBrick);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the next column in Down layout when asked and possible; otherwise ends the row
        /// and starts a new page.
        /// </summary>
        private void VNewPageArea(bool startNewColumn)
        {
            int pageY;
            int pageNo;
            if (_pageRow != null)
            {
                double bottom;
                if (_pageRow.Columns > 1 && _columnLayout == ColumnLayout.Down)
                {
                    RenderRepeatedColumnFooters();
                    // A new column is used only while columns remain; otherwise a new page row
                    // starts.
                    if (startNewColumn && _column < _pageRow.Columns)
                    {
                        _column++;
                        _leftPosition += _pageRow.ColumnWidth;
                        _topPosition = _columnTopPosition;
                        RenderRepeatedGroupHeaders(false);
                        // The column estimate is recomputed from the page estimate minus the
                        // footer height of a group whose footer repeats per column.
                        for (int i = 0; i < _renderGroupStack.Count; i++)
                        {
                            RenderGroupInfo info = _renderGroupStack[i];
                            if (info.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                                _pageRow.EstimateBottomPosition = _pageRow.EstimatePageBottomPosition -
                                    info.GroupFooterRenderHeight;
                        }
                        // A fresh column has its full height free. The split logic reads this flag
                        // to stop requesting new areas for content that can never fit.
                        _maxHeightAvailable = true;
                        return;
                    }
                    // In Down layout, repeated footers start below the tallest column.
                    bottom = _maxColumnBottom;
                }
                else
                {
                    bottom = _topPosition;
                }
                RenderPageFooters(bottom);
                PushPageRow(_pageRow);
                OnEndPage(_pageRow.Pages[_pageRow.Pages.Count - 1].PageNo);

                // Checked after the finished row is pushed, so the page that reaches MaxPages is
                // kept before rendering stops.
                if (MaxPages > 0 && _renderContent.Pages.Count >= MaxPages)
                    throw new MaxPagesException();

                // The next row continues numbering after the last horizontal page of this row.
                // Example: a row with pages 4, 5 and 6 is followed by page 7 on row PageY + 1.
                pageY = _pageRow.PageY + 1;
                pageNo = _pageRow.Pages[_pageRow.Pages.Count - 1].PageNo + 1;
                _pageCount++;
            }
            else
            {
                // First call: row 0, page 1.
                pageY = 0;
                pageNo = 1;
                _pageCount = 1;
            }

            _pageRow = new PageRow();
            _pageRow.PageY = pageY;

            // Layout is applied again after DoOnPage, since the OnPage handler may change it. All
            // positions are then recomputed from the new layout.
            _pageRow.InitLayout(_layout);

            _pageDesc = new PageDesc();
            _pageDesc.PageX = 0;
            _pageDesc.PageNo = pageNo;
            _pageDesc.PageCount = _pageCount;
            _pageDesc.InitLayout(_layout);
            _pageRow.Pages.Add(_pageDesc);

            _topPosition = _pageRow.TopPosition;
            _columnTopPosition = _topPosition;
            _maxColumnBottom = _pageRow.TopPosition;
            _leftPosition = _pageDesc.MarginLeft;
            _column = 1;

            DoOnPage();

            _pageRow.InitLayout(_layout);
            _pageDesc.InitLayout(_layout);

            _topPosition = _pageRow.TopPosition;
            _maxColumnBottom = _pageRow.TopPosition;
            _leftPosition = _pageDesc.MarginLeft;
            // No page header while the report header renders. While the report footer renders, a
            // header appears only for AllPages or NotWithReportHdr.
            if (!_renderingReportHeader)
            {
                if (!_renderingReportFooter || _layout.PageHeader == HdrFtrEnum.AllPages ||
                    _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
                {
                    _sections.PageHeader.InternalCalculateSize(false, true);
                    if (_sections.PageHeader.Visible)
                    {
                        double height = _sections.PageHeader.RenderHeight;
                        if (BehaviorOptions.AllowHorizontalSplitting)
                            RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, height);
                        else
                            RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft, _pageRow.MarginTop, _pageDesc.MarginLeft + _pageRow.ColumnWidth * _pageRow.Columns, height);
                        _topPosition += height;
                        _columnTopPosition = _topPosition;
                        _pageRow.TopPosition += height;
                    }
                }
            }

            RenderRepeatedGroupHeaders(true);

            Section pageFooter = _sections.PageFooter;
            Section reportFooter = _sections.Footer;

            // The page footer is sized in the report scope, because this page's data is not known
            // yet. Its height is reserved now and it is rendered later.
            DataScope savedScope = _scriptContext.SetDataScope(_reportDataScope);
            pageFooter.InternalCalculateSize(false, true);
            _scriptContext.SetDataScope(savedScope);
            if (pageFooter.Visible)
            {
                if (!_renderingReportHeader || _layout.PageFooter == HdrFtrEnum.AllPages ||
                    _layout.PageFooter == HdrFtrEnum.NotWithReportFtr)
                {
                    if (!_renderingReportFooter || _layout.PageFooter == HdrFtrEnum.AllPages ||
                        _layout.PageFooter == HdrFtrEnum.NotWithReportHdr)
                    {
                        _pageRow.RenderPageFooter = true;
                        _pageRow.EstimatePageBottomPosition -= pageFooter.RenderHeight;
                        _pageRow.EstimateBottomPosition -= pageFooter.RenderHeight;
                    }
                }
            }
            if (reportFooter != null)
            {
                if (reportFooter.Visible && reportFooter.Repeat)
                {
                    _pageRow.RenderReportFooter = true;
                    _pageRow.EstimatePageBottomPosition -= reportFooter.RenderHeight;
                    _pageRow.EstimateBottomPosition -= reportFooter.RenderHeight;
                }
            }

            // RepeatForPage footers reserve space in both the page and the column estimate.
            // RepeatForColumn footers reserve it only in the column estimate.
            foreach (RenderGroupInfo info in _renderGroupStack)
            {
                GroupFooterRepeatType groupFooterRepeat = info.RepeatType;
                if (groupFooterRepeat == GroupFooterRepeatType.RepeatForPage)
                {
                    _pageRow.EstimateBottomPosition -= info.GroupFooterRenderHeight;
                    _pageRow.EstimatePageBottomPosition -= info.GroupFooterRenderHeight;
                }
                else if (groupFooterRepeat == GroupFooterRepeatType.RepeatForColumn)
                {
                    _pageRow.EstimateBottomPosition -= info.GroupFooterRenderHeight;
                }
            }

            _maxHeightAvailable = true;
        }

        /// <summary>
        /// Moves to the next horizontal page of the current row, reusing it if it exists.
        /// </summary>
        void HNewPage()
        {
            if (_pageDesc.PageX < _pageRow.Pages.Count - 1)
            {
                _pageDesc = _pageRow.Pages[_pageDesc.PageX + 1];
            }
            else
            {
                // No horizontal page exists at this index yet, so one is created with the next
                // page number.
                _pageCount++;

                int pageX = _pageDesc.PageX + 1;
                _pageDesc = new PageDesc();
                _pageDesc.InitLayout(_layout);
                _pageDesc.PageX = pageX;
                _pageDesc.PageNo = _pageRow.Pages[_pageRow.Pages.Count - 1].PageNo + 1;
                _pageDesc.PageCount = _pageCount;
                _pageRow.Pages.Add(_pageDesc);

                DoOnPage();
                _pageDesc.InitLayout(_layout);

                if (!_renderingReportHeader)
                {
                    if (!_renderingReportFooter || _layout.PageHeader == HdrFtrEnum.AllPages ||
                        _layout.PageHeader == HdrFtrEnum.NotWithReportHdr)
                    {
                        _sections.PageHeader.InternalCalculateSize(false, true);
                        if (_sections.PageHeader.Visible)
                        {
                            double height = _sections.PageHeader.RenderHeight;
                            // The header is drawn on the new horizontal page, but the row's top
                            // position is not moved, because vertical position is shared across
                            // the row.
                            RenderPageHeaderFooterSection(_sections.PageHeader, _pageDesc.MarginLeft,
                                _pageRow.MarginTop, _pageDesc.PageWidth - _pageDesc.MarginRight, height);
                        }
                    }
                }
            }
        }

        private SectionBrick BuildSectionBrick(Section section)
        {
            section.InternalCalculateSize(true, true);
            // Invisible sections produce no brick; RenderSection then returns false.
            if (!section.Visible)
                return null;
            return section.BuildBrick();
        }

        private double GetActualHeightForNonSplitSection(SectionBrick sectionBrick)
        {
            // Height that must fit without splitting: up to and including the first
            // bottom-anchored subsection, or the whole brick if it is itself anchored. Example:
            // subsections 20, 30 (anchored), 40 give 50.
            if (sectionBrick.PrintAtPageBottom)
                return sectionBrick.Height;

            double result = 0;
            for (int i = 0; i < sectionBrick.SubSections.Count; i++)
            {
                result += sectionBrick.SubSections[i].Height;
                if (sectionBrick.SubSections[i].PrintAtPageBottom)
                    break;
            }
            return result;
        }

        /// <summary>
        /// Stacks subsections in [from, to) relative to the brick, advancing top by each height.
        /// </summary>
        private void AlignSubSectionBricks(SectionBrick sectionBrick, int from, int to, ref double top)
        {
            double width = sectionBrick.ClientWidth;
            for (int i = from; i < to; i++)
            {
                SubSectionBrick subSectionBrick = sectionBrick.SubSections[i];
                subSectionBrick.Bounds = new Rect(0, top, width, subSectionBrick.Height);
                top += subSectionBrick.Height;
            }
        }

        private void RenderSectionBrick(SectionBrick sectionBrick, PageDesc pageDesc, double left, double top, double right, double bottom)
        {
            if (sectionBrick.PrintAtPageBottom)
            {
                // A bottom-anchored brick sits flush with the bottom limit, clipped to the space.
                // Example: top 100, bottom 700, height 150 gives y 550 to 700.
                double height = Math.Min(bottom - top, sectionBrick.Height);
                sectionBrick.Bounds = new Rect(left, bottom - height, right - left, height);
                double subTop = 0;
                AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref subTop);
            }
            else
            {
                double notBottomed = 0;
                int i = 0;
                for (i = 0; i < sectionBrick.SubSections.Count; i++)
                {
                    if (sectionBrick.SubSections[i].PrintAtPageBottom)
                        break;
                    notBottomed += sectionBrick.SubSections[i].Height;
                }

                // no sub sections are bottom
                if (i >= sectionBrick.SubSections.Count)
                {
                    sectionBrick.Bounds = new Rect(left, top, right - left, sectionBrick.Height);
                    double subTop = 0;
                    AlignSubSectionBricks(sectionBrick, 0, sectionBrick.SubSections.Count, ref subTop);
                }
                // there are bottomed sub sections
                else
                {
                    sectionBrick.Bounds = new Rect(left, top, right - left, bottom - top);
                    double subTop = 0;
                    AlignSubSectionBricks(sectionBrick, 0, i, ref subTop);

                    double maxSubTop = sectionBrick.ClientHeight;
                    // When the brick has bottom-anchored subsections it is stretched down to the
                    // bottom limit. Subsections before the first anchored one stack from the top.
                    // The anchored one is then pushed down so its bottom meets ClientHeight, if it
                    // fits below them. Example: ClientHeight 500, two 60-high subsections above,
                    // an 80-high anchored one: subTop goes from 120 to 420.
                    if (FC.L(sectionBrick.SubSections[i].Height, maxSubTop - subTop))
                        subTop = maxSubTop - sectionBrick.SubSections[i].Height;
                    AlignSubSectionBricks(sectionBrick, i, sectionBrick.SubSections.Count, ref subTop);
                }
            }
            pageDesc.Sections.Add(sectionBrick);
            UpdateCurrentGroupPageInfo(sectionBrick);
            // Any section other than a page header or footer marks every open group as non-empty.
            // RenderPageFooters only repeats footers of non-empty groups.
            if (sectionBrick.SectionType != SectionTypeEnum.PageFooter && sectionBrick.SectionType != SectionTypeEnum.PageHeader)
            {
                foreach (RenderGroupInfo groupEmptyInfo in _renderGroupStack)
                    groupEmptyInfo.Empty = false;
            }
        }

        private void RenderSectionBrickColumnAcross(SectionBrick sectionBrick)
        {
            // A new page is only requested when the area is not already full-height, otherwise the
            // section would never be placed.
            if (FC.G(GetActualHeightForNonSplitSection(sectionBrick), _pageRow.EstimateBottomPosition - _topPosition) && !_maxHeightAvailable)
            {
                VNewPageArea(false);
            }

            DoOnPrintSection(sectionBrick.Section);
            sectionBrick.Section.RefreshBrick(sectionBrick);
            // Remembered so the page footer later uses this section's data.
            _lastPageDataScope = CurrentDataScope;
            _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();

            RenderSectionBrick(sectionBrick, _pageRow.Pages[0], _leftPosition, _topPosition,
                _leftPosition + _pageRow.ColumnWidth, _pageRow.EstimateBottomPosition);
            _maxColumnBottom = Math.Max(_maxColumnBottom, sectionBrick.Bottom);

            // After the last column, wrap to a new row below the tallest column. Space is now
            // used, so the area is no longer full-height.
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

        private void RenderSectionBrickTopToBottomSub(SectionBrick sectionBrick, double top, double bottom)
        {
            if (_columnLayout == ColumnLayout.Across)
            {
                RenderSectionLeftToRight(sectionBrick, top, bottom);
            }
            else
            {
                RenderSectionBrick(sectionBrick, _pageRow.Pages[0],
                    _leftPosition, top, _leftPosition + _pageRow.ColumnWidth, bottom);
            }

            // Once anything is placed, this area is no longer full-height.
            if (FC.G(sectionBrick.Bottom, _topPosition))
                _maxHeightAvailable = false;

            _topPosition = sectionBrick.Bottom;
            _maxColumnBottom = Math.Max(_maxColumnBottom, _topPosition);
            // In Across layout new columns start below full-width content.
            if (_columnLayout == ColumnLayout.Across)
                _columnTopPosition = _topPosition;
        }

        private void RenderSectionBrickTopToBottom(SectionBrick sectionBrick)
        {
            SplitPositionBase splitPosition;
            SplitContext splitContext = new SplitContext(this);
            bool firstSubSectionBrick = true;

            for (; ; )
            {
                double available = _pageRow.EstimateBottomPosition - _topPosition;

                if (_vBreaks.Count > 0 && (FC.LEQ(_vBreaks[0].Position, available)))
                {
                    int i = 0;
                    splitPosition = null;
                    // Try each explicit break that lies within reach, in order, until one yields a
                    // split. The slack passed is the room left after the break position.
                    for (; i < _vBreaks.Count && (FC.LEQ(_vBreaks[i].Position, available)); i++)
                    {
                        splitPosition = sectionBrick.VFindSplitPosition(new RequestedSplitPosition(_vBreaks[i], available - _vBreaks[i].Position), splitContext);
                        if (splitPosition != null)
                            break;
                    }
                    if (splitPosition != null)
                    {
                        if (firstSubSectionBrick)
                        {
                            DoOnPrintSection(sectionBrick.Section);
                            sectionBrick.Section.RefreshBrick(sectionBrick);
                            firstSubSectionBrick = false;
                            _lastPageDataScope = CurrentDataScope;
                            _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                        }
                        // The split-off top part is rendered here. sectionBrick continues the loop
                        // with what is left.
                        SectionBrick splitSectionBrick = (SectionBrick)sectionBrick.VSplit(splitPosition);
                        RenderSectionBrickTopToBottomSub(splitSectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
                        VNewPageArea(_vBreaks[i].BreakType == BreakType.Column);

                        _vBreaks.Clear();
                        // Breaks are rebuilt against the height that is left, so their positions
                        // are measured from the new top.
                        sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, sectionBrick.Height);
                        _vBreaks.RemoveMinAndMax(sectionBrick.Height);
                        continue;
                    }
                    else
                    {
                        // i is at least 1 here, because _vBreaks[0] passed the check above. The
                        // last reachable break sits exactly at the available height but gave no
                        // split. A full-height area takes the rest as is; otherwise start a new
                        // column or page.
                        if (FC.EQ(_vBreaks[i - 1].Position, available))
                        {
                            if (_maxHeightAvailable)
                            {
                                if (firstSubSectionBrick)
                                {
                                    DoOnPrintSection(sectionBrick.Section);
                                    sectionBrick.Section.RefreshBrick(sectionBrick);
                                    firstSubSectionBrick = false;
                                    _lastPageDataScope = CurrentDataScope;
                                    _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                                }
                                RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
                                return;
                            }
                            VNewPageArea(true);
                            continue;
                        }
                    }
                }

                if (sectionBrick.VIsFit(available))
                {
                    if (firstSubSectionBrick)
                    {
                        DoOnPrintSection(sectionBrick.Section);
                        sectionBrick.Section.RefreshBrick(sectionBrick);
                        firstSubSectionBrick = false;
                        _lastPageDataScope = CurrentDataScope;
                        _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                    }
                    RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
                    return;
                }
                splitPosition = sectionBrick.VFindSplitPosition(new RequestedSplitPosition(available, 0), splitContext);
                if (splitPosition != null)
                {
                    if (firstSubSectionBrick)
                    {
                        DoOnPrintSection(sectionBrick.Section);
                        sectionBrick.Section.RefreshBrick(sectionBrick);
                        firstSubSectionBrick = false;
                        _lastPageDataScope = CurrentDataScope;
                        _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
                    }
                    SectionBrick splitSectionBrick = (SectionBrick)sectionBrick.VSplit(splitPosition);
                    RenderSectionBrickTopToBottomSub(splitSectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
                    VNewPageArea(true);

                    _vBreaks.Clear();
                    sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, sectionBrick.Height);
                    _vBreaks.RemoveMinAndMax(sectionBrick.Height);
                    continue;
                }

                // Keep-together blocked the split. In a fresh full-height area it cannot do
                // better, so it is dropped and the split retried. Otherwise a new area is tried
                // first.
                if (splitContext.HasKeepTogether())
                {
                    if (_maxHeightAvailable)
                        splitContext.DisableKeepTogether();
                    else
                        VNewPageArea(true);
                    continue;
                }

                // The section neither fits nor splits, even in a full-height area. Leave the loop
                // and place it unsplit rather than asking for new pages forever.
                if (_maxHeightAvailable)
                    break;

                VNewPageArea(true);
            }

            // DoOnPrintSection and RefreshBrick run once per section, just before its first piece
            // is placed, whichever path places it.
            if (firstSubSectionBrick)
            {
                DoOnPrintSection(sectionBrick.Section);
                sectionBrick.Section.RefreshBrick(sectionBrick);
                firstSubSectionBrick = false;
                _lastPageDataScope = CurrentDataScope;
                _lastPageGlobalBookmark = _mainDataHandler.GetBookmark();
            }
            RenderSectionBrickTopToBottomSub(sectionBrick, _topPosition, _pageRow.EstimateBottomPosition);
        }

        private bool RenderSectionBrick(SectionBrick sectionBrick)
        {
            _outlinesBuilder.AddBrickOutlines(sectionBrick);

            if (_pageRow.Columns > 1)
            {
                // Switching between Across and Down restarts at the first column, below the
                // tallest column so far.
                if (_columnLayout != sectionBrick.ColumnLayout)
                {
                    _topPosition = _maxColumnBottom;
                    _leftPosition = _pageRow.Pages[0].MarginLeft;
                    _columnLayout = sectionBrick.ColumnLayout;
                    _column = 1;
                }
            }

            Break beforeBreak = null;
            Break afterBreak = null;
            // A break left pending by the previous section's trailing break is honoured only if it
            // would not produce an empty area. A column break needs space already used. A page
            // break needs space used or a column past the first.
            if (_pendingBreak == BreakType.Column && !_maxHeightAvailable ||
                _pendingBreak == BreakType.Page && (!_maxHeightAvailable || _column > 1))
            {
                VNewPageArea(_pendingBreak == BreakType.Column);
            }

            _vBreaks.Clear();
            // A break at position 0 marked Before is taken before placement. A break at the very
            // end, not marked Before, is kept as _pendingBreak and applied when the next section
            // arrives.
            sectionBrick.VBuildBreaks(this, _vBreaks, sectionBrick.Height, 0, 0, sectionBrick.Height);
            if (_vBreaks.Count > 0)
            {
                if (FC.EQ(_vBreaks[0].Position, 0) && _vBreaks[0].Before)
                {
                    beforeBreak = _vBreaks[0];
                    _vBreaks.RemoveAt(0);
                }
                if (_vBreaks.Count > 0 &&
                    FC.EQ(_vBreaks[_vBreaks.Count - 1].Position, sectionBrick.Height) &&
                    !_vBreaks[_vBreaks.Count - 1].Before)
                {
                    afterBreak = _vBreaks[_vBreaks.Count - 1];
                    _vBreaks.RemoveAt(_vBreaks.Count - 1);
                }
            }
            if (beforeBreak != null)
            {
                if (beforeBreak.BreakType == BreakType.Column && !_maxHeightAvailable ||
                    beforeBreak.BreakType == BreakType.Page && (!_maxHeightAvailable || _column > 1))
                {
                    VNewPageArea(beforeBreak.BreakType == BreakType.Column);
                }
            }

            // Across layout applies only when the report layout has more than one column;
            // otherwise sections flow top to bottom.
            if (_columnLayout == ColumnLayout.Across && _layout.Columns > 1)
            {
                RenderSectionBrickColumnAcross(sectionBrick);
            }
            else
            {
                RenderSectionBrickTopToBottom(sectionBrick);
            }

            if (afterBreak != null)
            {
                _pendingBreak = afterBreak.BreakType;
            }
            else
            {
                _pendingBreak = BreakType.None;
            }

            SectionBrickProcessingFinished(sectionBrick);
            return true;
        }

        private bool RenderSection(Section section)
        {
            SectionBrick sectionBrick = BuildSectionBrick(section);
            if (sectionBrick == null)
                return false;
            return RenderSectionBrick(sectionBrick);
        }

        #endregion

        #region Data

        void MainDataHandlerMoveFirst()
        {
            // With grouping, the first record follows group order, not the source's own order.
            if (_mainGroupNodes != null && _mainGroupNodes.Count > 0)
                _mainDataHandler.SetBookmark(_mainGroupNodes.GetFirstRecord());
            else
                _mainDataHandler.MoveFirst();
        }

        void MainDataHandlerMoveLast()
        {
            if (_mainGroupNodes != null && _mainGroupNodes.Count > 0)
                _mainDataHandler.SetBookmark(_mainGroupNodes.GetLastRecord());
            else
                _mainDataHandler.MoveLast();
        }

        void OpenMainDataSource(string externalFilterExpression)
        {
            if (string.IsNullOrEmpty(_dataSourceName))
            {
                _mainDataSource = null;
                _mainDataHandler = EmptyDataHandler.Instance;
                _mainGroupNodes = null;

                _reportDataScope = new ReportDataScope(this);
                _scriptContext.SetDataScope(_reportDataScope);
                DoOnOpen();
            }
            else
            {
                _mainDataSource = _dataSources.FindByName(_dataSourceName);
                if (_mainDataSource == null)
                {
                    DoOnError(new DataAccessException(
                        string.Format(Strings.DataSourceNotFound, _dataSourceName)), true);
                    _mainDataHandler = EmptyDataHandler.Instance;
                    _mainGroupNodes = null;

                    _reportDataScope = new ReportDataScope(this);
                    _scriptContext.SetDataScope(_reportDataScope);
                    DoOnOpen();
                }
                else
                {
                    // Grouping errors are caught here too and reported as the source failing to
                    // open. This path does not call DoOnOpen.
                    try
                    {
                        if (_mainDataSource != null)
                            _mainDataSource.Open(externalFilterExpression);
                        _mainDataHandler = _mainDataSource.DataHandler;

                        _reportDataScope = new ReportDataScope(this);
                        _scriptContext.SetDataScope(_reportDataScope);
                        DoOnOpen();
                        if (_groups.Count > 0)
                        {
                            try
                            {
                                _mainGroupNodes = _mainDataHandler.Group(_groups.GetGroupDefList(), _scriptContext);
                            }
                            catch (DataAccessException)
                            {
                                // DataAccessException passes through unchanged; other grouping
                                // errors are wrapped with the grouping message.
                                throw;
                            }
                            catch (Exception e)
                            {
                                throw new Exception(string.Format(Strings.DataSourceGroupingError, e.Message), e);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        DoOnError(new DataAccessException(
                            string.Format(Strings.DataSourceCanNotOpen, _dataSourceName, e.Message), e), true);
                        _mainDataHandler = EmptyDataHandler.Instance;
                        _mainGroupNodes = null;

                        _reportDataScope = new ReportDataScope(this);
                        _scriptContext.SetDataScope(_reportDataScope);
                    }
                }
            }

            // The cursor is moved to the first record before footer fields are precalculated.
            MainDataHandlerMoveFirst();
            _sections.Footer.PrecalculateFields();
            if (_mainDataHandler.Empty)
                DoOnNoData();
        }

        void CloseMainDataSource()
        {
            if (_mainDataSource != null)
            {
                _mainDataSource.Close();
                _mainDataSource = null;
            }
            // After closing, OpenMainDataSource must run before the handler is used again.
            _mainDataHandler = null;
            _mainGroupNodes = null;
        }
        #endregion

        #region GroupPageInfo
        private void PushCurrentGroupPageInfo(GroupPageInfo groupPageInfo)
        {
            // Group page infos form a stack linked through Parent.
            groupPageInfo.Parent = _currentGroupPageInfo;
            _currentGroupPageInfo = groupPageInfo;
        }

        private void PopCurrentGroupPageInfo()
        {
            GroupPageInfo temp = _currentGroupPageInfo.Parent;
            // The popped entry is detached from the stack.
            _currentGroupPageInfo.Parent = null;
            _currentGroupPageInfo = temp;
        }
        #endregion

        #region Cached data

        void ResetCachedData()
        {
            foreach (var dataSource in _dataSources)
                dataSource.ResetCachedData();
            foreach (var field in _fields)
            {
                // Field and SubreportField may each carry a subreport whose cache is reset too.
                Field tempField = field as Field;
                if (tempField != null && tempField.Subreport != null)
                    tempField.Subreport.ResetCachedData();
                else
                {
                    SubreportField subreportField = field as SubreportField;
                    if (subreportField != null && subreportField.Subreport != null)
                        subreportField.Subreport.ResetCachedData();
                }
            }
        }

        #endregion

#if WINFORMS
        void InitializeRendering(C1.Win.BeldaTor.IExecutionContext context)
#else
        void InitializeRendering(Document.IExecutionContext context)
#endif
        {
            // The content is cleared under the same lock readers of it use.
            lock (_contentSyncObject)
            {
                _renderContent.Clear();
            }
            _cancel = false;
            _measureContext = new C1DXTextMeasurementContext();
            _autoBookmarkId = 0;
            ResetCachedData();

            _scriptEngine.Reset();
            _scriptContext.Reset();
            _outlinesBuilder = new ReportOutlinesBuilder() { Owner = this };
            DoOnStartReport();
            List<ParameterValidationError> errors = new List<ParameterValidationError>();
            // Parameters are validated after OnStartReport; any error stops rendering before data
            // is opened.
            InternalValidateParameters(errors, context);
            if (errors != null && errors.Count > 0)
                throw new Exception(Strings.InvalidReportParameters);
            SortFields();

            _watermark.BeforeRender();
            _overlay.BeforeRender();
            foreach (var section in _sections)
                section.BeforeRender();
            foreach (var group in _groups)
                group.BeforeRender();
            foreach (var dataSource in _dataSources)
                dataSource.BeforeRender();
            foreach (ReportParameter parameter in Parameters)
                parameter.BeforeRender();

            // Global scripts are parsed only after the data source and report scope are set up.
            OpenMainDataSource(null);

            ScriptContext.ParseGlobalScripts();

            context.LongOperationThrowIfCancelled(0.01);
        }
    }
}
