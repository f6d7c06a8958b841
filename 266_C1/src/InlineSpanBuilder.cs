/*
 * Turns the tokens inside an inline tag into text on an owning block. The opening tag's style is
 * applied first, then decoded text is added with that style; br and hr are handled, and nested
 * inline tags recurse through CreateForTag. Parsing stops at an inline close tag, which is
 * consumed, or at a block tag, which is left for the owner. The owner's CurrentBaseLineOffset is
 * saved on entry and restored on exit, so changes made by nested spans do not outlast this one.
 */
using C1.Framework;
using C1.Framework.Html;

/// <summary>
/// Base class for all span-type elements
/// </summary>
internal class InlineSpanBuilder
{
	protected Style style;
	protected HtmlDiv owner;

	public InlineSpanBuilder(HtmlDiv parent, Style style)
	{
		this.owner = parent;
		this.style = style;
	}

	/// <summary>
	/// Matches exact lower-case names; any tag not listed gets this base class.
	/// </summary>
	public static InlineSpanBuilder CreateForTag(string tag, HtmlDiv parent, Style style)
	{
		switch (tag)
		{
			case "font":
			case "sub":
			case "sup":
				return new SubSupHandler(parent, style);
			case "img":
				return new HtmlImageDiv(parent, style);
			case "a":
				return new AnchorHandler(parent, style);
			case "em":
				return new EdgeAlignedDiv(parent, style);
			default:
				return new InlineSpanBuilder(parent, style);
		}
	}

	public virtual void ParseSpanContent(HtmlParser parser)
	{
		parser.StartBlock("span");
		int currentBaseLineOffset = this.owner.CurrentBaseLineOffset;
		if (parser.IsSpanStart)
		{
			this.ApplyTagStyle(parser);
			parser.Read();
		}
		while (!parser.EndOfFile())
		{
			if (parser.Tag == string.Empty)
			{
				// Whitespace is kept for a preformatted paragraph owner or one whose style turns
				// off word wrap.
				bool preformatted = this.owner is PreformattedParagraphDiv || (this.owner.Style != null && !this.owner.Style.WordWrap);
				string text = parser.DecodeText(preformatted);
				if (text.Length > 0)
				{
					this.owner.AddText(text, this.style);
				}
				parser.Read();
				continue;
			}
			if (parser.Tag == "br")
			{
				this.owner.AddText("\r\n");
				parser.SkipWhitespace();
				this.owner.SkippedWhitespace = true;
				parser.Read();
				continue;
			}
			if (parser.Tag == "hr")
			{
				// An hr after existing children moves the rest of this span into a new
				// ParagraphDiv added to the owner's parent, with a copy of the parent's style.
				// Inside a table cell it stays in place.
				if ((this.owner.Children.Count > 0) && !(this.owner is HtmlTableCell))
				{
					Element parent = this.owner.Parent;
					ParagraphDiv paragraph = new ParagraphDiv();
					paragraph.Style = (parent.Style != null) ? parent.Style.Clone() : null;
					parent.Children.Add(paragraph);
					this.owner = paragraph;
				}
				this.owner.Children.Add(new HorizontalRulePanel(parser));
				parser.SkipWhitespace();
				this.owner.SkippedWhitespace = true;
				parser.Read();
				continue;
			}
			if (parser.IsSpanStart)
			{
				CreateForTag(parser.Tag, this.owner, this.style).ParseSpanContent(parser);
			}
			else
			{
				// The first inline close tag ends this span, whichever name it has, and is
				// consumed.
				if (parser.IsSpanEnd)
				{
					parser.Read();
					break;
				}
				else
				{
					if (parser.IsDivStart || parser.IsDivEnd)
					{
						break;
					}
					// An unknown tag is skipped, but any breaking whitespace after it is still
					// recorded in SkippedWhitespace.
					this.owner.SkippedWhitespace |= parser.SkipWhitespace();
					parser.Read();
				}
			}
		}
		this.owner.CurrentBaseLineOffset = currentBaseLineOffset;
		parser.FinishBlock("span");
	}

	protected virtual void ApplyTagStyle(HtmlParser parser)
	{
		this.style = parser.ParseTagStyle(this.style, this.owner);
	}

	/// <summary>
	/// IsSpanStart and IsSpanEnd test tags against this list.
	/// </summary>
	internal static string[] InlineTagNames = new string[] { "span", "font", "b", "i", "u", "em", "strong", "sub", "sup", "code", "tt", "small", "big", "s", "strike", "img", "a", "address", "q", "cite", "del", "ins", "dfn", "kbd", "samp", "var", "abbr", "acronym" };
}
