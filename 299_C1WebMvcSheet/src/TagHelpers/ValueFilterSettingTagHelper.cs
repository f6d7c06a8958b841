using System.Collections.Generic;

using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the ValueFilterSetting tag helper helper for cshtml mark up.
	/// </summary>
	[RestrictChildren("c1-data-map")]
	[HtmlTargetElement("c1-sheet-value-filter")]
	public class ValueFilterSettingTagHelper : SettingTagHelper<ValueFilterSetting>
	{
		private string _collectionName = "ValueFilterSettings";

		#region internal properties
		/// <summary>
		/// Gets the name of the custom default property.
		/// </summary>
		/// <value>The name of the custom default property.</value>
		protected override string CustomDefaultPropertyName
		{
			// This tag fills its parent's ValueFilter property rather than a list, so only one per
			// column filter applies.
			get { return "ValueFilter"; }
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
		/// Gets or sets a value indicating the maximum number of unique values to be displayed for users
		/// to select and filter within a column.
		/// </summary>
		public int? MaxValues
		{
			// Null leaves MaxValues unset, so whatever limit the control uses stays in effect.
			get { return InnerHelper.GetPropertyValue("MaxValues", (int?)null); }
			set { InnerHelper.SetPropertyValue("MaxValues", value); }
		}

		/// <summary>
		/// Gets or sets a custom set of values to be displayed for users to select and filter within a column.
		/// </summary>
		public IEnumerable<object> UniqueValues
		{
			// The enumerable is stored without being enumerated or copied here.
			get { return InnerHelper.GetPropertyValue("UniqueValues", (IEnumerable<object>)null); }
			set { InnerHelper.SetPropertyValue("UniqueValues", value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether to sort the unique values in the ValuesFilter.
		/// </summary>
		public bool? SortValues
		{
			get { return InnerHelper.GetPropertyValue("SortValues", (bool?)null); }
			// SortValues is nullable, so unset differs from false, while ExclusiveValueSearch
			// falls back to false.
			set { InnerHelper.SetPropertyValue("SortValues", value); }
		}

		/// <summary>
		/// Gets or sets a value that determines whether the value search box hides all other values
		/// when users type into it.
		/// </summary>
		public bool ExclusiveValueSearch
		{
			get { return InnerHelper.GetPropertyValue("ExclusiveValueSearch", false); }
			set { InnerHelper.SetPropertyValue("ExclusiveValueSearch", value); }
		}
		#endregion

	}
}
