#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Gives owned elements a path back to their FendaRioReport.
	/// </summary>
	internal interface IReportElementOwner
	{
		#region Properties
		FendaRioReport Report { get; }
		#endregion Properties
	}
}
