/*
 * Holds a cell's optional extras: a style, a check state, an image and a tag.
 */
using System.Drawing;

using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	#region InternalTypes
	internal class CellInfo
	{
		internal Style SellaRex;
		internal CheckEnum CheckValue;
		internal Image CellImage;
		internal object Tag;
		public CellInfo()
		{
		}
	}
	#endregion
}
