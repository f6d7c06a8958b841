/*
 * Reads one worksheet's XML with a forward-only XmlReader and copies what it finds into an
 * XLSheet: view and pane settings, the selection, column properties, merged ranges, hyperlinks,
 * conditional formatting, protection, print setup and page breaks. A single loop dispatches on
 * node type, and start tags go through a switch on the element name, where most cases walk the
 * attributes. Boolean flags carry intent from a start tag to the text node that follows it
 * (headers, footers, formulas, ranges). Cell contents are handed to ReadData, and hyperlink and
 * drawing ids are resolved through the sheet's entry in _relationships. Several locals outlive a
 * single element, so the order of elements and attributes in the input changes the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Windows.UI;

namespace C1.Xaml.Excel
{
    internal partial class OpenXmlReader
    {
        #region Sheet

        /// <summary>
        /// Consumes the reader until it is exhausted, filling the given sheet as it goes, and
        /// returns the file names of every drawing, legacyDrawing and legacyDrawingHF part that the
        /// sheet references, in document order. The book's styles, _dxfs and _relationships must
        /// already be loaded, because column styles, conditional formatting rules, hyperlinks and
        /// drawings are looked up in them while the sheet is read.
        /// </summary>
        private List<string> LoadSheet(XmlReader reader, XLSheet sheet)
        {
            // Cached once here, and used by the outline, fit-to-page, print, page-setup and
            // header/footer cases as well as the text handler.
            var printSettings = sheet.PrintSettings;

            // Set only by a sheetView defaultGridColor="0" attribute, and consumed by the colorId
            // attribute that follows it on the same element.
            var readGridColor = false;
            // Each of these six flags is raised by the matching header or footer start tag, and
            // cleared by the first text node read after it, which becomes that header or footer
            // string.
            var readHeader = false;
            var readFooter = false;
            var readEvenHeader = false;
            var readEvenFooter = false;
            var readFirstHeader = false;
            var readFirstFooter = false;

            // Raised by formula or xm:f and by xm:sqref, so the next text node is read as a
            // conditional-formatting formula or as a range.
            var readingFormula = false;
            var readingRangeOfCF = false;

            // Position of the active range within SelectedCells. It stays -1 until a selection
            // supplies activeCellId, or until an sqref entry matches the activeCell text.
            var activeCellId = -1;
            // Lives for the whole call, so a col element without a width attribute reuses the last
            // width read, or -1 if none has been read yet.
            var width = -1;
            // Remaining break counts announced by rowBreaks and colBreaks. Each brk element
            // consumes one count, which decides whether it marks a row or a column.
            var countOfRowBreaks = 0;
            var countOfColumnBreaks = 0;

            // Fallback passed to ReadColor for tabColor: alpha 0 with all three colour channels at
            // 0xff.
            var defaultGridColor = Color.FromArgb(0, 0xff, 0xff, 0xff);

            // Collects the drawing file names that make up the return value.
            var legacyDrawingRids = new List<string>();

            // Clearing first means the selection ends up holding only the ranges listed in this
            // sheet's XML.
            sheet.SelectedCells.Clear();

            // Set from the pane element's activePane attribute. A later selection element applies
            // its ActiveIndex only if it names no pane or names this one.
            var activePaneName = string.Empty;

            // Kept across selection elements, so sqref ranges can be matched against the
            // activeCell text to fix the active index.
            XLCellRange activeCell = null;

            var frozenCountOfCol = 0;

            // The current conditional formatting block and the rule being built. Formula text
            // nodes and x14:dxf write into the rule after its start tag has been processed, and
            // the block is handed to the sheet at its end tag.
            XLConditionalFormatting conditionalFormatting = null;
            XLConditionalFormattingRule conditionalFormattingRule = null;

            // Column style indices are positions in this list: every book style whose IsStyleXF is
            // false, in book order. If the book's styles are A(style XF), B, C, then style="1"
            // picks C.
            var reachableSellaRexs = new List<XLStyle>();
            foreach (var style in sheet.Book._styles)
            {
                if (!style.IsStyleXF) reachableSellaRexs.Add(style);
            }

            #region ====== main reading cycle ======    
            // Each Read advances one node. Nested content is not skipped, so children of every
            // element arrive here in turn and are dispatched by their own names.
            while (reader.Read())
            {
                var name = reader.Name;
                // Removes an "x:" prefix, so x:col and col hit the same case. Other prefixes such
                // as x14: and xm: stay, which is why those cases are spelled out with their
                // prefix. Attribute names are compared unchanged.
                if (name.StartsWith("x:")) name = name.Substring(2);
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // worksheet attributes handling 
                        switch (name)
                        {
                            // The codeName attribute is recognised and left unused, and unlisted
                            // attributes fall through silently, because this switch has no default
                            // branch.
                            case "sheetPr":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "codeName":
                                            break;
                                    }
                                break;
                            case "outlinePr":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "summaryBelow":
                                            // Only the exact text "1" turns these on; any other
                                            // value, including "true", sets the flag to false.
                                            printSettings.OutlinesBelow = reader.Value.Equals("1");
                                            break;
                                        case "summaryRight":
                                            printSettings.OutlinesRight = reader.Value.Equals("1");
                                            break;
                                    }
                                break;
                            case "pageSetUpPr":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "fitToPage":
                                            // A present fitToPage attribute sets AutoScale either
                                            // way, so "0" clears it as well.
                                            printSettings.AutoScale = ToBoolean(reader.Value);
                                            break;
                                    }
                                break;
                            case "tabColor":
                                sheet.TabColor = ReadColor(reader, defaultGridColor);
                                break;
                            // Container and extension elements with nothing to apply. Listing them
                            // here keeps them away from the default XmlFormat branch.
                            case "worksheet":
                            case "dimension":
                            case "extLst":
                            case "ext":
                            case "phoneticPr":
                            case "oleObjects":
                            case "oleObject":
                                break;
                            case "sheetViews":
                                // sheetViews is expected as a direct child of the root (depth 1),
                                // sheetView at depth 2 and pane at depth 3. XlsxAssert is given
                                // each of these checks.
                                XlsxAssert(reader.Depth == 1);
                                break;
                            case "sheetView":
                                XlsxAssert(reader.Depth == 2);
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        // Attribute order matters: colorId is applied only when it
                                        // comes after defaultGridColor="0" on the same element. A
                                        // non-zero value continues the attribute loop with the
                                        // flag still false, so a later colorId is ignored.
                                        case "defaultGridColor":
                                            if (ToInteger(reader.Value) != 0) continue;

                                            readGridColor = true;
                                            break;
                                        case "colorId":
                                            if (readGridColor == false)
                                                continue;

                                            // The colour comes from the book's indexed palette
                                            // through ColorFromIndex, and the flag is cleared so
                                            // that only one colorId is taken.
                                            sheet.GridColor = sheet.Book.ColorFromIndex(ToInteger(reader.Value));
                                            readGridColor = false;
                                            break;
                                        case "tabSelected":
                                        case "workbookViewId":
                                            break;
                                        case "showZeros":
                                            // These three settings are only ever switched off
                                            // here. An explicit "1", or a missing attribute,
                                            // leaves the sheet's current value in place.
                                            if (reader.Value.Equals("0")) sheet.ShowZeros = false;
                                            break;
                                        case "showGridLines":
                                            if (reader.Value.Equals("0")) sheet.ShowGridLines = false;
                                            break;
                                        case "showRowColHeaders":
                                            if (reader.Value.Equals("0")) sheet.ShowHeaders = false;
                                            break;
                                        case "zoomScale":
                                            // zoomScale is stored as is, for example "85" becomes
                                            // 85.
                                            sheet.Scale = ToInteger(reader.Value);
                                            break;
                                    }
                                break;

                            // cRange is declared here and assigned for each sqref entry.
                            // selectionPaneName starts empty, so a selection without a pane
                            // attribute counts as belonging to the active pane.
                            case "selection":
                                var selectionPaneName = string.Empty;
                                XLCellRange cRange;
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "activeCell":
                                            // The activeCell attribute has to come before sqref on
                                            // the element for the matching against it to work.
                                            activeCell = new XLCellRange(sheet, reader.Value);
                                            break;
                                        case "activeCellId":
                                            activeCellId = ToInteger(reader.Value);
                                            break;
                                        case "pane":
                                            selectionPaneName = reader.Value;
                                            break;
                                        case "sqref":
                                            // sqref holds space-separated ranges, such as "A1
                                            // C3:D5", and each one becomes an XLCellRange for this
                                            // sheet.
                                            var sqrefs = reader.Value.Split(' ');
                                            for (int i = 0; i < sqrefs.Length; i++)
                                            {
                                                string sqref = sqrefs[i];
                                                bool isMultiselected = false;
                                                cRange = new XLCellRange(sheet, sqref);

                                                // Ranges are compared by their ToString text, so a
                                                // range already present, either from an earlier
                                                // selection element or repeated in this sqref, is
                                                // not added again.
                                                foreach (var selectedCell in sheet.SelectedCells)
                                                    if (cRange.ToString().Equals(selectedCell.ToString()))
                                                    {
                                                        isMultiselected = true;
                                                        break;
                                                    }

                                                if (!isMultiselected)
                                                {
                                                    // If this new range equals the active cell, its
                                                    // index is its position before the Add. Example:
                                                    // with two ranges already selected and activeCell
                                                    // "B2" arriving as the third entry, activeCellId
                                                    // becomes 2.
                                                    if (activeCell != null && activeCell.ToString().Equals(cRange.ToString()))
                                                        activeCellId = sheet.SelectedCells.Count;
                                                    sheet.SelectedCells.Add(cRange);
                                                }
                                            }

                                            // Only a selection for the active pane, or one with no
                                            // pane at all, may move ActiveIndex, and a value of 0
                                            // or -1 leaves it unchanged.
                                            if (selectionPaneName == string.Empty || selectionPaneName.Equals(activePaneName))
                                            {
                                                if (activeCellId > 0)
                                                    sheet.SelectedCells.ActiveIndex = activeCellId;
                                            }
                                            break;

                                    }
                                break;

                            // The frozen counts start from the sheet's current values, so a pane
                            // that gives only xSplit keeps the existing row count.
                            case "pane":
                                XlsxAssert(reader.Depth == 3);
                                frozenCountOfCol = sheet.Columns.Frozen;
                                var frozenCountOfRow = sheet.Rows.Frozen;
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "topLeftCell":
                                            break;
                                        case "xSplit":
                                            frozenCountOfCol = ToInteger(reader.Value);
                                            break;
                                        case "ySplit":
                                            frozenCountOfRow = ToInteger(reader.Value);
                                            break;
                                        case "activePane":
                                            activePaneName = reader.Value;
                                            break;
                                        // Counts are applied only when state="frozen" is read, and
                                        // only the xSplit and ySplit values read before it are
                                        // used. A split with any other state records nothing.
                                        case "state":
                                            if (reader.Value.Equals("frozen"))
                                            {
                                                sheet.Columns.Frozen = frozenCountOfCol;
                                                sheet.Rows.Frozen = frozenCountOfRow;
                                            }
                                            break;
                                        // Attributes with no case here are passed to XmlFormat
                                        // together with the reader.
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            case "sheetFormatPr":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "defaultColWidth":
                                            // The width in characters is multiplied by the book's
                                            // TwipsPerChar and truncated by the int cast.
                                            sheet.DefaultColumnWidth = (int)(_book.TwipsPerChar * ToDouble(reader.Value));
                                            break;
                                        case "defaultRowHeight":
                                            // The row height is scaled by 20 and cast to ushort,
                                            // so "15" is stored as 300. It also resets the flags,
                                            // which is why a customHeight read before it loses its
                                            // effect.
                                            sheet._defRowHeight = (ushort)(20 * ToDouble(reader.Value));
                                            sheet._defRowHeightFlags = 0;
                                            break;
                                        case "customHeight":
                                            // The flags are set to 13, and 4096 is added when
                                            // customHeight is true, giving 4109. This survives
                                            // only if no defaultRowHeight attribute follows on the
                                            // same element.
                                            sheet._defRowHeightFlags = 13;
                                            if (ToBoolean(reader.Value))
                                                sheet._defRowHeightFlags |= 4096;
                                            break;
                                        case "outlineLevelRow":
                                            // Both outline levels are parsed into locals and not
                                            // stored on the sheet.
                                            var offsetOfOutlineRow = ToInteger(reader.Value);
                                            break;
                                        case "outlineLevelCol":
                                            var offsetOfOutlineColumn = ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            case "cols":
                                XlsxAssert(reader.Depth == 1);
                                break;

                            // A col element covers the one-based range min..max. Its attributes
                            // are gathered first and then applied to each column in that range,
                            // one property at a time.
                            case "col":
                                XlsxAssert(reader.Depth == 2);
                                // -1 marks "not given". The asserts below check that both bounds
                                // were read and that min does not exceed max before any column is
                                // touched.
                                var minInd = -1;
                                var maxInd = -1;

                                var hidden = false;
                                var customWidth = false;
                                XLStyle colStyle = null;
                                int? outlineLevel = null;
                                bool collapsed = false;


                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "min":
                                            // Converted to zero-based: min="1" max="3" covers
                                            // columns 0, 1 and 2.
                                            minInd = ToInteger(reader.Value) - 1;
                                            break;

                                        case "max":
                                            maxInd = ToInteger(reader.Value) - 1;
                                            break;

                                        case "hidden":
                                            // Accepted as true are "1" and "true" in any letter
                                            // case; every other value means visible.
                                            hidden = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                            break;

                                        case "style":
                                            var colStyleIdx = ToInteger(reader.Value);
                                            // An index outside the list leaves colStyle null, so
                                            // those columns keep their style.
                                            if (colStyleIdx >= 0 && colStyleIdx < reachableSellaRexs.Count)
                                                colStyle = reachableSellaRexs[colStyleIdx];
                                            break;

                                        case "width":
                                            // Unlike defaultColWidth, this value is rounded, not
                                            // truncated. It is written to the columns only when
                                            // customWidth is also true.
                                            width = (int)System.Math.Round(_book.TwipsPerChar * ToDouble(reader.Value));
                                            break;

                                        case "customWidth":
                                            customWidth = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                            break;
                                        case "outlineLevel":
                                            // Parsed into a nullable int, so only a present
                                            // attribute changes a column's OutlineLevel, while an
                                            // explicit 0 still does.
                                            outlineLevel = ToInteger(value: reader.Value.ToString());
                                            break;
                                        case "collapsed":
                                            // Only the value "1" counts as collapsed; "true" does
                                            // not.
                                            collapsed = ToInteger(value: reader.Value.ToString()) == 1;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                // Each block below clamps its upper bound to 18277, so a max
                                // beyond that touches no higher column. A wider range such as
                                // min=1 max=16384 still loops over every column in it.
                                if (hidden)
                                {
                                    XlsxAssert(minInd > -1 && maxInd > -1 && minInd <= maxInd);

                                    for (int i = minInd; i <= System.Math.Min(18277, maxInd); i++)
                                    {
                                        XLColumn c = sheet.Columns[i];
                                        // Inside this block hidden is always true, so each column
                                        // is set invisible.
                                        c.Visible = !hidden;
                                    }
                                }

                                if (colStyle != null)
                                {
                                    XlsxAssert(minInd > -1 && maxInd > -1 && minInd <= maxInd);

                                    for (int i = minInd; i <= System.Math.Min(18277, maxInd); i++)
                                    {
                                        XLColumn c = sheet.Columns[i];
                                        // The style object is assigned straight to the private
                                        // field, so every column in the range refers to the same
                                        // XLStyle instance.
                                        c._style = colStyle;
                                    }
                                }

                                if (customWidth)
                                {
                                    XlsxAssert(minInd > -1 && maxInd > -1 && minInd <= maxInd);

                                    for (int i = minInd; i <= System.Math.Min(18277, maxInd); i++)
                                    {
                                        XLColumn c = sheet.Columns[i];
                                        // Uses the shared width local, which holds the value from
                                        // this element if it had one.
                                        c.Width = width;
                                    }
                                }
                                if (outlineLevel.HasValue)
                                {
                                    XlsxAssert(minInd > -1 && maxInd > -1 && minInd <= maxInd);
                                    for (int i = minInd; i <= System.Math.Min(18277, maxInd); i++)
                                    {
                                        XLColumn c = sheet.Columns[i];
                                        c.OutlineLevel = outlineLevel.Value;
                                    }
                                }
                                if (collapsed)
                                {
                                    XlsxAssert(minInd > -1 && maxInd > -1 && minInd <= maxInd);

                                    for (int i = minInd; i <= System.Math.Min(18277, maxInd); i++)
                                    {
                                        XLColumn c = sheet.Columns[i];
                                        c.Collapsed = collapsed;
                                    }
                                }
                                break;

                            // ReadData continues from the same reader position and gets the same
                            // style list, so cell style indices resolve the same way as column
                            // style indices.
                            case "sheetData":
                                ReadData(reader, sheet, reachableSellaRexs);
                                break;

                            case "sheetProtection":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "objects":
                                        case "scenarios":
                                            break;
                                        case "sheet":
                                            // The sheet is locked only by sheet="1"; objects and
                                            // scenarios are read and ignored.
                                            sheet.Locked = reader.Value.Equals("1");
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            case "mergeCells":
                                break;

                            // Each ref such as "B2:D4" is split at the colon and each corner is
                            // converted from A1 notation. Any attribute other than ref goes to
                            // XmlFormat.
                            case "mergeCell":
                                while (reader.MoveToNextAttribute())
                                    if (reader.Name.Equals("ref"))
                                    {
                                        var data = reader.Value.Split(':');
                                        XlsxAssert(data.Length == 2);

                                        int r1, col1, r2, col2;

                                        FromA1Format(data[0].Trim(), out r1, out col1);
                                        FromA1Format(data[1].Trim(), out r2, out col2);

                                        // This constructor takes both rows first and then both
                                        // columns, which is not the order FromA1Format returns
                                        // them in.
                                        XLCellRange cr = new XLCellRange(r1, r2, col1, col2);
                                        sheet.MergedCells.Add(cr);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                break;

                            case "hyperlinks":
                                break;
                            case "hyperlink":
                                // h1 and curMergCellH receive the top row and left column of ref,
                                // and rowSpan and colSpan its size; r stays -1 unless an r:id
                                // attribute is present.
                                int r = -1, h1 = -1, curMergCellH = -1;
                                string loc = string.Empty;
                                Int32 rowSpan = 0, colSpan = 0;
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "display":
                                            break;

                                        case "ref":
                                            // This overload also yields the span, so a ref of
                                            // "A1:B2" sets a link on four cells.
                                            FromA1Format(reader.Value, out h1, out curMergCellH, out rowSpan, out colSpan);
                                            break;

                                        case "r:id":
                                            // Drops the first three characters of the relationship
                                            // id and parses the rest, so "rId4" gives 4.
                                            r = ToInteger(reader.Value.Substring(3));
                                            break;

                                        case "location":
                                            loc = reader.Value;
                                            break;

                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }

                                // An external link is resolved through the relationships of this
                                // sheet: its key is "sheet" plus the sheet's one-based position in
                                // the book, so the second sheet uses "sheet2".
                                if (r != -1)
                                {
                                    XlsxAssert(h1 >= 0 && curMergCellH >= 0 && rowSpan > 0 && colSpan > 0);

                                    int idx = 1 + _book.Sheets.IndexOf(sheet);
                                    var hls = _relationships["sheet" + idx.ToString()];

                                    XlsxAssert(hls != null && hls.ContainsKey(r));

                                    // Every cell of the ref range gets the same target; indexing
                                    // the sheet this way reaches each cell in the range.
                                    for (int i = 0; i < rowSpan; i++)
                                    {
                                        for (int j = 0; j < colSpan; j++)
                                        {
                                            sheet[h1 + i, curMergCellH + j].Hyperlink = hls[r];
                                        }
                                    }
                                }
                                else if (!string.IsNullOrEmpty(loc) && !loc.StartsWith("#"))
                                {
                                    // A location without r:id is an in-book target, so a missing
                                    // '#' is added: "Sheet2!A1" becomes "#Sheet2!A1".
                                    loc = "#" + loc;
                                }

                                // When both r:id and location are present, this second pass
                                // overwrites the external target with the raw location text.
                                if (!string.IsNullOrEmpty(loc))
                                {
                                    XlsxAssert(h1 >= 0 && curMergCellH >= 0 && rowSpan > 0 && colSpan > 0);
                                    for (int i = 0; i < rowSpan; i++)
                                    {
                                        for (int j = 0; j < colSpan; j++)
                                        {
                                            sheet[h1 + i, curMergCellH + j].Hyperlink = loc;
                                        }
                                    }
                                }
                                break;

                            // Starts a new block for every conditionalFormatting element. It
                            // reaches the sheet only at the matching end tag, and only if at least
                            // one rule was accepted.
                            case "conditionalFormatting":
                                conditionalFormatting = new XLConditionalFormatting();
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "sqref":
                                            // Space-separated ranges, so "A1:A10 C1:C10" adds two
                                            // XLRange entries to the same block.
                                            var ranges = reader.Value.Split(' ');
                                            for (int i = 0; i < ranges.Length; i++)
                                            {
                                                string rng = ranges[i];
                                                var range = new XLRange(rng);
                                                conditionalFormatting.Ranges.Add(range);
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            // A cfRule is expected inside a conditionalFormatting block. Its
                            // formula children are filled in later through
                            // conditionalFormattingRule, after the rule has already been added to
                            // the block.
                            case "cfRule":
                                XlsxAssert(conditionalFormatting != null);
                                conditionalFormattingRule = new XLConditionalFormattingRule();
                                // percent and bottom are collected across all attributes and
                                // combined only after the loop, because either may appear first.
                                var percent = false;
                                var bottom = false;

                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "type":
                                            LoadCfType(reader, conditionalFormattingRule);
                                            break;

                                        case "dxfId":
                                            var idx = ToInteger(reader.Value);
                                            // Only font, fill pattern and border are copied from
                                            // the differential format; an index outside _dxfs
                                            // leaves the rule without them.
                                            if (idx >= 0 && idx < _dxfs.Count)
                                            {
                                                conditionalFormattingRule.Font = _dxfs[idx].Font;
                                                conditionalFormattingRule.Pattern = _dxfs[idx].Pattern;
                                                conditionalFormattingRule.Border = _dxfs[idx].Border;
                                            }
                                            break;

                                        case "priority":
                                            conditionalFormattingRule.Priority = ToInteger(reader.Value);
                                            break;

                                        case "operator":
                                            LoadCfOperator(reader, conditionalFormattingRule);
                                            break;

                                        case "percent":
                                            percent = ToBoolean(reader.Value);
                                            break;

                                        case "bottom":
                                            bottom = ToBoolean(reader.Value);
                                            break;

                                        case "aboveAverage":
                                            // aboveAverage="0" switches the type to BelowAverage.
                                            // A missing attribute or any non-zero value leaves the
                                            // type that LoadCfType set.
                                            if (ToInteger(reader.Value) == 0)
                                                conditionalFormattingRule.Type = XLConditionalFormattingType.BelowAverage;
                                            break;

                                        case "text":
                                        case "timePeriod":
                                        case "rank":
                                            // text, timePeriod and rank all land in the same
                                            // Parameter field; when several are given, the last
                                            // one read wins.
                                            conditionalFormattingRule.Parameter = reader.Value;
                                            break;

                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }

                                // The combination overrides the type read earlier: percent with
                                // bottom gives Bottom10Percent, percent alone Top10Percent, bottom
                                // alone Bottom10, and neither keeps the current type.
                                if (percent)
                                {
                                    if (bottom)
                                    {
                                        conditionalFormattingRule.Type = XLConditionalFormattingType.Bottom10Percent;
                                    }
                                    else
                                    {
                                        conditionalFormattingRule.Type = XLConditionalFormattingType.Top10Percent;
                                    }
                                }
                                else
                                {
                                    if (bottom)
                                    {
                                        conditionalFormattingRule.Type = XLConditionalFormattingType.Bottom10;
                                    }
                                }
                                // A rule whose type is still Unknown after all this is dropped,
                                // and its later formula text is written to an object that no block
                                // holds.
                                if (conditionalFormattingRule.Type != XLConditionalFormattingType.Unknown)
                                {
                                    conditionalFormatting.Rules.Add(conditionalFormattingRule);
                                }
                                break;

                            // The next text node is taken as a formula of the current rule.
                            case "formula":
                                XlsxAssert(conditionalFormattingRule != null);
                                readingFormula = true;
                                break;

                            // The prefixed extension elements keep their prefix in name, so they
                            // need cases of their own.
                            case "x14:conditionalFormattings":
                                conditionalFormatting = new XLConditionalFormatting();
                                break;

                            case "x14:cfRule":
                                XlsxAssert(conditionalFormatting != null);
                                conditionalFormattingRule = new XLConditionalFormattingRule();
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        // Only endsWith (stored as Expression) and cellIs are
                                        // mapped; every other type leaves the rule Unknown, so it
                                        // is not added below.
                                        case "type":
                                            if (reader.Value.Equals("endsWith"))
                                            {
                                                conditionalFormattingRule.Type = XLConditionalFormattingType.Expression;
                                            }
                                            else if (reader.Value.Equals("cellIs"))
                                            {
                                                conditionalFormattingRule.Type = XLConditionalFormattingType.CellIs;
                                            }
                                            break;

                                        case "id":
                                            break;

                                        case "priority":
                                            conditionalFormattingRule.Priority = ToInteger(reader.Value);
                                            break;

                                        case "operator":
                                            LoadCfOperator(reader, conditionalFormattingRule);
                                            break;

                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                if (conditionalFormatting != null && conditionalFormattingRule.Type != XLConditionalFormattingType.Unknown)
                                    conditionalFormatting.Rules.Add(conditionalFormattingRule);
                                break;

                            // Hands the reader to LoadDxf with the current rule, which takes its
                            // formatting from the dxf content.
                            case "x14:dxf":
                                XlsxAssert(conditionalFormattingRule != null);
                                LoadDxf(reader, conditionalFormattingRule);
                                break;

                            // xm:f and xm:sqref only raise flags. Their text, handled in the Text
                            // case, supplies the formula or the range of the current extension
                            // rule.
                            case "xm:f":
                                readingFormula = true;
                                break;

                            case "xm:sqref":
                                readingRangeOfCF = true;
                                break;

                            //Page Setup
                            //http://www.schemacentral.com/sc/xsd/t-xsd_CT_PageMargins.html
                            case "pageMargins":
                                // Only pageMargins at depth 1, a direct child of the root, is
                                // applied. Any other depth continues the main loop at once.
                                if (reader.Depth != 1)
                                    continue;

                                printSettings = sheet.PrintSettings;
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "left":
                                            printSettings.MarginLeft = ToDouble(reader.Value);
                                            break;
                                        case "right":
                                            printSettings.MarginRight = ToDouble(reader.Value);
                                            break;
                                        case "top":
                                            printSettings.MarginTop = ToDouble(reader.Value);
                                            break;
                                        case "bottom":
                                            printSettings.MarginBottom = ToDouble(reader.Value);
                                            break;
                                        case "header":
                                            printSettings.MarginHeader = ToDouble(reader.Value);
                                            break;
                                        case "footer":
                                            printSettings.MarginFooter = ToDouble(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            case "printOptions":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "horizontalCentered":
                                            // These options are only ever turned on; a false value
                                            // leaves whatever the settings already held.
                                            if (ToBoolean(reader.Value)) printSettings.CenterHorizontal = true;
                                            break;

                                        case "verticalCentered":
                                            if (ToBoolean(reader.Value)) printSettings.CenterVertical = true;
                                            break;

                                        case "headings":
                                            if (ToBoolean(reader.Value)) printSettings.PrintHeaders = true;
                                            break;

                                        case "gridLines":
                                            if (ToBoolean(reader.Value)) printSettings.PrintGridlines = true;
                                            break;

                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            case "pageSetup":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "paperSize":
                                            // paperSize is stored as a short code, not translated
                                            // to a paper name.
                                            printSettings.PaperKind = (short)ToInteger(reader.Value);
                                            break;

                                        case "scale":
                                            printSettings.ScalingFactor = ToInteger(reader.Value);
                                            break;

                                        case "firstPageNumber":
                                            printSettings.StartPage = ToInteger(reader.Value);
                                            break;

                                        case "fitToWidth":
                                            printSettings.FitPagesAcross = ToInteger(reader.Value);
                                            // Fitting to several pages across with no down count
                                            // yet would leave the other direction unset, so it is
                                            // forced to 1. For example, fitToWidth="2" with
                                            // FitPagesDown 0 gives 2 across and 1 down. AutoScale
                                            // is switched on whatever the value.
                                            if (printSettings.FitPagesAcross > 1 && printSettings.FitPagesDown == 0)
                                                //force on normal behavior 
                                                printSettings.FitPagesDown = 1;
                                            printSettings.AutoScale = true;
                                            break;

                                        case "fitToHeight":
                                            printSettings.FitPagesDown = ToInteger(reader.Value);
                                            // The mirror case: fitToHeight="3" with FitPagesAcross
                                            // 0 gives 3 down and 1 across. If fitToWidth came
                                            // first with 2, the counts read are kept as they are.
                                            if (printSettings.FitPagesDown > 1 && printSettings.FitPagesAcross == 0)
                                                //force on normal behavior 
                                                printSettings.FitPagesAcross = 1;
                                            printSettings.AutoScale = true;
                                            break;

                                        case "orientation":
                                            // Values other than portrait or landscape leave
                                            // Landscape as it was.
                                            switch (reader.Value)
                                            {
                                                case "portrait":
                                                    printSettings.Landscape = false;
                                                    break;
                                                case "landscape":
                                                    printSettings.Landscape = true;
                                                    break;
                                            }
                                            break;

                                        case "blackAndWhite":
                                            if (ToBoolean(reader.Value)) printSettings.BlackAndWhite = true;
                                            break;

                                        case "draft":
                                            if (ToBoolean(reader.Value)) printSettings.DraftQuality = true;
                                            break;

                                        case "pageOrder":
                                            // Only overThenDown selects row order; any other
                                            // value, including downThenOver, turns it off.
                                            switch (reader.Value)
                                            {
                                                case "overThenDown":
                                                    printSettings.PrintPagesInRows = true;
                                                    break;

                                                default:
                                                    printSettings.PrintPagesInRows = false;
                                                    break;
                                            }
                                            break;

                                        case "copies":
                                            printSettings.Copies = ToInteger(reader.Value);
                                            break;

                                        case "useFirstPageNumber":
                                            break;

                                        case "r:id":
                                            break;

                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            case "headerFooter":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "differentOddEven":
                                            // Both flags are parsed and the result discarded; the
                                            // even and first header texts are still read below if
                                            // those elements appear.
                                            ToBoolean(reader.Value);
                                            break;
                                        case "differentFirst":
                                            ToBoolean(reader.Value);
                                            break;
                                        case "scaleWithDoc":
                                            printSettings.ScaleWithDocument = ToBoolean(reader.Value);
                                            break;

                                        case "alignWithMargins":
                                            printSettings.AlignWithMargins = ToBoolean(reader.Value);
                                            break;

                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            // The header and footer strings are element text, so these cases only
                            // raise a flag and the Text case stores the next text node.
                            case "oddHeader":
                                readHeader = true;
                                break;

                            case "oddFooter":
                                readFooter = true;
                                break;

                            case "evenHeader":
                                readEvenHeader = true;
                                break;

                            case "evenFooter":
                                readEvenFooter = true;
                                break;

                            case "firstHeader":
                                readFirstHeader = true;
                                break;

                            case "firstFooter":
                                readFirstFooter = true;
                                break;

                            case "rowBreaks":
                                // The counts are reset at each container, so brk elements are
                                // assigned by how many of the announced breaks are still left.
                                countOfRowBreaks = 0;
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "manualBreakCount":
                                            break;
                                        case "count":
                                            countOfRowBreaks = ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            case "colBreaks":
                                countOfColumnBreaks = 0;
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "manualBreakCount":
                                            break;
                                        case "count":
                                            countOfColumnBreaks = ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            // min and max are ignored; only id places the break.
                            case "brk":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "max":
                                        case "min":
                                            break;
                                        case "id":
                                            // id is one-based, so id="10" marks index 9. Breaks go
                                            // to rows while a row count is left, then to columns
                                            // while a column count is left. With no count left, or
                                            // an id of 0, nothing is set.
                                            var rowId = ToInteger(reader.Value) - 1;
                                            if (rowId >= 0)
                                                if (countOfRowBreaks > 0)
                                                {
                                                    sheet.Rows[rowId].PageBreak = true;
                                                    countOfRowBreaks--;
                                                    // This break ends the attribute switch after one
                                                    // break has been placed, so each id consumes exactly
                                                    // one count.
                                                    break;
                                                }
                                                else if (countOfColumnBreaks > 0)
                                                {
                                                    sheet.Columns[rowId].PageBreak = true;
                                                    countOfColumnBreaks--;
                                                    break;
                                                }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                break;

                            // All three drawing kinds are resolved the same way and appended to
                            // the same list, in the order they appear.
                            case "drawing":
                            case "legacyDrawing":
                            case "legacyDrawingHF":
                                while (reader.MoveToNextAttribute())
                                    switch (reader.Name)
                                    {
                                        case "r:id":
                                            // Same id parsing and relationship key as for
                                            // hyperlinks: "rId2" on the third sheet looks up entry
                                            // 2 under "sheet3".
                                            var r2 = ToInteger(reader.Value.Substring(3));
                                            var hls2 = 1 + _book.Sheets.IndexOf(sheet);
                                            var hidRelationsips = _relationships["sheet" + hls2.ToString()];
                                            XlsxAssert(hidRelationsips != null && hidRelationsips.ContainsKey(r2));
                                            // Only the file name of the target path is kept,
                                            // without its folder.
                                            legacyDrawingRids.Add(Path.GetFileName(hidRelationsips[r2]));
                                            break;
                                    }
                                break;

                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;


                    // Only one pending flag is served per text node, in this order, and that flag
                    // is cleared. A text node arriving with no flag raised is ignored.
                    case XmlNodeType.Text:
                        if (readHeader)
                        {
                            printSettings.Header = reader.Value;
                            readHeader = false;
                        }
                        else if (readFooter)
                        {
                            printSettings.Footer = reader.Value;
                            readFooter = false;
                        }
                        else if (readEvenHeader)
                        {
                            printSettings.HeaderEven = reader.Value;
                            readEvenHeader = false;
                        }
                        else if (readEvenFooter)
                        {
                            printSettings.FooterEven = reader.Value;
                            readEvenFooter = false;
                        }
                        else if (readFirstHeader)
                        {
                            printSettings.HeaderFirst = reader.Value;
                            readFirstHeader = false;
                        }
                        else if (readFirstFooter)
                        {
                            printSettings.FooterFirst = reader.Value;
                            readFirstFooter = false;
                        }
                        else if (readingFormula)
                        {
                            // The first formula text fills FirstFormula and the next one
                            // SecondFormula, as a between rule with two formula children needs.
                            // Any further ones replace SecondFormula.
                            if (conditionalFormattingRule != null)
                            {
                                if (string.IsNullOrEmpty(conditionalFormattingRule.FirstFormula))
                                {
                                    conditionalFormattingRule.FirstFormula = reader.Value;
                                }
                                else
                                {
                                    conditionalFormattingRule.SecondFormula = reader.Value;
                                }
                            }
                            // Cleared even when no rule exists, so stray text cannot land in a
                            // later rule.
                            readingFormula = false;
                        }
                        else if (readingRangeOfCF)
                        {
                            // The range text of an extension rule is added to the current block
                            // like an sqref entry.
                            if (conditionalFormatting != null)
                            {
                                var range = new XLRange(reader.Value);
                                conditionalFormatting.Ranges.Add(range);
                            }
                            readingRangeOfCF = false;
                        }

                        break;

                    // Only the unprefixed conditionalFormatting end tag hands a block to the
                    // sheet. A block with no accepted rules is discarded.
                    case XmlNodeType.EndElement:
                        if (name == "conditionalFormatting" && conditionalFormatting != null)
                        {
                            if (conditionalFormatting.Rules.Count > 0)
                            {
                                sheet.ConditionalFormattings.Add(conditionalFormatting);
                            }
                            // Cleared here so that a cfRule outside any block fails its assertion
                            // instead of joining the previous block.
                            conditionalFormatting = null;
                        }
                        break;

                    // Whitespace between elements carries nothing for the sheet.
                    case XmlNodeType.SignificantWhitespace:
                        break;

                    case XmlNodeType.Whitespace:
                        break;
                }
            }
            #endregion
            // Returned to the caller, which receives the drawing file names in document order.
            return legacyDrawingRids;
        }
        #endregion

    }
}
