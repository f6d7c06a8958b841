using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.TagHelpers;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the BoundSheet tag helper helper for cshtml mark up.
	/// </summary>
	[RestrictChildren("c1-items-source", "c1-odata-source", "c1-odata-virtual-source", "c1-sheet-table", "c1-sheet-filter")]
	[HtmlTargetElement("c1-bound-sheet")]
	public class BoundSheetTagHelper : SheetTagHelper<BoundSheet<object>>
	{
		/// <summary>
		/// The parent control collects each c1-bound-sheet tag into the collection with this name,
		/// so it must match the property the parent reads.
		/// </summary>
		private string _collectionName = "AppendedSheets";

		#region internal properties


		/// <summary>
		/// Gets the default object instance for bound sheet tag.
		/// </summary>
		/// <param name="parent">The parent object.</param>
		/// <returns>
		/// The <see cref="BoundSheet"/> object.
		/// </returns>
		protected override BoundSheet<object> GetObjectInstance(object parent = null)
		{
			// A fresh BoundSheet over object is built for every tag, and the parent argument is
			// ignored.
			return new BoundSheet<object>(HtmlHelper);
		}

		/// <summary>
		/// Gets the name of the collection tag.
		/// </summary>
		/// <value>The name of the collection.</value>
		protected override string CollectionName
		{
			// This returns the field rather than a literal, so the name is fixed per instance.
			get { return _collectionName; }
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the id of the ItemsSource.
		/// </summary>
		public string ItemsSourceId
		{
			// The value lives in the inner helper's property bag under this key, and null is
			// returned when it was never set.
			get { return InnerHelper.GetPropertyValue("ItemsSourceId", (string)null); }
			set { InnerHelper.SetPropertyValue("ItemsSourceId", value); }
		}

		#endregion
	}
}
