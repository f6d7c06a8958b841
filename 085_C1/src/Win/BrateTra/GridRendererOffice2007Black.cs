using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Grid renderer that paints grid cells using a "Office 2007 Black" look.
	/// </summary>
	public class GridRendererOffice2007Black : GridRendererOffice2007
	{
        /// <summary>
        /// Creates a <see cref="GridRendererOffice2007Black"/>.
        /// </summary>
        public GridRendererOffice2007Black()
			: base(
			Color.FromArgb(234, 236, 245), // Highlight
			Color.FromArgb( 208, 215, 229 ), // TopLeftBorders
			Color.FromArgb( 201, 201, 201 ), Color.FromArgb( 173, 173, 173 ), Color.FromArgb( 103, 103, 103 ), // topLeftBack, #topleft btn img
			Color.FromArgb( 248, 248, 248 ), Color.FromArgb( 222, 222, 222 ), Color.FromArgb( 182, 182, 182 ), // col bg, borders
			Color.FromArgb( 249, 217, 159 ), Color.FromArgb( 241, 193, 95 ), Color.FromArgb( 242, 149, 53 ), // col sel
			Color.FromArgb( 224, 224, 224 ), Color.FromArgb( 195, 195, 195 ), Color.FromArgb( 182, 182, 182 ), // col hot
			Color.FromArgb( 255, 213, 141 ), Color.FromArgb( 242, 146, 59 ), Color.FromArgb ( 242, 149, 53 ), // col sel+hot
			Color.FromArgb( 237, 237, 237 ), Color.FromArgb( 182, 182, 182 ), // row
			Color.FromArgb( 255, 213, 141 ), Color.FromArgb( 242, 149, 53 ), // row sel
			Color.FromArgb( 241, 192, 92 ), Color.FromArgb( 182, 182, 182 ), // row hot
			Color.FromArgb( 241, 192, 92 ), Color.FromArgb( 242, 149, 53 ) )
        {
        }
	}
}
