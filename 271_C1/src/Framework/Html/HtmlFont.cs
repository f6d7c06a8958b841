using System.Drawing.Drawing2D;

namespace C1.Framework.Html
{
	/// <summary>
	/// Implements a rendering object for FONT and SUB/SUP elements.
	/// </summary>
    internal class HtmlFont : HtmlSpan
    {
        public HtmlFont(HtmlDiv parent, Style style)
            : base(parent, style)
        {
        }
		/// <summary>
		/// Parses the opening SPAN tag.
		/// </summary>
		/// <param name="parser"></param>
		protected override void ParseOpenTag(HtmlParser parser)
		{
			switch (parser.Tag)
			{
				case "sub":
					// treat SUB as a small font
					parser.Attributes.Add("size", "-1");
					// The shift adds up across nested sub/sup. The span base class is expected to
					// undo it when the span closes.
					_div.CurrentBaseLineOffset -= 4;
					_style = parser.GetFontStyle(_style, _div);
					break;
				case "sup":
					// treat SUP as a small font
					parser.Attributes.Add("size", "-1");
					_div.CurrentBaseLineOffset += 4;
					_style = parser.GetFontStyle(_style, _div);
					break;
				default:
					// set font style
					_style = parser.GetFontStyle(_style, _div);
					break;
			}

			base.ParseOpenTag(parser);
		}
    }
}
