using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.Grid;
using C1.JsonNet;
using System.Web;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the FlexGridDetailExtender Extender control.
    /// </summary>
    [WebResources.Scripts(typeof(WebResources.GridExDefinitions.Detail))]
    public class FlexGridDetailProvider<T> : Extender
    {
        /// <summary>
        /// Empty body. All properties keep their type defaults, such as 0 for MaxHeight and null
        /// for the script strings, until page code sets them.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a JavaScript function that is called when a detail cell is created.
        /// <para>The function will receive these parameters: </para>
        /// <para>s, ctx.</para>
        /// <para>1.s: The FlexGridDetailProvider instance that raised the event.</para>
        /// <para>2.ctx: An object with information about the detail cell being created.</para>
        /// <para>Use this function to customize the contents of the detail cell.</para>
        /// </summary>
        [JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
        public string CreateDetailCell { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates when the detail rows should be displayed,
        /// if the <see cref="RowHasDetail"/> property is specified.
        /// </summary>
        public DetailVisibilityMode DetailVisibilityMode { get; set; }

        /// <summary>
        /// Gets or sets the maximum height for detail rows, in pixels.
        /// </summary>
        public int MaxHeight { get; set; }

        /// <summary>
        /// Gets or sets a JavaScript function or expression that determines whether a row has
        /// a detail section.This allows you to show the detail section for some rows only.
        /// <para>Use this function or property to display expand/collapse buttons only for rows that have a detail section.</para>
        /// <para>If you assign a function to this property, the function will be called with a
        /// GridRow object as the parameter, and the function should return true or false.</para>
        /// </summary>
        [JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
        public string RowHasDetail { get; set; }

        /// <summary>
        /// Gets or Sets the id of the template element used to create detail content.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter), true)]
        public string DetailRowTemplateId { get; set; }

        /// <summary>
        /// Gets or Sets the content to be displayed for each detail row.
        /// The valid values of the -data token are standard KnockoutJS syntax.
        /// </summary>
        [JsonConverter(typeof(TemplateConverter))]
        public string DetailRowTemplateContent { get; set; }

        /// <summary>
        /// Gets or sets A JavaScript function that is called when a detail cell is disposed.
        /// <para>The function will receive these parameters: </para>
        /// <para>s, ctx.</para>
        /// <para>1.s: The FlexGridDetailProvider instance that raised the event.</para>
        /// <para>2.ctx: An object with information about the detail cell being disposed.</para>
        /// </summary>
        [JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
        public string DisposeDetailCell { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether the detail rows should be animated when shown and hidden.
        /// </summary>
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets A value that indicates the action that happens when the user presses the enter key.
        /// </summary>
        public GridDetail.KeyAction KeyActionEnter { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FlexGridDetailProvider{T}"/> class.
        /// </summary>
        /// <param name="grid">The UIElement value of object.</param>
        public FlexGridDetailProvider(FlexGridBase<T> grid) : base(grid)
        {
            // Runs after the base Extender has attached the provider to the grid passed in.
            Initialize();
        }

        /// <summary>
        /// Module path for the client detail provider under the grid namespace. The trailing dot is
        /// needed because the type name is appended to form the client constructor path.
        /// </summary>
        internal override string ClientSubModule => "grid.detail.";
    }
}
