/*
 * Measures and arranges legend content, reporting through isFit whether it fit.
 */
using C1.Win.Interop;

namespace C1.FlexMap
{
	internal interface IMapLegendLayout
	{
		Size Measure(IMapDevice context, Size constraints, out bool isFit);

		void Arrange(IMapDevice context, Rect bounds, out bool isFit);
	}
}
