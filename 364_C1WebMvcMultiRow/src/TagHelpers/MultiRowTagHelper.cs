/*
 * Holds one process-wide license key in a mutable public static field.
 */
using System.ComponentModel;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.MultiRow.TagHelpers
{
    /// <summary>
    /// Razor reports an error for any nested tag not in this list, so a new child element must have
    /// its tag name added here.
    /// </summary>
    [RestrictChildren("c1-multi-row-cell-group", "bratetra-cell-template", "c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "bratetra-group-panel", "bratetra-filter")]
    [HtmlTargetElement("c1-multi-row")]
    public class MultiRowTagHelper : FlexGridBaseTagHelper<object, MultiRow<object>>
    {
        #region ** obsolete
        /// <summary>
        /// Razor never fills this from markup. Being an auto-property, any value set in code stays
        /// on the helper and is not copied to TObject here.
        /// </summary>
        [HtmlAttributeNotBound, EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingColumnOver { get; set; }

        [HtmlAttributeNotBound, EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingRowOver { get; set; }
        #endregion

        #region ** obsolete
        /// <summary>
        /// EditorBrowsable only hides the member from completion. The attribute can still be bound
        /// from markup, and the value goes to TObject.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoGenerateColumns
        {
            get { return TObject.AutoGenerateColumns; }
            set { TObject.AutoGenerateColumns = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AllowDragging AllowDragging
        {
            get { return TObject.AllowDragging; }
            set { TObject.AllowDragging = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AllowMerging AllowMerging
        {
            get { return TObject.AllowMerging; }
            set { TObject.AllowMerging = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ChildItemsPath
        {
            get { return TObject.ChildItemsPath; }
            set { TObject.ChildItemsPath = value; }
        }

        /// <summary>
        /// The dragging-event attributes map to the model's OnClient properties, and the string is
        /// stored as written.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggedColumn
        {
            get { return TObject.OnClientDraggedColumn; }
            set { TObject.OnClientDraggedColumn = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggedRow
        {
            get { return TObject.OnClientDraggedRow; }
            set { TObject.OnClientDraggedRow = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingColumn
        {
            get { return TObject.OnClientDraggingColumn; }
            set { TObject.OnClientDraggingColumn = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingRow
        {
            get { return TObject.OnClientDraggingRow; }
            set { TObject.OnClientDraggingRow = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ColumnLayout
        {
            get { return TObject.ColumnLayout; }
            set { TObject.ColumnLayout = value; }
        }
        #endregion

        #region ** options

        /// <summary>
        /// This override stays visible to editors, unlike the ones above, and forwards to the same
        /// TObject property.
        /// </summary>
        public override bool NewRowAtTop
        {
            get { return TObject.NewRowAtTop; }
            set { TObject.NewRowAtTop = value; }
        }

        public bool CenterHeadersVertically
        {
            get { return TObject.CenterHeadersVertically; }
            set { TObject.CenterHeadersVertically = value; }
        }

        /// <summary>
        /// Nullable so that leaving the attribute out passes null to the model, rather than forcing
        /// true or false.
        /// </summary>
        public bool? CollapsedHeaders
        {
            get { return TObject.CollapsedHeaders; }
            set { TObject.CollapsedHeaders = value; }
        }

        public bool ShowHeaderCollapseButton
        {
            get { return TObject.ShowHeaderCollapseButton; }
            set { TObject.ShowHeaderCollapseButton = value; }
        }

        /// <summary>
        /// Both collapse-event strings are stored unchanged on TObject's OnClient properties.
        /// </summary>
        public string CollapsedHeadersChanging
        {
            get { return TObject.OnClientCollapsedHeadersChanging; }
            set { TObject.OnClientCollapsedHeadersChanging = value; }
        }

        public string CollapsedHeadersChanged
        {
            get { return TObject.OnClientCollapsedHeadersChanged; }
            set { TObject.OnClientCollapsedHeadersChanged = value; }
        }
        #endregion
    }
}
