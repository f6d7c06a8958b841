/// <summary>
/// Runs the base span parsing, then looks at only the children that parse appended to the owner.
/// When it added more than one, each is made hit-testable, and the first, middle and last are
/// tagged with EdgeMode First, Middle and Last; a single new child is left unchanged.
/// </summary>
internal class EdgeAlignedDiv : InlineSpanBuilder {
    public EdgeAlignedDiv(C1.Framework.Html.HtmlDiv container, C1.Framework.Style hrStyle) : base(container, hrStyle) {
    }

    public override void ParseSpanContent(C1.Framework.Html.HtmlParser parser) {
        int cnt0 = this.owner.Children.Count;
        base.ParseSpanContent(parser);
        int len = this.owner.Children.Count;

        if (len - cnt0 > 1) {
            for (int i = cnt0; i < len; i++) {
                C1.Framework.Element e = this.owner.Children[i];
                e.HitTestable = true;

                if (i == cnt0) {
                    e.EdgeMode = ZoomMode.First;
                } else if (i == len - 1) {
                    e.EdgeMode = ZoomMode.Last;
                } else {
                    e.EdgeMode = ZoomMode.Middle;
                }
            }
        }
    }
}
