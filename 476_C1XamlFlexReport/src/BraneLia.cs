#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.IO;
    using System.Net;
    using System.Text.RegularExpressions;
#if WINFORMS
    using C1.Win.Interop;
    using Point = C1.Win.Interop.Point;
    using Size = C1.Win.Interop.Size;
    using Rect = C1.Win.Interop.Rect;
    using C1.Win.BeldaTor;
    using C1.Win.BeldaTor.Serialization;
    using C1.Win.BeldaTor.Util;
    using C1.Win.FlexReport.Rendering;
    using FC = C1.Win.FlexReport.Rendering.FC;
    // on Windows Forms a report's base folder is a path
    using StorageFolder = System.String;
    // text is measured through GDI+ on Windows Forms
    using C1DXTextMeasurementContext = C1.Win.BeldaTor.Util.C1GdiTextMeasurementContext;
    using C1.Win.FlexReport.ScriptEngine;
    using Style = C1.Win.BeldaTor.Style;
#else
    using Windows.Foundation;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Imaging;
    using Windows.Storage;
    using C1.Xaml.Document;
    using C1.Xaml.Document.Serialization;
    using C1.Xaml.Document.Util;
    using C1.Xaml.FlexReport.Rendering;
    using FC = C1.Xaml.FlexReport.Rendering.FC;
    using C1.Xaml.FlexReport.ScriptEngine;
    using Style = C1.Xaml.Document.Style;
#endif

    /// <summary>
    /// Describes a report.
    /// </summary>
    public partial class BraneLia : BeldaTorSource, IC1Serializable, IRepeatedFooter
    {
        #region ** static section

        internal const UnitTypeEnum MeasurementUnits = UnitTypeEnum.Twip;

        /// <summary>
        /// Specifies the format version of FlexReport XML file.
        /// </summary>
        private const string c_ReportXmlVersion = "1.0";

        private const string c_FormatVersionElementName = "FormatVersion";

        /// <summary>
        /// Specifies the name of the Error event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnError = "Report.OnError";

        /// <summary>
        /// Specifies the name of the NoData event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnNoData = "Report.OnNoData";

        /// <summary>
        /// Specifies the name of the Open event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnOpen = "Report.OnOpen";

        /// <summary>
        /// Specifies the name of the NewPage event.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameReportOnPage = "Report.OnPage";

        /// <summary>
        /// Specifies the name of the GlobalScripts script.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameGlobalScripts = "Report.GlobalScripts";

        /// <summary>
        /// Specifies the name of the Close script.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameOnClose = "Report.OnClose";

        /// <summary>
        /// Specifies the name of the User script.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const string c_ScriptNameUserScript = "User script";

        private static DocumentSourceFeatures s_Features = new DocumentSourceFeatures();

        private const bool c_DefDefaultRightToLeft = false;

        #endregion

        /// <summary>
        /// RightToLeft is written only when it was set explicitly; null means the default applies.
        /// </summary>
        private bool ShouldSerializeRightToLeft()
        {
            return _rightToLeft.HasValue;
        }

        private void ResetRightToLeft()
        {
            _rightToLeft = null;
        }

        private bool ShouldSerializeReportInfo()
        {
            return _reportInfo.ShouldSerialize();
        }

        private void ResetReportInfo()
        {
            _reportInfo.Clear();
        }

        private bool ShouldSerializeLayout()
        {
            return _layout.ShouldSerialize();
        }

        private void ResetLayout()
        {
            _layout.Reset();
        }

        private bool ShouldSerializeBehaviorOptions()
        {
            return _behaviorOptions.ShouldSerialize();
        }

        private void ResetBehaviorOptions()
        {
            _behaviorOptions.Reset();
        }

        private bool ShouldSerializeWatermark()
        {
            return _watermark.ShouldSerialize();
        }

        private void ResetWatermark()
        {
            _watermark.Reset();
        }

        private bool ShouldSerializeOverlay()
        {
            return _overlay.ShouldSerialize();
        }

        private void ResetOverlay()
        {
            _overlay.Reset();
        }

        private bool ShouldSerializeFont()
        {
            return _font.ShouldSerialize();
        }

        private void ResetFont()
        {
            _font.Reset();
        }

        #region ** fields

        private ReportFields _fields;
        private SectionCollection _sections;
        private GroupCollection _groups;
        private DataSourceCollection _dataSources;
        private FontHolder _font;
        private Layout _layout;
        private BehaviorOptions _behaviorOptions;
        private ReportInfo _reportInfo;
        private string _reportName;

        internal const bool UseGdiCompatibleTextLayout = false;

        private const int c_DefMaxPages = 0;
        private const GrowShrinkModeEnum c_DefGrowShrinkMode = GrowShrinkModeEnum.TalleRen;
        private const bool c_DefIgnoreScriptErrors = true;
        private const bool c_DefExposeScriptObjects = false;
        private const bool c_DefDoEvents = true;
        private const int c_DefRecordsPerPage = 0;
        private const int c_DefLabelOffset = 0;

        internal int _maxPages = 0;
        internal string _onOpen,
            _onClose,
            _onNoData,
            _onPage,
            _onError,
            _globalScripts;
        private object _tag;
        private int _labelOffset = 0;
        private GrowShrinkModeEnum _growShrinkMode;
        private int _recordsPerPage = 0;
        private NetworkCredential _credential = null;
        private string _dataSourceName;
        private CultureInfo _culture;
        private Watermark _watermark;
        private Watermark _overlay;

        #endregion

        private static bool s_DefaultRightToLeft = false;
        private static StorageFolder s_DefaultBasePath;
        private bool _doEvents = true;
        private bool _exposeScriptObjects = false;
        private bool _ignoreScriptErrors = true;
        private bool? _rightToLeft;
        private int _updateCounter;
        private bool _isGlobalScriptDirty = true;

        private ScriptEngine.ScriptEngine _scriptEngine;
        private ReportScriptContext _scriptContext;

        private string _fileName;
        private StorageFolder _basePath;
        private C1DXTextMeasurementContext _measureContext;

        private bool _cancel;
        private bool _fireDocumentSourceEvents;

        //---------------------------------------------
        // fields and data needed for paginated report

        private const string c_DefDataSourceName = "Main";

        private static string[] s_DefaultSections = new string[]
        {
            "Detail",
            "Header", "Footer",
            "PageHeader", "PageFooter"
        };

        private DataHandler _mainDataHandler;
        private GroupNodeList _mainGroupNodes;
        private DataSource _mainDataSource;
        private DataScope _reportDataScope;
        private GroupPageInfo _currentGroupPageInfo;

        ITalleRenOwner _owner;

        // needed to synchronize access to content from the GUI thread and background renderer thread
        object _contentSyncObject;

        // paginated content: document and rendering are created only during export and printing, not for display
        Content _paginatedContent;

        // not paginated content (single page, no html divs): used for all operations, display ...
        Content _nonPaginatedContent;

        // refers to active content (selected by caller of start rendering operation)
        Content _activeContent;

        // refers to temporary content used for rendering
        Content _renderContent;

        PageRow _pageRow;

        PageDesc _pageDesc;

        int _column;

        int _pageCount;

        ColumnLayout _columnLayout;
        double _columnTopPosition;
        double _topPosition;
        double _maxColumnBottom;
        double _leftPosition;
        bool _maxHeightAvailable;

        BreakType _pendingBreak;
        bool _renderingReportHeader;
        bool _renderingReportFooter;
        RenderGroupStack _renderGroupStack;
        Breaks _vBreaks;
        Breaks _hBreaks;

        DataScope _lastPageDataScope;

        int _lastPageGlobalBookmark;

        List<ISecondPassRenderer> _secondPassRenderers;

        ReportOutlinesBuilder _outlinesBuilder;

        Size _nonPaginatedSize;

        int _autoBookmarkId;

        // styles for displaying errors
        Style _errorStyle;
        Style _errorCaptionStyle;
        Style _errorTextStyle;

        private const string c_AutoBookmarkPrefix = "@FLXR@";

        static bool? _isEnterpriseLicense;

        #region ** constructor

        /// <summary>
        /// Creates a new <see cref="BraneLia"/> object.
        /// </summary>
        public BraneLia()
        {
        }

        #endregion

        #region ** Serialization

        #region Ctor and props

        static C1FormatVersion s_FormatVersion = new C1FormatVersion(c_ReportXmlVersion, "1.0.0.0");

        static PropsTable<BraneLia> s_PropsTable = new PropsTable<BraneLia>();

        internal virtual IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }

        #endregion

        #region Write

        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="writer">The writer to serialize the object to.</param>
        protected virtual void Write(C1WriterBase writer)
        {
        }

        #endregion

        #region Read

        /// <summary>
        /// An unknown field type is read into a TextField whose text names that type, so reading
        /// the report can go on.
        /// </summary>
        private object ReadUnknownField(C1ReaderBase reader, string typeName)
        {
            // create dummy field
            TextField dummy = new TextField();
            dummy.Text = string.Format(Strings.UnsupportedFieldType, typeName);

            // read field properties:
            // there is no way for reader to know about type of field to read,
            // default props table would not work here because our dummy is TextField not Chart
            //
            var propsTable = new FieldBase.PropsTable<TextField>();
            propsTable.Deserialize(reader, dummy);

            return dummy;
        }

        /// <summary>
        /// Reads a property of the object.
        /// </summary>
        /// <param name="reader">The reader to read the property from.</param>
        protected virtual void ReadProp(C1ReaderBase reader)
        {
        }
        #endregion

        #endregion

        #region ** render object methods
        private void InitErrorStyles()
        {
            // Styles are created once per report instance. Culture and right-to-left are copied
            // from the values at that moment, so later changes do not reach the error styles.
            if (_errorStyle != null) return;

            _errorStyle = new Style() { Owner = RenderDocument.Style.Children };
            _errorStyle.FontName = "Arial";
            _errorStyle.FontSize = 10;
            _errorStyle.Culture = ActualCulture;
            _errorStyle.RightToLeft = ActualRightToLeft;
            _errorStyle.ForeColor = C1Colors.Black;
            _errorStyle.Borders = new Border(15, C1Colors.Red, DashStyle.Dash);

            _errorCaptionStyle = new Style() { Owner = _errorStyle.Children };
            _errorCaptionStyle.FontSize = 12;
            // The caption and text styles inherit from _errorStyle and override only font size or
            // color.
            _errorCaptionStyle.Parents = _errorStyle;

            _errorTextStyle = new Style() { Owner = _errorStyle.Children };
            _errorTextStyle.ForeColor = C1Colors.Red;
            _errorTextStyle.Parents = _errorStyle;
        }
        private void ReportInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnReportDefinitionChanged();
        }

        private void FontPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnReportDefinitionChanged();
        }
        #endregion

        #region ** xml helpers

        private static XmlDocumentWrapperBase CreateXmlDocumentWrapper(Stream ms)
        {
            return XDocumentWrapper.FromStream(ms);
        }

        private static XmlDocumentWrapperBase CreateXmlDocumentWrapper(string s)
        {
            return XDocumentWrapper.FromString(s);
        }

        private static XmlDocumentWrapperBase CreateXmlDocumentWrapperFromFile(string fileName)
        {
            return XDocumentWrapper.FromFile(fileName);
        }

        #endregion

        #region  ** observable document object support

#if WINFORMS
        internal C1.Win.BeldaTor.DictionaryImage GetDictionaryImage(string prefix)
#else
        internal C1.Xaml.Document.DictionaryImage GetDictionaryImage(string prefix)
#endif
        {
            // The unique name stops the new image from colliding with existing entries in the
            // document dictionary.
            var res = new DictionaryImage(RenderDocument.Dictionary.GetUniqueName(prefix));
            RenderDocument.Dictionary.Add(res);
            return res;
        }
        #endregion

        #region ** rendering

        /// <summary>
        /// Gives each fragment of a brick that was split across pages a background offset and a
        /// content offset, so the pieces draw as windows onto one unsplit area. It runs on the
        /// brick's split matrix (CommonInfo.Rows), clears that matrix, and then recurses into the
        /// children. A brick with no matrix is left unchanged.
        /// </summary>
        private void UpdateOffsets(BrickBase brick)
        {
            var bci = brick.CommonInfo;
            if (bci == null)
                return;

            var ro = brick.RenderObject;
            var b = ro.Style.GetBorder();
            // Each edge takes off half of that side's border width, not the full width.
            var borderOffsets = new Thickness(b.Left.ActualWidth / 2, b.Top.ActualWidth / 2, b.Right.ActualWidth / 2, b.Bottom.ActualWidth / 2);
            var p = ro.Style.Padding;
            var splitHeights = new double[bci.Rows.Count];
            var splitHeightsWithContent = new double[bci.Rows.Count];
            var ts = Utils.ZeroSize;
            var ts2 = Utils.ZeroSize;

            for (int i = 0; i < bci.Rows.Count; i++)
            {
                var row = bci.Rows[i];
                double maxHeight = 0;
                double width = 0;
                foreach (var b2 in row)
                {
                    var rf = b2.RenderFragment;
                    maxHeight = Math.Max(maxHeight, rf.Bounds.Height);
                    width += rf.Bounds.Width;
                }

                double splitHeight = maxHeight;
                double splitHeightWithContent = maxHeight;

                // With BordersSplitMode.None, only the first row gives up room for the top
                // border. In any other mode, every piece draws its own border, so every row loses
                // it.
                if (i == 0 || ro.BordersSplitVertMode != BordersSplitMode.None)
                {
                    splitHeight -= borderOffsets.Top;
                    splitHeightWithContent -= borderOffsets.Top + p.Top;
                }

                if (i == brick.CommonInfo.Rows.Count - 1 || ro.BordersSplitVertMode != BordersSplitMode.None)
                {
                    splitHeight -= borderOffsets.Bottom;
                    splitHeightWithContent -= borderOffsets.Top + p.Bottom; // use borderOffsets.top as it's vert. offset
                }

                var sw = width - borderOffsets.Left - borderOffsets.Right;
                var sw2 = width - borderOffsets.Left - borderOffsets.Right - p.Left - p.Right;

                if (ro.BordersSplitHorzMode != BordersSplitMode.None)
                {
                    // When borders repeat on each piece, every extra piece in the row loses
                    // another left and right border half. Take three pieces 100 wide with 2-wide
                    // borders: 300-1-1 = 298, then minus 2*(1+1) = 294.
                    sw -= (row.Count - 1) * (borderOffsets.Left + borderOffsets.Right);
                    sw2 -= (row.Count - 1) * (borderOffsets.Left + borderOffsets.Right + p.Left + p.Right);
                }

                // The unsplit area is as wide as its widest row and as tall as all rows stacked,
                // measured once without padding (ts) and once with padding (ts2).
                ts.Width = Math.Max(ts.Width, sw);
                ts2.Width = Math.Max(ts2.Width, sw2);

                splitHeights[i] = splitHeight;
                splitHeightsWithContent[i] = splitHeightWithContent;

                ts.Height += splitHeight;
                ts2.Height += splitHeightWithContent;
            }

            double curY = 0;
            double curYWithContent = 0;

            for (int i = 0; i < bci.Rows.Count; i++)
            {
                var row = bci.Rows[i];
                var offs = new Thickness();
                // curY is minus the summed heights of the rows above, so the fragment's background
                // is shifted up by them. Rows of 50 and 30 give a total of 80: row 0 gets Top 0,
                // Bottom 30, and row 1 gets Top -50, Bottom -50+80-30 = 0.
                offs.Top = curY;
                offs.Bottom = curY + ts.Height - splitHeights[i];

                var offsWithContent = new Thickness();
                // The content offset stays zero in a direction unless the brick asks for it
                // through VUseContentOffset or HUseContentOffset.
                if (brick.VUseContentOffset)
                {
                    offsWithContent.Top = curYWithContent;
                    offsWithContent.Bottom = curYWithContent + ts2.Height - splitHeightsWithContent[i];
                }

                curY -= splitHeights[i];
                curYWithContent -= splitHeightsWithContent[i];

                double curX = 0;
                double curXWithContent = 0;

                for (int j = 0; j < row.Count; j++)
                {
                    var b2 = row[j];
                    var rf = b2.RenderFragment;

                    var width = rf.Bounds.Width;
                    var widthWithContent = rf.Bounds.Width;

                    if (j == 0 || ro.BordersSplitHorzMode != BordersSplitMode.None)
                    {
                        width -= borderOffsets.Left;
                        widthWithContent -= borderOffsets.Left + p.Left;
                    }

                    if (j == row.Count - 1 || ro.BordersSplitHorzMode != BordersSplitMode.None)
                    {
                        width -= borderOffsets.Right;
                        widthWithContent -= borderOffsets.Right + p.Right;
                    }

                    offs.Left = curX;
                    offs.Right = ts.Width + curX - width;


                    if (brick.HUseContentOffset)
                    {
                        offsWithContent.Left = curXWithContent;
                        offsWithContent.Right = ts2.Width + curXWithContent - widthWithContent;
                    }

                    curX -= width;
                    curXWithContent -= widthWithContent;

                    rf.BackgroundOffset = offs;
                    rf.ContentOffset = offsWithContent;
                }
            }

            // Cleanup matrix
            foreach (var row in bci.Rows)
            {
                foreach (var bSplit in row)
                {
                    bSplit.CommonInfo = null;
                    if (bSplit.HasChildren)
                    {
                        foreach (var bChild in bSplit.Children)
                        {
                            UpdateOffsets(bChild);
                        }
                    }
                }
            }
        }

        void SectionBrickProcessingFinished(SectionBrick brick)
        {
            UpdateOffsets(brick);
        }

        private void PushPageRow(PageRow pageRow)
        {
            int prevPageIndex;

            // Page creation runs under the content lock because the GUI thread and the background
            // renderer both read this content.
            lock (_contentSyncObject)
            {
                RenderSection rsec;
                // Every page shares one RenderSection, which is created on the first push and
                // reused after that.
                if (_renderContent.Document.Body.Sections.Count > 0)
                {
                    rsec = _renderContent.Document.Body.Sections[0];
                }
                else
                {
                    rsec = new RenderSection();
                    _renderContent.Document.Body.Sections.Add(rsec);
                }

                // The index is taken inside the lock before any page is added, so OnPagesLoaded
                // receives the index of the first new page.
                prevPageIndex = _renderContent.Pages.Count;

                foreach (var desc in pageRow.Pages)
                {
                    var page = new C1Page(RenderDocument);

                    page.Owner = this;
                    page.PageIndex = _renderContent.Pages.Count;
                    page.X = desc.PageX;
                    page.Y = pageRow.PageY;
                    page.PageNo = desc.PageNo;
                    page.PageCount = desc.PageCount;
                    page.FullWidth = desc.PageWidth;
                    page.FullHeight = pageRow.PageHeight;
                    page.Margins = new Thickness(desc.MarginLeft, pageRow.MarginTop,
                        desc.MarginRight, pageRow.MarginBottom);

                    var mainSectionRF = new RenderSectionFragment(rsec);
                    mainSectionRF.Bounds = new Rect(0, 0, page.FullWidth, page.FullHeight);
                    page.Fragments.Add(mainSectionRF);

                    // The watermark fragment is added before the section fragments and the overlay
                    // after them. This fixes their order within mainSectionRF.
                    var rf = _watermark.Render(page, "Watermark");
                    if (rf != null)
                    {
                        rsec.ChildObjects.Add(rf.RenderObject);
                        mainSectionRF.ChildFragments.Add(rf);
                    }

                    foreach (var sb in desc.Sections)
                    {
                        if (sb.RenderObject.Owner == null)
                        {
                            // HyperLink
                            rsec.ChildObjects.Add(sb.RenderObject);
                        }
                        mainSectionRF.ChildFragments.Add(sb.RenderFragment);
                    }

                    rf = _overlay.Render(page, "Overlay");
                    if (rf != null)
                    {
                        rsec.ChildObjects.Add(rf.RenderObject);
                        mainSectionRF.ChildFragments.Add(rf);
                    }

                    _renderContent.Pages.Add(page);
                }
            }

            // Page count changes and load notifications are raised outside the lock, and only when
            // document source events are enabled.
            if (_fireDocumentSourceEvents)
            {
                PageCount += pageRow.Pages.Count;

                FirePageCountChanged();

                OnPagesLoaded(prevPageIndex, pageRow.Pages.Count);
            }
        }

        private void RenderPageHeaderFooterSection(Section section, double left, double top, double right, double bottom)
        {
            // Page headers and footers are evaluated against the report-level data scope. The
            // caller's scope is put back afterward.
            var dataScope = _scriptContext.SetDataScope(_reportDataScope);
            DoOnPrintSection(section);
            SectionBrick brick = section.BuildBrick();
            section.RefreshBrick(brick);
            RenderSectionBrick(brick, _pageDesc, left, top, right, bottom);
            SectionBrickProcessingFinished(brick);
            _scriptContext.SetDataScope(dataScope);
        }

        private void RenderRepeatedColumnFooters()
        {
            bool haveSectionAtBottom = false;
            double bottom = _pageRow.EstimatePageBottomPosition;

            int i = _renderGroupStack.Level - 1;

            // This walks from the innermost group outward and stacks footers upward from the
            // estimated page bottom. The first RepeatForColumn footer without PrintAtPageBottom
            // ends the walk. Levels that repeat in other ways are skipped without ending it.
            for (; i >= 0; i--)
            {
                RenderGroupInfo info = _renderGroupStack[i];
                if (info.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section s = info.Group.SectionFooter;
                    if (!s.PrintAtPageBottom)
                    {
                        break;
                    }
                    haveSectionAtBottom = true;

                    var ds = _scriptContext.SetDataScope(info.DataScope);

                    // footer not visible in this position was already calculated as taking up enough space for a potential
                    // repeated visible footer, but it needs finalization now, before rendering to make "format each instance" event work right
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                    {
                        // This finalizes the footer size before it is rendered so that each
                        // repeated instance gets its format event.
                        s.InternalCalculateSize(false, true);
                    }

                    if (s.Visible)
                    {
                        DoOnPrintSection(s);
                        var brick = s.BuildBrick();
                        s.RefreshBrick(brick);
                        var h = s.RenderHeight;
                        RenderSectionBrick(brick, _pageDesc, _leftPosition, bottom - h, _leftPosition + _pageRow.ColumnWidth, bottom);
                        bottom -= h;
                        SectionBrickProcessingFinished(brick);
                    }

                    _scriptContext.SetDataScope(ds);
                }
            }

            // Levels 0..i are the outer footers that are not pinned to the bottom, including level
            // i where the first loop stopped. They are stacked downward from _topPosition and stop
            // once they reach the space the bottom footers took. When every level was pinned, i is
            // -1 and this loop does nothing.
            for (int j = 0; j <= i && FC.L(_topPosition, bottom); j++)
            {
                RenderGroupInfo info = _renderGroupStack[j];
                if (info.RepeatType == GroupFooterRepeatType.RepeatForColumn)
                {
                    Section s = info.Group.SectionFooter;
                    var ds = _scriptContext.SetDataScope(info.DataScope);

                    // footer not visible in this position was already calculated as taking up enough space for a potential
                    // repeated visible footer, but it needs finalization now, before rendering to make "format each instance" event work right
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                    {
                        s.InternalCalculateSize(false, true);
                    }

                    if (s.Visible)
                    {
                        DoOnPrintSection(s);
                        var brick = s.BuildBrick();
                        s.RefreshBrick(brick);
                        RenderSectionBrick(brick, _pageDesc, _leftPosition, _topPosition, _leftPosition + _pageRow.ColumnWidth,
                            _topPosition + s.RenderHeight);
                        _topPosition = brick.Bottom;
                        SectionBrickProcessingFinished(brick);
                    }

                    _scriptContext.SetDataScope(ds);
                }
            }

            // If any footer was pinned to the bottom, the column counts as filled up to the
            // estimated page bottom, whatever _topPosition reached.
            if (haveSectionAtBottom)
            {
                _maxColumnBottom = Math.Max(_maxColumnBottom, _pageRow.EstimatePageBottomPosition);
            }
            else
            {
                _maxColumnBottom = Math.Max(_maxColumnBottom, _topPosition);
            }
        }

        /// <summary>
        /// Rebuilds _hBreaks from the section brick across its whole width, dropping a break at
        /// position 0 or at the brick's width.
        /// </summary>
        private void RebuildHBreaks(SectionBrick sectionBrick)
        {
            _hBreaks.Clear();
            sectionBrick.HBuildBreaks(this, _hBreaks, sectionBrick.Width, 0, 0, sectionBrick.Width);
            _hBreaks.RemoveMinAndMax(sectionBrick.Width);
        }

        private void RenderSectionLeftToRight(SectionBrick sectionBrick, double top,
            double bottom)
        {
            // Without horizontal splitting, the brick gets the full width of all columns in the
            // page row, even if that is wider than the page.
            if (!BehaviorOptions.AllowHorizontalSplitting)
            {
                RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top,
                    _pageRow.ColumnWidth * _pageRow.Columns + _pageDesc.MarginLeft,
                    bottom);
                return;
            }

            RebuildHBreaks(sectionBrick);
            SplitPositionBase pos;
            SplitContext context = new SplitContext(this);

            for (; ; )
            {
                // This is recomputed on every pass because HNewPage moves to another page
                // description.
                double maxWidth = _pageDesc.PageWidth - _pageDesc.MarginLeft - _pageDesc.MarginRight;

                // Breaks that fit within the printable width are tried in order, and the first one
                // that gives a split position is used.
                if (_hBreaks.Count > 0 && (FC.LEQ(_hBreaks[0].Position, maxWidth)))
                {
                    int i = 0;
                    pos = null;
                    for (; i < _hBreaks.Count && FC.LEQ(_hBreaks[i].Position, maxWidth); i++)
                    {
                        pos = sectionBrick.HFindSplitPosition(new RequestedSplitPosition(_hBreaks[i],
                            maxWidth - _hBreaks[i].Position), context);
                        if (pos != null)
                        {
                            break;
                        }
                    }
                    if (pos != null)
                    {
                        SectionBrick brick = (SectionBrick)sectionBrick.HSplit(pos);
                        RenderSectionBrick(brick, _pageDesc, _pageDesc.MarginLeft,
                            top, _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                        HNewPage();
                        RebuildHBreaks(sectionBrick);
                        continue;
                    }
                    // The loop ran out of breaks with no split, so i-1 is the last break within
                    // the page width; i is at least 1 because break 0 fit. If that break falls
                    // exactly on the width, the whole brick is placed between top and bottom and
                    // the loop ends.
                    if (FC.EQ(_hBreaks[i - 1].Position, maxWidth))
                    {
                        // we cannot split at this position
                        RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top,
                            _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                        break;
                    }
                }

                if (sectionBrick.HIsFit(maxWidth))
                {
                    // the section takes all available width, we can use it as is
                    RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top,
                        _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                    break;
                }

                // We still need to split horizontally
                pos = sectionBrick.HFindSplitPosition(new RequestedSplitPosition(maxWidth, 0),
                    context);
                if (pos != null)
                {
                    // perform split at desired position
                    SectionBrick brick = (SectionBrick)sectionBrick.HSplit(pos);
                    RenderSectionBrick(brick, _pageDesc, _pageDesc.MarginLeft, top,
                        _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                    HNewPage();
                    RebuildHBreaks(sectionBrick);
                }
                else
                {
                    // we can't split
                    if (context.HasKeepTogether())
                    {
                        context.DisableKeepTogether();
                    }
                    else
                    {
                        // render the remainder of the section
                        RenderSectionBrick(sectionBrick, _pageDesc, _pageDesc.MarginLeft, top,
                            _pageDesc.PageWidth - _pageDesc.MarginRight, bottom);
                        break;
                    }
                }
            }
            // The next section starts again from the row's first page, however many pages this
            // section spread across.
            _pageDesc = _pageRow.Pages[0];
        }

        private void RenderRepeatedPageFooters(List<IRepeatedFooter> repeatedFooters,
            double topPosition, double bottomPosition)
        {
            // This uses the same two passes as RenderRepeatedColumnFooters. Innermost footers with
            // PrintAtPageBottom are stacked up from bottomPosition, and the rest are stacked down
            // from topPosition until the two meet.
            int i = repeatedFooters.Count - 1;
            for (; i >= 0; i--)
            {
                IRepeatedFooter item = repeatedFooters[i];
                if (!item.Section.PrintAtPageBottom)
                {
                    break;
                }
                var ds = _scriptContext.SetDataScope(item.DataScope);
                Section section = item.Section;
                // The data scope is restored in finally, so a failing script or render still
                // leaves the previous scope active.
                try
                {
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                    {
                        // footer not visible in this position was already calculated as taking up enough space for a potential
                        // repeated visible footer, but it needs finalization now, before rendering to make "format each instance" event work right

                        section.InternalCalculateSize(false, true);
                    }

                    if (section.Visible)
                    {
                        DoOnPrintSection(section);
                        // The same section is rendered once for each repeated footer, so its state
                        // is reset before each new brick is built.
                        section.ResetState();
                        SectionBrick brick = section.BuildBrick();
                        section.RefreshBrick(brick);
                        double h = section.RenderHeight;
                        RenderSectionLeftToRight(brick, bottomPosition - h, bottomPosition);
                        bottomPosition -= h;
                        SectionBrickProcessingFinished(brick);
                    }
                }
                finally
                {
                    _scriptContext.SetDataScope(ds);
                }
            }

            for (int j = 0; j <= i && FC.L(topPosition, bottomPosition);
                j++)
            {
                IRepeatedFooter item = repeatedFooters[j];
                var ds = _scriptContext.SetDataScope(item.DataScope);
                Section section = item.Section;
                try
                {
                    if (_behaviorOptions.FireOnFormatForEachInstanceOfRepeatedGroupSection)
                    {
                        // footer not visible in this position was already calculated as taking up enough space for a potential
                        // repeated visible footer, but it needs finalization now, before rendering to make "format each instance" event work right

                        section.InternalCalculateSize(false, true);
                    }

                    if (section.Visible)
                    {
                        DoOnPrintSection(section);
                        section.ResetState();
                        SectionBrick brick = section.BuildBrick();
                        section.RefreshBrick(brick);
                        RenderSectionLeftToRight(brick, topPosition, bottomPosition);
                        topPosition = brick.Bottom;
                        SectionBrickProcessingFinished(brick);
                    }
                }
                finally
                {
                    _scriptContext.SetDataScope(ds);
                }
            }
        }
        #endregion
    }
}
