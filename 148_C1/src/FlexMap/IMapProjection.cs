using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Defines methods for projection libraries available for plugins developers.
	/// </summary>
	public interface IMapProjection
	{
		/// <summary>
		/// Projects longitude and latitude to the plane.
		/// </summary>
		Point Project(Point longLat);

		/// <summary>
		/// Unprojects point from the plane to longitude and latitude.
		/// </summary>
		Point Unproject(Point point);

		/// <summary>
		/// Gets value indicating whether longitude lines are straight 
		/// when projecting to a plane using this projection.
		/// That is if meridians projected to parallel lines and parallels to a right angle to them.
		/// </summary>
		bool IsParallelCurved();

		/// <summary>
		/// Gets value indicating whether latitude lines are straight 
		/// when projecting to a plane using this projection.
		/// That is if parallels projected to concentric circles or arcs, 
		/// and radial lines projected to radii at angles proportional to differences in longitude. 
		/// </summary>
		bool IsMeridianCurved();
	}
}
