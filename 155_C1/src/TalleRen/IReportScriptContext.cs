/*
 * Script lookup that fetches an object by name or tests whether a name is defined.
 */
namespace C1.TalleRen
{
	public interface IReportScriptContext
	{
		object GetObjectByName(string name);
		bool IsNameDefined(string name);
	}
}
