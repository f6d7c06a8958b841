#if WINDOWS_UWP
using Windows.Foundation;
using Real = System.Double;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Real = System.Single;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Page sizes as width by height in points, 72 points to the inch; for example Letter is 8.5 in
    /// × 72 = 612 by 11 in × 72 = 792.
    /// </summary>
    public class RtfPageSize
	{
		//Measured in 72 points = 1 inch
		// * Format of the page width X height (in points)
		#region ** fields

		public readonly static Size Note = new Size(540, 720);
		/// <summary>
		/// Legal is 8.5 by 14 inches: 612 by 14 × 72 = 1008.
		/// </summary>
		public readonly static Size Legal = new Size(612, 1008);
		public readonly static Size Letter = new Size(612, 792);
		public readonly static Size A0 = new Size(2380, 3368);
		public readonly static Size A1 = new Size(1684, 2380);
		public readonly static Size A2 = new Size((Real)(1190.55), 1684);
		public readonly static Size A3 = new Size(842, (Real)(1190.55));
		public readonly static Size A4 = new Size((Real)(595.35), 842);
		public readonly static Size A5 = new Size(421, (Real)(595.35));
		public readonly static Size A6 = new Size(297, 421);
		public readonly static Size A7 = new Size(210, 297);
		public readonly static Size A8 = new Size(148, 210);
		public readonly static Size A9 = new Size(105, 148);
		public readonly static Size A10 = new Size(74, 105);
		public readonly static Size B0 = new Size(2836, 4008);
		public readonly static Size B1 = new Size(2004, 2836);
		public readonly static Size B2 = new Size(1418, 2004);
		public readonly static Size B3 = new Size(1002, 1418);
		public readonly static Size B4 = new Size(709, 1002);
		public readonly static Size B5 = new Size(501, 709);
		/// <summary>
		/// Arch sizes are whole inches times 72, for example ArchA 9 × 72 = 648 by 12 × 72 = 864.
		/// </summary>
		public readonly static Size ArchA = new Size(648, 864);
		public readonly static Size ArchB = new Size(864, 1296);
		public readonly static Size ArchC = new Size(1296, 1728);
		public readonly static Size ArchD = new Size(1728, 2592);
		public readonly static Size ArchE = new Size(2592, 3456);
		/// <summary>
		/// FLSA and FLSE hold the same size, 8.5 by 13 inches.
		/// </summary>
		public readonly static Size FLSA = new Size(612, 936);
		public readonly static Size FLSE = new Size(612, 936);
		public readonly static Size HalfLetter = new Size(396, 612); //( 5.5 in.x8.5 in.)  (1/2 Letter)
		/// <summary>
		/// Ledger is landscape, width greater than height.
		/// </summary>
		public readonly static Size Ledger = new Size(1224, 792); //(17 in.x11 in.)
		#endregion
	}
}
