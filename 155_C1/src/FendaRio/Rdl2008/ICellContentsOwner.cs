/*
 * Internal interface with a single read-only Tablix property.
 */
namespace C1.FendaRio.Rdl2008
{
	// INTERNAL
	internal interface ICellContentsOwner
	{
		Tablix Tablix { get; }
	}
}
