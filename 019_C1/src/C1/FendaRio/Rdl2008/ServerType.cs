/*
 * Four server kinds; AnalysisServices is first and so the default.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008
{
	internal enum ServerType
	{
		AnalysisServices,
		SQLServer,
		Teradata,
		Oracle
	}
}
