using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;

using C1.Win.C1Ribbon;

using C1.Win.C1RibbonPreview.Localization;

namespace C1.Win.C1RibbonPreview
{
    #region ContextMenuElements class

    /// <summary>
    /// Provides customization of ContextMenu elements of the C1RibbonPreview control.<br/><br/>
    /// This object contains properties (each associated with some built-in action) 
    /// that provides you with the ability to customize buttons (items) 
    /// that will be shown on the context menu of the C1RibbonPreview control.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class ContextMenuElements
    {
        private ButtonPreviewElement _copyText;
        private ButtonPreviewElement _selectTool;
        private ButtonPreviewElement _zoomIn;
        private ButtonPreviewElement _zoomOut;
        private ButtonPreviewElement _searchText;
        private ButtonPreviewElement _deselectAll;
        private ButtonPreviewElement _selectAll;

        internal ContextMenuElements(C1RibbonPreview rpc)
        {
            // create all transferred elements
            _copyText = new ButtonPreviewElement(rpc, rpc._ctxCopyButton, RibbonPreviewAction.CopyText);

            _selectTool = new ButtonPreviewElement(rpc,
                rpc._ctxSelectToolButton, RibbonPreviewAction.SelectTextTool);

            _zoomIn = new ButtonPreviewElement(rpc, rpc._ctxZoomInButton, RibbonPreviewAction.ZoomIn);

            _zoomOut = new ButtonPreviewElement(rpc, rpc._ctxZoomOutButton, RibbonPreviewAction.ZoomOut);

            _searchText = new ButtonPreviewElement(rpc,
                rpc._ctxTextSearchButton, RibbonPreviewAction.SearchText);

            _deselectAll = new ButtonPreviewElement(rpc,
                rpc._ctxDeselectAllButton, RibbonPreviewAction.DeselectAll);

            _selectAll = new ButtonPreviewElement(rpc,
                rpc._ctxSelectAllButton, RibbonPreviewAction.SelectAll);
        }

        /// <summary>
        /// Gets the element for the CopyText action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("ContextMenuElements.CopyText", "Gets the element for the CopyText action.")]
        public ButtonPreviewElement CopyText
        {
            get { return _copyText; }
        }

        /// <summary>
        /// Lets the designer skip serializing an element whose properties are all still default.
        /// </summary>
        protected bool ShouldSerializeCopyText()
        {
            return Util.ShouldSerializeObject(_copyText);
        }

        /// <summary>
        /// Gets the element for the SelectTextTool action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("ContextMenuElements.SelectTextTool", "Gets the element for the SelectTextTool action.")]
        public ButtonPreviewElement SelectTextTool
        {
            get { return _selectTool; }
        }

        protected bool ShouldSerializeSelectTextTool()
        {
            return Util.ShouldSerializeObject(_selectTool);
        }

        /// <summary>
        /// Gets the element for the ZoomIn action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("ContextMenuElements.ZoomIn", "Gets the element for the ZoomIn action.")]
        public ButtonPreviewElement ZoomIn
        {
            get { return _zoomIn; }
        }
        protected bool ShouldSerializeZoomIn()
        {
            return Util.ShouldSerializeObject(_zoomIn);
        }

        /// <summary>
        /// Gets the element for the ZoomOut action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("ContextMenuElements.ZoomOut", "Gets the element for the ZoomOut action.")]
        public ButtonPreviewElement ZoomOut
        {
            get { return _zoomOut; }
        }

        protected bool ShouldSerializeZoomOut()
        {
            return Util.ShouldSerializeObject(_zoomOut);
        }

        /// <summary>
        /// Gets the element for the SearchText action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("ContextMenuElements.SearchText", "Gets the element for the SearchText action.")]
        public ButtonPreviewElement SearchText
        {
            get { return _searchText; }
        }

        protected bool ShouldSerializeSearchText()
        {
            return Util.ShouldSerializeObject(_searchText);
        }

        /// <summary>
        /// Gets the element for the DeselectAll action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("ContextMenuElements.DeselectAll", "Gets the element for the DeselectAll action.")]
        public ButtonPreviewElement DeselectAll
        {
            get { return _deselectAll; }
        }

        protected bool ShouldSerializeDeselectAll()
        {
            return Util.ShouldSerializeObject(_deselectAll);
        }

        /// <summary>
        /// Gets the element for the SelectAll action.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        [C1Description("ContextMenuElements.SelectAll", "Gets the element for the SelectAll action.")]
        public ButtonPreviewElement SelectAll
        {
            get { return _selectAll; }
        }

        protected bool ShouldSerializeSelectAll()
        {
            return Util.ShouldSerializeObject(_selectAll);
        }
    }
    #endregion ContextMenuElements

    // -------------------------------------------------
    // ------------------------------------------- RPC Element

    #region BasePreviewElement class

    /// <summary>
    /// This class is the base class for all other elements of the C1RibbonPreview control.<br/><br/>
    /// This class holds general information about elements and allows you to set
    /// the tooltip (<see cref="ToolTip"/>), specify if it is enabled (<see cref="Enabled"/>)
    /// and whether it is visible (<see cref="Visible"/>).
    /// </summary>
    public class BasePreviewElement
    {
        private C1RibbonPreview _rpc;
        private BasePreviewElement _nextElement;

        private RibbonItem _ribbonItem;
        private RibbonPreviewAction _action;

        private string _toolTipDefault;

        private bool _forMinimizedRibbon;

        private bool _visible = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="BasePreviewElement"/> class.
        /// </summary>
        /// <param name="rpc">The <see cref="C1RibbonPreview"/> control owner.</param>
        /// <param name="ribbonItem">The <see cref="C1.Win.C1Ribbon.RibbonItem"/> related to the element.</param>
        /// <param name="action">The corresponding <see cref="RibbonPreviewAction"/>.</param>
        /// <param name="forMinimizedRibbon">This flag indicates whether this is an element for a minimized ribbon.</param>
        public BasePreviewElement(C1RibbonPreview rpc, RibbonItem ribbonItem, RibbonPreviewAction action, bool forMinimizedRibbon = false)
        {
            _rpc = rpc;
            _ribbonItem = ribbonItem;
            _action = action;
            _forMinimizedRibbon = forMinimizedRibbon;

            // Captures the item's tooltip at construction so ShouldSerializeToolTip and
            // ResetToolTip compare against the control's own text.
            _toolTipDefault = ribbonItem.ToolTip;
            // The Tag links the ribbon item back to its element, so the item must not be shared by
            // two elements.
            ribbonItem.Tag = this;

            // Registration must come last so the element is fully set up before the control can
            // reach it.
            rpc.AddActionElement(this);
        }

        /// <summary>
        /// Gets the <see cref="C1RibbonPreview"/> control owner.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1RibbonPreview RibbonPreview
        {
            get { return _rpc; }
        }

        internal BasePreviewElement NextElement
        {
            get { return _nextElement; }
            set { _nextElement = value; }
        }

        /// <summary>
        /// Gets the <see cref="C1.Win.C1Ribbon.RibbonItem"/> related to this element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RibbonItem RibbonItem
        {
            get { return _ribbonItem; }
        }

        /// <summary>
        /// Gets the corresponding <see cref="RibbonPreviewAction"/> related to this element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RibbonPreviewAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Gets a flag that indicates whether this is an element for a minimized ribbon.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ForMinimizedRibbon
        {
            get { return _forMinimizedRibbon; }
        }

        /// <summary>
        /// Gets or sets the <see cref="RibbonItem"/> tooltip.
        /// </summary>
        [C1Description("BasePreviewElement.ToolTip", "Gets or sets the tooltip text.")]
        public string ToolTip
        {
            get { return _ribbonItem.ToolTip; }
            set { _ribbonItem.ToolTip = value; }
        }

        protected internal bool ShouldSerializeToolTip()
        {
            return ToolTip != ToolTipDefault;
        }
        protected internal void ResetToolTip()
        {
            ToolTip = ToolTipDefault;
        }

        /// <summary>
        /// Gets or sets the value of the tooltip provided by the C1RibbonPreview control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ToolTipDefault
        {
            get { return _toolTipDefault; }
            set
            {
                // Null is stored as empty, and the current tooltip is reset too, so a new default
                // discards any user tooltip.
                _toolTipDefault = value ?? string.Empty;
                ResetToolTip();
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the element is enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        [C1Description("BasePreviewElement.Enabled", "Gets or sets whether the element can be enabled.")]
        public bool Enabled
        {
            // Enabled is stored per action in the control rather than here, so elements with the
            // same action share one state.
            get { return _rpc.GetUserEnabledState(_action); }
            set { _rpc.SetUserEnabledState(_action, value); }
        }

        /// <summary>
        /// Gets or sets the value indicating whether the element is visible.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("BasePreviewElement.Visible", "Gets or sets whether the element can be shown.")]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                // Recomputes visibility for every element only when the value actually changes.
                if (_visible != value)
                {
                    _visible = value;

                    _rpc.UpdateAllVisible();
                }
            }
        }
    }
    #endregion BasePreviewElement
}
