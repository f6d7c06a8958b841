/*
 * Supplies named page sizes as read-only SizeF values in points at 72 per inch, width first:
 * Letter 612 x 792 is 8.5 x 11 inches. Every entry is portrait except Ledger, which is landscape
 * at 1224 x 792. FLSA and FLSE hold the same size, and A2 to A5 use fractional values such as
 * 595.35 and 1190.55.
 */
using System.Drawing;

namespace C1.WPF.Word
{
	// ISO A-Series (based on Din A-Series) metric size

	class RtfPageSize
	{
		/// <summary>
		/// 540 x 720 points divided by 72 gives 7.5 x 10 inches. In the A and B series, each size's
		/// long side equals the next larger size's short side; for example, A4's 842 height is A3's
		/// width. These values must therefore be changed in pairs to keep the series consistent.
		/// </summary>
		public static readonly SizeF Note = new SizeF( 540, 720 );

		//  8.5" x 14"
		public static readonly SizeF Legal = new SizeF( 612, 1008 );

		// 8.5" x 11"
		public static readonly SizeF Letter = new SizeF( 612, 792 );

		//  33.1" x  46.8"
		public static readonly SizeF A0 = new SizeF( 2380, 3368 );

		//  23.4" x  33.1"
		public static readonly SizeF A1 = new SizeF( 1684, 2380 );

		//  16.54" x 23.4"
		public static readonly SizeF A2 = new SizeF( (float)( 1190.55 ), 1684 );

		//  11.7" x  16.54"
		public static readonly SizeF A3 = new SizeF( 842, (float)( 1190.55 ) );

		//  8.27" *  11.7" 
		public static readonly SizeF A4 = new SizeF( (float)( 595.35 ), 842 );

		//  5.83" *  8.27"
		public static readonly SizeF A5 = new SizeF( 421, (float)( 595.35 ) );

		//  4.13" *  5.83"
		public static readonly SizeF A6 = new SizeF( 297, 421 );

		//  2.9" *  4.13"
		public static readonly SizeF A7 = new SizeF( 210, 297 );

		//  2.01" *  2.9"
		public static readonly SizeF A8 = new SizeF( 148, 210 );

		//  1.46" *  2.01"
		public static readonly SizeF A9 = new SizeF( 105, 148 );

		//  1.02" *  1.46"
		public static readonly SizeF A10 = new SizeF( 74, 105 );

		//  39.4" *   55.7"
		public static readonly SizeF B0 = new SizeF( 2836, 4008 );

		//  27.8" *   39.4"
		public static readonly SizeF B1 = new SizeF( 2004, 2836 );

		//  19.69" *  27.8"
		public static readonly SizeF B2 = new SizeF( 1418, 2004 );

		//  13.9" *  19.69"
		public static readonly SizeF B3 = new SizeF( 1002, 1418 );

		//  9.84" *  13.9"
		public static readonly SizeF B4 = new SizeF( 709, 1002 );

		//  6.93" *  9.84"
		public static readonly SizeF B5 = new SizeF( 501, 709 );

		//  9" *  12"
		public static readonly SizeF ArchA = new SizeF( 648, 864 );

		//  12" *  18"
		public static readonly SizeF ArchB = new SizeF( 864, 1296 );

		//  18" *  24"
		public static readonly SizeF ArchC = new SizeF( 1296, 1728 );

		//  24" *  36"
		public static readonly SizeF ArchD = new SizeF( 1728, 2592 );

		//  36" *  48"
		public static readonly SizeF ArchE = new SizeF( 2592, 3456 );

		//  8.5" *  13" (U.S. 13 inch Standard)
		public static readonly SizeF FLSA = new SizeF( 612, 936 );

		//  8.5" *  13" (U.S. 13 inch Standard)
		public static readonly SizeF FLSE = new SizeF( 612, 936 );

		//  U.S. HalfLetter Size
		public static readonly SizeF HalfLetter = new SizeF( 396, 612 );

		//  U.S. 17" * 11"
		public static readonly SizeF Ledger = new SizeF( 1224, 792 );
	}
}
