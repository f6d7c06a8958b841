/*
 * Exposes the preview control's ribbon and quick-access items as designer-visible wrapper objects,
 * and wraps ribbon groups so their text, key tip, tooltip and image can be compared with, and
 * reset to, captured defaults. RibbonElements builds one wrapper per item in its internal
 * constructor from fields of a C1RibbonPreview instance, pairing each item with a
 * RibbonPreviewAction value, and exposes the wrappers through read-only properties whose contents
 * the designer serializes. Each property has a matching ShouldSerialize method that hands the
 * decision to Util.ShouldSerializeObject. RibbonPreviewGroup records the group's current values as
 * defaults when it is constructed, stores itself in the group's Tag, and passes its public
 * properties straight through to the RibbonGroup. Setting one of its Default properties also
 * resets the live group value to that new default.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using C1.Win.C1Ribbon;
using System.Windows.Forms;
using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
    /// <summary>
    /// The type converter attribute controls how the property grid presents this object and the
    /// element properties below it.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class RibbonElements
    {
        /// <summary>
        /// Holds one wrapper per ribbon or quick-access item. In the code here each field is
        /// assigned only in the constructor, so every getter returns the same instance for the
        /// lifetime of this object.
        /// </summary>
        private ButtonPreviewElement _fileOpen;
        private ButtonPreviewElement _export;
        private ButtonPreviewElement _print;
        private BasePreviewElement _ssrsSeparator;
        private BasePreviewElement _qatSeparator;
        private ButtonPreviewElement _rplNavigateBack;
        private ButtonPreviewElement _rplNavigateForward;
        private ButtonPreviewElement _ssrsRefresh;
        private ButtonPreviewElement _ssrsParameters;
        private ButtonPreviewElement _ssrsStopLoading;
        private ButtonPreviewElement _ssrsPrintLayout;
        private ButtonPreviewElement _pageSetup;
        private BasePreviewElement _reportSeparator;
        private ButtonPreviewElement _portrait;
        private ButtonPreviewElement _landscape;
        private ButtonPreviewElement _reflow;
        private ButtonPreviewElement _firstPage;
        private ButtonPreviewElement _prevPage;
        private TextBoxPreviewElement _pageNumberBox;
        private LabelPreviewElement _pageCountLabel;
        private ButtonPreviewElement _nextPage;
        private ButtonPreviewElement _lastPage;
        private ButtonPreviewElement _historyPrev;
        private ButtonPreviewElement _historyNext;
        private ButtonPreviewElement _zoomLevel;
        private ButtonPreviewElement _pageWidth;
        private ButtonPreviewElement _wholePage;
        private ButtonPreviewElement _zoom100;
        private ButtonPreviewElement _thumnailPanel;
        private ButtonPreviewElement _outlinePanel;
        private ButtonPreviewElement _textSearchPanel;
        private ButtonPreviewElement _handTool;
        private ButtonPreviewElement _selectTool;
        private ButtonPreviewElement _zoomInTool;
        private ButtonPreviewElement _zoomOutTool;
        private ButtonPreviewElement _copyText;

        /// <summary>
        /// Internal, so only this assembly can create the set. The constructor reads internal item
        /// fields of rpc, so those items must already exist on the control before it runs. Every
        /// wrapper gets the same rpc, its own item, its own action value and false as the last
        /// argument.
        /// </summary>
        internal RibbonElements(C1RibbonPreview rpc)
        {
            _fileOpen = new ButtonPreviewElement(rpc, rpc._fileOpenButton, RibbonPreviewAction.FileOpen, false);
            _export = new ButtonPreviewElement(rpc, rpc._exportButton, RibbonPreviewAction.Export, false);
            _print = new ButtonPreviewElement(rpc, rpc._printButton, RibbonPreviewAction.Print, false);
            // Separators are wrapped in the plain BasePreviewElement type rather than the button
            // type. Note that the quick-access separator is paired with the RplSeparator action.
            _ssrsSeparator = new BasePreviewElement(rpc, rpc._reportsGroupSeparator3, RibbonPreviewAction.SsrsSeparator, false);
            _qatSeparator = new BasePreviewElement(rpc, rpc._qatSeparator1, RibbonPreviewAction.RplSeparator, false);
            _ssrsRefresh = new ButtonPreviewElement(rpc, rpc._ssrsRefreshButton, RibbonPreviewAction.SsrsRefresh, false);
            _ssrsParameters = new ButtonPreviewElement(rpc, rpc._ssrsParametersButton, RibbonPreviewAction.SsrsParameters, false);
            _ssrsStopLoading = new ButtonPreviewElement(rpc, rpc._stopLoadingButton, RibbonPreviewAction.SsrsStopLoading, false);
            _ssrsPrintLayout = new ButtonPreviewElement(rpc, rpc._printLayoutButton, RibbonPreviewAction.SsrsPrintLayout, false);
            _pageSetup = new ButtonPreviewElement(rpc, rpc._pageSetupButton, RibbonPreviewAction.PageSetup, false);
            _reportSeparator = new BasePreviewElement(rpc, rpc._pageGroupSeparator1, RibbonPreviewAction.ReportSeparator, false);
            _portrait = new ButtonPreviewElement(rpc, rpc._portraitButton, RibbonPreviewAction.Portrait, false);
            _landscape = new ButtonPreviewElement(rpc, rpc._landscapeButton, RibbonPreviewAction.Landscape, false);
            _reflow = new ButtonPreviewElement(rpc, rpc._reflowButton, RibbonPreviewAction.Reflow, false);
            _firstPage = new ButtonPreviewElement(rpc, rpc._firstPageButton, RibbonPreviewAction.FirstPage, false);
            _prevPage = new ButtonPreviewElement(rpc, rpc._prevPageButton, RibbonPreviewAction.PrevPage, false);
            // The page number box and the page count label are not buttons, so they get the text
            // box and label wrapper types. These types are also what the PageNumberBox and
            // PageCountLabel properties return.
            _pageNumberBox = new TextBoxPreviewElement(rpc, rpc._pageNumberBox, RibbonPreviewAction.PageNumberBox, false);
            _pageCountLabel = new LabelPreviewElement(rpc, rpc._pageCountLabel, RibbonPreviewAction.PageCountLabel, false);
            _nextPage = new ButtonPreviewElement(rpc, rpc._nextPageButton, RibbonPreviewAction.NextPage, false);
            _lastPage = new ButtonPreviewElement(rpc, rpc._lastPageButton, RibbonPreviewAction.LastPage, false);
            // The Rpl navigation wrappers sit over the ssrs back and forward buttons of the
            // control, even though their action names say Rpl.
            _rplNavigateBack = new ButtonPreviewElement(rpc, rpc._ssrsBackButton, RibbonPreviewAction.RplNavigateBack, false);
            _rplNavigateForward = new ButtonPreviewElement(rpc, rpc._ssrsForwardButton, RibbonPreviewAction.RplNavigateForward, false);
            _historyPrev = new ButtonPreviewElement(rpc, rpc._historyPrevButton, RibbonPreviewAction.HistoryPrev, false);
            _historyNext = new ButtonPreviewElement(rpc, rpc._historyNextButton, RibbonPreviewAction.HistoryNext, false);
            _zoomLevel = new ButtonPreviewElement(rpc, rpc._zoomLevelButton, RibbonPreviewAction.ZoomLevel, false);
            _pageWidth = new ButtonPreviewElement(rpc, rpc._pageWidthButton, RibbonPreviewAction.PageWidth, false);
            _wholePage = new ButtonPreviewElement(rpc, rpc._wholePageButton, RibbonPreviewAction.WholePage, false);
            _zoom100 = new ButtonPreviewElement(rpc, rpc._zoom100Button, RibbonPreviewAction.Zoom100, false);
            _thumnailPanel = new ButtonPreviewElement(rpc, rpc._thumbnailsButton, RibbonPreviewAction.ThumbnailPanel, false);
            _outlinePanel = new ButtonPreviewElement(rpc, rpc._outlineButton, RibbonPreviewAction.OutlinePanel, false);
            _textSearchPanel = new ButtonPreviewElement(rpc, rpc._textSearchButton, RibbonPreviewAction.TextSearchPanel, false);
            _handTool = new ButtonPreviewElement(rpc, rpc._handToolButton, RibbonPreviewAction.HandTool, false);
            // The SelectTextTool action is paired with the select tool button and stored in
            // _selectTool. The property name and the field name differ.
            _selectTool = new ButtonPreviewElement(rpc, rpc._selectToolButton, RibbonPreviewAction.SelectTextTool, false);
            // The zoom in and zoom out tool wrappers are built over the quick-access toolbar
            // buttons, not over ribbon group buttons.
            _zoomInTool = new ButtonPreviewElement(rpc, rpc._qatZoomInToolButton, RibbonPreviewAction.ZoomInTool, false);
            _zoomOutTool = new ButtonPreviewElement(rpc, rpc._qatZoomOutToolButton, RibbonPreviewAction.ZoomOutTool, false);
            _copyText = new ButtonPreviewElement(rpc, rpc._copyTextButton, RibbonPreviewAction.CopyText, false);
        }

        /// <summary>
        /// Each element property follows the same pattern. It is read-only, and Content visibility
        /// makes the designer write out the element's own settings instead of assigning a new
        /// object, so no setter is needed. C1Description supplies a key and a default description
        /// string.
        /// </summary>
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("RibbonElements.FileOpen", "Gets the element for the FileOpen action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonPreviewElement FileOpen
        {
            get { return _fileOpen; }
        }
        /// <summary>
        /// The component model finds a method named ShouldSerialize plus the property name by
        /// reflection, even when that method is protected. When it returns false, the element is
        /// left out of generated code and is not shown in bold in the grid.
        /// Util.ShouldSerializeObject makes that decision for each wrapper.
        /// </summary>
        protected bool ShouldSerializeFileOpen()
        {
            return Util.ShouldSerializeObject(_fileOpen);
        }

        /// <summary>
        /// Same pattern as FileOpen: a fixed wrapper whose contents are serialized only when its
        /// ShouldSerialize method says so.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("RibbonElements.Export", "Gets the element for the Export action.")]
        public ButtonPreviewElement Export
        {
            get { return _export; }
        }
        protected bool ShouldSerializeExport()
        {
            return Util.ShouldSerializeObject(_export);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.Print", "Gets the element for the Print action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement Print
        {
            get { return _print; }
        }
        protected bool ShouldSerializePrint()
        {
            return Util.ShouldSerializeObject(_print);
        }

        /// <summary>
        /// The Ssrs properties here and below wrap the report-server buttons on the control. Each
        /// one still uses its own ShouldSerialize method, so changing one never marks another as
        /// modified.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.SsrsRefresh", "Gets the element for the SsrsRefresh action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement SsrsRefresh
        {
            get { return _ssrsRefresh; }
        }
        protected bool ShouldSerializeSsrsRefresh()
        {
            return Util.ShouldSerializeObject(_ssrsRefresh);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.SsrsParameters", "Gets the element for the SsrsParameters action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement SsrsParameters
        {
            get { return _ssrsParameters; }
        }
        protected bool ShouldSerializeSsrsParameters()
        {
            return Util.ShouldSerializeObject(_ssrsParameters);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.SsrsStopLoading", "Gets the element for the SsrsStopLoading action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement SsrsStopLoading
        {
            get { return _ssrsStopLoading; }
        }
        protected bool ShouldSerializeSsrsStopLoading()
        {
            return Util.ShouldSerializeObject(_ssrsStopLoading);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.SsrsPrintLayout", "Gets the element for the SsrsPrintLayout action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement SsrsPrintLayout
        {
            get { return _ssrsPrintLayout; }
        }
        protected bool ShouldSerializeSsrsPrintLayout()
        {
            return Util.ShouldSerializeObject(_ssrsPrintLayout);
        }

        /// <summary>
        /// Page setup and the orientation buttons that follow use the same read-only wrapper
        /// pattern. To add an element, you need a field, a constructor line, a property and a
        /// ShouldSerialize method, all with matching names.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.PageSetup", "Gets the element for the PageSetup action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement PageSetup
        {
            get { return _pageSetup; }
        }
        protected bool ShouldSerializePageSetup()
        {
            return Util.ShouldSerializeObject(_pageSetup);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.Portrait", "Gets the element for the Portrait action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement Portrait
        {
            get { return _portrait; }
        }
        protected bool ShouldSerializePortrait()
        {
            return Util.ShouldSerializeObject(_portrait);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.Landscape", "Gets the element for the Landscape action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement Landscape
        {
            get { return _landscape; }
        }
        protected bool ShouldSerializeLandscape()
        {
            return Util.ShouldSerializeObject(_landscape);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.Reflow", "Gets the element for the Reflow action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement Reflow
        {
            get { return _reflow; }
        }
        protected bool ShouldSerializeReflow()
        {
            return Util.ShouldSerializeObject(_reflow);
        }

        /// <summary>
        /// The page navigation properties start here. FirstPage, PrevPage, NextPage and LastPage
        /// are buttons, and the number box and count label between them use other wrapper types.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.FirstPage", "Gets the element for the FirstPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement FirstPage
        {
            get { return _firstPage; }
        }
        protected bool ShouldSerializeFirstPage()
        {
            return Util.ShouldSerializeObject(_firstPage);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.PrevPage", "Gets the element for the PrevPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement PrevPage
        {
            get { return _prevPage; }
        }
        protected bool ShouldSerializePrevPage()
        {
            return Util.ShouldSerializeObject(_prevPage);
        }

        /// <summary>
        /// Returns a TextBoxPreviewElement rather than a button wrapper, but it is serialized the
        /// same way.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.PageNumberBox", "Gets the element for the PageNumberBox item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public TextBoxPreviewElement PageNumberBox
        {
            get { return _pageNumberBox; }
        }
        protected bool ShouldSerializePageNumberBox()
        {
            return Util.ShouldSerializeObject(_pageNumberBox);
        }

        /// <summary>
        /// Returns a LabelPreviewElement. Its ShouldSerialize method still goes through the same
        /// Util.ShouldSerializeObject helper as the buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.PageCountLabel", "Gets the element for the PageCountLabel item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public LabelPreviewElement PageCountLabel
        {
            get { return _pageCountLabel; }
        }
        protected bool ShouldSerializePageCountLabel()
        {
            return Util.ShouldSerializeObject(_pageCountLabel);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.NextPage", "Gets the element for the NextPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement NextPage
        {
            get { return _nextPage; }
        }
        protected bool ShouldSerializeNextPage()
        {
            return Util.ShouldSerializeObject(_nextPage);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.LastPage", "Gets the element for the LastPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement LastPage
        {
            get { return _lastPage; }
        }
        protected bool ShouldSerializeLastPage()
        {
            return Util.ShouldSerializeObject(_lastPage);
        }

        /// <summary>
        /// The public name is RplNavigateBack, but the wrapper sits over the control's ssrs back
        /// button, as set up in the constructor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.RplNavigateBack", "Gets the element for the RplNavigateBack action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement RplNavigateBack
        {
            get { return _rplNavigateBack; }
        }
        protected bool ShouldSerializeRplNavigateBack()
        {
            return Util.ShouldSerializeObject(_rplNavigateBack);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.RplNavigateForward", "Gets the element for the RplNavigateForward action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement RplNavigateForward
        {
            get { return _rplNavigateForward; }
        }
        protected bool ShouldSerializeRplNavigateForward()
        {
            return Util.ShouldSerializeObject(_rplNavigateForward);
        }

        /// <summary>
        /// The history buttons are a separate pair from the Rpl navigate buttons. Each has its own
        /// wrapper and action value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.HistoryPrev", "Gets the element for the HistoryPrev action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement HistoryPrev
        {
            get { return _historyPrev; }
        }
        protected bool ShouldSerializeHistoryPrev()
        {
            return Util.ShouldSerializeObject(_historyPrev);
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.HistoryNext", "Gets the element for the HistoryNext action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement HistoryNext
        {
            get { return _historyNext; }
        }
        protected bool ShouldSerializeHistoryNext()
        {
            return Util.ShouldSerializeObject(_historyNext);
        }

        /// <summary>
        /// The zoom-related properties start here: the zoom level, page width, whole page and 100
        /// percent buttons.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.ZoomLevel", "Gets the element for the ZoomLevel action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement ZoomLevel
        {
            get { return _zoomLevel; }
        }
        protected bool ShouldSerializeZoomLevel()
        {
            return Util.ShouldSerializeObject(_zoomLevel);
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.PageWidth", "Gets the element for the PageWidth action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement PageWidth
        {
            get { return _pageWidth; }
        }
        protected bool ShouldSerializePageWidth()
        {
            return Util.ShouldSerializeObject(_pageWidth);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.WholePage", "Gets the element for the WholePage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement WholePage
        {
            get { return _wholePage; }
        }
        protected bool ShouldSerializeWholePage()
        {
            return Util.ShouldSerializeObject(_wholePage);
        }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.Zoom100", "Gets the element for the Zoom100 action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement Zoom100
        {
            get { return _zoom100; }
        }
        protected bool ShouldSerializeZoom100()
        {
            return Util.ShouldSerializeObject(_zoom100);
        }

        /// <summary>
        /// The public name is ThumbnailPanel, but the backing field is _thumnailPanel. The
        /// ShouldSerialize method must use that same field.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.ThumbnailPanel", "Gets the element for the ThumbnailPanel action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement ThumbnailPanel
        {
            get { return _thumnailPanel; }
        }
        protected bool ShouldSerializeThumbnailPanel()
        {
            return Util.ShouldSerializeObject(_thumnailPanel);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.OutlinePanel", "Gets the element for the OutlinePanel action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement OutlinePanel
        {
            get { return _outlinePanel; }
        }
        protected bool ShouldSerializeOutlinePanel()
        {
            return Util.ShouldSerializeObject(_outlinePanel);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.TextSearchPanel", "Gets the element for the TextSearchPanel action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement TextSearchPanel
        {
            get { return _textSearchPanel; }
        }
        protected bool ShouldSerializeTextSearchPanel()
        {
            return Util.ShouldSerializeObject(_textSearchPanel);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.HandTool", "Gets the element for the HandTool action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement HandTool
        {
            get { return _handTool; }
        }
        protected bool ShouldSerializeHandTool()
        {
            return Util.ShouldSerializeObject(_handTool);
        }

        /// <summary>
        /// The property and its ShouldSerialize method are named SelectTextTool, while the field is
        /// _selectTool. The designer matches by property name, so the method name must stay
        /// SelectTextTool.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.SelectTextTool", "Gets the element for the SelectTextTool action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement SelectTextTool
        {
            get { return _selectTool; }
        }
        protected bool ShouldSerializeSelectTextTool()
        {
            return Util.ShouldSerializeObject(_selectTool);
        }

        /// <summary>
        /// This wraps a quick-access toolbar button, not a ribbon group button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.ZoomInTool", "Gets the element for the ZoomInTool action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement ZoomInTool
        {
            get { return _zoomInTool; }
        }
        protected bool ShouldSerializeZoomInTool()
        {
            return Util.ShouldSerializeObject(_zoomInTool);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.ZoomOutTool", "Gets the element for the ZoomOutTool action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement ZoomOutTool
        {
            get { return _zoomOutTool; }
        }
        protected bool ShouldSerializeZoomOutTool()
        {
            return Util.ShouldSerializeObject(_zoomOutTool);
        }

        /// <summary>
        /// Last element property. It follows the same pattern as the rest.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RibbonElements.CopyText", "Gets the element for the CopyText action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement CopyText
        {
            get { return _copyText; }
        }
        protected bool ShouldSerializeCopyText()
        {
            return Util.ShouldSerializeObject(_copyText);
        }
    }

    /// <summary>
    /// Wraps a single RibbonGroup. The four editable properties have no storage of their own and
    /// read and write the group directly. Only the defaults are held here, and they drive the
    /// ShouldSerialize and Reset methods the designer finds by name.
    /// </summary>
    public class RibbonPreviewGroup
    {
        private C1RibbonPreview _rpc;
        private RibbonGroup _ribbonGroup;
        /// <summary>
        /// These initializers are overwritten in the constructor with the group's values. If the
        /// group returns null for a value, the default holds null, whereas the Default setters
        /// change null to empty (except for Image).
        /// </summary>
        private string _textDefault = string.Empty;
        private string _keyTipDefault = string.Empty;
        /// <summary>
        /// Has no initializer. It gets the group's tooltip in the constructor, which may be null.
        /// </summary>
        private string _toolTipDefault;
        private Image _imageDefault;

        public RibbonPreviewGroup(C1RibbonPreview rpc, RibbonGroup ribbonGroup)
        {
            _rpc = rpc;
            _ribbonGroup = ribbonGroup;
            // Stores the wrapper on the group, so code that only has the RibbonGroup can reach it.
            // Any earlier Tag value on the group is replaced.
            ribbonGroup.Tag = this;

            // The group's values at the time the wrapper is built become the baseline. Anything
            // set on the group before this point counts as the default, not as a change.
            _textDefault = ribbonGroup.Text;
            _keyTipDefault = ribbonGroup.GroupKeyTip;
            _toolTipDefault = ribbonGroup.GroupToolTip;
            _imageDefault = ribbonGroup.Image;
        }

        /// <summary>
        /// Hidden and not browsable, so this back-reference is neither shown in the grid nor
        /// written to generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1RibbonPreview RibbonPreview
        {
            get { return _rpc; }
        }


        /// <summary>
        /// The wrapped group is also hidden from the grid and from serialization. Its visible state
        /// is exposed through the pass-through properties below.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RibbonGroup RibbonGroup
        {
            get { return _ribbonGroup; }
        }


        /// <summary>
        /// A straight pass-through. Because there is no local copy, a change made directly on the
        /// RibbonGroup shows here and affects ShouldSerializeText.
        /// </summary>
        [C1Description("RibbonPreviewGroup.Text", "Gets or sets the group text.")]
        public string Text
        {
            get
            {
                return _ribbonGroup.Text;
            }
            set
            {
                _ribbonGroup.Text = value;
            }
        }
        /// <summary>
        /// Uses string value comparison. Example: default "Zoom" and current "Zoom" gives false.
        /// After Text is set to "View", it gives true and the designer writes the value.
        /// </summary>
        protected internal bool ShouldSerializeText()
        {
            return Text != TextDefault;
        }
        /// <summary>
        /// Called by the designer's Reset command, which finds it by name. It writes the default
        /// back through Text into the group.
        /// </summary>
        protected internal void ResetText()
        {
            Text = TextDefault;
        }
        /// <summary>
        /// Hidden from the grid, from serialization and from IntelliSense, so only code sets it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TextDefault
        {
            get
            {
                return _textDefault;
            }
            // Setting a new default also replaces the current text right away. Example: with Text
            // "A", assigning null stores "" and the group text becomes "". The field is stored
            // first because ResetText reads TextDefault.
            set
            {
                _textDefault = value ?? string.Empty;
                ResetText();
            }
        }

        /// <summary>
        /// Passes through to the group's GroupKeyTip, so the wrapper keeps no copy of its own.
        /// </summary>
        [C1Description("RibbonPreviewGroup.KeyTip", "Gets or sets the KeyTip text.")]
        public string KeyTip
        {
            get
            {
                return _ribbonGroup.GroupKeyTip;
            }
            set
            {
                _ribbonGroup.GroupKeyTip = value;
            }
        }
        /// <summary>
        /// Value comparison against the captured or assigned default key tip.
        /// </summary>
        protected internal bool ShouldSerializeKeyTip()
        {
            return KeyTip != KeyTipDefault;
        }
        protected internal void ResetKeyTip()
        {
            KeyTip = KeyTipDefault;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string KeyTipDefault
        {
            get
            {
                return _keyTipDefault;
            }
            // Changes null to empty, then overwrites the live key tip with the new default. Any
            // customized key tip is lost.
            set
            {
                _keyTipDefault = value ?? string.Empty;
                ResetKeyTip();
            }
        }


        /// <summary>
        /// Passes through to the group's GroupToolTip.
        /// </summary>
        [C1Description("RibbonPreviewGroup.ToolTip", "Gets or sets the tooltip text.")]
        public string ToolTip
        {
            get
            {
                return _ribbonGroup.GroupToolTip;
            }
            set
            {
                _ribbonGroup.GroupToolTip = value;
            }
        }
        /// <summary>
        /// If the group's tooltip was null at construction and is still null, null equals null and
        /// this gives false. Setting it to "" afterwards gives true.
        /// </summary>
        protected internal bool ShouldSerializeToolTip()
        {
            return ToolTip != ToolTipDefault;
        }
        protected internal void ResetToolTip()
        {
            ToolTip = ToolTipDefault;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string ToolTipDefault
        {
            get
            {
                return _toolTipDefault;
            }
            // Changes null to empty before resetting, so after this setter runs the default is
            // never null.
            set
            {
                _toolTipDefault = value ?? string.Empty;
                ResetToolTip();
            }
        }


        /// <summary>
        /// Passes through to the group's image. The wrapper keeps only the default reference.
        /// </summary>
        [C1Description("RibbonPreviewGroup.Image", "Gets or sets the group image.")]
        public Image Image
        {
            get
            {
                return _ribbonGroup.Image;
            }
            set
            {
                _ribbonGroup.Image = value;
            }
        }
        /// <summary>
        /// Image does not overload !=, so this compares references. A different Image object with
        /// identical pixels still counts as changed and is serialized.
        /// </summary>
        protected internal bool ShouldSerializeImage()
        {
            return Image != ImageDefault;
        }
        /// <summary>
        /// Puts the default image object itself back on the group. The same instance is then shared
        /// between the default and the group.
        /// </summary>
        protected internal void ResetImage()
        {
            Image = ImageDefault;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Image ImageDefault
        {
            get
            {
                return _imageDefault;
            }
            // Unlike the string defaults, null is stored as it is, so assigning null clears the
            // group's image through ResetImage.
            set
            {
                _imageDefault = value;
                ResetImage();
            }
        }
    }
}
