using System;

namespace C1.Win.C1List
{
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
	/// Values that specify the alignment of both pictures and small icons.
	/// </summary>
	internal enum Alignment 
	{
		/// <summary>
		/// The content is aligned on the left.
		/// </summary>
		Left = 0,
		/// <summary>
		/// The content is centered horizontally along the bottom of the control's display area.
		/// </summary>
		Right = 1,
		/// <summary>
		/// The content is centered along the top of the control's display area.
		/// </summary>
		Center = 2,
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
		Stretch = 7
	}

	/// <summary>
	/// Defines the border style for multiple file views
	/// </summary>
	internal enum BorderStyleEnum 
	{
		/// <summary>
		/// No border (BorderType.None).
		/// </summary>
		None = 0,
		/// <summary>
		/// Fixed single line (BorderType.Flat).
		/// </summary>
		Fixed = 1,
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
	/// Defines cell types.
	/// </summary>
	internal enum CellCondEnum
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
	/// Style for cell for which the PushButton method is returned TRUE.
	/// </summary>
	[Flags]
	[Serializable]
	internal enum ButtonStateEnum
	{
		/// <summary>
		/// Normal is 0, meaning no flag is set. Test it with ==, since (x &amp; Normal) is always 0
		/// and HasFlag(Normal) is always true. The enum is Serializable, so renumbering a flag
		/// changes how stored values decode.
		/// </summary>
		Normal							 = 0x0000,
		/// <summary>
		/// Flags start at 0x0100, so the low byte is never used. 0x0800 and 0x2000 have no name
		/// here.
		/// </summary>
		Inactive						 = 0x0100,
		Pushed							 = 0x0200,
		Checked							 = 0x0400,
		Hover							 = 0x1000,
		Flat							 = 0x4000,
		/// <summary>
		/// All = 0x0100 | 0x0200 | 0x0400 | 0x1000 | 0x4000 = 0x5700. A newly added flag is not
		/// part of All unless it is added here too.
		/// </summary>
		All								 = Inactive | Pushed | Checked | Hover | Flat,
		/// <summary>
		/// The button stays pushed in (nothing sets it here).
		/// </summary>
		Fixed = 0x0800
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
		Normal = NormalCell
	}

	/// <summary>
	/// Specifies how ToolTips appear over grid cells.
	/// </summary>
	public enum CellTipEnum
	{
		/// <summary>
		/// No cell tips.
		/// </summary>
		NoCellTips			 = 0,
		/// <summary>
		/// Anchored cell tips.
		/// </summary>
		Anchored			 = 1,
		/// <summary>
		/// Floating cell tips.
		/// </summary>
		Floating			 = 2
	}

	/// <summary>
	/// Combo box styles.
	/// </summary>
	public enum ComboStyleEnum
	{
		/// <summary>
		/// Drop-down combo box.
		/// </summary>
		DropdownCombo		 = 0,
		/// <summary>
		/// Simple combo box.
		/// </summary>
		SimpleCombo			 = 1,
		/// <summary>
		/// Drop-down list.
		/// </summary>
		DropdownList		 = 2
	}

	/// <summary>
	/// Specifies the data reassignment behavior.
	/// </summary>
	public enum DataModeEnum
	{
		/// <summary>
		/// Normal binding.
		/// </summary>
		Normal				 = 0,
		/// <summary>
		/// Allow additions code behind method.
		/// </summary>
		AddItem				 = 1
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
		MultipleLines		 = 1
	}

	/// <summary>
	/// There is no access modifier, so this enum is internal. Values are explicit, so reordering
	/// the lines does not change them.
	/// </summary>
	enum DirectionAfterEnterEnum
	{
		/// <summary>
		/// MoveNone is 0, the value of a field that was never set.
		/// </summary>
		MoveNone			 = 0,
		/// <summary>
		/// Values 1 to 4 go clockwise from Right: Right, Down, Left, Up.
		/// </summary>
		MoveRight			 = 1,
		MoveDown			 = 2,
		MoveLeft			 = 3,
		MoveUp			 = 4,
	}

	/// <summary>
	/// Specifies how drags are performed.
	/// </summary>
	public enum DragModeEnum
	{
		/// <summary>
		/// Drag and drop is initiated automatically.
		/// </summary>
		Automatic			 = 0,
		/// <summary>
		/// Drag and drop must be initiated by calling DoDragDrop.
		/// </summary>
		Manual				 = 1
	}

	/// <summary>
	/// DropDownForm option flags.
	/// </summary>
	[Flags]
	internal enum DropDownFormOptionsFlags 
	{
		/// <summary>
		/// Disable dropdown focus receiving.
		/// </summary>
		None				 = 0x00,
		/// <summary>
		/// Enable dropdown focus receiving.
		/// </summary>
		Focusable			 = 0x01,
		/// <summary>
		/// Horizontal size is fixed. Width must be setted by caller.
		/// </summary>
		FixedWidth			 = 0x02,
		/// <summary>
		/// Vertical size is fixed. Height must be setted by caller.
		/// </summary>
		FixedHeight			 = 0x04,
		/// <summary>
		/// Complete editing, even if the list is not dropped.
		/// </summary>
		AlwaysPostChanges	 = 0x08,
		/// <summary>
		/// Do not cancel editing after pressing the Escape key.
		/// </summary>
		NoCancelOnEscape	 = 0x10,
		/// <summary>
		/// Do not complete editing after pressing the Enter key.
		/// </summary>
		NoPostOnEnter		 = 0x20,
		/// <summary>
		/// Autoresize the control when necessary.
		/// </summary>
		AutoResize			 = 0x40,
		/// <summary>
		/// Horizontal and vertical sizes are fixed.
		/// </summary>
		FixedSize			 = (FixedWidth|FixedHeight),
	}

	/// <summary>
	/// Specifies how drops are performed.
	/// </summary>
	public enum DropModeEnum
	{
		/// <summary>
		/// Drop and drop is initiated automatically.
		/// </summary>
		Automatic			 = 0,
		/// <summary>
		/// Drop and drop must be processed by handling individual events.
		/// You will then receive drag and drop events, and will be responsible for processing them.
		/// </summary>
		Manual				 = 1
	}

	/// <summary>
	/// Describes all possible ways to attach a drop-down window to a control.
	/// </summary>
	public enum DropdownPositionEnum
	{
		/// <summary>
		/// Automatically selects a position based upon the current position of other elements on the screen.
		/// </summary>
		DefaultPosition		 = 0,
		/// <summary>
		/// Depending on the position on the screen, the drop-down window should drop to right or left and down.
		/// <para>o      o      *      *    | | </para>
		/// <para>   o       or      *     | | </para>
		/// <para>o      o      *      *    | | </para>
		/// </summary>
		RightDown			 = 1,
		/// <summary>
		/// Depending on the position on the screen, the drop-down window should drop to right or left and up.
		/// <para>o      o      *      *    |-|</para>
		/// <para>   o       or      *    _| |_</para>
		/// <para>o      o      *      *</para>
		/// </summary>
		RightUp				 = 2,
		/// <summary>
		/// Depending on the position on the screen, the drop-down window should drop to left and down.
		/// <para>o      o      *      *     | |</para>
		/// <para>   o       or      *     | |</para>
		/// <para>  o      o      *      *  | |</para>
		/// </summary>
		LeftDown			 = 3,
		/// <summary>
		/// Depending on the position on the screen, the drop-down window should drop to left and up.
		/// <para>o      o      *      *     |-|</para>
		/// <para>   o       or      *     | |_</para>
		/// <para>o      o      *      *  </para>
		/// </summary>
		LeftUp				 = 4
	}

	/// <summary>
	/// Defines exposing cell mode for scrolling.
	/// </summary>
	public enum ExposeCellModeEnum
	{
		/// <summary>
		/// The grid will scroll to a cell in the select cell state only.
		/// </summary>
		ScrollOnSelect	  = 0,
		/// <summary>
		/// The grid will scroll to a cell in the edit cell state.
		/// </summary>
		ScrollOnEdit	  = 1,
		/// <summary>
		/// The grid does not scroll do cell.
		/// </summary>
		ScrollNever	  = 2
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
	/// Types of clickable control headers.
	/// </summary>
	internal enum HeaderButtonEnum
	{
		/// <summary>
		/// Not header.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Control header.
		/// </summary>
		Header				 = 1,
		/// <summary>
		/// Control footer.
		/// </summary>
		Footer				 = 2
	}

	/// <summary>
	/// Defines the images that are stored in the grid resource.
	/// </summary>
	internal enum ImageResourcesEnum
	{
		/// <summary>
		/// Cell modification icon.
		/// </summary>
		ModRow				 = 0,
		/// <summary>
		/// cell editing icon.
		/// </summary>
		AddNewRow			 = 1,
		/// <summary>
		/// Current cell icon.
		/// </summary>
		CurrentRow			 = 2,
		/// <summary>
		/// Standard cell icon.
		/// </summary>
		StandardRow			 = 3,
		/// <summary>
		/// Header cell icon.
		/// </summary>
		HeaderRow			 = 4,
		/// <summary>
		/// Footer cell icon.
		/// </summary>
		FooterRow			 = 5,
		/// <summary>
		/// Filter icon.
		/// </summary>
		FilterBar			 = 6,
		/// <summary>
		/// Cursor moving the column.
		/// </summary>
		ColMovingCursor		 = 7,
		/// <summary>
		/// Cursor select the column.
		/// </summary>
		ColSelectCursor		 = 8,
		/// <summary>
		/// Cursor change size column.
		/// </summary>
		ColSizeCursor		 = 9,
		/// <summary>
		/// Cursor change size down column.
		/// </summary>
		ColSizeDownCursor	 = 10,
		/// <summary>
		/// Row folder cursor.
		/// </summary>
		RowSelectCursor      = 11,
		/// <summary>
		/// Open row icon.
		/// </summary>
		Open				 = 12,
		/// <summary>
		/// Close row icon.
		/// </summary>
		Close				 = 13,
		/// <summary>
		/// Up arrow icon.
		/// </summary>
		ColInsertUp			 = 14,
		/// <summary>
		/// Left arrow icon.
		/// </summary>
		ColInsertLeft		 = 15,
		/// <summary>
		/// Sorting ascent icon.
		/// </summary>
		SortUp				 = 16,
		/// <summary>
		/// Sorting decrement icon.
		/// </summary>
		SortDn				 = 17
	}

	/// <summary>
	/// LayoutEnum structure.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal enum LayoutEnum 
	{
		/// <summary>
		/// Loaded from a string or a file.
		/// </summary>
		None			 = 0,
		/// <summary>
		/// Loaded from a stream.
		/// </summary>
		Modified		 = 1,
		/// <summary>
		/// The layout must be rebuilt after column changes.
		/// </summary>
		Full = 2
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
	/// The marquee style.
	/// </summary>
	internal enum MarqueeEnum 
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
	/// Соответствие полей таблицы колонкам.
	/// </summary>
	public enum MatchColEnum
	{
		/// <summary>
		/// The display field.
		/// </summary>
		DisplayMember = 0,
		/// <summary>
		/// The current mouse position.
		/// </summary>
		CurrentMousePos = 1,
		/// <summary>
		/// The current cell.
		/// </summary>
		CurrentSelectedCol = 2,
		/// <summary>
		/// The left most visible column.
		/// </summary>
		LeftVisibleCol = 3,
		/// <summary>
		/// The right most visible column.
		/// </summary>
		RightVisibleCol = 4,
		/// <summary>
		/// All visible column.
		/// </summary>
		AllCols = 5
	}

	/// <summary>
	/// Сравнение записей.
	/// </summary>
	public enum MatchCompareEnum
	{
		/// <summary>
		/// Less than.
		/// </summary>
		LessThan = 0,  // records that start with the < relationship
		/// <summary>
		/// Less than or equal to.
		/// </summary>
		LessThanOrEqual = 1,  // else records that fall exactly, and equal to the <= relationship
		/// <summary>
		/// Equal to.
		/// </summary>
		Equal = 2,  // else records that fall exactly, and equal to the = relationship
		/// <summary>
		/// Greater than or equal to.
		/// </summary>
		GreaterThanOrEqual = 3,  // else records that fall exactly, and equal to the >= relationship
		/// <summary>
		/// Greater than.
		/// </summary>
		GreaterThan = 4, // records that finish with the > relationship
		/// <summary>
		/// Partially equal.
		/// </summary>
		PartiallyEqual = 5,  // else the closest matching record of the field
		/// <summary>
		/// Include equal (for CLPara only).
		/// </summary>
		IncludeEqual = 6  // else records that fall inside or equal to the >= <= relationship (for CLPara only)
	}

	/// <summary>
	/// Specifies match mode.
	/// </summary>
	public enum MatchEntryEnum
	{
		/// <summary>
		/// Do not search.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Standard (by the top) matching.
		/// </summary>
		Standard			 = 1,
		/// <summary>
		/// Extended (by the whole text) matching.
		/// </summary>
		Extended			 = 2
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
		AtDataArea				 = 9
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
		CheckBox			 = 2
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
		Child				 = 2
	}

	/// <summary>
	/// Type of resizing active.
	/// </summary>
	internal enum ResizeType
	{
		/// <summary>
		/// Resizing is finished.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Resizing is prepared for horizontally.
		/// </summary>
		PreHorizontal		 = 1,
		/// <summary>
		/// Resizing horizontally is in progress.
		/// </summary>
		Horizontal			 = 2,
		/// <summary>
		/// Resizing vertically is in progress.
		/// </summary>
		Vertical			 = 3,
		/// <summary>
		/// Moving a column is prepared.
		/// </summary>
		ColMoving			 = 4,
		/// <summary>
		/// Moving columns when the mouse button down.
		/// </summary>
		ColMove				 = 5,
		/// <summary>
		/// Not used.
		/// </summary>
		PreSelecting		 = 6,
		/// <summary>
		/// When making the selection with combo dropdown list is active.
		/// </summary>
		Selecting			 = 7,
		/// <summary>
		/// Autoscrolling when the mouse drops down the combo.
		/// </summary>
		DropDownScroll		 = 8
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
		NoRows = None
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
	/// Selection modes.
	/// </summary>
	public enum SelectionModeEnum
	{
		/// <summary>
		/// None of the grid items can be systemSelected.
		/// </summary>
		None				 = 0,
		/// <summary>
		/// Only one grid item can be systemSelected.
		/// </summary>
		One					 = 1,
		/// <summary>
		/// Multiple items can be systemSelected by using the SHIFT key.
		/// </summary>
		MultiSimple			 = 2,
		/// <summary>
		/// Multiple items can be systemSelected by using the SHIFT and CONTROL keys.
		/// </summary>
		MultiExtended		 = 3,
		/// <summary>
		/// Selected the item by the skip check-boxes.
		/// </summary>
		CheckBox             = 4
	}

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
		DESC				 = 2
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
	/// Describes all possible visual styles.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>
		/// Custom style.
		/// </summary>
		Custom			= 0,
		/// <summary>
		/// System style.
		/// </summary>
		System			= 1,
		/// <summary>
		/// Office 2007 Blue style.
		/// </summary>
		Office2007Blue	 = 2,
		/// <summary>
		/// Office 2007 Silver style.
		/// </summary>
		Office2007Silver = 3,
		/// <summary>
		/// Office 2007 Black style.
		/// </summary>
		Office2007Black	 = 4,
		/// <summary>
		/// Office 2010 Blue style.
		/// </summary>
		Office2010Blue	 = 5,
		/// <summary>
		/// Office 2010 Silver style.
		/// </summary>
		Office2010Silver = 6,
		/// <summary>
		/// Office 2010 Black style.
		/// </summary>
		Office2010Black = 7
	}

}
