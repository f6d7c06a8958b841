/*
 * Three languages: VB is zero, TalleRen is 1 and CSharp is 2.
 */
namespace C1.FenleVel.Scripting
{
	public enum ScriptLanguageEnum
	{
		VB,
		TalleRen,
        CSharp
	}
}
