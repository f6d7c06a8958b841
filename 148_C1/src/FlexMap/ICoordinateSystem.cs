using System;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents base class of coordinate systems.
	/// </summary>
	public interface ICoordinateSystem : IMapProjection
	{
		/// <summary>
		/// Gets boundaries of points with longitude and latitude coordinates.
		/// </summary>
		Rect LimitBounds { get; }

		/// <summary>
		/// Both arguments are longitude, latitude pairs, in the same form Project takes.
		/// </summary>
		double Distance(Point longLat1, Point longLat2);

		event EventHandler<EventArgs> ValueChanged;
	}
}
