using System.Collections.Generic;
using C1.Web.Mvc.TagHelpers;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Defines the PivotFieldTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-pivot-field")]
    [RestrictChildren("c1-pivot-filter", "c1-pivot-field")]
    public class PivotFieldTagHelper : PivotFieldBaseTagHelper<PivotField>
    {
        /// <summary>
        /// Defaults to "Items". A parent can redirect the field through SetCollectionName.
        /// </summary>
        private string _collectionName = "Items";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets an IList(Of PivotField) containing the subfields associated with this field.
        /// </summary>
        /// <remarks>
        /// A subfield is a field that has another nested field within it. For example, 
        /// if your dimension is Location, then it might contain one subfield called City, 
        /// which itself contains one subfield called Neighborhood.
        /// 
        /// Each subfield can contain many items, as long as you ensure their names are unique.
        /// </remarks>
        public IList<PivotField> SubFields
        {
            // Null when unset, not an empty list.
            get { return InnerHelper.GetPropertyValue<IList<PivotField>>("SubFields", null); }
            set { InnerHelper.SetPropertyValue("SubFields", value); }
        }

        internal override void SetCollectionName(string name)
        {
            // The name replaces the "Items" default without any validation.
            _collectionName = name;
        }
    }
}
