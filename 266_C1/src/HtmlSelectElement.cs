/*
 * Builds, sizes and draws a select list. Parse reads the open tag's attributes, then collects
 * option elements and their first text until a block close tag. Layout sets the height and width.
 * RenderChildren draws each visible option at its own bounds shifted by the list's origin.
 * CharacterSpacing follows the multiple attribute and, with Size, fixes the height at Size lines
 * of the font.
 */
using System;
using System.Collections;
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;

internal class HtmlSelectElement : HtmlDiv
{
    public override void RenderChildren(Graphics g, Rectangle bounds)
    {
        if (base.HasChildren)
        {
            for (int i = 0; i < base.Children.Count; i++)
            {
                Element elem = base.Children[i];
                if (elem.Visible)
                {
                    Rectangle b = elem.Bounds;
                    b.Offset(bounds.Location);
                    elem.Render(g, b);
                }
            }
        }
    }

    public override void Layout(Graphics g)
    {
        base.Layout(g);
        if (this.CharacterSpacing && this.Size > 0)
        {
            // Example: Size 4 with a font height of 15 gives a height of 60.
            base.SetHeight((int) Math.Round((double) (((float) this.Size) * base.Style.Font.GetHeight(g))));
        }
        if (this.CharacterSpacing && this.Size > 0)
        {
            base.SetHeight((int) Math.Round((double) (((float) this.Size) * base.Style.Font.GetHeight(g))));
        }
        // The width fits the longest option text by character count, at least ten 'X' characters,
        // plus 12. Parse adds only HtmlOptionElement children, and any other child type would make
        // this cast throw.
        string s = new string('X', 10);
        foreach (HtmlOptionElement option in base.Children)
        {
            if (option.Text.Length > s.Length)
            {
                s = option.Text;
            }
        }
        base.SetWidth(base.Measure(base.Style, g, s).Width + 12);
        base.SetDirty(false);
    }

    protected override void ParseOpenTag(HtmlParser parser)
    {
        base.ParseOpenTag(parser);
        Hashtable attributes = parser.Attributes;
        this.CharacterSpacing = attributes.ContainsKey("multiple");
        int size;
        string text = attributes["size"] as string;
        // A non-integer size leaves Size at 0, so the height from base.Layout stays.
        if ((text != null) && int.TryParse(text, out size))
        {
            this.Size = size;
        }
        this.SelectName = attributes["name"] as string;
        // A monospace font and a one-pixel border are the defaults when the open tag produced no
        // style.
        if (base.Style == null)
        {
            base.Style = new Style();
            base.Style.Font = FormDiv.GetMonospaceFont();
            base.Style.Border = new Thickness(1);
        }
    }

    public override void Parse(HtmlParser parser)
    {
        parser.StartBlock("select");
        this.ParseOpenTag(parser);
        parser.Read();
        HtmlOptionElement option = null;
        while (!parser.EndOfFile())
        {
            if (parser.Tag == string.Empty)
            {
                string text = parser.DecodeText(false);
                // Only the first text token after an option tag becomes its text; text before any
                // option is read and dropped.
                if ((option != null) && (option.Text.Length == 0))
                {
                    option.Text = text;
                }
                parser.Read();
            }
            else if (parser.Tag == "/option")
            {
                parser.Read();
                parser.SkipWhitespace();
            }
            else
            {
                if (parser.Tag == "option")
                {
                    option = new HtmlOptionElement();
                    option.ReadAttributes(parser);
                    base.Children.Add(option);
                }
                if (parser.IsDivEnd)
                {
                    // A block close tag other than "/select" stops parsing without consuming it,
                    // so the enclosing parser still sees it. "/select" is matched without regard
                    // to case and consumed.
                    if (string.Compare(parser.Tag, 1, this.Tag, 0, this.Tag.Length, true) != 0)
                    {
                        break;
                    }
                    parser.Read();
                    break;
                }
                parser.Read();
            }
        }
        parser.FinishBlock("select");
    }

    public bool CharacterSpacing { get; set; }

    public int Size { get; set; }

    public string SelectName { get; set; }

    internal int ColumnLeft { get; set; }

    public override string Tag
    {
        get
        {
            return "select";
        }
    }
}
