/*
 * Binds the c1-odata-source element, which may hold property group and sort description children,
 * to an OData collection view service kept under the ODataCollectionViewServices collection name.
 * Four boolean attributes pass through InnerHelper by property name, each with false as the
 * default argument.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-odata-source")]
    [RestrictChildren("c1-property-group-description", new[] { "c1-sort-description" })]
    public class ODataCollectionViewServiceTagHelper : BaseODataCollectionViewServiceTagHelper<object, ODataCollectionViewService<object>>
    {
        private string _collectionName = "ODataCollectionViewServices";
        protected override string CollectionName => _collectionName;

        // PageOnServer, SortOnServer and FilterOnServer are stored independently, and nothing here
        // ties one to another, so setting one leaves the others untouched.
        public bool PageOnServer
        {
            get { return InnerHelper.GetPropertyValue<bool>("PageOnServer", false); }
            set { InnerHelper.SetPropertyValue("PageOnServer", value); }
        }
        public bool SortOnServer
        {
            get { return InnerHelper.GetPropertyValue<bool>("SortOnServer", false); }
            set { InnerHelper.SetPropertyValue("SortOnServer", value); }
        }
        public bool FilterOnServer
        {
            get { return InnerHelper.GetPropertyValue<bool>("FilterOnServer", false); }
            set { InnerHelper.SetPropertyValue("FilterOnServer", value); }
        }
        public bool DeferCommits
        {
            get { return InnerHelper.GetPropertyValue<bool>("DeferCommits", false); }
            set { InnerHelper.SetPropertyValue("DeferCommits", value); }
        }
    }
}
