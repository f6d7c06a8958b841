using System.Drawing;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// This is an internal chart interface.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IRectangleMapProvider
	{
		/// <summary>
		/// Indicates how many rectangles are to be queried.
		/// </summary>
		int RectCount {get;} 

		/// <summary>
		/// Returns the i-th rectangle.
		/// </summary>
		Rectangle GetRect(int i);
	}
}
