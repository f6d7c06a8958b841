/*
 * Three display modes with explicit values zero through two.
 */
namespace C1.Web.MiviToBase
{
	internal enum ChartDisplayMode
	{
		Mode1 = 0,
		Mode2 = 1,
		Mode3 = 2
	}
}
