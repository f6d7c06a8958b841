/*
 * Declares the shared option types for the C1.Web.Mvc controls: public and internal interfaces
 * describing settable features, plus enums whose numeric values select chart, grid, barcode, popup
 * and serialization behavior. None of the types hold logic. Several enum names repeat across
 * namespaces, such as LabelPosition in Barcode and Chart, SelectionMode in Chart and Grid, and
 * KeyAction in Grid and GridDetail, so the namespace decides which one a `using` picks up.
 */
using System;
using C1;

namespace C1.Web.Mvc
{
	public interface IOptionalFields
	{
		bool SegmentCount
		{
			get;
			set;
		}
	}

	/// <summary>
	/// A paged view of an ICollectionView&lt;T&gt;. PageIndex has no setter, so the page can change
	/// only through MoveToPage. PageSize can be set directly, and TotalItemCount is read-only.
	/// </summary>
	internal interface IPagedCollectionView<T> : ICollectionView<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable
	{
		int PageIndex
		{
			get;
		}

		int PageSize
		{
			get;
			set;
		}

		int TotalItemCount
		{
			get;
		}

		void MoveToPage(int pageIndex);
	}

	/// <summary>
	/// Extends IQuietZone with a settable AddOn string.
	/// </summary>
	public interface IQuietZoneWithAddOn : IQuietZone
	{
		string AddOn
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Exposes TemplateBindings as a read-only string-to-string dictionary. ITemplateTagHelper
	/// further down keeps its TemplateBindings as a settable object instead.
	/// </summary>
	public interface ITemplate
	{
		System.Collections.Generic.IDictionary<string, string> TemplateBindings
		{
			get;
		}

		bool IsTemplate
		{
			get;
			set;
		}
	}

	public enum InteractiveAxes
	{
		X = 0,
		Y = 1,
		XY = 2
	}

	public enum LayoutOrientation
	{
		Horizontal = 0,
		Vertical = 1
	}

	public static class LicenseManager
	{
		/// <summary>
		/// A public static mutable field, so one value is shared by every caller in the process.
		/// </summary>
		public static string Key;
	}

	public enum MicroPdfCompactionMode
	{
		Auto = 0,
		Text = 1,
		Numeric = 2,
		Byte = 3
	}

	/// <summary>
	/// Members are numbered consecutively from 0 to 35, so inserting or reordering a member shifts
	/// every number after it.
	/// </summary>
	public enum MicroPdfDimensions
	{
		ColumnPriority = 0,
		RowPriority = 1,
		Dim1x11 = 2,
		Dim1x14 = 3,
		Dim1x17 = 4,
		Dim1x20 = 5,
		Dim1x24 = 6,
		Dim1x28 = 7,
		Dim2x8 = 8,
		Dim2x11 = 9,
		Dim2x14 = 10,
		Dim2x17 = 11,
		Dim2x20 = 12,
		Dim2x23 = 13,
		Dim2x26 = 14,
		Dim3x6 = 15,
		Dim3x8 = 16,
		Dim3x10 = 17,
		Dim3x12 = 18,
		Dim3x15 = 19,
		Dim3x20 = 20,
		Dim3x26 = 21,
		Dim3x32 = 22,
		Dim3x38 = 23,
		Dim3x44 = 24,
		Dim4x4 = 25,
		Dim4x6 = 26,
		Dim4x8 = 27,
		Dim4x10 = 28,
		Dim4x12 = 29,
		Dim4x15 = 30,
		Dim4x20 = 31,
		Dim4x26 = 32,
		Dim4x32 = 33,
		Dim4x38 = 34,
		Dim4x44 = 35
	}

	public enum MouseAction
	{
		Zoom = 0,
		Pan = 1
	}

	public enum NarrowWideRatio
	{
		OneToTwo = 0,
		OneToThree = 1
	}

	public enum NeedleLength
	{
		Outer = 0,
		Middle = 1,
		Inner = 2
	}

	/// <summary>
	/// Despite [Flags], these values run sequentially from 0 to 11 rather than as bits. Above is 0,
	/// so HasFlag(Above) is true for every value. Compare positions with == instead.
	/// </summary>
	[Flags()]
	public enum PopupPosition
	{
		Above = 0,
		AboveRight = 1,
		RightTop = 2,
		Right = 3,
		RightBottom = 4,
		BelowRight = 5,
		Below = 6,
		BelowLeft = 7,
		LeftBottom = 8,
		Left = 9,
		LeftTop = 10,
		AboveLeft = 11
	}

	/// <summary>
	/// Each single trigger takes its own bit. The group members are ORs of those bits: Click is 1|2
	/// = 3, Blur is 4|8 = 12, ClickOrBlur is 3|12 = 15, Down is 16|32 = 48, Enter is 64|128 = 192,
	/// and Leave is 256|512 = 768.
	/// </summary>
	[Flags()]
	public enum PopupTrigger
	{
		None = 0,
		ClickOwner = 1,
		ClickPopup = 2,
		Click = 3,
		BlurOwner = 4,
		BlurPopup = 8,
		Blur = 12,
		ClickOrBlur = 15,
		DownOwner = 16,
		DownPopup = 32,
		Down = 48,
		EnterOwner = 64,
		EnterPopup = 128,
		Enter = 192,
		LeaveOwner = 256,
		LeavePopup = 512,
		Leave = 768
	}

	public enum QrCodeCharset
	{
		Utf8 = 0,
		ShiftJis = 1
	}

	public enum QrCodeCorrectionLevel
	{
		Low = 0,
		Medium = 1,
		Quartile = 2,
		High = 3
	}

	public enum QrCodeModel
	{
		Model1 = 0,
		Model2 = 1
	}

	public enum RenderType
	{
		Canvas = 0,
		Svg = 1
	}

	public enum ShowMonthPicker
	{
		None = 0,
		FirstMonth = 1,
		LastMonth = 2,
		FirstAndLastMonths = 3,
		AllMonths = 4,
		Outside = 5
	}

	public enum ShowText
	{
		None = 0,
		Value = 1,
		MinMax = 2,
		All = 3
	}

	public enum StepPosition
	{
		Start = 0,
		Center = 1,
		End = 2
	}

	public enum TreeMapType
	{
		Squarified = 0,
		Horizontal = 1,
		Vertical = 2
	}
}

namespace C1.Web.Mvc.Barcode
{
	public enum LabelPosition
	{
		Top = 0,
		Bottom = 1
	}
}

namespace C1.Web.Mvc.Chart
{
	public enum AxisOverlappingLabels
	{
		Auto = 0,
		Show = 1
	}

	public enum AxisTickMark
	{
		None = 0,
		Outside = 1,
		Inside = 2,
		Cross = 3
	}

	public enum ChartType
	{
		Column = 0,
		Bar = 1,
		Scatter = 2,
		Line = 3,
		LineSymbols = 4,
		Area = 5,
		Bubble = 6,
		Candlestick = 7,
		HighLowOpenClose = 8,
		Spline = 9,
		SplineSymbols = 10,
		SplineArea = 11,
		Funnel = 12,
		Step = 13,
		StepSymbols = 14,
		StepArea = 15
	}

	public enum ErrorAmount
	{
		FixedValue = 0,
		Percentage = 1,
		StandardDeviation = 2,
		StandardError = 3,
		Custom = 4
	}

	public enum ErrorBarDirection
	{
		Both = 0,
		Minus = 1,
		Plus = 2
	}

	public enum ErrorBarEndStyle
	{
		Cap = 0,
		NoCap = 1
	}

	public enum LabelPosition
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 3,
		Bottom = 4,
		Center = 5
	}

	public enum LegendOrientation
	{
		Auto = 0,
		Vertical = 1,
		Horizontal = 2
	}

	/// <summary>
	/// Values are set explicitly and out of declaration order (Right 0, Left 1, Auto 2, Bottom 4,
	/// Top 6), so code must rely on the numbers, not on member position.
	/// </summary>
	public enum LineMarkerAlignment
	{
		Auto = 2,
		Right = 0,
		Left = 1,
		Bottom = 4,
		Top = 6
	}

	public enum LineMarkerInteraction
	{
		None = 0,
		Move = 1,
		Drag = 2
	}

	public enum LineMarkerLines
	{
		None = 0,
		Vertical = 1,
		Horizontal = 2,
		Both = 3
	}

	public enum Marker
	{
		Dot = 0,
		Box = 1
	}

	public enum MovingAverageType
	{
		Simple = 0,
		Weighted = 1,
		Exponential = 2,
		Triangular = 3
	}

	public enum Orientation
	{
		X = 0,
		Y = 1
	}

	public enum PieLabelPosition
	{
		None = 0,
		Inside = 1,
		Center = 2,
		Outside = 3,
		Radial = 4,
		Circular = 5
	}

	public enum Position
	{
		None = 0,
		Left = 1,
		Top = 2,
		Right = 3,
		Bottom = 4,
		Auto = 5
	}

	public enum QuartileCalculation
	{
		InclusiveMedian = 0,
		ExclusiveMedian = 1
	}

	public enum RadarChartType
	{
		Column = 0,
		Scatter = 1,
		Line = 2,
		LineSymbols = 3,
		Area = 4
	}

	public enum RenderEngine
	{
		Svg = 0,
		WebGL = 1
	}

	public enum SelectionMode
	{
		None = 0,
		Series = 1,
		Point = 2
	}

	public enum SeriesVisibility
	{
		Visible = 0,
		Plot = 1,
		Legend = 2,
		Hidden = 3
	}

	public enum Stacking
	{
		None = 0,
		Stacked = 1,
		Stacked100pc = 2
	}

	public enum TrendLineFitType
	{
		Linear = 0,
		Exponential = 1,
		Logarithmic = 2,
		Power = 3,
		Fourier = 4,
		Polynomial = 5,
		MinX = 6,
		MinY = 7,
		MaxX = 8,
		MaxY = 9,
		AverageX = 10,
		AverageY = 11
	}
}

namespace C1.Web.Mvc.CollectionView
{
	public enum CommandType
	{
		Read = 0,
		Create = 1,
		Update = 2,
		Delete = 3,
		BatchEdit = 4
	}
}

namespace C1.Web.Mvc.Grid
{
	public enum AllowDragging
	{
		None = 0,
		Columns = 1,
		Rows = 2,
		Both = 3
	}

	/// <summary>
	/// There is no [Flags] attribute, but the values are bits. AllHeaders is
	/// ColumnHeaders|RowHeaders = 2|4 = 6, and All adds Cells for 7.
	/// </summary>
	public enum AllowMerging
	{
		None = 0,
		Cells = 1,
		ColumnHeaders = 2,
		RowHeaders = 4,
		AllHeaders = 6,
		All = 7
	}

	/// <summary>
	/// Columns, Rows and Both use the low two bits, and the AllCells variants add bit 4. For
	/// example, ColumnsAllCells is 1|4 = 5 and BothAllCells is 3|4 = 7. The value 4 alone has no
	/// member.
	/// </summary>
	public enum AllowResizing
	{
		None = 0,
		Columns = 1,
		Rows = 2,
		Both = 3,
		ColumnsAllCells = 5,
		RowsAllCells = 6,
		BothAllCells = 7
	}

	public enum AllowSorting
	{
		None = 0,
		SingleColumn = 1,
		MultiColumn = 2
	}

	public enum AutoSizeMode
	{
		None = 0,
		Headers = 1,
		Cells = 2,
		Both = 3
	}

	public enum CopyHeader
	{
		None = 0,
		Column = 1,
		Row = 2,
		All = 3
	}

	public enum DataMapEditor
	{
		AutoComplete = 0,
		DropDownList = 1,
		RadioButtons = 2
	}

	public enum DataType
	{
		Object = 0,
		String = 1,
		Number = 2,
		Boolean = 3,
		Date = 4,
		Array = 5
	}

	public enum DetailVisibilityMode
	{
		Code = 0,
		Selection = 1,
		ExpandSingle = 2,
		ExpandMulti = 3
	}

	public enum HeadersVisibility
	{
		None = 0,
		Column = 1,
		Row = 2,
		All = 3
	}

	public enum KeyAction
	{
		None = 0,
		MoveDown = 1,
		MoveAcross = 2,
		Cycle = 3,
		CycleOut = 4,
		CycleEditable = 5
	}

	public enum PinningType
	{
		None = 0,
		SingleColumn = 1,
		ColumnRange = 2,
		Both = 3
	}

	public enum SelectionMode
	{
		None = 0,
		Cell = 1,
		CellRange = 2,
		Row = 3,
		RowRange = 4,
		ListBox = 5,
		MultiRange = 6
	}
}

namespace C1.Web.Mvc.GridDetail
{
	public enum KeyAction
	{
		None = 0,
		ToggleDetail = 1
	}
}

namespace C1.Web.Mvc.Serialization
{
	public interface IContext
	{
		ISetting Setting
		{
			get;
		}

		IServiceProvider ServiceProvider
		{
			get;
		}
	}

	/// <summary>
	/// Holds the converter and resolver lists exposed through IContext.Setting. Only getters are
	/// declared, so callers change the list contents rather than replace the lists.
	/// </summary>
	public interface ISetting
	{
		System.Collections.Generic.IList<BaseConverter> Converters
		{
			get;
		}

		System.Collections.Generic.IList<BaseResolver> Resolvers
		{
			get;
		}
	}

	/// <summary>
	/// Internal kinds of scope, keeping separate members for dictionaries, enumerables, complex
	/// objects, System.Drawing.Color and CultureInfo.
	/// </summary>
	internal enum ScopeType
	{
		Simple = 0,
		IDictionary = 1,
		IEnumerable = 2,
		Complex = 3,
		SystemDrawingColor = 4,
		CultureInfo = 5
	}
}

namespace C1.Web.Mvc.TagHelpers
{
	/// <summary>
	/// Members are powers of two from 1 to 32, and there is no member for 0. A default CellType
	/// therefore matches no named member.
	/// </summary>
	public enum CellType
	{
		Cells = 1,
		TopLeftCells = 2,
		RowHeaders = 4,
		ColumnHeaders = 8,
		ColumnFooters = 16,
		BottomLeftCells = 32
	}

	public interface ITemplateTagHelper
	{
		object TemplateBindings
		{
			get;
			set;
		}

		bool IsTemplate
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Follows the usual sender-plus-arguments event shape, with UpdatingCancelEventArgs as the
	/// argument type.
	/// </summary>
	internal delegate void UpdatingCancelEventHandler(System.Object sender, UpdatingCancelEventArgs e);
}

namespace System.Reflection
{
	/// <summary>
	/// Declared inside the System.Reflection namespace but internal to this assembly. It exposes a
	/// single GetValue that reads a value from the given object.
	/// </summary>
	internal interface INestedPropertyInfo
	{
		object GetValue(object obj);
	}
}
