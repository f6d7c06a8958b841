/*
 * Pairs a dark border with a light one; the dark border is drawn first, so the light border sits
 * inside it.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace App.Grid
{
	namespace Styles2
	{
		internal class RaisedBorder : CompositeBorder
		{
			public RaisedBorder() : base ( new BorderBase (SystemColors.ControlDark, 0, 1, 0, 1),
									new BorderBase (SystemColors.ControlLightLight, 1, 0, 1, 0))
			{
				borderStyle = C1.Win.C1TrueDBGrid.BorderTypeEnum.Raised;
			}
		}
	}
}
