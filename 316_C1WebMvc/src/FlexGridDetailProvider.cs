using System.Linq;
using System.Linq.Expressions;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a helper class that is used to declare bindings, events and options for the <see cref="FlexGridDetailProvider{T}"/>.
    /// </summary>
    [C1TagHelperName("bratetra-detail")]
    public class FlexGridDetailProvider<T> : Extender
    {
        /// <summary>
        /// Nothing is set here, so every option keeps its type default, for example 0 for
        /// MaxHeight, false for IsAnimated and null for the function names.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called to create a detail cell.
        /// </summary>
        public string CreateDetailCell { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the mode that determines when the detail rows are shown.
        /// </summary>
        public C1.Web.Mvc.Grid.DetailVisibilityMode DetailVisibilityMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the maximum height of the detail rows.
        /// </summary>
        public int MaxHeight { get; set; }
        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called to determine whether 
        /// a row has a detail row, or not.
        /// </summary>
        public string RowHasDetail { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the ID for the script template to used for detail row.
        /// </summary>
        [C1TagHelperIsAttribute(false)]
        public string DetailRowTemplateId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the content of the template used for detail row.
        /// </summary>
        [C1TagHelperIsAttribute(false)]
        public string DetailRowTemplateContent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called before removing a detail cell 
        /// from DOM.
        /// </summary>
        public string DisposeDetailCell { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the detail rows are animated when shown/hidden.
        /// </summary>
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets and sets value indicating the toggle behavior of expand/collapse of detail rows for key action enter
        /// </summary>
        [C1Ignore]
        public C1.Web.Mvc.GridDetail.KeyAction KeyActionEnter { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridDetailProvider{T}"/> class.
        /// </summary>
        public FlexGridDetailProvider(FlexGridBase<T> grid)
            : base(grid)
        {
            // The grid is passed to the base Extender before this runs, and unlike FlexGridFilter
            // no null check is made here.
            Initialize();
        }
    }
}
