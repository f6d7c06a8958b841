/*
 * Turns an anchor tag into a pair of invisible HyperlinkElement markers around the span content in
 * the owning div. The opening marker carries the tag's name, href and target attributes and has
 * Start true. The closing marker is a clone of it with Start false.
 */
using C1.Framework;
using C1.Framework.Html;

// AnchorHandler
internal class AnchorHandler : InlineSpanBuilder
{
	public AnchorHandler(HtmlDiv djv, Style s) : base(djv, s)
	{
	}

	public override void ParseSpanContent(HtmlParser parser)
	{
		// parse open tag
		HyperlinkElement hp = new HyperlinkElement() { Start = true };
		hp.Name = (string)parser.Attributes["name"];
		hp.HRef = (string)parser.Attributes["href"];
		hp.Target = (string)parser.Attributes["target"];

		owner.Children.Add(hp);
		int n1 = owner.Children.Count;

		base.ParseSpanContent(parser);

		// parse close tag
		int n2 = owner.Children.Count;
		hp = (HyperlinkElement)hp.Clone();
		hp.Start = false;
		owner.Children.Add(hp);
		// Loop covers the span content and the closing marker, but not the opening one. For
		// example, with 3 earlier children the opening marker sits at 3 and n1 is 4; if the span
		// adds 2 children, n2 is 6 and indices 4, 5 and 6 are marked.
		for (int i = n1; i <= n2; i++)
			owner.Children[i].HitTestable = true;
	}
}
namespace C1.Framework.Html
{
	/// <summary>
	/// HttpHyperlink class. Represent href anchor for hyperlinks
	/// </summary>
	public class HyperlinkElement : Element
	{
		private string _Url;
		private string _MessageTitle;
		private string _MessageBody;
		private bool _bStart;

		public HyperlinkElement()
		{
			// No need to see these
			Visible = false;
		}

		public string HRef
		{
			// Each getter returns an empty string in place of null.
			get { return _Url ?? string.Empty; }
			set { _Url = value; }
		}

		public string Target
		{
			get { return _MessageTitle ?? string.Empty; }
			set { _MessageTitle = value; }
		}

		public string Name
		{
			get { return _MessageBody ?? string.Empty; }
			set { _MessageBody = value; }
		}
		
		public bool Start
		{
			get { return _bStart; }
			set { _bStart = value; }
		}
	}
}
