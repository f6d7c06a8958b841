using System.Linq;
using System.ComponentModel;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Defines the PivotGridTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-pivot-grid")]
    [RestrictChildren("bratetra-cell-template")]
    public class PivotGridTagHelper : C1.Web.Mvc.TagHelpers.FlexGridBaseTagHelper<object, PivotGrid>
    {
        /// <summary>
        /// Gets or sets a value indicating whether double-clicking value cells creates 
        /// a DetailView object that shows the data that was aggregated to create 
        /// the value.
        /// </summary>
        public bool ShowDetailOnDoubleClick
        {
            // Each of these properties forwards straight to the wrapped PivotGrid (TObject), so
            // the helper keeps no copy of its own and the getter always reflects the control's
            // current value.
            get { return this.TObject.ShowDetailOnDoubleClick; }
            set { this.TObject.ShowDetailOnDoubleClick = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the default row and header context 
        /// menu should be disabled.
        /// </summary>
        public bool CustomContextMenu
        {
            get { return this.TObject.CustomContextMenu; }
            set { this.TObject.CustomContextMenu = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sorting glyphs should be 
        /// displayed in the 
        /// RowHeaders grid.
        /// </summary>
        public bool ShowRowFieldSort
        {
            get { return this.TObject.ShowRowFieldSort; }
            set { this.TObject.ShowRowFieldSort = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pivot grid's subtotals 
        /// should be shown in collapsed state.
        /// </summary>
        /// <remarks>
        /// Since the subtotal rows/columns are removed when collapsing,
        /// the value subtotals are not shown when the grid is collapsed.
        /// </remarks>
        public bool CollapsibleSubtotals
        {
            // This only forwards the flag. Per the remarks, collapsed groups drop their subtotal
            // rows and columns, so value subtotals stay hidden while collapsed regardless of this
            // setting.
            get { return this.TObject.CollapsibleSubtotals; }
            set { this.TObject.CollapsibleSubtotals = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the header cells 
        /// should be vertically centered on the pivot grid.
        /// </summary>
        public bool CenterHeadersVertically
        {
            get { return this.TObject.CenterHeadersVertically; }
            set { this.TObject.CenterHeadersVertically = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the column field header 
        /// should be displayed.
        /// </summary>
        public bool ShowColumnFieldHeaders
        {
            get { return this.TObject.ShowColumnFieldHeaders; }
            set { this.TObject.ShowColumnFieldHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the row field header 
        /// should be displayed.
        /// </summary>
        public bool ShowRowFieldHeaders
        {
            get { return this.TObject.ShowRowFieldHeaders; }
            set { this.TObject.ShowRowFieldHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value field header 
        /// should be displayed.
        /// </summary>
        public bool ShowValueFieldHeaders
        {
            get { return this.TObject.ShowValueFieldHeaders; }
            set { this.TObject.ShowValueFieldHeaders = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating how the UI for row and column group 
        /// totals should look.
        /// </summary>
        /// <remarks>
        /// The complete grid should look like an OLAP tabular report.
        /// </remarks>
        public bool OutlineMode
        {
            // Forwarded unchanged to the control, which decides how the outline layout is drawn.
            get { return this.TObject.OutlineMode; }
            set { this.TObject.OutlineMode = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether and how cells should be merged 
        /// when they contain the same data.
        /// </summary>
        public override AllowMerging AllowMerging
        {
            // This overrides the base property so the value lands on the PivotGrid instance rather
            // than in base-class storage.
            get { return this.TObject.AllowMerging; }
            set { this.TObject.AllowMerging = value; }
        }
        
        /// <summary>
        /// Gets or sets a value that indicates the distance between shaded rows.
        /// </summary>
        public override int AlternatingRowStep
        {
            // No range check is made here, so any int, including zero or a negative number,
            // reaches the control as given.
            get { return this.TObject.AlternatingRowStep; }
            set { this.TObject.AlternatingRowStep = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the grid is read-only or allows editing.
        /// </summary>
        public override bool IsReadOnly
        {
            // Forwarded like the other overrides. Editing members such as AllowAddNew and
            // AllowDelete below are marked HtmlAttributeNotBound, so markup cannot turn them on
            // for this element.
            get { return this.TObject.IsReadOnly; }
            set { this.TObject.IsReadOnly = value; }
        }
        
        /// <summary>
        /// Sets ID of data source from which the tag helper generates bound data.
        /// </summary>
        public override string ItemsSourceId { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowAddNew { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AllowDelete { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override AllowDragging AllowDragging { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoClipboard { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool AutoGenerateColumns { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string BeginningEdit { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string CellEditEnded { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string CellEditEnding { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ChildItemsPath { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ColumnFootersRowHeaderText { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ColumnLayout { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Copied { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Copying { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool DeferResizing { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DeletedRow { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DeletingRow { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggedColumn { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggedRow { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingColumn { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingColumnOver { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingRow { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string DraggingRowOver { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GroupCollapsedChanged { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GroupCollapsedChanging { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GroupHeaderFormat { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ImeEnabled { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool NewRowAtTop { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Pasted { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string PastedCell { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string Pasting { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string PastingCell { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string PrepareCellForEdit { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool PreserveOutlineState { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool PreserveSelectedState { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string RowAdded { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string RowEditEnded { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string RowEditEnding { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string RowEditStarted { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string RowEditStarting { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShowErrors { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShowGroups { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShowColumnFooters { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int TreeIndent { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ValidateEdits { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool ShowAlternatingRows { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string GroupBy { get; set; }
        
        /// <summary>
        /// This property is not settable via markup (use lambda expressions when calling the helper in views or pages).
        /// </summary>
        [HtmlAttributeNotBound]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string OrderBy { get; set; }
    }
}
