/*
 * Picks the full or abbreviated AM/PM designator for time display.
 */
using System.Windows.Forms;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums
	internal enum AmPmPattern
	{
		AmPmDesignator,
		AbbreviatedAmPmDesignator
	}
	#endregion
}
