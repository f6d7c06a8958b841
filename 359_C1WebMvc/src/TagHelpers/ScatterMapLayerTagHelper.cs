using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the scatter map layer class.
    /// </summary>
    [HtmlTargetElement("c1-scatter-map-layer")]
    public class ScatterMapLayerTagHelper : ExtraMapLayerTagHelper<object, ScatterMapLayer<object>>
    {
        /// <summary>
        /// Scatter layers join the map's Layers collection.
        /// </summary>
        private string _collectionName = "Layers";
        /// <summary>
        /// Gets the name of collection property.
        /// </summary>
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets the default size (in pixels) of markers of each shape in this layer.
        /// </summary>
        /// <value>
        /// The size of markers displayed on each shape in this layer.
        /// </value>
        public int SymbolSize
        {
            // The three size settings read as 0 when not set; no check keeps the minimum below the
            // maximum.
            get { return InnerHelper.GetPropertyValue<int>("SymbolSize", 0); }
            set { InnerHelper.SetPropertyValue("SymbolSize", value); }
        }
        /// <summary>
        /// Gets or sets the minimum size (in pixels) of markers of each shape in this layer.
        /// </summary>
        /// <value>
        /// The minimum size to use when rendering a symbol for each shape in this layer.
        /// </value>
        public int SymbolMinSize
        {
            get { return InnerHelper.GetPropertyValue<int>("SymbolMinSize", 0); }
            set { InnerHelper.SetPropertyValue("SymbolMinSize", value); }
        }
        /// <summary>
        /// Gets or sets the maximum size (in pixels) of markers of each shape in this layer.
        /// </summary>
        /// <value>
        /// The maximum size to use when rendering a symbol for each shape in this layer.
        /// </value>
        public int SymbolMaxSize
        {
            get { return InnerHelper.GetPropertyValue<int>("SymbolMaxSize", 0); }
            set { InnerHelper.SetPropertyValue("SymbolMaxSize", value); }
        }
        /// <summary>
        /// Gets or sets the name of property of shape object that determines the size of the marker for each shape.
        /// </summary>
        /// <value>
        /// The binding name of marker size property, such as 'size' when size values are provided in data pairs like: { name: "name1", size: 4 }.
        /// </value>
        public string Binding
        {
            // Names the data field that sets marker size; for example, with items such as { name:
            // "name1", size: 4 }, Binding is "size".
            get { return InnerHelper.GetPropertyValue<string>("Binding", null); }
            set { InnerHelper.SetPropertyValue("Binding", value); }
        }
    }
}
