using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.Olap.TagHelpers
{
    /// <summary>
    ///  Exposes the <see cref="PivotFieldCollection"/> properties to be set from <see cref="PivotFieldCollectionTagHelper"/>.
    /// </summary>
    [RestrictChildren("c1-pivot-field", "c1-cube-field")]
    [HtmlTargetElement("c1-pivot-field-collection")]
    public class PivotFieldCollectionTagHelper : SettingTagHelper<PivotFieldCollection>
    {
        /// <summary>
        /// Unlike the field tag helpers, the collection is assigned to the parent's "Fields"
        /// property through C1Property. This name is not changed anywhere in the code shown.
        /// </summary>
        private string _collectionName = "PivotFieldCollections";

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
        /// Gets or sets the maximum number of result items that will be displayed in the PivotGrid.
        /// </summary>
        public int? MaxItems
        {
            get
            {
                // Null means no limit has been set on this collection.
                return InnerHelper.GetPropertyValue<int?>(nameof(MaxItems), null);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MaxItems), value);
            }
        }
        /// <summary>
        /// This setting should not be used.
        /// </summary>
        [HtmlAttributeNotBound]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override string C1Property
        {
            // The collection is assigned to the parent's "Fields" property. Renaming that property
            // on the parent would break this binding.
            get { return "Fields"; }
        }
    }
}
