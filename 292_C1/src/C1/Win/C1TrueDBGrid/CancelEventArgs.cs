namespace C1.Win.C1TrueDBGrid
{
	// Summary:
	//     Provides data for the BeforeUpdate, BeforeDelete, and BeforeInsert Events for
	//     Cancel.
	/// <include file='CancelEventArgs.doc.xml' path='doc/members/member[@name="T:CancelEventArgs"]/*'/>
	public class CancelEventArgs : System.EventArgs 
	{
		private bool cancel;

		/// <summary>
		/// Internal so only the grid creates these; Cancel starts false, so an operation goes ahead
		/// unless a handler sets it to true.
		/// </summary>
		internal CancelEventArgs() {}

		// Summary:
		//     Represents whether the operation should be cancel.
		public bool Cancel 
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}

	// Summary:
	//     Provides data for any scrolling-related Events.
	/// <include file='CancelScrollEventArgs.doc.xml' path='doc/members/member[@name="T:CancelScrollEventArgs"]/*'/>
	public class CancelScrollEventArgs : CancelEventArgs 
	{
		private int oldVal;
		private int newVal;

		/// <summary>
		/// The old and new values are fixed when the event is raised; a handler can only cancel the
		/// scroll, not change the target value.
		/// </summary>
		internal CancelScrollEventArgs(int OldVal, int NewVal)
		{
			this.oldVal = OldVal;
			this.newVal = NewVal;
		}

		// Summary:
		//     Represents the previous Value of the scroll item.
		public int OldValue 
		{
			get { return oldVal; }
		}

		// Summary:
		//     Represents the new Value of the scroll item.
		public int NewValue 
		{
			get { return newVal; }
		}
	}

	// Summary:
	//     Provides data for the ColEdit and BeforeColEdit events.
	/// <include file='BeforeColEditEventArgs.doc.xml' path='doc/members/member[@name="T:BeforeColEditEventArgs"]/*'/>
	public class BeforeColEditEventArgs:System.EventArgs 
	{
		private int colIndex;
		private char keyChar;
		private bool cancel;
		private C1DisplayColumn column;

		/// <summary>
		/// Cancel starts false; KeyChar is whatever key the caller passes in and cannot be changed
		/// by a handler.
		/// </summary>
		internal BeforeColEditEventArgs(int ColIndex, char KeyChar, C1DisplayColumn Column) 
		{
			colIndex = ColIndex;
			keyChar = KeyChar;
			column = Column;
		}

		// Summary:
		//     Represents if the proposed operation should be cancel.
		public bool Cancel 
		{
			get 
			{
				return cancel;
			}
			set 
			{
				cancel = value;
			}
		}

		// Summary:
		//     Represents the key that initiates the ColEdit Event.
		public char KeyChar 
		{
			get 
			{
				return keyChar;
			}
		}

		// Summary:
		//     Represents the current Column index.
		public int ColIndex 
		{
			get 
			{
				return colIndex;
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get 
			{
				return column;
			}
		}
	}


	/// <summary>
	/// Provides data for the BeforeColUpdate and ColUpdate Events.
	/// </summary>
	public class BeforeColUpdateEventArgs:System.EventArgs 
	{
		private int colIndex;
		private object oldValue;
		private bool cancel;
		C1DisplayColumn column;

		/// <summary>
		/// Cancel starts false. OldValue has a setter, so a handler can replace the value the grid
		/// reads back after the event.
		/// </summary>
		internal BeforeColUpdateEventArgs(int ColIndex, object OldValue, C1DisplayColumn Column) 
		{
			colIndex = ColIndex;
			oldValue = OldValue;
			column = Column;
		}
		// Summary:
		//     Represents whether the proposed operatio should be cancel.
		public bool Cancel 
		{
			get 
			{
				return cancel;
			}
			set 
			{
				cancel = value;
			}
		}

		// Summary:
		//     Represents the current state of the item.
		public object OldValue
		{
			get 
			{
				return oldValue;
			}
			set 
			{
				oldValue = value;
			}
		}

		// Summary:
		//     Represents the current Column index.
		public int ColIndex 
		{
			get 
			{
				return colIndex;
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get 
			{
				return column;
			}
		}
	}

	// Summary:
	//     Provides data for the BeforeColResize, AfterColResize, and ColResize Events.
	/// <include file='ColResizeEventArgs.doc.xml' path='doc/members/member[@name="T:ColResizeEventArgs"]/*'/>

	public class ColResizeEventArgs:System.EventArgs 
	{
		private int colIndex;
		private bool cancel;
		C1DisplayColumn column;

		/// <summary>
		/// Cancel starts false, so the resize goes ahead unless a handler sets it.
		/// </summary>
		internal ColResizeEventArgs(int ColIndex, C1DisplayColumn Column) 
		{
			colIndex = ColIndex;
			column = Column;
		}

		// Summary:
		//     Represents the current ColumnIndex of the object.
		public int ColIndex 
		{
			get 
			{ 
				return colIndex; 
			}
		}

		// Summary:
		//     Represents whether resizing the column should be cancel.
		public bool Cancel 
		{
			get 
			{ 
				return cancel; 
			}
			set 
			{ 
				cancel = value; 
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get 
			{ 
				return column;
			}
		}
	}

	// Summary:
	//     Provides data for the Col, KeyUp, KeyDown, KeyPress, MouseUp, MouseDown, and
	//     RowColChanged Events.
	/// <include file='ColEventArgs.doc.xml' path='doc/members/member[@name="T:ColEventArgs"]/*'/>

	public class ColEventArgs:System.EventArgs 
	{
		private int colIndex;
		C1DisplayColumn column;

		internal ColEventArgs(int ColIndex, C1DisplayColumn Column) 
		{
			colIndex = ColIndex;
			column = Column;
		}

		// Summary:
		//     Represents the current index of the Column.
		public int ColIndex 
		{
			get 
			{ 
				return colIndex; 
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get 
			{ 
				return column;
			}
		}
	}
	
	// Summary:
	//     Provides data for the Group Event.
	/// <include file='GroupColEventArgs.doc.xml' path='doc/members/member[@name="T:GroupColEventArgs"]/*'/>

	public class GroupColEventArgs:System.EventArgs 
	{
		private int colIndex;
		C1DataColumn column;

		internal GroupColEventArgs(int ColIndex, C1DataColumn Column) 
		{
			colIndex = ColIndex;
			column = Column;
		}
	
		// Summary:
		//     Represents the index of the Column being grouped.
		public int ColIndex 
		{
			get 
			{ 
				return colIndex; 
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current data Column.
		///</summary>
		#endregion
		public C1DataColumn DataColumn 
		{
			get 
			{ 
				return column;
			}
		}
	}

	// Summary:
	//     Provides data for the OwnerDrawCell Event.
	/// <include file='OwnerDrawCellEventArgs.doc.xml' path='doc/members/member[@name="T:OwnerDrawCellEventArgs"]/*'/>

	public class OwnerDrawCellEventArgs :System.EventArgs 
	{
		private System.Drawing.Rectangle cellRect;
		private int row;
		private int split;
		private int col;
		private System.Drawing.Graphics graphics;
		private string text;
		private Style style;
		private bool handled;
		C1DisplayColumn column;
		private C1.Win.C1TrueDBGrid.Styles.DrawCellFlags drawFlags;

		/// <summary>
		/// Handled and DrawCellFlags are not set here, so they start false and at the enum's zero
		/// value. A handler can replace Style or set the flags; Text is fixed.
		/// </summary>
		internal OwnerDrawCellEventArgs(System.Drawing.Graphics  Graphics, System.Drawing.Rectangle CellRect, int Split, 
			int Row, int Col, string Text, Style Style, C1DisplayColumn Column)
		{
			graphics = Graphics;
			cellRect = CellRect;
			split = Split;
			row = Row;
			col = Col;
			text = Text;
			style = Style;
			column = Column;
		}


		// Summary:
		//     Represents the Rectangle of the grid.
		public System.Drawing.Rectangle CellRect 
		{
			get { return cellRect; }
		}

		// Summary:
		//     Represents the current row index.
		public int Row 
		{
			get { return row; }
		}
		
		// Summary:
		//     Represents the current split.
		public int Split 
		{
			get { return split; }
		}


		// Summary:
		//     Represents the current ColIndex of the Column being Owner drawn.
		public int Col 
		{
			get { return col; }
		}

		// Summary:
		//     Represents the Graphics of the cell.
		public System.Drawing.Graphics Graphics 
		{
			get { return graphics; }
		}

		#region Summary
		/// <summary>
		///     Represents the rendered Text of the cell.
		///</summary>
		#endregion
		public string Text 
		{
			get { return text; }
		}

		// Summary:
		//     Represents the Style of the object being Owner drawn.
		public Style Style 
		{
			get { return style; }
			set { style = value; }
		}

		// Summary:
		//     Determines whether the default Painting should occur.
		public bool Handled 
		{
			// Starts false, so the grid's own painting runs unless a handler sets this to true.
			get 
			{ return handled; }
			set
			{ handled = value; }
		}

		#region Summary
		/// <summary>
		///		Represents the Column associated with this cell.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get { return column; }
		}
		/// <summary>
		///     Represents the DrawCell flags of the OwnerDrawCell event.
		/// </summary>
		public C1.Win.C1TrueDBGrid.Styles.DrawCellFlags DrawCellFlags
		{
			get
			{
				return drawFlags;
			}
			set
			{
				drawFlags = value;
			}
		}
	}

	// Summary:
	//     Provides data for the OwnerDrawPageHeaderFooter and OwnerDrawPageBHeaderFooter
	//     Events.
	/// <include file='OwnerDrawPageEventArgs.doc.xml' path='doc/members/member[@name="T:OwnerDrawPageEventArgs"]/*'/>

	public class OwnerDrawPageEventArgs:System.EventArgs
	{
		C1OwnerDrawPrint odPrint;

		internal OwnerDrawPageEventArgs(C1OwnerDrawPrint OdPrint)
		{
			odPrint = OdPrint;
		}

		#region Summary
		/// <summary>
		///		Returns the C1OwnerDrawPrint class associated with the OwnerDrawPage Event.
		///</summary>
		#endregion
		public C1OwnerDrawPrint OwnerDrawPrint
		{
			get{return odPrint;}
		}
	}


	// Summary:
	//     Provides data for the RowColChange Event.
	/// <include file='RowColChangeEventArgs.doc.xml' path='doc/members/member[@name="T:RowColChangeEventArgs"]/*'/>
	public class RowColChangeEventArgs : System.EventArgs 
	{
		private int lastRow;
		private int lastCol;

		internal RowColChangeEventArgs(int LastRow, int LastCol) 
		{
			lastRow = LastRow;
			lastCol = LastCol;
		}

		// Summary:
		//     Represents the last row that was active.
		public int LastRow 
		{
			get { return lastRow; }
		}

		// Summary:
		//     Represents the last Column that was active.
		public int LastCol 
		{
			get { return lastCol; }
		}
	}

	// Summary:
	//     Provides data for the UnboundColumnFetch Event.
	/// <include file='UnboundColumnFetchEventArgs.doc.xml' path='doc/members/member[@name="T:UnboundColumnFetchEventArgs"]/*'/>

	public class UnboundColumnFetchEventArgs : System.EventArgs 
	{
		private int row;
		private int col;
		/// <summary>
		/// Empty unless the four-argument constructor supplies a value or a handler assigns one;
		/// the three-argument constructor leaves it empty.
		/// </summary>
		private string val = string.Empty;
		C1DataColumn column;
		
		internal UnboundColumnFetchEventArgs(int Row, int Col, C1DataColumn Column)
		{
			row = Row;
			col = Col;
			column =  Column; 
		}
		
		internal UnboundColumnFetchEventArgs(int Row, int Col, C1DataColumn Column, string Val)
		{
			row = Row;
			col = Col;
			column =  Column; 
			val = Val;
		}

		// Represents the current row number.
		public int Row { get { return row; }}
		
		// Represents the current Column index.
		public int Col {get { return col; }}
		
		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DataColumn Column {get { return column; }}

		// Represents the value of the cell.
		public string Value 
		{
			get { return val; }
			set { val = value; }
		}
	}

	// Summary:
	//     Provides data for the ScrollTable and SplitChanged Events.
	/// <include file='SplitEventArgs.doc.xml' path='doc/members/member[@name="T:SplitEventArgs"]/*'/>
	public class SplitEventArgs : System.EventArgs 
	{
		private int splitIndex;

		internal SplitEventArgs(int SplitIndex) 
		{
			splitIndex = SplitIndex;
		}

		// Summary:
		//     Represents the current split's index.
		public int SplitIndex 
		{
			get { return splitIndex; }
		}
	}

	// Summary:
	//     Provides data for the FormatText Event.
	/// <include file='FormatTextEventArgs.doc.xml' path='doc/members/member[@name="T:FormatTextEventArgs"]/*'/>
	public class FormatTextEventArgs : System.EventArgs 
	{
		private int colIndex;
		private int row;
		private string value;
		C1DataColumn column;

		internal FormatTextEventArgs(int ColIndex, int Row, string Value, C1DataColumn Column) 
		{
			colIndex = ColIndex;
			row = Row;
			value = Value;
			column = Column;
		}

		// Summary:
		//     Represents the current ColIndex.
		public int ColIndex 
		{
			get { return colIndex; }
		}
	
		// Summary:
		//     Represents the current row.
		public int Row 
		{
			get { return row; }
		}

		// Summary:
		//     Represents the value of the cell.
		public string Value 
		{
			get { return value; }
			set { this.value = value; }
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DataColumn Column 
		{
			get { return column; }
		}
	}

	// Summary:
	//     Provides data for the FetchSellaRex and FetchSellaRexEvents.
	/// <include file='FetchStyleEventArgs.doc.xml' path='doc/members/member[@name="T:FetchSellaRexEventArgs"]/*'/>
	public class FetchSellaRexEventArgs : System.EventArgs 
	{
		SellaRexFlag condition;
		int split;
		int row;
		int col;
		Style sellaRex;
		C1DisplayColumn column;
		

		/// <summary>
		/// SellaRex has no setter, so a handler changes the cell's look by editing the Style
		/// object it is given, not by replacing it.
		/// </summary>
		internal FetchSellaRexEventArgs(SellaRexFlag Condition, int Split, int Row, int Col, Style SellaRex,  C1DisplayColumn Column) 
		{
			condition = Condition;
			split = Split;
			row = Row;
			col = Col;
			sellaRex = SellaRex;
			column = Column;
		}

		// Summary:
		//     Represents the condition of the cell.
		public SellaRexFlag Condition 
		{
			get { return condition; }
		}
		
		// Summary:
		//     Represents the split of the cell.
		public int Split 
		{
			get { return split; }
		}
	
		// Summary:
		//     Represents the row of the cell.
		public int Row 
		{
			get { return row; }
		}

		// Summary:
		//     Represents the Column index of the cell.
		public int Col 
		{
			get { return col; }
		}
	
		// Summary:
		//     Represents the Style of the cell.
		public Style SellaRex
		{
			get { return sellaRex; }
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get { return column; }
		}
	}

	// Summary:
	//     Provides data for the FetchGroupSellaRex event.
	/// <include file='FetchGroupStyleEventArgs.doc.xml' path='doc/members/member[@name="T:FetchGroupSellaRexEventArgs"]/*'/>

	public class FetchGroupSellaRexEventArgs : FetchSellaRexEventArgs
	{
		string groupText;
		int startRowIndex; 
		int endRowIndex;

		/// <summary>
		/// The start and end row indexes are passed through unchecked, with no rule tying them to
		/// Row.
		/// </summary>
		internal FetchGroupSellaRexEventArgs(SellaRexFlag Condition, int Split, int Row, int Col, Style SellaRex,  
			C1DisplayColumn Column, string GroupText, int StartRowIndex, int EndRowIndex) : 
			base(Condition, Split, Row, Col, SellaRex, Column)
		{
			groupText = GroupText;
			startRowIndex = StartRowIndex;
			endRowIndex = EndRowIndex;
		}

		#region Summary
		/// <summary>
		///     Represents the groupText that the current value is being grouped into.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "Value that the data is being grouped on." ) ] 
		public string GroupText 
		{
			get { return groupText; }
		}

		#region Summary
		/// <summary>
		///		Represents the index of the row where grouping began.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "First row index that is being grouped." ) ] 
		public int StartRowIndex
		{
			get { return startRowIndex; }
		}

		#region Summary
		/// <summary>
		///		Represents the index of the row where grouping ended.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "Last row index that is being grouped." ) ] 
		public int EndRowIndex
		{
			get { return endRowIndex; }
		}
	}

	// Summary:
	//     Provides data for the FetchRowStyle Event.

	/// <include file='RowStyleEventArgs.doc.xml' path='doc/members/member[@name="T:FetchRowStyleEventArgs"]/*'/>
	public class FetchRowStyleEventArgs : System.EventArgs
	{
		int split;
		int row; 
		Style style;

		/// <summary>
		/// Only the Style object's contents can be changed by a handler; the reference itself is
		/// read-only.
		/// </summary>
		internal FetchRowStyleEventArgs(int Split, int Row, Style Style)
		{
			split = Split;
			row = Row;
			style = Style;
		}

		// Summary:
		//     Represents the split involved in the Event.
		public int Split
		{
			get{return split;}
		}

		// Summary:
		//     Represents the row being affected by the Event.
		public int Row
		{
			get{return row;}
		}

		// Summary:
		//     Represents the Style object associated with the Event.
		public Style SellaRex
		{
			get{return style;}
		}
	}

	// Summary:
	//     Provides data for the BeforeColMove and AfterColMove Events.
	/// <include file='ColMoveEventArgs.doc.xml' path='doc/members/member[@name="T:ColMoveEventArgs"]/*'/>
	public class ColMoveEventArgs : System.EventArgs 
	{
		private int newPosition;
		private int colIndex;
		private bool cancel;
		C1DisplayColumn column;

		/// <summary>
		/// Cancel starts false. Position is the target position taken from the caller, and ColIndex
		/// is the column being moved.
		/// </summary>
		internal ColMoveEventArgs(int ColIndex, int Position, C1DisplayColumn Column) 
		{
			colIndex = ColIndex;
			newPosition = Position;
			column = Column;
		}

		// Summary:
		//     Represents the current position of the Column.
		public int Position 
		{
			get 
			{ 
				return newPosition; 
			}
		}

		// Summary:
		//     Represents the current index of the Column.
		public int ColIndex 
		{
			get 
			{ 
				return colIndex; 
			}
		}

		// Summary:
		//     Represents whether the Column moving should be cancel.
		public bool Cancel 
		{
			get 
			{ 
				return cancel; 
			}
			set 
			{ 
				cancel = value; 
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get 
			{ 
				return column;
			}
		}
	}
	
	// Summary:
	//     Provides data for the BeforeGroupColMove and AfterGroupColMove Events.
	/// <include file='GroupColMoveEventArgs.doc.xml' path='doc/members/member[@name="T:GroupColMoveEventArgs"]/*'/>
	public class GroupColMoveEventArgs :ColMoveEventArgs
	{
		C1DataColumn column;
		
		/// <summary>
		/// Keeps a C1DataColumn in its own field next to the base class's C1DisplayColumn, and the
		/// two are exposed through separate properties.
		/// </summary>
		internal GroupColMoveEventArgs( int ColIndex, int Position, C1DisplayColumn Column, C1DataColumn DataColumn):
			base(ColIndex, Position, Column)
		{
			this.column = DataColumn;
		}
		
		#region Summary
		/// <summary>
		///		Represents the current data column.
		///</summary>
		#endregion
		public C1DataColumn DataColumn
		{
			get { return column;}
		}
	}

	// Summary:
	//     Provides data for the FetchCellTips Event.
	/// <include file='FetchCellTips.doc.xml' path='doc/members/member[@name="T:FetchCellTipsEventArgs"]/*'/>
	public class FetchCellTipsEventArgs : System.EventArgs 
	{
		private int splitIndex;
		private int colIndex;
		private int row;
		private string cellTip;
		private Style tipStyle;
		private bool cellFullyDisplayed;
		C1DisplayColumn column;

		/// <summary>
		/// CellTip is the starting tip text and a handler may replace it; TipStyle can only be
		/// changed through the Style object's contents.
		/// </summary>
		internal FetchCellTipsEventArgs(int SplitIndex, int ColIndex, int Row, string CellTip, 
			bool CellFullyDisplayed, Style TipStyle, C1DisplayColumn Column) 
		{
			splitIndex = SplitIndex;
			colIndex = ColIndex;
			row = Row;
			cellTip = CellTip;
			cellFullyDisplayed = CellFullyDisplayed;
			tipStyle = TipStyle;
			column = Column;
		}
		
		// Summary:
		//     Represents the split being affected.
		public int SplitIndex 
		{
			get 
			{ 
				return splitIndex; 
			}
		}
		
		// Summary:
		//     Represents the col being affected by the Event.
		public int ColIndex 
		{
			get 
			{ 
				return colIndex; 
			}
		}
	
		// Summary:
		//     Represents the current row being affected by the Event.
		public int Row 
		{
			get 
			{ 
				return row; 
			}
		}

		// Summary:
		//     Represents the StringValue associated with the Event.
		public string CellTip 
		{
			get 
			{ 
				return cellTip; 
			}
			set 
			{ 
				cellTip = value; 
			}
		}

		// Summary:
		//     Returns whether the selected cell is fully displayed.
		public bool FullyDisplayed 
		{
			get 
			{ 
				return cellFullyDisplayed; 
			}
		}

		// Summary:
		//     Represents the Style of the cell.
		public Style TipStyle 
		{
			get
			{ 
				return tipStyle; 
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get 
			{
				return column;
			}
		}
	}

	// Summary:
	//     Provides data for the BeforeBandColMove Event.
	/// <include file='BandEventArgs.doc.xml' path='doc/members/member[@name="T:BandEventArgs"]/*'/>
	#region BetaCodeHide
	public class BandEventArgs:System.EventArgs
	{
		private int band;
		private bool cancel;
		
		/// <summary>
		/// Cancel starts false, so the band operation goes ahead unless a handler sets it.
		/// </summary>
		internal BandEventArgs(int Band)
		{
			this.band = Band;
		}

		// Summary:
		//     Represents the current Band index.
		public int Band
		{
			get{return band;}
		}
		
		// Summary:
		//     Represents whether the proposed operation should be cancel.
		public bool Cancel
		{
			get{return cancel;}
			set{cancel = value;}
		}
	}
	#endregion

	// Summary:
	//     Provides data for the FetchScrollTips event.
	/// <include file='FetchScrollTips.doc.xml' path='doc/members/member[@name="T:FetchScrollTipsEventArgs"]/*'/>
	public class FetchScrollTipsEventArgs : System.EventArgs 
	{
		/// <summary>
		/// The tip text starts empty and is only filled in by a handler through the ScrollTip
		/// setter; the constructor never sets it.
		/// </summary>
		private string scrollTip = string.Empty;
		private int splitIndex;
		private int colIndex;
		private int row;
		private ScrollBarEnum scrollBar;
		private Style tipStyle;
		C1DisplayColumn column;

		internal FetchScrollTipsEventArgs(int SplitIndex, int ColIndex, int Row, ScrollBarEnum ScrollBar, Style TipStyle, C1DisplayColumn Column) 
		{
			splitIndex = SplitIndex;
			colIndex = ColIndex;
			row = Row;
			scrollBar = ScrollBar;
			column = Column;
			tipStyle = TipStyle;
		}

		// Summary:
		//     Represents the split being affected.
		public int SplitIndex 
		{
			get 
			{ 
				return splitIndex; 
			}
		}

		// Summary:
		//     Represents the col being affected by the Event.
		public int ColIndex 
		{
			get 
			{ 
				return colIndex; 
			}
		}

		// Summary:
		//     Represents the current row.
		public int Row 
		{
			get 
			{ 
				return row; 
			}
		}

		// Summary:
		//     Represents the scroll bar being affected by the Event.
		public ScrollBarEnum ScrollBar 
		{
			get 
			{ 
				return scrollBar; 
			}
		}

		// Summary:
		//     Represents the ScrollTip being affected by the Event.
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

		// Summary:
		//     Gets the Style of the ScrollTip.
		public Style TipStyle 
		{
			get 
			{ 
				return tipStyle; 
			}
		}

		#region Summary
		/// <summary>
		///		Represents the current Column.
		///</summary>
		#endregion
		public C1DisplayColumn Column 
		{
			get 
			{
				return column;
			}
		}
	}

	// Summary:
	//     Provides data for the RowFilter, AfterRowFilter, and DialogFilter Events.
	/// <include file='FilterEventArgs.doc.xml' path='doc/members/member[@name="T:FilterEventArgs"]/*'/>
	public class FilterEventArgs : System.EventArgs
	{
		/// <summary>
		/// The empty-string default is overwritten by the only constructor, so Condition can still
		/// be null if the caller passes null.
		/// </summary>
		string condition = string.Empty;

		internal FilterEventArgs(string Condition)
		{
			condition = Condition;
		}

		// Summary:
		//     Represents the complete filter string assigned to or resulting from assignment to 
		//     the FilterText property.
		public string Condition 
		{
			get 
			{
				return condition;
			}
		}
	}

	// Summary:
	//     Provides data for the Error event.

	/// <include file='ErrorEventArgs.doc.xml' path='doc/members/member[@name="T:ErrorEventArgs"]/*'/>
	public class ErrorEventArgs :System.EventArgs
	{
		private System.Exception exception;
		private bool handled;
		private bool continueFlag;

		/// <summary>
		/// Handled and Continue both start false; the exception is fixed once the event is raised.
		/// </summary>
		internal ErrorEventArgs(System.Exception Exception) 
		{
			this.exception = Exception;
		}

		#region Summary
		/// <summary>
		///		Represents the exception which caused the Event to be raised.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "The exception which caused the Event to be raised." ) ] 
		public System.Exception Exception 
		{
			get { return exception; }
		}

		#region Summary
		/// <summary>
		///		Represents whether the exception has been handled.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "True if the exception has been handled." ) ] 
		public bool Handled 
		{
			get { return handled; }
			set { handled = value; }
		}

		#region Summary
		/// <summary>
		///		Represents whether the program should continue as if no exception were raised. 
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "True to continue as if no exception was raised." ) ] 
		public bool Continue 
		{
			get { return continueFlag; }
			set { continueFlag = value; }
		}
	}

	// Summary:
	//     Provides data for the FetchRowText Event.
	/// <include file='GroupTextEventArgs.doc.xml' path='doc/members/member[@name="T:GroupTextEventArgs"]/*'/>
	public class GroupTextEventArgs :System.EventArgs 
	{		
		private C1DisplayColumn column;

		private RowTypeEnum rowType;
		private string groupText;
		private string text;
		private int startRowIndex;
		private int endRowIndex;
		
		/// <summary>
		/// Text is the only value a handler can replace; GroupText, the row type and the row range
		/// stay read-only.
		/// </summary>
		internal GroupTextEventArgs(C1DisplayColumn Column, RowTypeEnum RowType, string GroupText, string Text, int StartRowIndex, int EndRowIndex)
		{
			this.column = Column;
			this.rowType = RowType;
			this.groupText = GroupText;
			this.text = Text;
			this.startRowIndex = StartRowIndex;
			this.endRowIndex = EndRowIndex;
		}

		#region Summary
		/// <summary>
		///		Represents the text displayed in the group heading. 
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "Custom text for the grouped row." ) ] 
		public string Text 
		{
			get { return text; }
			set { text = value; }
		}

		#region Summary
		/// <summary>
		///     Represents the GroupText that the current value is being grouped into.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "Value that the data is being grouped on." ) ] 
		public string GroupText 
		{
			get { return groupText; }
		}

		#region Summary
		/// <summary>
		///     Represents the column that the data is being grouped into.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "Column that is being grouped." ) ] 
		public C1DisplayColumn Col
		{
			get { return column; }
		}

		#region Summary
		/// <summary>
		///		Represents whether the row being grouped is a data row or a total row.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "Type of row being grouped." ) ] 
		public RowTypeEnum RowType
		{
			get { return rowType; }
		}

		#region Summary
		/// <summary>
		///		Represents the index of the row where grouping began.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "First row index that is being grouped." ) ] 
		public int StartRowIndex
		{
			get { return startRowIndex; }
		}

		#region Summary
		/// <summary>
		///		Represents the index of the row where grouping ended.
		///</summary>
		#endregion
		[ Documentation.ItemDocumentation( "Last row index that is being grouped." ) ] 
		public int EndRowIndex
		{
			get { return endRowIndex; }
		}
	}

	// Summary:
	//     Provides data for the GroupInterval Event.
	/// <include file='GroupIntervalEventArgs.doc.xml' path='doc/members/member[@name="T:GroupIntervalEventArgs"]/*'/>
	public class GroupIntervalEventArgs:System.EventArgs 
	{

		private int row;
		private object value;
		C1DisplayColumn column;

		/// <summary>
		/// Value has a setter, so a handler can replace the value the grid groups this row on.
		/// </summary>
		internal GroupIntervalEventArgs(int Row, C1DisplayColumn Col, object Val)
		{
			column = Col;
			row = Row;
			value = Val;
		}

		// Summary:
		//     Represents the value of the cell being grouped.
		public object Value 
		{
			get { return value; }
			set { this.value = value; }
		}

		// Summary:
		//     Represents the current column.
		public C1DisplayColumn Col 
		{
			get { return column; }
		}

		// Summary:
		//     Represents the current row.
		public int Row 
		{
			get { return row; }
		}
	}

	// Summary:
	//     Represents a GroupRow. This class determines whether a row is a GroupRow or a
	//     total row.
	/// <include file='GroupRow.doc.xml' path='doc/members/member[@name="T:GroupRow"]/*'/>
	public class GroupRow : C1.Win.C1TrueDBGrid.BaseGrid.ViewRow
	{
		private bool opened;
		/// <summary>
		/// Starts as an empty string rather than null, so GroupedText is not null unless a
		/// constructor passes null in.
		/// </summary>
		internal string groupedText = string.Empty;
		/// <summary>
		/// -1 marks an index not yet set; both indexes keep this value unless the five-argument
		/// constructor or the copy constructor assigns them.
		/// </summary>
		internal int startIndex = -1;
		internal int endIndex = -1;
		/// <summary>
		/// -1 until a constructor sets it, so Level reads -1 on a row built only through the base
		/// class defaults.
		/// </summary>
		internal int level = -1;
		///<exclude/>
		internal System.Collections.Hashtable groupTable = new System.Collections.Hashtable();
		///<exclude/>
		internal System.Collections.Hashtable rowTable = new System.Collections.Hashtable();
		
		///<exclude/>
		internal C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList childRows;
		/// <summary>
		/// Only consulted when it is FooterRow; any other value stored here is replaced by the
		/// collapsed or expanded state in RowType.
		/// </summary>
		internal RowTypeEnum rowType;

		
		///<exclude/>
		internal GroupRow(int start, int end, string grouptext, int level, RowTypeEnum rowType)
		{
			// The start and end indexes are stored as given, with no check that start is not
			// greater than end; a reversed pair makes Count zero or negative.
			this.startIndex = start;
			this.endIndex = end;
			this.groupedText = grouptext;
			this.level = level;
			this.rowType = rowType;
		}

		#region Summary
		/// <summary>
		///     Represents whether the GroupRow is currently open or closed.
		///</summary>
		#endregion
		internal bool Opened 
		{
			// Starts false, so a new group row reports CollapsedGroupRow until it is opened.
			get { return opened; }
			set
			{ opened = value; }
		}

		///<exclude/>
		internal GroupRow(GroupRow original) : base(original)
		{
			this.startIndex = original.startIndex;
			this.endIndex = original.endIndex;
			this.groupedText = original.groupedText;
			this.level = original.level;
			this.rowType = original.rowType;
			// The copy gets its own ViewRowList built from the original's child rows, so adding or
			// removing rows in the clone's list does not change the original's list. groupTable
			// and rowTable are not copied here; the clone starts with empty tables.
			childRows = new C1.Win.C1TrueDBGrid.BaseGrid.ViewRowList(null, original.childRows);
			// Reads through the Opened property rather than the field; both give the same value
			// because the property has no logic of its own.
			this.opened = original.Opened;
		}

		///<exclude/>
		internal override C1.Win.C1TrueDBGrid.BaseGrid.ViewRow Clone()
		{
			// Clone goes through the copy constructor, so anything that constructor leaves out is
			// also missing from every clone.
			return new GroupRow(this);
		}

		///<exclude/>
		public override C1.Win.C1TrueDBGrid.RowTypeEnum RowType
		{
			get
			{
				// A footer row always reports FooterRow whatever its open state; every other group
				// row reports CollapsedGroupRow or ExpandedGroupRow from Opened, so the stored
				// rowType is only consulted for the footer case.
				if(this.rowType == C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow)
					return C1.Win.C1TrueDBGrid.RowTypeEnum.FooterRow;
				else if(!this.Opened)
					return C1.Win.C1TrueDBGrid.RowTypeEnum.CollapsedGroupRow;
				else 
					return C1.Win.C1TrueDBGrid.RowTypeEnum.ExpandedGroupRow;
			}
		}

		#region Summary
		/// <summary>
		///     Represents the text that is in the group row.
		///</summary>
		#endregion
		public string GroupedText
		{
			get{return this.groupedText;}
		}

		#region Summary
		/// <summary>
		///		Represents the level of the group row.
		///</summary>
		#endregion
		public int Level
		{
			get{return this.level;}
		}

		#region Summary
		/// <summary>
		///	    Represents the index in the TrueDBGrid's datasource of the first actual data row that belongs to the grouped row.
		///</summary>
		#endregion
		public int StartIndex 
		{
			get {return this.startIndex;}
		}

		#region Summary
		/// <summary>
		///		Represents the index in the TrueDBGrid's datasource of the last actual data row that belongs to the grouped row.
		///</summary>
		#endregion
		public int EndIndex 
		{
			get {return this.endIndex;}
		}

		#region Summary
		/// <summary>
		///		Represents the number of rows that are grouped into a GroupRow.
		///</summary>
		#endregion
		public int Count
		{
			// Inclusive range, so a group whose first and last data rows are the same index counts
			// 1; for example StartIndex 4 and EndIndex 9 give 6. While both indexes still hold
			// their -1 defaults the count is 1, not 0.
			get{return this.endIndex - this.startIndex + 1;}
		}
	}
}
