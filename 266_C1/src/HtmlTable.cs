/*
 * Builds a grid layout from HTML table markup. The table's GridPanel is always its first child.
 * ParseOpenTag moves the table's own style and explicit size onto that grid and reads cellspacing,
 * cellpadding and border-collapse, which Parse needs before it builds the default cell styles.
 * Parse then walks the tags: a leading caption goes into the enclosing div, each tr adds grid rows
 * and sets the row and header styles, and each td or th becomes an HtmlTableCell placed at the
 * next column not covered by a span. IsCellBooked finds those covered columns. In collapse mode,
 * cell borders are trimmed afterwards so shared edges are drawn once.
 */
using System;
using System.Collections;
using System.Drawing;
using C1.Framework;
using C1.Framework.Html;

internal class HtmlTable : HtmlDiv {
    private int _cellPadding;
    private CssStyleParser.BorderCollapseMode _tableAlignment;
    /// <summary>
    /// Shared by every table and assigned before the open tag is parsed, so attribute and CSS
    /// parsing start from these defaults.
    /// </summary>
    private static Style _defaultStyle;
    private static string[] _inlineAttrs;

    static HtmlTable() {
        _inlineAttrs = new string[] {
            "align", "dir", "bgcolor",  "border",  "bordercolor",  "width",  "height"
        };

        _defaultStyle = CssStyleParser.CreateDefaultStyle();
        _defaultStyle.BorderBrush = SystemBrushes.Control;
        _defaultStyle.Border = Thickness.Empty;
        _defaultStyle.Locked = true;
    }

    /// <summary>
    /// Grid relies on the GridPanel being child 0. The spacing of 2 stands unless a cellspacing
    /// attribute replaces it.
    /// </summary>
    public HtmlTable() : base(){
        Children.Add(new C1.Framework.GridPanel());
        Grid.CellSpacing = 2;
    }

    /// <summary>
    /// Inherit resolves to the value of the nearest enclosing HtmlTable, recursively, and to
    /// Separate when there is none.
    /// </summary>
    public CssStyleParser.BorderCollapseMode CharacterSpacing {
        get {
            if (_tableAlignment == CssStyleParser.BorderCollapseMode.Inherit) {
                Element parent = this.GetParentOfType(typeof(HtmlTable));
                if (parent != null)
                    return ((HtmlTable)parent).CharacterSpacing;
                else
                    return CssStyleParser.BorderCollapseMode.Separate;
            } else
                return _tableAlignment;
        }
        set { _tableAlignment = value; }
    }

    public GridPanel Grid {
        get { return this.Children[0] as GridPanel; }
    }

    public override void Parse(HtmlParser parser) {
        Hashtable attrs = null;

        // ParseOpenTag must run before the default cell styles are built, because they copy
        // _cellPadding, read the grid style it sets, and the collapse check below reads the
        // border-collapse mode it sets.
        parser.StartBlock("table");
        ParseOpenTag(parser);
        parser.Read();

        int row = -1;
        int col = 0;
        Style old_valign = CssStyleParser.CreateDefaultStyle();

        old_valign.VerticalAlignment = Alignment.Center;
        old_valign.HorizontalAlignment = Alignment.Near;
        old_valign.Padding = new Thickness(_cellPadding);
        attrs = new Hashtable();
        attrs[CssStyleParser.StyleKey.Bold] = true;
        // Header cells start bold and centred both ways, while data cells start vertically centred
        // and left-aligned; both use the cellpadding value.
        Style header_valign = CssStyleParser.CreateStyleFrom(null, this, attrs);
        header_valign.VerticalAlignment = Alignment.Center;
        header_valign.HorizontalAlignment = Alignment.Center;
        header_valign.Padding = new Thickness(_cellPadding);
        Style ts = Grid.Style;

        if (ts != null) {
            // Only the top border of the table is checked: when it is set, every cell gets a
            // 1-pixel border in the table's border brush.
            if (ts.Border.Top > 0) {
                old_valign.Border = new Thickness(1);
                old_valign.BorderBrush = ts.BorderBrush;
                header_valign.Border = new Thickness(1);
                header_valign.BorderBrush = ts.BorderBrush;
            }
        }

        Style row_style = null;
        Style header_style = null;
        bool hori_centered = CharacterSpacing == CssStyleParser.BorderCollapseMode.Collapse;

        while (!parser.EndOfFile()) {
            // A caption is handled only before any row or cell, and only when the grid sits in a
            // table that itself sits in an HtmlDiv. It becomes a centred paragraph in that div,
            // appended after the other children for align="bottom" and otherwise inserted before
            // the last child; with 3 children it goes in at index 2.
            if (parser.Tag == "caption" && row < 0 && col == 0
                && (this.Grid.Parent is HtmlTable
                && this.Grid.Parent.Parent is HtmlDiv)) {
                bool bottom = false;
                HtmlDiv HtmlDiv = this.Grid.Parent.Parent as C1.Framework.Html.HtmlDiv;
                int pos = Math.Max(0, HtmlDiv.Children.Count - 1);

                foreach (DictionaryEntry attr in parser.Attributes) {
                    if (attr.Key.ToString().ToLower() == "align")
                        bottom = attr.Value.ToString().ToLower().Equals("bottom");
                }

                ParagraphDiv label = new ParagraphDiv();
                label.Style = new Style();
                label.Style.HorizontalAlignment = Alignment.Center;
                label.Parse(parser);

                if (bottom) {
                    (this.Grid.Parent.Parent as HtmlDiv).Children.Add(label);
                } else {
                    HtmlDiv.Children.Insert(pos, label);
                }
            } else if (parser.Tag == "tr") {
                row++;
                col = 0;

                // Adds as many rows as needed, so the row index and Grid.Rows stay aligned even
                // when rows were created earlier.
                while (this.Grid.Rows.Count <= row)
                    this.Grid.Rows.Add();

                // Both styles are rebuilt from the row's attributes for each tr, so cells take the
                // styles of their own row.
                row_style = ParseStyles(parser, old_valign);
                header_style = ParseStyles(parser, header_valign);

                parser.Read();
                parser.SkipWhitespace();
            } else if (parser.Tag == "/tr") {
                parser.Read();
                parser.SkipWhitespace();
            } else if (parser.Tag == "td" || parser.Tag == "th") {

                // A cell with no preceding tr is put in row 0.
                if (row < 0)
                    row = 0;

                // Skips columns covered by a row or column span from an earlier cell.
                while (IsCellBooked(row, col)) {
                    col++;
                }

                HtmlDiv div;

                if (parser.Tag == "td") {
                    div = new HtmlTableCell(false);
                    // In collapse mode each cell gets its own copy, because the border pass at the
                    // end rewrites styles per cell; otherwise the cells of a row share one style
                    // object.
                    div.Style = hori_centered && row_style != null ? row_style.Clone() : row_style;
                } else {
                    div = new HtmlTableCell(true);
                    div.Style = hori_centered && header_style != null ? header_style.Clone() : header_style;
                }
                if ((row_style != null) && (row_style.EnforceRtl))
                    div.RightToLeft = row_style.RightToLeft;

                // Cell attributes are applied to a clone so they do not leak into the shared row
                // style. Any attribute at all resets WordWrap, which stays on unless nowrap is
                // present; valign maps top, middle or baseline, and bottom to Near, Center and
                // Far.
                if (div.Style != null && parser.Attributes.Count > 0) {
                    Style s = div.Style.Clone();
                    s.WordWrap = !parser.Attributes.ContainsKey("nowrap");
                    string attr = parser.Attributes["valign"] as string;

                    if (attr != null) {
                        switch (attr.ToString().ToLower()) {
                            case "top":
                                s.VerticalAlignment = Alignment.Near;
                                break;
                            case "middle":
                            case "baseline":
                                s.VerticalAlignment = Alignment.Center;
                                break;
                            case "bottom":
                                s.VerticalAlignment = Alignment.Far;
                                break;
                        }
                    }

                    div.Style = s;
                }

                // The cell is placed in the grid before it parses, the order
                // HtmlTableCell.ParseOpenTag relies on when it looks up its GridPanel and GridRow
                // parents and its row and column.
                Grid[row, col].Element = div;
                div.Parse(parser);

                if (this.HasChildren) {
                    // MeasureMinWidth never returns less than the column's current width; a column
                    // 40 wide holding text that measures 55 gives 55, which is then stored in the
                    // column's EdgeMode.
                    int conetntWidth = MeasureMinWidth(div, this.Grid.Columns[col].Width);

                    if (this.Grid.Columns[col].Width != conetntWidth)
                        this.Grid.Columns[col].EdgeMode = conetntWidth;
                }

                // Advances past the columns this cell spans, so a colspan of 3 at column 1 makes
                // the next cell start at column 4.
                col += Grid[row, col].ColSpan;
            } else if (parser.IsDivEnd) {
                // Compares the closing tag name after its leading slash with "table", ignoring
                // case. Only a matching tag is consumed, but the loop ends on any closing div tag.
                if (String.Compare(parser.Tag, 1, this.Tag, 0, this.Tag.Length, true) == 0) {
                    parser.Read();
                }

                break;
            } else {
                parser.Read();
            }
        }

        // Collapse mode drops cell spacing and keeps each shared edge on one side only. With a
        // table border of 1 on all sides and cell borders of 1 in a 2x2 grid, cell (0,0) ends with
        // no borders and cell (1,1) keeps only its left and top.
        if (hori_centered) {
            this.Grid.CellSpacing = 0;
            int maxRow = this.Grid.Rows.Count - 1;
            int maxCol = this.Grid.Columns.Count - 1;

            bool tableBorderLeft0 = false;
            bool tableBorderTop0 = false;
            bool tableBorderRight0 = false;
            bool tableBorderBottom0 = false;

            if (this.Grid.Style != null) {
                Thickness tableBorder = this.Grid.Style.Border;

                tableBorderLeft0 = tableBorder.Left == 0;
                tableBorderTop0 = tableBorder.Top == 0;
                tableBorderRight0 = tableBorder.Right == 0;
                tableBorderBottom0 = tableBorder.Bottom == 0;
            }

            for (int r = 0; r < this.Grid.Rows.Count; r++) {
                for (int c = 0; c < this.Grid.Columns.Count; c++) {
                    // Grid positions with no element or no style are skipped.
                    Element ce = this.Grid[r, c].Element;
                    if (ce == null || ce.Style == null)
                        continue;
                    Style cs = ce.Style;
                    Thickness b = cs.Border;
                    // The left and top edges of a cell are kept except in the first column or row
                    // when the table itself draws that edge.
                    int border_left = c == 0 && !tableBorderLeft0 ? 0 : b.Left;
                    int border_top = r == 0 && !tableBorderTop0 ? 0 : b.Top;
                    // Right and bottom edges are dropped, except in the last column or row when
                    // the table has no border on that side.
                    int border_right = c == maxCol && tableBorderRight0 ? b.Right : 0;
                    int border_bottom = r == maxRow && tableBorderBottom0 ? b.Bottom : 0;

                    cs.Border = new Thickness(border_left, border_top, border_right, border_bottom);
                }
            }
        }

        parser.FinishBlock("table");
    }

    /// <summary>
    /// Walks the panel tree and returns the largest of maxWidth and the widths of all wrappable
    /// text elements. A text element with no width set is measured on a throwaway 5x5 bitmap, which
    /// only provides a Graphics to measure with.
    /// </summary>
    internal static int MeasureMinWidth(BasePanel panel, int maxWidth) {
        foreach (object e in panel.Children) {
            Element elem = e as Element;

            if (elem is ParagraphElement.WrappableTextElement) {
                ParagraphElement.WrappableTextElement plain = elem as ParagraphElement.WrappableTextElement;
                int w;

                if ((w = plain.Width) > 0)
                    maxWidth = Math.Max(maxWidth, w);
                else {
                    using (Bitmap image = new Bitmap(5, 5)) {
                        using (Graphics g = Graphics.FromImage(image)) {
                            Size size = plain.Measure(g, plain.Text);

                            maxWidth = Math.Max(maxWidth, size.Width);
                        }
                    }
                }
            } else if (elem is BasePanel) {
                maxWidth = MeasureMinWidth(elem as BasePanel, maxWidth);
            }
        }

        return maxWidth;
    }

    public override string Tag {
        get { return "table"; }
    }

    /// <summary>
    /// A table takes no nested divs directly; its rows and cells are handled in Parse.
    /// </summary>
    public override bool CanNestDiv(string tag) {
        return false;
    }

    protected override string[] InlineAttributes {
        get { return _inlineAttrs; }
    }

    /// <summary>
    /// After base parsing, the table's style is cloned onto the grid and removed from the table. It
    /// is recreated only to carry a horizontal alignment other than Near or NotSet, so the table
    /// aligns the grid as a whole.
    /// </summary>
    protected override void ParseOpenTag(HtmlParser parser) {
        this.Style = _defaultStyle;
        base.ParseOpenTag(parser);

        if (this.Style != null) {
            Alignment align = this.Style.HorizontalAlignment;

            this.Grid.Style = this.Style.Clone();
            if (this.Style.EnforceRtl)
                this.Grid.RightToLeft = this.Style.RightToLeft;
            this.Style = null;

            if (align != Alignment.Near && align != Alignment.NotSet) {
                this.Style = CssStyleParser.CreateDefaultStyle();
                this.Style.HorizontalAlignment = align;
            }
        }

        // An explicit size moves to the grid, and the table itself is reset to -1.
        if (!this.AutoWidth) {
            this.Grid.Width = this.Width;
            this.Width = -1;
        }

        if (!this.AutoHeight) {
            this.Grid.Height = this.Height;
            this.Height = -1;
        }

        string attr = parser.Attributes["cellspacing"] as string;

        // Negative spacing and padding values are clamped to 0.
        if (attr != null)
            Grid.CellSpacing = Math.Max(0, CssStyleParser.ParseLength(attr));

        attr = parser.Attributes["cellpadding"] as string;

        if (attr != null)
            _cellPadding = Math.Max(0, CssStyleParser.ParseLength(attr));

        object o = parser.GetStyleValue(parser.Tag, CssStyleParser.StyleKey.BorderCollapse);

        if (o != null)
            _tableAlignment = (CssStyleParser.BorderCollapseMode)o;
    }

    private Style ParseStyles(HtmlParser parser, Style defStyle) {
        Style style = defStyle;

        // Inline attributes are applied first and the tag's CSS style after them, on top of the
        // given default.
        style = parser.ParseTagInlineStyle(style, this, InlineAttributes);
        style = parser.ParseTagStyle(style, this);

        return style;
    }

    /// <summary>
    /// True when (row, col) lies inside the span of another cell in a row at or above row and a
    /// column at or left of col; rows whose EdgeMode is false are skipped. end_row adds the span
    /// from GetSpan(c, true) and end_col the span from GetSpan(c, false), so with 2 and 1 at (0,0),
    /// cell (1,0) is booked. A spanning cell never books its own position.
    /// </summary>
    private bool IsCellBooked(int row, int col) {
        for (int r = 0; r < this.Grid.Rows.Count; r++) {
            if (r > row)
                break;

            GridRow gr = this.Grid.Rows[r];

            if (!gr.EdgeMode)
                continue;

            for (int c = 0; c < this.Grid.Columns.Count; c++) {
                if (c > col)
                    break;

                int colspan = gr.GetSpan(c, true);
                int rowspan = gr.GetSpan(c, false);

                if (colspan <= 1 && rowspan <= 1)
                    continue;

                int end_row = r + colspan - 1;
                int end_col = c + rowspan - 1;

                if (end_row < row || end_col < col)
                    continue;

                if (r == row && c == col)
                    continue;

                return true;
            }
        }

        return false;
    }
}
