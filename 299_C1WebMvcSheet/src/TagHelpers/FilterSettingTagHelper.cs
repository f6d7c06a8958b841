using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the FilterSetting tag helper helper for cshtml mark up.
	/// </summary>
	[RestrictChildren("c1-sheet-column-filter", "c1-data-map")]
	[HtmlTargetElement("c1-sheet-filter")]
	public class FilterSettingTagHelper : SettingTagHelper<FilterSetting>
	{
		private string _collectionName = "FilterSettings";

		#region internal properties
		/// <summary>
		/// Gets the name of the custom default property.
		/// </summary>
		/// <value>The name of the custom default property.</value>
		protected override string CustomDefaultPropertyName
		{
			// The setting is bound to the parent's Filter property; a sheet can hold both a table
			// and a filter as children.
			get { return "Filter"; }
		}

		/// <summary>
		/// Gets the name of the collection tag.
		/// </summary>
		/// <value>The name of the collection.</value>
		protected override string CollectionName
		{
			get { return _collectionName; }
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the column names to enable filter configurations.If it is null or empty,
		/// the COlumnFilters will be applied to all columns.
		/// </summary>
		public string[] FilterColumns
		{
			// A null or empty array means the column filters apply to every column, so an empty
			// list does not disable filtering.
			get { return InnerHelper.GetPropertyValue("FilterColumns", (string[])null); }
			set { InnerHelper.SetPropertyValue("FilterColumns", value); }
		}

		#endregion
	}
}
