/*
 * Holds a fixed set of SizeF pairs as static readonly fields of an internal class, with no
 * methods. The fields are set once, in the order written, when the class is first used, and code
 * elsewhere reads them as shared constants. Each pair is built from a literal, from an entry of
 * the p1.pq.GraphicsUnitInchFactors array, or from constants on preview.Measurement cast to float.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

using C1.Util.Licensing;
using C1.FenleVel.Localization;

namespace C1.C1Rtf
{
	internal class SizeTable
	{
		/// <summary>
		/// Identity pair: width and height are both 1, so scaling by it leaves a size unchanged.
		/// </summary>
		public static readonly SizeF Size01 = new SizeF( 1.0F, 1.0F );
		/// <summary>
		/// Width and height share one array entry, found by casting the GraphicsUnit value to int,
		/// so the array must be long enough for that enum value or type initialization fails.
		/// </summary>
		public static readonly SizeF Size02 = new SizeF( p1.pq.GraphicsUnitInchFactors[(int) GraphicsUnit.Millimeter], p1.pq.GraphicsUnitInchFactors[(int) GraphicsUnit.Millimeter] );
		public static readonly SizeF Size03 = new SizeF( p1.pq.GraphicsUnitInchFactors[(int) GraphicsUnit.Inch], p1.pq.GraphicsUnitInchFactors[(int) GraphicsUnit.Inch] );
		public static readonly SizeF Size04 = new SizeF( p1.pq.GraphicsUnitInchFactors[(int) GraphicsUnit.Document], p1.pq.GraphicsUnitInchFactors[(int) GraphicsUnit.Document] );
		/// <summary>
		/// Float division runs left to right: 1/20 gives 0.05, and dividing by 1 leaves 0.05 for
		/// both components.
		/// </summary>
		public static readonly SizeF Size05 = new SizeF( 1.0F / 20F / 1.0F, 1.0F / 20F / 1.0F );
		/// <summary>
		/// Width and height may come from different Measurement constants, so pairs from here on
		/// need not be square.
		/// </summary>
		public static readonly SizeF Size06 = new SizeF( ((float)preview.Measurement.III_DXA), ((float)preview.Measurement.IIII_DXA) );
		public static readonly SizeF Size07 = new SizeF( ((float)preview.Measurement.mmm1_DXA), ((float)preview.Measurement.IIII_DXA) );
		public static readonly SizeF Size08 = new SizeF( ((float)preview.Measurement.mmm1_DXA), ((float)preview.Measurement.mmm1_DXA) );
		public static readonly SizeF Size09 = new SizeF( ((float)preview.Measurement.mmm1_DXA), ((float)preview.Measurement.mmm10_DXA) );
		public static readonly SizeF Size10 = new SizeF( ((float)preview.Measurement.mmm10_DXA), ((float)preview.Measurement.mmm10_DXA) );
		public static readonly SizeF Size11 = new SizeF( ((float)preview.Measurement.mmm1_DXA), ((float)preview.Measurement.mmm100_DXA) );
		public static readonly SizeF Size12 = new SizeF( ((float)preview.Measurement.mmm10_DXA), ((float)preview.Measurement.mmm100_DXA) );
		public static readonly SizeF Size13 = new SizeF( ((float)preview.Measurement.mmm10_DXA), ((float)preview.Measurement.mmm1000_DXA) );
		public static readonly SizeF Size14 = new SizeF( ((float)preview.Measurement.mmm1_DXA), ((float)preview.Measurement.mmm1000_DXA) );
		public static readonly SizeF Size15 = new SizeF( ((float)preview.Measurement.mmm100_DXA), ((float)preview.Measurement.mmm1000_DXA) );
		public static readonly SizeF Size16 = new SizeF( ((float)preview.Measurement.mmm100_DXA), ((float)preview.Measurement.mmm100_DXA) );
		public static readonly SizeF Size17 = new SizeF( ((float)preview.Measurement.mmm100_DXA), ((float)preview.Measurement.mmm10_DXA) );
		public static readonly SizeF Size18 = new SizeF( ((float)preview.Measurement.mmm100_DXA), ((float)preview.Measurement.mmm1_DXA) );
		public static readonly SizeF Size19 = new SizeF( ((float)preview.Measurement.mmm10_DXA), ((float)preview.Measurement.mm10_DXA) );
		public static readonly SizeF Size20 = new SizeF( ((float)preview.Measurement.mmm1_DXA), ((float)preview.Measurement.mm10_DXA) );
		/// <summary>
		/// Size21 repeats the constants of Size10, and Size22 repeats those of Size08, so either
		/// name in a pair reads the same values.
		/// </summary>
		public static readonly SizeF Size21 = new SizeF( ((float)preview.Measurement.mmm10_DXA), ((float)preview.Measurement.mmm10_DXA) );
		public static readonly SizeF Size22 = new SizeF( ((float)preview.Measurement.mmm1_DXA), ((float)preview.Measurement.mmm1_DXA) );
		/// <summary>
		/// From here on, each pair has one zero component, giving a width-only or a height-only
		/// size.
		/// </summary>
		public static readonly SizeF Size23 = new SizeF( ((float)preview.Measurement.mmm1_DXA), 0F );
		public static readonly SizeF Size24 = new SizeF( 0F, ((float)preview.Measurement.mmm1_DXA) );
		public static readonly SizeF Size25 = new SizeF( ((float)preview.Measurement.IIII_DXA), 0F );
		public static readonly SizeF Size26 = new SizeF( 0F, ((float)preview.Measurement.IIII_DXA) );
		public static readonly SizeF Size27 = new SizeF( ((float)preview.Measurement.mm1_DXA), 0F );
		public static readonly SizeF Size28 = new SizeF( 0F, ((float)preview.Measurement.mm1_DXA) );
		/// <summary>
		/// The only field built from a DWIP-suffixed constant rather than a DXA one; its height is
		/// zero.
		/// </summary>
		public static readonly SizeF Size29 = new SizeF( ((float)preview.Measurement.mmm26_5_DWIP), 0F );
	}
}
