using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the ColumnFilterSetting tag helper helper for cshtml mark up.
	/// </summary>
	[RestrictChildren("c1-sheet-value-filter", "c1-sheet-condition-filter", "c1-data-map")]
	[HtmlTargetElement("c1-sheet-column-filter")]
	public class ColumnFilterSettingTagHelper : SettingTagHelper<ColumnFilterSetting>
	{
		private string _collectionName = "ColumnFilters";

		#region internal properties
		/// <summary>
		/// Gets the default object instance for column filter tag.
		/// </summary>
		/// <param name="parent">The parent object.</param>
		/// <returns>
		/// The <see cref="ColumnFilterSetting"/> object.
		/// </returns>
		protected override ColumnFilterSetting GetObjectInstance(object parent = null)
		{
			// This builds with HtmlHelper, unlike the sibling settings, which rely on the base
			// default instance.
			return new ColumnFilterSetting(HtmlHelper);
		}

		/// <summary>
		/// Gets the name of the collection tag.
		/// </summary>
		/// <value>The name of the collection.</value>
		protected override string CollectionName
		{
			// Each column filter tag is added to the ColumnFilters list of its parent
			// c1-sheet-filter.
			get { return _collectionName; }
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the column name within a filtering range.
		/// </summary>
		public string Column
		{
			get { return InnerHelper.GetPropertyValue("Column", (string)null); }
			set { InnerHelper.SetPropertyValue("Column", value); }
		}

		/// <summary>
		/// Gets or sets the FilterType of the column to use.
		/// </summary>
		public FilterType? FilterType
		{
			// A null FilterType means no per-column type is set, unlike the sheet filter's default
			// of None.
			get { return InnerHelper.GetPropertyValue("FilterType", (FilterType?)null); }
			set { InnerHelper.SetPropertyValue("FilterType", value); }
		}

		#endregion
	}
}
