/*
 * Writes WordprocessingML for content runs, tables, rows, cells and sections into a streaming
 * XmlWriter, so every start element must be matched by its end element in exactly the order shown.
 * WriteTable first builds a sorted list of cumulative column boundaries, starting at 0, and emits
 * it as tblGrid. It hands that same list to WriteRow, which walks the cells with a running left
 * edge. WriteCell uses that edge and the boundaries to derive gridSpan, then returns the next
 * edge. WriteSection gathers inline items into paragraphs, writes section properties through
 * WriteSectionProperties, and recurses into nested sections.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using C1.ElbeLio;
using C1.ElbeLio.Objects;

internal partial class DocxBodyWriter {
    /// <summary>
    /// Paragraphs and hyperlinks go to their dedicated writers. Any other content is enumerated and
    /// each item is written through v. When writeParagraph is true, those items are wrapped in a
    /// single w:p.
    /// </summary>
    private void WriteContent(XmlWriter writer, IRtfContent content, bool writeParagraph) {
        RtfParagraph paragraph = content as RtfParagraph;
        if (paragraph != null) {
            this.WriteParagraph(writer, paragraph);
        } else {
            RtfHyperlink hyperlink = content as RtfHyperlink;
            if (hyperlink != null) {
                this.WriteHyperlink(writer, hyperlink);
            } else {
                if (writeParagraph) {
                    writer.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                }
                foreach (RtfObject item in content) {
                    this.v(writer, item);
                }
                if (writeParagraph) {
                    writer.WriteEndElement();
                }
            }
        }
    }

    /// <summary>
    /// Writes tblPr, then tblGrid built from the column boundary list, then one w:tr per row. The
    /// same boundary list is passed to every row so that cell spans line up with the grid.
    /// </summary>
    private void WriteTable(XmlWriter writer, RtfTable table) {
        writer.WriteStartElement("tbl", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteStartElement("tblPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        // The style is referenced only when it is a member of document.a_.g. Otherwise tblStyle is
        // omitted entirely.
        if (table.Style != null && this.document.a_.g.Contains(table.Style)) {
            writer.WriteStartElement("tblStyle", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", table.Style.Name);
            writer.WriteEndElement();
        }
        // A negative cw_ writes no tblW at all. Zero writes w="0" with type auto. A positive value
        // writes only the width, leaving the type attribute out.
        if (table.cw_ >= 0f) {
            writer.WriteStartElement("tblW", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(table.cw_));
            if (table.cw_ == 0f) {
                writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "auto");
            }
            writer.WriteEndElement();
        }
        // Only centre and right alignments produce a jc element. Left alignment and any other
        // value leave the table at its default justification.
        string tag = string.Empty;
        switch (table.Alignment) {
            case ContentAlignment.TopCenter:
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.BottomCenter:
                tag = "center";
                break;

            case ContentAlignment.TopRight:
            case ContentAlignment.MiddleRight:
            case ContentAlignment.BottomRight:
                tag = "right";
                break;
        }
        if (!string.IsNullOrEmpty(tag)) {
            writer.WriteStartElement("jc", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", tag);
            writer.WriteEndElement();
        }
        // The table indent is always written as the fixed value 78 dxa, whatever the table's own
        // settings are.
        writer.WriteStartElement("tblInd", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "78");
        writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
        writer.WriteEndElement();
        if (table.HasAnyBorder) {
            this.WriteBorders(writer, "tblBorders", table, true);
        }
        // Layout is forced to fixed, so column widths come from the tblGrid written below rather
        // than from the cell content.
        writer.WriteStartElement("tblLayout", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "fixed");
        writer.WriteEndElement();
        writer.WriteEndElement();
        // The list holds cumulative right edges, with 0 as the left edge. Grid column widths are
        // the differences between neighbouring entries.
        List<float> data = new List<float>();
        data.Add(0f);
        // Explicit column widths are summed into edges. For example, widths 100 and 50 give [0,
        // 100, 150].
        if (table.cx_.Count > 0) {
            float item = 0f;
            for (int i = 0; i < table.cx_.Count; i++) {
                item += table.cx_[i];
                data.Add(item);
            }
        } else {
            // Without explicit widths, each row's visible cells with a positive width are summed
            // left to right, and every new right edge is recorded. For example, row A with widths
            // 100 and 100 adds edges 100 and 200. Row B with widths 150 and 50 adds 150, while its
            // 200 matches an existing edge.
            for (int i = 0; i < table.Rows.Count; i++) {
                float num4 = 0f;
                for (int j = 0; j < table.ColumnCount; j++) {
                    RtfCell cell = table[i, j];
                    if ((cell != null) && cell.IsVisible) {
                        float width = cell.Width;
                        if (width > 0f) {
                            int num7 = -1;
                            num4 += width;
                            for (int k = 0; k < data.Count; k++) {
                                // An edge within 2 units of an existing boundary counts as the
                                // same boundary. This stops near-equal widths in different rows
                                // from creating sliver columns.
                                if (Math.Abs((float) (data[k] - num4)) < 2f) {
                                    num7 = k;
                                    break;
                                }
                            }
                            if (num7 < 0) {
                                data.Add(num4);
                            }
                        }
                    }
                }
            }
            // Rows add edges in arbitrary order, so the list is sorted before differences are
            // taken. In the example above, it becomes [0, 100, 150, 200].
            data.Sort();
        }
        writer.WriteStartElement("tblGrid", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        // Each gridCol width is the current edge minus the previous one: [0, 100, 150, 200] gives
        // 100, 50 and 50. If no widths were found, the list is just [0] and tblGrid is written
        // empty.
        float num9 = data[0];
        for (int m = 1; m < data.Count; m++) {
            float num10 = data[m] - num9;
            writer.WriteStartElement("gridCol", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(num10));
            writer.WriteEndElement();
            num9 = data[m];
        }
        writer.WriteEndElement();
        for (int n = 0; n < table.Rows.Count; n++) {
            this.WriteRow(writer, table.Rows[n], data);
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes one w:tr: first row-level table exceptions, then optional trPr, a justification, and
    /// then cells up to the 63-cell limit. The grid is the boundary list built by WriteTable, which
    /// always contains at least the leading 0.
    /// </summary>
    private void WriteRow(XmlWriter writer, RtfRow row, List<float> grid) {
        writer.WriteStartElement("tr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "rsidR", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "00000000");
        writer.WriteAttributeString("w", "rsidRPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "00C871B3");
        writer.WriteStartElement("tblPrEx", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        // The row style comes from bv_.Style and, as with the table style, is referenced only when
        // present in document.a_.g.
        if (row.bv_.Style != null && this.document.a_.g.Contains(row.bv_.Style)) {
            writer.WriteStartElement("tblStyle", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", row.bv_.Style.Name);
            writer.WriteEndElement();
        }
        writer.WriteStartElement("tblCellMar", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteStartElement("top", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        // Top and bottom cell spacing are written as raw invariant-culture numbers. Unlike the
        // other lengths here, they are not passed through ToTwips.
        writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", row.TopCellSpacing.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
        writer.WriteEndElement();
        writer.WriteStartElement("bottom", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", row.BottomCellSpacing.ToString(CultureInfo.InvariantCulture));
        writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
        writer.WriteEndElement();
        writer.WriteEndElement();
        writer.WriteEndElement();
        // The starting available width is the last grid boundary, which is the full table width.
        float num = grid[grid.Count - 1];
        // trPr is written only when the row has an explicit height or a width percentage other
        // than 100.
        if ((row.Height != 0f) || (row.WidthPercent != 100)) {
            writer.WriteStartElement("trPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            if (row.Height != 0f) {
                writer.WriteStartElement("trHeight", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                // The height is raised to at least 1 before conversion, so a negative height is
                // written as 1.
                writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(Math.Max(1f, row.Height)));
                writer.WriteEndElement();
            }
            if (row.WidthPercent != 100) {
                // The unused share of the width is moved into one trailing grid unit. For example,
                // with a table width of 200 and WidthPercent 80, val is 200 × 0.2 = 40. The
                // available width then drops to 160, and gridAfter=1 with wAfter=40 is written.
                float val = num * (1f - (((float) row.WidthPercent) / 100f));
                num -= val;
                writer.WriteStartElement("gridAfter", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "1");
                writer.WriteEndElement();
                writer.WriteStartElement("wAfter", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(val));
                writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        string tag = string.Empty;
        switch (row.Alignment) {
            case ContentAlignment.TopCenter:
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.BottomCenter:
                tag = "center";
                break;

            case ContentAlignment.TopRight:
            case ContentAlignment.MiddleRight:
            case ContentAlignment.BottomRight:
                tag = "right";
                break;
        }
        if (!string.IsNullOrEmpty(tag)) {
            writer.WriteStartElement("jc", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", tag);
            writer.WriteEndElement();
        }
        // x is the running left edge of the next cell. Each WriteCell call returns the edge where
        // the following cell starts.
        float x = 0f;
        int num3 = 0;
        // At most 63 (0x3f) cells per row are written, even if the row holds more.
        while (num3 < Math.Min(0x3f, row.Cells.Count)) {
            RtfCell cell = row.Cells[num3];
            x = this.WriteCell(writer, cell, x, num, grid);
            // For a hidden cell, the step size is taken from the cell it is merged into, so all
            // columns covered by that merge are skipped at once.
            if (!cell.IsVisible) {
                cell = cell.MergedCell;
            }
            // The step is at least 1, so the loop always advances even when MergedColumns is zero.
            num3 += Math.Max(cell.MergedColumns, 1);
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes one w:tc and returns the x position where the next cell starts. cur is this cell's
    /// left edge, and grid is the sorted boundary list. availableWidth is passed in but is not read
    /// by this method.
    /// </summary>
    private float WriteCell(XmlWriter writer, RtfCell rtfCell, float cur, float availableWidth, List<float> grid) {
        writer.WriteStartElement("tc", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteStartElement("tcPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        // tcW always uses the cell's own width. The width used for span counting is replaced just
        // below by the merged cell's width, when there is one.
        float val = rtfCell.Width;
        writer.WriteStartElement("tcW", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(val));
        writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
        writer.WriteEndElement();
        if (rtfCell.MergedCell != null) {
            val = rtfCell.MergedCell.Width;
        }
        // Counts the grid columns this cell covers, starting at its Index. Boundaries at or left
        // of cur (within 2 units) are skipped, and each later boundary counts one column until cur
        // + width is reached. For example, with grid [0, 100, 150, 200], cur 0, width 150 and
        // Index 0, the loop skips 0, counts 100, then counts 150 and stops, giving a span of 2.
        int num = 0;
        int num2 = rtfCell.Index;
        for (int i = num2; i < grid.Count; i++) {
            if (cur >= (grid[i] - 2f)) {
                continue;
            }
            num++;
            if ((cur + val) <= (grid[i] + 2f)) {
                break;
            }
        }
        // For a cell that opens a horizontal merge, the merge's MergedColumns overrides the
        // geometric count.
        if ((rtfCell.Merge == RtfMergeCellType.BothFirst) || (rtfCell.Merge == RtfMergeCellType.HorizontalFirst)) {
            num = rtfCell.MergedColumns;
        }
        // gridSpan is written only for spans wider than one column. A count of 0 or 1 writes
        // nothing.
        if (num > 1) {
            writer.WriteStartElement("gridSpan", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", num.ToString());
            writer.WriteEndElement();
        }
        // Both vertical-merge kinds get vMerge. The first cell of a merge carries val="restart",
        // while continuation cells write vMerge with no value.
        if (((rtfCell.Merge == RtfMergeCellType.VerticalFirst) || (rtfCell.Merge == RtfMergeCellType.BothFirst)) || ((rtfCell.Merge == RtfMergeCellType.VerticalPrevious) || (rtfCell.Merge == RtfMergeCellType.BothPrevious))) {
            writer.WriteStartElement("vMerge", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            if ((rtfCell.Merge == RtfMergeCellType.VerticalFirst) || (rtfCell.Merge == RtfMergeCellType.BothFirst)) {
                writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "restart");
            }
            writer.WriteEndElement();
        }
        // Borders and margins are written when z_ has no style, or when the cell is not
        // outer-borderless.
        if (rtfCell.z_.Style == null || !((RtfBorderObject) rtfCell).IsOuterBorderless) {
            this.WriteBorders(writer, "tcBorders", rtfCell, true);
            this.WriteCellMargins(writer, "tcMar", rtfCell);
        }
        // The shading source is the first non-transparent fill among the cell, its row and z_. If
        // all three are transparent, z_ is chosen and the check below writes no shd.
        RtfFilledObject obj2 = !RtfColor.IsTransparent(rtfCell.BackFilling) ? ((RtfFilledObject) rtfCell) : (!RtfColor.IsTransparent(rtfCell.Row.BackFilling) ? ((RtfFilledObject) rtfCell.Row) : ((RtfFilledObject) rtfCell.z_));
        if (!RtfColor.IsTransparent(obj2.BackFilling)) {
            writer.WriteStartElement("shd", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToPatternValue(obj2.Pattern));
            writer.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(obj2.ForeFilling, Color.FromArgb(0, 0xff, 0xff, 0xff)));
            writer.WriteAttributeString("w", "fill", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(obj2.BackFilling, Color.FromArgb(0, 0xff, 0xff, 0xff)));
            writer.WriteEndElement();
        }
        // Vertical alignment maps middle to center and bottom to bottom. Top alignments write no
        // vAlign and use the default.
        string str2 = string.Empty;
        switch (rtfCell.Alignment) {
            case ContentAlignment.MiddleLeft:
            case ContentAlignment.MiddleCenter:
            case ContentAlignment.MiddleRight:
                str2 = "center";
                break;

            case ContentAlignment.BottomLeft:
            case ContentAlignment.BottomCenter:
            case ContentAlignment.BottomRight:
                str2 = "bottom";
                break;
        }
        if (!string.IsNullOrEmpty(str2)) {
            writer.WriteStartElement("vAlign", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", str2);
            writer.WriteEndElement();
        }
        // Any non-default text flow writes textDirection. TopToBottom maps to tbRl, and every
        // other non-default value maps to btLr.
        if (rtfCell.TextFlow != default(RtfTextFlow)) {
            writer.WriteStartElement("textDirection", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", (rtfCell.TextFlow == RtfTextFlow.TopToBottom) ? "tbRl" : "btLr");
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
        // Each RtfString gets its own w:p with fixed paragraph properties and the cell's
        // horizontal alignment. Other items are written directly through v.
        if (rtfCell.Content.Count > 0) {
            // flag is overwritten on every item, so it only records whether the last item written
            // was a string or a paragraph.
            bool flag = false;
            foreach (RtfObject obj3 in rtfCell.Content) {
                if (obj3 is RtfString) {
                    writer.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    writer.WriteStartElement("pPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    writer.WriteStartElement("widowControl", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
                    writer.WriteEndElement();
                    writer.WriteStartElement("autoSpaceDN", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
                    writer.WriteEndElement();
                    writer.WriteStartElement("adjustRightInd", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
                    writer.WriteEndElement();
                    writer.WriteStartElement("spacing", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                    writer.WriteAttributeString("w", "lineRule", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "auto");
                    // With lineRule auto, line is measured in 240ths of a line, so 240 means
                    // single spacing. The after spacing of 0 removes the gap below each string.
                    writer.WriteAttributeString("w", "line", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "240");
                    writer.WriteAttributeString("w", "after", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
                    writer.WriteEndElement();
                    string str3 = string.Empty;
                    switch (rtfCell.Alignment) {
                        case ContentAlignment.TopCenter:
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.BottomCenter:
                            str3 = "center";
                            break;

                        case ContentAlignment.TopRight:
                        case ContentAlignment.MiddleRight:
                        case ContentAlignment.BottomRight:
                            str3 = "right";
                            break;
                    }
                    if (!string.IsNullOrEmpty(str3)) {
                        writer.WriteStartElement("jc", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                        writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", str3);
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    this.v(writer, obj3);
                    writer.WriteEndElement();
                    flag = true;
                } else {
                    // A table or other non-paragraph item written last leaves flag false, which
                    // triggers the trailing empty paragraph below.
                    flag = obj3 is RtfParagraph;
                    this.v(writer, obj3);
                }
            }
            // An empty w:p is appended so the cell always ends with a paragraph.
            if (!flag) {
                writer.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                writer.WriteEndElement();
            }
        } else {
            // An empty cell still gets a paragraph. It is built with the document's current font
            // and the cell's fore colour.
            RtfParagraph paragraph = new RtfParagraph(rtfCell);
            paragraph.Font = this.document.CurrentFont;
            paragraph.ForeFilling = rtfCell.ForeFilling;
            this.v(writer, paragraph);
        }
        writer.WriteEndElement();
        // The next left edge is the grid boundary after the spanned columns. For the example
        // above, Index 0 + span 2 gives grid[2] = 150. If the index runs past the grid, the method
        // falls back to cur plus the cell width.
        num2 += Math.Max(1, num);
        return ((num2 < grid.Count) ? grid[num2] : (cur + val));
    }

    /// <summary>
    /// Writes one w:sectPr, covering the break type, header and footer references, page size and
    /// margins, page borders, columns and the document grid. lastSection only changes the rsidR
    /// value written on the element.
    /// </summary>
    private void WriteSectionProperties(XmlWriter writer, RtfSection section, bool lastSection) {
        writer.WriteStartElement("sectPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "rsidR", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", lastSection ? "003E491C" : "00000000");
        // A default SectionBreak writes no type element. Even maps to evenPage, None maps to
        // continuous, and Odd maps to oddPage.
        if (section.SectionBreak != default(RtfSectionBreak)) {
            writer.WriteStartElement("type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            switch (section.SectionBreak) {
                case RtfSectionBreak.Even:
                    writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "evenPage");
                    break;

                case RtfSectionBreak.None:
                    writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "continuous");
                    break;

                case RtfSectionBreak.Odd:
                    writer.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "oddPage");
                    break;
            }
            writer.WriteEndElement();
        }
        // The relationship id is 1 plus the header target's position in the ImageTargetsByPart
        // list for currentPartName. For example, position 2 gives rId3, so the target returned by
        // r must already be registered in that list.
        if (section.Header.a.Count > 0) {
            string item = this.r(section.Header);
            int num = 1 + this.ImageTargetsByPart[this.currentPartName].IndexOf(item);
            writer.WriteStartElement("headerReference", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "default");
            writer.WriteAttributeString("r", "id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", string.Format("rId{0}", num));
            writer.WriteEndElement();
        }
        // Footers use the same rule: 1 plus the footer target's position in that list, formatted
        // as rIdN.
        if (section.Footer.a.Count > 0) {
            string item = this.r(section.Footer);
            int num = 1 + this.ImageTargetsByPart[this.currentPartName].IndexOf(item);
            writer.WriteStartElement("footerReference", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "default");
            writer.WriteAttributeString("r", "id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", string.Format("rId{0}", num));
            writer.WriteEndElement();
        }
        // Page dimensions are multiplied by 20, rounded and capped at 32767 (0x7fff). For example,
        // 612 × 792 becomes 12240 × 15840.
        SizeF ef = section.PageSize;
        int num2 = Math.Min((int) Math.Round((double) (ef.Width * 20f)), 0x7fff);
        int val = Math.Min((int) Math.Round((double) (ef.Height * 20f)), 0x7fff);
        writer.WriteStartElement("pgSz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", num2.ToString());
        writer.WriteAttributeString("w", "h", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", val.ToString());
        // orient="landscape" is added only when the width exceeds the height. Square and portrait
        // pages write no orient attribute.
        if (ef.Width > ef.Height) {
            writer.WriteAttributeString("w", "orient", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "landscape");
        }
        writer.WriteEndElement();
        writer.WriteStartElement("pgMar", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "top", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(section.TopMargin));
        writer.WriteAttributeString("w", "right", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(section.RightMargin));
        writer.WriteAttributeString("w", "bottom", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(section.BottomMargin));
        writer.WriteAttributeString("w", "left", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(section.LeftMargin));
        writer.WriteAttributeString("w", "header", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(section.HeaderY));
        writer.WriteAttributeString("w", "footer", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(section.FooterY));
        // The gutter is always written as 0, regardless of the section's settings.
        writer.WriteAttributeString("w", "gutter", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "0");
        writer.WriteEndElement();
        // pgBorders is written only when at least one side has a positive border width.
        if (((section.TopBorderWidth > 0f) || (section.BottomBorderWidth > 0f)) || ((section.LeftBorderWidth > 0f) || (section.RightBorderWidth > 0f))) {
            this.WriteBorders(writer, "pgBorders", section);
        }
        // num is written only when columns are defined, but the spacing attribute is always
        // written. Individual col elements follow only if at least one column has an explicit
        // width, meaning one not equal to -1.
        writer.WriteStartElement("cols", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        int count = section.Columns.Count;
        bool flag = false;
        if (count > 0) {
            writer.WriteAttributeString("w", "num", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", section.Columns.Count.ToString());
        }
        writer.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(section.ColumnSpacing));
        for (int i = 0; i < count; i++) {
            if (section.Columns[i].Width != -1f) {
                flag = true;
                break;
            }
        }
        if (flag) {
            for (int j = 0; j < count; j++) {
                RtfColumn column = section.Columns[j];
                writer.WriteStartElement("col", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
                if (column.Width != -1f) {
                    writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(column.Width));
                }
                // The last column gets no space attribute, because no column follows it.
                if (j < (count - 1)) {
                    writer.WriteAttributeString("w", "space", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(column.RightSpacing));
                }
                writer.WriteEndElement();
            }
        }
        writer.WriteEndElement();
        // The document grid line pitch is always the fixed value 360.
        writer.WriteStartElement("docGrid", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
        writer.WriteAttributeString("w", "linePitch", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "360");
        writer.WriteEndElement();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Writes a section's body content and then its sectPr. Headers and footers in the content are
    /// skipped here, and nested sections are collected so they can be written after this section's
    /// properties.
    /// </summary>
    private void WriteSection(XmlWriter writer, RtfSection section, bool lastSection = true) {
        RtfParagraph paragraph = null;
        List<RtfSection> list = new List<RtfSection>();
        RtfTocField tocField = section.TocField;
        foreach (RtfObject obj2 in section.Content) {
            if (!(obj2 is RtfHeaderFooter)) {
                if (obj2 is RtfSection) {
                    list.Add((RtfSection) obj2);
                } else {
                    if (obj2.IsEmpty) {
                        continue;
                    }
                    // Consecutive inline items are gathered into one synthetic paragraph. When
                    // several pictures are gathered, the last one's alignment wins.
                    if (obj2.IsParContent) {
                        if (paragraph == null) {
                            paragraph = new RtfParagraph(section);
                        }
                        if (obj2 is RtfPicture) {
                            paragraph.Alignment = ((RtfPicture) obj2).Alignment;
                        }
                        paragraph.Add(obj2);
                        continue;
                    }
                    // A block-level item first flushes the pending paragraph. A line break that
                    // arrives directly after such a flush is consumed and not written.
                    if (paragraph != null) {
                        this.v(writer, paragraph);
                        paragraph = null;
                        if (obj2 is RtfLineBreak) {
                            continue;
                        }
                    }
                    this.v(writer, obj2);
                }
            }
        }
        if (paragraph != null) {
            this.v(writer, paragraph);
        }
        // A section that contains nested sections is never treated as last.
        lastSection &= list.Count == 0;
        // A section that is not last has its sectPr placed inside a p/pPr, after a bBdr border
        // block, which closes the section at that paragraph. The last section's sectPr is written
        // directly in the body.
        if (!lastSection) {
            writer.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteStartElement("pPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            this.WriteBorders(writer, "bBdr", section);
        }
        this.WriteSectionProperties(writer, section, lastSection);
        if (!lastSection) {
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        // For a section with a TocField, a paragraph containing the field character for
        // FieldPart.d is written after the section properties.
        if (tocField != null) {
            writer.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            this.WriteFieldCharacter(writer, tocField, FieldPart.d);
            writer.WriteEndElement();
        }
        // Nested sections are written only for sections that implement IDocumentHost. The final
        // nested section is passed lastSection = true.
        if (section is IDocumentHost) {
            for (int i = 0; i < list.Count; i++) {
                this.WriteSection(writer, list[i], i == (list.Count - 1));
            }
        }
    }

    /// <summary>
    /// Nothing is written unless at least one padding value is positive. Once any is positive, all
    /// four sides are written, including zero values.
    /// </summary>
    private void WriteCellMargins(XmlWriter writer, string elementName, RtfCell c) {
        if (((c.LeftPadding > 0f) || (c.RightPadding > 0f)) || ((c.TopPadding > 0f) || (c.BottomPadding > 0f))) {
            writer.WriteStartElement(elementName, "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteStartElement("top", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(c.TopPadding));
            writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
            writer.WriteEndElement();
            writer.WriteStartElement("left", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(c.LeftPadding));
            writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
            writer.WriteEndElement();
            writer.WriteStartElement("bottom", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(c.BottomPadding));
            writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
            writer.WriteEndElement();
            writer.WriteStartElement("right", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            writer.WriteAttributeString("w", "w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(c.RightPadding));
            writer.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "dxa");
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Delegates to the four-argument overload, passing false as the final flag.
    /// </summary>
    private void WriteBorders(XmlWriter writer, string elementName, RtfBorderObject ro) {
        this.WriteBorders(writer, elementName, ro, false);
    }
}
