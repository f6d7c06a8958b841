/*
 * Exposes the C1RibbonPreview toolbar items to the Windows Forms designer as a fixed set of
 * preview-element wrappers that the property grid can expand and the designer can persist. The
 * internal constructor reads each toolbar control from the owning preview, pairs it with a
 * RibbonPreviewAction and wraps it in a button, text box, label or base element. After that the
 * set never changes, because every field is private and assigned only there. Each public property
 * returns its wrapper with Content serialization, so the designer writes the wrapper's own
 * settings rather than a reference. A matching ShouldSerialize method passes that wrapper to
 * Util.ShouldSerializeObject to decide whether it is written at all.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1RibbonPreview
{
    /// <summary>
    /// Provides configuration settings for the C1RibbonPreview toolbar elements.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class ToolBarElements
    {
        /// <summary>
        /// Button wrappers, one per toolbar command. Each is created once in the constructor and
        /// returned unchanged by its property, so edits made through the property grid land on
        /// these same instances.
        /// </summary>
        private ButtonPreviewElement _printLayout;
        private ButtonPreviewElement _parameters;
        private ButtonPreviewElement _export;
        private ButtonPreviewElement _print;

        private BasePreviewElement _separator1;

        private ButtonPreviewElement _firstPage;
        private ButtonPreviewElement _prevPage;

        /// <summary>
        /// The page number box and the page count label are the only non-button items among the
        /// exposed elements, so they use their own wrapper types.
        /// </summary>
        private TextBoxPreviewElement _pageNumberBox;
        private LabelPreviewElement _pageCountLabel;

        private ButtonPreviewElement _nextPage;
        private ButtonPreviewElement _lastPage;

        private BasePreviewElement _separator2;

        private ButtonPreviewElement _thumnailPanel;
        private ButtonPreviewElement _outlinePanel;
        private ButtonPreviewElement _textSearchPanel;

        private ButtonPreviewElement _minimizeRibbon;
        private ButtonPreviewElement _expandRibbon;

        /// <summary>
        /// Must run after rpc has assigned its _tb controls, since each is read once here and
        /// passed on as it stands. The same rpc is handed to every wrapper.
        /// </summary>
        internal ToolBarElements(C1RibbonPreview rpc)
        {
            // The SsrsPrintLayout and SsrsParameters properties below take their names from these
            // actions, not from the shorter field names _printLayout and _parameters.
            this._printLayout = new ButtonPreviewElement(rpc, rpc._tbPrintLayoutButton, RibbonPreviewAction.SsrsPrintLayout, true);
            this._parameters = new ButtonPreviewElement(rpc, rpc._tbSsrsParametersButton, RibbonPreviewAction.SsrsParameters, true);
            this._export = new ButtonPreviewElement(rpc, rpc._tbExportButton, RibbonPreviewAction.Export, true);
            this._print = new ButtonPreviewElement(rpc, rpc._tbPrintButton, RibbonPreviewAction.Print, true);
            // Separators use the plain BasePreviewElement type and RibbonPreviewAction.None. No
            // public property returns either separator, so this class offers them neither to the
            // property grid nor to serialization.
            this._separator1 = new BasePreviewElement(rpc, rpc._tbSeparator1, RibbonPreviewAction.None, true);
            this._firstPage = new ButtonPreviewElement(rpc, rpc._tbFirstPageButton, RibbonPreviewAction.FirstPage, true);
            this._prevPage = new ButtonPreviewElement(rpc, rpc._tbPrevPageButton, RibbonPreviewAction.PrevPage, true);
            // The text box and the label get their own RibbonPreviewAction values, PageNumberBox
            // and PageCountLabel, even though they are not buttons.
            this._pageNumberBox = new TextBoxPreviewElement(rpc, rpc._tbPageNumberBox, RibbonPreviewAction.PageNumberBox, true);
            this._pageCountLabel = new LabelPreviewElement(rpc, rpc._tbPageCountLabel, RibbonPreviewAction.PageCountLabel, true);
            this._nextPage = new ButtonPreviewElement(rpc, rpc._tbNextPageButton, RibbonPreviewAction.NextPage, true);
            this._lastPage = new ButtonPreviewElement(rpc, rpc._tbLastPageButton, RibbonPreviewAction.LastPage, true);
            this._separator2 = new BasePreviewElement(rpc, rpc._tbSeparator2, RibbonPreviewAction.None, true);
            // The field _thumnailPanel wraps rpc._tbThumbnailsButton and backs the ThumbnailPanel
            // property; the three names are spelled differently, so search for each spelling when
            // tracing uses.
            this._thumnailPanel = new ButtonPreviewElement(rpc, rpc._tbThumbnailsButton, RibbonPreviewAction.ThumbnailPanel, true);
            this._outlinePanel = new ButtonPreviewElement(rpc, rpc._tbOutlineButton, RibbonPreviewAction.OutlinePanel, true);
            this._textSearchPanel = new ButtonPreviewElement(rpc, rpc._tbTextSearchButton, RibbonPreviewAction.TextSearchPanel, true);

            // MinimizeRibbon and ExpandRibbon are the only two elements built with false as the
            // last argument; every other element gets true.
            this._minimizeRibbon = new ButtonPreviewElement(rpc, rpc._tbMinimizeRibbonButton, RibbonPreviewAction.MinimizeRibbon, false);
            this._expandRibbon = new ButtonPreviewElement(rpc, rpc._tbExpandRibbonButton, RibbonPreviewAction.ExpandRibbon, false);
        }

        #region Public Properties

        /// <summary>
        /// Content visibility makes the designer write the element's own properties as nested
        /// settings instead of assigning a new object. This matters because the property has no
        /// setter. The converter makes the element expandable in the property grid, and
        /// C1Description supplies a description resource key and text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.SsrsPrintLayout", "Gets the element for the SsrsPrintLayout action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement SsrsPrintLayout
        {
            // Always returns the instance made in the constructor. With no setter, callers change
            // settings on this object rather than replace it.
            get { return this._printLayout; }
        }
        /// <summary>
		/// Indicates whether the <see cref="SsrsPrintLayout"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeSsrsPrintLayout()
        {
            // The designer finds ShouldSerializeSsrsPrintLayout by its name even though it is
            // protected. The result from Util.ShouldSerializeObject decides whether any
            // SsrsPrintLayout settings are written to the form's generated code.
            return Util.ShouldSerializeObject(this._printLayout);
        }

		/// <summary>
		/// Follows the same pattern as SsrsPrintLayout: a fixed wrapper, content serialization and
		/// an expandable converter.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.SsrsParameters", "Gets the element for the SsrsParameters action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement SsrsParameters
        {
            get { return this._parameters; }
        }
        /// <summary>
		/// Indicates whether the <see cref="SsrsParameters"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeSsrsParameters()
        {
            // Each ShouldSerialize method checks only its own element, so one element's settings
            // can be written while another's are skipped.
            return Util.ShouldSerializeObject(this._parameters);
        }

		/// <summary>
		/// The attribute order differs from property to property but has no effect, because
		/// attributes are unordered metadata.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.Export", "Gets the element for the Export action.")]
        public ButtonPreviewElement Export
        {
            get { return this._export; }
        }
        /// <summary>
		/// Indicates whether the <see cref="Export"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeExport()
        {
            // The decision rests entirely on the Export wrapper's state; this class keeps no
            // default value of its own to compare against.
            return Util.ShouldSerializeObject(this._export);
        }

        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.Print", "Gets the element for the Print action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonPreviewElement Print
        {
            get { return this._print; }
        }
        /// <summary>
		/// Indicates whether the <see cref="Print"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializePrint()
        {
            return Util.ShouldSerializeObject(this._print);
        }

        /// <summary>
        /// FirstPage, PrevPage, NextPage and LastPage expose the four navigation buttons, each
        /// bound in the constructor to its own navigation action.
        /// </summary>
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.FirstPage", "Gets the element for the FirstPage action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonPreviewElement FirstPage
        {
            get { return this._firstPage; }
        }
        /// <summary>
		/// Indicates whether the <see cref="FirstPage"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeFirstPage()
        {
            // Same delegation as the other ShouldSerialize methods, applied to the first-page
            // wrapper.
            return Util.ShouldSerializeObject(this._firstPage);
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.PrevPage", "Gets the element for the PrevPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement PrevPage
        {
            get { return this._prevPage; }
        }
        /// <summary>
		/// Indicates whether the <see cref="PrevPage"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializePrevPage()
        {
            return Util.ShouldSerializeObject(this._prevPage);
        }

		/// <summary>
		/// Typed as TextBoxPreviewElement, so the property grid shows whatever that type exposes
		/// rather than ButtonPreviewElement's members.
		/// </summary>
		[C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.PageNumberBox", "Gets the element for the PageNumberBox item.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TextBoxPreviewElement PageNumberBox
        {
            get { return this._pageNumberBox; }
        }
        /// <summary>
		/// Indicates whether the <see cref="PageNumberBox"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializePageNumberBox()
        {
            return Util.ShouldSerializeObject(this._pageNumberBox);
        }

		/// <summary>
		/// Typed as LabelPreviewElement, the second non-button element exposed by this class.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.PageCountLabel", "Gets the element for the PageCountLabel item.")]
        public LabelPreviewElement PageCountLabel
        {
            get { return this._pageCountLabel; }
        }
        /// <summary>
		/// Indicates whether the <see cref="PageCountLabel"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializePageCountLabel()
        {
            // Passes the label wrapper to Util.ShouldSerializeObject like every other element
            // here.
            return Util.ShouldSerializeObject(this._pageCountLabel);
        }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.NextPage", "Gets the element for the NextPage action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement NextPage
        {
            get { return this._nextPage; }
        }
        /// <summary>
		/// Indicates whether the <see cref="NextPage"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeNextPage()
        {
            return Util.ShouldSerializeObject(this._nextPage);
        }

		/// <summary>
		/// Paired with NextPage; both wrap navigation buttons that sit after the page number box
		/// and count label in the field order.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.LastPage", "Gets the element for the LastPage action.")]
        public ButtonPreviewElement LastPage
        {
            get { return this._lastPage; }
        }
        /// <summary>
		/// Indicates whether the <see cref="LastPage"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeLastPage()
        {
            return Util.ShouldSerializeObject(this._lastPage);
        }

		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.ThumbnailPanel", "Gets the element for the ThumbnailPanel action.")]
        public ButtonPreviewElement ThumbnailPanel
        {
            // Returns _thumnailPanel; the field's spelling differs from this property's name.
            get { return this._thumnailPanel; }
        }
        /// <summary>
		/// Indicates whether the <see cref="ThumbnailPanel"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeThumbnailPanel()
        {
            return Util.ShouldSerializeObject(this._thumnailPanel);
        }

        /// <summary>
        /// OutlinePanel, ThumbnailPanel and TextSearchPanel wrap the three panel buttons, each
        /// bound to the action of the same name.
        /// </summary>
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.OutlinePanel", "Gets the element for the OutlinePanel action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonPreviewElement OutlinePanel
        {
            get { return this._outlinePanel; }
        }
        /// <summary>
		/// Indicates whether the <see cref="OutlinePanel"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeOutlinePanel()
        {
            return Util.ShouldSerializeObject(this._outlinePanel);
        }

		[TypeConverter(typeof(GenericExpandableConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.TextSearchPanel", "Gets the element for the TextSearchPanel action.")]
        public ButtonPreviewElement TextSearchPanel
        {
            get { return this._textSearchPanel; }
        }
        /// <summary>
		/// Indicates whether the <see cref="TextSearchPanel"/> property should be serialized.
		/// </summary>
        protected bool ShouldSerializeTextSearchPanel()
        {
            // Decides serialization for the text search panel wrapper alone.
            return Util.ShouldSerializeObject(this._textSearchPanel);
        }

        /// <summary>
        /// Exposed like the other elements, although its element was built with false as the last
        /// constructor argument.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.MinimizeRibbon", "Gets the element for the MinimizeRibbon action.")]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement MinimizeRibbon
        {
            get { return this._minimizeRibbon; }
        }
        /// <summary>
        /// Indicates whether the <see cref="MinimizeRibbon"/> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeMinimizeRibbon()
        {
            return Util.ShouldSerializeObject(this._minimizeRibbon);
        }

        /// <summary>
        /// ExpandRibbon was also built with false, matching MinimizeRibbon.
        /// </summary>
        [C1.Win.C1RibbonPreview.Localization.C1Description("ToolBarElements.ExpandRibbon", "Gets the element for the ExpandRibbon action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonPreviewElement ExpandRibbon
        {
            get { return this._expandRibbon; }
        }
        /// <summary>
        /// Indicates whether the <see cref="ExpandRibbon"/> property should be serialized.
        /// </summary>
        protected bool ShouldSerializeExpandRibbon()
        {
            // This is the last of the matching pairs. Each public property in this class has
            // exactly one ShouldSerialize method, and none has a Reset method.
            return Util.ShouldSerializeObject(this._expandRibbon);
        }

        #endregion
    }
}
