/*
 * Parses font-like span tags into a span style. sub and sup also add a size one step smaller and
 * move the owning block's baseline offset by -4 or +4, which later text in that block picks up.
 */
namespace C1.Framework.Html
{
	internal class HtmlFont : HtmlSpan
	{
		public HtmlFont(HtmlDiv parent, Style style)
			: base(parent, style)
		{
		}

		#region impl

		protected override void ParseOpenTag(HtmlParser parser)
		{
			switch (parser.Tag)
			{
				case "sub":
					parser.Attributes.Add("size", "-1");
					this._div.CurrentBaseLineOffset -= 4;
					this._style = parser.GetFontStyle(this._style, this._div);
					break;
				case "sup":
					parser.Attributes.Add("size", "-1");
					this._div.CurrentBaseLineOffset += 4;
					this._style = parser.GetFontStyle(this._style, this._div);
					break;
				default:
					this._style = parser.GetFontStyle(this._style, this._div);
					break;
			}
			base.ParseOpenTag(parser);
		}

		#endregion
	}
}
