// The menu's header and separator items stand in no part; written here from their callers: 615's menu item editor
// (C1MenuDesignerForm) creates them as the item kinds MenuHeader and MenuSeparator and shows a header's Text, and the
// menu's HeaderType with its HeaderTypeConverter (parsing "h1".."h6") and the item binding's HeaderField and
// SeparatorField name them. A header is a list item holding its text as a heading of its level; a separator is an
// empty list item between its group's items. 615's editor gives neither items of its own.
using System.ComponentModel;
using System.Web.UI;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>A heading among a group's items: text, not a link.</summary>
	[ToolboxItem(false)]
	public class C1MenuItemHeader : C1MenuItemBase
	{
		/// <summary>The heading's text.</summary>
		[C1Description("C1MenuItemHeader.Text")]
		[Layout(LayoutType.Behavior)]
		[DefaultValue("")]
		[Json(true, true, "")]
		public string Text
		{
			get { object o = ViewState["Text"]; return o == null ? string.Empty : (string)o; }
			set
			{
				ViewState["Text"] = value;
				RaiseItemPropertyChangedConditional(this, "Text", value);
			}
		}

		/// <summary>The heading's level: the element (h1 to h6) that holds the text.</summary>
		[C1Description("C1MenuItemHeader.HeaderType")]
		[Layout(LayoutType.Appearance)]
		[DefaultValue(HeaderType.H2)]
		[TypeConverter(typeof(HeaderTypeConverter))]
		[Json(true, true, HeaderType.H2)]
		public HeaderType HeaderType
		{
			get { object o = ViewState["HeaderType"]; return o == null ? HeaderType.H2 : (HeaderType)o; }
			set { ViewState["HeaderType"] = value; }
		}

		/// <summary>Writes the text in its heading element, or the template in its place.</summary>
		protected override void RenderItemContents(HtmlTextWriter writer)
		{
			writer.RenderBeginTag(HeaderTypeConverter.HeaderTypeToString(HeaderType).ToLowerInvariant());
			if (IsTemplated())
			{
				RenderTemplateContainer(writer);
			}
			else
			{
				writer.WriteEncodedText(Text);
			}
			writer.RenderEndTag();
		}

		protected override string DetermineListItemCssClasses()
		{
			return base.DetermineListItemCssClasses() + " C1MenuHeader";
		}
	}

	/// <summary>A line between a group's items.</summary>
	[ToolboxItem(false)]
	public class C1MenuItemSeparator : C1MenuItemBase
	{
		protected override string DetermineListItemCssClasses()
		{
			return base.DetermineListItemCssClasses() + " C1MenuSeparator";
		}
	}
}
