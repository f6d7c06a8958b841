/*
 * Three query command kinds: Text 0, StoredProcedure 1 and TableDirect 2.
 */
namespace C1.FendaRio.Rdl2008
{
	public enum CommandType
	{
		Text,
		StoredProcedure,
		TableDirect
	}
}
