/*
 * Represents one td or th cell inside an HtmlTable grid. When its open tag is parsed, it finds its
 * grid and row through its parents and writes rowspan and colspan onto its grid cell. It then
 * applies an explicit style width to the whole column and a height to the whole row, so a later
 * cell in the same column or row overrides an earlier one.
 */
using System;
using System.Collections;
using C1.Framework;
using C1.Framework.Html;

internal class HtmlTableCell : C1.Framework.Html.HtmlDiv {
    private bool _isTH;

    public HtmlTableCell(bool isTH) {
        _isTH = isTH;
    }

    public override string Tag {
        get { return _isTH ? "th" : "td"; }
    }

    public override bool CanNestDiv(string tag) {
        // A cell may nest other divs, but never a row or another cell.
        return !(tag == "tr" || tag == "td" || tag == "th");
    }

    protected override string[] InlineAttributes {
        get { return _inlineAttrs; }
    }

    protected override void ParseOpenTag(HtmlParser parser) {
        base.ParseOpenTag(parser);

        GridPanel gp = (GridPanel)this.GetParentOfType(typeof(GridPanel));
        GridRow gr = (GridRow)this.GetParentOfType(typeof(GridRow));
        int row = gr.Index;
        // The column is the cell's position among its row's children.
        int col = gr.Children.IndexOf(this);
        int span = 0;
        string attr;
        Hashtable attrs = parser.Attributes;

        attr = attrs["rowspan"] as string;
        // Values that are not whole numbers are ignored and leave the existing span.
        if (attr != null && Int32.TryParse(attr, out span)) {
            gp[row, col].RowSpan = span;
        }

        attr = attrs["colspan"] as string;
        if (attr != null && Int32.TryParse(attr, out span)) {
            gp[row, col].ColSpan = span;
        }

        if (this.Style != null) {
            // A value of -1 means no width or height was given.
            if (this.Style.Width > -1) {
                GridColumn gc = gp.Columns[col];

                gc.Width = this.Style.Width;
            }

            if (this.Style.Height > -1) {
                GridRow gc = gp.Rows[row];

                gc.Height = this.Style.Height;
            }

            if (this.Style.EnforceRtl)
                this.RightToLeft = this.Style.RightToLeft;
        }
    }

    private static string[] _inlineAttrs = new string[] {
        "align", "dir", "bgcolor",  "border",  "bordercolor",  "width",  "height"
    };
}
