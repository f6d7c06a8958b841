namespace C1.FendaRio.Rdl2008
{
	internal enum ServerType
	{
		/// <summary>
		/// AnalysisServices is pinned at zero. The others follow in order.
		/// </summary>
		AnalysisServices = 0,
		SQLServer,
		Teradata,
		Oracle
	}
}
