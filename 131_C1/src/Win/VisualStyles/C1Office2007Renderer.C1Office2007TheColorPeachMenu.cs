/*
 * Holds menu colors: six gradient tables for the body, side and borders, plus colors and blend
 * collections for the file area and its columns.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace C1.Win.VisualStyles
{
	internal class Office2007MenuColorTable
	{
		/// <summary>
		/// These gradient tables start null, so code reading them must check for null or assign
		/// them first.
		/// </summary>
		public LinearGradientColorTable BackColor = null;
		public LinearGradientColorTable Side = null;
		public LinearGradientColorTable SideUnused = null;
		public LinearGradientColorTable Border = null;
		public LinearGradientColorTable SideBorder = null;
		public LinearGradientColorTable SideBorderLight = null;

		/// <summary>
		/// Blend collections start empty; GetColorBlend turns one into a ColorBlend, and an empty
		/// collection yields zero-length color and position arrays.
		/// </summary>
		public BackgroundColorBlendCollection FileBackgroundBlend = new BackgroundColorBlendCollection();
		public Color FileContainerBorder = Color.Empty;
		public Color FileContainerBorderLight = Color.Empty;

		public Color FileColumnOneBackground = Color.Empty;
		public Color FileColumnOneBorder = Color.Empty;

		public Color FileColumnTwoBackground = Color.Empty;
		public BackgroundColorBlendCollection FileBottomContainerBackgroundBlend = new BackgroundColorBlendCollection();

	}

}
