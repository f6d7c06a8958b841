using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums
	/// <summary>
	/// Specifies how the data will be displayed in the MatrixBox cell editor string type. 
	/// </summary>
	internal enum DataDisplayType
	{
		/// <summary>
		/// Displays the cell data as text.
		/// </summary>
		Text,
		/// <summary>
		/// Displays the cell data as an image that is associated to a number of FileDataString.DataDictionary data, that is, the FileDataString.DataDictionary keys()[i]/values()[i] pair will be displaed as image.
		/// </summary>
		Image
	}
	#endregion
}
