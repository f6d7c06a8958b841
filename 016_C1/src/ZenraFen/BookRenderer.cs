/*
 * Turns recorded drawing calls into a worksheet layout. The drawing methods add segments to _lines
 * and filled areas, text and images to _shapes as Field objects, with coordinates in points.
 * BuildSheet then runs four passes in a fixed order. Reduce turns thin fills into lines and joins
 * text pieces. MakeGrid cuts rows and columns at the collected edges, places each field in a cell
 * and merges spans. PopulateCells writes values and styles, and CleanHorizHeaders turns lines into
 * cell borders. Styles built per field are cached in _measurements, and SaveWorkbook resolves
 * queued hyperlinks against registered range names before saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Drawing.Drawing2D;


using SizeType = System.Single;
using PointType = System.Single;
using RectangleType = System.Single;
using FontType = System.Single;


namespace C1.ZenraFen
{
    #region Book

	/// <summary>
	/// Collects drawing calls and lays them out as worksheet cells.
	/// </summary>
	partial class BookRenderer
	{
		/// <summary>
		/// Signature of the hook kept in recordCallback; it is given this book, a FieldPainter, an
		/// EMF+ record type, the record flags and a BinaryReader.
		/// </summary>
		internal delegate bool RecordCallback(BookRenderer book, FieldPainter meta, EmfPlusRecordType recordType, int flags, BinaryReader br);

		static readonly Regex _regNumeric = new Regex(@"^((?'sign'\+|\-|)(?'num'\d*\.?\d*)(?'unit'%)?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Matches an optional leading dollar sign, an optional sign, the number and an optional
		/// trailing dollar sign, for example "$1234.50" or "-5$". MakeNumber maps the culture's
		/// currency symbol to "$" before using it.
		/// </summary>
		static readonly Regex _regCurrency = new Regex(@"^((?'cur'\$|)(?'sign'\+|\-|)(?'num'\d*\.?\d*)(?'unit'\$|)?)()$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		/// <summary>
		/// Matches month/day/year with a 1 or 2 digit month and day; the year of 2 to 4 digits may
		/// be left off, so "3/14/" also matches.
		/// </summary>
		static readonly Regex _regDate = new Regex(@"^((?'month'\d{1,2})/(?'day'\d{1,2})/(?'year'\d{2,4})?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);     
		/// <summary>
		/// Matches a date followed by a space and hours:minutes:seconds, where the seconds may be
		/// left off, for example "1/2/2020 9:05:30".
		/// </summary>
		static readonly Regex _regDateTime = new Regex(@"^((?'month'\d{1,2})/(?'day'\d{1,2})/(?'year'\d{2,4}) (?'hour'\d{1,2}):(?'minute'\d{1,2}):(?'second'\d{1,2})?)$", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);     
		
		/// <summary>
		/// Characters at which MeasStrLines may end a wrapped line; CR and LF also force a line
		/// end.
		/// </summary>
		static string _wordSeps = " -\t\n\r";
		/// <summary>
		/// Converts point coordinates into the integer units used for row heights and column
		/// widths: 12.5 pt becomes 250.
		/// </summary>
		internal const int TwipsPerPoint = 20;
		/// <summary>
		/// Scale applied to the paper size and margins in ApplyPageSettings, and also the fill
		/// ratio above which PopulateCells keeps justified text.
		/// </summary>
		internal const float PrintScale = 0.7f;

		/// <summary>
		/// Shared 1x1 bitmap that GetStringSizeMod draws a Graphics from; access is serialized by
		/// locking it.
		/// </summary>
		static Bitmap _measureBmp = new Bitmap(1, 1);

		/// <summary>
		/// Target workbook; SaveWorkbook sets it to null after saving, and a later SaveWorkbook
		/// call then returns at once.
		/// </summary>
		Workbook _book;
		/// <summary>
		/// Sheet written by BuildSheet; CommitPage replaces it with a fresh sheet when layout is
		/// enabled.
		/// </summary>
		Sheet _sheet;
		PageSettings _pageSettings;
		/// <summary>
		/// Paper size scaled by PrintScale in ApplyPageSettings; read by PrintArea and added to
		/// _yOffset by CommitPage.
		/// </summary>
		SizeF _sheetSize;
		/// <summary>
		/// The margin fields hold values from ApplyPageSettings scaled by PrintScale. The layout
		/// passes read them only through the Margin properties, which return 0 unless UseMargins is
		/// set.
		/// </summary>
		internal int marginLeft;
		internal int marginTop;
		internal int marginRight;
		internal int marginBottom;
        //styles already built, by field
        private Hashtable _measurements;

		/// <summary>
		/// Ratio of the destination width to the metafile's own width, set by DrawMetafile and
		/// exposed as ScaleX; _zoomY is the same for height.
		/// </summary>
		float _zoomX;
		float _zoomY;
		/// <summary>
		/// Fields in drawing order; Reduce relies on this order to join neighbouring text pieces.
		/// </summary>
		FieldCollection _shapes;
		LineCollection _lines;
		/// <summary>
		/// The last non-null pen, font and brush passed in; SetPen, SetFont and SetBrush never
		/// replace them with null.
		/// </summary>
		Pen _pen;
		Font _font;
		Brush _brush;

		/// <summary>
		/// When set, CalculateCellFormat guesses dates, numbers and currency from text that carries
		/// no format.
		/// </summary>
		bool _detectCellTypes;
		bool _useMargins;
        //used to change the size of fonts for formatting
		float _fontSizeScale;
		/// <summary>
		/// Chooses what CommitPage does: a new sheet per page, or one sheet with a growing vertical
		/// offset.
		/// </summary>
		bool _layoutEnabled;
		/// <summary>
		/// CommitPage adds the page height to this when layout is disabled; exposed through
		/// YOffset.
		/// </summary>
		float _yOffset;
        /// <summary>
        /// Distance in points, from 0 to 10, under which edges count as equal; the grid code uses
        /// it as b = 20 × Tolerance twips.
        /// </summary>
        private int _tolerance;
        //range names with their sheet, row and column
        private SortedList _rangeNames;
        // hyperlinks resolved when the workbook is saved
        private ArrayList _sums;
        // If the book is a table or text.
        private BookContentEnum _content;
        /// <summary>
        /// Hook matching RecordCallback; stored here and readable by code holding this book.
        /// </summary>
        internal RecordCallback recordCallback;
        private string _title;

		/// <summary>
		/// The order matters. Reduce must run first so thin fills become lines and merged-away
		/// fields add no grid stops. MakeGrid stores Row, Column, Pattern, Format and merged ranges
		/// that PopulateCells reads. CleanHorizHeaders runs last so its cloned styles keep the
		/// fonts and fills already set on each cell.
		/// </summary>
		internal void BuildSheet()
		{
			Reduce();
			MakeGrid();
			PopulateCells();
			CleanHorizHeaders();
		}

		/// <summary>
		/// Returns the pen used by the book when drawing.
		/// </summary>
		internal Pen Pen { get { return _pen; } }

		/// <summary>
		/// Returns the font used by the book when drawing.
		/// </summary>
		internal Font Font { get { return _font; } }

		/// <summary>
		/// Returns the brush used  by the book when drawing.
		/// </summary>
		internal Brush Brush { get { return _brush; } }


		/// <summary>
		/// Returns the lines collected by the book when drawing.
		/// </summary>
		internal LineCollection Lines { get { return _lines; } }

		/// <summary>
		/// Returns the fields collected by the book when drawing.
		/// </summary>
		internal FieldCollection Cells { get { return _shapes; } }


		/// <summary>
		/// Zoom factors computed by DrawMetafile from the destination rectangle and the metafile
		/// size.
		/// </summary>
		internal float ScaleX { get { return _zoomX; } }
		internal float ScaleY { get { return _zoomY; } }

		/// <summary>
		/// In Auto mode the content is classified on the first read and the result is cached in
		/// _content, so later reads return the same answer even after more lines are added.
		/// </summary>
		internal bool IsTable
		{
			get
			{
				switch (_content)
				{
					case BookContentEnum.Auto:
						{
							// Both counters start at 1, so the vertical-to-horizontal ratio never
							// divides by zero; a page with no vertical lines gives 1/(h+1).
							int horizontal = 1;
							int vertical = 1;
							foreach (Line line in _lines)
							{
								if (line.IsHorizontal)
								{
									horizontal++;
								}
								if (line.IsVertical)
								{
									vertical++;
								}
							}
							// A table needs more than 0.3 lines per field and more than 0.3
							// vertical per horizontal. For example, 12 lines over 20 fields gives
							// 0.6, and 5 vertical and 7 horizontal give 6/8 = 0.75, so the result
							// is Table. With no fields the first ratio is a float division:
							// positive infinity when lines exist, NaN (never above 0.3) when there
							// are none.
							bool isTable = (float)_lines.Count / (float)_shapes.Count > 0.3f && (float)vertical / (float)horizontal > 0.3f;
							if (isTable)
							{
								// Caching the decision keeps Reduce, MakeGrid and PopulateCells
								// agreeing on table or text mode.
								_content = BookContentEnum.Table;
							}
							else
							{
								_content = BookContentEnum.Text;
							}
							return isTable;
						}
					case BookContentEnum.Table:
						return true;
					case BookContentEnum.Text:
					default:
						return false;
				}
			}
		}

		internal string Title
		{
			get
			{
				// A null title reads back as an empty string.
				if (_title != null)
				{
					return _title;
				}
				return "";
			}
			set { _title = value; }
		}

		internal bool DetectValueTypes
		{
			get { return _detectCellTypes; }
			set { _detectCellTypes = value; }
		}

		internal string FileName
		{
			get { return _book.FileName; }
			set { _book.FileName = value; }
		}

		internal bool UseMargins
		{
			get { return _useMargins; }
			set { _useMargins = value; }
		}

		internal int MarginTop
		{
			get
			{
				// With UseMargins off, every layout pass measures from the page edge rather than
				// from the margin.
				if (!_useMargins)
				{
					return 0;
				}
				return marginTop;
			}
		}

		internal int MarginLeft
		{
			get
			{
				if (!_useMargins)
				{
					return 0;
				}
				return marginLeft;
			}
		}

		internal int MarginRight
		{
			get
			{
				if (!_useMargins)
				{
					return 0;
				}
				return marginRight;
			}
		}

		internal int MarginBottom
		{
			get
			{
				if (!_useMargins)
				{
					return 0;
				}
				return marginBottom;
			}
		}

		internal float FontSizeOffset
		{
			get { return _fontSizeScale; }
			set
			{
				// The range is inclusive; a value outside it throws and leaves the stored offset
				// unchanged.
				if (value < -3.5f || value > 2.5f)
				{
					throw new ArgumentOutOfRangeException();
				}
				_fontSizeScale = value;
			}
		}

		internal BookContentEnum ContentType
		{
			get { return _content; }
			set { _content = value; }
		}

		internal int Tolerance
		{
			get { return _tolerance; }
			set
			{
				// Inclusive range 0 to 10 points; other values throw and keep the previous
				// tolerance.
				if (value < 0 || value > 10)
				{
					throw new ArgumentOutOfRangeException();
				}
				_tolerance = value;
			}
		}

		internal bool IsLayoutEnabled
		{
			get { return _layoutEnabled; }
			set { _layoutEnabled = value; }
		}

		internal float YOffset
		{
			get { return _yOffset; }
			set { _yOffset = value; }
		}

		internal RectangleF PrintArea
		{
			get
			{
				// Uses the raw margin fields whatever UseMargins says; for example, a 595-wide
				// sheet with margins of 70 gives a width of 455.
				float width = _sheetSize.Width - marginLeft - marginRight;
				float height = _sheetSize.Height - marginTop - marginBottom;
				return new RectangleF((float)marginLeft, (float)marginTop, width, height);
			}
		}

		public void SaveWorkbook(string fileName)
		{
			if (_book == null)
			{
				return;
			}

			// Each entry is {target, sheet name, row, column} as queued by PopulateCells. It is
			// resolved here, after every sheet has registered its range names.
			foreach (object[] link in _sums)
			{
				string target = link[0].ToString();
				// A "#Name" target is rewritten to a sheet-qualified cell reference. For example,
				// location {"Sheet1", 2, 1} gives "#Sheet1!B3", because the stored row is
				// zero-based and gets +1. A name never registered makes the link be skipped, so no
				// hyperlink is set.
				if (target.StartsWith("#"))
				{
					if (!_rangeNames.Contains(target.Substring(1)))
					{
						continue;
					}
					object[] location = (object[])_rangeNames[target.Substring(1)];
					target = "#" + location[0].ToString() + "!" + ColumnIndexToName((int)location[2]) + ((int)location[1] + 1).ToString();
				}
				int row = (int)link[2];
				int column = (int)link[3];
				Sheet sheet = _book.Sheets[link[1].ToString()];
				sheet[row, column].Hyperlink = target;
			}

			_book.Save(fileName);
			// After saving, the book, sheet and style cache are released, so this renderer cannot
			// build or save further.
			_book = null;
			_sheet = null;
			_measurements = null;
		}


		/// <summary>
		/// Removes transparent small objects, merge text pieces.
		/// </summary>
		void Reduce()
		{
			// Read once here; in Auto mode this classifies using lines collected so far, before
			// thin fills below are added to _lines.
			bool isTable = IsTable;

			// bkshpPrevious is the last text field that may absorb the next piece; bkshpPrevPrev
			// is the one before it, used for paragraph widths.
			Field bkshpPrevious = null;
			Field bkshpPrevPrev = null;
			// Text mode remembers the last coloured or patterned background and its area, grown by
			// Tolerance on each side, in rect.
			Color backColor = Color.White;
			FillPattern border3dStyle = FillPattern.Solid;

			RectangleF rect = RectangleF.Empty;

			for (int i = 0; i < _shapes.Count; i++)
			{
				Field bkshp = _shapes[i];
				// A value-less visible fill thinner than Tolerance is treated as a rule. With
				// Tolerance 2, a fill 0.5 high at top 100 becomes a horizontal line at y 100.25 of
				// weight 0.5 in the fill colour.
				if (bkshp.Value == null && bkshp.BackColor != Color.Transparent)
				{
					// Clearing bkshpPrevious here means text on the two sides of a fill is never
					// joined.
					bkshpPrevPrev = bkshpPrevious;
					bkshpPrevious = null;
					if (bkshp.Height < Tolerance)
					{
						float y = bkshp.Top + bkshp.Height / 2f;
						_lines.AddOrGetLine(new PointF(bkshp.Left, y), new PointF(bkshp.Right, y), bkshp.Height, bkshp.BackColor);
						// The field is reset rather than removed so indices in this forward loop
						// stay valid; the backward loop at the end drops fields whose
						// IsDefaultStyle holds.
						bkshp.ResetStyle();
						continue;
					}

					if (bkshp.Width < Tolerance)
					{
						float x = bkshp.Left + bkshp.Width / 2f;
						_lines.AddOrGetLine(new PointF(x, bkshp.Top), new PointF(x, bkshp.Bottom), bkshp.Width, bkshp.BackColor);
						bkshp.ResetStyle();
						continue;
					}
				}

				if ( !isTable)
				{
					// Fills and images break the join chain and become the background candidate
					// for the text that follows.
					if (bkshp.Value == null || bkshp.Value is Image)
					{
						//patterns
						bkshpPrevPrev = bkshpPrevious;
						bkshpPrevious = null;
						backColor = bkshp.BackColor;
						border3dStyle = bkshp.BorderStyle;
						// Plain white solid backgrounds are not remembered, so text over them
						// keeps its own colours.
						if (backColor != Color.White || border3dStyle != FillPattern.Solid)
						{
							rect = new RectangleF(bkshp.Left - Tolerance, bkshp.Top - Tolerance, bkshp.Width + 2 * Tolerance, bkshp.Height + 2 * Tolerance);
						}
						else
						{
							rect = RectangleF.Empty;
						}
					}
					else
					{
						RectangleF rectBk = new RectangleF(bkshp.Left, bkshp.Top, bkshp.Width, bkshp.Height);
						// Text lying wholly inside the remembered background takes its colour and
						// pattern, so the cell holding the text shows the fill.
						if (!rect.IsEmpty && rect.Contains(rectBk))
						{
							bkshp.BackColor = backColor;
							bkshp.BorderStyle = border3dStyle;
						}

						// Pieces join when tops and bottoms agree within Tolerance, the gap
						// between them is under 3 × Tolerance (overlap counts too), both have text
						// and styles match. With Tolerance 2, a piece ending at 50 followed by one
						// starting at 54 has a gap of 4, under 6, so they join.
						if (bkshpPrevious != null &&
							Math.Abs(bkshpPrevious.Top - bkshp.Top) < Tolerance &&
							Math.Abs(bkshpPrevious.Bottom - bkshp.Bottom) < Tolerance &&
							(Math.Abs(bkshpPrevious.Right - bkshp.Left) < 3 * Tolerance) &&
							bkshpPrevious.DisplayText.Length > 0 &&
							bkshp.DisplayText.Length > 0 &&
							bkshpPrevious.MatchesStyle( bkshp))
						{
							// concatenate strings
							string merge = bkshpPrevious.DisplayText + bkshp.DisplayText;
							// The joined field stretches to the right edge of the absorbed piece.
							bkshpPrevious.Width = bkshp.Right - bkshpPrevious.Left;
							//for paragraphs
							if (bkshpPrevious.Alignment == CellAlignment.LeftMiddle ||
								bkshpPrevious.Alignment == CellAlignment.CenterMiddle ||
								bkshpPrevious.Alignment == CellAlignment.RightMiddle
								)
							{
								// Middle-aligned runs become JustifyMiddle; PopulateCells later
								// keeps justify only when the text nearly fills its cell.
								bkshpPrevious.Alignment = CellAlignment.JustifyMiddle;
							}

							bkshpPrevious.Value = merge;
							// bkshpPrevious stays in place, so a third piece on the same line can
							// join the same field.
							bkshp.ResetStyle();
						}
						else
						{
							// Paragraph lines: the previous field starts right under the one
							// before it at the same left edge, and this field lies below it. The
							// next field, if any, must also start at that left edge.
							if (bkshpPrevious != null && bkshpPrevPrev != null &&
								bkshp.Top >= bkshpPrevious.Bottom && Math.Abs(bkshpPrevious.Top - bkshpPrevPrev.Bottom) < Tolerance &&
								Math.Abs(bkshpPrevPrev.Left - bkshpPrevious.Left) < Tolerance
								)
							{
								if (i + 1 == _shapes.Count ||
									Math.Abs(bkshpPrevious.Left - _shapes[i+1].Left) < Tolerance)
								{
									// Any previous line under 1.2 × the earlier width takes that
									// width. A 280 line under a 300 line becomes 300, a 330 line
									// also becomes 300, and a 400 line keeps 400.
									if (bkshpPrevious.Width < 1.2f * bkshpPrevPrev.Width)
									{
										bkshpPrevious.Width = bkshpPrevPrev.Width;
									}
								}
							}

							bkshpPrevPrev = bkshpPrevious;
							bkshpPrevious = bkshp;
						}
					}
				}
			}
            // Runs backwards so RemoveFieldAt does not shift fields not yet visited; it applies in
            // both table and text mode.
            for (int i = _shapes.Count - 1; i >= 0; i--)
            {
                if (_shapes[i].IsDefaultStyle)
                {
                    _shapes.RemoveFieldAt(i);
                }
            }


		}


		// create a new style or copy the existing one
		SellaRex MakeRow( int rowIndex, int columnIndex)
		{
			// Gives the cell a style of its own. MakeGrid can put one style instance on every cell
			// of a span, so cloning keeps a border added to one cell from showing on the others.
			SellaRex row = _sheet[rowIndex, columnIndex].Style;
			if (row != null)
			{
				row = (SellaRex)row.Clone();
			}
			else
			{
				row = new SellaRex( _book);
			}
			_sheet[rowIndex, columnIndex].Style = row;
			return row;
		}

		/// <summary>
		/// Widths above 2 are Thick, above 1 up to 2 Medium, and 1 or less Thin; for example, 1.5
		/// gives Medium and 2 also gives Medium.
		/// </summary>
		BorderWeight GetBorderWeight(float width)
		{
			if (width > 2f)
			{
				return BorderWeight.Thick;
			}
			if (width > 1f)
			{
				return BorderWeight.Medium;
			}
			return BorderWeight.Thin;
		}


        /// <summary>
        /// The first call for a field builds its style and caches it. Later calls return the cached
        /// style even if existingRow differs. MakeGrid calls it for value-less fields and
        /// PopulateCells for fields with values.
        /// </summary>
        SellaRex MakeRowMod( Field bkshp, SellaRex existingRow)
		{
			if (_measurements.Contains(bkshp))
			{
				return (SellaRex)_measurements[bkshp];
			}

			// A style found on the cell is cloned, so changes here never alter the style other
			// cells may share.
			bool setRow = !(existingRow == null);
			if ( setRow )
			{
				existingRow = (SellaRex)existingRow.Clone();
			}
			else
			{
                existingRow = new SellaRex(_book);
			}



			// The font is set for new styles or text-bearing fields, so an empty field over an
			// existing style keeps that style's font. For example, 10.75 + 0.5 gives 11, and 1.2 −
			// 3 truncates to −1 and is raised to 1.
			if (  !setRow || bkshp.DisplayText.Length > 0)
			{
				int size = (int)(bkshp.Font.Size + _fontSizeScale);
                existingRow.Font = new Font( bkshp.Font.FontFamily, (float)Math.Max(size, 1), bkshp.Font.Style);
			}

			
			// A transparent text colour is still copied when the field has text.
			if (bkshp.ForeColor != Color.Transparent || bkshp.DisplayText.Length > 0)
			{
				existingRow.FontColor = bkshp.ForeColor;
			}

			// Only a solid, non-transparent background becomes the cell fill; patterned
			// backgrounds leave the fill as it was.
			if (bkshp.BorderStyle == FillPattern.Solid &&
				bkshp.BackColor != Color.Transparent)
			{
				existingRow.FillBackColor = bkshp.BackColor;
			}

			// Each CellAlignment splits into a horizontal part (Left, Center, Right or Justify)
			// and a vertical part (Top, Center or Bottom). Default becomes General at Top, and
			// values outside these cases keep the base style's settings.
			switch ( bkshp.Alignment)
			{
                case CellAlignment.LeftTop:
					{
                        existingRow.HorizontalAlignment = VerticalAlignment.Left;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Top;
						break;
					}

				case CellAlignment.LeftMiddle:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Left;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Center;
						break;
					}
				case CellAlignment.LeftBottom:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Left;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Bottom;
						break;
					}


				case CellAlignment.RightTop:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Right;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Top;
						break;
					}
				case CellAlignment.RightMiddle:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Right;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Center;
						break;
					}
				case CellAlignment.RightBottom:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Right;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Bottom;
						break;
					}

				case CellAlignment.CenterTop:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Center;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Top;
						break;
					}
				case CellAlignment.CenterMiddle:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Center;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Center;
						break;
					}
				case CellAlignment.CenterBottom:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Center;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Bottom;
						break;
					}

				case CellAlignment.JustifyTop:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Justify;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Top;
						break;
					}
				case CellAlignment.JustifyMiddle:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Justify;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Center;
						break;
					}
				case CellAlignment.JustifyBottom:
					{
						existingRow.HorizontalAlignment = VerticalAlignment.Justify;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Bottom;
						break;
					}
										
                case CellAlignment.Default:
					{
                        existingRow.HorizontalAlignment = VerticalAlignment.General;
                        existingRow.VerticalAlignment = HorizontalAlignment2.Top;
						break;
					}
			}

            // AutoSize holds what AddFormattedText derived from StringFormatFlags.NoWrap, and it
            // is copied straight into WrapText.
            existingRow.WrapText = bkshp.AutoSize;


            // Orientation becomes an indent level of 0, 90 or 180; AddFormattedText itself only
            // produces Horizontal or Rotate180.
            switch (bkshp.Kind)
			{
				case TextOrientation.Horizontal:
					{
                        existingRow.IndentLevel = 0;
						break;
					}

				case TextOrientation.Rotate90:
					{
                        existingRow.IndentLevel = 90;
						break;
					}


				case TextOrientation.Rotate180:
					{
                        existingRow.IndentLevel = 180;
						break;
					}

			}

			

			// CalculateCellFormat may also rewrite the field's Text and, for detected numbers, its
			// Value.
			string format = CalculateCellFormat( bkshp);
			
			if ( format != null && format.Length > 0)
			{
                existingRow.NumberFormat = format;
			}

			// Cached only once fully built; the Contains check at the top keeps Hashtable.Add from
			// meeting a duplicate key.
			_measurements.Add(bkshp, existingRow);
			return existingRow;
		}


		// Tries to read the text as a number or a currency amount.
		bool MakeNumber(Field bkshp, out double d)
		{
			// The text is brought to the invariant form first. The culture's currency group
			// separator and the invariant "," are removed, and the culture's decimal separator
			// becomes ".". In en-US, "1,234.5" becomes "1234.5".
			d = 0d;
			string decimalSeparator = NumberFormatInfo.InvariantInfo.NumberDecimalSeparator;
			string text = bkshp.DisplayText;
			text = text.Replace(NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator, "");
			text = text.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, decimalSeparator);
			text = text.Replace(NumberFormatInfo.InvariantInfo.CurrencyGroupSeparator, "");
			try
			{
				Match match = _regNumeric.Match(text);
				// On a match the field's Text receives a number format code and the parsed value
				// goes to d. For example, "45%" gives "0%" and 0.45, and "1234.5" gives "0.00" and
				// 1234.5.
				if (match.Success && !text.Equals(decimalSeparator))
				{
					bool hasDecimals = text.IndexOf(decimalSeparator) > -1;
					string trimmed = text.TrimEnd();
					bool isPercent = trimmed.Length > 0 && trimmed[trimmed.Length - 1] == '%';
					if (!hasDecimals)
					{
						if (isPercent)
						{
							bkshp.Text = "0%";
						}
						else
						{
							bkshp.Text = "0";
						}
					}
					else
					{
						text = text.Replace(decimalSeparator, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
						if (isPercent)
						{
							bkshp.Text = "0.00%";
						}
						else
						{
							bkshp.Text = "0.00";
						}
					}
					d = isPercent ? Convert.ToDouble(text.TrimEnd().TrimEnd('%')) / 100d : Convert.ToDouble(text);
					return true;
				}

				string currencySymbol = "$";
				// Currency is tried only when the plain number test fails. The culture's symbol is
				// unified to "$", so "$12.50" sets Text to "currency" and d to 12.5.
				text = text.Replace(NumberFormatInfo.CurrentInfo.CurrencySymbol, currencySymbol);
				match = _regCurrency.Match(text);
				if (match.Success && !text.Equals(decimalSeparator) && !text.Equals(currencySymbol + decimalSeparator))
				{
					text = text.Replace(currencySymbol, "");
					text = text.Replace(decimalSeparator, NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
					bkshp.Text = "currency";
					d = Convert.ToDouble(text.Trim());
					return true;
				}
			}
			catch (FormatException)
			{
				// A match that still cannot be parsed, such as "-" or a lone "$", lands here. Text
				// becomes null and the method returns false.
				bkshp.Text = null;
			}
			return false;
		}

		// Tries to read the text as a date or a date with time.
		bool MakeDate(Field bkshp)
		{
			// The culture's date and time separators are mapped to the invariant "/" and ":"
			// before matching. Only Text is changed; the value stays a string.
			string dateSeparator = DateTimeFormatInfo.InvariantInfo.DateSeparator;
			string timeSeparator = DateTimeFormatInfo.InvariantInfo.TimeSeparator;
			string text = bkshp.DisplayText.Replace(DateTimeFormatInfo.CurrentInfo.DateSeparator, dateSeparator);
			text = text.Replace(DateTimeFormatInfo.CurrentInfo.TimeSeparator, timeSeparator);
			try
			{
				Match match = _regDate.Match(text);
				if (match.Success)
				{
					// A plain date is tagged "date", which CalculateCellFormat maps to
					// "mm/dd/yyyy". A date with time gets a code containing "mm", which
					// CalculateCellFormat returns unchanged.
					bkshp.Text = "date";
					return true;
				}
				match = _regDateTime.Match(text);
				if (match.Success)
				{
					bkshp.Text = "M/D/YY H:mm";
					return true;
				}
			}
			catch (FormatException)
			{
				bkshp.Text = null;
			}
			return false;
		}

        // The tries to guess the number and date formats from text.
		string CalculateCellFormat( Field bkshp)
		{

			// The field's own Text is the format hint. Guessing happens only when it is empty,
			// detection is on and there is display text, and dates are tried before numbers.
			string format = bkshp.Text;

			//no cell information we guess
            if (format.Length == 0 && DetectValueTypes && bkshp.DisplayText.Length > 0)
			{
				// check for data or date and override the shape
				if (MakeDate( bkshp))
				{
					format = bkshp.Text;
				}
				else
				{
					double d;
					if (MakeNumber(bkshp,out d))
					{
						format = bkshp.Text;
						// A detected number replaces the field's value, so the cell stores a
						// double and not the text.
						bkshp.Value = d;
					}
				}
			}

            //resuling formatting
			if ( format != null && format.Length > 0)
			{
				// Matching is case-insensitive, but pass-through formats are returned in their
				// original case. "long date" is tested before "date" because both contain "date".
				// For example, "0.00" is returned as is and "General" gives null.
				string sf = format.ToLower();
				if (sf.IndexOf("currency") > -1)
				{
					return @"_($* #,##0.00_);_($* (#,##0.00);_($* ""-""??_);_(@_)";
				}
                if (sf.IndexOf("percent") > -1)
                {
                    return "0.00%";
                }
                if (sf.IndexOf("long date") > -1)
                {
                    return "dddd, mmmm d, yyyy";
                }
                if (sf.IndexOf("date") > -1)
                {
                    return "mm/dd/yyyy";
                }
				if (sf.IndexOf("#") > -1)
				{
					return format;
				}
				if (sf.IndexOf("0") > -1)
				{
					return format;
				}
				if ( sf.IndexOf( "mm") > -1)
				{
					return format;
				}
			}
			return null;
		}


		/// <summary>
		/// Negative offsets, meaning positions left of or above the margin, are ignored. An offset
		/// within Tolerance of an existing stop is also dropped. With Tolerance 2 and stops {0,
		/// 50}, 51.5 is skipped and 53 is added, and the list stays sorted.
		/// </summary>
		void AddDimension(ArrayList dim, double d)
		{
			if (d < 0)
			{
				return;
			}

			foreach (double dd in dim)
			{
				if (Math.Abs(dd - d) < Tolerance)
					return;
			}
			dim.Add(d);
			dim.Sort();
		}




		void MakeGrid()
		{
			// Both stop lists start at 0, so the first row and column begin at the margin.
			ArrayList stops_Y = new ArrayList();
			stops_Y.Add(0.0);
			ArrayList stops_X = new ArrayList();
			stops_X.Add(0.0);
			bool isTable = IsTable;
			// find dimensions

			foreach (Line line in _lines)
			{
				// Only the start point of each line is used: its Y for horizontal lines, its X for
				// vertical ones.
				if (line.IsHorizontal)
				{
                    PointF point = line.Start;
					double y = point.Y - MarginTop;
                    AddDimension(stops_Y, y);
				}
                else if (line.IsVertical)
				{
                    PointF point = line.Start;
					double x = point.X - MarginLeft;
                    AddDimension(stops_X, x);
				}
			}

			for (int i = 0; i < _shapes.Count; i++)
			{
				Field bkshp = _shapes[i];
				double y1 = bkshp.Top - MarginTop;
				double x1 = bkshp.Left - MarginLeft;

				// In table mode, a value-bearing field lying strictly inside the outermost stops
				// adds no edges, so text does not split the grid drawn by the ruling lines.
				if (isTable && bkshp.Value != null &&
					y1 > (double)stops_Y[0] && y1 < (double)stops_Y[stops_Y.Count - 1] &&
					x1 > (double)stops_X[0] && x1 < (double)stops_X[stops_X.Count - 1])
				{
					continue;
				}

				// Images never shape the grid and are skipped again in placement below.
				if ( bkshp.Value != null && ( bkshp.Value is Image))
				{
					continue;
				}

				AddDimension(stops_Y, y1);
				AddDimension(stops_Y, y1 + bkshp.Height);
				AddDimension(stops_X, x1);
				AddDimension(stops_X, x1 + bkshp.Width);
			}



			// Each gap between stops becomes a row height in twips, capped at 65535 rows (255
			// columns below). For example, stops {0, 12.5, 30} give heights 250 and 350.
			for (int i = 0; i < Math.Min(stops_Y.Count - 1, 65535); i++)
			{
				double dh = (double)stops_Y[i + 1] - (double)stops_Y[i];
				Row bkrw = _sheet.Rows[i];
				bkrw.Height = (int)(dh * TwipsPerPoint);
			}

			for (int i = 0; i < Math.Min(stops_X.Count - 1, 255); i++)
			{
				double dw = (double)stops_X[i + 1] - (double)stops_X[i];
				Column bkcol = _sheet.Columns[i];
				bkcol.Width = (int)(dw * TwipsPerPoint);
			}

            // Every non-image field, fill or text, is mapped to a starting cell and a span. The
            // work is done in twips relative to the margins.
            foreach (Field bkshp in _shapes)
            {
                if (bkshp.Value == null || !(bkshp.Value is Image))
                {
                    int x = (int)(bkshp.Left * TwipsPerPoint);
                    int y = (int)(bkshp.Top * TwipsPerPoint);
                    int dx = (int)(bkshp.Width * TwipsPerPoint);
                    int dy = (int)(bkshp.Height * TwipsPerPoint);

                    //we want an absolute starting point
                    x -= (MarginLeft * TwipsPerPoint);
                    y -= (MarginTop * TwipsPerPoint);
                    // b is Tolerance in twips. tol is the field shrunk by b on each side and is
                    // used to test whether a line lies inside it.
                    int b = TwipsPerPoint * Tolerance;

                    Rectangle tol = new Rectangle(x + b, y + b, dx - 2 * b, dy - 2 * b);

                    HorizontalAlignment2 vBookRowAlign;
                    // The start cell and the alignment hints inferred from position are stored on
                    // the field; PopulateCells reads them back through Row, Column, Pattern and
                    // Format.
                    int iStart = GetBookRowForY(bkshp, y, out vBookRowAlign);

                    VerticalAlignment hBookColumnAlign;
                    int jStart = GetBookColumnForX(bkshp, x, out hBookColumnAlign);
                    bkshp.Pattern = hBookColumnAlign;
                    bkshp.Format = vBookRowAlign;
                    bkshp.Column = jStart;
                    bkshp.Row = iStart;

                    //make grid from it
                    int iSpan = 0;
                    int jSpan = 0;

                    int accumH = dy;

                    // Only value-less fields get a style here, and that single style instance is
                    // put on every covered cell. Text fields are styled in PopulateCells.
                    SellaRex bkrwStart = bkshp.Value == null ? MakeRowMod(bkshp, null) : null;
                    // Row heights are taken off the field height until no more than b is left.
                    // With b 40, a height of 600 and rows of 250 and 350, the span is 2 rows.
                    for (int i = iStart; i < _sheet.Rows.Count; i++)
                    {
                        if (accumH < b / 3)
                        {
                            break;
                        }

                        iSpan++;

                        if (jSpan > 0)
                        {
                            if (bkrwStart != null)
                            {
                                for (int j = 0; j < jSpan; j++)
                                {
                                    _sheet[i, jStart + j].Style = bkrwStart;
                                }
                            }
                        }
                        else
                        {
                            // The first spanned row also counts columns the same way, stopping
                            // once less than 2b of width remains. Later rows reuse that column
                            // count.
                            int accumW = dx;
                            for (int j = jStart; j < _sheet.Columns.Count; j++)
                            {
                                if (accumW < b / 3)
                                {
                                    break;
                                }

                                jSpan++;
                                if (bkrwStart != null)
                                {
                                    _sheet[i, j].Style = bkrwStart;
                                }
                                accumW -= _sheet.Columns[j].Width;
                                if (accumW < 2 * b)
                                {
                                    break;
                                }
                            }
                        }
                        accumH -= _sheet.Rows[i].Height;
                        if (accumH <= b)
                        {
                            break;
                        }
                    }

                    // A span of more than one cell becomes a merge, except for empty fields in
                    // text mode, unless a ruling line crosses the field's interior.
                    if (iSpan > 1 || jSpan > 1)
                    {
                        if (isTable || bkshp.DisplayText.Length != 0)
                        {
                            foreach (Line polyline in _lines)
                            {
                                if ((iSpan <= 1 && jSpan <= 1))
                                {
                                    break;
                                }

                                PointF pStart = polyline.Start;
                                int xs = (int)((pStart.X - MarginLeft) * TwipsPerPoint);
                                pStart = polyline.Start;
                                int ys = (int)((pStart.Y - MarginTop) * TwipsPerPoint);
                                PointF pStop = polyline.End;
                                int xe = (int)((pStop.X - MarginLeft) * TwipsPerPoint);
                                pStop = polyline.End;
                                int ye = (int)((pStop.Y - MarginTop) * TwipsPerPoint);

                                // A horizontal line that covers the field's width and lies more
                                // than b inside its top and bottom cancels the row span. So does
                                // one whose two ends both fall inside tol. Vertical lines do the
                                // same for the column span.
                                if (polyline.IsHorizontal)
                                {
                                    if (x > Math.Min(xs, xe) - b && x + dx < Math.Max(xs, xe) + b)
                                    {
                                        if (iSpan > 1 && ys > y + b && ys < y + dy - b)
                                        {
                                            iSpan = 1;
                                        }
                                    }
                                    else if (iSpan > 1 && tol.Contains(xs, ys) && tol.Contains(xe, ys))
                                    {
                                        iSpan = 1;
                                    }
                                }
                                else if (polyline.IsVertical)
                                {
                                    if (y > Math.Min(ys, ye) - b && y + dy < Math.Max(ys, ye) + b)
                                    {
                                        if (jSpan > 1 && xs > x + b && xs < x + dx - b)
                                        {
                                            jSpan = 1;
                                        }
                                    }
                                    else if (jSpan > 1 && tol.Contains(xs, ys) && tol.Contains(xs, ye))
                                    {
                                        jSpan = 1;
                                    }
                                }
                            }

                            // An existing merge that overlaps the new one is shrunk by a row if it
                            // is taller, by a column if it is wider, or by both if square. It is
                            // removed if that leaves one cell or it still overlaps, and the scan
                            // stops after one removal.
                            if (iSpan > 1 || jSpan > 1)
                            {
                                foreach (CellRange collection in _sheet.MergedCells)
                                {
                                    CellRange rect = new CellRange(iStart, iStart + iSpan - 1, jStart, jStart + jSpan - 1);
                                    if (collection.Intersects(rect))
                                    {
                                        if (collection.RowCount > collection.ColumnCount)
                                        {
                                            collection.LastRow -= 1;
                                        }
                                        else if (collection.ColumnCount > collection.RowCount)
                                        {
                                            collection.LastColumn -= 1;
                                        }
                                        else
                                        {
                                            collection.LastRow -= 1;
                                            collection.LastColumn -= 1;
                                        }

                                        if (collection.RowCount <= 1 && collection.ColumnCount <= 1 || collection.Intersects(rect))
                                        {
                                            _sheet.MergedCells.Remove(collection);
                                            break;
                                        }
                                    }
                                }
                                // The new span is registered with its top-left at (iStart,
                                // jStart).
                                _sheet.MergedCells.Add(iStart, jStart, iSpan, jSpan);
                            }
                        }
                    }
                }
            }
		}

		void PopulateCells()
		{
			Field bkshpPrev = null;
			// the shapes are placed in cells.
			for (int k = 0; k < _shapes.Count; k++)
			{
				// Only fields with a non-image value are written; fills were already styled in
				// MakeGrid.
				Field bkshp = _shapes[k];
				if (bkshp.Value != null && !(bkshp.Value is Image))
				{
                    int i = bkshp.Row;
                    int j = bkshp.Column;
                    VerticalAlignment hBookColumnAlign = bkshp.Pattern;
                    HorizontalAlignment2 vBookRowAlign = bkshp.Format;

                    // w is the width in twips that the text gets. It is used later by the justify
                    // check and grows to the whole merge when the field starts one.
                    float w = _sheet.Columns[j].Width;
					bool initFontAlign = true;

					for (int m = 0; m < _sheet.MergedCells.Count; m++)
					{
						CellRange cellRangeVert = _sheet.MergedCells[m];
						if (i == cellRangeVert.FirstRow && j == cellRangeVert.FirstColumn)
						{
							for (int n = j + 1; n <= cellRangeVert.LastColumn; n++)
							{
								w += _sheet.Columns[n].Width;
							}
							break;
						}

						// A field inside a merge but not at its top-left is moved to the top-left,
						// with an alignment from its position. For columns 2 to 5 the midpoint is
						// (2 + 5 + 1) / 2 = 4: column 4 gives Center, 5 gives Right, 3 keeps the
						// earlier hint.
						if (cellRangeVert.Contains(i, j))
						{
							// A redirected field does not get its full style copied onto the
							// merged cell; only alignment and missing colours are added later.
							initFontAlign = false;

							//we are in the middle  of a cellRange, we shift to the top
							if (j != cellRangeVert.FirstColumn)
							{
								if (j == (cellRangeVert.FirstColumn + cellRangeVert.LastColumn + 1) / 2)
								{
									hBookColumnAlign = VerticalAlignment.Center;
								}
								else if (j > (cellRangeVert.FirstColumn + cellRangeVert.LastColumn + 1) / 2)
								{
									hBookColumnAlign = VerticalAlignment.Right;
								}
							}

							if (i != cellRangeVert.FirstRow)
							{
								if (i == (cellRangeVert.FirstRow + cellRangeVert.LastRow + 1) / 2)
								{
									vBookRowAlign = HorizontalAlignment2.Center;
								}
								else if (i > (cellRangeVert.FirstRow + cellRangeVert.LastRow + 1) / 2)
								{
									vBookRowAlign = HorizontalAlignment2.Bottom;
								}
							}
							i = cellRangeVert.FirstRow;
							j = cellRangeVert.FirstColumn;


							w = 0f;
							for (int n = j; n <= cellRangeVert.LastColumn; n++)
							{
								w += _sheet.Columns[n].Width;
							}
							break;
						}
					}

					// MakeRowMod is based on the cell's current style, so a fill placed by
					// MakeGrid keeps its background under the text.
					object v = _sheet[i, j].Value;
					SellaRex rowOurs = MakeRowMod(bkshp, _sheet[i, j].Style);

					// With no horizontal hint, the field takes the alignment of the cell above.
					if (i > 0 && hBookColumnAlign == VerticalAlignment.Undefined)
					{
						SellaRex rowProbe = _sheet[i - 1, j].Style;
						if (rowProbe != null)
						{
							hBookColumnAlign = rowProbe.HorizontalAlignment;
						}
					}

					if (v == null)
					{
						// For an empty cell reached through a merge, the position-based alignment
						// is applied to the field's own style.
						if ( (!initFontAlign && rowOurs != null))
						{
							if (hBookColumnAlign != VerticalAlignment.Undefined)
							{
								rowOurs.HorizontalAlignment = hBookColumnAlign;
							}
							if (vBookRowAlign != HorizontalAlignment2.Undefined)
							{
								rowOurs.VerticalAlignment = vBookRowAlign;
							}
						}
						v = bkshp.Value;
						bkshpPrev = bkshp;
					}
					else
					{
						// The cell already holds a value: the new text is added to it, the field's
						// format hint is cleared, and alignment comes only from the cell above.
						hBookColumnAlign = VerticalAlignment.Undefined;
						vBookRowAlign = HorizontalAlignment2.Undefined;

						if ( bkshp.Text.Length > 0)
						{
							bkshp.Text = "";
						}
						
						//we also need to inherit some formats
						SellaRex rowPrevious = null;
						if (i > 0)
						{
							rowPrevious = _sheet[i - 1, j].Style;
						}

						if (rowPrevious != null)
						{
							hBookColumnAlign = rowPrevious.HorizontalAlignment;
							vBookRowAlign = rowPrevious.VerticalAlignment;
						}


						string str = v as string;
						// A non-string value with a number format is swapped for the display text
						// of the field found at that cell, so the joined result reads as shown on
						// the page.
						if (str == null && rowOurs.NumberFormat.Length > 0)
						{
							str = v.ToString();
							Field bkshpRef = _shapes.FindField(i, j);
							if (bkshpRef != null)
							{
								bkshpRef.Text = null;
								str = bkshpRef.DisplayText;
							}
						}

						// Text on the same line, with tops within Tolerance, is joined with no
						// separator, so "Total" and "12" give "Total12". Text lower down is joined
						// after a newline. Either way the cell wraps and its number format is
						// cleared.
						if (str != null && bkshp.DisplayText.Length > 0)
						{
							if (bkshpPrev != null && Math.Abs(bkshp.Top - bkshpPrev.Top) < Tolerance)
							{
								v = str + bkshp.DisplayText;
							}
							else
							{
								v = str + "\n" + bkshp.DisplayText;
							}
							
							rowOurs.WrapText = true;
							rowOurs.NumberFormat = "";

							bkshpPrev = bkshp;

						}

					}

                    //assign the formats
					if (initFontAlign)
					{
						// The field's own style, carrying the hints, becomes the cell style.
						if (hBookColumnAlign != VerticalAlignment.Undefined)
						{
							rowOurs.HorizontalAlignment = hBookColumnAlign;
						}
						if (vBookRowAlign != HorizontalAlignment2.Undefined)
						{
							rowOurs.VerticalAlignment = vBookRowAlign;
						}
						_sheet[i, j].Style = rowOurs;
					}
					else if (v is string && _sheet[i, j].Style != null)
					{
                        //inherit format in addition to original
                        SellaRex bkrwEvenMoreOurs = _sheet[i, j].Style;
                        // Inside a merge, the style already on the cell is edited in place, so
                        // every cell sharing that instance sees the change. Alignment and font are
                        // set only while the cell is still empty; colours fill in only where the
                        // style is transparent.
                        if (_sheet[i, j].Value == null)
                        {
                            if (hBookColumnAlign != VerticalAlignment.Undefined)
                            {
                                bkrwEvenMoreOurs.HorizontalAlignment = hBookColumnAlign;
                            }
                            if (vBookRowAlign != HorizontalAlignment2.Undefined)
                            {
                                bkrwEvenMoreOurs.VerticalAlignment = vBookRowAlign;
                            }

                            if ((object)bkshp.Font != null)
                            {
                                bkrwEvenMoreOurs.Font = new Font(
                                    bkshp.Font.FontFamily,
                                    (float)Math.Max((int)(bkshp.Font.Size + _fontSizeScale), 1),
                                    bkshp.Font.Style
                                    );


                            }
                        }

                        if (bkrwEvenMoreOurs.FontColor == Color.Transparent && bkshp.ForeColor != Color.Transparent)
                        {
                            bkrwEvenMoreOurs.FontColor = bkshp.ForeColor;
                        }

                        if (bkrwEvenMoreOurs.FillBackColor == Color.Transparent && bkshp.BackColor != Color.Transparent)
                        {
                            bkrwEvenMoreOurs.FillBackColor = bkshp.BackColor;
                        }
                    }

					_sheet[i, j].Value = v;

					// justify only text that fills the cell
					if (_sheet[i, j].Style != null && _sheet[i, j].Style.HorizontalAlignment == VerticalAlignment.Justify)
					{
						// Justify is kept only in text mode and when the text measured in the
						// book's current font fills more than PrintScale of the width. For
						// example, text 100 pt wide is 2000 twips: in a 2500-wide cell that is 0.8
						// and stays justified, in a 3000-wide cell 0.67 turns General.
						_sheet[i, j].Style.HorizontalAlignment = VerticalAlignment.General;
						if (!IsTable && ( v is string))
						{
							string text = v as string;
							SizeF tx = MeasureSingleLineText( text, _font);

							if (tx.Width * TwipsPerPoint / w > PrintScale)
							{
								_sheet[i, j].Style.HorizontalAlignment = VerticalAlignment.Justify;
							}
						}
					}

					if (v is DateTime)
					{
                        // DateTime values with no format get the current culture's short date
                        // pattern.
                        if (rowOurs.NumberFormat == null || rowOurs.NumberFormat.Length == 0)
                        {
                            rowOurs.NumberFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                        }
					}

					// The first field carrying a name wins; later fields with the same name do not
					// move it.
					if ( bkshp.Name != null && bkshp.Name.Length > 0 && !_rangeNames.Contains(bkshp.Name))
					{
						_rangeNames.Add( bkshp.Name, new object[] { _sheet.Name, i, j});
					}

					if (bkshp.LinkTarget != null && bkshp.LinkTarget.Length > 0)
					{
						// The link is queued with its sheet and cell; SaveWorkbook resolves it
						// once all names are known.
						object[] objArrLink = new object[] {bkshp.LinkTarget, _sheet.Name, i, j};
						_sums.Add(objArrLink);
					}
				}
			}

		}


		// turns the collected lines into cell borders
		void CleanHorizHeaders()
		{
			// Each line is converted to twips and matched against the cumulative row tops and
			// column lefts.
			int b = TwipsPerPoint * Tolerance;
            foreach (Line polyline in _lines)
            {
                bool done = false;

                int xs = (int)((polyline.Start.X - MarginLeft) * TwipsPerPoint);
                int ys = (int)((polyline.Start.Y - MarginTop) * TwipsPerPoint);
                int xe = (int)((polyline.End.X - MarginLeft) * TwipsPerPoint);
                int ye = (int)((polyline.End.Y - MarginTop) * TwipsPerPoint);

                int y = 0;
                for (int i = 0; i < _sheet.Rows.Count; i++)
                {
                    int x = 0;

                    int dy = _sheet.Rows[i].Height;

                    for (int j = 0; j < _sheet.Columns.Count; j++)
                    {

                        int dx = _sheet.Columns[j].Width;

                        if (polyline.IsHorizontal)
                        {
                            // Among cells within the line's horizontal extent, a row whose top is
                            // at or below the line, or within b of it, gets a top border. A row
                            // whose bottom lies within b/2 of the line gets a bottom border, and
                            // otherwise the column scan for that row stops.
                            if (x > Math.Min(xs, xe) - b && x + dx < Math.Max(xs, xe) + b)
                            {
                                // For example, with a line at 500, b 40 and rows 0–250, 250–600,
                                // 600–: the first two rows are passed over. Row 600 has dist 100 >
                                // 0 and takes a top border, so a line inside a row marks the top
                                // of the next row.
                                float dist = y - ys;
                                if (Math.Abs(dist) < b || dist > 0f)
                                {
                                    SellaRex style = MakeRow(i, j);
                                    style.TopStyle = GetBorderWeight(polyline.Weight);
                                    style.TopColor = polyline.Color;
                                    done = true;
                                }
                                else
                                {
                                    if (Math.Abs(y + dy - ys) >= b / 2)
                                    {
                                        break;
                                    }
                                    SellaRex style = MakeRow(i, j);
                                    style.BottomStyle = GetBorderWeight(polyline.Weight);
                                    style.BottomColor = polyline.Color;
                                    done = true;
                                }
                            }
                        }
                        else
                        {
                            // For a vertical line, a row is used only if it lies inside the line's
                            // vertical extent, allowing b. The scan then borders at most one
                            // column per row.
                            if (!polyline.IsVertical || y <= Math.Min(ys, ye) - b || y + dy >= Math.Max(ys, ye) + b)
                            {
                                break;
                            }

                            // The first column whose left is at or after the line, or within b of
                            // it, gets a left border. Before that, a column whose right edge is
                            // within b/2 of the line gets a right border instead.
                            float dist = x - xs;
                            if (Math.Abs(dist) < b || dist > 0f)
                            {
                                SellaRex style = MakeRow(i, j);
                                style.LeftStyle = GetBorderWeight(polyline.Weight);
                                style.LeftColor = polyline.Color;
                                break;
                            }

                            if (Math.Abs(x + dx - xs) < b / 2)
                            {
                                SellaRex style = MakeRow(i, j);
                                style.RightStyle = GetBorderWeight(polyline.Weight);
                                style.RightColor = polyline.Color;
                                break;
                            }
                        }

                        x += dx;
                        // Columns past the line's far end by more than 2b cannot touch it, so the
                        // scan stops.
                        if (x > Math.Max(xs, xe) + 2 * b)
                        {
                            break;
                        }
                    }
                    y += dy;
                    // A horizontal line is applied to one row only. Every line stops once the rows
                    // pass its lower end by 2b; only horizontal lines set done.
                    if (done || y > Math.Max(ys, ye) + 2 * b)
                    {
                        break;
                    }


                }
            }
		}

		/// <summary>
		/// The x parameter is the field's top in twips. Returns the first row that holds the
		/// field's height within b; otherwise it returns the nearest row, by top edge, or by bottom
		/// edge for bottom-aligned fields.
		/// </summary>
		int GetBookRowForY(Field bkshp, int x, out HorizontalAlignment2 vBookAlign)
		{
			double dEvalDist;
			int iEvalRow = 0;
			int iTempPos = 0;
			double dMinDist = Double.MaxValue;
			vBookAlign = HorizontalAlignment2.Undefined;

			int iBkshpHeight = (int)(bkshp.Height * TwipsPerPoint);
			int b = TwipsPerPoint * Tolerance;

			bool isAlignToTop = true;
			switch (bkshp.Alignment)
			{
				case CellAlignment.LeftBottom:
				case CellAlignment.CenterBottom:
				case CellAlignment.RightBottom:
				case CellAlignment.JustifyBottom:
					{
						isAlignToTop = false;
						break;
					}
				default:
					{
						break;
					}
			}
			int edge = x;
			if (!isAlignToTop)
			{
				edge += iBkshpHeight;
			}


			// Now we need to determine the row that it's within		 
			for (int i = 0; i < _sheet.Rows.Count; i++)
			{
				Row bkrw = _sheet.Rows[i];
				int cy = bkrw.Height;

				// Check the the item falls inside the current row
				if (iTempPos <= x + b &&
					iTempPos + cy >= x + iBkshpHeight - b)
				{

					// The vertical hint is set only when the field sits more than b below the row
					// top. It is Center if the top and bottom gaps differ by less than b, Bottom
					// if the top gap is larger, and otherwise left Undefined.
					if (x - iTempPos > b)
					{
						// The expression is the top gap minus the bottom gap, written out in full.
						if (Math.Abs(x - iTempPos - iTempPos - cy + x + iBkshpHeight) < b)
						{
							vBookAlign = HorizontalAlignment2.Center;
						}
						else if (x - iTempPos > iTempPos + cy - x - iBkshpHeight)
						{
							vBookAlign = HorizontalAlignment2.Bottom;
						}
					}

					// For example, with rows of 250, a field at 260 of height 200 and b 40: row 0
					// is too short, and row 1 starts at 251 and ends at 501 ≥ 420. The gap of 9 is
					// under b, so row 1 is returned with no hint.
					return i;
				}

				// The item doesn't fall inside the current row.
				// Determine the distance to the nearest row and record it
				if (isAlignToTop)
				{
					dEvalDist = Math.Abs(iTempPos - x);

				}
				else
				{
					dEvalDist = Math.Abs(iTempPos + cy - edge);
				}


				// Record the shortest distance
				if (dEvalDist < dMinDist)
				{
					dMinDist = dEvalDist;
					iEvalRow = i;
				}
				// increment the row position indicator
				iTempPos = iTempPos + cy + 1;
			}

			// With no rows, row 0 is returned.
			return iEvalRow;

		}

		/// <summary>
		/// The same search as GetBookRowForY along the columns; the nearest column is measured from
		/// the right edge only for Right alignments.
		/// </summary>
		int GetBookColumnForX(Field bkshp, int x, out VerticalAlignment hAlign)
		{
			double dEvalDist;
			int iEvalColumn = 0;
			int iColmPos = 0;
			double dMinDist = Double.MaxValue;
			hAlign = VerticalAlignment.Undefined;

			int iBkshpWidth = (int)(bkshp.Width * TwipsPerPoint);
			int b = TwipsPerPoint * Tolerance;


			bool isAlignToLeft = true;
			switch (bkshp.Alignment)
			{
				case CellAlignment.RightTop:
				case CellAlignment.RightBottom:
				case CellAlignment.RightMiddle:
					{
						isAlignToLeft = false;
						break;
					}
				default:
					{
						break;
					}
			}
			int edge = x;
			if (!isAlignToLeft)
			{
				edge += iBkshpWidth;
			}

			// Now we need to determine the column that it's within		 
			for (int i = 0; i < _sheet.Columns.Count; i++)
			{
				Column bkcol = _sheet.Columns[i];
				int cx = bkcol.Width;

				// Check the the item falls inside the current column
				if (iColmPos <= x + b &&
					iColmPos + cx >= x + iBkshpWidth - b)
				{

					// We have a hit!
					float rdx = x - iColmPos;
					float rox = iColmPos + cx - x - iBkshpWidth;

					// Nearly equal gaps with room on the right give Center. A larger left gap
					// gives Right when the right gap is under b or less than a third of the left
					// gap, and the reverse gives Left.
					if (Math.Abs(rdx - rox) < b && rox > b)
					{
						hAlign = VerticalAlignment.Center;
					}
					else
					{
						// For example, a column 0–2000 with a field at 100, 400 wide: gaps 100 and
						// 1500, and 1500/100 = 15 > 3, so Left. A field at 800 has gaps 800 and
						// 800, so Center.
						if (rdx > rox)
						{
							if (rox < b || rdx/rox > 3)
							{
								hAlign = VerticalAlignment.Right;
							}
						}
						if (rox > rdx)
						{
							if (rdx < b || rox/rdx > 3)
							{
								hAlign = VerticalAlignment.Left;
							}
						}
					}

					// Return the column where we found the hot item	
					return i;
				}

				// The item doesn't fall inside the current column
				// Determine the distance to the nearest column and record it
				if (isAlignToLeft)
				{
					dEvalDist = Math.Abs(iColmPos - x);
				}
				else
				{
					dEvalDist = Math.Abs(iColmPos + cx - edge);
				}

				// Record the shortest distance
				if (dEvalDist < dMinDist)
				{
					dMinDist = dEvalDist;
					iEvalColumn = i;
				}
				// increment the column position indicator
				iColmPos = iColmPos + cx + 1;
			}


			return iEvalColumn;

		}



		// Size of an image in points
		internal static SizeF GetImageSize(Image image)
		{
			// Pixel size times 72 over the DPI, with 96 used where a resolution reads zero. For
			// example, 960 px at 96 DPI is 720 pt, rounded to four decimals.
			float horzRes = image.HorizontalResolution;
			float vertRes = image.VerticalResolution;

			if (horzRes == 0.0f) horzRes = 96.0f;
			if (vertRes == 0.0f) vertRes = 96.0f;

			float width = (float)Math.Round((float)image.Width * 72.0f / horzRes, 4);
			float height = (float)Math.Round((float)image.Height * 72.0f / vertRes, 4);
			return new SizeF(width, height);
		}


		// API

		internal void SetPenAndBrush(Pen pen, Brush brush)
		{
			SetPen(pen);
			SetBrush(brush);
		}

		internal void Flush()
		{
		}

		internal void CommitPage()
		{
			// Without layout, pages pile onto one sheet: collections are kept and only the offset
			// grows by a page height.
			if (!IsLayoutEnabled)
			{
				_yOffset += _sheetSize.Height;
				return;
			}

			// With layout, whatever BuildSheet has not yet written to the current sheet is
			// dropped, and a new sheet is added and becomes the target.
			_lines.ClearLines();
			_shapes.ClearFields();
			_sheet = new Sheet(_book);
			_book.Sheets.Add(_sheet);
		}

		internal void SetLayoutOptions(bool showGridLines, bool showHeaders, bool printGridLines)
		{

		}

		public void DrawLine(Pen pen, PointF pt1, PointF pt2)
		{
			DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
		}

		/// <summary>
		/// Null or transparent pens draw nothing and leave the current pen as it was; each visible
		/// segment is recorded with the pen's width and colour.
		/// </summary>
		public void DrawLine(Pen pen, PointType x1, PointType y1, PointType x2, PointType y2)
		{
			if (pen == null || pen.Color.Equals( Color.Transparent))
			{
				return;
			}

			SetPen(pen);
			_lines.AddOrGetLine(new PointF(x1, y1), new PointF(x2, y2), pen.Width, pen.Color);

		}

		public void DrawLines(Pen pen, PointF[] points)
		{
			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetPen(pen);
			// n points give n − 1 segments; fewer than two points record nothing.
			for (int i = 0; i < points.Length - 1; i++)
			{
				_lines.AddOrGetLine(points[i], points[i + 1], pen.Width, pen.Color);
			}
		}

		public void DrawPolygon(Pen pen, PointF[] pts)
		{
			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}

			SetPen(pen);
			PointF ptNext;
			// The last point connects back to the first, so a single point gives a zero-length
			// segment.
			for (int i = 0; i < pts.Length; i++)
			{
				if (i == pts.Length - 1)
				{
					ptNext = pts[0];
				}
				else
				{
					ptNext = pts[i + 1];
				}

				_lines.AddOrGetLine(pts[i], ptNext, pen.Width, pen.Color);
			}
		}

		/// <summary>
		/// Only solid, non-transparent brushes count. An axis-aligned rectangle also becomes a fill
		/// field, and the outline is always recorded using a pen made from the brush and the
		/// current pen width.
		/// </summary>
		public void FillPolygon(Brush brush, PointF[] pts)
		{
			SolidBrush sbrush = brush as SolidBrush;
			if (sbrush == null || sbrush.Color.Equals(Color.Transparent))
			{
				return;
			}

			SetBrush(brush);

			// here we identify fillings
			RectangleF rect;
			if (IsRect(pts, out rect))
			{
				Field bkshp = _shapes.AddField(null, rect);
				bkshp.BackColor = sbrush.Color;
			}

			Pen pn = new Pen(brush, _pen.Width);
			PointF ptNext;
			for (int i = 0; i < pts.Length; i++)
			{
				if (i == pts.Length - 1)
				{
					ptNext = pts[0];
				}
				else
				{
					ptNext = pts[i + 1];
				}

				_lines.AddOrGetLine(pts[i], ptNext, pn.Width, pn.Color);
			}
		}

		/// <summary>
		/// Four points form an axis-aligned rectangle when both diagonals span the same box. For
		/// example, (0,0),(10,0),(10,5),(0,5) gives 0,0,10,5 from both diagonals whatever the
		/// winding. Boxes with zero width or height fail IsEmpty.
		/// </summary>
		bool IsRect(PointF[] points, out RectangleF rect)
		{
			rect = RectangleF.Empty;
			if (points.Length != 4)
			{
				return false;
			}

			RectangleF rect1 = new RectangleF(Math.Min(points[0].X, points[2].X),
											  Math.Min(points[0].Y, points[2].Y),
											  Math.Abs(points[0].X - points[2].X),
											  Math.Abs(points[0].Y - points[2].Y));
			RectangleF rect2 = new RectangleF(Math.Min(points[1].X, points[3].X),
											  Math.Min(points[1].Y, points[3].Y),
											  Math.Abs(points[1].X - points[3].X),
											  Math.Abs(points[1].Y - points[3].Y));
			if (rect1.IsEmpty || !rect1.Equals(rect2))
				return false;
			rect = rect1;
			return true;

		}

		/// <summary>
		/// Checks the 3n+1 point count, then only updates the current pen; curves add no lines or
		/// fields.
		/// </summary>
		public void DrawBeziers(Pen pen, PointF[] points)
		{
			if (points.Length < 4 || points.Length % 3 != 1)
			{
				throw new InvalidOperationException("DrawBeziers requires a vector with 3n+1 points (n>=1).");
			}

			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetPen(pen);

		}

		/// <summary>
		/// Nothing is recorded; only a closed path with a solid, visible brush updates the current
		/// brush.
		/// </summary>
		public void FillBeziers(Brush brush, PointF[] points)
		{
			if (points.Length < 4 || points.Length % 3 != 1)
			{
				throw new InvalidOperationException("DrawBeziers requires a vector with 3n+1 points (n>=1).");
			}

			if (points[0].X == points[points.Length - 1].X && points[0].Y == points[points.Length - 1].Y)
			{
				SolidBrush sbrush = brush as SolidBrush;
				if (sbrush == null || sbrush.Color.Equals(Color.Transparent))
				{
					return;
				}
				SetBrush(brush);
			}
		}

		public void DrawRectangle(Pen pen, RectangleType x, RectangleType y, RectangleType width, RectangleType height)
		{
			DrawRectangle(pen, new RectangleF(x, y, width, height));
		}

		/// <summary>
		/// Four edges are recorded clockwise from the top-left corner, each with the pen's width
		/// and colour.
		/// </summary>
		public void DrawRectangle(Pen pen, RectangleF rect)
		{
			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}

			SetPen(pen);
			_lines.AddOrGetLine(new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), pen.Width, pen.Color);
			_lines.AddOrGetLine(new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), pen.Width, pen.Color);
			_lines.AddOrGetLine(new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom), pen.Width, pen.Color);
			_lines.AddOrGetLine(new PointF(rect.Left, rect.Bottom), new PointF(rect.Left, rect.Top), pen.Width, pen.Color);
		}

		public void FillRectangle(Brush brush, RectangleType x, RectangleType y, RectangleType width, RectangleType height)
		{
			FillRectangle(brush, new RectangleF(x, y, width, height));
		}

		/// <summary>
		/// Records a value-less fill field; Reduce may later turn a thin one into a line or use it
		/// as a text background.
		/// </summary>
		public void FillRectangle(Brush brush, RectangleF rect)
		{
			SolidBrush sbrush = brush as SolidBrush;
			if (sbrush == null || sbrush.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetBrush(sbrush);
			Field bkshp = _shapes.AddField( null, rect);
			bkshp.BackColor = sbrush.Color;
		}

		/// <summary>
		/// Rounded rectangles, ellipses, arcs and pies only update the current pen or brush; they
		/// add nothing to the layout.
		/// </summary>
		public void DrawRoundedRectangle(Pen pen, RectangleF rect, SizeF sizeF)
		{
			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetPen(pen);

		}

		public void FillRoundedRectangle(Brush brush, RectangleF rect, SizeF sizeF)
		{
			SolidBrush sbrush = brush as SolidBrush;
			if (sbrush == null || sbrush.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetBrush(brush);
		}

		public void DrawEllipse(Pen pen, RectangleType x, RectangleType y, RectangleType width, RectangleType height)
		{
			DrawEllipse(pen, new RectangleF(x, y, width, height));
		}

		public void DrawEllipse(Pen pen, RectangleF rect)
		{
			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}

			SetPen(pen);
		}

		public void FillEllipse(Brush brush, RectangleType x, RectangleType y, RectangleType width, RectangleType height)
		{
			FillEllipse(brush, new RectangleF(x, y, width, height));
		}

		public void FillEllipse(Brush brush, RectangleF rect)
		{
			SolidBrush sbrush = brush as SolidBrush;
			if (sbrush == null || sbrush.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetBrush(brush);
		}

		public void DrawArc(Pen pen, RectangleF rect, SizeType startAngle, SizeType sweepAngle)
		{
			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetPen(pen);
		}

		public void FillPie(Brush brush, RectangleF rect, RectangleType startAngle, RectangleType sweepAngle)
		{
			SolidBrush sbrush = brush as SolidBrush;
			if (sbrush == null || sbrush.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetBrush(brush);

		}

		public void DrawPie(Pen pen, RectangleF rect, RectangleType startAngle, RectangleType sweepAngle)
		{
			if (pen == null || pen.Color.Equals(Color.Transparent))
			{
				return;
			}

			SetPen(pen);
		}

		public void FillArc(Brush brush, RectangleF rect, RectangleType startAngle, RectangleType sweepAngle)
		{
			SolidBrush sbrush = brush as SolidBrush;
			if (sbrush == null || sbrush.Color.Equals(Color.Transparent))
			{
				return;
			}
			SetBrush(brush);
		}

		/// <summary>
		/// Returns each line as a Point whose X is the start index and Y the length. At each
		/// separator the text from the line start through that separator is measured; once it is
		/// wider than rect the line ends after the last separator that fit.
		/// </summary>
		static Point[] MeasStrLines(String stringString, Font font, RectangleF rect, StringFormat sf)
		{
			ArrayList lines = new ArrayList();
			int lastSpace = -1;
			int start = 0;
			int stringStringLength = stringString.Length;

			bool doSplit = false;
			bool wrapLines = ((sf.FormatFlags & StringFormatFlags.NoWrap) == 0);
			for (int i = 0; i < stringStringLength; i++)
			{
				char c = stringString[i];
				if (_wordSeps.IndexOf(c) >= 0)
				{
					if (wrapLines)
					{
						String tested = stringString.Substring(start, i - start + 1);
						SizeF szStr = GetStringSizeMod(tested, font);
						doSplit = szStr.Width > rect.Width;
					}

					if (!doSplit)
					{
						lastSpace = i;
					}

					// CR or LF always ends a line, and CR followed by LF counts as one break.
					if (c == '\r' || c == '\n')
					{
						if (doSplit && lastSpace > -1)
						{
							lines.Add(new Point(start, lastSpace - start + 1));
							start = lastSpace + 1;
						}

						lines.Add(new Point(start, i - start));
						if (c == '\r')
						{
							if (i + 1 < stringStringLength)
							{
								if (stringString[i + 1] == '\n')
								{
									i++;
								}
							}
						}
						start = i + 1;
						doSplit = false;
						lastSpace = -1;
					}
					else if (doSplit)
					{
						// if we are spliiting a string that is larger
						// than the rect we do it at the last spot we can
						if (lastSpace < 0)
						{
							lastSpace = i;
						}

						lines.Add(new Point(start, lastSpace - start + 1));
						i = start = lastSpace + 1;
						doSplit = false;
						lastSpace = -1;
					}
				}
			}

			// The remainder is measured and split once at the last fitting separator. For example,
			// "aa bb cc" that fits only six characters gives (0,6) and (6,2).
			if (start < stringStringLength)
			{
				if (wrapLines && !doSplit)
				{
					String tested = stringString.Substring(start, stringStringLength - start);
					SizeF szStr = GetStringSizeMod(tested, font);
					doSplit = szStr.Width > rect.Width;
				}

				if (doSplit && lastSpace > -1)
				{
					lines.Add(new Point(start, lastSpace - start + 1));
					start = lastSpace + 1;
				}

				lines.Add(new Point(start, stringStringLength - start));
			}

			return (Point[])lines.ToArray(typeof(Point));

		}


		SizeF GetStringSizeMod(string stringString)
		{
			return GetStringSizeMod(stringString, _font);
		}

		/// <summary>
		/// Measures in points on the shared bitmap; a null font gives an empty size.
		/// </summary>
		static SizeF GetStringSizeMod(string stringString, Font font)
		{
			SizeF sf = SizeF.Empty;
			if (font != null)
			{
				lock (_measureBmp)
				{
					using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(_measureBmp))
					{
						g.PageUnit = System.Drawing.GraphicsUnit.Point;
						sf = g.MeasureString(stringString, font);
					}
				}
			}

			return sf;
		}

		/// <summary>
		/// A negative width means one line with no wrapping. Otherwise the height is the number of
		/// wrapped lines times font size × line spacing / em height, plus 0.5. For example, size 10
		/// with spacing 2300 and em 2000 gives 11.5 per line, and the width returned is the width
		/// asked for.
		/// </summary>
		public SizeF MeasureWrappedText(String stringString, Font font, SizeType width, StringFormat stringFormat)
		{
			if (width < 0)
			{
				return GetStringSizeMod(stringString, font);
			}

			FontFamily ff = font.FontFamily;
			int lineSpacing = ff.GetLineSpacing(font.Style);
			int emH = ff.GetEmHeight(font.Style);
			SizeType emHeight = font.Size * lineSpacing / emH;

			emHeight = font.Size * font.FontFamily.GetLineSpacing(font.Style) / font.FontFamily.GetEmHeight(font.Style);

			// The height of int.MaxValue leaves only the width to limit lines.
			RectangleF rectF = new RectangleF(0.0f, 0.0f, width, int.MaxValue);
			Point[] lines = BookRenderer.MeasStrLines(stringString, font, rectF, stringFormat);

			SizeType height = lines.Length * emHeight + 0.5f;

			return new SizeF(width, height);

		}

		public SizeF MeasureWrappedText(String stringString, Font font, SizeType width)
		{
			return MeasureWrappedText(stringString, font, width, StringFormat.GenericDefault);
		}

		public SizeF MeasureSingleLineText(String stringString, Font font)
		{
			return MeasureWrappedText(stringString, font, -1.0f, StringFormat.GenericDefault);
		}

		public Field AddText(string stringString, RectangleF rect)
		{

			return AddText(stringString, _font, _brush, rect);
		}

		public Field AddText(string stringString, Font font, Brush brush, RectangleF rect)
		{
			return AddFormattedText(stringString, font, brush, rect, new StringFormat());
		}

		/// <summary>
		/// Empty text records nothing and returns null. The font and brush go through SetFont and
		/// SetBrush first, so a null argument falls back to the previous one. The resulting current
		/// brush must be a SolidBrush for the colour cast below.
		/// </summary>
		public Field AddFormattedText(string stringString, Font font, Brush brush, RectangleF rect, StringFormat stringFormat)
		{
			if (stringString == null || stringString.Length == 0)
			{
				return null;
			}
			SetFont(font);
			SetBrush(brush);

			// NoWrap is stored as AutoSize, which MakeRowMod copies to WrapText; vertical text is
			// marked Rotate180.
			bool noWrap = ((int)stringFormat.FormatFlags & (int)StringFormatFlags.NoWrap) != 0;
			bool verticalText = ((int)stringFormat.FormatFlags & (int)StringFormatFlags.DirectionVertical) != 0;

			Field bkshp = _shapes.AddField( stringString, rect);
			bkshp.AutoSize = noWrap;

			bkshp.Kind = TextOrientation.Horizontal;
			if (verticalText)
			{
				bkshp.Kind = TextOrientation.Rotate180;
			}


			bkshp.ForeColor = ((SolidBrush)_brush).Color;
			bkshp.Font = _font;
			// overlap is managed a the grid level.
			return bkshp;
		}

		public void DrawImage(Image image, RectangleF rect)
		{
			DrawImage( image, rect, RectangleF.Empty  );
		}

		/// <summary>
		/// Only the image and its destination rectangle are recorded; images take no part in grid
		/// building or cell filling.
		/// </summary>
		public void DrawImage(Image image, RectangleF destRect, RectangleF sourceRect)
		{
			if (image == null || RectangleF.Empty == destRect )
			{
				return;
			}
			_shapes.AddField( image, destRect);
		}

		// draws the metafile in the print area, shrunk to fit
		public void DrawMetafileFitted(Metafile image)
		{

			// The metafile is placed at the print area's top-left and shrunk to fit with its
			// aspect ratio kept, never enlarged. For example, 800×400 in a 455-wide area becomes
			// 455×227.5.
			float x = PrintArea.Left;
			float y = PrintArea.Top;
			SizeF sz = GetImageSize(image);
			float w = sz.Width;
			float h = sz.Height;

			float width = PrintArea.Width;
			float height = PrintArea.Height;

			if ( w > width && h > height)
			{
				if ( w/width > h/height )
				{
					h = width/w*h;
					w = width;
				}
				else
				{
					w = height/h*w;
					h = height;
				}
			}
			else if ( w > width)
			{
				h = width/w*h;
				w = width;
			}
			else if ( h > height)
			{
				w = height/h*w;
				h = height;
			}

			DrawMetafile( image, new RectangleF(x, y, w, h));
		}

		/// <summary>
		/// The zoom factors are stored before playback, so ScaleX and ScaleY report them while the
		/// FieldPainter built on this book plays the records.
		/// </summary>
		public void DrawMetafile(Metafile image, RectangleF destRect)
		{
			if (image == null || RectangleF.Empty == destRect )
			{
				return;
			}

			SizeF metaFileSz = GetImageSize( image);
			_zoomX = destRect.Width / metaFileSz.Width;
			_zoomY = destRect.Height / metaFileSz.Height;

			FieldPainter painter = new FieldPainter(this);
			painter.PlayMetafile(image);

		}

		/// <summary>
		/// Paper size and margins are multiplied by PrintScale and the margins truncated to
		/// integers; for example, a margin of 100 becomes 70.
		/// </summary>
		public void ApplyPageSettings( PageSettings pageSettings)
		{
			SizeF paperSize = new SizeF(	pageSettings.PaperSize.Width * PrintScale, 
				pageSettings.PaperSize.Height * PrintScale);

			int margin_Left = (int)(pageSettings.Margins.Left* PrintScale);
			int margin_Top = (int)(pageSettings.Margins.Top* PrintScale);
			int margin_Right = (int)(pageSettings.Margins.Right*PrintScale);
			int margin_Bottom = (int)(pageSettings.Margins.Bottom*PrintScale);

			_pageSettings = pageSettings;

			if (paperSize != _sheetSize ||
				margin_Left != marginLeft ||
				margin_Top != marginTop ||
				margin_Right != marginRight ||
				margin_Bottom != marginBottom)
			{
				_sheetSize = paperSize;
				marginLeft = margin_Left;
				marginTop = margin_Top;
				marginRight = margin_Right;
				marginBottom = margin_Bottom;
			}
		}

		#region private utils

        // Column index to its letter name, for up to two letters.
        internal static string ColumnIndexToName(int value)
		{
			// A = 65 (65 - 64 = 1)
			// B = 66 (66 - 64 = 2)
			int num = value;
			// Zero-based index to letters: 0 is "A", 25 "Z", 26 "AA", 52 "BA" and 701 "ZZ".
			string strColumn = "";
			char i = (char)((num % 26) + 65);

			int j = num / 26;
			if ( j == 0)
			{
				strColumn = "" + i;
			}
			else
			{
				strColumn = "" + (char)(j + 64) + "" + i;
			}


			return strColumn;
		}

		/// <summary>
		/// Reverses ColumnIndexToName for upper-case one- and two-letter names: "B" gives 1 and
		/// "AA" gives 26 + 1 − 1 = 26.
		/// </summary>
		internal static int ColumnNameToIndex(string column)
		{
			int lenght = column.Length;
			int colNumber = 0;
			int j = 0;
			for (int i = lenght-1; i > -1; i--)
			{
				int ascii = System.Convert.ToInt32(column[i]);
				if (j == 0)
				{
					colNumber += ascii - 64;
				}
				else
				{
					colNumber += (ascii - 64) * j * 26;
				}
				j++;
			}
			return colNumber - 1;
		}

		internal void SetFont(Font font)
		{
			// A null font is ignored, so the last real font stays in use; SetPen and SetBrush
			// follow the same rule.
			if ((object)font != null)
			{
				_font = font;
			}
		}

		// Call back to set book's pen
		internal void SetPen(Pen pen)
		{
			if ((object)pen != null)
			{
				_pen = pen;
			}
		}

        // Call back to set book's brush
        internal void SetBrush(Brush brush)
        {
            if ((object)brush != null)
            {
                _brush = brush;
            }
        }
		#endregion private utils
	}
	#endregion
}
