using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// Represents a part of <see cref="MapLegendItem"/>.
	/// </summary>
	internal interface IMapLegendItemPart
	{
		/// <summary>
		/// Measure reports the size needed within the constraints. Render draws into the bounds the
		/// caller supplies.
		/// </summary>
		Size Measure(IMapDevice context, Size constraints);

		void Render(IMapDevice context, Rect bounds);
	}
}
