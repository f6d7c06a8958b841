using C1.Web.Mvc.Grid;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Maps stored values to display values for a grid column. Only the three item-source tags
    /// listed may be nested inside this tag.
    /// </summary>
    [HtmlTargetElement("c1-data-map")]
    [RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source")]
    public class DataMapTagHelper : SettingTagHelper<DataMap>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Must equal the parent's member name found by reflection.
        /// </summary>
        private string _collectionName = "DataMaps";

        /// <summary>
        /// Gets or sets the name of the property used to get display values for the data map.
        /// </summary>
        public string DisplayMemberPath
        {
            get { return this.InnerHelper.GetPropertyValue<string>(@"DisplayMemberPath", null); }
            set { this.InnerHelper.SetPropertyValue(@"DisplayMemberPath", value); }
        }
        /// <summary>
        /// Gets or sets the name of the property used to get real values for the data map.
        /// </summary>
        public string SelectedValuePath
        {
            // SelectedValuePath and DisplayMemberPath name properties of the source items; neither
            // is checked against the items here.
            get { return this.InnerHelper.GetPropertyValue<string>(@"SelectedValuePath", null); }
            set { this.InnerHelper.SetPropertyValue(@"SelectedValuePath", value); }
        }
        /// <summary>
        /// Gets or sets the name of a JavaScript function to handle the map editor's change event.
        /// </summary>
        public string MapChanged
        {
            // The helper property is MapChanged, but the stored key is OnClientMapChanged; keep
            // the key when renaming.
            get { return this.InnerHelper.GetPropertyValue<string>(@"OnClientMapChanged", null); }
            set { this.InnerHelper.SetPropertyValue(@"OnClientMapChanged", value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether allow to edit the values.
        /// </summary>
        /// <remarks>
        /// If the value is true, when the data map is used to create the data map editor's map, 
        /// an additional item with the current value will be added to the map when 
        /// user enters the value that's not found in the map. If the value is false, allow to 
        /// edit the values.
        /// </remarks>
        public bool IsEditable
        {
            get { return this.InnerHelper.GetPropertyValue<bool>(@"IsEditable", false); }
            set { this.InnerHelper.SetPropertyValue(@"IsEditable", value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the DataMap makes use of 
        /// <see cref="DisplayMemberPath"/> in conjunction with the default 
        /// IComparer <see cref="Comparer"/> to achieve sorting by display values rather than underlying values.
        /// </summary>
        public bool SortByDisplayValues
        {
            // Per the summary, this works together with DisplayMemberPath; nothing here requires
            // that path to be set.
            get { return this.InnerHelper.GetPropertyValue<bool>(@"SortByDisplayValues", false); }
            set { this.InnerHelper.SetPropertyValue(@"SortByDisplayValues", value); }
        }
    }
}
