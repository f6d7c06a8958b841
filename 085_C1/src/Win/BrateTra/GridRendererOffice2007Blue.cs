using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Grid renderer that paints grid cells using a "Office 2007 Blue" look.
	/// </summary>
	public class GridRendererOffice2007Blue : GridRendererOffice2007
	{
        /// <summary>
        /// Creates a <see cref="GridRendererOffice2007Blue"/>.
        /// </summary>
        public GridRendererOffice2007Blue()
			: base(
			Color.FromArgb(234, 236, 245), // Highlight
			Color.FromArgb( 208, 215, 229 ), // TopLeftBorders
			Color.FromArgb( 169, 196, 233 ), // topLeftBack
			Color.FromArgb( 249, 250, 251 ), Color.FromArgb( 215, 218, 226 ), // #topleft btn img
			Color.FromArgb( 249, 252, 253 ), Color.FromArgb( 211, 219, 233 ), Color.FromArgb( 158, 182, 206 ), // col bg, borders
			Color.FromArgb( 249, 217, 159 ), Color.FromArgb( 241, 193, 95 ), Color.FromArgb( 242, 149, 53 ), // col sel
			Color.FromArgb( 221, 224, 227 ), Color.FromArgb( 188, 197, 210 ), Color.FromArgb( 135, 159, 183 ), // col hot
			Color.FromArgb( 255, 213, 141 ), Color.FromArgb( 242, 146, 59 ), Color.FromArgb ( 242, 146, 59 ), // col sel+hot
			Color.FromArgb( 228, 236, 247 ), Color.FromArgb( 158, 182, 206 ), // row
			Color.FromArgb( 255, 213, 141 ), Color.FromArgb( 242, 149, 53 ), // row sel
			Color.FromArgb( 187, 196, 209 ), Color.FromArgb( 135, 159, 183 ), // row hot
			Color.FromArgb( 241, 192, 92 ), Color.FromArgb( 242, 149, 53 ) )
		{
		}
	}
}
