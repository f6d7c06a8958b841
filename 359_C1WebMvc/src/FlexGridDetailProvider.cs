using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
#region NamespaceImports
#endregion

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the extender for FlexGrid to show detail content for rows.
    /// </summary>
    [Scripts(typeof(GridExDefinitions.Detail))]
    public class FlexGridDetailProvider<T> : Extender
    {
        /// <summary>
        /// Prefix that selects the client script module for detail rows.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "grid.detail.";
            }
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the function to create custom DOM object for detail cell.
        /// </summary>
        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string CreateDetailCell
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the mode that shows or hides the detail row.
        /// </summary>
        public C1.Web.Mvc.Grid.DetailVisibilityMode DetailVisibilityMode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum detail row height.
        /// If both row.height and the value is set, the actual maximum height is the greater one.
        /// </summary>
        public int MaxHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function to check if a row has detail.
        /// </summary>
        /// <returns>Returns true if should show the detail row, otherwise false.</returns>
        /// <remarks>
        /// This option is used only when DetailVisibilityMode = DetailVisibilityMode.ShowWhenGroupExpanded
        /// to show detail for normal rows.
        /// </remarks>
        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string RowHasDetail
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the id selector for the content of detail row.
        /// </summary>
        [C1.JsonNet.JsonConverter(typeof(C1.Web.Mvc.Serialization.TemplateConverter), true)]
        public string DetailRowTemplateId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the content of detail row. 
        /// </summary>
        [C1.JsonNet.JsonConverter(typeof(C1.Web.Mvc.Serialization.TemplateConverter))]
        public string DetailRowTemplateContent
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the function to dispose custom DOM object for detail cell.
        /// </summary>
        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string DisposeDetailCell
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to animate detail height changing.
        /// </summary>
        public bool IsAnimated
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the action type when pressing ENTER key.
        /// </summary>
        public C1.Web.Mvc.GridDetail.KeyAction KeyActionEnter
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridDetailProvider{T}"/> class.
        /// </summary>
        /// <param name="grid">
        /// The grid to be extended.
        /// </param>
        public FlexGridDetailProvider(FlexGridBase<T> grid) : base(grid)
        {
            Initialize();
        }

    }
}
