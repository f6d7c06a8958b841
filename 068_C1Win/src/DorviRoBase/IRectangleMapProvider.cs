using System.Drawing;
using System.ComponentModel;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Provides access to a set of rectangles.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Advanced )]
	public interface IRectangleMapProvider
	{
		/// <summary>
		/// Valid indexes for GetRect run from zero to RectCount minus one.
		/// </summary>
		int RectCount { get; }
		Rectangle GetRect( int i );
	}
}
