using System.Linq;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Contains answers the hit test. Distance lets callers rank several areas by how close they
	/// are to a point.
	/// </summary>
	internal interface IHitArea
	{
		/// <summary>
		/// Used for hit test.
		/// </summary>
		bool Contains(_Point pt);

		/// <summary>
		/// Calculates the distance from the point to the gravitational center of the hit area.
		/// </summary>
		/// <param name="pt">Point to calculate the distance from.</param>
		/// <returns>Distance from the point to the gravitational center of the hit area.</returns>
		double Distance(_Point pt);

		/// <summary>
		/// Provides access to <see cref="ChartHitTestInfo"/>.
		/// </summary>
		object Tag { get; set; }
	}
}
