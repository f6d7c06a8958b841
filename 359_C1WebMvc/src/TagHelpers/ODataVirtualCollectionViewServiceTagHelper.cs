/*
 * Binds the c1-odata-virtual-source element to an OData virtual collection view service; it adds
 * no attributes and only names its collection ODataVirtualCollectionViewServices.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-odata-virtual-source")]
    public class ODataVirtualCollectionViewServiceTagHelper : BaseODataCollectionViewServiceTagHelper<object, ODataVirtualCollectionViewService<object>>
    {
        private string _collectionName = "ODataVirtualCollectionViewServices";
        protected override string CollectionName => _collectionName;
    }
}
