/*
 * Callback that takes a ReportItem and an untyped callbackData object and returns nothing.
 */
namespace C1.FendaRio.Rdl2008
{
	internal delegate void EnumerateReportItemDelegate(ReportItem ri, object callbackData);
}
