// ContentPanel stands in no part; written here from its callers (the header and content panels of the header
// content control, the expander and the accordion panes, the multi page's views and the tab control's pages): a
// panel (its page views hide Panel's GroupingText) that scrolls as its ScrollBars say and wraps its content in an outer, an inner and a content element, each with its class. Its
// RenderBeginTag opens the element with the attributes already added (the tab page adds its own first).
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls
{
	/// <summary>
	/// A panel whose content stands in three nested wrapper elements.
	/// </summary>
	public class ContentPanel : Panel, INamingContainer
	{
		private AttributeCollection _contentElementAttributes;

		public ContentPanel() : this(ScrollBars.None)
		{
		}

		public ContentPanel(ScrollBars scrollBars) : this(scrollBars, "", "", "")
		{
		}

		public ContentPanel(ScrollBars scrollBars, string outerElementClassName, string innerElementClassName, string contentElementClassName)
		{
			ScrollBars = scrollBars;
			OuterElementClassName = outerElementClassName;
			InnerElementClassName = innerElementClassName;
			ContentElementClassName = contentElementClassName;
		}

		/// <summary>The class of the outer wrapper.</summary>
		public string OuterElementClassName { get; set; }

		/// <summary>The class of the inner wrapper.</summary>
		public string InnerElementClassName { get; set; }

		/// <summary>The class of the element that holds the content.</summary>
		public string ContentElementClassName { get; set; }

		/// <summary>The URL of a page the client loads as the panel's content (the tab control hands its pages' URLs to
		/// the multi page's views).</summary>
		[Json(true, true, "")]
		[System.ComponentModel.DefaultValue("")]
		public string ContentUrl
		{
			get { return (string)ViewState["ContentUrl"] ?? ""; }
			set { ViewState["ContentUrl"] = value; }
		}

		/// <summary>Further attributes of the element that holds the content (the splitter's designer region and sizes).</summary>
		public AttributeCollection ContentElementAttributes
		{
			get { return _contentElementAttributes ?? (_contentElementAttributes = new AttributeCollection(new StateBag(true))); }
		}

		protected override void Render(HtmlTextWriter writer)
		{
			AddAttributesToRender(writer);
			RenderBeginTag(writer);
			RenderContents(writer);
			RenderEndTag(writer);
		}

		/// <summary>Opens the element with the attributes added so far, then the three wrappers.</summary>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			writer.RenderBeginTag(TagKey);
			RenderWrapper(writer, OuterElementClassName);
			RenderWrapper(writer, InnerElementClassName);
			if (_contentElementAttributes != null)
			{
				_contentElementAttributes.AddAttributes(writer);
			}
			RenderWrapper(writer, ContentElementClassName);
		}

		/// <summary>Closes the wrappers and the element.</summary>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		private static void RenderWrapper(HtmlTextWriter writer, string className)
		{
			if (!string.IsNullOrEmpty(className))
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
		}
	}
}
