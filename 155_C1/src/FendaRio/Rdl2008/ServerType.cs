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
		Oracle,
		/// <summary>Access takes a multi-value parameter's text as it is (no quote escaping).</summary>
		Access
	}
}
