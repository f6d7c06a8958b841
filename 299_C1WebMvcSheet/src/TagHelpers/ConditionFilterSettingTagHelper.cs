using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the ConditionFilterSetting tag helper helper for cshtml mark up.
	/// </summary>
	[RestrictChildren("c1-data-map")]
	[HtmlTargetElement("c1-sheet-condition-filter")]
	public class ConditionFilterSettingTagHelper : SettingTagHelper<ConditionFilterSetting>
	{
		private string _collectionName = "ConditionFilterSettings";

		#region internal properties
		/// <summary>
		/// Gets the name of the custom default property.
		/// </summary>
		/// <value>The name of the custom default property.</value>
		protected override string CustomDefaultPropertyName
		{
			// This tag fills the parent's ConditionFilter property; its only child allowed is a
			// data map.
			get { return "ConditionFilter"; }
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

	}
}
