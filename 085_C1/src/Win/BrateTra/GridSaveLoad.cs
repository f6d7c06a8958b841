/*
 * Moves grid contents to and from delimited text files and Excel workbooks. LoadGrid and SaveGrid
 * pick a path by format. The text path splits lines and cells with its own quote handling, and
 * quotes values again on the way out. The Excel path goes through a C1XLBook: sizes are converted
 * between twips and pixels, and each style is translated in both directions. Translated styles are
 * cached in a per-call Hashtable so that cells sharing a style share one translated object. While
 * loading or saving, the grid's redraw and add-new settings are turned off, and a finally block
 * restores them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Drawing;
using C1.Util.Localization;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

using C1.ZenraFen;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Handles loading and saving of grids in various formats.
	/// </summary>
	internal class GridSaveLoad
	{
		#region loading

		/// <summary>
		/// Loads data from an external text file and populates the grid.
		/// </summary>
		internal static void LoadGrid(BrateTraBase flex, string fileName, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
		{
			// The comma default only survives for the text formats that reach the break; Excel
			// returns early and unknown formats throw before it is read.
			char sepCell = ',';
			switch (fileFormat)
			{
				case FileFormatEnum.Excel:
					// A null sheet name makes LoadGridExcel read the first sheet of the workbook.
					LoadGridExcel(flex, fileName, null, flags);
					return;
				case FileFormatEnum.TextComma:
					sepCell = ',';
					break;
				case FileFormatEnum.TextTab:
					sepCell = '\t';
					break;
				case FileFormatEnum.TextCustom:
					// Only the first character of ClipSeparators is used, so a multi-character
					// separator setting is cut down to its leading character.
					sepCell = flex.ClipSeparators[0];
					break;
				default:
					string msg = Localizer.GetString("Invalid file format.");
					throw new ArgumentException(msg, "fileFormat");
			}
			LoadGridText(flex, fileName, flags, sepCell, encoding);
		}

		/// <summary>
		/// Saves the grid contents into an external file.
		/// </summary>
		internal static void SaveGrid(BrateTraBase flex, string fileName, FileFormatEnum fileFormat, FileFlags flags, Encoding encoding)
		{
			// All three text formats end rows with CRLF; only the cell separator differs between
			// them.
			string sepCell, sepRow;
			switch (fileFormat)
			{
				case FileFormatEnum.Excel:
					// A null sheet name and null printer settings mean a fresh workbook with a
					// single "Sheet1" and no page setup is written.
					SaveGridExcel(flex, fileName, null, flags, null);
					return;
				case FileFormatEnum.TextComma:
					sepCell = ",";
					sepRow = "\r\n";
					break;
				case FileFormatEnum.TextTab:
					sepCell = "\t";
					sepRow = "\r\n";
					break;
				case FileFormatEnum.TextCustom:
					sepCell = flex.ClipSeparators[0].ToString(CultureInfo.CurrentCulture);
					sepRow = "\r\n";
					break;
				default:
					throw new ArgumentException(Localizer.GetString("Invalid file format."), "fileFormat");
			}
			SaveGridText(flex, fileName, flags, sepCell, sepRow, encoding);
		}

		/// <summary>
		/// Loads data from an external text file and populates the grid.
		/// </summary>
		/// <param name="flex">Reference to the BrateTra.</param>
		/// <param name="fileName">File name (complete path) of the external text file containing the data to import in the grid.</param>
		/// <param name="flags">Determines how data should be loaded.</param>
		/// <param name="sepCell">Separator to use for distinguishing cells.</param>
		/// <param name="encoding">Text encoding to use for loading.</param>
		private static void LoadGridText(BrateTraBase flex, string fileName, FileFlags flags, char sepCell, Encoding encoding)
		{
			// Without IncludeFixedCells, the file's first line and first field land in the first
			// scrollable row and column, below and right of the fixed ones.
			bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
			bool redraw = flex.Redraw;
			try
			{
				// The true argument lets a byte-order mark in the file override the given
				// encoding.
				using (StreamReader sr = new StreamReader(fileName, encoding, true))
				{
					// A bound grid is unbound and cut back to its fixed rows and columns. An
					// unbound grid keeps its existing rows, and loaded cells overwrite them in
					// place, so the grid only grows.
					if (flex.DataSource != null)
					{
						flex.DataSource = null;
						flex.Cols.Count = flex.Cols.Fixed;
						flex.Rows.Count = flex.Rows.Fixed;
					}
					// Redraw is switched off only after the file has opened, and the finally block
					// puts back the value captured before the try in every case.
					flex.Redraw = false;

					// parse file buffer into cells
					string buffer = sr.ReadToEnd();
					int p = 0;
					int row = includeFixed ? 0 : flex.Rows.Fixed;
					while (true)
					{
						// Only CRLF pairs end a row. A lone LF stays inside the line and becomes
						// part of a cell's text. For "a,b\r\nc" the first pass reads "a,b" and the
						// second reads "c", with no terminator, which then ends the loop.
						int i = buffer.IndexOf("\r\n", p);
						string line = i > -1 ? buffer.Substring(p, i - p) : buffer.Substring(p);
						IList cells = BreakLineIntoCells(line, sepCell);

						int col = includeFixed ? 0 : flex.Cols.Fixed;
						for (int k = 0; k < cells.Count; k++)
						{
							LoadCellText(flex, row, k + col, (string)cells[k]);
						}
						// The break comes after the last line is stored, so a final line without
						// CRLF is still loaded. A trailing CRLF yields one empty last line, which
						// produces no cells.
						if (i < 0) break;
						row++;
						// Skipping two characters steps over both the CR and the LF of the
						// terminator.
						p = i + 2;
					}
				}
			}
			finally
			{
				flex.Redraw = redraw;
			}
		}
		/// <summary>
		/// Splits one line on the separator, except where the separator is inside quotes. Each
		/// quote flips the inside/outside state by parity, and quotes are left in the cell text for
		/// LoadCellText to remove. For example, a,"b,c",d gives a, "b,c" and d. A trailing
		/// separator adds no empty cell, and an empty line yields an empty list.
		/// </summary>
		private static IList BreakLineIntoCells(string line, char sepCell)
		{
			ArrayList cells = new ArrayList();
			int p = 0, quotes = 0;
			for (int i = 0; i < line.Length; i++)
			{
				char ch = line[i];
				if (ch == '\"')
				{
					quotes++;
				}				
				else if (ch == sepCell && quotes % 2 == 0)
				{
					// Empty fields between two adjacent separators are kept as empty strings, so
					// column positions stay aligned.
					cells.Add(line.Substring(p, i - p));
					p = i + 1;
					continue;
				}			
			}
			// This catches the text after the last separator. When the line ends exactly at a
			// separator, p equals the length and nothing is added.
			if (p < line.Length)
			{
				cells.Add(line.Substring(p, line.Length - p));
			}
			return cells;
		}

		/// <summary>
		/// Unquotes one field and stores it at the given cell, growing the grid first if the
		/// position lies beyond the current row or column counts.
		/// </summary>
		private static void LoadCellText(BrateTraBase flex, int row, int col, string cell)
		{			
			// Outer quotes are removed only when the trimmed field both starts and ends with one.
			// Doubled quotes then collapse, so "say ""hi""" becomes say "hi". Unquoted fields keep
			// their surrounding spaces.
			if (cell.IndexOf('\"') > -1)
			{
				// remove quotes first
				string trimmed = cell.Trim();
				if (trimmed.Length >= 2 && trimmed[0] == '\"' && trimmed[trimmed.Length - 1] == '\"')
					cell = trimmed.Substring(1, trimmed.Length - 2);

				// then convert double quotes to single quotes
				cell = cell.Replace("\"\"", "\"");
			}

			// The grid grows to fit as it goes, so a line with more fields than earlier lines
			// simply adds columns.
			if (col >= flex.Cols.Count) flex.Cols.Count = col + 1;
			if (row >= flex.Rows.Count) flex.Rows.Count = row + 1;
			Type t = flex.Core.GetCellDataType(row, col);
            // An empty field in a numeric or boolean column becomes null rather than an empty
            // string, so the cell ends up blank.
            if (cell.Length == 0)
            {
                if (Util.Types.IsNumeric(t) || t == typeof(bool))
                    cell = null;
            }
            flex[row, col] = cell;
		}
		#endregion

		#region Saving

		/// <summary>
		/// Saves data from a BrateTra into a text file.
		/// </summary>
		/// <param name="fileName">File name of the file into which the data should be written.</param>
		/// <param name="flags">File options.</param>
		/// <param name="sepCell">Cell separator.</param>
		/// <param name="sepRow">Row separator.</param>
		/// <param name="encoding">Text encoding.</param>
		private static void SaveGridText(BrateTraBase flex, string fileName, FileFlags flags, string sepCell, string sepRow, Encoding encoding)
		{
			// The three flags combine. A row must pass both the visibility and selection filters,
			// and columns are filtered only by visibility.
			bool includeFixed = (flags & FileFlags.IncludeFixedCells) != 0;
			bool visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
			bool selectedOnly = (flags & FileFlags.SelectedRowsOnly) != 0;

			// write data into a StreamWriter
			using (StreamWriter sw = new StreamWriter(fileName, false, encoding))
			{
				int rowMin = includeFixed ? 0 : flex.Rows.Fixed;
				for (int r = rowMin; r < flex.Rows.Count; r++)
				{
					Row row = flex.Rows[r];
					if (visibleOnly && !row.Visible)
						continue;
					// Fixed rows are never dropped by SelectedRowsOnly, so exported headers stay
					// in place above the selected data rows.
					if (selectedOnly && r >= flex.Rows.Fixed && !RowIsSelected(flex, r))
						continue;

					bool firstCol = true;
					int colMin = includeFixed ? 0 : flex.Cols.Fixed;
					for (int c = colMin; c < flex.Cols.Count; c++)
					{
						if (visibleOnly && !flex.Cols[c].Visible)
							continue;

						// The exported text is the formatted display string, not the raw value, so
						// what is written matches what the grid shows.
						string value = flex.GetDataDisplay(r, c);
						if (value == null) value = string.Empty;
						// CRLF inside a value is reduced to LF before quoting, so the row
						// separator stays unique in the output.
						value = value.Replace("\r\n", "\n");
						bool quoted = value.IndexOf("\"") > -1;
						if (quoted) value = value.Replace("\"", "\"\"");
						// A field is wrapped in quotes when it had quotes (already doubled), a
						// line break, the cell separator or the row separator. For example, 5"
						// pipe is written as "5"" pipe".
						if (quoted || value.IndexOf('\n') > -1 || value.IndexOf(sepCell) > -1 || value.IndexOf(sepRow) > -1)
							value = "\"" + value + "\"";

						if (!firstCol)
							sw.Write(sepCell);
						sw.Write(value);
						firstCol = false;
					}
					// The row separator is written after every row except the grid's last row
					// index, so a file whose final grid row is written ends without a trailing
					// CRLF.
					if (r < flex.Rows.Count - 1)
						sw.Write(sepRow);
				}
			}
		}
        #endregion

        #region Excel support

        /// <summary>
        /// Reads a workbook and replaces the grid's contents with one sheet, chosen by name or,
        /// when the name is null or empty, the first sheet. The OpenXml flag forces the OpenXml
        /// reader; otherwise the library's default load is used.
        /// </summary>
        internal static void LoadGridExcel(BrateTraBase flex, string fileName, string sheetName, FileFlags flags)
        {
            C1XLBook book = new C1XLBook();
            if ((flags & FileFlags.OpenXml) != 0)
                book.Load(fileName, C1.ZenraFen.FileFormat.OpenXml);
            else
                book.Load(fileName);
            // A sheet name is looked up directly in book.Sheets without first checking that a
            // sheet of that name exists.
            XLSheet sheet = (sheetName != null && sheetName.Length > 0) ? book.Sheets[sheetName] : book.Sheets[0];

            bool redraw = flex.Redraw;
            // AllowAddNew is turned off during the load so that filling the last row does not make
            // the grid append an extra new-row placeholder. Both settings return in the finally
            // block.
            bool allow = flex.AllowAddNew;
            try
            {
                flex.Redraw = false;
                flex.AllowAddNew = false;
                // Clear runs before the new row and column counts are set in LoadSheet, so no old
                // cells or styles mix with the loaded sheet.
                flex.Clear();
                LoadSheet(flex, sheet, flags);
            }
            finally
            {
                flex.AllowAddNew = allow;
                flex.Redraw = redraw;
            }
        }

        /// <summary>
        /// Copies one sheet into the grid in four passes: row and column layout first, then cell
        /// values and styles, then merged ranges, and last the removal of hidden rows and columns
        /// and the frozen counts. Sheet cell (r, c) maps to grid cell (r + rowFirst, c + colFirst).
        /// </summary>
        private static void LoadSheet(BrateTraBase flex, XLSheet sheet, FileFlags flags)
        {
            bool includeFixed       = (flags & FileFlags.IncludeFixedCells) != 0;
            bool visOnly            = (flags & FileFlags.VisibleOnly) != 0;
            bool loadMerged         = (flags & FileFlags.LoadMergedRanges) != 0;
            // Despite its name, noFreeze is true when the NoFreezing flag is absent; it then
            // copies the sheet's frozen counts into the grid.
            bool noFreeze           = (flags & FileFlags.NoFreezing) == 0;
            int rowFirst            = includeFixed ? 0 : flex.Rows.Fixed;
            int colFirst            = includeFixed ? 0 : flex.Cols.Fixed;

            // The grid is sized to the sheet plus the offset. With two fixed rows and
            // IncludeFixedCells off, a 10-row sheet gives 12 grid rows.
            flex.Rows.Count         = sheet.Rows.Count + rowFirst;
            flex.Cols.Count         = sheet.Columns.Count + colFirst;
            flex.Font               = sheet.Book.DefaultFont;
            flex.Rows.DefaultSize   = C1XLBook.TwipsToPixels(sheet.DefaultRowHeight);
            flex.Cols.DefaultSize   = C1XLBook.TwipsToPixels(sheet.DefaultColumnWidth);
            // Maps style/type keys to grid styles built by StyleFromExcel, so repeated Excel
            // styles share one grid style within this load.
            Hashtable styles        = new Hashtable();

            // set row/col size, attributes & style
            for (int r = 0; r < sheet.Rows.Count; r++)
            {
                var row             = flex.Rows[r + rowFirst];
                var rowXL           = sheet.Rows[r];
                // A negative sheet height leaves the grid row at its default size; the same holds
                // for widths below.
                if (rowXL.Height >= 0)
                    row.Height      = C1XLBook.TwipsToPixels(rowXL.Height);
                row.Visible         = rowXL.Visible;
                row.Style           = StyleFromExcel(flex, styles, rowXL.Style);
            }
            for (int c = 0; c < sheet.Columns.Count; c++)
            {
                var col             = flex.Cols[c + colFirst];
                var colXL           = sheet.Columns[c];
                if (colXL.Width >= 0)
                    col.Width       = C1XLBook.TwipsToPixels(colXL.Width);
                col.Visible         = colXL.Visible;
                col.Style           = StyleFromExcel(flex, styles, colXL.Style);
            }

            // load cell values and styles
            for (int r = 0; r < sheet.Rows.Count; r++)
            {
                for (int c = 0; c < sheet.Columns.Count; c++)
                {
                    // GetCell can return null for an empty cell, and such cells keep the null
                    // value and row/column style left by Clear.
                    XLCell cellXL   = sheet.GetCell(r, c);
                    if (cellXL != null)
                    {
                        object value = cellXL.Value;
                        // Lone LF line breaks from the sheet become CRLF in the grid.
                        if (value is string && ((string)value).IndexOf('\n') > -1 && ((string)value).IndexOf('\r') < 1)
                            value = ((string)value).Replace("\n", "\r\n");
                        flex[r + rowFirst, c + colFirst] = value;
                        // The original cell value, not the converted string, is passed so that the
                        // cached style records that value's runtime type as its DataType.
                        SellaRex cs = StyleFromExcel(flex, styles, cellXL.Style, cellXL.Value);
                        flex.SetSellaRex(r + rowFirst, c + colFirst, cs);
                    }
                }
            }

            // merged ranges
            if (loadMerged && flex is BrateTra)
            {
                var weg = (BrateTra)flex;
                var mcr = sheet.MergedCells;
                if (mcr != null && mcr.Count > 0)
                {
                    var range       = weg.MergedRanges;
                    foreach (XLCellRange mc in mcr)
                    {
                        // Sheet coordinates are shifted by the same offsets as the cells, so each
                        // range covers the cells loaded from it.
                        var crng    = weg.GetCellRange(mc.RowFrom + rowFirst, mc.ColumnFrom + colFirst, 
                                                       mc.RowTo + rowFirst, mc.ColumnTo + colFirst);
                        range.Add(crng);
                    }
                    weg.AllowMerging = AllowMergingEnum.Custom;
                }
            }

            // visible only rows and columns
            if (visOnly)
            {
                // Rows and columns are removed after all values and merges are placed, so the
                // earlier passes could use the sheet's own indices. The index steps back after a
                // removal so the entry that slid into that slot is tested too.
                for (int r = 0; r < flex.Rows.Count; r++)
                {
                    if (!flex.Rows[r].Visible)
                    {
                        flex.Rows.Remove(r);
                        r--;
                    }
                }
                for (int c = 0; c < flex.Cols.Count; c++)
                {
                    if (!flex.Cols[c].Visible)
                    {
                        flex.Cols.Remove(c);
                        c--;
                    }
                }
            }

            // frozen rows and columns
            if (noFreeze)
            {
                int rfrozen     = sheet.Rows.Frozen;
                int cfrozen     = sheet.Columns.Frozen;
                // Excel's frozen counts include any fixed rows and columns that were loaded as
                // sheet rows, so those are subtracted. With 3 frozen sheet rows and 1 fixed grid
                // row, the grid gets 2 frozen rows. SaveSheet does the reverse.
                if (includeFixed)
                {
                    rfrozen    -= flex.Rows.Fixed;
                    cfrozen    -= flex.Cols.Fixed;
                }
                flex.Rows.Frozen = rfrozen;
                flex.Cols.Frozen = cfrozen;
            }
        }

        /// <summary>
        /// Used for row and column styles, which carry no value; the key then uses 0 for the type
        /// part.
        /// </summary>
        private static SellaRex StyleFromExcel(BrateTraBase flex, Hashtable styles, XLStyle style)
        {
            return StyleFromExcel(flex, styles, style, null); 
        }
        /// <summary>
        /// Converts an Excel style into a new grid style, or returns the cached one. A null style
        /// yields null, which leaves the row, column or cell without its own style.
        /// </summary>
        private static SellaRex StyleFromExcel(BrateTraBase flex, Hashtable styles, XLStyle style, object value)
        {
            if (style == null)
                return null;
            
            // try lookup already created style
            string key = String.Format("{0:x}#{1:x}", style.GetHashCode(), (value != null) ? value.GetType().GetHashCode() : 0);
            SellaRex cs = (SellaRex)styles[key];
            if (cs != null)
                return cs;
            
            // create a new one
            cs = flex.Styles.Add(null);
            if (value != null)
                cs.DataType = value.GetType();

            if (style.Font != null)
                cs.Font = style.Font;
            // Transparent stands for an unset color here, and such colors are left to the grid's
            // inherited values.
            if (style.ForeColor != Color.Transparent)
                cs.ForeColor = style.ForeColor;
            if (style.BackColor != Color.Transparent)
                cs.BackColor = style.BackColor;
            // Only rotations of exactly 90 and 180 map to a text direction; any other angle leaves
            // the direction unchanged.
            if (style.Rotation == 90)
                cs.TextDirection = TextDirectionEnum.Up;
            if (style.Rotation == 180)
                cs.TextDirection = TextDirectionEnum.Down;
            if (style.Format != null && style.Format.Length > 0)
                cs.Format = ExcelFormat.ToDotNet(style.Format);

            // Every branch copies WordWrap and combines the horizontal and vertical alignment into
            // a single grid alignment value. Vertical values other than Top and Center become
            // Bottom, and horizontal values other than Center, Right and Left become General.
            switch (style.AlignHorz)
            {
                case XLAlignHorzEnum.Center:
                    cs.WordWrap = style.WordWrap;
                    switch (style.AlignVert)
                    {
                        case XLAlignVertEnum.Top:    cs.TextAlign = TextAlignEnum.CenterTop;      break;
                        case XLAlignVertEnum.Center: cs.TextAlign = TextAlignEnum.CenterCenter;   break;
                        default:                     cs.TextAlign = TextAlignEnum.CenterBottom;   break;
                    }
                    break;
                case XLAlignHorzEnum.Right:
                    cs.WordWrap = style.WordWrap;
                    switch (style.AlignVert)
                    {
                        case XLAlignVertEnum.Top:    cs.TextAlign = TextAlignEnum.RightTop;       break;
                        case XLAlignVertEnum.Center: cs.TextAlign = TextAlignEnum.RightCenter;    break;
                        default:                     cs.TextAlign = TextAlignEnum.RightBottom;    break;
                    }
                    break;
                case XLAlignHorzEnum.Left:
                    cs.WordWrap = style.WordWrap;
                    switch (style.AlignVert)
                    {
                        case XLAlignVertEnum.Top:    cs.TextAlign = TextAlignEnum.LeftTop;        break;
                        case XLAlignVertEnum.Center: cs.TextAlign = TextAlignEnum.LeftCenter;     break;
                        default:                     cs.TextAlign = TextAlignEnum.LeftBottom;     break;
                    }
                    break;
                default:
                    cs.WordWrap = style.WordWrap;
                    switch (style.AlignVert)
                    {
                        case XLAlignVertEnum.Top:    cs.TextAlign = TextAlignEnum.GeneralTop;     break;
                        case XLAlignVertEnum.Center: cs.TextAlign = TextAlignEnum.GeneralCenter;  break;
                        default:                     cs.TextAlign = TextAlignEnum.GeneralBottom;  break;
                    }
                    break;
            }

            // return the style and cache it
            styles[key] = cs;
            return cs;
        }

        /// <summary>
        /// Writes the grid to a workbook file as one sheet. When a sheet name is given and the file
        /// exists and is not empty, the existing workbook is loaded first, so its other sheets
        /// survive and only the same-named sheet is replaced.
        /// </summary>
        internal static void SaveGridExcel(BrateTraBase flex, string fileName, string sheetName, FileFlags flags, System.Drawing.Printing.PrinterSettings ps)
        {
            // check if the file already exists to either add a new sheet or replace exisiting one
            C1XLBook book           = new C1XLBook();
            // The book starts with no sheets, so a new file contains only the sheet added below.
            book.Sheets.Clear();
            if ((flags & FileFlags.OpenXml) != 0)
                book.CompatibilityMode = C1.ZenraFen.CompatibilityMode.Excel2007;
            if (sheetName != null && System.IO.File.Exists(fileName))
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
                if (fi.Length > 0)
                    book.Load(fileName);
            }
            if (sheetName == null || sheetName.Length == 0)
                sheetName = "Sheet1";
            if (book.Sheets.Contains(sheetName))
                book.Sheets.Remove(book.Sheets[sheetName]);
            // The sheet is added after any existing one with the same name is removed, so Add
            // never meets a name clash.
            XLSheet sheet           = book.Sheets.Add(sheetName);

            // copy page settings (be sure to do that before merged ranges and switiching to landscape)
            if (ps != null)
            {
                XLPrintSettings pset= sheet.PrintSettings;
                // The existing comment asks for page settings to be set before merged ranges and
                // orientation changes; here they are set on the new, still empty sheet before
                // SaveSheet runs.
                pset.PaperKind      = ps.DefaultPageSettings.PaperSize.Kind;
                pset.Landscape      = ps.DefaultPageSettings.Landscape;
                System.Drawing.Printing.Margins m = ps.DefaultPageSettings.Margins;
                // Printer margins are in hundredths of an inch, so dividing by 100 gives inches; a
                // margin of 75 becomes 0.75.
                pset.MarginLeft     = (double)m.Left / 100;
                pset.MarginRight    = (double)m.Right / 100;
                pset.MarginTop      = (double)m.Top / 100;
                pset.MarginBottom   = (double)m.Bottom / 100;
            }

            // save the grid
            bool redraw             = flex.Redraw;
            bool allow              = flex.AllowAddNew;
            // The highlight is set to Never while saving, so selection highlighting does not
            // affect display styles read during the export.
            HighLightEnum hl        = flex.HighLight;
            int rfrozen             = flex.Rows.Frozen;
            int cfrozen             = flex.Cols.Frozen;
            try
            {
                flex.Redraw         = false;    // avoid generating paint events
                flex.HighLight      = HighLightEnum.Never;
                flex.AllowAddNew    = false;    // don't add new row on empty row at the end
                // With NoFreezing set, the grid's frozen counts are zeroed for the export and then
                // restored in the finally block along with the other settings.
                if ((flags & FileFlags.NoFreezing) != 0)
                {
                    flex.Rows.Frozen = 0;       // we don't want frozen rows in the output because of fixed columns and/or page headers
                    flex.Cols.Frozen = 0;
                }
                SaveSheet(flex, sheet, flags);
            }
            finally
            {
                flex.AllowAddNew   = allow;
                flex.Rows.Frozen   = rfrozen;
                flex.Cols.Frozen   = cfrozen;
                flex.HighLight     = hl; 
                flex.Redraw        = redraw;
            }

            // save file as OpenXml when requested or when the extension is .xlsx, otherwise in binary format
            FileFormat fileFormat = (flags & FileFlags.OpenXml) != 0 || System.IO.Path.GetExtension(fileName).ToLower() == ".xlsx" 
                ? FileFormat.OpenXml : FileFormat.Biff8;
            book.Save(fileName, fileFormat);
        }
        /// <summary>
        /// Copies grid rows, columns, values, styles, merged ranges and frozen counts into an empty
        /// sheet. Skipped rows and columns are compacted, so the sheet indices rowXL and colXL
        /// count only exported entries.
        /// </summary>
        private static void SaveSheet(BrateTraBase flex, XLSheet sheet, FileFlags flags)
        {
            bool includeFixed       = (flags & FileFlags.IncludeFixedCells) != 0;
            bool asDisplayed        = (flags & FileFlags.AsDisplayed) != 0;
            bool visibleOnly        = (flags & FileFlags.VisibleOnly) != 0;
            bool selectedOnly       = (flags & FileFlags.SelectedRowsOnly) != 0;
            bool saveMerged         = (flags & FileFlags.SaveMergedRanges) != 0;
            bool noFreeze           = (flags & FileFlags.NoFreezing) == 0;

            // check if merged
            BrateTra weg = null;
            if (saveMerged)
            {
                weg = flex as BrateTra;
                if (weg == null || weg.AllowMerging == AllowMergingEnum.None)
                    saveMerged      = false;
            }

            int rowFirst            = includeFixed ? 0 : flex.Rows.Fixed;
            int colFirst            = includeFixed ? 0 : flex.Cols.Fixed;
            // rowLast and colLast only serve the emptiness test: a grid with no rows or columns
            // past the chosen start writes nothing, not even the defaults below.
            int rowLast             = flex.Rows.Count - rowFirst - 1;
            int colLast             = flex.Cols.Count - colFirst - 1;
            if (rowLast < 0 || colLast < 0)
                return;
            sheet.Book.DefaultFont  = flex.Font;
            sheet.DefaultRowHeight  = C1XLBook.PixelsToTwips(flex.Rows.DefaultSize);
            sheet.DefaultColumnWidth= C1XLBook.PixelsToTwips(flex.Cols.DefaultSize);
            Hashtable styles        = new Hashtable();

            // set row/col size, attributes & style
            int rowXL               = 0;
            // Hidden rows are skipped with VisibleOnly and unselected scrollable rows with
            // SelectedRowsOnly. Fixed rows always pass the selection test, matching SaveGridText.
            for (int r = rowFirst; r < flex.Rows.Count; r++)
            {
                Row row             = flex.Rows[r];
                if (visibleOnly && !row.Visible)
                    continue;
                if (selectedOnly && r >= flex.Rows.Fixed && !RowIsSelected(flex, r))
                    continue;
                XLRow rowobj        = sheet.Rows[rowXL];
                // A negative grid height leaves the sheet row at the sheet default; widths are
                // handled the same way.
                if (row.Height >= 0)
                    rowobj.Height   = C1XLBook.PixelsToTwips(row.Height);
                rowobj.Visible      = row.Visible;
                rowXL++;
            }
            int colXL               = 0;
            for (int c = colFirst; c < flex.Cols.Count; c++)
            {
                Column col          = flex.Cols[c];
                if (visibleOnly && !col.Visible)
                    continue;
                XLColumn colobj     = sheet.Columns[colXL];
                if (col.Width >= 0)
                    colobj.Width    = C1XLBook.PixelsToTwips(col.Width);
                colobj.Visible      = col.Visible;
                colXL++;
            }

            // set cells (needed here for some subsequent properties, so we cannot use GetData)
            ArrayList mergedRanges  = new ArrayList();
            // rowXLorg and colXLorg are the grid index of sheet row 0 and column 0 when nothing is
            // skipped, and are used below to map merged ranges.
            int rowXLorg            = includeFixed ? 0 : flex.Rows.Fixed;
            int colXLorg            = includeFixed ? 0 : flex.Cols.Fixed;
            rowXL                   = 0;
            for (int r = rowFirst; r < flex.Rows.Count; r++)
            {
                Row row             = flex.Rows[r];
                if (visibleOnly && !row.Visible)
                    continue;
                if (selectedOnly && r >= flex.Rows.Fixed && !RowIsSelected(flex, r))
                    continue;
                colXL               = 0;
                for (int c = colFirst; c < flex.Cols.Count; c++)
                {
                    if (visibleOnly && !flex.Cols[c].Visible)
                        continue;

                    // copy cell style
                    SellaRex style = flex.GetSellaRexDisplay(r, c);
                    object value    = flex[r, c];
                    if (asDisplayed)
                        value       = GetDisplayValue(flex, style, styles, r, c, value);
                    string sValue   = value as string;
                    // Carriage returns are removed so that line breaks reach the sheet as lone LF,
                    // the reverse of the LF-to-CRLF step in LoadSheet.
                    if (sValue != null && sValue.IndexOf("\r") > -1)
                        value       = sValue.Replace("\r", string.Empty);
                    // The style is cloned before wrap is turned on, so the grid's shared style is
                    // left unchanged and only this export sees wrapping.
                    if (!style.WordWrap && value is string && ((string)value).IndexOf('\n') > -1)
                    {
                        style       = style.Clone();
                        style.WordWrap = true;    // export can be different, so it's safer this way
                    }
                    XLCell cellXL   = sheet[rowXL, colXL];
                    cellXL.Value    = value;
                    cellXL.Style    = StyleFromFlex(sheet.Book, style, styles, value);

                    // check merged
                    if (saveMerged && r == rowXL + rowXLorg && c == colXL + colXLorg)
                    {
                        CellRange rng = weg.GetMergedRange(r, c);
                        // Only the range's top-left cell adds it, so a range spanning many cells
                        // is recorded once; single cells are never recorded.
                        if (!rng.IsSingleCell && rng.r1 == r && rng.c1 == c)
                            mergedRanges.Add(rng);
                    }

                    colXL++;
                }
                rowXL++;
            }

            // copy merged ranges
            foreach (CellRange mr in mergedRanges)
            {
                // The constructor takes row start, row end, column start, column end, each shifted
                // from grid to sheet coordinates.
                XLCellRange mc  = new XLCellRange(mr.r1 - rowXLorg, mr.r2 - rowXLorg, mr.c1 - colXLorg, mr.c2 - colXLorg);
                sheet.MergedCells.Add(mc);
            }

            // freeze panes
            if (noFreeze)
            {
                sheet.Rows.Frozen       = flex.Rows.Frozen;
                sheet.Columns.Frozen    = flex.Cols.Frozen;
                // When fixed cells are exported as ordinary sheet rows and columns, they are added
                // to the frozen counts so they stay frozen in the sheet too.
                if (includeFixed)
                {
                    sheet.Rows.Frozen  += flex.Rows.Fixed;
                    sheet.Columns.Frozen += flex.Cols.Fixed;
                }
            }
        }
        /// <summary>
        /// Works out the value to export when AsDisplayed is set. It first swaps the raw value for
        /// its DataMap entry, then lets owner-draw code change the text. A null value skips the
        /// DataMap step but can still receive owner-drawn text.
        /// </summary>
        private static object GetDisplayValue(BrateTraBase flex, SellaRex cs, Hashtable styles, int r, int c, object value)
        {
            // account for DataMaps
            if (value != null)
            {
                // A failed DataMap lookup is ignored and leaves the raw value; a lookup that finds
                // nothing (null) also keeps it.
                try
                {
                    IDictionary dataMap = cs == null ? null : cs.DataMap;
                    if (dataMap != null)
                    {
                        object mapped = dataMap[value];
                        if (mapped != null)
                            value       = mapped;
                    }
                }
                catch
                {
                }
            }

            // account for owner-draw
            if (flex.DrawMode == DrawModeEnum.OwnerDraw || flex.Renderer != null)
            {
                string textDisplay  = flex.GetDataDisplay(r, c);
                using (Graphics g = flex.CreateGraphics())
                {
                    OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(flex, g, r, c, cs, Rectangle.Empty, textDisplay, null);
                    flex.OnOwnerDrawCell(e);
                    if (e.Style != cs)
                    {
                        cs          = new SellaRex(e.StyleDisplay);
                        if (styles.Contains(cs))
                            styles.Remove(cs);
                    }
                    // The value is replaced only when the handler changed the text, so unchanged
                    // cells keep their typed value and Excel still sees numbers and dates as such.
                    if (e.Text != textDisplay)
                        value       = e.Text;
                }
            }
            return value;
        }

        /// <summary>
        /// In ListBox selection mode each row has its own Selected flag, so rows can be picked
        /// without being adjacent. In other modes, a row counts as selected when it falls inside
        /// the current selection range.
        /// </summary>
        private static bool RowIsSelected(BrateTraBase flex, int row)
        {
            if (flex.SelectionMode == SelectionModeEnum.ListBox)
                return flex.Rows[row].Selected;
            else
                return flex.Selection.ContainsRow(row);
        }

        /// <summary>
        /// Converts a grid style into an XLStyle for the given book, caching by GetStyleID. Because
        /// the key ignores the value, the data type of the first value seen decides the Excel
        /// format for every later cell that shares this style.
        /// </summary>
        private static XLStyle StyleFromFlex(C1XLBook book, SellaRex style, Hashtable styles, object value)
        {
            if (style == null)
                return null;
            
            // try lookup already created style
            object key              = GetStyleID(style);
            XLStyle xlstyle         = (XLStyle)styles[key];
            if (xlstyle != null)
                return xlstyle;
            
            // create a new one
            xlstyle                 = new XLStyle(book);

            // copy properties
            xlstyle.Font            = style.Font;
            // Colors equal to the system window defaults are left unset, so the sheet keeps
            // Excel's own default colors for them.
            if (style.ForeColor     != SystemColors.WindowText)
                xlstyle.ForeColor   = style.ForeColor;
            if (style.BackColor     != SystemColors.Window)
            {
                xlstyle.ForeColor = style.ForeColor;
                xlstyle.BackColor   = style.BackColor;
            }
            xlstyle.WordWrap        = style.WordWrap;
            // Up maps to 90 and Down to 180, the inverse of StyleFromExcel. Other text directions
            // leave rotation unset.
            switch (style.TextDirection)
            {
                case TextDirectionEnum.Up:   xlstyle.Rotation = 90;  break;
                case TextDirectionEnum.Down: xlstyle.Rotation = 180; break;
            }
            // Each grid alignment splits into separate horizontal and vertical Excel settings.
            // Alignments not listed leave the XLStyle defaults.
            switch (style.TextAlign)
            {
                case TextAlignEnum.CenterBottom:    xlstyle.AlignHorz = XLAlignHorzEnum.Center;  xlstyle.AlignVert = XLAlignVertEnum.Bottom;    break;
                case TextAlignEnum.CenterCenter:    xlstyle.AlignHorz = XLAlignHorzEnum.Center;  xlstyle.AlignVert = XLAlignVertEnum.Center;    break;
                case TextAlignEnum.CenterTop:       xlstyle.AlignHorz = XLAlignHorzEnum.Center;  xlstyle.AlignVert = XLAlignVertEnum.Top;       break;
                case TextAlignEnum.GeneralBottom:   xlstyle.AlignHorz = XLAlignHorzEnum.General; xlstyle.AlignVert = XLAlignVertEnum.Bottom;    break;
                case TextAlignEnum.GeneralCenter:   xlstyle.AlignHorz = XLAlignHorzEnum.General; xlstyle.AlignVert = XLAlignVertEnum.Center;    break;
                case TextAlignEnum.GeneralTop:      xlstyle.AlignHorz = XLAlignHorzEnum.General; xlstyle.AlignVert = XLAlignVertEnum.Top;       break;
                case TextAlignEnum.LeftBottom:      xlstyle.AlignHorz = XLAlignHorzEnum.Left;    xlstyle.AlignVert = XLAlignVertEnum.Bottom;    break;
                case TextAlignEnum.LeftCenter:      xlstyle.AlignHorz = XLAlignHorzEnum.Left;    xlstyle.AlignVert = XLAlignVertEnum.Center;    break;
                case TextAlignEnum.LeftTop:         xlstyle.AlignHorz = XLAlignHorzEnum.Left;    xlstyle.AlignVert = XLAlignVertEnum.Top;       break;
                case TextAlignEnum.RightBottom:     xlstyle.AlignHorz = XLAlignHorzEnum.Right;   xlstyle.AlignVert = XLAlignVertEnum.Bottom;    break;
                case TextAlignEnum.RightCenter:     xlstyle.AlignHorz = XLAlignHorzEnum.Right;   xlstyle.AlignVert = XLAlignVertEnum.Center;    break;
                case TextAlignEnum.RightTop:        xlstyle.AlignHorz = XLAlignHorzEnum.Right;   xlstyle.AlignVert = XLAlignVertEnum.Top;       break;
            }

            // translate format into Excel string
            Type dataType           = style.DataType;
            // The style's declared DataType takes priority, and the value's runtime type is used
            // only when the style has none.
            if (dataType == null && value != null)
                dataType            = value.GetType();
            xlstyle.Format          = ExcelFormat.FromDotNet(style.Format, dataType);

            // return the style and cache it
            styles[key] = xlstyle;
            return xlstyle; 
        }

        // Create a key that identifies a style regardless where it comes from
        // - Note: we still create a new XLStyle for each different style, but at least we avoid
        // creating under the same parameters.
        private static object GetStyleID(SellaRex style)
        {
            // The point pairs the style's own hash with its parent's hash, or its own twice when
            // it has no parent. Cells with the same pair then share one XLStyle in StyleFromFlex.
            Style s                 = style.nativeStyle;
            Style s1                = s.GetParent() != null ? s.GetParent() : s; // base of all derived cell style
            return new Point(s.GetHashCode(), s1.GetHashCode());
        }
        #endregion

        #region general

        /// <summary>
        /// Loads sheet names in Excel workbook without loading the whole file into grid.
        /// </summary>
        /// <param name="fileName">Complete path to the file to load.</param>
        internal static string[] LoadExcelSheetNames(string fileName)
        {
            // The false argument is passed to the library's Load overload; this method reads only
            // the sheet names from the loaded book.
            C1XLBook book           = new C1XLBook();
            book.Load(fileName, false);
            string[] names          = new string[book.Sheets.Count];
            // Names are returned in the workbook's sheet order, and a book with no sheets gives an
            // empty array.
            for (int i = 0; i < book.Sheets.Count; i++)
                names[i]            = book.Sheets[i].Name;
            return names;
        }
    #endregion
    }
}
