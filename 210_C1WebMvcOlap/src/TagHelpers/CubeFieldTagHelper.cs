using System.Collections.Generic;
using C1.Web.Mvc.TagHelpers;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Razor;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    /// Defines the CubeFieldTagHelper.
    /// </summary>
    [HtmlTargetElement("c1-cube-field")]
    [RestrictChildren("c1-pivot-filter", "c1-cube-field")]
    public class CubeFieldTagHelper : PivotFieldBaseTagHelper<CubeField>
    {
        /// <summary>
        /// Defaults to "Items". SetCollectionName can replace it so the parent can place this field
        /// in a different collection.
        /// </summary>
        private string _collectionName = "Items";
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets the dimension in the CubeService associated with this field.
        /// </summary>
        public DimensionType DimensionType
        {
            // When the attribute is absent, the getter falls back to DimensionType.Dimension
            // rather than the enum's zero value.
            get { return InnerHelper.GetPropertyValue("DimensionType", DimensionType.Dimension); }
            set { InnerHelper.SetPropertyValue("DimensionType", value); }
        }
        
        /// <summary>
        /// Gets an IList(Of CubeField) containing the subfields associated with this field.
        /// </summary>
        /// <remarks>
        /// A subfield is a field that has another nested field within it. For example, 
        /// if your dimension is Location, then it might contain one subfield called City, 
        /// which itself contains one subfield called Neighborhood.
        /// 
        /// Each subfield can contain many items, as long as you ensure their names are unique.
        /// </remarks>
        public IList<CubeField> SubFields
        {
            // Returns null, not an empty list, when no subfields were set, so callers must check
            // for null before iterating.
            get { return InnerHelper.GetPropertyValue<IList<CubeField>>("SubFields", null); }
            set { InnerHelper.SetPropertyValue("SubFields", value); }
        }

        internal override void SetCollectionName(string name)
        {
            // The name is stored without checks, and a null name is accepted as is.
            _collectionName = name;
        }
    }
}
