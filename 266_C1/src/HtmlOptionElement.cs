/*
 * Draws one option of a select list. Inside a select with CharacterSpacing, the option at child
 * index i is drawn in the parent's left column, i font heights down, and an index at or beyond
 * Size draws nothing. Otherwise only an option with EdgeMode draws, on a transparent background.
 * An option whose parent is not an HtmlSelectElement draws nothing.
 */
using System;
using System.Collections;
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;

internal class HtmlOptionElement : TextElement
{
    public override void RenderContent(Graphics g, Rectangle bounds)
    {
        Style style = this.RenderStyle.Clone();
        HtmlSelectElement parent = base.Parent as HtmlSelectElement;
        if (parent != null)
        {
            if (parent.CharacterSpacing || this.EdgeMode)
            {
                if (parent.CharacterSpacing)
                {
                    int index = parent.Children.IndexOf(this);
                    if (index >= parent.Size)
                    {
                        return;
                    }
                    if (index == 0)
                    {
                        // The first option records the column X. Later options reuse it, so index
                        // 2 with a font height of 15 is drawn at the column, 30 pixels lower.
                        parent.ColumnLeft = bounds.X;
                    }
                    float height = parent.Style.Font.GetHeight(g);
                    bounds.X = parent.ColumnLeft;
                    bounds.Y += (int) Math.Round((double) (index * height));
                }
                else
                {
                    style.BackColor = Color.Transparent;
                }
                this.RenderContent(style, g, this.Text, bounds);
            }
        }
    }

    public void ReadAttributes(HtmlParser parser)
    {
        Hashtable attributes = parser.Attributes;
        // EdgeMode follows the selected attribute. Such an option without a style gets a monospace
        // font on light blue.
        this.EdgeMode = attributes.ContainsKey("selected");
        if ((base.Style == null) && this.EdgeMode)
        {
            base.Style = new Style();
            base.Style.Font = FormDiv.GetMonospaceFont();
            base.Style.BackColor = Color.LightBlue;
        }
    }

    public bool EdgeMode { get; set; }
}
