using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Defines the SlicerTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-slicer")]
    public class SlicerTagHelper : ControlTagHelper<Slicer>
    {
        /// <summary>
        /// Gets or sets the name of the PivotField associated with this slicer.
        /// </summary>
        /// <remarks>
        /// This should match the name of one of the fields in the pivot engine 
        /// associated with the slicer.
        /// </remarks>
        public string Field
        {
            // This name is not checked against the engine's fields here. A mismatch passes through
            // unchanged.
            get { return this.TObject.Field; }
            set { this.TObject.Field = value; }
        }
        
        /// <summary>
        /// Gets or sets the text to be displayed on the Slicer's header.
        /// </summary>
        /// <remarks>
        /// If this value is not set, then the slicer will display the name of 
        /// the associated field.
        /// </remarks>
        public string Header
        {
            // Null or empty values are forwarded as given. The fallback to the field name
            // described above is left to the control.
            get { return this.TObject.Header; }
            set { this.TObject.Header = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the Slicer should show its 
        /// header.
        /// </summary>
        public bool ShowHeader
        {
            get { return this.TObject.ShowHeader; }
            set { this.TObject.ShowHeader = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the individual items in this 
        /// slicer should have checkboxes next to them.
        /// </summary>
        /// <remarks>
        /// If ShowCheckboxes is set to False, then individual items are clickable.
        /// If ShowCheckboxes is set to True, then clicking on individual items 
        /// has no effect.
        /// </remarks>
        public bool ShowCheckboxes
        {
            get { return this.TObject.ShowCheckboxes; }
            set { this.TObject.ShowCheckboxes = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether this slicer should allow 
        /// multiple selection.
        /// </summary>
        /// <remarks>
        /// You should set ShowCheckboxes to true when using the slicers in 
        /// multiple selection mode.
        /// </remarks>
        public bool MultiSelect
        {
            // The advice to pair this with ShowCheckboxes is not enforced here; either flag can be
            // set without the other.
            get { return this.TObject.MultiSelect; }
            set { this.TObject.MultiSelect = value; }
        }
        
        /// <summary>
        /// Gets or sets the ID of the PivotEngine to be connected to this slicer. 
        /// </summary>
        public string PivotEngineId
        {
            // Only the ID string is stored. Resolving it to an engine happens elsewhere, so a
            // wrong ID is not caught at this point.
            get { return this.TObject.PivotEngineId; }
            set { this.TObject.PivotEngineId = value; }
        }
    }
}
