// Written from its callers (the map control C1Maps and its tiles layer): no UWP part holds it (551_C1SilverlightMaps
// holds the Silverlight one, over WPF's Point).
using Windows.Foundation;

namespace C1.Xaml.Maps
{
	/// <summary>
	/// Converts the longitude and latitude of map points to the projected plane and back.
	/// </summary>
	public interface IMapProjection
	{
		/// <summary>
		/// Projects a longitude (X) and latitude (Y), in degrees.
		/// </summary>
		Point Project(Point longLat);

		/// <summary>
		/// Gives the longitude (X) and latitude (Y) of a projected point.
		/// </summary>
		Point Unproject(Point point);
	}
}
