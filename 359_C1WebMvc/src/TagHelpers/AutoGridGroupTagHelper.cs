using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Only auto grid tiles may appear inside a group.
    /// </summary>
    [HtmlTargetElement("c1-auto-grid-group")]
    [RestrictChildren("c1-auto-grid-tile")]
    public class AutoGridGroupTagHelper : GroupTagHelper<AutoGridGroup>
    {
        /// <summary>
        /// Tiles are added to the group's "Items" collection.
        /// </summary>
        private string _collectionName = "Items";
        /// <summary>
        /// Gets a string containing the name of the collection that contains the child tiles.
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
