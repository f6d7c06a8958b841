using System.Linq;

namespace C1.Win.BeldaTor.Util
{
	/// <summary>
	/// Describes how the interior of a path is determined.
	/// </summary>
	public enum FillMode
	{
		/// <summary>
		/// Determines whether a point is in the fill region by drawing a ray from that point to infinity
		/// in any direction and counting the number of path segments within the given shape that the ray crosses.
		/// </summary>
		Alternate = 0x00000000,
		/// <summary>
		/// Determines whether a point is in the fill region by drawing a ray from that point to infinity in any
		/// direction and then examining the places where a segment of the shape crosses the ray.
		/// </summary>
		Winding = 0x00000001,
	}
}
