/*
 * Exposes a data scope's name together with its ScopeTypeEnum kind.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008
{
	internal interface IDataObject
	{
		#region Properties
		string ScopeName { get; }
		ScopeTypeEnum ScopeType { get; }
		#endregion Properties
	}
}
