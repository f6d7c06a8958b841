using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// Provides data for the FormatText event.
	/// </summary>
	public class FormatTextEventArgs : EventArgs
	{
		private int _colIndex;
		private int _row;
		private string _value;

		/// <summary>
		/// The value passed in is the text before formatting; a handler replaces it through Value
		/// and the raiser reads it back afterward.
		/// </summary>
		internal FormatTextEventArgs(int col, int row, string val) 
		{
            _colIndex = col;
            _row = row;
            _value = val;
		}

		/// <summary>
		/// The column index that is raising the <see cref="C1List.FormatText"/> event.
		/// </summary>
        public int ColIndex
        {
            get { return _colIndex; }
        }

		/// <summary>
		/// The row index that is raising the <see cref="C1List.FormatText"/> event.
		/// </summary>
		public int Row
        {
            get { return _row; }
        }

		/// <summary>
		/// The formatted text of the cell.
		/// </summary>
		public string Value 
		{
			get { return _value; }
			// Null is stored as given; nothing here swaps it for an empty string.
			set { _value = value; }
		}
	}

	/// <summary>
	/// Provides data for the FetchSellaRex event.
	/// </summary>
	public class FetchSellaRexEventArgs : EventArgs
	{
		/// <summary>
		/// All fields are fixed at construction; handlers change the look by editing the shared
		/// SellaRex object, not by replacing it.
		/// </summary>
		private SellaRexFlag _condition;
		private int _split;
		private int _row;
		private int _col;
		/// <summary>
		/// The caller supplies this instance, so edits made in a handler land on that object and
		/// not on a copy.
		/// </summary>
		private Style _sellaRex;

		internal FetchSellaRexEventArgs(SellaRexFlag cond, int split, int row, int col, Style style)
		{
			_condition = cond;
			_split = split;
			_row = row;
			_col = col;
			_sellaRex = style;
		}

		/// <summary>
		/// The flag indicating the circumstances when the <see cref="C1List.FetchSellaRex"/> 
		/// event is raised.
		/// </summary>
		public SellaRexFlag Condition
		{ get { return _condition; } }

		/// <summary>
		/// The index of the split raising the event.
		/// </summary>
		public int Split
		{ get { return _split; } }

		/// <summary>
		/// The index of the row raising the event.
		/// </summary>
		public int Row
		{ get { return _row; } }

		/// <summary>
		/// The index of the column raising the event.
		/// </summary>
		public int Col
		{ get { return _col; } }

		/// <summary>
		/// The style object to be applied
		/// to the cell that is raising the event.
		/// </summary>
		public Style SellaRex
		{ get { return _sellaRex; } }
	}

	/// <summary>
	/// Provides data for the FetchRowStyle event.
	/// </summary>
    public class FetchRowStyleEventArgs : EventArgs
	{
		private int _split;
		private int _row;
		/// <summary>
		/// Same pattern as the cell case: no setter, so a handler styles the row by mutating the
		/// supplied Style.
		/// </summary>
		private Style _sellaRex;

		internal FetchRowStyleEventArgs(int split, int row, Style style)
		{
			_split = split;
			_row = row;
			_sellaRex = style;
		}

		/// <summary>
		/// The index of the split raising the <see cref="C1List.FetchRowStyle"/> event.
		/// </summary>
		public int Split
		{ get { return _split; } }

		/// <summary>
		/// The index of the row raising the <see cref="C1List.FetchRowStyle"/> event.
		/// </summary>
		public int Row
		{ get { return _row; } }

		/// <summary>
		/// The style object to be applied to the row that is raising the event.
		/// </summary>
		public Style SellaRex
		{ get { return _sellaRex; } }
	}

	/// <summary>
	/// Provides data for the ColMove event.
	/// </summary>
	public class ColMoveEventArgs : EventArgs
	{
		private int _pos;
		private int _colIndex;
		/// <summary>
		/// Starts false; the move goes ahead unless a handler sets it to true.
		/// </summary>
		private bool _cancel;

		/// <summary>
		/// The argument order is column then position, which differs from the field order; keep
		/// that in mind when adding callers.
		/// </summary>
		internal ColMoveEventArgs(int col, int pos)
		{
			_colIndex = col;
			_pos = pos;
		}
		/// <summary>
		/// New position of the column.
		/// </summary>
		public int Position 
		{ get { return _pos; } }
		/// <summary>
		/// The index of the column moving.
		/// </summary>
		public int ColIndex 
		{ get { return _colIndex; } }

		/// <summary>
		/// Gets or sets a value indicating whether the default action (the move) is canceled.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set {_cancel = value;}
		}
	}

	/// <summary>
	/// Provides data for the <see cref="C1List.FetchCellTips"/> event.
	/// </summary>
    public class FetchCellTipsEventArgs : EventArgs
    {
        private int _splitIndex;
        private int _colIndex;
        private int _row;
        /// <summary>
        /// Lets a handler skip a tip when the cell text already fits.
        /// </summary>
        private bool _fullyDisplayed;
        private Style _tipStyle;
        /// <summary>
        /// Starts with the text the raiser supplies; a handler may overwrite it through the setter.
        /// </summary>
        private string _cellTip;

        internal FetchCellTipsEventArgs(int split, int col, int row, string tip, bool full, Style style)
        {
            _splitIndex = split;
            _colIndex = col;
            _row = row;
            _cellTip = tip;
            _fullyDisplayed = full;
            _tipStyle = style;
        }
		/// <summary>
		/// The index of the split raising the <see cref="C1List.FetchCellTips"/> event.
		/// </summary>
		public int SplitIndex
        {
            get { return _splitIndex; }
        }
		/// <summary>
		/// The index of the column raising the <see cref="C1List.FetchCellTips"/> event.
		/// </summary>
		public int ColIndex
        {
            get { return _colIndex; }
        }
		/// <summary>
		/// The index of the row raising the <see cref="C1List.FetchCellTips"/> event.
		/// </summary>
		public int Row
        {
            get { return _row; }
        }
		/// <summary>
		/// True if the contents of the cell are fully displayed on the cell, otherwise false.
		/// </summary>
		public bool FullyDisplayed
        {
            get { return _fullyDisplayed; }
        }

		/// <summary>
		/// The default style used to render the tooltip. <see cref="C1List.FetchSellaRex"/> 
		/// event is not triggered when rendering tooltip.
		/// </summary>
		public Style TipStyle
		{ get { return _tipStyle; } }
		/// <summary>
		/// Contents of the tooltip.
		/// </summary>
		public string CellTip
        {
            get { return _cellTip; }
            set { _cellTip = value; }
        }
	}
	/// <summary>
	/// Provides data for the <see cref="C1List.FetchScrollTips"/> event.
	/// </summary>
    public class FetchScrollTipsEventArgs : EventArgs
    {
        private int _splitIndex;
        private int _colIndex;
        private int _row;
        /// <summary>
        /// Starts as an empty string, not null, so a handler that sets nothing leaves an empty tip.
        /// </summary>
        private string _scrollTip = String.Empty;
        private ScrollBarEnum _scrollBar;
        private Style _tipStyle;

        internal FetchScrollTipsEventArgs(int split, int col, int row, ScrollBarEnum sb, Style style)
        {
            _splitIndex = split;
            _colIndex = col;
            _row = row;
            _scrollBar = sb;
            _tipStyle = style;
        }
		/// <summary>
		/// The index of the split raising the <see cref="C1List.FetchScrollTips"/> event.
		/// </summary>
		public int SplitIndex
        {
            get { return _splitIndex; }
        }
		/// <summary>
		/// The index of the column raising the <see cref="C1List.FetchScrollTips"/> event.
		/// </summary>
		public int ColIndex
        {
            get { return _colIndex; }
        }
		/// <summary>
		/// The index of the row raising the <see cref="C1List.FetchScrollTips"/> event.
		/// </summary>
		public int Row
        {
            get { return _row; }
        }
		/// <summary>
		/// Contents of the tooltip.
		/// </summary>
		public string ScrollTip
        {
            get { return _scrollTip; }
            set { _scrollTip = value; }
        }
		/// <summary>
		/// The scrollbar that caused the event to be raised.
		/// </summary>
		public ScrollBarEnum ScrollBar
        {
            get { return _scrollBar; }
        }
		/// <summary>
		/// The default style used to render the tooltip. <see cref="C1List.FetchSellaRex"/>
		/// event is not triggered when rendering tooltip.
		/// </summary>
		public Style TipStyle
		{ get { return _tipStyle; } }
	}
}
