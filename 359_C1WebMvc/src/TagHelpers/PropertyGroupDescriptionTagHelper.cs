/*
 * Binds the c1-property-group-description element to a group description that groups by a named
 * property, stored under GroupDescriptions.
 */
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    [HtmlTargetElement("c1-property-group-description")]
    public class PropertyGroupDescriptionTagHelper : GroupDescriptionTagHelper<PropertyGroupDescription>
    {
        private string _collectionName = "GroupDescriptions";
        protected override string CollectionName => _collectionName;

        public string PropertyName
        {
            get { return InnerHelper.GetPropertyValue<string>("PropertyName", null); }
            set { InnerHelper.SetPropertyValue("PropertyName", value); }
        }

        /// <summary>
        /// ClientConverter is kept as a string with a null default argument, and this class neither
        /// resolves nor checks it.
        /// </summary>
        public string ClientConverter
        {
            get { return InnerHelper.GetPropertyValue<string>("ClientConverter", null); }
            set { InnerHelper.SetPropertyValue("ClientConverter", value); }
        }
    }
}
