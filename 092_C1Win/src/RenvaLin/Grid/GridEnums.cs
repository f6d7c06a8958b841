/*
 * Declares the named values the grid code uses for change notifications, hit testing, cursor and
 * outline-node movement, printing, scrolling, sorting, selection, styling and tree drawing. The
 * enums marked [Flags] hold separate bits that are OR-ed together. The others are plain choices
 * where exactly one value applies. Most are internal to the assembly, and each starts at zero, so
 * a default-initialized field gets the first member.
 */
using System;
using System.ComponentModel;

namespace C1.Win.RenvaLin.Grid
{
	/// <summary>
	/// Kinds of change a grid notification can report; None is zero, so a field that was never
	/// assigned reads as no change.
	/// </summary>
	internal enum GridChangedTypeEnum
	{
		None = 0,
		GridChanged = 1,
		LayoutChanged = 2,
		StyleChanged = 3,
		StyleApplied = 4,
		RepaintGrid = 5,
		CellChanged = 6,
		RepaintRange = 7,
		Update = 8,
		BeforeCollapse = 9,
		AfterCollapse = 10,
		EnsureVisible = 11,
		Select = 12,
		RowMoved = 13,
		RowAdded = 14,
		RowRemoved = 15,
		RowSelected = 16,
		ColMoved = 17,
		ColAdded = 18,
		ColRemoved = 19,
		ColSelected = 20,
		BeforeSelChange = 21,
		AfterSelChange = 22,
	}

	internal enum HighLightEnum
	{
		Never = 0,
		Always = 1,
		WithFocus = 2,
	}

	internal enum HitTestTypeEnum
	{
		None = 0,
		Cell = 1,
		ColumnHeader = 2,
		ColumnResize = 3,
		ColumnFreeze = 4,
		RowHeader = 5,
		RowResize = 6,
		RowFreeze = 7,
		Checkbox = 8,
		EditButton = 9,
		OutlineBar = 10,
		OutlineTree = 11,
		FilterIcon = 12,
	}

	/// <summary>
	/// The first nine values encode position as horizontal * 3 + vertical (Left, Center, Right = 0,
	/// 1, 2; Top, Center, Bottom = 0, 1, 2), so RightCenter is 2 * 3 + 1 = 7; the values from Scale
	/// upward are sizing modes rather than positions.
	/// </summary>
	internal enum ImageAlignEnum
	{
		LeftTop = 0,
		LeftCenter = 1,
		LeftBottom = 2,
		CenterTop = 3,
		CenterCenter = 4,
		CenterBottom = 5,
		RightTop = 6,
		RightCenter = 7,
		RightBottom = 8,
		Scale = 9,
		Stretch = 10,
		Tile = 11,
		Hide = 12,
		TileStretch = 13,
	}

	/// <summary>
	/// This is the only public enum in the file, so it can appear in the public API while the rest
	/// stay internal to the assembly.
	/// </summary>
	public enum KeyActionEnum
	{
		None = 0,
		MoveDown = 1,
		MoveAcross = 2,
		MoveAcrossOut = 3,
	}

	/// <summary>
	/// EditorBrowsable(Never) only hides this enum from IntelliSense member lists; it changes
	/// nothing at compile time or run time.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal enum MoveCursorEnum
	{
		None = 0,
		CellPrev = 1,
		CellNext = 2,
		CellUp = 3,
		CellDown = 4,
		CellLeft = 5,
		CellRight = 6,
		PageUp = 7,
		PageDown = 8,
		PageLeft = 9,
		PageRight = 10,
		HomeUp = 11,
		EndDown = 12,
		HomeLeft = 13,
		EndRight = 14,
	}

	internal enum NodeMoveEnum
	{
		In = 0,
		Out = 1,
		Up = 2,
		Down = 3,
		First = 4,
		Last = 5,
		ChildOf = 6,
	}

	internal enum NodeTypeEnum
	{
		Root = 0,
		Parent = 1,
		FirstChild = 2,
		LastChild = 3,
		FirstSibling = 4,
		LastSibling = 5,
		NextSibling = 6,
		PreviousSibling = 7,
		FirstVisibleSibling = 8,
		LastVisibleSibling = 9,
		NextVisibleSibling = 10,
		PreviousVisibleSibling = 11,
		FirstVisibleChild = 12,
	}

	/// <summary>
	/// The bits combine. ActualSize is zero, so it is what remains when neither fit flag is set,
	/// and a HasFlag test against it is always true.
	/// </summary>
	[Flags]
	internal enum PrintGridFlags
	{
		ActualSize = 0,
		FitToPageWidth = 1,
		FitToPage = 2,
		ShowPageSetupDialog = 4,
		ShowPrintDialog = 8,
		ShowPreviewDialog = 16,
		ShowHighlight = 32,
		ExtendLastCol = 64,
	}

	[Flags]
	internal enum ScrollFlags
	{
		None = 0,
		AlwaysVisible = 1,
		ScrollByRowColumn = 2,
		DelayedScroll = 4,
		ShowScrollTips = 8,
	}

	internal enum SelectionModeEnum
	{
		Default = 0,
		Cell = 1,
		CellRange = 2,
		Row = 3,
		RowRange = 4,
		Column = 5,
		ColumnRange = 6,
		ListBox = 7,
	}

	internal enum ShowButtonsEnum
	{
		WhenEditing = 0,
		WithFocus = 1,
		Always = 2,
	}

	internal enum ShowSortPositionEnum
	{
		None = 0,
		Right = 1,
		Top = 2,
		Auto = 3,
	}

	internal enum ShowThemedHeadersEnum
	{
		Auto = 0,
		None = 1,
		Rows = 2,
		Columns = 3,
		Both = 4,
	}

	/// <summary>
	/// Ascending and Descending are separate bits, so a single value can carry both of them or
	/// neither.
	/// </summary>
	[Flags]
	internal enum SortFlags
	{
		None = 0,
		Ascending = 1,
		Descending = 2,
		AsDisplayed = 4,
		IgnoreCase = 8,
		UseColSort = 16,
	}

	[Flags]
	internal enum StyleElementFlags
	{
		None = 0,
		Font = 1,
		BackColor = 2,
		ForeColor = 4,
		Margins = 8,
		Border = 16,
		TextAlign = 32,
		TextEffect = 64,
		ImageAlign = 128,
		ImageSpacing = 256,
		Trimming = 512,
		WordWrap = 1024,
		Display = 2048,
		Format = 4096,
		EditMask = 8192,
		ComboList = 16384,
		ImageMap = 32768,
		DataType = 65536,
		DataMap = 131072,
		TextDirection = 262144,
		Editor = 524288,
		UserData = 1048576,
		BackgroundImage = 2097152,
		BackgroundImageLayout = 4194304,
		/// <summary>
		/// All is 2^24 - 1, which sets every bit up to and past the highest named flag (4194304),
		/// so masking with it keeps any combination of style elements.
		/// </summary>
		All = 16777215,
	}

	internal enum SubtotalPositionEnum
	{
		AboveData = 0,
		BelowData = 1,
	}

	/// <summary>
	/// This uses the same horizontal * 3 + vertical layout as ImageAlignEnum, with General as a
	/// fourth horizontal value 3, so GeneralBottom is 3 * 3 + 2 = 11.
	/// </summary>
	internal enum TextAlignEnum
	{
		LeftTop = 0,
		LeftCenter = 1,
		LeftBottom = 2,
		CenterTop = 3,
		CenterCenter = 4,
		CenterBottom = 5,
		RightTop = 6,
		RightCenter = 7,
		RightBottom = 8,
		GeneralTop = 9,
		GeneralCenter = 10,
		GeneralBottom = 11,
	}

	internal enum TextDirectionEnum
	{
		Normal = 0,
		Up = 1,
		Down = 2,
	}

	internal enum TextEffectEnum
	{
		Flat = 0,
		Raised = 1,
		Inset = 2,
	}

	[Flags]
	internal enum TreeStyleFlags
	{
		None = 0,
		Lines = 1,
		Symbols = 2,
		ButtonBar = 4,
		Leaf = 8,
		/// <summary>
		/// The named combinations are unions of the single bits: Complete = Lines | Symbols |
		/// ButtonBar = 1 + 2 + 4 = 7, Simple = 1 + 2 = 3, CompleteLeaf = 7 | 8 = 15 and SimpleLeaf
		/// = 3 | 8 = 11.
		/// </summary>
		Complete = 7,
		Simple = 3,
		CompleteLeaf = 15,
		SimpleLeaf = 11,
	}

	internal enum VisualStyle
	{
		Custom = 0,
		System = 1,
		Office2007Blue = 2,
		Office2007Silver = 3,
		Office2007Black = 4,
		Office2010Blue = 5,
		Office2010Silver = 6,
		Office2010Black = 7,
	}
}
