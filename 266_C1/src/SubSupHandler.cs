/*
 * Inline builder for sub and sup tags: it adds a size of -1 to the attributes and moves the
 * owner's baseline offset by -4 or +4. A nonzero offset makes the div add OffsetTextElement text.
 */
using C1.Framework;
using C1.Framework.Html;

internal class SubSupHandler : InlineSpanBuilder
{
	public SubSupHandler(HtmlDiv djv, Style s) : base(djv, s)
	{
	}

	protected override void ApplyTagStyle(HtmlParser a)
	{
		switch (a.Tag)
		{
			case "sub":
				a.Attributes.Add("size", "-1");
				owner.CurrentBaseLineOffset -= 4;
				style = a.GetFontStyle(style, owner);
				break;
			case "sup":
				a.Attributes.Add("size", "-1");
				owner.CurrentBaseLineOffset += 4;
				style = a.GetFontStyle(style, owner);
				break;
			default:
				style = a.GetFontStyle(style, owner);
				break;
		}
		base.ApplyTagStyle(a);
	}
}
