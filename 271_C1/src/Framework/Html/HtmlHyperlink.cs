namespace C1.Framework.Html
{
	/// <summary>
	/// Implements a rendering object for A elements.
	/// </summary>
    internal class HtmlHyperlink : HtmlSpan
    {
        public HtmlHyperlink(HtmlDiv parent, Style style)
            : base(parent, style)
        {
        }
		/// <summary>
		/// Parses the text inside the A element.
		/// </summary>
		/// <param name="parser"></param>
		public override void Parse(HtmlParser parser)
		{
			HyperlinkElement a = new HyperlinkElement();
			a.Start = true;
			a.Name = (string)parser.Attributes["name"];
			a.HRef = (string)parser.Attributes["href"];
			a.Target = (string)parser.Attributes["target"];
			_div.Children.Add(a);
			// start is the index just after the opening marker. The loop runs through end, which
			// becomes the closing marker's index once it is added, so both the content and the
			// closing marker become hit-testable.
			int start = _div.Children.Count;

			base.Parse(parser);

			int end = _div.Children.Count;
			// The closing marker is a clone with Start false, so it keeps the same href, name and
			// target as the opening one.
			a = (HyperlinkElement)a.Clone();
			a.Start = false;
			_div.Children.Add(a);

			for (int i = start; i <= end; i++)
			{
				_div.Children[i].HitTestable = true;
			}
		}

		/// <summary>
		/// Parses the opening HTML tag.
		/// </summary>
		/// <param name="parser"></param>
		protected override void ParseOpenTag(HtmlParser parser)
		{
			// The opening marker was added just before parsing, so it is the last child; only a
			// link with an href gets the "a" style.
			HyperlinkElement lnk = _div.Children[_div.Children.Count - 1] as HyperlinkElement;
			string tag = (lnk != null && !string.IsNullOrEmpty(lnk.HRef)) ? "a" : "span";

			_style = parser.ParseTagStyle(_style, _div, tag);
		}
	}
}
