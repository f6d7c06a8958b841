/*
 * Internal interface with a single read-only FendaRioReport property, Report.
 */
namespace C1.FendaRio.Rdl2008
{
	// INTERNAL
	internal interface IReportElementOwner
	{
		FendaRioReport Report { get; }
	}
}
