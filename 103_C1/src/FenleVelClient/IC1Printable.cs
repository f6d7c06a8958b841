using System.IO;
using System.Drawing;

namespace C1.FenleVelClient
{
	#region IC1Printable

	/// <summary>
	/// Defines methods used to produce printable tree and page image.
	/// </summary>
	internal interface IC1Printable
	{
		/// <summary>
		/// Produce printable tree.
		/// </summary>
		/// <returns>Stream containing printable tree.</returns>
		System.IO.Stream C1PrintableGetTree();

		/// <summary>
		/// Produce page image.
		/// </summary>
		/// <returns>Page Image</returns>
		System.Drawing.Image C1PrintableGetImage();
	}
	#endregion
}
