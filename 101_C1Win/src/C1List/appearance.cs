namespace C1.Win.C1List
{
	using System;
	using System.IO;
	using C1.Win.C1List.ListBase;

	internal class NumberFormats
	{
		/// <summary>
		/// Members without an explicit value number on from 0, so Standard is 0 and
		/// TwoDecimalPercent is 17; FormatTextEvent is set explicitly to 19.
		/// </summary>
		public enum NumberFormat
		{
			Standard, // standard
			GeneralNumber, // general number
			Currency, // currency
			Fixed, // fixed
			Percent, // percent
			Scientific, // scientific
			YesNo, // yes/no
			TrueFalse, // true/false
			OnOff, // on/off
			GeneralDate, // general date
			LongDate, // long date
			MediumDate, // medium date
			ShortDate, // short date
			LongTime, // long time
			MediumTime, // medium time
			ShortTime, // short time
			ZeroPercent, // 0%
			TwoDecimalPercent, // 0.00%
			FormatTextEvent = 19, // FormatText Event
		}
		
		// Values match enumerations exposed to user
		internal static string[] Names = new string[] { "Standard", "General Number", "Currency", "Fixed", 
														"Percent", "Scientific", "Yes/No", 
														"True/False", "On/Off", "General Date", 
														"Long Date", "Medium Date", "Short Date", 
														"Long Time", "Medium Time", "Short Time", 
														"0%", "0.00%", "FormatText Event"
													};
	}

	/// <summary>
	/// Internal class to hold a split, row and column position.
	/// </summary>
	internal class CellPosition
	{
		/// <summary>
		/// -1 in split, row and column together means no position is held; Reset returns to this
		/// state.
		/// </summary>
		private int split = -1;
		private int row = -1;
		private int col = -1;

		internal CellPosition()
		{
		}

		/// <summary>
		/// Arguments are taken in split, row, column order.
		/// </summary>
		internal void Set(int a, int b, int c)
		{
			split = a;
			row = b;
			col = c;
		}

		internal void Reset()
		{
			split = -1;
			row = -1;
			col = -1;
		}

		internal int Split
		{
			get
			{
				return split;
			}
			set
			{
				split = value;
			}
		}

		internal int Row
		{
			get
			{
				return row;
			}
			set
			{
				row = value;
			}
		}

		internal int Col
		{
			get
			{
				return col;
			}
			set
			{
				col = value;
			}
		}
	}
	
	/// <summary>
	/// Event arguments are passed as e argument for BeforeColUpdate event.
	/// </summary>
	public class BeforeColUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Built only inside the library; Cancel stays false unless the handler sets it.
        /// </summary>
        private int colIndex = 0;
        private string oldValue = null;
        private bool cancel = false;
        private C1DisplayColumn column = null;

        internal BeforeColUpdateEventArgs(int colindex, string old, C1DisplayColumn dc)
        {
            colIndex = colindex;
            oldValue = old;
            column = dc;
        }

        /// <summary>
        /// The index of the column getting updated.
        /// </summary>
        public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }

        /// <summary>
        /// Get / Set the original value of the cell.
        /// </summary>
        public string OldValue
        {
            get
            {
                return oldValue;
            }
            // A handler may replace the original cell text, so the raised value can differ from
            // what was passed to the constructor.
            set
            {
                oldValue = value;
            }
        }

        /// <summary>
        /// If true the edit will be cancelled.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }
            // The raiser reads this after the handlers return; true stops the column update.
            set
            {
                cancel = value;
            }
        }

        /// <summary>
        /// Indicates the column which getting updated
        /// </summary>
        public C1DisplayColumn Column
        {
            get
            {
                return column;
            }
        }
    }

	/// <summary>
	/// Event arguments are passed as e argument for BeforeColResize
	/// </summary>
	public class ColResizeEventArgs : EventArgs
    {
        private int colIndex = 0;
        private bool cancel = false;

        /// <summary>
        /// Cancel starts false, so the resize goes ahead unless a handler sets it to true.
        /// </summary>
        internal ColResizeEventArgs(int colindex)
        {
            colIndex = colindex;
        }

        /// <summary>
        /// The column being resized.
        /// </summary>
        public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }

        /// <summary>
        /// If true, the resize will be cancelled.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return cancel;
            }
            // Read after the handlers return; true keeps the column at its old width.
            set
            {
                cancel = value;
            }
        }

    }

	/// <summary>
	/// Event argument for AfterColResize and AfterColMove
	/// </summary>
	public class ColEventArgs : EventArgs
    {
        private int colIndex = 0;

        /// <summary>
        /// Raised after the resize or move, so it carries no Cancel flag.
        /// </summary>
        internal ColEventArgs(int colindex)
        {
            colIndex = colindex;
        }

        /// <summary>
        /// The index of the column that was moved or resized.
        /// </summary>
        public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }
    }
	
	/// <summary>
	/// Event arguments for OwnerDrawCell
	/// </summary>
	public class OwnerDrawCellEventArgs : EventArgs
	{
		private System.Drawing.Rectangle rect;
		private int rowIndex = 0;
		private int splitIndex = 0;
		private int colIndex = 0;
		private System.Drawing.Graphics graphics = null;
		private bool handled = false;
		private Style sellaRex = null;
		private string text = "";
		/// <summary>
		/// Defaults to None until a handler sets flags.
		/// </summary>
		private C1.Win.C1List.Styles.DrawCellFlags flags = Styles.DrawCellFlags.None;

        /// <summary>
        /// This overload leaves Style null; handlers must check it before use.
        /// </summary>
        internal OwnerDrawCellEventArgs(System.Drawing.Graphics g, System.Drawing.Rectangle r, int split, int row, int col, string tx)
        {
            graphics = g;
            rect = r;
            splitIndex = split;
            rowIndex = row;
            colIndex = col;
            text = tx;
        }

        /// <summary>
        /// Same as the overload above, but also carries a style that a handler may swap out.
        /// </summary>
        internal OwnerDrawCellEventArgs(System.Drawing.Graphics g, System.Drawing.Rectangle r, int split, int row, int col, string tx, Style style)
        {
            graphics = g;
            rect = r;
            splitIndex = split;
            rowIndex = row;
            colIndex = col;
            text = tx;
			sellaRex = style;
        }

		/// <summary>
		/// The bounding rectangle for the current cell.
		/// </summary>
		public System.Drawing.Rectangle CellRect
        {
            get
            {
                return rect;
            }
        }

		/// <summary>
		/// The row of the current cell
		/// </summary>
		public int Row
        {
            get
            {
                return rowIndex;
            }
        }

		/// <summary>
		/// The split of the current cell.
		/// </summary>
		public int Split
        {
            get
            {
                return splitIndex;
            }
        }

		/// <summary>
		/// The column of the current cell.
		/// </summary>
		public int Col
        {
            get
            {
                return colIndex;
            }
        }

		/// <summary>
		/// Graphics object to use for painting.
		/// </summary>
		public System.Drawing.Graphics Graphics
        {
            get
            {
                return graphics;
            }
        }

		/// <summary>
		/// Text of currently drawn cell. Only the text of the current cell is available for manipulation.
		/// </summary>
		public string Text
        {
            // Read-only, so a handler cannot change the text here and must paint any different
            // text itself.
            get
            {
                return text;
            }
        }

		/// <summary>
		/// The style to use for drawing
		/// </summary>
		public Style Style
        {
            get
            {
                return sellaRex;
            }
            set
            {
				sellaRex = value;
            }
        }

		/// <summary>
		/// Sets whether the paint routines will also draw the text and background 
		/// of this particular item (Row and column).
		/// </summary>
		public bool Handled
        {
            get
            {
                return handled;
            }
            // Defaults to false, which leaves the normal drawing in place.
            set
            {
                handled = value;
            }
        }

		/// <summary>
		/// Gets or sets whether custom drawing of cell colors.
		/// </summary>
		public Styles.DrawCellFlags DrawCellFlags {
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}
	}

	/// <summary>
	/// Event arguments for RowColChange
	/// </summary>
	public class RowColChangeEventArgs : EventArgs
	{
		private int lastRow = 0;
		private int lastCol = 0;

        
        /// <summary>
        /// Carries the position before the change; the new position must be read from the control.
        /// </summary>
        internal RowColChangeEventArgs(int row, int col)
        {
            lastRow = row;
            lastCol = col;
        }

		/// <summary>
		/// The previous value of the Row property.
		/// </summary>
		public int LastRow
		{
			get
			{
				return lastRow;
			}
		}

		/// <summary>
		/// The previous value of the Col property.
		/// </summary>
		public int LastCol
		{
			get
			{
				return lastCol;
			}
		}
	}

	/// <summary>
	/// Event arguments for UnboundColumnFetch
	/// </summary>
	public class UnboundColumnFetchEventArgs : EventArgs
	{
		private int rowIndex = 0;
		private int colIndex = 0;
		/// <summary>
		/// Starts null; a handler that does not set Value leaves the cell with no content.
		/// </summary>
		private string cellValue = null;

        internal UnboundColumnFetchEventArgs(int row, int col)
        {
            rowIndex = row;
            colIndex = col;
        }

		/// <summary>
		/// Row number of the cell.
		/// </summary>
		public int Row
        {
            get
            {
                return rowIndex;
            }
        }

		/// <summary>
		/// Column of the cell.
		/// </summary>
		public int Col	
        {
            get
            {
                return colIndex;
            }
        }

		/// <summary>
		/// Us this to set the content of the cell.
		/// </summary>
		public string Value
        {
            get
            {
                return cellValue;
            }
            set
            {
                cellValue = value;
            }
        }
	}

	/// <summary>
	/// Event arguments for BeforeColEdit event.
	/// </summary>
	public class BeforeColEditEventArgs : EventArgs
	{
        private int colIndex = 0;
        /// <summary>
        /// Defaults to character 0; the constructor value is the key that started the edit.
        /// </summary>
        private char keyChar = (char)0;
		private bool cancel;

        internal BeforeColEditEventArgs(int col, char key)
        {
            colIndex = col;
            keyChar = key;
        }

		/// <summary>
		/// If true the edit is cancelled. 
		/// </summary>
		public bool Cancel
        {
            get
            {
                return cancel;
            }
            // Read after the handlers return; true means the editor is not opened.
            set
            {
                cancel = value;
            }
        }

		/// <summary>
		/// The character typed by user that caused the edit to begin.
		/// </summary>
		public char KeyChar
        {
            get
            {
                return keyChar;
            }
        }

		/// <summary>
		/// The column to that is about to be edited.
		/// </summary>
		public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }
	}

	/// <summary>
	/// Event arguemnts for SplitChanged event.
	/// </summary>
	public class SplitEventArgs : EventArgs
	{
		private int splitIndex = 0;

        internal SplitEventArgs(int split)
        {
            splitIndex = split;
        }

		/// <summary>
		/// The index of the split that scrolled.
		/// </summary>
		public int SplitIndex
        {
            get
            {
                return splitIndex;
            }
        }
	}

	/// <summary>
	/// Event arguments for FormatText.
	/// </summary>
	public class FormatTextEventArgs : EventArgs
	{
		private int colIndex = 0;
		private int rowIndex = 0;
		private string formattedValue = null;

        internal FormatTextEventArgs(int col, int row, string val)
        {
            colIndex = col;
            rowIndex = row;
            // The value passed in is what a handler sees first; overwriting it changes only what
            // is displayed, not the data.
            formattedValue = val;
        }

		/// <summary>
		/// The column with raw data.
		/// </summary>
		public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }

		/// <summary>
		/// The row with raw data.
		/// </summary>
		public int Row
        {
            get
            {
                return rowIndex;
            }
        }

		/// <summary>
		/// Set this to the formatted raw data for display.
		/// </summary>
		public string Value
        {
            get
            {
                return formattedValue;
            }
            set
            {
                formattedValue = value;
            }
        }
	}

	/// <summary>
	/// Event arguments for FetchSellaRex.
	/// </summary>
	public class FetchSellaRexEventArgs : EventArgs
    {
        private SellaRexFlag condition = SellaRexFlag.None;
        private int splitIndex = 0;
        private int rowIndex = 0;
        private int colIndex = 0;
        private Style sellaRex = null;

        /// <summary>
        /// The style is passed in by the caller, and SellaRex has no setter, so a handler changes
        /// the properties of that object rather than replacing it.
        /// </summary>
        internal FetchSellaRexEventArgs(SellaRexFlag cond, int split, int row, int col, Style style)
        {
            condition = cond;
            splitIndex = split;
            rowIndex = row;
            colIndex = col;
            sellaRex = style;
        }

		/// <summary>
		/// The style flag to fetch.
		/// </summary>
		public SellaRexFlag Condition
        {
            get
            {
                return condition;
            }
        }

		/// <summary>
		/// The split.
		/// </summary>
		public int Split
        {
            get
            {
                return splitIndex;
            }
        }

		/// <summary>
		/// The row.
		/// </summary>
		public int Row
        {
            get
            {
                return rowIndex;
            }
        }

		/// <summary>
		/// The column.
		/// </summary>
		public int Col
        {
            get
            {
                return colIndex;
            }
        }

		/// <summary>
		/// Set this style in the event handler if you don't want the default style.
		/// </summary>
		public Style SellaRex
        {
            // Get-only: changes made through this reference affect the object the caller passed
            // in.
            get
            {
                return sellaRex;
            }
        }
	}

	/// <summary>
	/// Event arguments for FetchRowStyle.
	/// </summary>
	public class FetchRowStyleEventArgs : EventArgs
	{
		private int splitIndex = 0;
		private int rowIndex = 0;
		private Style sellaRex = null;

		/// <summary>
		/// As with FetchSellaRex, the style is supplied by the caller and can only be changed in
		/// place.
		/// </summary>
		internal FetchRowStyleEventArgs(int split, int row, Style style)
		{
			splitIndex = split;
			rowIndex = row;
			sellaRex = style;
		}

		/// <summary>
		/// The split.
		/// </summary>
		public int Split
		{
			get
			{
				return splitIndex;
			}
		}

		/// <summary>
		/// The row.
		/// </summary>
		public int Row
		{
			get
			{
				return rowIndex;
			}
		}

		/// <summary>
		/// Set this style in the event handler if you don't want the default style.
		/// </summary>
		public Style SellaRex
		{
			get
			{
				return sellaRex;
			}
		}
	}

	/// <summary>
	/// The event argument for BeforeChangeColumnPositions.
	/// </summary>
	public class ColMoveEventArgs : EventArgs
	{
		private int position = 0;
		private int colIndex = 0;
		private bool cancel = false;

        /// <summary>
        /// Arguments are column then position, while the fields are declared the other way round.
        /// </summary>
        internal ColMoveEventArgs(int col, int pos)
        {
            colIndex = col;
            position = pos;
        }

		/// <summary>
		/// The index of drop position.
		/// </summary>
		public int Position
        {
            get
            {
                return position;
            }
        }

		/// <summary>
		/// The column being dragged.
		/// </summary>
		public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }

		/// <summary>
		/// If true the move will be cancelled.
		/// </summary>
		public bool Cancel
        {
            get
            {
                return cancel;
            }
            // Read after the handlers return; true leaves the columns where they were.
            set
            {
                cancel = value;
            }
        }
	}

	/// <summary>
	/// Event arguments for FetchCellTips.
	/// </summary>
	public class FetchCellTipsEventArgs : EventArgs
	{
		private int splitIndex = 0;
		private int colIndex = 0;
		private int rowIndex = 0;
		private bool fullyDisplayed = false;
		private Style tipStyle = null;
		private string cellTip = null;

        /// <summary>
        /// The tip passed in is the starting value of CellTip; a handler may overwrite it.
        /// </summary>
        internal FetchCellTipsEventArgs(int split, int col, int row, string tip, bool full, Style style)
        {
            splitIndex = split;
            colIndex = col;
            rowIndex = row;
            cellTip = tip;
            fullyDisplayed = full;
            tipStyle = style;
        }

		/// <summary>
		/// The split of the cell displayed.
		/// </summary>
		public int SplitIndex
        {
            get
            {
                return splitIndex;
            }
        }

		/// <summary>
		/// The column of the cell displayed.
		/// </summary>
		public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }

		/// <summary>
		/// The row of the cell displayed.
		/// </summary>
		public int Row
        {
            get
            {
                return rowIndex;
            }
        }

		/// <summary>
		/// Indicates if the the underlying cell data has been displayed in its entirety.
		/// </summary>
		public bool FullyDisplayed
		{
			get
			{
				return fullyDisplayed;
			}
		}

		/// <summary>
		/// The Style (Font, Foreground, and Background) to use for the tip.
		/// </summary>
		public Style TipStyle
		{
			get
			{
				return tipStyle;
			}
		}

		/// <summary>
		/// The fetched cell tip.
		/// </summary>
		public string CellTip
		{
			get
			{
				return cellTip;
			}
			// The text left here after the handlers return is the one shown.
			set
			{
				cellTip = value;
			}
		}
	}

	/// <summary>
	/// Event arguments for the FetchScrollTips event.
	/// </summary>
	public class FetchScrollTipsEventArgs : EventArgs
	{
		private int splitIndex;
		private int colIndex;
		private int rowIndex;
		private ScrollBarEnum scrollBar;
		private Style tipStyle;
		/// <summary>
		/// Starts as an empty string rather than null, so the raiser can read it without a null
		/// check.
		/// </summary>
		private string scrollTip = String.Empty;

        internal FetchScrollTipsEventArgs(int split, int col, int row, ScrollBarEnum sb, Style style)
        {
            splitIndex = split;
            colIndex = col;
            rowIndex = row;
            scrollBar = sb;
            tipStyle = style;
        }

		/// <summary>
		/// The split of the cell displayed.
		/// </summary>
		public int SplitIndex
        {
            get
            {
                return splitIndex;
            }
        }

		/// <summary>
		/// The column of the cell displayed.
		/// </summary>
		public int ColIndex
        {
            get
            {
                return colIndex;
            }
        }

		/// <summary>
		/// The row of the cell displayed.
		/// </summary>
		public int Row
        {
            get
            {
                return rowIndex;
            }
        }

		/// <summary>
		/// Which scrollbar the mouse is on.
		/// </summary>
		public ScrollBarEnum ScrollBar
        {
            get
            {
                return scrollBar;
            }
        }

		/// <summary>
		/// The Style (Font, Foreground, and Background) to use for the tip.
		/// </summary>
		public Style TipStyle
        {
            get
            {
                return tipStyle;
            }
        }

		/// <summary>
		/// The fetched scroll tip.
		/// </summary>
		public string ScrollTip
		{
			get
			{
				return scrollTip;
			}
			set
			{
				scrollTip = value;
			}
		}
	}

	/// <summary>
	/// Event arguments for OnFilter event.
	/// </summary>
	public class FilterEventArgs : EventArgs
    {
        private string condition;

        /// <summary>
        /// The string filter condition.
        /// </summary>
        public String Condition
        {
            get {
                return condition;
            }
        }

        internal FilterEventArgs(string cond)
        {
            condition = cond;
        }
    }

	/// <summary>
	/// Event arguments for OnError event.
	/// </summary>
	public class ErrorEventArgs : EventArgs
    {
        private Exception exception;
        private bool handled;

        /// <summary>
        /// Both fields are set explicitly: no exception and not handled.
        /// </summary>
        internal ErrorEventArgs()
        {
            exception = null;
            handled = false;
        }
        
        /// <summary>
        /// Indicates the exception that caused the event to be raised.
        /// </summary>
        [C1.Util.Localization.bf("The exception which caused the Event to be raised.")]
        public Exception Exception
        {
            get
            {
                return exception;
            }
        }

        /// <summary>
        /// Set to true to mark the exception as handled.  If Handled is false (default), the exception will be raised again after the C1List.OnError delegate returns.
        /// </summary>
        [C1.Util.Localization.bf("True if the exception has been handled.")]
        public bool Handled
        {
            get
            {
                return handled;
            }
            // Stays false unless a handler sets it.
            set
            {
                handled = value;
            }
        }

		/// <include file='documentation.xml' path='/1K7/ErrorEventArgs/Overload1/*'/>
        internal ErrorEventArgs(Exception exception)
        {
            this.exception = exception;
        }
    }
}
