/*
 * Implemented by owners of cell contents to expose their Tablix.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008
{
	internal interface ICellContentsOwner
	{
		#region Properties
		Tablix Tablix { get; }
		#endregion Properties
	}
}
