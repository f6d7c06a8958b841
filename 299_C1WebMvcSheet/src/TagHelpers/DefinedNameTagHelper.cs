using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.Sheet.TagHelpers
{
	/// <summary>
	/// Represents the DefinedName tag helper helper for cshtml mark up.
	/// </summary>
	[HtmlTargetElement("c1-defined-name")]
	public class DefinedNameTagHelper : SettingTagHelper<DefinedName>
	{
		/// <summary>
		/// Each c1-defined-name tag is appended to the collection with this name on the parent
		/// sheet control.
		/// </summary>
		private string _collectionName = "DefinedNames";

		#region internal properties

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
		/// Gets or sets the name of this defined name.
		/// </summary>
		public string Name
		{
			// Name, SheetName and Value are all stored by key in the inner helper, and each reads
			// back null until set.
			get { return InnerHelper.GetPropertyValue("Name", (string)null); }
			set { InnerHelper.SetPropertyValue("Name", value); }
		}

		/// <summary>
		/// Gets or sets the sheet where this name is defined.
		/// </summary>
		public string SheetName
		{
			// A null sheet name is passed through unchanged, since no default is substituted here.
			get { return InnerHelper.GetPropertyValue("SheetName", (string)null); }
			set { InnerHelper.SetPropertyValue("SheetName", value); }
		}

		/// <summary>
		/// Gets or sets the formula or the expression referenced by this name.
		/// </summary>
		public string Value
		{
			// The formula or expression is kept as a plain string and is not parsed or checked
			// here.
			get { return InnerHelper.GetPropertyValue("Value", (string)null); }
			set { InnerHelper.SetPropertyValue("Value", value); }
		}
		#endregion
	}
}
