using Microsoft.VisualStudio.Text.Editor;
using System;
using System.Linq;

namespace C1.Web.Mvc
{
#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies whether to animate the entire chart at once or individual series of data points.
	/// </summary>
	public enum AnimationMode
	{
		/// <summary>
		/// The animation is applied to the entire chart at once.
		/// </summary>
		All,
		/// <summary>
		/// Each data point is animated independently.
		/// </summary>
		Point,
		/// <summary>
		/// Each series is animated independently.
		/// </summary>
		Series
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Defines how to treat coordinate translation in the annotation. Default is <see cref="DataIndex"/>.
	/// </summary>
	public enum AnnotationAttachment
	{
		/// <summary>
		/// Data coordinates are attached to a specific item index.
		/// For example, the text can move to a new location as data changes (for example, sorting and filtering).
		/// </summary>
		DataIndex,
		/// <summary>
		/// The annotation has a specific X and Y value.
		/// It always remains anchored to that location, even if the chart is resorted.
		/// This option is considered only if the annotation is anchored to the plot area.
		/// </summary>
		DataCoordinate,
		/// <summary>
		/// Defines the position as coordinates in a percentage of the element.
		/// For an image, it is the percentage of the image. For a circle or polygon, it is the percentage of the bounding rectangle.
		/// </summary>
		Relative,
		/// <summary>
		/// Defines the position as coordinates in pixels.
		/// </summary>
		Absolute
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the annotation position. The default value is <see cref="Center"/>.
	/// </summary>
	public enum AnnotationPosition
	{
		/// <summary>
		/// Centers the text annotation vertically and horizontally on the point.
		/// </summary>
		Center = 0x0000, // 0000 0000

		/// <summary>
		/// Centers the text label horizontally and positions it directly above the point.
		/// </summary>
		Top = 0x0001, // 0000 0001

		/// <summary>
		/// Centers the text label horizontally and positions it directly below the point.
		/// </summary>
		Bottom = 0x0002, // 0000 0010

		/// <summary>
		/// Centers the text label vertically and positions it at the left of the point.
		/// </summary>
		Left = 0x0004, // 0000 0100

		/// <summary>
		/// Centers the text label vertically and positions it at the right of the point.
		/// </summary>
		Right = 0x0008, // 0000 1000
	}
#endif

	/// <summary>
	/// Specifies to render the block code represents as C# and VB.NET languages.
	/// </summary>
	public enum BlockCodeType
	{
		/// <summary>
		/// Specifies to render the block code represents as Razor in C# language.
		/// </summary>
		CSharp,

		/// <summary>
		/// Specifies to render the block code represents as Razor in VB.NET language.
		/// </summary>
		VB,

		/// <summary>
		/// Specifies to render as HTML node.
		/// </summary>
		HTMLNode
	}

	/// <summary>
	/// Lists the chart families the add-in can generate. Financial stands for the FinancialChart
	/// control, not a chart type within FlexChart.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	public enum ChartControlType
	{
		/// <summary>
		/// Specifies a control type as FlexChart.
		/// </summary>
		FlexChart,
		/// <summary>
		/// Specifies a control type as FlexPie.
		/// </summary>
		FlexPie,
		/// <summary>
		/// Specifies a control type as Sunburst.
		/// </summary>
		Sunburst,
		/// <summary>
		/// Specifies a control type as FlexRadar.
		/// </summary>
		FlexRadar,
		/// <summary>
		/// Specifies a control type as FinancialChart.
		/// </summary>
		Financial
	}

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the click action.
	/// </summary>
	public enum ClickAction
	{
		/// <summary>
		/// The element gets selected.
		/// </summary>
		Select = 0,

		/// <summary>
		/// The link associated with the element opens.
		/// </summary>
		Open = 1,

		/// <summary>
		/// The selected state of the element is toggled.
		/// </summary>
		Toggle = 2
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the type of the cloud storage.
	/// </summary>
	public enum CloudTypes
	{
		/// <summary>
		/// Azure storage.
		/// </summary>
		Azure = 0,
		/// <summary>
		/// AWS storage.
		/// </summary>
		AWS = 1,
		/// <summary>
		/// DropBox storage.
		/// </summary>
		DropBox = 2,
		/// <summary>
		/// Google Drive storage.
		/// </summary>
		GoogleDrive = 3,
		/// <summary>
		/// OneDrive storage.
		/// </summary>
		OneDrive = 4,
		/// <summary>
		/// Local storage.
		/// </summary>
		LocalStorage = 5
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specify how property values can be nil.
	/// </summary>
	public enum CollectionViewSortNulls
	{
		/// <summary>
		/// Sort according to the natural sorting order of the dataset.
		/// </summary>
		Natural = 0,

		/// <summary>
		/// Place any null values first.
		/// </summary>
		First = 1,

		/// <summary>
		/// Place any null values last.
		/// </summary>
		Last = 2
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies a date selection mode.
	/// </summary>
	public enum DateSelectionMode
	{
		/// <summary>
		/// Specifies none date selection.
		/// </summary>
		None = 0,
		/// <summary>
		/// Specifies the date has selected.
		/// </summary>
		Day = 1,
		/// <summary>
		/// Specifies the month has selected.
		/// </summary>
		Month = 2
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies how filter to be applied on grid.
	/// </summary>
	public enum FilterType
	{
		/// <summary>
		/// No filter.
		/// </summary>
		None,
		/// <summary>
		/// Filters by condition.
		/// </summary>
		Condition,
		/// <summary>
		/// Filters grid by values.
		/// </summary>
		Value,
		/// <summary>
		/// Filters grid by values and conditions.
		/// </summary>
		Both
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the flow direction of the Flowchart.
	/// </summary>
	public enum FlowDirection
	{
		/// <summary>
		/// Specifies the flow direction of Flowchart in a way that the first node appears in the left side of the chart and flows to the right side.
		/// </summary>
		LeftToRight = 0,
		/// <summary>
		/// Specifies the flow direction of Flowchart in a way that the first node appears in the top side of the chart and flows to the bottom side.
		/// </summary>
		TopToDown = 1,
		/// <summary>
		/// Specifies the flow direction of Flowchart in a way that the first node appears in the right side of the chart and flows to the left side.
		/// </summary>
		RightToLeft = 2,
		/// <summary>
		/// Specifies the flow direction of Flowchart in a way that the first node appears in the bottom side of the chart and flows to the top side.
		/// </summary>
		BottomToUp = 3
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the type rendered in the Funnel chart.
	/// </summary>
	public enum FunnelType
	{
		/// <summary>
		///	The default trapezoids shaped funnel.
		/// </summary>
		Default,
		/// <summary>
		/// The square shaped funnel.
		/// </summary>
		Rectangle
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the direction of the gauge that influences the tick arrangement and the needle positions.
	/// </summary>
	public enum GaugeDirection
	{
		/// <summary>
		/// Specifies the direction as right(East).
		/// </summary>
		Right,
		/// <summary>
		/// Specifies the direction as left(West).
		/// </summary>
		Left,
		/// <summary>
		/// Specifies the direction as up(North).
		/// </summary>
		Up,
		/// <summary>
		/// Specifies the direction as down(South).
		/// </summary>
		Down
	}
#endif

	/// <summary>
	/// Specifies the types of FlexGrid.
	/// </summary>
	public enum GridControlType
	{
		/// <summary>
		/// Specifies the control as FlexGrid.
		/// </summary>
		Grid,
		/// <summary>
		/// Specifies the control as FlexMultiRow.
		/// </summary>
		MultiRow
	}

	/// <summary>
	/// Specifies the horizontal alignments.
	/// </summary>
	public enum HalignEnum
	{
		/// <summary>
		/// Specifies the left alignment.
		/// </summary>
		Left = 0,
		/// <summary>
		/// Specifies the center alignment.
		/// </summary>
		Center = 1,
		/// <summary>
		/// Specifies the right alignment.
		/// </summary>
		Right = 2
	}

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Interactive axes.
	/// </summary>
	public enum InteractiveAxes
	{
		/// <summary>
		/// Interacts the X axis.
		/// </summary>
		X,
		/// <summary>
		/// Interacts the Y axis.
		/// </summary>
		Y,
		/// <summary>
		/// Interacts both axes.
		/// </summary>
		XY
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the layout orientation.
	/// </summary>
	public enum LayoutOrientation
	{
		/// <summary>
		/// Horizontal orientation, the height does not change and the containers are resized on the x direction.
		/// </summary>
		Horizontal,
		/// <summary>
		/// Vertical orientation, the width does not change and the containers are resized on the y direction.
		/// </summary>
		Vertical
	}
#endif

	/// <summary>
	/// Layout Types
	/// </summary>
	public enum LayoutType
	{
		/// <summary>
		/// The layout is decided based on the containers order and designated size.
		/// If all containers are not fixed then layout is decided by Split.
		/// </summary>
		Auto,
		/// <summary>
		/// The containers are aligned to respective splitters.
		/// </summary>
		Split,
		/// <summary>
		/// Containers adhere to the size of children controls.
		/// </summary>
		Flow,
		/// <summary>
		/// Manual layout, the containers are aligned depending on the values of x,y,width and height properties.
		/// </summary>
		Manual
	}

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the mode of compaction to be set for microPDF417 symbols.
	/// </summary>
	public enum MicroPdfCompactionMode
	{
		/// <summary>
		/// Applies a smart algorithm for selecting a compaction mode for each character.  For example, when the number of digits exceeds 13, applies Numeric mode.
		/// </summary>
		Auto,
		/// <summary>
		/// Applies Text mode. In this mode, 1/2 characters can be represented per byte.
		/// </summary>
		Text,
		/// <summary>
		/// Applies Numeric mode. In this mode, 2.92 characters can be represented per byte.
		/// </summary>
		Numeric,
		/// <summary>
		/// Applies Byte mode. In this mode, 1/1.23 characters can be represented per byte.
		/// </summary>
		Byte,
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the symbol dimensions of microPDF417 symbols.
	/// </summary>
	public enum MicroPdfDimensions
	{
		/// <summary>
		/// Adopts the column as priority.
		/// </summary>
		ColumnPriority,
		/// <summary>
		/// Adopts the row as priority.
		/// </summary>
		RowPriority,
		/// <summary>
		/// 1 row ×11 columns
		/// </summary>
		Dim1x11,
		/// <summary>
		/// 1 row ×14 columns
		/// </summary>
		Dim1x14,
		/// <summary>
		/// 1 row ×17 columns
		/// </summary>
		Dim1x17,
		/// <summary>
		/// 1 row ×20 columns
		/// </summary>
		Dim1x20,
		/// <summary>
		/// 1 row ×24 columns
		/// </summary>
		Dim1x24,
		/// <summary>
		/// 1 row ×28 columns
		/// </summary>
		Dim1x28,
		/// <summary>
		/// 2 rows ×8 columns
		/// </summary>
		Dim2x8,
		/// <summary>
		/// 2 rows ×11 columns
		/// </summary>
		Dim2x11,
		/// <summary>
		/// 2 rows ×14 columns
		/// </summary>
		Dim2x14,
		/// <summary>
		/// 2 rows ×17 columns
		/// </summary>
		Dim2x17,
		/// <summary>
		/// 2 rows ×20 columns
		/// </summary>
		Dim2x20,
		/// <summary>
		/// 2 rows ×23 columns
		/// </summary>
		Dim2x23,
		/// <summary>
		/// 2 rows ×26 columns
		/// </summary>
		Dim2x26,
		/// <summary>
		/// 3 rows ×6 columns
		/// </summary>
		Dim3x6,
		/// <summary>
		/// 3 rows ×8 columns
		/// </summary>
		Dim3x8,
		/// <summary>
		/// 3 rows ×10 columns
		/// </summary>
		Dim3x10,
		/// <summary>
		/// 3 rows ×12 columns
		/// </summary>
		Dim3x12,
		/// <summary>
		/// 3 rows ×15 columns
		/// </summary>
		Dim3x15,
		/// <summary>
		/// 3 rows ×20 columns
		/// </summary>
		Dim3x20,
		/// <summary>
		/// 3 rows ×26 columns
		/// </summary>
		Dim3x26,
		/// <summary>
		/// 3 rows ×32 columns
		/// </summary>
		Dim3x32,
		/// <summary>
		/// 3 rows ×38 columns
		/// </summary>
		Dim3x38,
		/// <summary>
		/// 3 rows ×44 columns
		/// </summary>
		Dim3x44,
		/// <summary>
		/// 4 rows ×4 columns
		/// </summary>
		Dim4x4,
		/// <summary>
		/// 4 rows ×6 columns
		/// </summary>
		Dim4x6,
		/// <summary>
		/// 4 rows ×8 columns
		/// </summary>
		Dim4x8,
		/// <summary>
		/// 4 rows ×10 columns
		/// </summary>
		Dim4x10,
		/// <summary>
		/// 4 rows ×12 columns
		/// </summary>
		Dim4x12,
		/// <summary>
		/// 4 rows ×15 columns
		/// </summary>
		Dim4x15,
		/// <summary>
		/// 4 rows ×20 columns
		/// </summary>
		Dim4x20,
		/// <summary>
		/// 4 rows ×26 columns
		/// </summary>
		Dim4x26,
		/// <summary>
		/// 4 rows ×32 columns
		/// </summary>
		Dim4x32,
		/// <summary>
		/// 4 rows ×38 columns
		/// </summary>
		Dim4x38,
		/// <summary>
		/// 4 rows ×44 columns
		/// </summary>
		Dim4x44,
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies how the mouse responds to mouse manipulation.
	/// </summary>
	public enum MouseAction
	{
		/// <summary>
		/// The user can zoom in or out by the certain direction when the user presses the left button of the mouse and moves it.
		/// </summary>
		Zoom,
		/// <summary>
		/// The user can pan by the certain direction when the user presses the left button of the mouse and moves it.
		/// </summary>
		Pan
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the ratio of narrow and wide element widths to the minimum element width.
	/// </summary>
	public enum NarrowWideRatio
	{
		/// <summary>
		/// Specifies the ratio as 1:2.
		/// </summary>
		OneToTwo,
		/// <summary>
		/// Specifies the ratio as 1:3.
		/// </summary>
		OneToThree
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the length of the needle line on the guage.
	/// </summary>
	public enum NeedleLength
	{
		/// <summary>
		/// The				outer-most circle line of the guage.
		/// </summary>
		Outer,
		/// <summary>
		/// The middle circle line of the guage.
		/// </summary>
		Middle,
		/// <summary>
		/// The inner-most circle line of the guage.
		/// </summary>
		Inner
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specify how popup is positioned relative to the element that triggers the popup.
	/// </summary>
	[Flags]
	public enum PopupPosition
	{
		/// <summary>
		/// Position above owner, aligned to owner's left
		/// </summary>
		Above = 0,
		/// <summary>
		/// Position to owner's upper-right, aligned to owner's left
		/// </summary>
		AboveRight = 1,
		/// <summary>
		/// Position to owner's upper-right, aligned to owner's top
		/// </summary>
		RightTop = 2,
		/// <summary>
		/// Position to right of owner
		/// </summary>
		Right = 3,
		/// <summary>
		/// Position to owner's lower-right, aligned to owner's bottom
		/// </summary>
		RightBottom = 4,
		/// <summary>
		/// Position to owner's lower-right, aligned to owner's left
		/// </summary>
		BelowRight = 5,
		/// <summary>
		/// Position below owner, aligned to owner's left
		/// </summary>
		Below = 6,
		/// <summary>
		/// Position to owner's lower-left, aligned to owner's left
		/// </summary>
		BelowLeft = 7,
		/// <summary>
		/// Position to owner's lower-left, aligned to owner's bottom
		/// </summary>
		LeftBottom = 8,
		/// <summary>
		/// Position to the left of owner
		/// </summary>
		Left = 9,
		/// <summary>
		/// Position to owner's upper left, aligned to owner's top
		/// </summary>
		LeftTop = 10,
		/// <summary>
		/// Position to owner's upper-left, aligned to owner's left
		/// </summary>
		AboveLeft = 11
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies when to toggle visibility of a popup. Default value is Click.
	/// </summary>
	[Flags]
	public enum PopupTrigger
	{
		/// <summary>
		/// No trigger actions
		/// </summary>
		None = 0,
		/// <summary>
		/// On owner click (toggle).
		/// </summary>
		ClickOwner = 0x0001,
		/// <summary>
		/// On popup element click (toggle).
		/// </summary>
		ClickPopup = ClickOwner << 1,
		/// <summary>
		/// On click (toggle) of owner or popup element.
		/// </summary>
		Click = ClickOwner | ClickPopup,
		/// <summary>
		/// On owner blur.
		/// </summary>
		BlurOwner = 0x0004,
		/// <summary>
		/// On popup element blur.
		/// </summary>
		BlurPopup = BlurOwner << 1,
		/// <summary>
		/// On blur of owner or popup element.
		/// </summary>
		Blur = BlurOwner | BlurPopup,
		/// <summary>
		/// On click or blur of owner or popup element.
		/// </summary>
		ClickOrBlur = Click | Blur,
		/// <summary>
		/// On mouse down on owner element.
		/// </summary>
		DownOwner = 0x0010,
		/// <summary>
		/// On mouse down on popup element.
		/// </summary>
		DownPopup = DownOwner << 1,
		/// <summary>
		/// On mouse down on owner or popup element.
		/// </summary>
		Down = DownOwner | DownPopup,
		/// <summary>
		/// On mouse over owner element.
		/// </summary>
		EnterOwner = 0x0040,
		/// <summary>
		/// On mouse over popup element.
		/// </summary>
		EnterPopup = EnterOwner << 1,
		/// <summary>
		/// On mouse over owner or popup element.
		/// </summary>
		Enter = EnterOwner | EnterPopup,
		/// <summary>
		/// On mouse out of owner element.
		/// </summary>
		LeaveOwner = 0x0100,
		/// <summary>
		/// On mouse out of popup element.
		/// </summary>
		LeavePopup = LeaveOwner << 1,
		/// <summary>
		/// On mouse out of owner or popup element.
		/// </summary>
		Leave = LeaveOwner | LeavePopup
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the code set of the Brisaren28 bar code type.
	/// </summary>
	public enum Brisaren28CodeSet
	{
		/// <summary>
		/// Indicates bar code supports only for ASCII characters 0-95 and FNC 1-4.
		/// </summary>
		A = 1,
		/// <summary>
		/// Indicates bar code supports only for ASCII characters 32-127 and FNC 1-4.
		/// </summary>
		B = 2,
		/// <summary>
		/// Indicates bar code supports only for ASCII characters 0-9 when the data has an even length.
		/// </summary>
		C = 3,
		/// <summary>
		/// Switches automatically between Code A, Code B, or Code C depending on the data type.
		/// </summary>
		Auto = 0
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the DataMatrix version.
	/// </summary>
	public enum DataMatrixVersion
	{
		/// <summary>
		/// Specifies the ECC000 DataMatrix version.
		/// </summary>
		Ecc000,
		/// <summary>
		/// Specifies the ECC050 DataMatrix version.
		/// </summary>
		Ecc050,
		/// <summary>
		/// Specifies the ECC080 DataMatrix version.
		/// </summary>
		Ecc080,
		/// <summary>
		/// Specifies the ECC100 DataMatrix version.
		/// </summary>
		Ecc100,
		/// <summary>
		/// Specifies the ECC140 DataMatrix version.
		/// </summary>
		Ecc140
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the symbol sizes of DataMatrix ECC000-140 symbols.
	/// </summary>
	public enum Ecc000_140SymbolSize
	{
		/// <summary>
		/// This is an automatic symbol size mode.
		/// </summary>
		Auto,
		/// <summary>
		/// This is a 9 x 9 size symbol.
		/// </summary>
		Square9,
		/// <summary>
		/// This is an 11 x 11 size symbol.
		/// </summary>
		Square11,
		/// <summary>
		/// This is a 13 x 13 size symbol.
		/// </summary>
		Square13,
		/// <summary>
		/// This is a 15 x 15 size symbol.
		/// </summary>
		Square15,
		/// <summary>
		/// This is a 17 x 17 size symbol.
		/// </summary>
		Square17,
		/// <summary>
		/// This is a 19 x 19 size symbol.
		/// </summary>
		Square19,
		/// <summary>
		/// This is a 21 x 21 size symbol.
		/// </summary>
		Square21,
		/// <summary>
		/// This is a 23 x 23 size symbol.
		/// </summary>
		Square23,
		/// <summary>
		/// This is a 25 x 25 size symbol.
		/// </summary>
		Square25,
		/// <summary>
		/// This is a 27 x 27 size symbol.
		/// </summary>
		Square27,
		/// <summary>
		/// This is a 29 x 29 size symbol.
		/// </summary>
		Square29,
		/// <summary>
		/// This is a 31 x 31 size symbol.
		/// </summary>
		Square31,
		/// <summary>
		/// This is a 33 x 33 size symbol.
		/// </summary>
		Square33,
		/// <summary>
		/// This is a 35 x 35 size symbol.
		/// </summary>
		Square35,
		/// <summary>
		/// This is a 37 x 37 size symbol.
		/// </summary>
		Square37,
		/// <summary>
		/// This is a 39 x 39 size symbol.
		/// </summary>
		Square39,
		/// <summary>
		/// This is a 41 x 41 size symbol.
		/// </summary>
		Square41,
		/// <summary>
		/// This is a 43 x 43 size symbol.
		/// </summary>
		Square43,
		/// <summary>
		/// This is a 45 x 45 size symbol.
		/// </summary>
		Square45,
		/// <summary>
		/// This is a 47 x 47 size symbol.
		/// </summary>
		Square47,
		/// <summary>
		/// This is a 49 x 49 size symbol.
		/// </summary>
		Square49
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the mode of encoding to be set for DataMatrix ECC200 symbols.
	/// </summary>
	public enum Ecc200EncodingMode
	{
		/// <summary>
		/// Applies a smart algorithm for selecting an encoding mode for each character. For example, numeric data is encoded in the X12 mode.
		/// </summary>
		Auto,
		/// <summary>
		/// Represents data in 7 bits per character. This mode is intended for standard ASCII characters. Extended ASCII characters require Upper Shift to set the 8th bit of the character before it’s applied.
		/// </summary>
		Ascii,
		/// <summary>
		/// Stands for Compact 40. Deprecated mode is used for encoding uppercase alphanumeric characters (A-Z, 0-9) and mathematical signs.
		/// </summary>
		C40,
		/// <summary>
		/// Stands for Compact Text. Developed from C40. This mode is used for encoding lowercase characters.
		/// </summary>
		Text,
		/// <summary>
		/// Is a variant of C40 developed to close the gaps in the C40 character set.
		/// </summary>
		X12,
		/// <summary>
		/// Stands for Electronic Data Interchange for Administration, Commerce, and Transport (UN/EDIFACT). Was developed to allow storing large amounts of pre-formatted data in a compact form. For decoding tools, this procedure should be the reverse of the encoding.
		/// </summary>
		Edifact,
		/// <summary>
		/// Represents data in 8 bits per character.
		/// </summary>
		Base256
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the symbol sizes of DataMatrix ECC200 symbols.
	/// </summary>
	public enum Ecc200SymbolSize
	{
		/// <summary>
		/// This is an automatic square symbol size mode.
		/// </summary>
		SquareAuto,
		/// <summary>
		/// This is an automatic rectangular symbol size mode.
		/// </summary>
		RectangularAuto,
		/// <summary>
		/// This is a 10 x 10 size symbol.
		/// </summary>
		Square10,
		/// <summary>
		/// This is a 12 x 12 size symbol.
		/// </summary>
		Square12,
		/// <summary>
		/// This is a 14 x 14 size symbol.
		/// </summary>
		Square14,
		/// <summary>
		/// This is a 16 x 16 size symbol.
		/// </summary>
		Square16,
		/// <summary>
		/// This is an 18 x 18 size symbol.
		/// </summary>
		Square18,
		/// <summary>
		/// This is a 20 x 20 size symbol.
		/// </summary>
		Square20,
		/// <summary>
		/// This is a 22 x 22 size symbol.
		/// </summary>
		Square22,
		/// <summary>
		/// This is a 24 x 24 size symbol.
		/// </summary>
		Square24,
		/// <summary>
		/// This is a 26x26 size symbol.
		/// </summary>
		Square26,
		/// <summary>
		/// This is a 32 x 32 size symbol.
		/// </summary>
		Square32,
		/// <summary>
		/// This is a 36 x 36 size symbol.
		/// </summary>
		Square36,
		/// <summary>
		/// This is a 40 x 40 size symbol.
		/// </summary>
		Square40,
		/// <summary>
		/// This is a 44 x 44 size symbol.
		/// </summary>
		Square44,
		/// <summary>
		/// This is a 48 x 48 size symbol.
		/// </summary>
		Square48,
		/// <summary>
		/// This is a 52 x 52 size symbol.
		/// </summary>
		Square52,
		/// <summary>
		/// This is a 64 x 64 size symbol.
		/// </summary>
		Square64,
		/// <summary>
		/// This is a 72 x 72 size symbol.
		/// </summary>
		Square72,
		/// <summary>
		/// This is an 80x80 size symbol.
		/// </summary>
		Square80,
		/// <summary>
		/// This is an 88x88 size symbol.
		/// </summary>
		Square88,
		/// <summary>
		/// This is a 96x96 size symbol.
		/// </summary>
		Square96,
		/// <summary>
		/// This is an 104x104 symbol.
		/// </summary>
		Square104,
		/// <summary>
		/// This is an 120x120 size symbol.
		/// </summary>
		Square120,
		/// <summary>
		/// This is a 132x132 size symbol.
		/// </summary>
		Square132,
		/// <summary>
		/// This is a 144x144 size symbol.
		/// </summary>
		Square144,
		/// <summary>
		/// This is an 8 x 18 size symbol.
		/// </summary>
		Rectangular8x18,
		/// <summary>
		/// This is a 8 x 32 size symbol.
		/// </summary>
		Rectangular8x32,
		/// <summary>
		/// This is a 12 x 26 size symbol.
		/// </summary>
		Rectangular12x26,
		/// <summary>
		/// This is a 12 x 36 size symbol.
		/// </summary>
		Rectangular12x36,
		/// <summary>
		/// This is a 16 x 36 size symbol.
		/// </summary>
		Rectangular16x36,
		/// <summary>
		/// This is a 16 x 48 size symbol.
		/// </summary>
		Rectangular16x48
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the error correction levels that can be set.
	/// </summary>
	public enum QrCodeCorrectionLevel
	{
		/// <summary>
		/// This is a low correction level.
		/// </summary>
		Low,
		/// <summary>
		/// This is a medium correction level.
		/// </summary>
		Medium,
		/// <summary>
		/// This is a quartile correction level.
		/// </summary>
		Quartile,
		/// <summary>
		/// This is a high correction level.
		/// </summary>
		High
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the QR code character set.
	/// </summary>
	public enum QrCodeCharset
	{
		/// <summary>
		/// UTF-8 Unicode-encoded character set.
		/// </summary>
		Utf8,
		/// <summary>
		/// Shift-JIS character set.
		/// </summary>
		ShiftJis
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the QR code model.
	/// </summary>
	public enum QrCodeModel
	{
		/// <summary>
		/// Model 1. Encodes up to 1,167 alphanumeric characters.
		/// </summary>
		Model1,
		/// <summary>
		/// Model 2. Encodes up to 7,089 alphanumeric characters.
		/// </summary>
		Model2
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the Linkage version of GS1 DataBar Composite symbols.
	/// </summary>
	public enum Gs1DataBarLinkageVersion
	{
		/// <summary>
		/// Indicates version CC-A.
		/// </summary>
		Cca,
		/// <summary>
		/// Indicates version CC-B.
		/// </summary>
		Ccb
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the text rendering or painting method that determines whether the text should be displayed as Scalable Vector Graphics (SVG) or HTML Canvas.
	/// </summary>
	public enum RenderType
	{
		/// <summary>
		/// Used for 2D drawings in HTML. The control renders itself using pure HTML5 Canvas.
		/// </summary>
		Canvas,
		/// <summary>
		/// Used for drawing in two dimensions in an XML format. SVG graphics do not lose any quality if they are zoomed or resized.
		/// </summary>
		Svg
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the show text.
	/// </summary>
	public enum ShowText
	{
		/// <summary>
		/// Do not show any value.
		/// </summary>
		None = 0,

		/// <summary>
		/// Only show value.
		/// </summary>
		Value = 1,

		/// <summary>
		/// Only show min max.
		/// </summary>
		MinMax = 2,

		/// <summary>
		/// Show all.
		/// </summary>
		All = 3
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the position of the range highlight.
	/// </summary>
	public enum StepPosition
	{
		/// <summary>
		/// Specifies the range highlight relative to tick start.
		/// </summary>
		Start,
		/// <summary>
		/// Specifies the range highlight relative to tick center.
		/// </summary>
		Center,
		/// <summary>
		/// Specifies the range highlight relative to tick end.
		/// </summary>
		End
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the render mode of the TreeMap control.
	/// </summary>
	public enum TreeMapType
	{
		/// <summary>
		/// Lays out the rectangles as close to squares as possible.
		/// </summary>
		Squarified,
		/// <summary>
		/// Uses a horizontal stripe as the basis for squarifying rectangles.
		/// </summary>
		Horizontal,
		/// <summary>
		/// Uses a vertical stripe as the basis for squarifying rectangles.
		/// </summary>
		Vertical
	}
#endif
}

namespace C1.Web.Mvc.Barcode
{
#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the postion of the label.
	/// </summary>
	public enum LabelPosition
	{
		/// <summary>
		/// Label is displayed above the barcode.
		/// </summary>
		Top = 0x0000, // 0000 0000

		/// <summary>
		/// Label is displayed below the barcode.
		/// </summary>
		Bottom = 0x0001 // 0000 0001
	}
#endif
}

namespace C1.Web.Mvc.Chart
{
#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies how the axis handles labels that do not fit.
	/// </summary>
	public enum AxisOverlappingLabels
	{
		/// <summary>
		/// Let control automatically choose how to process not fit labels.
		/// </summary>
		Auto,
		/// <summary>
		/// Control will not hide not fit labels.
		/// </summary>
		Show
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Enumeration containing possible values for the chart's axis tick mark, majorTickMarks property.
	/// </summary>
	public enum AxisTickMark
	{
		/// <summary>
		/// No marking drawn on the axis.
		/// </summary>
		None,
		/// <summary>
		/// Marking is on the outside of the axis.
		/// </summary>
		Outside,
		/// <summary>
		/// Marking is on the inside of the axis.
		/// </summary>
		Inside,
		/// <summary>
		/// Marking is cross both inside and outside against the axis.
		/// </summary>
		Cross
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the chart type.
	/// </summary>
	public enum ChartType
	{
		/// <summary>
		/// Vertical columns are drawn for each X value of the chart.
		/// </summary>
		Column,
		/// <summary>
		/// Horizontal bars drawn for each X value of the chart.
		/// </summary>
		Bar,
		/// <summary>
		/// Each value from a ValuesSource is plotted as a point on the graph.
		/// </summary>
		Scatter,
		/// <summary>
		/// Each value from a ValuesSource is plotted as a point on the chart.
		/// The composite points corresponding to each item value are joined using a line.
		/// </summary>
		Line,
		/// <summary>
		/// Each value from a ValuesSource is plotted as a point on the chart.
		/// The composite points corresponding to each item value are joined using
		/// a line and the points are marked using symbols.
		/// </summary>
		LineSymbols,
		/// <summary>
		/// Each value from a ValuesSource is plotted as a point on the chart. The composite points
		/// corresponding to each item value are joined using a line and the area bounded
		/// by the line and axes is shaded.
		/// </summary>
		Area,
		/// <summary>
		/// Like a Scatter Chart, each value is plotted as a point on the chart. While for bubble chart the points
		/// are represented by symbols (bubbles) whose size is determined by additional numeric value.
		/// </summary>
		Bubble,
		/// <summary>
		/// Displays high, low, open and close values together in the form of candles.
		/// </summary>
		Candlestick,
		/// <summary>
		/// Displays high, low, open and close values in the form of tick marks on a vertical bar.
		/// </summary>
		HighLowOpenClose,
		/// <summary>
		/// Like a Line chart, this chart connects an ordered set of coordinates, but the segments are spline curves, rather than straight line segments.
		/// </summary>
		Spline,
		/// <summary>
		/// Like a Spline chart, the points are also marked using symbols.
		/// </summary>
		SplineSymbols,
		/// <summary>
		/// Like a Spline chart, the area bounded by the splines and axes is shaded.
		/// </summary>
		SplineArea,
		/// <summary>
		/// Displays each data point as part of a funnel, which is narrower at the bottom than at the top.
		/// </summary>
		Funnel,
		/// <summary>
		/// Like a Line chart, the points are connected, but forming a step-like progression.
		/// </summary>
		Step,
		/// <summary>
		/// Similar to <see cref="Step"/> chart, furthermore displays the points using symbols.
		/// </summary>
		StepSymbols,
		/// <summary>
		/// Similar to <see cref="Step"/> chart, furthermore displays the points using area.
		/// </summary>
		StepArea
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies which source to use for values of error.
	/// </summary>
	public enum ErrorAmount
	{
		/// <summary>
		/// Specifies a fixed value for the error bars.
		/// </summary>
		FixedValue = 0,
		/// <summary>
		/// Specifies a percentage value for the error bars.
		/// </summary>
		Percentage = 1,
		/// <summary>
		/// Specifies the standard deviation of the series for the error bars.
		/// </summary>
		StandardDeviation = 2,
		/// <summary>
		/// Specifies the standard error of the series for the error bars.
		/// </summary>
		StandardError = 3,
		/// <summary>
		/// Specifies the custom value as a scalar for the error bars.
		/// </summary>
		Custom = 4
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the direction in which the bar or point lines are to be drawn.
	/// </summary>
	public enum ErrorBarDirection
	{
		/// <summary>
		/// Specifies the call to draw both lines.
		/// </summary>
		Both = 0,

		/// <summary>
		/// Specifies the call to draw only the line with values that are less than the point's value.
		/// </summary>
		Minus = 1,

		/// <summary>
		/// Specifies the call to draw only the line with values that are greater than the point's value.
		/// </summary>
		Plus = 2
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies whether the point line should have capped ends.
	/// </summary>
	public enum ErrorBarEndStyle
	{
		/// <summary>
		/// Specifies the call to not draw the end lines.
		/// </summary>
		NoCap = 1,

		/// <summary>
		///  Specifies the call to draw the end lines on the point line.
		/// </summary>
		Cap = 0
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies where the label should be positioned relative to the data point.
	/// </summary>
	public enum LabelPosition
	{
		/// <summary>
		/// Does not display the labels.
		/// </summary>
		None,
		/// <summary>
		/// Displays the labels to the left of the data point.
		/// </summary>
		Left,
		/// <summary>
		/// Displays the labels above the data point (at the maximum Y value).
		/// </summary>
		Top,
		/// <summary>
		/// Displays the labels to the right of the data point.
		/// </summary>
		Right,
		/// <summary>
		/// Displays the labels below the data point (at the minimum Y value).
		/// </summary>
		Bottom,
		/// <summary>
		/// Displays the labels centered in the data point.
		/// </summary>
		Center
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// 	Enumerates the possible top level layout and orientation
	/// settings of the <see cref="C1FlexChart" />'s legend.
	/// </summary>
	public enum LegendOrientation
	{
		/// <summary>
		/// Automatically arrange series, left and right
		/// or top and bottom depending on the chart's position.
		/// </summary>
		Auto,

		/// <summary>
		/// Arrange the series vertically, top to bottom.
		/// </summary>
		Vertical,

		/// <summary>
		/// Arrange the series horizontally, left to right.
		/// </summary>
		Horizontal,
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Enumerates the possible top level alignment settings of the <see cref="C1FlexChart" />'s Line Marker.
	/// </summary>
	public enum LineMarkerAlignment : int
	{
		/// <summary>
		/// Scale the line marker automatically.
		/// </summary>
		Auto = 0x0002,

		/// <summary>
		/// Aligns <see cref="C1FlexChart" /> line marker right.
		/// </summary>
		Right = 0x0000,

		/// <summary>
		/// Aligns <see cref="C1FlexChart" /> line marker bottom.
		/// </summary>
		Bottom = 0x0004,

		/// <summary>
		/// Aligns <see cref="C1FlexChart" /> line marker left.
		/// </summary>
		Left = 0x0001,

		/// <summary>
		/// Aligns <see cref="C1FlexChart" /> line marker top.
		/// </summary>
		Top = 0x0006
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies the type of the user interaction with the line marker.
	/// </summary>
	public enum LineMarkerInteraction
	{
		/// <summary>
		/// Default is <see cref="LineMarkerInteraction.None" />. Disables the moving action of the line marker.
		/// The marker responds to selecting data values by the mouse only.
		/// </summary>
		None,

		/// <summary>
		/// Enables the moving action of the line marker for desktop and mobile devices.
		/// To move the line, you need to hold <b>Ctrl key</b> and move
		/// the mouse or swipe one finger on desktop and mobile devices.
		/// </summary>
		Move,

		/// <summary>
		/// Enables the limited moving action of the line marker that allows dragging by holding down the left mouse button
		/// and moving it keeping the button down, in desktop devices only,
		/// or by gliding a finger along the plot area on mobile devices without any keys.
		/// </summary>
		Drag
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// 	Enumerates the possible settings of the LineMarker's lines.
	/// </summary>
	public enum LineMarkerLines
	{
		/// <summary>
		/// 		Don't display any lines with respect to the current data point.
		/// </summary>
		None,

		/// <summary>
		/// Display from the vertical axis of the current data point to the horizontal axis.
		/// </summary>
		Vertical,

		/// <summary>
		/// Display from the horizontal axis of the current data point to the vertical axis.
		/// </summary>
		Horizontal,

		/// <summary>
		/// Display the whole cross.
		/// </summary>
		Both
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Specifies a special marker that will be displayed over the individual data values.
	/// </summary>
	public enum Marker
	{
		/// <summary>
		/// Displays a dot for each series point (data value).
		/// </summary>
		Dot,
		/// <summary>
		/// Displays a box for each series point (data value).
		/// </summary>
		Box,
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Moving Average is the mean or average of a certain number of data points or operations per time frame.
	/// Usually there are Simple Moving Average, Weighted Moving Average, Exponential Moving Average and so on.
	/// </summary>
	public enum MovingAverageType
	{
		/// <summary>
		/// All of the values of prices are average.
		/// </summary>
		Simple = 0,
		/// <summary>
		/// The weights are given to different values.
		/// </summary>
		Weighted,
		/// <summary>
		/// The weight applied to the most recent data points.
		/// </summary>
		Exponential,
		/// <summary>
		/// The second SMA is calculated from the MovingAverage (computed with Period/2 upward) 
		/// and the original data. 
		/// Triangular Moving Average is a space average of the price.
		/// </summary>
		Triangular
	}
#endif

#if REPEATED_MEMBER // 359 builds it
	/// <summary>
	/// Chart orientation type.
	/// </summary>
	public enum Orientation
	{
		/// <summary>
		/// Specifies a chart type with a horizontal x axis.
		/// </summary>
		X,
		/// <summary>
		/// Specifies a chart type with a vertical x axis.
		/// </summary>
		Y
	}
#endif

	/// <summary>
	///  Chart palettes
	/// </summary>
	public enum Palettes
	{
		/// <summary>
		/// Standard palette.
		/// </summary>
		Standard,
		/// <summary>
		/// Cocoa palette.
		/// </summary>
		Cocoa,
		/// <summary>
		/// Coral palette.
		/// </summary>
		Coral,
		/// <summary>
		/// Dark palette.
		/// </summary>
		Dark,
		/// <summary>
		/// HighContrast palette.
		/// </summary>
		Highcontrast,
		/// <summary>
		/// Light palette.
		/// </summary>
		Light,
		/// <summary>
		/// Midnight palette.
		/// </summary>
		Midnight,
		/// <summary>
		/// Minimal palette.
		/// </summary>
		Minimal,
		/// <summary>
		/// Modern palette.
		/// </summary>
		Modern,
		/// <summary>
		/// Organic palette.
		/// </summary>
		Organic,
		/// <summary>
		/// Slate palette.
		/// </summary>
		Slate
	}

}
