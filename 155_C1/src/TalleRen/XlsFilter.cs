using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.IO;
using C1.Util;

namespace C1.TalleRen
{
	// this class represents the Excel filter that can be used to export paginated reports to .xls

	/// <summary>
	/// Exports reports to Excel files.
	/// </summary>
	public class XlsFilter : ExportFilter
	{
		internal const int COL_TOLERANCE = 100;

		private TalleRen				_ownerReport;
		private C1.ZenraFen.C1XLBook		_book;
		private C1.ZenraFen.XLSheet		_sheet;
		private int						_marginLeft, _marginTop;
		private Hashtable				_styles;
		private string					_fileName;
		private string					_sheetName;
		private bool					_shading;
		private bool					_images;
		private bool					_freezePageHeader;
		private bool					_openXml;
		private bool					_dataOnly;

		private SortedList<double, int> _rowsMap = new System.Collections.Generic.SortedList<double, int>();
		private Hashtable				_mergeCells;
		private Stream					_stream;

		private double					_lastY;
		private int						_lastRow;
		private int						_lastCol;

		/// <summary>
		/// Initializes a new instance of the <see cref="XlsFilter"/> class.
		/// </summary>
		/// <param name="fileName">File where to save result of export</param>
		public XlsFilter(string fileName)
		{
			_fileName = fileName;
			_shading = true;
			_images = true;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="XlsFilter"/> class.
        /// </summary>
        /// <param name="stream">Stream where to save result of export</param>
        public XlsFilter(Stream stream)
        {
            _stream = stream;
			_shading = true;
			_images = true;
        }

		// builds the C1XL specific picture shape
		#region Pictures, merged cells, styles, columns, export filter

		private C1.ZenraFen.XLPictureShape BuildPictureShape(Image img, Field field, Size cellSize)
		{
			ContentAlignment alignment = ContentAlignment.TopLeft;
			C1.Framework.ImageScaling scale = C1.Framework.ImageScaling.Clip;
			if (field.BarCode == BarCodeEnum.None)
			{
				switch (field.PictureAlign)
				{
					case PictureAlignEnum.CenterBottom:	alignment = ContentAlignment.BottomCenter;	break;
					case PictureAlignEnum.CenterMiddle:	alignment = ContentAlignment.MiddleCenter;	break;
					case PictureAlignEnum.CenterTop:	alignment = ContentAlignment.TopCenter;		break;
					case PictureAlignEnum.LeftBottom:	alignment = ContentAlignment.BottomLeft;		break;
					case PictureAlignEnum.LeftMiddle:	alignment = ContentAlignment.MiddleLeft;		break;
					case PictureAlignEnum.RightBottom:	alignment = ContentAlignment.BottomRight;	break;
					case PictureAlignEnum.RightMiddle:	alignment = ContentAlignment.MiddleRight;	break;
					case PictureAlignEnum.RightTop:		alignment = ContentAlignment.TopRight;		break;
					case PictureAlignEnum.Stretch:		scale = C1.Framework.ImageScaling.Stretch;		break;
					case PictureAlignEnum.Zoom:			scale = C1.Framework.ImageScaling.Scale;		break;
				}
				switch (field.PictureScale)
				{
					case PictureScaleEnum.Stretch:		scale = C1.Framework.ImageScaling.Stretch;		break;
					case PictureScaleEnum.Scale:		scale = C1.Framework.ImageScaling.Scale;		break;
				}
			}
			return C1.FenleVel.Export.Xls.XlsPictures.InCell(img, cellSize, alignment, scale);
		}
		// merges a cell with adjacent empty cells if necessary
		private void MergeCell(int row, int col, Rectangle rc)
		{
			// Extends the merge to the right one column at a time, until the summed widths cover
			// the item or an occupied cell is met. A single column is never merged.
			int width = _sheet.Columns[col].Width;
			int cols = 1;
			for (int c = col + 1; c < _sheet.Columns.Count; c++)
			{
				if (width >= rc.Width || _sheet.GetCell(row, c) != null)
				{
					break;
				}
				cols++;
				width += _sheet.Columns[c].Width;
			}

			if (cols > 1)
			{
				_sheet.MergedCells.Add(row, col, 1, cols);
				_sheet[row, col].Style.WordWrap = true;
			}
		}

		// keeps track of styles created so far
		private C1.ZenraFen.XLStyle GetStyle(Field field)
		{
			// Styles are shared between fields whose key matches, so anything that changes the
			// built style must also be part of the key.
			string stKey = GetStyleKey(field);
			if (_styles.Contains(stKey)) return (C1.ZenraFen.XLStyle)_styles[stKey];

			C1.ZenraFen.XLStyle style = new C1.ZenraFen.XLStyle(_book);
			style.Font = (Font)field.Font;
			style.ForeColor = C1.FenleVel.Utils.FromWpfColor(field.ForeColor);
			if (_shading)
			{
				if (!C1.FenleVel.Utils.IsColorTransparent(field.BackColor) && !C1.FenleVel.Utils.IsColorWhite(field.BackColor))
				{
					style.BackColor = C1.FenleVel.Utils.FromWpfColor(field.BackColor);
				}
				else if (_ownerReport.Fields.Contains(field) && !C1.FenleVel.Utils.IsColorWhite(_ownerReport.Sections[field.Section].BackColor))
				{
					style.BackColor = C1.FenleVel.Utils.FromWpfColor(_ownerReport.Sections[field.Section].BackColor);
				}
			}
			switch (field.Align)
			{
				case FieldAlignEnum.LeftTop:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Left; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Top;
					break;
				case FieldAlignEnum.LeftMiddle:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Left; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Center;
					break;
				case FieldAlignEnum.LeftBottom:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Left; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.RightTop:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Right; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Top;
					break;
				case FieldAlignEnum.RightMiddle:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Right; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Center;
					break;
				case FieldAlignEnum.RightBottom:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Right; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.CenterTop:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Center; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Top;
					break;
				case FieldAlignEnum.CenterMiddle:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Center; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Center;
					break;
				case FieldAlignEnum.CenterBottom:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Center; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.JustTop:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Justify; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Top;
					break;
				case FieldAlignEnum.JustMiddle:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Justify; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Center;
					break;
				case FieldAlignEnum.JustBottom:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.Justify; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Bottom;
					break;
				case FieldAlignEnum.General:
					style.AlignHorz = C1.ZenraFen.XLAlignHorzEnum.General; style.AlignVert = C1.ZenraFen.XLAlignVertEnum.Top;
					break;
			}
			style.WordWrap = field.WordWrap;
			// Angles are rounded to whole degrees after normalizing.
			int angle = (int)Math.Round(C1.FenleVel.Utils.NormalizeAngle(field.TextAngle));
			// Folds the normalized angle into the 0..180 range the cell rotation takes: 300
			// becomes 150, 200 becomes 20 and 120 becomes 150, while 0..90 passes through
			// unchanged.
			if (angle >= 270) angle = 450 - angle;
			else if (angle >= 180) angle -= 180;
			else if (angle > 90) angle = 270 - angle;
			style.Rotation = angle;
			object data = field.Value;
			string fmt = data != null ? TranslateFormat(field.Format, data.GetType()) : TranslateFormat(field.Format, null);
			if (fmt != null && fmt.Length > 0) style.Format = fmt;
			_styles[stKey] = style;
			return style;
		}
		private string GetStyleKey(Field field)
		{
			Color secCol = Color.Transparent;
			int stSect = (int)field.Section;
			if (stSect > -1 && stSect < _ownerReport.Sections.Count)
			{
                secCol = C1.FenleVel.Utils.FromWpfColor(_ownerReport.Sections[stSect].BackColor);
			}
			// The section colour is part of the key because unshaded fields inherit their
			// section's background.
			return string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};",
				field.Font, field.Format, field.BackColor, field.ForeColor, field.Align, field.TextAngle, field.WordWrap, field.CheckBox, secCol);
		}
		private string TranslateFormat(string fmt, Type dataType)
		{
			if (fmt == null || fmt.Length == 0) return fmt;

			string s = fmt.ToLower();
			// Named formats are matched by substring in this order, so "long date" must be tested
			// before "date" and "long time" before "time". For example "Long Date" maps to "D".
			if (s.IndexOf("currency") > -1) fmt = "C";
			else if (s.IndexOf("percent") > -1) fmt = "0.00%";
			else if (s.IndexOf("long date") > -1) fmt = "D";
			else if (s.IndexOf("date") > -1) fmt = "d";
			else if (s.IndexOf("long time") > -1) fmt = "T";
			else if (s.IndexOf("time") > -1) fmt = "t";
			else if (s.IndexOf("number") > -1) fmt = string.Empty;
			return C1.ZenraFen.XLStyle.FormatDotNetToXL(fmt);
		}

		// determines the existing column offsets so they can be used to set column widths
		// this habdles multicolumn as well as subreport fields
		private void CreateColumns()
		{
			// Collects the left and right edge of every field (and of every subreport detail
			// field) for each layout column. The gaps between consecutive edges become the sheet
			// column widths.
			FieldCollection fields = _ownerReport.Fields;
			ArrayList alOffsets = new ArrayList();
			alOffsets.Add(0.0);
			double ofs = 0;
			for (int i = 0; i < _ownerReport.Layout.Columns; i++)
			{
				foreach (Field f in fields)
				{
					if (f.Subreport != null)
					{
						foreach (Field f1 in f.Subreport.Sections.Detail.Fields)
						{
							AddColumn(alOffsets, ofs + f.Left + f1.Left);
							AddColumn(alOffsets, ofs + f.Left + f1.Left + f1.Width);
						}
					}
					AddColumn(alOffsets, ofs + f.Left);
					AddColumn(alOffsets, ofs + f.Left + f.Width);
				}
				// Each layout column repeats the same fields, shifted by the layout width.
				ofs += _ownerReport.Layout.Width;
			}
			for (int i = 0; i < alOffsets.Count - 1; i++)
			{
				double colWidth = (double)alOffsets[i + 1] - (double)alOffsets[i];
				_sheet.Columns[i].Width = (int)colWidth;
			}
		}

		// adds a column offset to an array list, handling duplicates and sorting as necessary
		private void AddColumn(ArrayList al, double position)
		{
			foreach (double p in al)
			{
				// Edges closer than COL_TOLERANCE to an existing edge are dropped, so columns are
				// never narrower than that. For example, edges at 0, 50 and 1440 give two columns
				// of width 1440 and no column at 50.
				if (Math.Abs(p - position) < COL_TOLERANCE) return;
			}
			al.Add(position);
			al.Sort();
		}
		#endregion

		#region Core logic

		private static char[] _numberChars = new char[] { '0', '#' };

		// determines the column where to place the current field
		private int GetNearestColumn(Field f, double x)
		{
			int c = 0;
			double min = 0, cPrev = 0, cPos = 0;
			for (int col = 0; col < _sheet.Columns.Count; col++)
			{
				cPos += _sheet.Columns[col].Width;
				// Measures the distance from each column's left edge. Ties keep the earlier
				// column.
				double dist = Math.Abs(cPrev - x);
				if (col == 0 || dist < min)
				{
					min = dist;
					c = col;
				}
				cPrev = cPos;
			}
			return c;
		}
		// determines the row where to place the current field
		private int GetNearestRow(Field f, double y)
		{
			// Positions within 40 units of the last placed row share that row, so fields on one
			// visual line whose tops differ slightly still land together.
			if (Math.Abs(y - _lastY) < 40)
			{
				return _lastRow;
			}
			if (y < _lastY)
			{
				// note: shouldn't really happen if the rows are sorted already,
				// but it does with older reports where there isn't often enough spare room between header and footer,
				// so we fall back to a loop style approach for those.
				var row = _sheet.Rows[_lastRow];
				var hgt = row.Height >= 0 ? row.Height : _sheet.DefaultRowHeight;
				// Going back up by more than one row height, or meeting right-to-left text,
				// restarts the walk from the top of the sheet instead of trusting the cached
				// position.
				if (FontShaping.IsRightToLeft(f.Text) || y < _lastY - hgt)
				{
					_lastY = 0;
					_lastRow = 0;
				}
			}
			else
			{
				// A field less than two default row heights below the last one goes to the very
				// next row, so small vertical gaps never leave empty rows behind.
				if (y < _lastY + _sheet.DefaultRowHeight * 2)
				{
					_lastY = y;
					_lastRow++;
					return _lastRow;
				}
			}
			// Walks down from the last row, adding each row's height (or the default height when
			// none is set), until it is within 40 units of y. The row counter is the result.
			double posY = _lastY;
			while (posY < y - 40)
			{
				var row = _sheet.Rows[_lastRow];
				posY += row.Height >= 0 ? row.Height : (_sheet.DefaultRowHeight);
				_lastRow++;
			}
			_lastY = y;
			return _lastRow;
		}
		#endregion

		#region Export filter

		// per-report initialization
		/// <summary>
		/// Gets called when a new <see cref="TalleRen"/> is about to be exported.
		/// </summary>
		/// <param name="report">This <see cref="TalleRen"/> object.</param>
		public override void StartReport(TalleRen report)
		{
			_disposed = true;
			_ownerReport = report;
			Layout layout = report.Layout;
			_marginLeft = (int)layout.MarginLeft;
			_marginTop = (int)layout.MarginTop;
			_styles = new Hashtable();
			_mergeCells = new Hashtable();
			_book = new C1.ZenraFen.C1XLBook();
			_book.CompatibilityMode = OpenXml ? C1.ZenraFen.CompatibilityMode.Excel2007 : C1.ZenraFen.CompatibilityMode.Excel2003;
			_sheet = _book.Sheets[0];
			// Only when a sheet name is given and the file exists is the workbook loaded, so the
			// report is added as a new sheet. A sheet with the same name is replaced. If loading
			// fails, the fresh single-sheet book is used instead.
			if (_sheetName != null && _sheetName.Length > 0 && _fileName != null && File.Exists(_fileName))
			{
				// add new sheet to the existing workbook
				try
				{
					_book.Load(_fileName);
					if (_book.Sheets.Contains(_sheetName))
					{
						_book.Sheets.Remove(_book.Sheets[_sheetName]);
					}
					_sheet = _book.Sheets.Add();
				}
				catch
				{
					// not an error, just not an extended workbook
				}
			}
			if (_sheetName != null && _sheetName.Length > 0)
			{
				_sheet.Name = _sheetName;
			}
			_book.Sheets.SelectedIndex = _book.Sheets.IndexOf(_sheet);
			// Data-only mode ignores the layout and fills cells left to right, row by row, so no
			// column widths are computed.
			if (DataOnly)
			{
				_lastRow = _lastCol = 0;
			}
			else
			{
				// define columns as well
				CreateColumns();
			}
			_rowsMap.Clear();
		}
		// called to perform any cleanup necessary
		/// <summary>
		/// Gets called at the end of exporting a <see cref="TalleRen"/>.
		/// </summary>
		public override void EndReport()
		{
			_rowsMap.Clear();

			// A second call, for example from Dispose after EndReport, returns early because _book
			// was cleared in the finally block.
			if (_book == null) return;
			// Merging runs before the properties are set and the book is saved, because queued
			// merges only reach the sheet here.
			foreach (Point p in _mergeCells.Keys)
			{
				MergeCell(p.X, p.Y, (Rectangle)_mergeCells[p]);
			}

			// set properties
			ReportInfo reportInfo = _ownerReport.ReportInfo;
			_book.Author = string.IsNullOrEmpty(reportInfo.Author)
				? "VelteNor TalleRen"
				: reportInfo.Author;

			try
			{
				if (_fileName != null)
				{
					_book.Save(_fileName, OpenXml ? C1.ZenraFen.FileFormat.OpenXml : C1.ZenraFen.FileFormat.Default);
				}
				else if (_stream != null)
				{
					_book.Save(_stream, OpenXml ? C1.ZenraFen.FileFormat.OpenXml : C1.ZenraFen.FileFormat.Default);
				}
			}
			catch (Exception ex)
			{
				// Save failures are reported through the report rather than thrown. The book is
				// released either way.
				_ownerReport.FireReportError(ex, true);
			}
			finally
			{
				_book = null;
				_sheet = null;
				_styles = null;
			}
		}

        /// <summary>
        /// Releases any resources allocated by this filter.
        /// </summary>
        public override void Dispose()
        {
            EndReport();
        }

		// this determines whether the filter wants to work with full pages or rectangle areas
        /// <summary>
        /// Returns false; this filter works with rectangle areas rather than full pages.
        /// </summary>
        public override bool IsPaged()
		{
			return false;
		}

		// this method tells the system whether the filter wants to get images or only metadata
		public override bool UsesImages()
		{
			return false;
		}

		/// <summary>
		/// Gets called when a <paramref name="field"/> in a section(<see cref="TalleRen"/>) has to be rendered as a part of export.
		/// </summary>
		/// <param name="field">This <see cref="Field"/> object.</param>
		/// <param name="rc">The bounds where the field should be rendered.</param>
		/// <param name="text">The text corresponding to the field.</param>
		/// <param name="img">The image corresponding to the field.</param>
		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			if (!Images || field.PictureScale == PictureScaleEnum.Hide) img = null;
			if (img == null && (text == null || text.Length == 0) && string.IsNullOrEmpty(field.Text)) return;
			// Text holding the total-pages placeholder is skipped, because the page count has no
			// meaning in a sheet.
			if (text != null && text.IndexOf("#\bPages\b#") > -1) return;
			// Coordinates are shifted so the report margins do not become an empty first row or
			// column.
			rc.X -= _marginLeft;
			rc.Y -= _marginTop;

			if (DataOnly)
			{
				if (string.IsNullOrEmpty(text))
					return;
				if (_lastRow != 0 || _lastCol != 0)
				{
					// In data-only mode a change in top position of more than half a unit starts a
					// new row.
					if (Math.Abs(_lastY - rc.Y) > 0.5)
					{
						_lastCol = 0;
						_lastRow++;
					}
				}
				_sheet[_lastRow, _lastCol].Value = text;
				_lastY = rc.Y; _lastCol++;
				return;
			}

			int rowIdx, colIdx;
			if (_ownerReport.ProgressStage == ReportStageEnum.RenderOverlays)
			{
				// overlays go to the row already mapped nearest to their position
				colIdx = GetNearestColumn(field, rc.X);
				// Overlays never add rows of their own. When no row was mapped at exactly this y,
				// the nearer of the two mapped rows around it is used, and one past the last
				// mapped row is used when y lies outside them.
				if (!_rowsMap.TryGetValue(rc.Y, out rowIdx))
				{
					int i;
					for (i = 0; i < _rowsMap.Count && _rowsMap.Keys[i] < rc.Y; i++)
						;
					if (i < _rowsMap.Count && i > 0)
					{
						if (Math.Abs(_rowsMap.Keys[i - 1] - rc.Y) < Math.Abs(_rowsMap.Keys[i] - rc.Y))
						{
							rowIdx = _rowsMap.Values[i - 1];
						}
						else
						{
							rowIdx = _rowsMap.Values[i];
						}
					}
					else
					{
						// This branch is also reached when y is above the first mapped row. An
						// empty map would fail here, because Values[-1] is out of range.
						rowIdx = _rowsMap.Values[_rowsMap.Count - 1] + 1;
					}
				}
			}
			else
			{ 
				colIdx = GetNearestColumn(field, rc.X);
				rowIdx = GetNearestRow(field, rc.Y);
				int row;
				if (!_rowsMap.TryGetValue(rc.Y, out row))
				{
					_rowsMap.Add(rc.Y, rowIdx);
				}
				// move down past cells that are already occupied
				while (_sheet[rowIdx, colIdx].Value != null)
				{
					rowIdx++;
					_lastRow = rowIdx;
				}
			}
			object value = null;
			string cellStr = null;
			if (img != null)
			{
				value = BuildPictureShape(img, field, rc.Size);
			}
			else
			{
				value = text;
				cellStr = value as string;

				// Cells expect bare line feeds, so CRLF pairs are collapsed.
				if (cellStr != null && cellStr.IndexOf("\r\n") > -1)
				{
					value = cellStr.Replace("\r\n", "\n");
				}

				if (field.RTF && cellStr != null)
				{
					cellStr = RtfUtil.RtfToPlainText(cellStr);
					value = cellStr.Replace("\r\n", "\n");
				}

				// N.B. The #.### formats need to be handed as numbers otherwise they are printed flush left.
				if ((value is string) && field.Format != null && field.Format.IndexOfAny(_numberChars) > -1)
				{
					double dblVal;
					if (double.TryParse((string)value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out dblVal))
					{
						value = dblVal;
					}
				}
			}

            C1.ZenraFen.XLStyle style = GetStyle(field);
			// When the style carries a number or date format and the rendered text differs in type
			// from the field's value, the raw value is stored so the format can apply to it.
			if (!string.IsNullOrEmpty(style.Format) && value != null && field.Value != null && value.GetType() != field.Value.GetType())
			{
				// a formatted cell gets the field's original value rather than its text
				value = field.Value;
			}
			
			// A date with no format gets a style built with the short date pattern. Format is
			// reset afterwards so the field itself is left unchanged, and the new style is cached
			// under its own key.
			if (value is DateTime)
			{
				if (string.IsNullOrEmpty(style.Format))
				{
					field.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
					style = GetStyle(field);
					field.Format = null;
				}
			}

			C1.ZenraFen.XLCell cell = _sheet[rowIdx, colIdx];
			cell.Style = style;
			cell.Value = value;

			if (field.LinkValue != null && field.LinkValue.Length > 0)
			{
				cell.Hyperlink = field.LinkValue;
			}

			if (value is DateTime)
			{
				if (string.IsNullOrEmpty(style.Format))
				{
					style.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
				}
			}

			// adjust row height if necessary
			if (rc.Height > _sheet.Rows[rowIdx].Height)
			{
				// use field height rather than text height for some reason
				// (some autosized fields are too narrow for the format so we can't compute the right height otherwise)
				_sheet.Rows[rowIdx].Height = rc.Height;
			}

			// Items wider than their column by more than the tolerance are queued for merging. The
			// merge happens in EndReport, once all cells are filled, so MergeCell can see which
			// neighbours stay empty.
			if (rc.Width > _sheet.Columns[colIdx].Width + COL_TOLERANCE)
			{
				style.WordWrap = false;
				_mergeCells[new Point(rowIdx, colIdx)] = rc;
			}

			// Implicitly apply Word Wrap on multi-line strings.
			if (cellStr != null && cellStr.IndexOf('\n') >= 0)
			{
				style.WordWrap = true;
			}

			if (_freezePageHeader)
			{
				// The frozen row count keeps growing to cover the lowest header row written so
				// far, counting page headers and the top-level report header only.
				if (field.Section == SectionTypeEnum.PageHeader || (field.ParentReport.ParentReport == null && field.Section == SectionTypeEnum.Header))
				{
					_sheet.Rows.Frozen = rowIdx + 1;
				}
			}
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the name of worksheet that contain result of export.
		/// </summary>
		public string SheetName { get { return _sheetName; } set { _sheetName = value; } }
		/// <summary>
		/// Gets or sets whether to export shading.
		/// </summary>
		public bool Shading { get { return _shading; } set { _shading = value; } }
		/// <summary>
		/// Gets or sets whether to export images.
		/// </summary>
		public bool Images { get { return _images; } set { _images = value; } }
		/// <summary>
		/// Gets or sets whether to freeze page headers of document during export.
		/// </summary>
		public bool FreezePageHeader { get { return _freezePageHeader; } set { _freezePageHeader = value; } }

        /// <summary>
        /// Gets or sets whether to export only data.
        /// </summary>
        public bool DataOnly { get { return _dataOnly; } set { _dataOnly = value; } }

        /// <summary>
        /// Gets or sets whether to use the Open XML (.xlsx) format.
        /// </summary>
	    public bool OpenXml { get { return _openXml; } set { _openXml = value; } }
        #endregion
    }
}
