/*
 * Groups the viewer's seven context-menu buttons as ButtonActionElement properties for the
 * designer. The internal constructor wraps each prebuilt context-menu item of the viewer in an
 * element bound to its action. Each element tags its item and registers with the viewer as it is
 * built. Each property is serialized as content, so the designer writes the element's own changed
 * properties rather than creating a new instance. A matching ShouldSerializeX method decides,
 * through Util.ShouldSerializeObject, whether the whole element is written.
 */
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
    /// Contain all elements for ContextMenu in the FlexViewer control.
    /// </summary>
    [TypeConverter(typeof(UnsortedExpandableConverter))]
    public class ContextMenuElements
    {
        ButtonActionElement _copyText;
        ButtonActionElement _deselectAll;
        ButtonActionElement _selectAll;
        ButtonActionElement _selectTool;
        ButtonActionElement _zoomIn;
        ButtonActionElement _zoomOut;
        ButtonActionElement _findText;

        /// <summary>
        /// The viewer's context-menu items must exist before this runs, because each element
        /// constructor reads its item's tooltip and text. All seven elements use the default
        /// arguments, so none is marked for the minimized ribbon and all start visible.
        /// </summary>
        internal ContextMenuElements(C1FlexViewer fv)
        {
            // The fields are assigned only here, so each property returns the same element for the
            // life of this object.
            _copyText = new ButtonActionElement(fv, fv._ctxCopyButton, FlexViewerAction.CopyText);
            _deselectAll = new ButtonActionElement(fv, fv._ctxDeselectAllButton, FlexViewerAction.DeselectAll);
            _selectAll = new ButtonActionElement(fv, fv._ctxSelectAllButton, FlexViewerAction.SelectAll);
            _selectTool = new ButtonActionElement(fv, fv._ctxSelectToolButton, FlexViewerAction.SelectTextTool);
            _zoomIn = new ButtonActionElement(fv, fv._ctxZoomInButton, FlexViewerAction.ZoomIn);
            _zoomOut = new ButtonActionElement(fv, fv._ctxZoomOutButton, FlexViewerAction.ZoomOut);
            _findText = new ButtonActionElement(fv, fv._ctxFindTextButton, FlexViewerAction.FindText);
        }

        /// <summary>Gets the element for the CopyText action.</summary>
        [C1Description("ContextMenuElements.CopyText", "Gets the element for the CopyText action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonActionElement CopyText
        {
            get { return _copyText; }
        }
        /// <summary>
        /// The component-model convention pairs this method with the CopyText property by name.
        /// Method names must follow the property names, not the field names.
        /// </summary>
        protected bool ShouldSerializeCopyText()
        {
            return Util.ShouldSerializeObject(_copyText);
        }

        /// <summary>Gets the element for the DeselectAll action.</summary>
        [C1Description("ContextMenuElements.DeselectAll", "Gets the element for the DeselectAll action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonActionElement DeselectAll
        {
            get { return _deselectAll; }
        }
        protected bool ShouldSerializeDeselectAll()
        {
            return Util.ShouldSerializeObject(_deselectAll);
        }


        /// <summary>Gets the element for the SelectAll action.</summary>
        [C1Description("ContextMenuElements.SelectAll", "Gets the element for the SelectAll action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonActionElement SelectAll
        {
            get { return _selectAll; }
        }
        protected bool ShouldSerializeSelectAll()
        {
            return Util.ShouldSerializeObject(_selectAll);
        }



        /// <summary>Gets the element for the SelectTextTool action.</summary>
        [C1Description("ContextMenuElements.SelectTextTool", "Gets the element for the SelectTextTool action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonActionElement SelectTextTool
        {
            get { return _selectTool; }
        }
        /// <summary>
        /// This is named after the SelectTextTool property rather than the _selectTool field, which
        /// is what lets the designer find it.
        /// </summary>
        protected bool ShouldSerializeSelectTextTool()
        {
            return Util.ShouldSerializeObject(_selectTool);
        }



        /// <summary>Gets the element for the ZoomIn action.</summary>
        [C1Description("ContextMenuElements.ZoomIn", "Gets the element for the ZoomIn action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonActionElement ZoomIn
        {
            get { return _zoomIn; }
        }
        /// <summary>
        /// ZoomIn and ZoomOut wrap separate context-menu items, so their settings are checked and
        /// serialized independently.
        /// </summary>
        protected bool ShouldSerializeZoomIn()
        {
            return Util.ShouldSerializeObject(_zoomIn);
        }

        /// <summary>Gets the element for the ZoomOut action.</summary>
        [C1Description("ContextMenuElements.ZoomOut", "Gets the element for the ZoomOut action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonActionElement ZoomOut
        {
            get { return _zoomOut; }
        }
        protected bool ShouldSerializeZoomOut()
        {
            return Util.ShouldSerializeObject(_zoomOut);
        }
        
        /// <summary>Gets the element for the FindText action.</summary>
        [C1Description("ContextMenuElements.FindText", "Gets the element for the FindText action.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(GenericExpandableConverter))]
        public ButtonActionElement FindText
        {
            get { return _findText; }
        }
        protected bool ShouldSerializeFindText()
        {
            return Util.ShouldSerializeObject(_findText);
        }
    }
}
