/*
 * ParagraphDiv reports the tag "p" and allows a nested div only when its original tag was center
 * or pre, whatever tag is asked about; the pre subclass keeps that rule.
 */
using C1.Framework;
using C1.Framework.Html;

internal class PreformattedParagraphDiv : ParagraphDiv
{
	public override string Tag
	{
		get
		{
			return "pre";
		}
	}
}

internal class ParagraphDiv : HtmlDiv
{
	public override bool CanNestDiv(string tag)
	{
		if (this.OriginalTag == "center" || this.OriginalTag == "pre")
			return true;

		return false;
	}

	public override string Tag
	{
		get
		{
			return "p";
		}
	}
}
