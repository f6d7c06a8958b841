using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the FlexSheetFilter tag helper helper for cshtml mark up.
	/// </summary>
	[HtmlTargetElement("c1-flex-sheet-filter")]
	public class FlexSheetFilterTagHelper : SettingTagHelper<FlexSheetFilter>
	{
		private string _collectionName = "FlexSheetFilters";

		#region internal properties
		/// <summary>
		/// Gets the name of the custom default property.
		/// </summary>
		/// <value>The name of the custom default property.</value>
		protected override string CustomDefaultPropertyName
		{
			// The parent assigns a single c1-flex-sheet-filter to its Filter property rather than
			// adding it to a list.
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
		/// Defines the default filtering type of the column.
		/// </summary>
		public FilterType DefaultFilterType
		{
			// Reads return FilterType.None when the attribute was never set.
			get { return InnerHelper.GetPropertyValue("DefaultFilterType", FilterType.None); }
			set { InnerHelper.SetPropertyValue("DefaultFilterType", value); }
		}

		/// <summary>
		/// Gets or sets the function name to be called the filter is changed.
		/// </summary>
		public string FilterApplied
		{
			// The attribute names drop the OnClient prefix, while the stored keys keep it, so the
			// two sides must match exactly.
			get { return InnerHelper.GetPropertyValue("OnClientFilterApplied", (string)null); }
			set { InnerHelper.SetPropertyValue("OnClientFilterApplied", value); }
		}

		/// <summary>
		/// Gets or sets the function name to be called after filtering is finished.
		/// </summary>
		public string FilterChanged
		{
			get { return InnerHelper.GetPropertyValue("OnClientFilterChanged", (string)null); }
			set { InnerHelper.SetPropertyValue("OnClientFilterChanged", value); }
		}

		/// <summary>
		/// Gets or sets the function name to be called just before the filter is changed.
		/// </summary>
		public string FilterChanging
		{
			get { return InnerHelper.GetPropertyValue("OnClientFilterChanging", (string)null); }
			set { InnerHelper.SetPropertyValue("OnClientFilterChanging", value); }
		}

		/// <summary>
		/// Gets or sets a value that determines whether to show filtering icons on the FlexSheet.
		/// </summary>
		public bool ShowFilterIcons
		{
			// Both flags read back as false when unset, not null, so an absent attribute cannot be
			// told apart from an explicit false.
			get { return InnerHelper.GetPropertyValue("ShowFilterIcons", false); }
			set { InnerHelper.SetPropertyValue("ShowFilterIcons", value); }
		}

		/// <summary>
		/// Gets or sets a value that determines whether to show sort buttons.
		/// </summary>
		public bool ShowSortButtons
		{
			get { return InnerHelper.GetPropertyValue("ShowSortButtons", false); }
			set { InnerHelper.SetPropertyValue("ShowSortButtons", value); }
		}

		#endregion
	}
}
