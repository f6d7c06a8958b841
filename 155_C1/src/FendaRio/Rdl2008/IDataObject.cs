/*
 * Exposes a scope's name and its ScopeTypeEnum kind, both read-only.
 */
namespace C1.FendaRio.Rdl2008
{
	internal interface IDataObject
	{
		string ScopeName { get; }
		ScopeTypeEnum ScopeType { get; }
	}
}
