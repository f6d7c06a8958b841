using System;
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Used only inside this assembly to pass Chart3DGroupsEventArgs.
	/// </summary>
	internal delegate void ChartEventHandler(object sender, Chart3DGroupsEventArgs e);

	internal enum ChartZone
	{
		ZoneA = 0,
		ZoneB = 1,
		ZoneC = 2,
		ZoneD = 3,
	}

	/// <summary>Specifies the user action.</summary>
	public enum ActionEnum
	{
		None = 0,
		ModifyStart = 1,
		ModifyEnd = 2,
		Rotate = 3,
		SetAxisX = 4,
		SetAxisY = 5,
		SetAxisZ = 6,
		SetAxisNone = 7,
		Reset = 8,
		Translate = 9,
		Scale = 10,
		ZoomUpdate = 11,
	}

	/// <summary>Specifies the horizontal text alignment.</summary>
	public enum AlignHorzEnum
	{
		/// <summary>
		/// Values must equal C1.Util.Styles.AlignHorzEnum, because Style casts between them by
		/// number.
		/// </summary>
		General = 0,
		Near = 1,
		Center = 2,
		Far = 3,
		Justify = 4,
	}

	/// <summary>Specifies the image alignment.</summary>
	public enum AlignImageEnum
	{
		/// <summary>
		/// Values must equal C1.Util.Styles.AlignImageEnum for the cast in Style.ImageAlignment.
		/// </summary>
		Hide = 0,
		Left = 1,
		Right = 2,
		Top = 3,
		Bottom = 4,
		Center = 5,
		Scale = 6,
		Stretch = 7,
		Tile = 8,
	}

	/// <summary>Specifies the vertical text alignment.</summary>
	public enum AlignVertEnum
	{
		/// <summary>
		/// Values must equal C1.Util.Styles.AlignVertEnum for the cast in Style.VerticalAlignment.
		/// </summary>
		Top = 0,
		Center = 1,
		Bottom = 2,
	}

	/// <summary>Specifies the position of axis annotation.</summary>
	public enum AnnoPositionEnum
	{
		Both = 0,
		Near = 1,
		Far = 2,
		None = 3,
	}

	/// <summary>Specifies the method of axis annotation.</summary>
	public enum AnnotationMethodEnum
	{
		DataLabels = 0,
		ValueLabels = 1,
		Values = 2,
	}

	/// <summary>Specifies the attachment method.</summary>
	public enum AttachMethodEnum
	{
		Coordinate = 0,
		DataCoordinate = 1,
		DataIndex = 2,
	}

	/// <summary>Specifies the axis type.</summary>
	public enum AxisTypeEnum
	{
		None = 0,
		AxisX = 1,
		AxisY = 2,
		AxisZ = 3,
	}

	/// <summary>Specifies the bar format.</summary>
	public enum BarFormatEnum
	{
		Fixed = 0,
		Histogram = 1,
	}

	/// <summary>Specifies the border style.</summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// Must match C1.Win.DorviRoBase.BorderStyleEnum member for member, because Border casts
		/// between them. NotSet and None are separate values; None is the default.
		/// </summary>
		NotSet = 0,
		None = 1,
		Empty = 2,
		Solid = 3,
		Raised = 4,
		Inset = 5,
		RaisedBevel = 6,
		InsetBevel = 7,
		Groove = 8,
		Fillet = 9,
		Double = 10,
		Dashed = 11,
	}

	/// <summary>Specifies the chart type.</summary>
	public enum Chart3DTypeEnum
	{
		Scatter = 0,
		Bar = 1,
		Surface = 2,
	}

	/// <summary>Specifies the color set.</summary>
	public enum ColorSetEnum
	{
		Custom = 0,
		Rainbow = 1,
		RevRainbow = 2,
		BlackWhite = 3,
		WhiteBlack = 4,
		GreenBlue = 5,
		RedWhite = 6,
		BluePink = 7,
		BlueWhiteRed = 8,
		BlackRedYellow = 9,
		GreenPurpleYellow = 10,
	}

	/// <summary>Specifies the general positioning of an object.</summary>
	public enum CompassEnum
	{
		/// <summary>
		/// Values must equal C1.Win.DorviRoBase.CompassEnum for the casts in Title.Compass.
		/// </summary>
		North = 0,
		South = 1,
		East = 2,
		West = 3,
	}

	/// <summary>Specifies the data format.</summary>
	public enum DataFormatEnum
	{
		Xml = 0,
		Chart7 = 1,
	}

	/// <summary>Specifies the data layout.</summary>
	public enum DataLayoutEnum
	{
		/// <summary>A data set with no layout (the data file writer skips it).</summary>
		None = -1,
		PointData = 0,
		GridData = 1,
		IrGridData = 2,
	}

	/// <summary>Specifies the value format.</summary>
	public enum FormatEnum
	{
		/// <summary>
		/// Same members and numbers as C1.Win.DorviRoBase.AnnotationFormatEnum.
		/// </summary>
		NumericManual = 0,
		NumericCurrency = 1,
		NumericGeneral = 2,
		NumericExponential = 3,
		NumericPercentage = 4,
		NumericRoundtrip = 5,
		NumericHexadecimal = 6,
		DateManual = 7,
		DateShort = 8,
		DateLong = 9,
		DateFullShortTime = 10,
		DateFull = 11,
		DateGeneralShortTime = 12,
		DateGeneral = 13,
		DateMonth = 14,
		DateRFC1123 = 15,
		DateSortable = 16,
		DateShortTime = 17,
		DateLongTime = 18,
		DateUniversalSortable = 19,
		DateUniversal = 20,
		DateYear = 21,
	}

	/// <summary>Specifies the gradient style.</summary>
	public enum GradientStyleEnum
	{
		/// <summary>
		/// Values must equal C1.Util.Styles.GradientStyleEnum for the cast in Style.GradientStyle.
		/// </summary>
		None = 0,
		Horizontal = 1,
		HorizontalCenter = 2,
		Vertical = 3,
		VerticalCenter = 4,
		Diagonal = 5,
		DiagonalCenter = 6,
		DiagonalBack = 7,
		DiagonalBackCenter = 8,
		Radial = 9,
		FromCenter = 10,
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface INotifyChanges
	{
		void NotifyChanges();
	}

	/// <summary>Specifies the 3D view of labels.</summary>
	public enum LabelView3DEnum
	{
		None = 0,
		XZ = 1,
		YZ = 2,
	}

	/// <summary>Specifies the legend orientation.</summary>
	public enum LegendOrientationEnum
	{
		Auto = 0,
		Vertical = 1,
		Horizontal = 2,
	}

	/// <summary>Specifies the legend type.</summary>
	public enum LegendTypeEnum
	{
		Stepped = 0,
		Continuous = 1,
	}

	/// <summary>Specifies the line pattern.</summary>
	public enum LinePatternEnum
	{
		Solid = 0,
		Dash = 1,
		Dot = 2,
		DashDot = 3,
		DashDotDot = 4,
	}

	/// <summary>Specifies the preview method.</summary>
	public enum PreviewMethodEnum
	{
		PreviewAxes = 0,
		PreviewFull = 1,
	}

	/// <summary>Specifies the print scaling.</summary>
	public enum PrintScaleEnum
	{
		ScaleNone = 0,
		ScaleToFit = 1,
		ScaleToHeight = 2,
		ScaleToMax = 3,
		ScaleToWidth = 4,
	}

	/// <summary>Represents the method that handles rotation events.</summary>
	public delegate void RotateEventHandler(object sender, RotateEventArgs e);

	/// <summary>Specifies the text rotation.</summary>
	public enum RotationEnum
	{
		/// <summary>
		/// Values must equal C1.Util.Styles.RotationEnum for the cast in Style.Rotation.
		/// </summary>
		Rotate0 = 0,
		Rotate90 = 1,
		Rotate180 = 2,
		Rotate270 = 3,
	}

	/// <summary>Specifies the symbol shape.</summary>
	public enum SymbolShapeEnum
	{
		None = 0,
		Box = 1,
		Dot = 2,
		Tri = 3,
		Diamond = 4,
		InvertedTri = 5,
		Star = 6,
		VerticalLine = 7,
		HorizontalLine = 8,
		Cross = 9,
		DiagCross = 10,
		Circle = 11,
		Square = 12,
		OpenTri = 13,
		OpenDiamond = 14,
		OpenInvertedTri = 15,
	}

	/// <summary>Specifies the rotation of text.</summary>
	public enum TextRotationEnum
	{
		RotNo = 0,
		Rot2D = 1,
		Rot3D = 2,
	}

	/// <summary>Specifies the 3D view.</summary>
	public enum View3DEnum
	{
		Default = 0,
		XY_2D_Pos = 1,
		XY_2D_Neg = 2,
		XZ_2D_Pos = 3,
		XZ_2D_Neg = 4,
		YZ_2D_Pos = 5,
		YZ_2D_Neg = 6,
		Custom = 7,
	}

	/// <summary>Specifies the zone method.</summary>
	public enum ZoneMethodEnum
	{
		Contours = 0,
		Cells = 1,
	}
}
