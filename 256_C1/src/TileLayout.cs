/*
 * Gathers shared layout values for the tile code: float offsets, paddings, scale factors, integer
 * margins, sizes, thresholds, delays and intervals, a default slide transition, and two text
 * format flag sets. Only the static readonly paddings and flag combinations are built at run time,
 * by the type initializer; everything else is a compile-time constant.
 */
using System.Windows.Forms;
using C1.Win.C1Tile;

internal static class TileLayout
{
	internal const float ZeroOffset = 0f;
	internal const float MediumOffset = 15f;
	internal const float LargeOffset = 24f;

	internal static readonly Padding HeaderPadding = new Padding(0, 60, 0, 0);
	internal static readonly Padding EmptyPadding = Padding.Empty;
	/// <summary>
	/// SidePadding is a const, so using it here before its declaration works; if it became static
	/// readonly, this initializer would read 0, because static fields initialize in textual order.
	/// </summary>
	internal static readonly Padding TilePadding = new Padding(TileLayout.SidePadding, 5, TileLayout.SidePadding, 5);
	internal static readonly Padding GroupPadding = new Padding(20, 40, 20, 20);
	internal static readonly Padding DefaultPadding = Padding.Empty;

	internal const double HalfScale = 0.5;
	internal const double ThreeQuarterScale = 0.75;

	internal const int DefaultSpacing = 20;
	internal const int NoIndent = 0;
	internal const int DefaultMargin = 20;
	internal const int SmallMargin = 5;
	internal const int MediumMargin = 10;
	internal const int MaxPercent = 100;

	internal const int SlideGap = 35;
	internal const int SidePadding = 15;
	internal const int CompactMargin = 5;

	internal const int SmallThreshold = 500000;
	internal const int MediumThreshold = 2000000;
	internal const int LargeThreshold = 6000000;
	internal const int MinThreshold = 600000;
	internal const int CheckCornerThreshold = 2000000;
	internal const int CheckMarkThreshold = 2000000;
	internal const int MinimumGap = 5;
	internal const int MaxArea = 7500000;
	internal const int MaxMemory = 20000000;

	internal const int ShortDelay = 1000;
	internal const int LongDelay = 7000;

	internal const int MinSize = 25;
	internal const int MaxSize = 125;
	internal const int ShortInterval = 1000;
	internal const int MediumInterval = 5000;
	internal const int LongInterval = 3000;
	internal const int MinRows = 5;
	internal const int MinColumns = 4;
	internal const int MinCellSpan = 4;
	internal const int MinSpanCount = 4;
	internal const int DefaultCellSize = 20;
	internal const int TextOffset = 17;
	internal const int IconSize = 20;
	internal const int ArrowSize = 7;

	internal const SlideTransition DefaultSlideTransition = SlideTransition.PushFromBottom;

	internal static readonly TextFormatFlags MeasureTextFlags = TextFormatFlags.NoPrefix |
																TextFormatFlags.PreserveGraphicsClipping |
																TextFormatFlags.PreserveGraphicsTranslateTransform |
																TextFormatFlags.NoPadding;

	/// <summary>
	/// Adds end ellipsis and single-line drawing to MeasureTextFlags. MeasureTextFlags must stay
	/// declared above this field, since static readonly fields initialize top to bottom and a later
	/// one would still be zero here.
	/// </summary>
	internal static readonly TextFormatFlags EllipsisTextFlags = MeasureTextFlags |
																 TextFormatFlags.EndEllipsis|
																 TextFormatFlags.SingleLine;
}
