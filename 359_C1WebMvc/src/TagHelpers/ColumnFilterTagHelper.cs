using C1.Web.Mvc.Grid;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Column filter for Grid
    /// </summary>
    [HtmlTargetElement("bratetra-column-filter")]
    [RestrictChildren("bratetra-value-filter")]
    public class ColumnFilterTagHelper : SettingTagHelper<ColumnFilter>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Reflection looks up a parent member with exactly this name. C1Property is marked not
        /// bound below, so markup cannot set it on this tag.
        /// </summary>
        private string _collectionName = "ColumnFilters";

        /// <summary>
        /// Gets or sets the column binding.
        /// </summary>
        public string Column
        {
            get { return InnerHelper.GetPropertyValue<string>(@"Column", null); }
            set { InnerHelper.SetPropertyValue(@"Column", value); }
        }
        /// <summary>
        /// Gets or sets the filter type.
        /// </summary>
        public FilterType? FilterType
        {
            // Nullable so an absent filter-type attribute stays null instead of becoming the
            // enum's zero value.
            get { return InnerHelper.GetPropertyValue<FilterType?>(@"FilterType", null); }
            set { InnerHelper.SetPropertyValue(@"FilterType", value); }
        }
        /// <summary>
        /// Hide and disable this property to avoid making mistakes.
        /// </summary>
        [HtmlAttributeNotBound]
        public override string C1Property { get => base.C1Property; set => base.C1Property = value; }
    }
}
