// Written from the grid's callers: the enums that its files name and no part of this assembly declares.
// Those the list control (104_C1's Enums.cs, the same product family) also has keep the list's members and values;
// the members only the grid names follow them.
using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Defines behavior of the grid to adjust it's actual Width depending on the Width property and the size of cells.
	/// </summary>
	public enum SizeModeEnum
	{
		/// <summary>
		/// The width of the grid expands/contracts on the space available in the client.
		/// Three of the member variants are used also for combo-lists in spreadsheets and drop-down lists.
		/// </summary>
		Scalable            = 0,
		/// <summary>
		/// The width specified in Width property persists in both grids and combo-lists.
		/// </summary>
		Exact				= 1, 
		/// <summary>
		/// The width of an opened grid is expanded to achieve a specified number of columns displayed.
		/// </summary>
		NumberOfColumns		= 2,
	}

	/// <summary>
	/// Specifies how text and dividing lines appear in a tool window.
	/// </summary>
	public enum FlatModeEnum
	{
		/// <summary>
		/// Standard dividing lines.
		/// </summary>
		Standard			 = 0,
		/// <summary>
		/// No dividing lines. The tool window is flat.
		/// </summary>
		Flat				 = 1,
		/// <summary>
		/// Popup dividing lines. The tool window is flat.
		/// </summary>
		Popup				 = 2,
		/// <summary>
		/// System dividing lines.
		/// </summary>
		System				 = 3,
		/// <summary>
		/// The system look (the name the arrow painter tests).
		/// </summary>
		Native = System
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum AggregateEnum
	{
		None,
		Sum,
		Count,
		Average,
		Max,
		Min,
		VarPop,
		StdPop,
		Var,
		Std,
		Custom,
	}

	/// <summary>
	/// Row selectors appear at the left edge of a row. The "selector" is a marker that indicates the current row or selected rows.
	/// </summary>
	public enum RowSelectorEnum
	{
		/// <summary>
		/// Each row contains a selector.
		/// </summary>
		AllRows				 = 0,
		/// <summary>
		/// Only selected rows contain a selector.
		/// </summary>
		SelectedRows		 = 1,
		/// <summary>
		/// The selector displays only on the current row.
		/// </summary>
		CurrentRow			 = 2
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum GroupIntervalEnum
	{
		Default,
		Alphabetical,
		Date,
		DateSpan,
		Month,
		Year,
		Custom,
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum GroupPositionEnum
	{
		HeaderAndFooter,
		Header,
		Footer,
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum OutlineModeEnum
	{
		StartCollapsed,
	}

	/// <summary>
	/// Defines vertical size of the rows of a grid.
	/// </summary>
	public enum RowSizingEnum
	{
		/// <summary>
		/// No row sizing.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Resize grid rows using the right mouse button.
		/// </summary>
		AllRows				 = 1,
		/// <summary>
		/// Resize grid rows using the left mouse button.
		/// </summary>
		IndividualRows		 = 2,
		/// <summary>
		/// No row sizing (the name the views test).
		/// </summary>
		NoRows = None,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		NotAllowed,
	}

	/// <summary>
	/// Defines border styles for the grid.
	/// </summary>
	public enum BorderTypeEnum
	{
		/// <summary>
		/// None (BorderStyleEnum.NoBorder).
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Flat (BorderStyleEnum.FixedSingle).
		/// </summary>
		Flat				 = 1,
		/// <summary>
		/// Raised (BorderStyleEnum.Raised).
		/// </summary>
		Raised				 = 2,
		/// <summary>
		/// Inset (BorderStyleEnum.Inset).
		/// </summary>
		Inset				 = 3,
		/// <summary>
		/// Groove (BorderStyleEnum.Engraved).
		/// </summary>
		Groove				 = 4,
		/// <summary>
		/// Fillet (BorderStyleEnum.Etched).
		/// </summary>
		Fillet				 = 5,
		/// <summary>
		/// RaisedBevel (BorderStyleEnum.Emboss).
		/// </summary>
		RaisedBevel			 = 6,
		/// <summary>
		/// InsetBevel (BorderStyleEnum.Bump).
		/// </summary>
		InsetBevel			 = 7,
	}

	/// <summary>
	/// Constants that specify a different part of the cell.
	/// </summary>
	[Flags]
	public enum SellaRexFlag
	{
		/// <summary>
		/// An ordinary data cell.
		/// </summary>
		NormalCell		 = 0,
		/// <summary>
		/// The current data cell.
		/// </summary>
		CurrentCell		 = 1,
		/// <summary>
		/// The current highlighted row.
		/// </summary>
		MarqueeRow		 = 2,
		/// <summary>
		/// The highlighted (selected) non-current rows.
		/// </summary>
		SelectedRow		 = 8,
		/// <summary>
		/// All cells.
		/// </summary>
		AllCells		 = CurrentCell | MarqueeRow | SelectedRow,
		/// <summary>
		/// A normal cell (the name the cell conditions test).
		/// </summary>
		Normal = NormalCell,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		UpdatedCell,
	}

	/// <summary>
	/// Presentation scroll bar style.
	/// </summary>
	public enum ScrollBarStyleEnum
	{
		/// <summary>
		/// Scroll bar never appears.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Scroll bar appear even if no scrolling is possible.
		/// </summary>
		Always				 = 1,
		/// <summary>
		/// Scroll bar appear only if scrolling is possible.
		/// </summary>
		Automatic			 = 2
	}

	/// <summary>
	/// Defines the alignment mode for a column's content within a header cell.
	/// </summary>
	public enum AlignHorzEnum 
	{
		/// <summary>
		/// Contents are aligned closest to the image indicated by the ForeGround attribute..
		/// </summary>
		General = 0,
		/// <summary>
		/// Contents are aligned close to the edge where eastern Asian characters begin.
		/// </summary>
		Near = 1,
		/// <summary>
		/// Contents are aligned evenly on each side of the cell.
		/// </summary>
		Center = 2,
		/// <summary>
		/// Contents are aligned close to the western Asian characters.
		/// </summary>
		Far = 3,
		/// <summary>
		/// Contents are stretched across the cell area..
		/// </summary>
		Justify = 4,
		/// <summary>
		/// Left aligned (the name the column editor uses for Near).
		/// </summary>
		Left = Near,
		/// <summary>
		/// Right aligned (the name the column editor uses for Far).
		/// </summary>
		Right = Far
	}

	/// <summary>
	/// Ascending or descending order.
	/// </summary>
	public enum SortDirEnum
	{
		/// <summary>
		/// Do not sort.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Ascending order.
		/// </summary>
		ASC					 = 1,
		/// <summary>
		/// Descending order.
		/// </summary>
		DESC				 = 2,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		Ascending,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		Descending,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		NONE = None,
	}

	/// <summary>
	/// Specifies the select record relation states.
	/// </summary>
	public enum RelationState
	{
		/// <summary>
		/// The parent tag is currently not selected in the taglist.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// The parent tag is currently selected in the taglist.
		/// </summary>
		Parent				 = 1,
		/// <summary>
		/// There is a child tag currently selected in the taglist.
		/// </summary>
		Child				 = 2,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		Normal,
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum DropdownWidthEnum
	{
		Column,
		Default,
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum RowTypeEnum
	{
		FooterRow,
		ExpandedGroupRow,
		CollapsedGroupRow,
		DataRow,
	}

	/// <summary>
	/// Values that specify the vertical alignment of text.
	/// </summary>
	public enum AlignVertEnum 
	{
		/// <summary>
		/// Contents are aligned closest to the cell’s top edge.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Contents are aligned evenly between the top and bottom of the cell.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Contents are aligned closest to the cell’s bottom edge.
		/// </summary>
		Bottom = 2
	}

	/// <summary>
	/// Defines values that specify justification of background pictures.
	/// </summary>
	public enum BackgroundPictureDrawModeEnum
	{
		/// <summary>
		/// Draws a background picture in the upper-left corner of each data cell.
		/// </summary>
		Center = 5,
		/// <summary>
		/// Draws one or more copies of a background picture to fill the data cell area.
		/// The number of copies depends on the picture and cell size.
		/// </summary>        
		Tile = 8,
		/// <summary>
		/// Draws a background picture scaled up and down to fit the cell size.
		/// </summary>
		Stretch = 7,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		Fill,
	}

	/// <summary>
	/// Specifies the location of the picture relative to the text in the buttons' background.
	/// </summary>
	public enum ForeGroundPicturePositionEnum
	{
		/// <summary>
		/// The image hugs the top or left, depending on the orientation of the tab.
		/// </summary>
		Near				 = 0,
		/// <summary>
		/// The image hugs the bottom or right, depending on the orientation of the tab.
		/// </summary>
		Far					 = 1,
		/// <summary>
		/// The image hugs the left, regardless of the orientation of the tab.
		/// </summary>
		LeftOfText			 = 2,
		/// <summary>
		/// The image hugs the right, regardless of the orientation of the tab.
		/// </summary>
		RightOfText			 = 3,
		/// <summary>
		/// The image hugs the top, regardless of the orientation of the tab.
		/// </summary>
		TopOfText			 = 4,
		/// <summary>
		/// The image hugs the bottom, regardless of the orientation of the tab.
		/// </summary>
		BottomOfText		 = 5,
		/// <summary>
		/// No text.
		/// </summary>
		PictureOnly			 = 6,
		/// <summary>
		/// No image.
		/// </summary>
		TextOnly			 = 7
	}

	/// <summary>
	/// Defines cell types.
	/// </summary>
	public enum CellCondEnum
	{
		/// <summary>
		/// Barcode.
		/// </summary>
		CCOND_STATUS	 = 0,
		/// <summary>
		/// RegEx.
		/// </summary>
		CCOND_REGEX = 1
	}

	/// <summary>
	/// Specifies the direction and style of the gradient used to draw background colors.
	/// </summary>
	public enum GradientModeEnum
	{
		/// <summary>
		/// There is no gradient.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// The gradient is perpendicular to the draw direction.
		/// </summary>
		BackwardDiagonal	 = 1,
		/// <summary>
		/// The gradient is in line with the draw direction.
		/// </summary>
		ForwardDiagonal		 = 2,
		/// <summary>
		/// The gradient is horizontal to the draw direction.
		/// </summary>
		Horizontal			 = 3,
		/// <summary>
		/// The gradient is vertical to the draw direction.
		/// </summary>
		Vertical			 = 4
	}

	/// <summary>
	/// Specifies which scroll bar this method applies to.
	/// </summary>
	public enum ScrollBarEnum
	{
		/// <summary>
		/// Horizontal scroll bar.
		/// </summary>
		Horizontal			 = 1,
		/// <summary>
		/// Vertical scroll bar.
		/// </summary>
		Vertical			 = 2
	}

	/// <summary>
	/// Specifies the style of border. Style LineStyleEnum.Raised and LineStyleEnum.Inset.
	/// </summary>
	public enum LineStyleEnum
	{
		/// <summary>
		/// Border does not draw.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Plain border draws in background color.
		/// </summary>
		Single				 = 1,
		/// <summary>
		/// Double border draws in background color (outside ) and white (inside ).
		/// </summary>
		Double				 = 2,
		/// <summary>
		/// Raised border creates the illusion that the border is above the background.
		/// </summary>
		Raised				 = 3,
		/// <summary>
		/// Inset border creates the illusion that the border is lower than the background.
		/// </summary>
		Inset				 = 4
	}

	/// <summary>
	/// Specifies how the cell displays a Boolean value.
	/// </summary>
	public enum PresentationEnum
	{
		/// <summary>
		/// Normal representation, with text "True" or "False" in the cell.
		/// </summary>
		Normal				 = 0,
		/// <summary>
		/// Radio button.
		/// </summary>
		RadioButton			 = 1,
		/// <summary>
		/// Check box.
		/// </summary>
		CheckBox			 = 2,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		ComboBox,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		SortedComboBox,
	}

	/// <summary>
	/// PointAtEnum contains the different regions of the control so it can be determined where the user clicked.
	/// </summary>
	public enum PointAtEnum
	{
		/// <summary>
		/// The datagrid is empty,there are no rows.
		/// </summary>
		NotInList				 = 0,
		/// <summary>
		/// The grid caption.
		/// </summary>
		AtCaption				 = 1,
		/// <summary>
		/// The grid split headers.
		/// </summary>
		AtSplitHeader			 = 2,
		/// <summary>
		/// The grid split size box.
		/// </summary>
		AtSplitSizeBox			 = 3,
		/// <summary>
		/// The selected grid rows.
		/// </summary>
		AtRowSelect				 = 4,
		/// <summary>
		/// The grid rows size.
		/// </summary>
		AtRowSize				 = 5,
		/// <summary>
		/// The grid column header.
		/// </summary>
		AtColumnHeader			 = 6,
		/// <summary>
		/// The grid column footer.
		/// </summary>
		AtColumnFooter			 = 7,
		/// <summary>
		/// The grid columns size.
		/// </summary>
		AtColumnSize			 = 8,
		/// <summary>
		/// The grid data area.
		/// </summary>
		AtDataArea				 = 9,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		AtGroupHeader,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		AtGroupArea,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		NotInGrid,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		AtEmptyColumn,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		AtEmptyRow,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		AtAddNewRow,
	}

	/// <summary>
	/// The marquee style.
	/// </summary>
	public enum MarqueeEnum 
	{
		/// <summary>
		/// Draws a dotted rectangle around the cell in the current row.
		/// </summary>
		DottedCellBorder = 0,
		/// <summary>
		/// Draws a solid rectangle around the cell in the current row. 
		/// </summary>
		SolidCellBorder = 1,
		/// <summary>
		/// Shades the current cell. 
		/// </summary>
		HighlightCell = 2,
		/// <summary>
		/// Shades the current row.
		/// </summary>
		HighlightRow = 3,
		/// <summary>
		/// Shades the current row and raises both to the current cell.
		/// </summary>
		HighlightRowRaiseCell = 4,
		/// <summary>
		/// No highlighting.
		/// </summary>
		NoMarquee = 5,

		//--------------------------------------------------
		// Extensions
		//--------------------------------------------------
		/// <summary>
		/// Floating cell editor (not supported).
		/// </summary>
		FloatingEditor = 6,
		/// <summary>
		/// Draws a dotted line around the current row (not supported). 
		/// </summary>
		DottedRowBorder,
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum MultiSelectEnum
	{
		Simple,
		Extended,
		None,
	}

	/// <summary>
	/// Controls presentation tab press.
	/// </summary>
	public enum TabActionEnum
	{
		/// <summary>
		/// Go to navigation between controls.
		/// </summary>
		ControlNavigation	 = 0,
		/// <summary>
		/// Go to navigation between columns.
		/// </summary>
		ColumnNavigation	 = 1,
		/// <summary>
		/// Go to navigation between grids.
		/// </summary>
		GridNavigation		 = 2
	}

	/// <summary>
	/// The type of data view.
	/// </summary>
	public enum DataViewEnum
	{
		/// <summary>
		/// Normal view.
		/// </summary>
		Normal				 = 0,
		/// <summary>
		/// New multiple lines.
		/// </summary>
		MultipleLines		 = 1,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		GroupBy,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		Form,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		Inverted,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		MultipleLinesFixed,
		/// <summary>
		/// Named by the grid's callers.
		/// </summary>
		Hierarchical,
	}

	/// <summary>
	/// The members the grid's code names.
	/// </summary>
	public enum DirectionAfterEnterEnum
	{
		MoveRight,
		MoveNone,
		MoveLeft,
		MoveDown,
		MoveUp,
	}
	/// <summary>
	/// How a column merges adjacent cells of equal value: not at all, freely, or only within the merged cells of the
	/// column to its left (the members that 131's ColumnMergeTypeConverter and the grid's views name; a stored
	/// Boolean True reads as Free).
	/// </summary>
	public enum ColumnMergeEnum
	{
		None,
		Free,
		Restricted,
	}
}
