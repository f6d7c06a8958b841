/*
 * Builds a colour border by passing the colour, a fixed 2 and the thicknesses to Initialize; a
 * single thickness is used for both directions.
 */
using System.Drawing;

namespace App.Grid
{
	namespace Styles2
	{
		internal class ThicknessColorBorder : ColorBorderBase
		{
			public ThicknessColorBorder(Color color, int thickness)
			{
				this.Initialize(color, 2, thickness, thickness);
			}

			public ThicknessColorBorder(Color color, int horizontalThickness, int verticalThickness)
			{
				this.Initialize(color, 2, horizontalThickness, verticalThickness);
			}
		}
	}
}
