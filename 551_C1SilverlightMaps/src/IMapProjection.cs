using System.Windows;

namespace C1.Silverlight.Maps
{
	/// <summary>
	/// An IMapProjection provides instructions for converting the long and lat of map controls.
	/// </summary>
	public interface IMapProjection
	{
		/// <summary>
		/// Projects a map from its long and lat.
		/// </summary>
		/// <param name="longLat">
		/// A coordinate with its Y set to long and X set to
		/// lat. long-lat coordinates are given in degrees already, and you can omit any
		/// preliminary conversion to radians.
		/// </param>
		/// <returns>
		/// A point representing the converted map location.
		/// </returns>
        Point Project(Point longLat);

		/// <summary>
		/// Project a map (x,y) to its real world long and lat.
		/// </summary>
		/// <param name="point">
		/// A coordinate representing a map location.
		/// </param>
		/// <returns>A coordinate representing long and lat.</returns>
        Point Unproject(Point point);
	}
}
