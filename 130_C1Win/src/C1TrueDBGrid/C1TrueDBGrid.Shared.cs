/*
 * Declares an internal three-valued sort order: unsorted, ascending or descending.
 */
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using C1.Data;
using C1.Win.C1TrueDBGrid.Util;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid
{
	internal enum SortOrder
	{
		Unsorted,
		Ascending,
		Descending
	}
}
