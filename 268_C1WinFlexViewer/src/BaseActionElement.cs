/*
 * Ties one ribbon item to a FlexViewerAction on a C1FlexViewer and exposes its designer-editable
 * settings. The constructor records the item's current tooltip and the requested visibility as
 * defaults, tags the item with the element and registers the element with the viewer. Tooltip
 * reads and writes go straight to the ribbon item. Enabled state is kept in the viewer, keyed by
 * the action, while visibility is kept in this element and pushed to the viewer when it changes.
 * Each ShouldSerializeX/ResetX pair follows the component-model naming convention and compares the
 * live value with its XDefault counterpart, so the designer writes only changed values.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.FlexViewer;
using C1.Win.FlexViewer.Localization;
using C1.Win.C1Ribbon;
using C1.Framework;

namespace C1.Win.FlexViewer
{
    /// <summary>
    /// Represents the base calss for actioon elements.
    /// Class inhetence hierarchy: BaseActionElement->ButtonActionElement, LabelActionElement, TextBoxActionelement.
    /// </summary>
    public class BaseActionElement
    {
        C1FlexViewer _fv;
        BaseActionElement _nextElement;
        RibbonItem _ribbonItem;
        FlexViewerAction _action;
        string _toolTipDefault;
        bool _forMinimizedRibbon;
        bool _visibleDefault;
        bool _visible;

        /// <summary>
        /// The viewer receives the element here in the base constructor, before any derived
        /// constructor body has recorded its own defaults. A null ribbonItem throws at the tooltip
        /// read, before the item is tagged or the element registered.
        /// </summary>
        public BaseActionElement(C1FlexViewer fv, RibbonItem ribbonItem,
            FlexViewerAction action, bool forMinimizedRibbon = false, bool visibleDefault = true)
        {
            _fv = fv;
            _ribbonItem = ribbonItem;
            _action = action;
            _forMinimizedRibbon = forMinimizedRibbon;
            _visibleDefault = visibleDefault;
            _visible = visibleDefault;

            _toolTipDefault = ribbonItem.ToolTip;

            // Storing the element in Tag lets code that holds only the ribbon item get back to its
            // element; any earlier Tag value is overwritten.
            ribbonItem.Tag = this;
            fv.AddActionElement(this);
        }


        /// <summary>
        /// Gets FlexViewer instance which the action element is applied to.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexViewer FlexViewer
        {
            get { return _fv; }
        }


        internal BaseActionElement NextElement
        {
            get { return _nextElement; }
            set { _nextElement = value; ; }
        }


        /// <summary>
        /// Gets the ribbon item instance associated with the action element.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1.Win.C1Ribbon.RibbonItem RibbonItem
        {
            get { return _ribbonItem; }
        }

        /// <summary>
        /// Gets the action that is configured by the element.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlexViewerAction Action
        {
            get { return _action; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForMinimizedRibbon
        {
            get { return _forMinimizedRibbon; }
        }

        /// <summary>Gets or sets the tooltip text.</summary>
        [C1Description("BaseActionElement.ToolTip", "Gets or sets the tooltip text.")]
        public string ToolTip
        {
            get { return RibbonItem.ToolTip; }
            set { RibbonItem.ToolTip = value; }
        }

        /// <summary>
        /// The designer finds this method and ResetToolTip by name. Strings are compared by value
        /// against the tooltip recorded at construction or set later through ToolTipDefault.
        /// </summary>
        protected internal bool ShouldSerializeToolTip()
        {
            return ToolTip != ToolTipDefault;
        }
        protected internal void ResetToolTip()
        {
            ToolTip = ToolTipDefault;
        }
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ToolTipDefault
        {
            get { return _toolTipDefault; }
            // Null becomes an empty string, and the live tooltip is reset to the new default at
            // once, so changing the default also discards a customized tooltip.
            set
            {
                _toolTipDefault = value ?? string.Empty;
                ResetToolTip();
            }
        }



        /// <summary>Gets or sets whether the element can be enabled.</summary>
        [C1Description("BaseActionElement.Enabled", "Gets or sets whether the element can be enabled.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public bool Enabled
        {
            // The state is kept in the viewer keyed only by the action, so elements that share an
            // action read the same value. Because the property is hidden from serialization, the
            // designer never writes it.
            get { return _fv.GetUserEnabledState(_action); }
            set { _fv.SetUserEnabledState(_action, value); }
        }


        /// <summary>Gets or sets whether the element can be shown.</summary>
        [C1Description("BaseActionElement.Visible", "Gets or sets whether the element can be shown.")]
        public bool Visible 
        {
            get { return _visible; }
            set
            {
                // Only a real change notifies the viewer, so setting the current value again makes
                // no UpdateAllVisible call.
                if (_visible != value)
                {
                    _visible = value;
                    _fv.UpdateAllVisible();
                }
            }
        }

        protected internal bool ShouldSerializeVisible()
        {
            return Visible != VisibleDefault;
        }
        protected internal void ResetVisible()
        {
            Visible = VisibleDefault;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public  bool VisibleDefault
        {
            get { return _visibleDefault; }
            // Unlike ToolTipDefault, this setter only stores the value and leaves Visible
            // unchanged. It changes only what ShouldSerializeVisible counts as non-default.
            set { _visibleDefault = value; }
        }

    }
}
