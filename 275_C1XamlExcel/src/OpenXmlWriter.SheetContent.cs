/*
 * Writes one XLSheet as the worksheet XML of an Office Open XML package. Elements go out in a
 * fixed order: sheet properties, used range, view with panes and selections, format defaults,
 * column runs, rows and cells, protection, merged ranges, hyperlinks, conditional formats, print
 * settings, page breaks and drawing references. Bounds, row spans and page breaks come from the
 * Prepare entry at the sheet's index, so Prepares must be filled before this runs. Style numbers
 * are positions among the workbook's non-StyleXF styles, and each conditional rule takes the next
 * value of the shared _dxfId counter. Relationship ids count up across external hyperlinks and
 * then drawings, and the returned hyperlink list holds only the external links in that order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Xml;
using Windows.UI;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Excel
{
    partial class OpenXmlWriter
    {
        /// <summary>
        /// Returns the sheet's external hyperlinks in the order they were given ids rId1, rId2 and
        /// so on, so the caller can write relationships whose ids match the r:id values written
        /// here.
        /// </summary>
        internal HLinkPositionCollection SaveSheet(XmlWriter writer, XLSheet sheet)
        {
            // Passing true makes the XML declaration standalone, and the raw newline puts the root
            // element on its own line after it.
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            // WriteStartElement(prefix, localName, namespace)
            writer.WriteStartElement(string.Empty, XLStringTable.gOOXML_TAG_WORKSHEET, _nsMain);
            // The default namespace and the "r" prefix for relationship ids are declared on the
            // root, so every later r:id attribute reuses this one prefix.
            writer.WriteAttributeString("xmlns", _nsMain);
            writer.WriteAttributeString("xmlns", "r", null, _nsOfficeRelationships);
            // Prepare entries are found by position, so Prepares must line up one to one with
            // _book.Sheets.
            Prepare prepare = Prepares[_book.Sheets.IndexOf(sheet)];

            XLPrintSettings printSettings = sheet.PrintSettings;

            // Everything up to the matching end element is written as attributes or children of
            // the sheet properties element, and these must close before the dimension element
            // starts.
            writer.WriteStartElement(XLStringTable.gOOXML_TAG_SHEETPROPS);

            // Excel treats sheets without name or only digit in name as "dialog sheets", such sheets get no code name
            /* The name of a workbook sheet and any embedded sheets isn't restricted. Workbook sheets can be may be up to 255 chars long and may contain any characters that may ordinarily be used in a filename option to create a worksheet name. 
             * The behavior of embedded sheets is dependent on the client application. 
             * Excel treats worksheets (workbook sheets) and dialog sheets (embedded sheets) differently. 
             * Excel requires worksheet names to be between 1 and 31 characters and not contain any of these characters:  ":\?*[]/ 
             * Excel requires that dialog sheet names may be between 1 and 20 characters and not contain any of these characters:  ":\?*[]/ 
             * Excel treats sheets with no name or only digits in the name as a "dialog". 
             */
            if (sheet.Name.Length > 0 && sheet.Name.Length <= 32)
            {
                // Counts leading characters that pass the test. The name gets a code name only if
                // the loop reaches its end without stopping.
                int i = 0;
                foreach (char c in sheet.Name)
                {
                    // Because && binds tighter than ||, the loop stops on a digit in the first
                    // position or on punctuation anywhere. For example, "Sales" runs to 5 and gets
                    // a code name, "9Items" stops at 0, and "Q1-Data" stops at the hyphen.
                    if (i == 0 && char.IsDigit(c) || char.IsPunctuation(c))
                        break;
                    i++;
                }
                // Equal counts mean no character stopped the loop, so the name is written
                // unchanged as the code name.
                if (i == sheet.Name.Length)
                    writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_CODENAME, sheet.Name);
            }

            // A transparent tab color means none is set, so no tabColor child is written.
            if (!XLStyle.IsTransparent(sheet.TabColor))
                WriteColor(writer, XLExcelString.gOOXML_TAG_TABCOLOR, sheet.TabColor);
            // The fitToPage flag set here works together with the fitToWidth and fitToHeight
            // values written later in pageSetup, which are also gated on AutoScale.
            if (printSettings.AutoScale)
            {
                writer.WriteStartElement(XLExcelString.gOOXML_TAG_PAGESETUPPR);
                writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_FITTOPAGE, @"1");
                writer.WriteEndElement();
            }
            // The outline element is written only when a summary position departs from the default
            // of below and to the right. Each attribute is written as 0 only for the side that
            // differs.
            if (!printSettings.OutlinesBelow || !printSettings.OutlinesRight)
            {
                writer.WriteStartElement(XLExcelString.gOOXML_TAG_OUTLINEPR);
                if (!printSettings.OutlinesBelow)
                {
                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SUMBELOW, @"0");
                }
                if (!printSettings.OutlinesRight)
                {
                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SUMRIGHT, @"0");
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement(); /*TAG_SHEETPROPS*/

            writer.WriteStartElement(XLStringTable.gOOXML_TAG_DIMENSION);
            // Builds the used range from Prepare's zero-based corners. For example, MinRow 0,
            // MinCol 0, MaxRow 9, MaxCol 3 gives the span from the corner (0,0) to (9,3) joined by
            // a colon.
            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_REF, ToA1Format(prepare.MinRow, prepare.MinCol) + @":" + ToA1Format(prepare.MaxRow, prepare.MaxCol));
            writer.WriteEndElement(); /*TAG_DIMENSION*/

            // The single sheetView collects display flags as attributes first, then the optional
            // pane and selection children. XmlWriter allows attributes only before the first child
            // element starts.
            writer.WriteStartElement(XLExcelString.gOOXML_TAG_SHEETVIEWS);
            writer.WriteStartElement(XLExcelString.gOOXML_TAG_SHEETVIEW);
            if (!sheet.ShowGridLines)
                writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SHOWGRIDLINES, @"0");
            if (!sheet.ShowHeaders)
                writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SHOWROWCOLHEADERS, @"0");
            if (!sheet.ShowZeros)
                writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SHOWZEROS, @"0");
            // Zoom is written only when it differs from 100 percent and is emitted as a plain
            // integer string.
            if (sheet.Scale != 100)
                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_ZOOMSCALE, sheet.Scale.ToString());
            // Only the sheet at the book's selected index is marked as the selected tab, so at
            // most one sheet gets this flag.
            if (sheet.Book.Sheets.IndexOf(sheet) == sheet.Book.Sheets.SelectedIndex)
                writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_TABSELECTED, @"1");
            // A custom grid color turns off the default grid color and stores the color as an
            // index into the workbook palette from IndexFromColor.
            if (!XLStyle.IsTransparent(sheet.GridColor))
            {
                writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_DEFAULTGRIDCOLOR, @"0");
                writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_COLORID, sheet.Book.IndexFromColor(sheet.GridColor).ToString());
            }
            // Every view points at workbook view 0, the only workbook view this writer refers to.
            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_WORKBOOKVIEWID, @"0");

            // A pane element is written only when at least one row or column is frozen. The split
            // sizes are counts of frozen rows and columns, and the first row and column are the
            // scroll position.
            if (sheet.Rows.Frozen > 0 || sheet.Columns.Frozen > 0)
            {
                int xSplit = sheet.Columns.Frozen;
                int ySplit = sheet.Rows.Frozen;
                int firstRow = sheet.TopRow;
                int firstCol = sheet.LeftColumn;

                // This topLeftCell belongs to the sheetView and must be written before the pane
                // child starts. It is emitted when the view has scrolled past the split. For
                // example, 2 frozen rows, 1 frozen column and TopRow 10 give the zero-based cell
                // (2,1), the first unfrozen cell.
                if (ySplit < firstRow || xSplit < firstCol)
                    writer.WriteAttributeString("topLeftCell", ToA1Format(ySplit, xSplit));

                // Zero splits are left out, so a sheet with only frozen rows gets ySplit alone.
                writer.WriteStartElement(XLExcelString.gOOXML_VALUE_PANE);
                if (xSplit > 0)
                    writer.WriteAttributeString("xSplit", xSplit.ToString());
                if (ySplit > 0)
                    writer.WriteAttributeString("ySplit", ySplit.ToString());
                // The pane's topLeftCell is the scrolled position, the first cell visible in the
                // moving part of the view.
                writer.WriteAttributeString("topLeftCell", ToA1Format(firstRow, firstCol));
                // The active pane follows PaneIndex. NoSplit matches no case, so no activePane
                // attribute is written.
                switch (sheet.PaneIndex)
                {
                    case XLSheet.PaneIndexEnum.HorizSplit:
                        writer.WriteAttributeString("activePane", "bottomLeft");
                        break;
                    case XLSheet.PaneIndexEnum.VertSplit:
                        writer.WriteAttributeString("activePane", "topRight");
                        break;
                    case XLSheet.PaneIndexEnum.TwoSplit:
                        writer.WriteAttributeString("activePane", "bottomRight");
                        break;
                }
                writer.WriteAttributeString("state", "frozen");
                writer.WriteEndElement();
            }

            // Sorts the selected ranges into the four panes. Each pane gets a space-separated list
            // of ranges for its sqref and the first cell of one range as its active cell.
            if (sheet.SelectedCells.Count > 0)
            {
                // ActiveIndex is compared with each loop index, so the range at that position
                // supplies its pane's active cell in place of the pane's first range.
                int activeCell = sheet.SelectedCells.ActiveIndex;
                string activeRef = string.Empty;
                // The four strings hold the active-cell text for the top-left, top-right,
                // bottom-left and bottom-right panes in that order. Empty means no range has
                // reached that pane yet.
                string a1Ref = string.Empty, b1Ref = string.Empty, c1Ref = string.Empty, a2Ref = string.Empty, b2Ref = string.Empty;
                StringBuilder topLeft = new StringBuilder();
                StringBuilder topRight = new StringBuilder();
                StringBuilder bottomLeft = new StringBuilder();
                StringBuilder bottomRight = new StringBuilder();
                for (int i = 0; i < sheet.SelectedCells.Count; i++)
                {
                    XLCellRange refer = sheet.SelectedCells[i];
                    string sqref = refer.ToCellString();
                    // Drops any sheet prefix up to and including '!', because sqref values in a
                    // worksheet are relative to that sheet.
                    int pos = sqref.IndexOf('!');
                    if (pos != -1)
                        sqref = sqref.Substring(pos + 1);
                    // After the loop, activeRef holds the text of the last range, which is used
                    // below to decide whether that range alone makes up the top-left list.
                    activeRef = sqref;
                    // GetPane decides the pane from the range. The block below may override this
                    // for the last range only.
                    XLSheet.PaneEnum p = sheet.GetPane(refer);
                    // When the last non-empty range is reached in a split view, it is moved to the
                    // pane that split makes active, provided that pane has collected nothing yet.
                    // For example, in a horizontal split with no bottom-left ranges, the last
                    // range goes to bottom-left.
                    if (!string.IsNullOrEmpty(sqref) && i == sheet.SelectedCells.Count - 1)
                    {
                        switch (sheet.PaneIndex)
                        {
                            case XLSheet.PaneIndexEnum.HorizSplit:
                                if (!sqref.Equals(topLeft) && bottomLeft.Length == 0)
                                    p = XLSheet.PaneEnum.BottomLeft;
                                break;
                            case XLSheet.PaneIndexEnum.VertSplit:
                                if (!sqref.Equals(topLeft) && topRight.Length == 0)
                                    p = XLSheet.PaneEnum.TopRight;
                                break;
                            case XLSheet.PaneIndexEnum.TwoSplit:
                                if (!sqref.Equals(c1Ref) && bottomRight.Length == 0)
                                    p = XLSheet.PaneEnum.BottomRight;
                                break;
                        }
                    }
                    // Each branch records the pane's active cell as the part before ':' in a range
                    // such as "B2:D5", giving "B2". It is set from the pane's first range or the
                    // range at ActiveIndex, and the range is then appended with a separating
                    // space.
                    switch (p)
                    {
                        case XLSheet.PaneEnum.TopLeft:
                            if (i == activeCell || a1Ref == string.Empty)
                                a1Ref = sqref.Split(':')[0];
                            if (topLeft.Length > 0)
                                topLeft.Append(' ');
                            topLeft.Append(sqref);
                            break;
                        case XLSheet.PaneEnum.TopRight:
                            if (i == activeCell || b1Ref == string.Empty)
                                b1Ref = sqref.Split(':')[0];
                            if (topRight.Length > 0)
                                topRight.Append(' ');
                            topRight.Append(sqref);
                            break;
                        case XLSheet.PaneEnum.BottomLeft:
                            if (i == activeCell || c1Ref == string.Empty)
                                c1Ref = sqref.Split(':')[0];
                            if (bottomLeft.Length > 0)
                                bottomLeft.Append(' ');
                            bottomLeft.Append(sqref);
                            break;
                        case XLSheet.PaneEnum.BottomRight:
                            if (i == activeCell || a2Ref == string.Empty)
                                a2Ref = sqref.Split(':')[0];
                            if (bottomRight.Length > 0)
                                bottomRight.Append(' ');
                            bottomRight.Append(sqref);
                            break;
                    }
                }
                // The flag becomes true when the top-left list consists of exactly the last range.
                // The top-right and bottom-left selections are then skipped, but the bottom-right
                // one is still considered.
                bool flag = false;
                if (topLeft.Length > 0)
                {
                    writer.WriteStartElement(XLExcelString.gOOXML_VALUE_SELECTION);
                    // In that case this one selection is tagged with the pane the split makes
                    // active: bottomLeft for a horizontal split and topRight for a vertical one.
                    // TwoSplit and NoSplit add no pane attribute.
                    if (activeRef.Equals(topLeft.ToString()))
                    {
                        switch (sheet.PaneIndex)
                        {
                            case XLSheet.PaneIndexEnum.HorizSplit:
                                writer.WriteAttributeString("pane", "bottomLeft");
                                break;
                            case XLSheet.PaneIndexEnum.VertSplit:
                                writer.WriteAttributeString("pane", "topRight");
                                break;
                            case XLSheet.PaneIndexEnum.TwoSplit:
                                break;
                            case XLSheet.PaneIndexEnum.NoSplit:
                                break;
                        }
                        flag = true;
                    }
                    bottomLeft.Remove(0, bottomLeft.Length);
                    // The top-left selection carries an explicit activeCell only when the view is
                    // split.
                    if (!string.IsNullOrEmpty(a1Ref) && sheet.PaneIndex != XLSheet.PaneIndexEnum.NoSplit)
                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ACTIVECELL, a1Ref);
                    // activeCellId is written only for a nonzero active index and when the other
                    // pane lists are empty. Index 0 is left out.
                    if (activeCell > 0 && topRight.Length == 0 && bottomLeft.Length == 0 && bottomRight.Length == 0)
                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ACTIVECELLID, activeCell.ToString());
					writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SQREF, topLeft.ToString());
                    writer.WriteEndElement();
                }
                if (!flag)
                {
                    // A top-right selection is written when that pane has ranges or the view is
                    // unsplit or split vertically. With no ranges it is written without sqref.
                    if (topRight.Length > 0 || sheet.PaneIndex == XLSheet.PaneIndexEnum.VertSplit || sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit)
                    {
                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_SELECTION);
                        writer.WriteAttributeString("pane", "topRight");
                        // For a vertical split the recorded active cell is always written.
                        // Otherwise it is written only when the whole list equals that cell text,
                        // as with a single one-cell range "C3".
                        if (!string.IsNullOrEmpty(b1Ref) && sheet.PaneIndex == XLSheet.PaneIndexEnum.VertSplit)
                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ACTIVECELL, b1Ref);
                        else if (topRight.Length > 0 && topRight.ToString().Equals(b1Ref))
                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ACTIVECELL, b1Ref);
                        if (topRight.Length > 0)
							writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SQREF, topRight.ToString());
						writer.WriteEndElement();
                    }
                }
                if (!flag)
                {
                    // The bottom-left selection follows the same pattern as top-right, keyed to a
                    // horizontal split instead of a vertical one.
                    if ((bottomLeft.Length > 0 || sheet.PaneIndex == XLSheet.PaneIndexEnum.HorizSplit || sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit))
                    {
                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_SELECTION);
                        writer.WriteAttributeString("pane", "bottomLeft");
                        if (!string.IsNullOrEmpty(c1Ref) && sheet.PaneIndex == XLSheet.PaneIndexEnum.HorizSplit)
                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ACTIVECELL, c1Ref);
                        else if (bottomLeft.Length > 0 && bottomLeft.ToString().Equals(c1Ref))
                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ACTIVECELL, c1Ref);
                        if (bottomLeft.Length > 0)
							writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SQREF, bottomLeft.ToString());
						writer.WriteEndElement();
                    }
                }
                // This selection is not gated by the flag. It appears when bottom-right has ranges
                // or the view is unsplit, and carries activeCell whenever one was recorded.
                if (bottomRight.Length > 0 || sheet.PaneIndex == XLSheet.PaneIndexEnum.NoSplit)
                {
                    writer.WriteStartElement(XLExcelString.gOOXML_VALUE_SELECTION);
                    writer.WriteAttributeString("pane", "bottomRight");
                    if (!string.IsNullOrEmpty(a2Ref))
                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ACTIVECELL, a2Ref);
                    if (bottomRight.Length > 0)
						writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SQREF, bottomRight.ToString());
					writer.WriteEndElement();
                }
            }
            writer.WriteEndElement(); /*TAG_SHEETVIEW*/
            writer.WriteEndElement(); /*TAG_SHEETVIEWS*/

            writer.WriteStartElement(XLExcelString.gOOXML_TAG_FORMATPR);
            // Column widths are stored in twips and written in character units. For example, with
            // a default width of 1440 twips and 120 twips per character, the result is 12.
            float DefColWidth = (sheet.DefaultColumnWidth / (float)_book.TwipsPerChar);
            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_DEFAULTCOLWIDTH, DefColWidth.ToString(CultureInfo.InvariantCulture));
            // Row heights are stored in twips, and dividing by 20 gives points. For example, 255
            // twips becomes 12.75, which the next check treats as the standard height.
            float DefRowHeight = sheet.DefaultRowHeight / 20f;
            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_DEFAULTROWHEIGHT, DefRowHeight.ToString(CultureInfo.InvariantCulture));
            // customHeight is set when the default height is not 12.75 points or when bit 4096 of
            // _defRowHeightFlags is set.
            if (DefRowHeight != 12.75f || (sheet._defRowHeightFlags & 4096) != 0)
                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_CUSTOMHEIGHT, @"1");
            // Outline depth attributes are written only for positive levels, so sheets without
            // grouping omit them.
            if (sheet.RowMaxLevel > 0)
                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_OUTLINELEVELROW, sheet.RowMaxLevel.ToString());
            if (sheet.ColumnMaxLevel > 0)
                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_OUTLINELEVELCOL, sheet.ColumnMaxLevel.ToString());
            writer.WriteEndElement();

            // Cell, row and column style numbers are positions in this list of the workbook's
            // non-StyleXF styles. A style missing from it gets index -1, and its attribute is then
            // omitted.
            List<XLStyle> StyleList = new List<XLStyle>();
            foreach (XLStyle st in _book._styles)
            {
                if (!st.IsStyleXF)
                    StyleList.Add(st);
            }
            {
                {
                    {
                        // Each Extreme here describes a run of adjacent columns with identical
                        // settings. Position is the run's first column, and Minimum and Maximum
                        // are its zero-based bounds.
                        Extreme extr2 = null;
                        List<Extreme> columnList = new List<Extreme>();
                        {
                            {
                                {
                                    // Merges neighbouring columns into runs. A column joins the
                                    // open run when its Visible, Width, _style and OutlineLevel
                                    // equal those of the run's first column. Collapsed is not
                                    // compared, so the run uses its first column's value.
                                    for (int i = 0; i < sheet.Columns.Count; i++)
                                    {
                                        XLColumn column = sheet.Columns[i];
                                        if (extr2 != null)
                                        {
                                            XLColumn column2 = sheet.Columns[extr2.Position];
                                            // Compares against the run's first column, not the
                                            // previous one, so every column in a run matches the
                                            // first on all four checked properties.
                                            if (column2.Visible == column.Visible
                                                && column2.Width == column.Width
                                                && column2._style == column._style
                                                && column2.OutlineLevel == column.OutlineLevel)
                                            {
                                                extr2.Maximum = extr2.Maximum + 1;
                                                continue;
                                            }
                                        }
                                        // A visible, default-width, unstyled, ungrouped column
                                        // closes any open run and is not written, because Excel
                                        // already assumes those settings.
                                        if (column.Visible && column.Width == -1 && column._style == null && column.OutlineLevel == 0)
                                        {
                                            extr2 = null;
                                            continue;
                                        }

                                        // Starts a new run covering only column i. Later matching
                                        // columns raise its Maximum.
                                        extr2 = new Extreme(i, i, i);
                                        columnList.Add(extr2);
                                    }
                                    // The cols element is omitted when no column differs from the
                                    // defaults. For example, zero-based columns 2 to 4 sharing a
                                    // width of 2000 give one col with min 3 and max 5.
                                    if (columnList.Count > 0)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_TAG_COLS);
                                        foreach (Extreme extr3 in columnList)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_COL);
                                            XLColumn column = sheet.Columns[extr3.Position];
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_MIN, (1 + extr3.Minimum).ToString());
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_MAX, (1 + extr3.Maximum).ToString());
                                            // Visible columns take their own width, or the sheet
                                            // default when Width is -1, converted to characters.
                                            // Hidden columns are written with width 0 and the
                                            // hidden flag.
                                            if (column.Visible)
                                            {
                                                float DefaultColWidth = (float)((column.Width != -1) ? column.Width : sheet.DefaultColumnWidth) / (float)_book.TwipsPerChar;
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_WIDTH, DefaultColWidth.ToString(CultureInfo.InvariantCulture));
                                            }
                                            else
                                            {
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_WIDTH, @"0");
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_HIDDEN, @"1");
                                            }
                                            // The column style index comes from the run's first
                                            // column. The check is on Style while the run test
                                            // used _style.
                                            if (column.Style != null)
                                            {
                                                int forStyle = StyleList.IndexOf(column.Style);
                                                if (forStyle != -1)
                                                {
                                                    writer.WriteAttributeString("style", forStyle.ToString());
                                                }
                                            }
                                            // customWidth marks any run whose width was set
                                            // explicitly or which is hidden, since hidden runs
                                            // were written with width 0.
                                            if (column.Width != -1 || !(column.Visible))
                                            {
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_CUSTOMWIDTH, @"1");
                                            }
                                            if (column.OutlineLevel > 0)
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_OUTLINELEVEL, column.OutlineLevel.ToString());
                                            // The collapsed flag marks the run as collapsed in the
                                            // outline. It comes from the run's first column only.
                                            if (column.Collapsed)
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_COLLAPSED, @"1");
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteEndElement();
                                    }
                                    // rid counts relationship ids handed out in this sheet.
                                    // External hyperlinks take the first ones, then drawing,
                                    // comments and header/footer drawing continue the same
                                    // sequence.
                                    int rid = 0;
                                    // Maps a trimmed hyperlink target to its index in hyperList,
                                    // so repeats of a link in neighbouring cells can grow one
                                    // entry instead of adding more.
                                    Dictionary<string, int> addrTable = new Dictionary<string, int>();
                                    HLinkPositionCollection hyperList = new HLinkPositionCollection();
                                    writer.WriteStartElement("sheetData");
                                    // Each Prepare row entry gives a row index in Position and its
                                    // column span in Minimum and Maximum. Only rows listed here
                                    // are written, in the order Prepare holds them.
                                    foreach (Extreme pe in prepare.Extrimes)
                                    {
                                        int interest = pe.Position;
                                        int iMinCol = pe.Minimum;
                                        int iMaxCol = pe.Maximum;
                                        // A span of exactly column 0 to column 0 is replaced by
                                        // the sheet-wide column bounds. For example, an entry (row
                                        // 5, 0, 0) with MinCol 1 and MaxCol 7 scans columns 1 to
                                        // 7.
                                        if (iMinCol == iMaxCol && iMaxCol == 0)
                                        {
                                            iMinCol = prepare.MinCol;
                                            iMaxCol = prepare.MaxCol;
                                        }
                                        XLRow row = sheet.Rows[interest];
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_ROW);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_R, (interest + 1).ToString());
                                        // Row numbers and spans are written one-based. For
                                        // example, row index 4 with columns 0 to 3 gives r="5" and
                                        // spans="1:4".
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_SPANS, (iMinCol + 1).ToString() + ":" + (iMaxCol + 1).ToString());
                                        if (!row.Visible)
                                        {
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_HIDDEN, @"1");
                                        }
                                        // A row style is written only when it appears in
                                        // StyleList, and customFormat is then set so the style
                                        // applies to the whole row.
                                        if (row._style != null)
                                        {
                                            int forStyle = StyleList.IndexOf(row._style);
                                            if (forStyle != -1)
                                            {
                                                writer.WriteAttributeString("s", forStyle.ToString());
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_CUSTOMFORMAT, @"1");
                                            }
                                        }
                                        // A negative height means the row has none of its own, and
                                        // ht is omitted. Otherwise twips become points, so 300
                                        // becomes 15.
                                        if (row.Height >= 0)
                                        {
                                            float RowHeight = row.Height / 20f;
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_HT, RowHeight.ToString(CultureInfo.InvariantCulture));
                                            if (row.IsCustomHeight)
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_CUSTOMHEIGHT, @"1");
                                        }

                                        // The outline level is written only for rows flagged as
                                        // subtotal rows. Other rows carry no outlineLevel
                                        // attribute.
                                        if (row.IsSubtotal)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_OUTLINELEVEL, row.OutlineLevel.ToString());

                                        if (row.Collapsed)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_COLLAPSED, @"1");

                                        // Visits every column in the row's span and writes only
                                        // cells that GetCell returns and that pass the content
                                        // test below.
                                        for (int col = iMinCol; col <= iMaxCol; col++)
                                        {
                                            XLCell cell = sheet.GetCell(interest, col);
                                            if (cell != null)
                                            {
                                                // The style for the s attribute falls back from the
                                                // cell to its row and then to its column. The first
                                                // non-null style wins.
                                                XLStyle sellaRex = cell.Style;
                                                {
                                                    if (sellaRex == null)
                                                        sellaRex = row._style;
                                                    if (sellaRex == null)
                                                        sellaRex = sheet.Columns[col]._style;
                                                }
                                                // A cell is written when it has a value other than a
                                                // WriteableBitmap or XLPictureShape, a hyperlink, a
                                                // formula, or a non-StyleXF style of its own. A cell
                                                // holding only a picture is skipped, since pictures
                                                // are saved apart from the cell grid.
                                                if (cell.Value != null && !(cell.Value is WriteableBitmap || cell.Value is XLPictureShape) || cell.Hyperlink != null || cell._formula != null 
                                                    || cell.Style != null && !cell.Style.IsStyleXF)
                                                {
                                                    writer.WriteStartElement(XLExcelString.gOOXML_VALUE_C);
                                                    writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_R, ToA1Format(interest, col));
                                                    // The inherited style can put an s attribute on a
                                                    // cell written only for its value. A style that is
                                                    // StyleXF or missing from StyleList adds no
                                                    // attribute.
                                                    if (sellaRex != null && !sellaRex.IsStyleXF)
                                                    {
                                                        int shortNoOfStyle = StyleList.IndexOf(sellaRex);
                                                        if (shortNoOfStyle != -1)
                                                        {
                                                            writer.WriteAttributeString("s", shortNoOfStyle.ToString());
                                                        }
                                                    }
                                                    // SaveCellValue writes the value or formula content.
                                                    // A cell written only for its style or hyperlink
                                                    // stays empty.
                                                    if (cell.Value != null || cell._formula != null)
                                                        SaveCellValue(writer, cell.Value, cell._formula);
                                                    if (cell.Hyperlink != null)
                                                    {
                                                        // The stored link keeps the text after any leading
                                                        // '#'. The lookup key also trims spaces, NUL and a
                                                        // few control and quote characters, so "#Sheet2!A1"
                                                        // and "'Sheet2!A1'" share one key.
                                                        string rStr = cell.Hyperlink.TrimStart('#');
                                                        string strKey = rStr.Trim(new char[] { ' ', '\0', '\x1', '\b', '\t', '\'' });
                                                        // A repeated target grows the existing entry only
                                                        // when the cell lies inside or on the right or
                                                        // bottom edge of its current rectangle. A repeat
                                                        // elsewhere adds nothing, because the key is already
                                                        // taken.
                                                        if (addrTable.ContainsKey(strKey))
                                                        {
                                                            int ind = addrTable[strKey];
                                                            if (ind >= 0 && ind < hyperList.Count)
                                                            {
                                                                HLinkPosition il = hyperList[ind];
                                                                if (il.Row <= interest && interest <= il.Row + il.Rows && il.Column <= col && col <= il.Column + il.Columns)
                                                                {
                                                                    // Reaching the column just past the covered width
                                                                    // adds a column, and reaching the row just past the
                                                                    // covered height adds a row. Neighbouring cells with
                                                                    // one link therefore form a single block.
                                                                    if (col == il.Column + il.Columns)
                                                                        il.Columns++;
                                                                    if (interest == il.Row + il.Rows)
                                                                        il.Rows++;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The first occurrence stores the list index before
                                                            // adding, so the index equals the new entry's
                                                            // position.
                                                            addrTable.Add(strKey, hyperList.Count);
                                                            hyperList.Add(new HLinkPosition(rStr, interest, col));
                                                        }
                                                    }
                                                    writer.WriteEndElement(); /*TAG_CELL*/
                                                }
                                            }
                                        }
                                        writer.WriteEndElement(); /*TAG_ROW*/
                                    }
                                    writer.WriteEndElement(); /*TAG_SHEETDATA*/

                                    #region sheetProtection
                                    // A locked sheet writes sheet, objects and scenarios
                                    // protection all turned on. No password or per-feature
                                    // permissions are written here.
                                    if (sheet.Locked)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_SHEETPROTECTION);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SHEET, @"1");
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_OBJECTS, @"1");
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SCENARIOS, @"1");
                                        writer.WriteEndElement(); /*TAG_SHEETPROTECTION*/
                                    }
                                    #endregion

                                    #region mergeCells
                                    // The count attribute comes from MergedCells.Count. Each
                                    // merged range is written as from and to corners joined by a
                                    // colon.
                                    if (sheet.MergedCells.Count > 0)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_MERGECELLS);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_COUNT, sheet.MergedCells.Count.ToString());
                                        foreach (XLCellRange cr in sheet.MergedCells)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_MERGECELL);
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_REF, ToA1Format(cr.RowFrom, cr.ColumnFrom) + @":" + ToA1Format(cr.RowTo, cr.ColumnTo));
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteEndElement();
                                    }
                                    #endregion

                                    #region hyperlinks
                                    // External and internal links are written in list order.
                                    // Internal links are removed from hyperList as they go, so the
                                    // returned list keeps only entries that got an r:id.
                                    if (hyperList.Count > 0)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_HYPERLINKS);
                                        for (int i = 0; i < hyperList.Count; i++)
                                        {
                                            HLinkPosition hp = hyperList[i];
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_HYPERLINK);
                                            // Rows and Columns are extents, so the far corner is
                                            // start plus extent minus one. For example, Row 2 with
                                            // Rows 3 ends at row 4. A one-by-one entry writes a
                                            // single cell.
                                            if (hp.Rows > 1 || hp.Columns > 1)
                                                writer.WriteAttributeString("ref", string.Format("{0}:{1}", ToA1Format(hp.Row, hp.Column), ToA1Format(hp.Row + hp.Rows - 1, hp.Column + hp.Columns - 1)));
                                            else
                                                writer.WriteAttributeString("ref", ToA1Format(hp.Row, hp.Column));
                                            // A link inside this workbook is stored as a location
                                            // attribute and needs no relationship.
                                            if (IsInternalLink(hp.HLink, sheet.Book))
                                            {
                                                writer.WriteAttributeString("location", hp.HLink);
                                                // Removing the entry shifts the next one into index
                                                // i, so i is moved back to avoid skipping it.
                                                hyperList.RemoveAt(i);
                                                i--;
                                            }
                                            else
                                            {
                                                // External links get ids in order. For example, with
                                                // links [external, internal, external], the first
                                                // gets rId1, the second a location, and the third
                                                // rId2. The returned list [external, external]
                                                // matches rId1 and rId2.
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_R, "id", _nsOfficeRelationships, "rId" + (1 + rid));
                                                rid++;
                                            }
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteEndElement();
                                    }
                                    #endregion

                                    #region conditionalFormatting
                                    // Each formatting block writes its ranges as sqref, followed
                                    // by one cfRule per rule. Each rule points at the differential
                                    // format numbered by _dxfId.
                                    if (sheet.ConditionalFormattings.Count > 0)
                                    {
                                        // if multiple rules had Priority == 0 then priorities needs 
                                        // to be sorted by Top to Bottom only, Excel reordered on save 
                                        int priorityValue = 0;
                                        // Counts the rules with no priority, so the loop below can
                                        // hand them descending numbers. For example, three such
                                        // rules get 3, 2 and 1 in the order they appear.
                                        foreach (var fc in sheet.ConditionalFormattings)
                                            foreach (var fr in fc.Rules)
                                                if(fr.Priority == 0)
                                                    priorityValue++;

                                        // The count is gathered over all formatting blocks before
                                        // any are written, so numbering runs across the whole
                                        // sheet.
                                        foreach (var fc in sheet.ConditionalFormattings)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_CONDITIONALFORMATTING);
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_SQREF, fc.Ranges.ToString());

                                            foreach (XLConditionalFormattingRule cfRule in fc.Rules)
                                            {
                                                // Operator and type names are the enum names with
                                                // the first letter lowercased, for example
                                                // ContainsText becomes "containsText". An empty enum
                                                // name would fail on the indexer.
                                                StringBuilder opertype = new StringBuilder();
                                                opertype.Append(cfRule.Operator);
                                                opertype[0] = char.ToLower(opertype[0]);
                                                String Operator = opertype.ToString();

                                                StringBuilder typecond = new StringBuilder();
                                                typecond.Append(cfRule.Type);
                                                typecond[0] = char.ToLower(typecond[0]);
                                                String Type = typecond.ToString();

                                                // Types at or after ContainsText in the enum's order
                                                // put the type name into the operator attribute
                                                // instead of the comparison operator.
                                                if (cfRule.Type >= XLConditionalFormattingType.ContainsText)
                                                    Operator = Type;

                                                // The assigned priority is stored back on the rule
                                                // itself, so the workbook object keeps the number
                                                // after saving.
                                                if (cfRule.Priority == 0)
                                                {
                                                    cfRule.Priority = priorityValue;
                                                    priorityValue--;
                                                }

                                                bool isRank = false;
                                                bool isBottom = false;
                                                bool isPercent = false;

                                                Dictionary<String, String> attributes = new Dictionary<String, String>();

                                                // Most cases only add attributes. The bottom and
                                                // percent rank variants are written as type "top10"
                                                // with flags, and BelowAverage as "aboveAverage"
                                                // with aboveAverage set to 0.
                                                switch (cfRule.Type)
                                                {
                                                    case XLConditionalFormattingType.Expression:
                                                        attributes.Add("stopIfTrue", "1");
                                                        break;
                                                    case XLConditionalFormattingType.ContainsText:
                                                        attributes.Add("text", cfRule.Parameter.ToString());
                                                        break;
                                                    case XLConditionalFormattingType.TimePeriod:
                                                        attributes.Add("timePeriod", cfRule.Parameter.ToString());
                                                        break;
                                                    case XLConditionalFormattingType.Top10:
                                                        isRank = true;
                                                        break;
                                                    case XLConditionalFormattingType.Bottom10:
                                                        // The type name is replaced here, but Operator was
                                                        // already taken from the unmodified name for types
                                                        // at or after ContainsText.
                                                        Type = "top10";
                                                        isRank = isBottom = true;
                                                        break;
                                                    case XLConditionalFormattingType.Top10Percent:
                                                        Type = "top10";
                                                        isRank = isPercent = true;
                                                        break;
                                                    case XLConditionalFormattingType.Bottom10Percent:
                                                        Type = "top10";
                                                        isBottom = isPercent = isRank = true;
                                                        break;
                                                    case XLConditionalFormattingType.BelowAverage:
                                                        Type = "aboveAverage";
                                                        attributes.Add("aboveAverage", "0");
                                                        break;
                                                }
                                                if (isPercent)
                                                    attributes.Add("percent", "1");
                                                if (isBottom)
                                                    attributes.Add("bottom", "1");
                                                // Rank rules read the count from Parameter's text.
                                                // Text that does not parse as an integer gives 10.
                                                if (isRank)
                                                {
                                                    int value = -1;
                                                    if (!int.TryParse(cfRule.Parameter.ToString(), out value))
                                                        value = 10;
                                                    attributes.Add("rank", value.ToString());
                                                }

                                                writer.WriteStartElement(XLExcelString.gOOXML_VALUE_CFRULE);
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_TYPE, Type);
                                                // _dxfId is a writer-wide counter that increases
                                                // once per rule written. The differential formats
                                                // must be stored in the same order across all sheets
                                                // for these ids to match.
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_DXFID, _dxfId.ToString());

                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_PRIORITY, cfRule.Priority.ToString());
                                                writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_OPERATOR, Operator);
                                                // Extra attributes follow the fixed ones in the
                                                // order they were added to the dictionary.
                                                foreach (String attribute in attributes.Keys)
                                                {
                                                    writer.WriteAttributeString(attribute, attributes[attribute]);
                                                }

                                                // Each formula is written as its own child element,
                                                // and empty formulas are omitted. A rule with only a
                                                // second formula writes a single formula element.
                                                if (!String.IsNullOrEmpty(cfRule.FirstFormula))
                                                {
                                                    writer.WriteStartElement(XLExcelString.gOOXML_VALUE_FORMULA);
                                                    writer.WriteValue(cfRule.FirstFormula);
                                                    writer.WriteEndElement(); /*TAG_FORMULA*/
                                                }
                                                if (!String.IsNullOrEmpty(cfRule.SecondFormula))
                                                {
                                                    writer.WriteStartElement(XLExcelString.gOOXML_VALUE_FORMULA);
                                                    writer.WriteValue(cfRule.SecondFormula);
                                                    writer.WriteEndElement(); /*TAG_FORMULA*/
                                                }
                                                writer.WriteEndElement(); /*TAG_CFRULE*/
                                                _dxfId++;
                                            }

                                            writer.WriteEndElement(); /*TAG_CONDITIONALFORMATTING*/
                                        }
                                    }
                                    #endregion

                                    #region printOptions
                                    // printOptions is written only when at least one of the four
                                    // flags is set, and each attribute is written only for its own
                                    // set flag.
                                    if (printSettings.CenterHorizontal || printSettings.CenterVertical || printSettings.PrintGridlines ||
                                        printSettings.PrintHeaders)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_PRINTOPTIONS);
                                        if (printSettings.CenterHorizontal)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_HORIZONTALCENTERED, @"1");
                                        if (printSettings.CenterVertical)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_VERTICALCENTERED, @"1");
                                        if (printSettings.PrintHeaders)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_HEADINGS, @"1");
                                        if (printSettings.PrintGridlines)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_GRIDLINES, @"1");
                                        writer.WriteEndElement(); /*TAG_PRINTOPTIONS*/
                                    }
                                    #endregion
                                    #region pageMargins
                                    // pageMargins is always written. Negative values mean not set
                                    // and fall back to 0.75 for left and right, 1 for top and
                                    // bottom, and 0.5 for header and footer, all in inches.
                                    writer.WriteStartElement(XLExcelString.gOOXML_VALUE_PAGEMARGINS);
                                    double left = printSettings.MarginLeft < 0 ? 0.75 : printSettings.MarginLeft;
                                    double right = printSettings.MarginRight < 0 ? 0.75 : printSettings.MarginRight;
                                    double top = printSettings.MarginTop < 0 ? 1 : printSettings.MarginTop;
                                    double bottom = printSettings.MarginBottom < 0 ? 1 : printSettings.MarginBottom;
                                    double headers = printSettings.MarginHeader < 0 ? 0.5 : printSettings.MarginHeader;
                                    double footer = printSettings.MarginFooter < 0 ? 0.5 : printSettings.MarginFooter;
                                    // The invariant culture makes the decimal separator a period,
                                    // as the XML requires, whatever the machine's locale.
                                    var CI = CultureInfo.InvariantCulture;

                                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_LEFT, left.ToString(CI));
                                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_RIGHT, right.ToString(CI));
                                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_TOP, top.ToString(CI));
                                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_BOTTOM, bottom.ToString(CI));
                                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_HEADER, headers.ToString(CI));
                                    writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_FOOTER, footer.ToString(CI));
                                    writer.WriteEndElement(); /*TAG_PAGEMARGINS*/
                                    #endregion
                                    #region pageSetup
                                    // pageSetup is written only when some setting differs from its
                                    // default: one copy, paper kind 1, 100 percent scale, start
                                    // page 1, portrait, no fit counts and no other flags.
                                    if (printSettings.PrintHeaders || printSettings.ScalingFactor != 100 || printSettings.StartPage != 1 || printSettings.BlackAndWhite ||
                                        printSettings.FitPagesAcross != 0 || printSettings.FitPagesDown != 0 || printSettings.DraftQuality || printSettings.Landscape ||
                                        printSettings.PrintPagesInRows || printSettings.Copies > 1 || printSettings.PaperKind != 1)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_PAGESETUP);
                                        // PaperKind is written as its numeric value, and the
                                        // default of 1 is left out.
                                        if (printSettings.PaperKind != 1)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_PAPERSIZE, printSettings.PaperKind.ToString());
                                        if (printSettings.ScalingFactor != 100)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SCALE, printSettings.ScalingFactor.ToString());
                                        if (printSettings.StartPage != 1)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_FIRSTPAGENUMBER, printSettings.StartPage.ToString());
                                        // Fit counts are written only with AutoScale, matching the
                                        // fitToPage flag in sheet properties. A count of 1 is the
                                        // default and is left out.
                                        if (printSettings.AutoScale && printSettings.FitPagesAcross != 1)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_FITTOWIDTH, printSettings.FitPagesAcross.ToString());
                                        if (printSettings.AutoScale && printSettings.FitPagesDown != 1)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_FITTOHEIGHT, printSettings.FitPagesDown.ToString());
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ORIENTATION, printSettings.Landscape ? XLExcelString.gOOXML_VALUE_LANDSCAPE : XLExcelString.gOOXML_VALUE_PORTRAIT);
                                        if (printSettings.BlackAndWhite)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_BLACKANDWHITE, @"1");
                                        if (printSettings.DraftQuality)
                                            writer.WriteAttributeString("draft", @"1");
                                        // useFirstPageNumber is written together with
                                        // firstPageNumber, since the number alone does not take
                                        // effect.
                                        if (printSettings.StartPage != 1)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_USEFIRSTPAGENUMBER, @"1");
                                        // Printing pages in rows is written as the
                                        // across-then-down page order. The default order needs no
                                        // attribute.
                                        if (printSettings.PrintPagesInRows)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_PAGEORDER, XLExcelString.gOOXML_VALUE_OVERTHENDOWN);
                                        if (printSettings.Copies > 1)
                                            writer.WriteAttributeString("copies", printSettings.Copies.ToString());
                                        writer.WriteEndElement(); /*TAG_PAGESETUP*/
                                    }
                                    #endregion
                                    #region headerFooter
                                    // The header/footer element is written only if at least one of
                                    // the six texts is non-empty. Correction is then applied to
                                    // the print settings before any text is read.
                                    if (printSettings.Header.Length > 0 || printSettings.Footer.Length > 0 ||
                                        printSettings.HeaderEven.Length > 0 || printSettings.FooterEven.Length > 0 ||
                                        printSettings.HeaderFirst.Length > 0 || printSettings.FooterFirst.Length > 0)
                                    {
                                        printSettings.Correction();
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_HEADERFOOTER);
                                        // Even and first-page variants switch on their modes only
                                        // when they have text, so odd-page texts alone write
                                        // neither flag.
                                        if (printSettings.HeaderEven.Length > 0 || printSettings.FooterEven.Length > 0)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_DIFFERENTODDEVEN, @"1");
                                        if (printSettings.HeaderFirst.Length > 0 || printSettings.FooterFirst.Length > 0)
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_DIFFERENTFIRST, @"1");
                                        // Both scale and alignment flags are written explicitly
                                        // whenever the element appears, as 1 or 0.
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_SCALEWITHDOC, printSettings.ScaleWithDocument ? @"1" : @"0");
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_ALIGNWITHMARGINS, printSettings.AlignWithMargins ? @"1" : @"0");
                                        // Odd header and footer come from Header and Footer. Each
                                        // of the six texts gets a child only when non-empty, in
                                        // the odd, even, first order.
                                        if (printSettings.Header.Length > 0)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_ODDHEADER);
                                            writer.WriteString(printSettings.Header);
                                            writer.WriteEndElement();
                                        }
                                        if (printSettings.Footer.Length > 0)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_ODDFOOTER);
                                            writer.WriteString(printSettings.Footer);
                                            writer.WriteEndElement();
                                        }
                                        if (printSettings.HeaderEven.Length > 0)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_EVENHEADER);
                                            writer.WriteString(printSettings.HeaderEven);
                                            writer.WriteEndElement();
                                        }
                                        if (printSettings.FooterEven.Length > 0)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_EVENFOOTER);
                                            writer.WriteString(printSettings.FooterEven);
                                            writer.WriteEndElement();
                                        }
                                        if (printSettings.HeaderFirst.Length > 0)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_FIRSTHEADER);
                                            writer.WriteString(printSettings.HeaderFirst);
                                            writer.WriteEndElement();
                                        }
                                        if (printSettings.FooterFirst.Length > 0)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_FIRSTFOOTER);
                                            writer.WriteString(printSettings.FooterFirst);
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteEndElement(); /*TAG_HEADERFOOTER*/
                                    }
                                    #endregion
                                    #region rowBreaks
                                    // Row and column breaks share one pattern: count and
                                    // manualBreakCount both equal the number of breaks, and each
                                    // break is marked manual.
                                    if (prepare.RowBreaks.Count > 0)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_ROWBREAKS);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_COUNT, prepare.RowBreaks.Count.ToString());
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_MANUALBREAKCOUNT, prepare.RowBreaks.Count.ToString());
                                        for (int i = 0; i < prepare.RowBreaks.Count; i++)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_BREAK);
                                            // Break ids are one-based. For example, a break stored
                                            // as row index 19 is written as id 20.
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_ID, (prepare.RowBreaks[i] + 1).ToString());
                                            // A row break spans columns up to 16383, the last
                                            // zero-based column of a 16384-column sheet.
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_MAX, @"16383");
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_MAN, @"1");
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteEndElement();
                                    }
                                    #endregion
                                    #region colBreaks
                                    if (prepare.ColBreaks.Count > 0)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_COLBREAKS);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_COUNT, prepare.ColBreaks.Count.ToString());
                                        writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_MANUALBREAKCOUNT, prepare.ColBreaks.Count.ToString());
                                        for (int i = 0; i < prepare.ColBreaks.Count; i++)
                                        {
                                            writer.WriteStartElement(XLExcelString.gOOXML_VALUE_BREAK);
                                            writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_ID, (prepare.ColBreaks[i] + 1).ToString());
                                            // A column break spans rows up to 1048575, the last
                                            // zero-based row of a 1048576-row sheet.
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_MAX, @"1048575");
                                            writer.WriteAttributeString(XLExcelString.gOOXML_VALUE_MAN, @"1");
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteEndElement();
                                    }
                                    #endregion

                                    // The drawing reference takes the next id after the external
                                    // hyperlinks. For example, with two external links it is rId3.
                                    if (sheet.Shapes.Count > 0)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_DRAWING);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_R, XLExcelString.gOOXML_VALUE_ID, _nsOfficeRelationships, string.Format("rId{0}", 1 + rid));
                                        writer.WriteEndElement();
                                        rid++;
                                    }

                                    // Comments take the id after the drawing, or after the links
                                    // when there are no shapes. The relationships part must list
                                    // these targets in the same order.
                                    if (sheet.Comments.Count > 0)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_LEGACYDRAWING);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_R, XLExcelString.gOOXML_VALUE_ID, _nsOfficeRelationships, string.Format("rId{0}", 1 + rid));
                                        writer.WriteEndElement();
                                        rid++;
                                    }

                                    // The header/footer drawing takes the last id in the sequence.
                                    // Each part that is present moves rid on by one.
                                    if (sheet.HasDrawingEx)
                                    {
                                        writer.WriteStartElement(XLExcelString.gOOXML_VALUE_LEGACYDRAWINGHF);
                                        writer.WriteAttributeString(XLExcelString.gOOXML_ATTR_R, XLExcelString.gOOXML_VALUE_ID, _nsOfficeRelationships, string.Format("rId{0}", 1 + rid));
                                        writer.WriteEndElement();
                                        rid++;
                                    }

                                    writer.WriteEndElement(); /*TAG_WORKSHEET*/
                                    writer.WriteEndDocument();

                                    // Returned after the internal links were removed, so its
                                    // entries match the r:id values written in the hyperlinks
                                    // section in order.
                                    return hyperList;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
