/*
 * Extension helper reports Left and Right as horizontal; every other direction returns false.
 */
namespace C1.iOS.Gauge
{
	internal static class LinearGaugeDirectionEx
	{
		public static bool IsHorizontal(this LinearGaugeDirection direction)
		{
			return direction == LinearGaugeDirection.Left || direction == LinearGaugeDirection.Right;
		}
	}
}
