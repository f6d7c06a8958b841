/*
 * The two ends of an axis; Lo is 0 and Hi is 1.
 */
namespace C1.WPF.Docking
{
	internal enum Heading
	{
		Lo,
		Hi,
	}
}
