using System.Drawing;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Grid renderer that paints grid cells using a "Office 2007 Silver" look.
	/// </summary>
	public class GridRendererOffice2007Silver : GridRendererOffice2007
	{
        /// <summary>
        /// Creates a <see cref="GridRendererOffice2007Silver"/>.
        /// </summary>
        public GridRendererOffice2007Silver()
			: base(
			Color.FromArgb(234, 236, 245), // Highlight
			Color.FromArgb( 208, 215, 229 ), // TopLeftBorders
			Color.FromArgb( 198, 198, 198 ), 
			Color.FromArgb( 253, 253, 253 ), Color.FromArgb( 239, 239, 239 ), // #topleft btn img
			Color.FromArgb( 241, 243, 243 ), Color.FromArgb( 202, 203, 204 ), Color.FromArgb( 144, 145, 146 ), // col bg, borders
			Color.FromArgb( 255, 204, 153 ), Color.FromArgb( 255, 155, 103 ), Color.FromArgb( 212, 118, 61 ), // col sel
			Color.FromArgb( 208, 208, 208 ), Color.FromArgb( 166, 166, 166 ), Color.FromArgb( 166, 166, 166 ), // col hot
			Color.FromArgb( 215, 215, 215 ), Color.FromArgb( 164, 164, 164 ), Color.FromArgb ( 212, 118, 61 ), // col sel+hot
			Color.FromArgb( 231, 231, 231 ), Color.FromArgb( 144, 145, 146 ), // row
			Color.FromArgb( 245, 199, 149 ), Color.FromArgb( 212, 118, 61 ), // row sel
			Color.FromArgb( 184, 191, 196 ), Color.FromArgb( 157, 163, 169 ), // row hot
			Color.FromArgb( 237, 139, 78 ), Color.FromArgb( 212, 118, 61 ) )
		{
		}
	}
}
