/*
 * Holds minimum and maximum x, y and z values; minimums start at double.MaxValue and maximums at
 * double.MinValue.
 */
namespace C1.Win.DorviRo
{
	internal class ValueBounds
	{
		internal double MinX = double.MaxValue;
		internal double MaxX = double.MinValue;
		internal double MinY = double.MaxValue;
		internal double MaxY = double.MinValue;
		internal double MinZ = double.MaxValue;
		internal double MaxZ = double.MinValue;

		public ValueBounds()
		{		
		}
	}
}
