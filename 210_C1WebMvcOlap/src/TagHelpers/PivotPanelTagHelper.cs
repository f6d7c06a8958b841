using System.Linq;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Defines the PivotPanelTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-pivot-panel")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "c1-pivot-engine", "c1-pivot-field-collection", "c1-view-field-collection")]
    public class PivotPanelTagHelper : ControlTagHelper<PivotPanel>
    {
        /// <summary>
        /// Sets ID of data source from which the tag helper generates bound data.
        /// </summary>
        public string ItemsSourceId
        {
            // Stored on the PivotPanel itself, so reading it back gives whatever the control
            // currently holds.
            get { return this.TObject.ItemsSourceId; }
            set { this.TObject.ItemsSourceId = value; }
        }
        
        /// <summary>
        /// Occurs when the list of data items used to build the PivotGrid changes.
        /// </summary>
        public string ItemsSourceChanged
        {
            // The string is handed to the control unchanged as the client-side handler for this
            // event; nothing here checks that it names an existing function.
            get { return this.TObject.OnClientItemsSourceChanged; }
            set { this.TObject.OnClientItemsSourceChanged = value; }
        }
        
        /// <summary>
        /// Occurs when a member of the ViewDefinition array changes.
        /// </summary>
        public string ViewDefinitionChanged
        {
            get { return this.TObject.OnClientViewDefinitionChanged; }
            set { this.TObject.OnClientViewDefinitionChanged = value; }
        }
        
        /// <summary>
        /// Occurs before the view is updated.
        /// </summary>
        public string UpdatingView
        {
            get { return this.TObject.OnClientUpdatingView; }
            set { this.TObject.OnClientUpdatingView = value; }
        }
        
        /// <summary>
        /// Occurs after the view has been updated.
        /// </summary>
        public string UpdatedView
        {
            get { return this.TObject.OnClientUpdatedView; }
            set { this.TObject.OnClientUpdatedView = value; }
        }
        
        /// <summary>
        /// Gets or sets a Base-64-encoded string containing the view definition of the PivotGrid, 
        /// which lists the fields together with their total types (TotalTypeEnum) and sort directions (SortDirectionEnum enumeration values).
        /// Use this property in case you want to create a json string on the client and then pass it to the C1PivotGrid control.
        /// </summary>
        public string ViewDefinition
        {
            // Passed through as is, with no decoding or validation at this point, so malformed
            // text only surfaces wherever the control consumes it.
            get { return this.TObject.ViewDefinition; }
            set { this.TObject.ViewDefinition = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether removing fields should be restricted and the attempts should provoke leaving a copy of the task to indicate the original position.
        /// </summary>
        public bool? RestrictDragging
        {
            // Nullable so that leaving the attribute off (null) stays distinct from an explicit
            // false.
            get { return this.TObject.RestrictDragging; }
            set { this.TObject.RestrictDragging = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether to show sorting glyphs next to the field headers in the tasks.
        /// </summary>
        public bool ShowFieldIcons
        {
            get { return this.TObject.ShowFieldIcons; }
            set { this.TObject.ShowFieldIcons = value; }
        }
        
        /// <summary>
        /// Gets or sets value determining whether PivotGrid analysis should be updated immediately or wait for the Update button to be pressed.
        /// </summary>
        public bool DeferredUpdate
        {
            get { return this.TObject.DeferredUpdate; }
            // Only the flag is forwarded here; when updates actually run is decided by the
            // control.
            set { this.TObject.DeferredUpdate = value; }
        }
    }
}
