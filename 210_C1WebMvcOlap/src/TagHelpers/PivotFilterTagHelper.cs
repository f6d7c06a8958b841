using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    ///  Exposes the <see cref="PivotFilter"/> properties to be set from <see cref="PivotFilterTagHelper"/>.
    /// </summary>
    [RestrictChildren("bratetra-value-filter")]
    [HtmlTargetElement("c1-pivot-filter")]
    public class PivotFilterTagHelper : SettingTagHelper<PivotFilter>
    {
        /// <summary>
        /// The filter is assigned to the parent's "Filter" property through C1Property, not added
        /// to a collection.
        /// </summary>
        private string _collectionName = "PivotFilters";

        /// <summary>
        /// Gets the name of the collection.
        /// </summary>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the filter is value filter, manual filter or custom filter.
        /// </summary>
        public FilterType? FilterType
        {
            get
            {
                // Null means no filter type has been chosen.
                return InnerHelper.GetPropertyValue<FilterType?>(nameof(FilterType), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(FilterType), value);
            }
        }
        /// <summary>
        /// Gets or sets the value filter of the <see cref="PivotFilter"/>.
        /// </summary>
        /// <seealso cref="FilterType.Value"/>
        public ValueFilter ValueFilter
        {
            get
            {
                // This can also be set by the nested bratetra-value-filter child, which is the
                // only child element allowed.
                return InnerHelper.GetPropertyValue<ValueFilter>(nameof(ValueFilter), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(ValueFilter), value);
            }
        }
        /// <summary>
        /// This setting should not be used.
        /// </summary>
        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string C1Property
        {
            // The filter is assigned to the parent's "Filter" property.
            get { return "Filter"; }
        }
    }
}
