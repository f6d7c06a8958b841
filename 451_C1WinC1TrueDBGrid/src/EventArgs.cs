using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using C1.Win.C1TrueDBGrid.Util;
using C1.Win.C1TrueDBGrid.Localization;
using C1.Win.C1TrueDBGrid.Styles;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.BeforeColEdit"/>
	/// event of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class BeforeColEditEventArgs : System.EventArgs
	{
		private int _colIndex;
		private char _keyChar;
		private bool _cancel;
        private C1DisplayColumn _dc;

		/// <summary>
		/// Constructors in this file are internal except CustomizeFilterEditorEventArgs. Instances
		/// are created only inside this assembly.
		/// </summary>
		internal BeforeColEditEventArgs(int col, char key, C1DisplayColumn dc)
		{
			_colIndex = col;
			_keyChar = key;
            // KeyChar records the key exactly as passed.
            _dc = dc;
		}

        /// <summary>
        /// Gets or sets whether or not editing should be canceled.
        /// </summary>
		public bool Cancel
		{
			// _cancel has no constructor parameter, so it is false until a handler sets it.
			// Several handlers on the same event share this instance, and a later handler can
			// clear a cancel set by an earlier one.
			get { return _cancel; }
			set { _cancel = value;}
		}

        /// <summary>
        /// Gets the keypress that initiated the editing.
        /// </summary>
		public char KeyChar
		{
			get { return _keyChar; }
		}

        /// <summary>
        /// Gets the index of the column that is about to go into edit mode.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> that is about to go into edit mode.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }

	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.BeforeColUpdate"/> event
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class BeforeColUpdateEventArgs : System.EventArgs
	{
		private int _colIndex;
        private object _oldValue;
		private bool _cancel;
        private C1DisplayColumn _dc;

		/// <summary>
		/// The old value is stored by reference if it is an object.
		/// </summary>
		internal BeforeColUpdateEventArgs(int colindex, object old, C1DisplayColumn dc)
		{
			_colIndex = colindex;
			_oldValue = old;
            _dc = dc;
		}

        /// <summary>
        /// Gets or sets whether the value update should be canceled.
        /// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			// Cancel starts false on every new instance. The raiser reads it back after the
			// handlers run.
			set { _cancel = value;}
		}

        /// <summary>
        /// Gets or sets the previous value in the cell.
        /// </summary>
		public object OldValue
		{
			// Settable, so a handler can change what is reported as the previous cell value.
			// Anything that later reads OldValue gets the handler's value, not the one passed to
			// the constructor.
			get { return _oldValue; }
			set { _oldValue = value;}
		}

        /// <summary>
        /// Gets the index of the column that is about to be updated.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> that is about to be updated.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.RowColChange"/> event
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class RowColChangeEventArgs : System.EventArgs
	{
		private int _lastRow;
		private int _lastCol;

		/// <summary>
		/// Both values describe the position before the change. They are fixed at construction and
		/// have no setters.
		/// </summary>
		internal RowColChangeEventArgs(int row, int col)
		{
			_lastRow = row;
			_lastCol = col;
		}

        /// <summary>
        /// Gets the previous row the cursor was in.
        /// </summary>
		public int LastRow
		{
			get { return _lastRow; }
		}

        /// <summary>
        /// Gets the previous column the cursor was in.
        /// </summary>
		public int LastCol
		{
			get { return _lastCol; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.ColResize"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class ColResizeEventArgs : System.EventArgs
	{
		private int _colIndex;
		private bool _cancel;
        private C1DisplayColumn _dc;

		/// <summary>
		/// No Cancel parameter, so every new instance starts with resizing allowed.
		/// </summary>
		internal ColResizeEventArgs(int colindex, C1DisplayColumn dc)
		{
			_colIndex = colindex;
            _dc = dc;
		}

        /// <summary>
        /// Gets the index of the column about to be resized.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets or sets whether resizing should be canceled.
        /// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			// Starts false, so resizing goes ahead unless a handler sets this to true.
			set { _cancel = value;}
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> being resized.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.HeadClick"/> and <see cref="C1TrueDBGrid.FooterClick"/>
	/// events of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class ColEventArgs : System.EventArgs
	{
		private int _colIndex;
        private C1DisplayColumn _dc;

		/// <summary>
		/// Also serves as the base for ComboEventArgs, so fields added here appear on that class
		/// too.
		/// </summary>
		internal ColEventArgs(int colindex, C1DisplayColumn dc)
		{
			_colIndex = colindex;
            _dc = dc;
		}

        /// <summary>
        /// Gets the index of the cell that was clicked.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> that was clicked.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.ComboRefresh"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class ComboEventArgs : ColEventArgs
	{
		private int _selectedIndex;

		/// <summary>
		/// The column index and display column are stored by ColEventArgs. This class adds only the
		/// selected index.
		/// </summary>
		internal ComboEventArgs(int colindex, int selectedIndex, C1DisplayColumn dc) : base(colindex, dc)
		{
			_selectedIndex = selectedIndex;
		}

        /// <summary>
        /// Gets the index of the currently selected item.
        /// </summary>
		public int SelectedIndex
		{
			get { return _selectedIndex; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.GroupColAdded"/>, <see cref="C1TrueDBGrid.GroupColRemoved"/>,
	/// and <see cref="C1TrueDBGrid.GroupColMoved"/> events of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class GroupColEventArgs : System.EventArgs
	{
		private int _colIndex;
		private C1DataColumn _datacolumn;

		/// <summary>
		/// Stores a C1DataColumn, not a C1DisplayColumn, unlike most other column events in this
		/// file.
		/// </summary>
		internal GroupColEventArgs(int colindex, C1DataColumn dc)
		{
			_colIndex = colindex;
			_datacolumn = dc;
		}

        /// <summary>
        /// Gets the index of the column involved in the event.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets the <see cref="C1DataColumn"/> involved in the event.
        /// </summary>
		public C1DataColumn DataColumn
		{
			get { return _datacolumn; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.OwnerDrawCell"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class OwnerDrawCellEventArgs : System.EventArgs
	{
		private Rectangle _cellRect;
		private int _row;
        private int _split;
        private int _col;
		private Graphics _graphics;
		private string _text;
		private Style _style;
		private bool _handled;
        private C1DisplayColumn _dc;
        private DrawCellFlags _flags;

        /// <summary>
        /// _flags and _handled are not parameters. Every new instance starts with their default
        /// values.
        /// </summary>
        internal OwnerDrawCellEventArgs(Graphics g, Rectangle r, int split, int row, int col, string text, Style style, C1DisplayColumn dc)
		{
			_graphics = g;
			_cellRect = r;
            _split = split;
			_row = row;
			_col = col;
			_text = text;
			_style = style;
            // _dc may be null if the raiser passes null. Nothing here checks it.
            _dc = dc;
		}

        /// <summary>
        /// Gets the cell's <see cref="Rectangle"/>.
        /// </summary>
		public Rectangle CellRect
		{
			get { return _cellRect; }
		}

        /// <summary>
        /// Gets the cell's row.
        /// </summary>
		public int Row
		{
			get { return _row; }
		}

        /// <summary>
        /// Gets the cell's split.
        /// </summary>
        public int Split
        {
            get { return _split; }
        }

        /// <summary>
        /// Gets the cell's column.
        /// </summary>
		public int Col
		{
			get { return _col; }
		}

        /// <summary>
        /// Gets the <see cref="Graphics"/> object used to draw the cell.
        /// </summary>
		public Graphics Graphics
		{
			get { return _graphics; }
		}

        /// <summary>
        /// Gets the text displayed in the cell.
        /// </summary>
		public string Text
		{
			get { return _text; }
		}

        /// <summary>
        /// Gets or sets the <see cref="Style"/> used to draw the cell.
        /// </summary>
		public Style Style
		{
			// Unlike the fetch-style events, this Style is settable, so a handler may replace the
			// reference entirely. The grid sees whichever object is stored when the handler
			// returns.
			get { return _style; }
			set { _style = value;}
		}

        /// <summary>
        /// Gets or sets whether or not the event is handled.
        /// </summary>
		public bool Handled
		{
			// Starts false. Handlers that draw the cell themselves set it to true.
			get { return _handled; }
			set { _handled = value;}
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> the cell belongs to.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }

        /// <summary>
        /// Gets or sets the <see cref="DrawCellFlags"/> enumeration.
        /// </summary>
        public DrawCellFlags DrawCellFlags
        {
            // No constructor sets this, so it starts at the enum's zero value until a handler
            // assigns it.
            get { return _flags; }
            set { _flags = value;}
        }
	}

	/// <summary>
	/// Provides data for the <see cref="P:C1TrueDBGrid.OwnerDrawPage"/> event
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class OwnerDrawPageEventArgs : System.EventArgs
	{
		private C1OwnerDrawPrint _ownerDrawPrint;

		/// <summary>
		/// The print object is passed in by the raiser and exposed read-only, so a handler cannot
		/// replace it.
		/// </summary>
		internal OwnerDrawPageEventArgs(C1OwnerDrawPrint odp)
		{
			_ownerDrawPrint = odp;
		}

        /// <summary>
        /// Gets the <see cref="C1OwnerDrawPrint"/> used to print the page.
        /// </summary>
		public C1OwnerDrawPrint OwnerDrawPrint
		{
			get { return _ownerDrawPrint; }
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.UnboundColumnFetch"/> event of the 
	/// <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class UnboundColumnFetchEventArgs : System.EventArgs
	{
		private int _row;
		private int _col;
		private C1DataColumn _dc;
		/// <summary>
		/// Starts as an empty string so that Value is not null when the three-argument constructor
		/// is used and no handler assigns it. The four-argument constructor overwrites this with
		/// the caller's value, which may be null.
		/// </summary>
		private string _value = "";
        

		internal UnboundColumnFetchEventArgs(int row, int col, C1DataColumn dc)
		{
			_row = row;
			_col = col;
			_dc = dc;
		}

		/// <summary>
		/// Used when a value is already known before the handler runs. The handler sees it in Value
		/// and may replace it.
		/// </summary>
		internal UnboundColumnFetchEventArgs(int row, int col, C1DataColumn dc, string val)
		{
			_row = row;
			_col = col;
			_dc = dc;
			// No check that val is non-null.
			_value = val;
		}

        /// <summary>
        /// Gets the cell's row.
        /// </summary>
		public int Row
		{
			get {return _row;}
		}

        /// <summary>
        /// Gets the cell's column.
        /// </summary>
		public int Col
		{
			get {return _col;}
		}

        /// <summary>
        /// Gets the <see cref="C1DataColumn"/> the value is being fetched for.
        /// </summary>
		public C1DataColumn Column
		{
			get {return _dc;}
		}

		/// <summary>
		/// Sets the value of the <see cref="C1TrueDBGrid"/> cell accessed in 
		/// this event.
		/// </summary>
		public string Value
		{
			// The handler's assignment is the only channel back to the grid. Reading Value after
			// the event gives either the initial value or whatever the handler stored, including
			// null.
			get {return _value;}
			set {_value = value;}
		}
	}

	/// <summary>
	/// Provides special data for <see cref="C1Split.SplitMove"/> and the various
	/// Split events in the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class SplitEventArgs : System.EventArgs
	{
		private int _splitIndex;

		/// <summary>
		/// Only an index is carried. Handlers must look up the split themselves.
		/// </summary>
		internal SplitEventArgs(int split)
		{
			_splitIndex = split;
		}

        /// <summary>
        /// Gets the index of the relevant split.
        /// </summary>
		public int SplitIndex
		{
			get { return _splitIndex; }
		}
	}

	/// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.FormatText"/> event of 
    /// the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class FormatTextEventArgs : System.EventArgs
	{
		private int _colIndex;
		private int _row;
		private string _value;
        private C1DataColumn _dc;

		/// <summary>
		/// Value starts as the text passed in. The handler may replace it, and the raiser reads
		/// back whatever is left, which may be null.
		/// </summary>
		internal FormatTextEventArgs(int col, int row, string val, C1DataColumn dc)
		{
			_colIndex = col;
			_row = row;
			_value = val;
            _dc = dc;
		}

        /// <summary>
        /// Gets the index of the column the cell to be formatted is in.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets the cell's row.
        /// </summary>
		public int Row
		{
			get { return _row; }
		}

        /// <summary>
        /// Gets or sets the formatted value of the cell.
        /// </summary>
		public string Value
		{
			get { return _value; }
			// No validation, so null and empty strings are stored as given.
			set { _value = value; }
		}

        /// <summary>
        /// Gets the <see cref="C1DataColumn"/> the cell to be formatted belongs to.
        /// </summary>
        public C1DataColumn Column
        {
            get { return _dc; }
        }

	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.FetchSellaRex"/> event
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class FetchSellaRexEventArgs : System.EventArgs
	{
		private SellaRexFlag _condition;
		private int _split;
		private int _row;
		private int _col;
		private Style _sellaRex;
        private C1DisplayColumn _dc;



		/// <summary>
		/// Condition, split, row, column and display column are all read-only after this
		/// constructor.
		/// </summary>
		internal FetchSellaRexEventArgs(SellaRexFlag cond, 
            int split,
			int row, 
			int col, 
			Style style,
            C1DisplayColumn dc
			)
		{
			_condition = cond;
			_split = split;
			_row = row;
			_col = col;
			_sellaRex = style;
            _dc = dc;
		}

        /// <summary>
        /// Gets the render state of the cell.
        /// </summary>
		public SellaRexFlag Condition
		{
			get { return _condition; }
		}

        /// <summary>
        /// Gets the split the cell is in.
        /// </summary>
		public int Split
		{
			get { return _split; }
        }

        /// <summary>
        /// Gets the cell's row.
        /// </summary>
		public int Row
		{
			get { return _row; }
		}

        /// <summary>
        /// Gets the cell's column.
        /// </summary>
		public int Col
		{
			get { return _col; }
		}

        /// <summary>
        /// Gets the cell's <see cref="Style"/>.
        /// </summary>
		public Style SellaRex
		{
			// Only a getter is exposed, so a handler cannot swap in a different Style here. Any
			// styling change has to be made on the object this returns, which the raiser passed
			// in.
			get 
			{ 
				return _sellaRex;
			}
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> the cell belongs to.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }
	}

    /// <summary>
    /// Provides data for the <see cref="FetchGroupSellaRexEventHandler"/> delegate.
    /// </summary>
    public class FetchGroupSellaRexEventArgs : FetchSellaRexEventArgs
    {
        private string _groupText;
        private int _start;
        private int _end;

        /// <summary>
        /// The style-related arguments are forwarded unchanged to FetchSellaRexEventArgs. Only the
        /// group text and the start and end row indexes are stored here.
        /// </summary>
        internal FetchGroupSellaRexEventArgs(SellaRexFlag cond, 
            int split, 
            int row, 
            int col,
            Style style,
            C1DisplayColumn dc,
            string groupText,
            int groupingStart, 
            int groupingEnd)
        : base(cond, split, row, col, style, dc)
        {
            // groupText, start and end are read-only afterwards.
            _groupText = groupText;
            _start = groupingStart;
            _end = groupingEnd;
        }

        /// <summary>
        /// Gets the value of the range of rows being grouped.
        /// </summary>
        [C1Description("FetchGroupSellaRexEventArgs.GroupText", "Value that the data is being grouped on.")]
        public string GroupText
        {
            get { return _groupText; }
        }

        /// <summary>
        /// Gets the row index the grouped row starts at.
        /// </summary>
        [C1Description("FetchGroupSellaRexEventArgs.StartRowIndex", "First row index that is being grouped.")]
        public int StartRowIndex
        {
            get { return _start; }
        }

        /// <summary>
        /// Gets the row index the grouped row ends at.
        /// </summary>
        [C1Description("FetchGroupSellaRexEventArgs.EndRowIndex", "Last row index that is being grouped.")]
        public int EndRowIndex
        {
            get { return _end; }
        }
    }

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.FetchRowStyle"/> 
	/// event of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class FetchRowStyleEventArgs : System.EventArgs
	{
		private int _split;
		private int _row;
		private Style _sellaRex;
        

        /// <summary>
        /// Split and Row are fixed here. The style object is the only thing a handler can act on.
        /// </summary>
        internal FetchRowStyleEventArgs(
			int split, 
			int row, 
			Style style 
			)
		{
			_split = split;
			_row = row;
			_sellaRex = style;
		}

        /// <summary>
        /// Gets the split the cell is in.
        /// </summary>
		public int Split
		{
			get { return _split; }
		}

        /// <summary>
        /// Gets the cell's row.
        /// </summary>
		public int Row
		{
			get { return _row; }
		}

        /// <summary>
        /// Gets the cell's <see cref="Style"/>.
        /// </summary>
		public Style SellaRex
		{
			// Only a getter is exposed, so the Style reference is fixed for the lifetime of the
			// event. Changes must go through the returned object.
			get 
			{ 
				return _sellaRex;
			}
		}
	}

    /// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.FetchFilterStyle"/> 
    /// event of the <see cref="C1TrueDBGrid"/> control.
    /// </summary>
    public class FetchFilterStyleEventArgs : System.EventArgs
    {
        internal FetchFilterStyleEventArgs(
            int split,
            C1DisplayColumn dc,
            Style style
            )
        {
            // Assigned once here. The auto-properties have no setters.
            this.Column = dc;
            this.Split = split;
            // The get-only auto-properties can only be assigned in this constructor. Column, Split
            // and SellaRex never change after construction.
            this.SellaRex = style;
        }

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> the filter cell belongs to.
        /// </summary>
        public C1DisplayColumn Column { get; }

        /// <summary>
        /// Gets the split the cell is in.
        /// </summary>
        public int Split { get; }

        /// <summary>
        /// Gets the cell's <see cref="Style"/>.
        /// </summary>
        public Style SellaRex { get; }
    }

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.ColMove"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class ColMoveEventArgs : System.EventArgs
	{
        internal ColMoveEventArgs(int col, int pos, C1DisplayColumn dc)
		{
            // ColIndex, Position and Column are get-only and are fixed here. Only Cancel can
            // change after construction, and it starts false.
            this.ColIndex = col;
            this.Position = pos;
            this.Column = dc;
		}

        /// <summary>
        /// Gets the position where the column will be moved to.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Gets the index of the column involved in the move.
        /// </summary>
        public int ColIndex { get; }

        /// <summary>
        /// Gets or sets whether or not the column move should be aborted.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> involved in the move.
        /// </summary>
        public C1DisplayColumn Column { get; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.GroupColMove"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class GroupColMoveEventArgs : ColMoveEventArgs
	{
		/// <summary>
		/// Inherits the settable Cancel from ColMoveEventArgs, so this move can be vetoed.
		/// GroupColMovedEventArgs does not derive from it and has no Cancel.
		/// </summary>
		internal GroupColMoveEventArgs(
			int col,
			int pos,
			C1DisplayColumn dispcol,
			C1DataColumn datacol
			) : base(col, pos, dispcol)
		{
			// DataColumn is added alongside the display column kept by the base class.
			this.DataColumn = datacol;
		}

        /// <summary>
        /// Gets the <see cref="C1DataColumn"/> involved in the move.
        /// </summary>
        public C1DataColumn DataColumn { get; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.GroupColMoved"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class GroupColMovedEventArgs : System.EventArgs
	{
        /// <summary>
        /// Not derived from ColMoveEventArgs and has no Cancel property, so handlers of this event
        /// cannot veto the move.
        /// </summary>
        internal GroupColMovedEventArgs(int colIndex, int pos, C1DisplayColumn dispcol, C1DataColumn datacol)
		{
            this.ColIndex = colIndex;
            this.Position = pos;
            this.Column = dispcol;
            this.DataColumn = datacol;
		}

        /// <summary>
        /// Gets the position the column was moved to.
        /// </summary>
        public int Position { get; }

        /// <summary>
        /// Gets the index of the column involved in the move.
        /// </summary>
        public int ColIndex { get; }

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> involved in the move.
        /// </summary>
        public C1DisplayColumn Column { get; }

        /// <summary>
        /// Gets the <see cref="C1DataColumn"/> involved in the move.
        /// </summary>
        public C1DataColumn DataColumn { get; }
	}

	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.FetchCellTips"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class FetchCellTipsEventArgs : System.EventArgs
	{
		private int _splitIndex;
		private int _colIndex;
		private int _row;
		private string _cellTip;
		private bool _fullyDisplayed;
		private Style _tipStyle;
        private C1DisplayColumn _dc;

		/// <summary>
		/// The tip text, the FullyDisplayed flag and the style all come from the raiser. Only
		/// CellTip can be changed by a handler.
		/// </summary>
		internal FetchCellTipsEventArgs(int split, int col, int row, string tip, bool full, Style style, C1DisplayColumn dc)
		{
			_splitIndex = split;
			_colIndex = col;
			_row = row;
			_cellTip = tip;
			_fullyDisplayed = full;
			_tipStyle = style;
            _dc = dc;
		}

        /// <summary>
        /// Gets the split the cell is in.
        /// </summary>
		public int SplitIndex
		{
			get { return _splitIndex; }
		}

        /// <summary>
        /// Gets the cell's column.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets the cell's row.
        /// </summary>
		public int Row
		{
			get { return _row; }
		}

		/// <summary>
		/// Gets or sets the text of the CellTip to be displayed.
		/// </summary>
		public string CellTip
		{
			get { return _cellTip; }
			// The raiser reads this back after the event. A handler may leave the initial value,
			// replace it, or set it to an empty string or null.
			set { _cellTip = value; }
		}

        /// <summary>
        /// Gets whether or not the text being displayed in the cell is fully exposed.
        /// </summary>
		public bool FullyDisplayed
		{
			// Read-only, so a handler can decide whether to show a tip based on it but cannot
			// change it.
			get { return _fullyDisplayed; }
		}

        /// <summary>
        /// Gets the <see cref="Style"/> used to draw the CellTip.
        /// </summary>
		public Style TipStyle
		{
			get { return _tipStyle; }
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> the cell belongs to.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }
	}

    /// <summary>
    /// Provides data used in the <see cref="C1TrueDBGrid.RowBookmarkAdded"/> event.
    /// </summary>
    public class BandEventArgs : System.EventArgs
    {
        /// <summary>
        /// Band is fixed at construction. Cancel starts false and is the only member a handler can
        /// change.
        /// </summary>
        internal BandEventArgs(int band)
        {
            // Band cannot change after this point.
            this.Band = band;
        }
        /// <summary>
        /// Gets the band.
        /// </summary>
        public int Band { get; }
        /// <summary>
        /// Gets or sets whether the operation should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }
    /// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.GroupBandChanged"/> event.
    /// </summary>
    public class BandChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Unlike BandEventArgs, this class has no Cancel, so handlers can only observe the band.
        /// </summary>
        internal BandChangedEventArgs(int band)
        {
            Band = band;
        }
        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public int Band { get; }
    }
	/// <summary>
	/// Provides data for the <see cref="C1TrueDBGrid.FetchScrollTips"/> event 
	/// of the <see cref="C1TrueDBGrid"/> control.
	/// </summary>
	public class FetchScrollTipsEventArgs : System.EventArgs
	{
		private int _splitIndex;
		private int _colIndex;
		private int _row;
		private ScrollBarEnum _scrollBar;
		/// <summary>
		/// Starts as string.Empty because no constructor parameter supplies a tip. Unless a handler
		/// assigns ScrollTip, the grid reads back an empty string.
		/// </summary>
		private string _scrollTip = string.Empty;
		private Style _tipStyle;
        private C1DisplayColumn _dc;

		internal FetchScrollTipsEventArgs(
			int split,
			int col,
			int row,
			ScrollBarEnum sb,
			Style style,
            C1DisplayColumn dc
			)
		{
			_splitIndex = split;
			_colIndex = col;
			_row = row;
			_scrollBar = sb;
			_tipStyle = style;
            _dc = dc;
		}

        /// <summary>
        /// Gets the split the cell is in.
        /// </summary>
		public int SplitIndex
		{
			get { return _splitIndex; }
		}

        /// <summary>
        /// Gets the cell's column.
        /// </summary>
		public int ColIndex
		{
			get { return _colIndex; }
		}

        /// <summary>
        /// Gets the cell's row.
        /// </summary>
		public int Row
		{
			get { return _row; }
		}

        /// <summary>
        /// Gets the scrollbar being scrolled.
        /// </summary>
		public ScrollBarEnum ScrollBar
		{
			get { return _scrollBar; }
		}

        /// <summary>
        /// Gets or sets the text of the ToolTip.
        /// </summary>
		public string ScrollTip
		{
			// Stays string.Empty until a handler assigns a value.
			get { return _scrollTip; }
			set { _scrollTip = value; }
		}

        /// <summary>
        /// Gets the <see cref="Style"/> used to draw the ToolTip.
        /// </summary>
		public Style TipStyle
		{
			get { return _tipStyle; }
		}

        /// <summary>
        /// Gets the <see cref="C1DisplayColumn"/> the focused cell belongs to.
        /// </summary>
        public C1DisplayColumn Column
        {
            get { return _dc; }
        }
	}

    /// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.Filter"/> event of the <see cref="C1TrueDBGrid"/> control.
    /// </summary>
    public class FilterEventArgs : System.EventArgs
    {
        /// <summary>
        /// This initializer is always overwritten by the constructor. Condition therefore holds
        /// exactly the argument passed, null included.
        /// </summary>
        private string _condition = string.Empty;

        internal FilterEventArgs(string cond)
        {
            // A null cond is stored as null.
            _condition = cond;
        }

        /// <summary>
        /// Gets the filter condition.
        /// </summary>
        public string Condition
        {
            get { return _condition; }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.Error"/> event of the <see cref="C1TrueDBGrid"/> control.
    /// </summary>
    public class ErrorEventArgs : System.EventArgs
    {
        private System.Exception _exception;
        private bool _handled;
        /// <summary>
        /// Separate from _handled, so a handler can mark the error as handled without asking to
        /// continue, or the reverse.
        /// </summary>
        private bool _continue;
        
        /// <summary>
        /// Handled and Continue both start false and are never set from inside this class. Whatever
        /// the grid does after raising the event depends on what the handler writes here.
        /// </summary>
        internal ErrorEventArgs(System.Exception exception)
        {
            // A null exception is stored as given. Nothing here checks it.
            _exception = exception;
        }


        /// <summary>
        /// Gets the exception which caused the event to be raised.
        /// </summary>
        [C1Description("ErrorEventArgs.Exception", "The exception which caused the Event to be raised.")]
        public System.Exception Exception
        {
            get { return _exception; }
        }

        /// <summary>
        /// True if the exception has been handled.
        /// </summary>
        [C1Description("ErrorEventArgs.Handled", "True if the exception has been handled.")]
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }

        /// <summary>
        /// True to continue as if no exception was raised.
        /// </summary>
        [C1Description("ErrorEventArgs.Continue", "True to continue as if no exception was raised.")]
        public bool Continue
        {
            get { return _continue; }
            set { _continue = value; }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.GroupText"/> event.
    /// </summary>
    public class GroupTextEventArgs : System.EventArgs
    {
        private RowTypeEnum _itemType;
        private string _groupText;
        private string _text;
        private int _start;
        private int _end;
        private C1DisplayColumn _col;

        /// <summary>
        /// Of everything captured here, only _text is exposed with a setter. The grid reads back
        /// Text, while GroupText keeps the value passed in.
        /// </summary>
        internal GroupTextEventArgs(C1DisplayColumn col, 
            RowTypeEnum itemType, 
            string groupText, 
            string text, 
            int groupingStart, 
            int groupingEnd)
        {
            // All six arguments are stored without checks.
            _col = col;
            _itemType = itemType;
            _groupText = groupText;
            _text = text;
            _start = groupingStart;
            _end = groupingEnd;
        }

        /// <summary>
        /// Alter this text to be used as replacement text.
        /// </summary>
        [C1Description("GroupTextEventArgs.Text", "Custom text for the grouped row.")]
        public string Text
        {
            // Starts as the text argument given to the constructor. Whatever the handler leaves
            // here, null included, is what the raiser reads back.
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Gets the value that the data is being grouped on.
        /// </summary>
        [C1Description("GroupTextEventArgs.GroupText", "Value that the data is being grouped on.")]
        public string GroupText
        {
            get { return _groupText; }
        }

		/// <summary>
		/// Gets the column that is being grouped.
		/// </summary>
		[C1Description("GroupTextEventArgs.Col", "Column that is being grouped.")]
		public C1DisplayColumn Col
		{
			get { return _col; }
		}

		/// <summary>
		/// Gets the type of row the event was raised on.
		/// </summary>
		[C1Description("GroupTextEventArgs.RowType", "Type of row being grouped.")]
        public RowTypeEnum RowType
        {
            get { return _itemType; }
        }

        /// <summary>
        /// Gets the row index the grouped row starts at.
        /// </summary>
        [C1Description("GroupTextEventArgs.StartRowIndex", "First row index that is being grouped.")]
        public int StartRowIndex
        {
            get { return _start; }
        }

        /// <summary>
        /// Gets the row index the grouped row ends at.
        /// </summary>
        [C1Description("GroupTextEventArgs.EndRowIndex", "Last row index that is being grouped.")]
        public int EndRowIndex
        {
            get { return _end; }
        }
    }

    /// <summary>
    /// Provides data for the <see cref="C1TrueDBGrid.GroupInterval"/> event.
    /// </summary>
    public class GroupIntervalEventArgs : System.EventArgs
    {
            /// <summary>
            /// Indentation aside, these fields belong to GroupIntervalEventArgs like the members
            /// below.
            /// </summary>
            private int _row;
            private C1DisplayColumn _col;
            private object _val;

            /// <summary>
            /// Value starts as the object passed in. A handler can replace it with any object,
            /// including one of a different type or null.
            /// </summary>
            internal GroupIntervalEventArgs(int row, C1DisplayColumn col, object o)
            {
                _col = col;
                _row = row;
                _val = o;
            }

            /// <summary>
            /// Gets or sets the value of the interval the cell's value belongs to.
            /// </summary>
            public object Value
            {
                // Typed as object, so the handler's value is stored without any type check.
                get { return _val; }
                set { _val = value; }
            }

            /// <summary>
            /// Gets the column that is being grouped.
            /// </summary>
            public C1DisplayColumn Col
            {
                get { return _col; }
            }

            /// <summary>
            /// Gets the cell's row.
            /// </summary>
            public int Row
            {
                get { return _row; }
            }
    }
    
    /// <summary>
    /// <para>Provides access to the Filter Editor Control and also has information about associated<br></br>
    /// Column.</para>
    /// </summary>
    public class CustomizeFilterEditorEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the Filter Editor Control Instance.
        /// </summary>
        public System.Windows.Forms.Control Control { get; set; }

        /// <summary>
        /// Gets the associated column name.
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// Gets the associated column index.
        /// </summary>
        public int ColumnIndex { get; private set; }

        /// <summary>
        /// Gets the associated column editor type.
        /// </summary>
        public System.Type EditorType { get; private set; }

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="columnName">Builtin Grid Filter Editor Column Name.</param>
        /// <param name="columnIndex">Builtin Grid Filter Editor Column Index.</param>
        /// <param name="editorType">Type of the builtin Filter Editor Control.</param>
        public CustomizeFilterEditorEventArgs(string columnName, int columnIndex, System.Type editorType)
        {
            // ColumnName, ColumnIndex and EditorType have private setters, so they are fixed after
            // this constructor. Control is publicly settable and starts null until someone assigns
            // it.
            this.ColumnName = columnName;
            this.ColumnIndex = columnIndex;
            this.EditorType = editorType;
        }
    }
}
