using System;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	internal enum ChartKind
	{
		KindA = 0,
		KindB = 1,
		KindC = 2,
		KindD = 3,
		KindE = 4,
		KindF = 5,
	}

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Specifies the annotation format.</summary>
	public enum AnnotationFormatEnum
	{
		/// <summary>
		/// Same members and numbers as the 3D FormatEnum.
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
#endif

	internal enum ChartLayer
	{
		LayerA = 0,
		LayerB = 1,
		LayerC = 2,
		LayerD = 3,
		LayerE = 4,
	}

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Specifies the border style.</summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// The 3D Border wrapper casts to and from this enum, so keep its numbering in line with
		/// C1.Win.VeldeRix.BorderStyleEnum.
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
#endif

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Specifies the general positioning of an object.</summary>
	public enum CompassEnum
	{
		/// <summary>
		/// Target of the cast in Title.Compass; numbering must match the public 3D CompassEnum.
		/// </summary>
		North = 0,
		South = 1,
		East = 2,
		West = 3,
	}
#endif

	internal enum ChartMode
	{
		ModeA = 0,
		ModeB = 1,
		ModeC = 2,
		ModeD = 3,
		ModeE = 4,
	}

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Provides information about chart series.</summary>
	public interface IChartSeriesInfo
	{
		int Count { get; }
		string[] GetLabels();
		string[] GetLabelsUnique();
		void SetSeriesRect(int series, Rectangle rect);
	}
#endif

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Converts member types to and from strings.</summary>
	public interface IMemberTypeEncoder
	{
		string TypeToString(object member);
		Type StringToType(string memberType);
	}
#endif

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Notifies about long operations in progress.</summary>
	public interface IOnLongOpInProgressProvider
	{
		/// <summary>
		/// The overload with the out parameter lets the handler ask for the running operation to
		/// stop; the other overload only gives notice.
		/// </summary>
		void OnLongOpInProgress(out bool cancel);
		void OnLongOpInProgress();
	}
#endif

#if REPEATED_TYPE // built from 069_C1's copy
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IRectangleMapProvider
	{
		/// <summary>
		/// GetRect takes an index that is expected to fall in the range 0 to RectCount - 1.
		/// </summary>
		int RectCount { get; }
		Rectangle GetRect(int i);
	}
#endif

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Represents the method that handles long operation notifications.</summary>
	public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);
#endif

#if REPEATED_TYPE // built from 069_C1's copy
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
#endif

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Specifies how types are serialized.</summary>
	public enum TypeSerialization
	{
		None = 0,
		FullName = 1,
		AssemblyQualifiedName = 2,
		Custom = 3,
	}
#endif

	internal delegate Font FontResolver(string s);

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Represents the method that handles chart rectangle events.</summary>
	public delegate void baseChartRectEventHandler(object sender, baseChartRectEventArgs e);
#endif

#if REPEATED_TYPE // built from 234_C1's copy
	/// <summary>Represents the method that handles chart style events.</summary>
	public delegate void baseChartStyleEventHandler(object sender, baseChartStyleEventArgs e);
#endif

#if REPEATED_TYPE // built from 069_C1's copy
	/// <summary>Describes a rectangular chart element.</summary>
	public interface iChartRect
	{
		Point Location { get; set; }
		Size Size { get; set; }
		string Text { get; set; }
		bool Visible { get; set; }
		void Invalidate();
		void Invalidate(Rectangle r);
		void Draw(Graphics g, Rectangle r);
	}
#endif
}
