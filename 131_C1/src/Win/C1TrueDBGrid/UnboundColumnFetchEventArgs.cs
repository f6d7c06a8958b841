using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Provides data for the UnboundColumnFetch event.
	/// </summary>
	public class UnboundColumnFetchEventArgs : EventArgs
	{
		/// <summary>
		/// The absolute row index that the value of the cell is being retrieved from.
		/// </summary>
		private int _row;

		/// <summary>
		/// The absoloute column index that the value of the cell is being retrieved from.
		/// </summary>
		private int _col;

		/// <summary>
		/// The <see cref="C1DataColumn">C1DataColumn</see> object that contains the value.
		/// </summary>
		private C1DataColumn _dc;

		/// <summary>
		/// The cell value.
		/// </summary>
		private string _value = string.Empty;


		/// <summary>
		/// Value keeps its empty-string initial value here, so a handler that sets nothing returns
		/// an empty string, not null.
		/// </summary>
		internal UnboundColumnFetchEventArgs(int row, int col, C1DataColumn dc)
		{
			_row = row;
			_col = col;
			_dc = dc;
		}


		/// <summary>
		/// Takes a starting value so a handler can see or keep an existing value; a null argument
		/// replaces the empty-string default with null.
		/// </summary>
		internal UnboundColumnFetchEventArgs(int row, int col, C1DataColumn dc, string val)
		{
			_row = row;
			_col = col;
			_dc = dc;
			_value = val;
		}


		/// <summary>
		/// Gets the absolute row index of the cell.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}


		/// <summary>
		/// Gets the absolute column index of the cell.
		/// </summary>
		public int Col
		{
			get
			{
				return _col;
			}
		}


		/// <summary>
		/// Gets the <see cref="C1DataColumn">C1DataColumn</see>
		/// object that contains the cell value.
		/// </summary>
		public C1DataColumn Column
		{
			get
			{
				return _dc;
			}
		}


		/// <summary>
		/// Gets or sets the cell value that's retrieved.
		/// </summary>
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}
	}


	/// <summary>
	/// Provides data for the SplitChange event.
	/// </summary>
	public class SplitEventArgs : EventArgs
	{
		/// <summary>
		/// The index of the split that touched off the event.
		/// </summary>
		private int _splitIndex;


		/// <summary>
		/// Only the split index is carried; the handler looks up the split itself.
		/// </summary>
		internal SplitEventArgs(int split)
		{
			_splitIndex = split;
		}


		/// <summary>
		/// Gets the index of the split that touched off the event.
		/// </summary>
		public int SplitIndex
		{
			get
			{
				return _splitIndex;
			}
		}
	}


	/// <summary>
	/// Provides data for the FormatText event.
	/// </summary>
	public class FormatTextEventArgs : EventArgs
	{
		/// <summary>
		/// The index of the column containing the value.
		/// </summary>
		private int _colIndex;

		/// <summary>
		/// The index of the row containing the value.
		/// </summary>
		private int _row;

		/// <summary>
		/// The value to be formatted.
		/// </summary>
		private string _value;

		/// <summary>
		/// The data column containing the value.
		/// </summary>
		private C1DataColumn _dc;


		/// <summary>
		/// Constructor order is column then row, the reverse of FetchSellaRexEventArgs; callers
		/// must keep the two apart.
		/// </summary>
		internal FormatTextEventArgs(int col, int row, string val, C1DataColumn dc)
		{
			_colIndex = col;
			_row = row;
			_value = val;
			_dc = dc;
		}


		/// <summary>
		/// Gets the index of the column of the value being formatted.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}


		/// <summary>
		/// Gets the row index of the value being formatted.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}


		/// <summary>
		/// Gets or sets the value to be formatted
		/// </summary>
		public string Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}


		/// <summary>
		/// Gets the <see cref="C1DataColumn">C1DataColumn</see> object 
		/// containing the value.
		/// </summary>
		public C1DataColumn Column 
		{
			get
			{
				return _dc;
			}
		}
	}


	/// <summary>
	/// Provides data for the FetchSellaRex event.
	/// </summary>
	public class FetchSellaRexEventArgs : EventArgs
	{
		/// <summary>
		/// The cell condition which caused the event.
		/// </summary>
		private SellaRexFlag _condition;
		
		/// <summary>
		/// The index of the split in the grid.
		/// </summary>
		private int _split;

		/// <summary>
		/// The row index of the cell in the grid.
		/// </summary>
		private int _row;

		/// <summary>
		/// The column index of the cell in the grid.
		/// </summary>
		private int _col;

		/// <summary>
		/// The style being used for the cell.
		/// </summary>
		private Style _sellaRex;

		/// <summary>
		/// The DisplayColumn object contain the cell with the fetch event.
		/// </summary>
		private C1DisplayColumn _dc;


		/// <summary>
		/// The style is exposed read-only, so handlers change the cell's look by changing this
		/// object's properties, not by swapping it.
		/// </summary>
		internal FetchSellaRexEventArgs(SellaRexFlag cond, int split, int row, int col, Style style, C1DisplayColumn dc)
		{
			_condition = cond;
			_split = split;
			_row = row;
			_col = col;
			_sellaRex = style;
			_dc = dc;
		}

		/// <summary>
		/// Gets the condition which caused the FetchSellaRex event.
		/// </summary>
		public SellaRexFlag Condition
		{
			get
			{
				return _condition;
			}
		}

		/// <summary>
		/// Gets the index of the split containing the cell.
		/// </summary>
		public int Split
		{
			get
			{
				return _split;
			}
		}

		/// <summary>
		/// Gets the row index of the cell.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}

		/// <summary>
		/// Gets the column index of the cell.
		/// </summary>
		public int Col
		{
			get
			{
				return _col;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1TrueDBGrid.Style">Style</see> 
		/// object used to format the cell.
		/// </summary>
		public Style SellaRex
		{
			get
			{
				return _sellaRex;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DisplayColumn">C1DisplayColumn</see> 
		/// object containing the cell.
		/// </summary>
		public C1DisplayColumn Column
		{
			get
			{
				return _dc;
			}
		}
	}


	/// <summary>
	/// Provides data for the FetchGroupSellaRex event.
	/// </summary>
	public class FetchGroupSellaRexEventArgs : FetchSellaRexEventArgs
	{
		/// <summary>
		/// The text that is getting grouped.
		/// </summary>
		private string _groupText;

		/// <summary>
		/// The first row index of the grouping.
		/// </summary>
		private int _start;

		/// <summary>
		/// The last row index of the grouping.
		/// </summary>
		private int _end;

		/// <summary>
		/// The group text and row range add to the base cell data; start and end are stored as
		/// given, without ordering checks.
		/// </summary>
		internal FetchGroupSellaRexEventArgs(SellaRexFlag cond, int split, int row, int col, Style style, C1DisplayColumn dc, string groupText, int groupingStart, int groupingEnd) : 
			base(cond, split, row, col, style, dc)
		{
      _groupText = groupText;
			_start = groupingStart;
			_end = groupingEnd;
		}

		/// <summary>
		/// Gets the text that is getting grouped.
		/// </summary>
    [C1.Util.Localization.C1Description("Value that the data is being grouped on.")]
		public string GroupText
		{
			get
			{
				return _groupText;
			}
		}

		/// <summary>
		/// Gets the first row index of the grouping.
		/// </summary>
		[C1.Util.Localization.C1Description("First row index that is being grouped.")]
		public int StartRowIndex
		{
			get
			{
				return _start;
			}
		}

		/// <summary>
		/// Gets the last row index of the grouping.
		/// </summary>
		[C1.Util.Localization.C1Description("Last row index that is being grouped.")]
		public int EndRowIndex
		{
			get
			{
				return _end;
			}
		}
	}

	/// <summary>
	/// Provides data for the FetchRowStyle event.
	/// </summary>
	public class FetchRowStyleEventArgs : EventArgs
	{
		/// <summary>
		/// The index of the split containing the row.
		/// </summary>
		private int _split;

		/// <summary>
		/// The index of the row in the grid.
		/// </summary>
		private int _row;

		/// <summary>
		/// The style being used for the row.
		/// </summary>
		private Style _sellaRex;

		/// <summary>
		/// As with the cell event, the row style object is changed in place, not replaced.
		/// </summary>
		internal FetchRowStyleEventArgs(int split, int row, Style style)
		{
			_split = split;
			_row = row;
			_sellaRex = style;
		}

		/// <summary>
		/// Gets the index of the split containing the row.
		/// </summary>
		public int Split
		{
			get
			{
				return _split;
			}
		}

		/// <summary>
		/// Gets the absolute index of the row.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}


		/// <summary>
		/// Gets the <see cref="C1TrueDBGrid.Style">style</see> 
		/// object used to format the row.
		/// </summary>
		public Style SellaRex 
		{
			get
			{
				return _sellaRex;
			}
		}
	}


  /// <summary>
  /// Provides data for the filter-row style fetch; the setters are private, so a handler can only
  /// change the style object's properties.
  /// </summary>
  public class FetchFilterStyleEventArgs : EventArgs
  {    
    internal FetchFilterStyleEventArgs(int split, C1DisplayColumn dc, Style style)
    {
      Column = dc;
      Split = split;
      SellaRex = style;
    }

    public C1DisplayColumn Column
    {
      get;
      private set;
    }

    public int Split
    {
      get;
      private set;
    }

    public Style SellaRex
    {
      get;
      private set;
    }
  }

	/// <summary>
	/// Provides data for the ColMove event.
	/// </summary>
	public class ColMoveEventArgs : EventArgs
	{
		/// <summary>
		/// The position the column is moving to.
		/// </summary>
		private int _position;

		/// <summary>
		/// The index of the column being moved.
		/// </summary>
		private int _colIndex;

		/// <summary>
		/// Specifies whether the column move operation should be aborted.
		/// </summary>
		private bool _cancel;

		/// <summary>
		/// The display column being moved.
		/// </summary>
		private C1DisplayColumn _dc;

		/// <summary>
		/// Constructor order is column index then position, the reverse of the property order.
		/// </summary>
		internal ColMoveEventArgs(int col, int pos, C1DisplayColumn dc)
		{
			_colIndex = col;
			_position = pos;
			_dc = dc;
		}

		/// <summary>
		/// Gets the new position of the column.
		/// </summary>
		public int Position
		{
			get
			{
				return _position;
			}
		}

		/// <summary>
		/// Gets the index of the column being moved.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the operation should be aborted.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}

		/// <summary>
		/// Gets the display column being moved.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get
			{
				return _dc;
			}
		}
	}


	/// <summary>
	/// Provides data for the ColMove event.
	/// </summary>
	public class GroupColMoveEventArgs : ColMoveEventArgs
	{
		/// <summary>
		/// The C1DataColumn being moved.
		/// </summary>
		private C1DataColumn _datacol;

		/// <summary>
		/// Adds the data column to the moved display column for moves in the grouping area.
		/// </summary>
		internal GroupColMoveEventArgs (int col, int pos, C1DisplayColumn dispcol, C1DataColumn datacol) : base (col, pos, dispcol)
		{
			_datacol = datacol;
		}

		/// <summary>
		/// Gets the data column being moved.
		/// </summary>
		public C1DataColumn DataColumn 
		{
			get 
			{
				return _datacol;
			}
		}
	}


	/// <summary>
	/// Provides data for the FetchCellTips event.
	/// </summary>
	public class FetchCellTipsEventArgs : EventArgs
	{
		private int			_splitIndex;
		private int			_colIndex;
		private int			_row;
		private string		_cellTip;
		private bool		_fullyDisplayed;
		private Style		_tipStyle;
		private C1DisplayColumn _dc;

		/// <summary>
		/// Only CellTip can be changed; FullyDisplayed lets a handler show a tip only for truncated
		/// cells.
		/// </summary>
		internal FetchCellTipsEventArgs (int split, int col, int row, string tip, bool full, Style style, C1DisplayColumn dc)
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
		/// Gets the index of the split containing the cell.
		/// </summary>
		public int SplitIndex
		{
			get
			{
				return _splitIndex;
			}
		}
		/// <summary>
		/// Gets the index of the column containing the cell.
		/// </summary>		
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}
		/// <summary>
		/// Gets the row index of the cell.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}
		/// <summary>
		/// Gets or sets the cell tip to display.
		/// </summary>
		public string CellTip
		{
			get
			{
				return _cellTip;
			}
			set
			{
				_cellTip = value;
			}
		}		
		/// <summary>
		/// Gets whether the cell is fully displayed currently.
		/// </summary>
		public bool FullyDisplayed
		{
			get
			{
				return _fullyDisplayed;
			}
		}
		/// <summary>
		/// Gets the <see cref="C1TrueDBGrid.Style">Style</see> of the cell tip.
		/// </summary>
		public Style TipStyle
		{
			get
			{
				return _tipStyle;
			}
		}
		/// <summary>
		/// Gets the <see cref="C1DisplayColumn">C1DisplayColumn</see> object 
		/// containing the cell.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get
			{
				return _dc;
			}
		}
	}


	/// <summary>
	/// Provides data for the BandChange event.
	/// </summary>
	public class BandEventArgs : EventArgs
	{
		/// <summary>
		/// Cancel starts false.
		/// </summary>
		private int _band;		/// <summary>
		/// Specifies whether the band change will be cancelled (not visibly updated on screen).
		/// </summary>
		private bool _cancel;


		internal BandEventArgs(int band)
		{
			_band = band;
		}


		/// <summary>
		/// Gets the index of the band that has been navigated to after the event.
		/// </summary>
		public int Band
		{
			get
			{
				return _band;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the band change will be visibly updated.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
	}

	/// <summary>
	/// Provides data for the FetchScrollTips event.
	/// </summary>
	public class FetchScrollTipsEventArgs : EventArgs
	{
		private int			_splitIndex;
		private int			_colIndex;
		private int			_row;
		private ScrollBarEnum _scrollBar;
		private string		_scrollTip = string.Empty;
		private Style		_tipStyle;
		private C1DisplayColumn _dc;


		/// <summary>
		/// ScrollTip starts as an empty string, so a handler that sets nothing leaves an empty tip.
		/// </summary>
		internal FetchScrollTipsEventArgs (int split, int col, int row, ScrollBarEnum sb, Style style, C1DisplayColumn dc)
		{
			_splitIndex = split;
			_colIndex = col;
			_row = row;
			_scrollBar = sb;
			_tipStyle = style;
			_dc = dc;
		}


		/// <summary>
		/// Gets the index of the split containing the scrollbar.
		/// </summary>
		public int SplitIndex
		{
			get
			{
				return _splitIndex;
			}
		}

		/// <summary>
		/// Gets the index of the column anchored the scroll.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}

		/// <summary>
		/// Gets the row index of the first fully visible row.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}

		/// <summary>
		/// Gets the scrollbar enumeration constant that represents the 
		/// scrollbar that the tip will be displayed for.
		/// </summary>
		public ScrollBarEnum ScrollBar
		{
			get
			{
				return _scrollBar;
			}
		}

		/// <summary>
		/// Gets or sets the text that should be displayed in the scroll tip.
		/// </summary>
		public string ScrollTip
		{
			get
			{
				return _scrollTip;
			}
			set
			{
				_scrollTip = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1TrueDBGrid.Style">Style</see> object that should be 
		/// used to format the scroll tip.
		/// </summary>
		public Style TipStyle
		{
			get
			{
				return _tipStyle;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DisplayColumn">C1DisplayColumn</see> object 
		/// containing the overflow text.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get
			{
				return _dc;
			}
		}
	}


	/// <summary>
	/// Provides data for the Filter event.
	/// </summary>
	public class FilterEventArgs : EventArgs 
	{
        /// <summary>
        /// The string that will appear in the rowfilter.
        /// </summary>
        private string _condition = string.Empty;

		/// <summary>
		/// A null argument replaces the empty-string default with null.
		/// </summary>
		internal FilterEventArgs(string cond) 
		{
			_condition = cond;
		}

		/// <summary>
		/// Gets the filter string to be passed into the DataView RowFilter
		/// property.
		/// </summary>
		public string Condition 
		{
			get 
			{
				return _condition;
			}
		}
	}


	/// <summary>
	/// Provides data for the Error event.
	/// </summary>
	public class ErrorEventArgs : EventArgs 
	{
		private System.Exception _exception;

		private bool _handled;

		private bool _continue;

		/// <summary>
		/// Handled and Continue both start false; a handler must set them for the grid to treat the
		/// error as dealt with.
		/// </summary>
		internal ErrorEventArgs(System.Exception exception)
		{
			_exception = exception;
		}

		/// <summary>
		/// Gets the <see cref="System.Exception">Exception</see> which occurred. 
		/// </summary>
		[C1.Util.Localization.C1Description("The exception which caused the Event to be raised.")]
		public System.Exception Exception 
		{
			get 
			{
				return _exception;
			}
		}

		/// <summary>
		/// Indicates whether an exception has been handled and if not, to throw the exception.
		/// </summary>
		[C1.Util.Localization.C1Description("True if the exception has been handled.")]
		public bool Handled 
		{
			get 
			{
				return _handled;
			}
			set 
			{
				_handled = value;
			}
		}

		/// <summary>
		/// Indicates whether to continue on as if no exception occured.
		/// </summary>
		[C1.Util.Localization.C1Description("True to continue as if no exception was raised.")]
		public bool Continue 
		{
			get 
			{
				return _continue;
			}
			set 
			{
				_continue = value;
			}
		}
	}


	/// <summary>
	/// Provides data for the GroupText event.
	/// </summary>
	public class GroupTextEventArgs : EventArgs 
	{
		private RowTypeEnum _itemType;

		private string _groupText;

		private string _text;

		private int _start;

		private int _end;

		private C1DisplayColumn _col;

		/// <summary>
		/// Only Text can be changed; the group value and row range stay read-only.
		/// </summary>
		internal GroupTextEventArgs(C1DisplayColumn col, RowTypeEnum itemType, string groupText, string text, int groupingStart, int groupingEnd)
		{
			_col = col;
			_itemType = itemType;
			_groupText = groupText;
			_text = text;
			_start = groupingStart;
			_end = groupingEnd;
		}


		/// <summary>
		/// Gets or sets the custom text for the grouped row.
		/// </summary>
		[C1.Util.Localization.C1Description("Custom text for the grouped row.")]
		public string Text
		{
			get 
			{
				return _text;
			}
			set 
			{
				_text = value;
			}
		}

		/// <summary>
		/// Gets the value that the data is being grouped on. 
		/// </summary>
		[C1.Util.Localization.C1Description("Value that the data is being grouped on.")]
		public string GroupText
		{
			get 
			{
				return _groupText;
			}
		}

		/// <summary>
		/// Gets the column that is being grouped.
		/// </summary>
		[C1.Util.Localization.C1Description("Column that is being grouped.")]
		public C1DisplayColumn Col 
		{
			get
			{
				return _col;
			}
		}

		/// <summary>
		/// Gets the type of row being grouped.
		/// </summary>
		[C1.Util.Localization.C1Description("Type of row being grouped.")]
		public RowTypeEnum RowType
		{
			get 
			{
				return _itemType;
			}
		}




		/// <summary>
		/// Gets the first row index that is being grouped.
		/// </summary>
		[C1.Util.Localization.C1Description("First row index that is being grouped.")]
		public int StartRowIndex
		{
			get
			{
				return _start;
			}
		}

			
		/// <summary>
		/// Gets the last row index that is being grouped.
		/// </summary>
		[C1.Util.Localization.C1Description("Last row index that is being grouped.")]
		public int EndRowIndex
		{
			get
			{
				return _end;
			}
		}

	}
	/// <summary>
	/// Provides data for the GroupInterval event.
	/// </summary>
	public class GroupIntervalEventArgs : EventArgs
	{
		private int _row;
		private C1DisplayColumn _col;
		private object _val;

		/// <summary>
		/// A handler can replace Value to put rows into a different group interval.
		/// </summary>
		internal GroupIntervalEventArgs(int row, C1DisplayColumn col, object o)
		{
			_col = col;
			_row = row;
			_val = o;
		}

		/// <summary>
		/// Gets or sets the value used for grouping the row.
		/// </summary>
		public object Value
		{
			get
			{
				return _val;
			}
			set
			{
				_val = value;
			}
		}

		/// <summary>
		/// Gets the column that is being grouped.
		/// </summary>
		public C1DisplayColumn Col
		{
			get
			{
				return _col;
			}
		}

		/// <summary>
		/// Gets the row index that is being grouped.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
		}
	}

    /// <summary>
    /// Setting Control replaces the standard filter editor; left null, the editor of type
    /// EditorType is used.
    /// </summary>
    public class CustomizeFilterEditorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the custom control that should be used as a filter editor of a column.
        /// </summary>
        public System.Windows.Forms.Control Control { get; set; }
        /// <summary>
        /// Gets the name of the column.
        /// </summary>
        public string ColumnName { get; private set; }
        /// <summary>
        /// Gets the index of the column.
        /// </summary>
        public int ColumnIndex { get; private set; }
        /// <summary>
        /// Gets the type of the standard control used as a filter editor.
        /// </summary>
        public System.Type EditorType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizeFilterEditorEventArgs"/> class.
        /// </summary>
        public CustomizeFilterEditorEventArgs(string columnName, int columnIndex, System.Type editorType)
        {
            ColumnName = columnName;
            ColumnIndex = columnIndex;
            EditorType = editorType;
        }
    }


}
