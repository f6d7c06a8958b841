using System;
using System.Data.Common;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using C1.Win.C1List.Util;
using C1.Util.Licensing;
using C1.Win.C1List;
using ArrayList = System.Collections.ArrayList;
using C1.Win.C1List.Styles;
using C1.Win.C1List.UITypeEditors;
using C1.Win.C1List.Localization;

namespace C1.Win.C1List
{
	#region class NumberFormatOptions
	/// <summary>
	/// Maps display format names to an enum.
	/// </summary>
	internal class NumberFormatOptions
	{
		public enum FormatEnum
		{
			Standard,
			GeneralNumber,
			Currency,
			Fixed,
			Percent,
			Scientific,
			Yes_No,
			True_False,
			On_Off,
			GeneralDate,
			LongDate,
			MediumDate,
			ShortDate,
			LongTime,
			MediumTime,
			ShortTime,
			ZeroPercent,
			ZerozeroPercent,
			FormatTextEvent = 19
		}
		public NumberFormatOptions() { }
		/// <summary>
		/// Index i here matches FormatEnum value i up to ZerozeroPercent. FormatTextEvent is pinned
		/// to 19, while its text is at index 18, so do not look it up by enum value.
		/// </summary>
		internal static string[] formatList = new string[]
		{
			"Standard",
			"General Number",
			"Currency",
			"Fixed",
			"Percent",
			"Scientific",
			"Yes/No",
			"True/False",
			"On/Off",
			"General Date",
			"Long Date",
			"Medium Date",
			"Short Date",
			"Long Time",
			"Medium Time",
			"Short Time",
			"0%",
			"0.00%",
			"FormatText Event"
		};
	}
	#endregion

	#region class _DestinationProps
	/// <summary>
	/// Holds a split, row and column target. -1 in any field means unset, and Reset returns all
	/// three to -1.
	/// </summary>
	internal class _DestinationProps
	{
		int m_splitIdx	= -1;
		int _row		= -1;
		int _col		= -1;

		internal _DestinationProps() {}

		internal void Set(int split,int row,int col) 
		{
			m_splitIdx = split; 
			_row = row; 
			_col = col; 
		}

		internal void Reset() 
		{
			m_splitIdx = -1; 
			_row = -1; 
			_col = -1; 
		}
		
		internal int Split { get {return m_splitIdx; } set {m_splitIdx = value; } }
		internal int Row { get {return _row; } set {_row = value; } }
		internal int Col { get {return _col; } set {_col = value; } }
	}
	#endregion _DestinationProps

	#region class BeforeColUpdateEventArgs

	/// <summary>
	/// Represents editing event arguments for the C1List control.
	/// </summary>
	public class BeforeColUpdateEventArgs : EventArgs
	{
		private int _colIndex;
		private string _oldValue;
		private bool _cancel;
		private C1DisplayColumn _dc;

		internal BeforeColUpdateEventArgs(int colindex, string old, C1DisplayColumn dc)
		{ _colIndex = colindex; _oldValue = old; _dc = dc; }

		/// <summary>
		/// Zero-based index of the column being updated.
		/// </summary>
		public int ColIndex { get {return _colIndex;} }
		/// <summary>
		/// The handler may replace the value passed in as the previous cell text.
		/// </summary>
		public string OldValue { get {return _oldValue;} set {_oldValue = value;} }
		/// <summary>
		/// Set to true in the handler to cancel the update.
		/// </summary>
		public bool Cancel { get {return _cancel;} set {_cancel = value;} }			
		/// <summary>
		/// The column being edited.
		/// </summary>
		public C1DisplayColumn Column { get { return _dc; } }
	
	}
	#endregion

	#region class ColResizeEventArgs

	/// <summary>
	/// Represents event arguments for resizing columns in the C1List control.
	/// </summary>
	public class ColResizeEventArgs : EventArgs
	{
		private int _colIndex;
		private bool _cancel;

		/// <summary>
		/// Cancel starts false. The handler sets it to true to stop the resize.
		/// </summary>
		internal ColResizeEventArgs(int colindex)
		{ _colIndex = colindex;}

		/// <summary>
		/// Index of the column being resized.
		/// </summary>
		public int ColIndex { get {return _colIndex;} }
		public bool Cancel { get {return _cancel;} set {_cancel = value;} }			
	
	}
	#endregion

	#region class ColEventArgs

	/// <summary>
	/// Represents event arguments for column-related events in the C1List control.
	/// </summary>
	public class ColEventArgs : EventArgs
	{
		private int _colIndex;

		internal ColEventArgs(int colindex)
		{ _colIndex = colindex;}

		/// <summary>
		/// Index of the column the event refers to.
		/// </summary>
		public int ColIndex { get {return _colIndex;} }
	
	}
	#endregion

	#region class OwnerDrawCellEventArgs

	/// <summary>
	/// Represents the event arguments for the OwnerDrawCell event in the C1List control.
	/// </summary>
	public class OwnerDrawCellEventArgs : EventArgs
	{
		private Rectangle _cellRect;
		private int _row, _split, _col;
		private C1DisplayColumn _dc;
		private Graphics _graphics;
		private bool _handled;
		private C1.Win.C1List.Styles.DrawCellFlags _flags;
		private Style _style;
		private string _text = "";

		/// <summary>
		/// Overloads that take no style or column leave Style and Column null, so handlers must
		/// allow for that.
		/// </summary>
		internal OwnerDrawCellEventArgs(Graphics g, Rectangle r,int split, int row, int col, string tx)
		{ _graphics = g; _cellRect = r; _split = split; _row = row; _col = col; _text = tx;}

		internal OwnerDrawCellEventArgs(Graphics g, Rectangle r,int split, int row, int col, string tx, Style style)
		{ _graphics = g; _cellRect = r; _split = split; _row = row; _col = col; _text = tx; _style = style;}

		internal OwnerDrawCellEventArgs(Graphics g, Rectangle r,int split, int row, int col, string text, Style style, C1DisplayColumn dc)
		{ _graphics = g; _cellRect = r; _split = split; _row = row; _col = col; _text = text; 
		  _style = style; _dc = dc; }

		/// <summary>
		/// The rectangle of the Cell to drawn.
		/// </summary>
		public Rectangle CellRect { get {return _cellRect;} }
		/// <summary>
		/// The 0 based row number of the cell to draw.
		/// </summary>
		public int Row { get { return _row; }}
		/// <summary>
		/// The zero based Split number of the split the cell resides in.
		/// </summary>
		public int Split { get { return _split; }}
		/// <summary>
		/// The zero based column number of the column the cell resides in.
		/// </summary>
		public int Col { get { return _col; }}
		/// <summary>
		/// The graphics object for the C1List control passed in.
		/// </summary>
		public Graphics Graphics {get {return _graphics;}}
		/// <summary>
		/// The text of the cell that the OwnerDraw event is being called for.
		/// </summary>
		public string Text { get { return _text; }}
		/// <summary>
		/// The style of the cell being drawn.
		/// </summary>
		public Style Style { get { return _style; } set { _style = value;} }
		/// <summary>
		/// If true the cell was drawn.  If False the C1List engine will draw the cell.
		/// </summary>
		public bool Handled { get {return _handled;} set {_handled = value;} }			
		/// <summary>
		/// Returns the column the OwnerDraw event is being called for.
		/// </summary>
		public C1DisplayColumn Column { get { return _dc; } }

		/// <summary>
		/// Flags specifying the drawing operation of the cell.
		/// </summary>
		public C1.Win.C1List.Styles.DrawCellFlags DrawCellFlags { get { return _flags; } set { _flags = value; } }
	}
	#endregion

	#region class RowColChangeEventArgs

	/// <summary>
	/// Represents event arguments for the RowColChanging event in the C1List control.
	/// </summary>
	public class RowColChangeEventArgs : EventArgs
	{
		private int _lastRow, _lastCol;
		internal RowColChangeEventArgs(int row, int col)
		{_lastRow = row; _lastCol = col;}

		/// <summary>
		/// The zero based row number of the last selected row.
		/// </summary>
		public int LastRow { get { return _lastRow; }}
		/// <summary>
		/// The zero based column number of the last selected column.
		/// </summary>
		public int LastCol { get { return _lastCol; }}
	}
	#endregion

	#region class UnboundColumnFetch

	/// <summary>
	/// Represents event arguments for the UnboundColumnFetch event of the C1List control.
	/// </summary>
	public class UnboundColumnFetchEventArgs : EventArgs
	{
		private int _row, _col;
		/// <summary>
		/// Stays null unless the handler assigns it.
		/// </summary>
		private string _value;
		internal UnboundColumnFetchEventArgs(int row, int col)
		{ _row = row; _col = col;}

		/// <summary>
		/// The zero based row number that the unbound value is being retrieved for.
		/// </summary>
		public int Row { get { return _row; }}
		/// <summary>
		/// The zero based column number that the unbound value is being retrieved for.
		/// </summary>
		public int Col { get { return _col; }}
		/// <summary>
		/// The value to be placed in the cell at Row, Col on return from the callback.
		/// </summary>
		public string Value {get { return _value; } set { _value = value; }}
	}
	#endregion
}
