using System.Linq.Expressions;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Contains logic for FlowTileTagHelper
    /// </summary>
    [HtmlTargetElement("c1-flow-tile")]
    public class FlowTileTagHelper : TileTagHelper<FlowTile>
    {
        /// <summary>
        /// Tiles go into the enclosing layout's Items collection.
        /// </summary>
        private string _collectionName = "Items";
        protected override string CollectionName
        {
            get { return _collectionName; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="FlowTile"/> can be resized by the user.
        /// </summary>
        public bool AllowResize
        {
            get { return InnerHelper.GetPropertyValue<bool>(nameof(AllowResize), false); }
            set { InnerHelper.SetPropertyValue(nameof(AllowResize), value); }
        }

        /// <summary>
        /// Gets or sets the width of the <see cref="FlowTile"/>.
        /// This is a dependency property.
        /// </summary>
        public int? Width
        {
            // This is nullable, so an unset width reads as null and stays distinct from an
            // explicit 0. No range check is made here.
            get { return InnerHelper.GetPropertyValue<int?>(nameof(Width), null); }
            set { InnerHelper.SetPropertyValue(nameof(Width), value); }
        }

        /// <summary>
        /// Gets or sets the height of the rectangle that defines the area used by the <see cref="FlowTile"/>.
        /// This is a dependency property.
        /// </summary>
        public int? Height
        {
            // Height follows the same rule as Width: null means not set, and the value is not
            // range-checked.
            get { return InnerHelper.GetPropertyValue<int?>(nameof(Height), null); }
            set { InnerHelper.SetPropertyValue(nameof(Height), value); }
        }
    }
}
