/*
 * Binds the c1-auto-grid-tile element to an AutoGridTile, declaring no child-element restriction
 * of its own.
 */
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-auto-grid-tile")]
    public class AutoGridTileTagHelper : GridTileTagHelper<AutoGridTile>
    {
        /// <summary>
        /// Returned as CollectionName; this class never reassigns it.
        /// </summary>
        private string _collectionName = "Children";
        /// <summary>
        /// Gets a string.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
    }
}
