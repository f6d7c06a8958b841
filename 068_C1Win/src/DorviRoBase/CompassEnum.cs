/*
 * Four compass directions, numbered 0 to 3 in declaration order.
 */
namespace C1.Win.DorviRoBase
{
	public enum CompassEnum{North, South, East, West}
}
