/*
 * Binds the bratetra-selector element to a Selector over object data, keeping the base attributes
 * and the Extenders collection name.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("bratetra-selector")]
    public class SelectorTagHelper : SelectorBaseTagHelper<object, Selector<object>>
    {
        private string _collectionName = "Extenders";
        protected override string CollectionName => _collectionName;
    }
}
