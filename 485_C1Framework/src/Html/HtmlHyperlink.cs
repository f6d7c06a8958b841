/*
 * Parses an a tag by putting an invisible start HyperlinkElement, holding name, href and target,
 * before the link's content in the owning block, and a cloned end marker after it. Every child
 * from the first content element through the end marker becomes hit-testable.
 */
namespace C1.Framework.Html
{
	internal class HtmlHyperlink : HtmlSpan
	{
		public HtmlHyperlink(HtmlDiv parent, Style style) : base(parent, style) { }

		public override void Parse(HtmlParser parser)
		{
			HyperlinkElement link = new HyperlinkElement();
			link.Start = true;
			link.Name = (string)parser.Attributes["name"];
			link.HRef = (string)parser.Attributes["href"]; 
			link.Target = (string)parser.Attributes["target"]; 
			_div.Children.Add(link);
			int cldBgn = _div.Children.Count;
			base.Parse(parser);
			int cldEnd = _div.Children.Count;
			link = (HyperlinkElement)link.Clone();
			link.Start = false;
			_div.Children.Add(link);
			for (int i = cldBgn; i <= cldEnd; i++)
			{
				_div.Children[i].HitTestable = true;
			}
		}

		protected override void ParseOpenTag(HtmlParser parser)
		{
			// to last child
			HyperlinkElement link = _div.Children[_div.Children.Count - 1] as HyperlinkElement;
			// HRef never returns null, so any HyperlinkElement that is the div's last child
			// selects the a style.
			string key = link != null && link.HRef != null ? "a" : "span";
			_style = parser.ParseTagStyle(_style, _div, key);
		}
	}
}
