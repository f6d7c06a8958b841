/*
 * Exposes a position and size, each a settable Unit.
 */
namespace C1.Xaml.Document
{
	public interface IFloater
	{
		Unit X { get; set; }
		Unit Y { get; set; }
		Unit Width { get; set; }
		Unit Height { get; set; }
	}
}
