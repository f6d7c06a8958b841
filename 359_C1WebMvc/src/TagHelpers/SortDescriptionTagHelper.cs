/*
 * Binds the c1-sort-description element to a sort description stored under SortDescriptions,
 * naming the property to sort by and the sort direction.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-sort-description")]
    public class SortDescriptionTagHelper : SettingTagHelper<SortDescription>
    {
        private string _collectionName = "SortDescriptions";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Ascending passes false, not true, as its default argument.
        /// </summary>
        public bool Ascending
        {
            get { return InnerHelper.GetPropertyValue<bool>("Ascending", false); }
            set { InnerHelper.SetPropertyValue("Ascending", value); }
        }

        public string Property
        {
            get { return InnerHelper.GetPropertyValue<string>("Property", null); }
            set { InnerHelper.SetPropertyValue("Property", value); }
        }
    }
}
