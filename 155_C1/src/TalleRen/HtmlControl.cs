using System.IO;
using System.Web.UI;

namespace C1.TalleRen
{
    // Written from the callers of the report's HTML elements (HtmlContainerControl.cs, HtmlTableRow.cs, the HTML table
    // export's elements that copy those of System.Web.UI): the base element, the writer and the table cell, which hand
    // the attributes' storage and the markup writing on to System.Web.UI.

    /// <summary>
    /// An element with a tag and attributes. Its begin tag carries the attributes in the order they were set; an
    /// attribute set to null or to an empty text is dropped.
    /// </summary>
    internal abstract class HtmlControl
    {
        private readonly AttributeCollection _attributes = new AttributeCollection(new StateBag(true));
        private readonly string _tagName;

        protected HtmlControl(string tag)
        {
            _tagName = tag;
        }

        public string TagName
        {
            get { return _tagName; }
        }

        /// <summary>Attribute values by name (case-insensitive); an absent attribute reads null.</summary>
        public AttributeCollection Attributes
        {
            get { return _attributes; }
        }

        /// <summary>An empty text removes the attribute, as null does.</summary>
        internal static string MapStringAttributeToString(string s)
        {
            return s != null && s.Length == 0 ? null : s;
        }

        protected virtual void RenderBeginTag(HtmlTextWriter writer)
        {
            writer.WriteBeginTag(_tagName);
            _attributes.Render(writer);
            writer.Write(HtmlTextWriter.TagRightChar);
        }

        protected virtual void RenderEndTag(HtmlTextWriter writer)
        {
            writer.WriteEndTag(_tagName);
        }
    }

    /// <summary>The markup writer the report's HTML elements render into: System.Web.UI's, over any text writer.</summary>
    internal class HtmlTextWriter : System.Web.UI.HtmlTextWriter
    {
        public HtmlTextWriter(TextWriter writer)
            : base(writer)
        {
        }
    }

    /// <summary>A &lt;td&gt; element of a table row; its content is its inner HTML, written as it is.</summary>
    internal class HtmlTableCell : HtmlContainerControl
    {
        public HtmlTableCell()
            : base("td")
        {
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            if (InnerHtml != null)
                writer.Write(InnerHtml);
        }
    }
}
