/*
 * Callback signature for visiting one ReportItem, with an extra object argument supplied by the
 * caller.
 */
#region Imported NameSpaces
#endregion Imported NameSpaces

namespace C1.FendaRio.Rdl2008
{
	internal delegate void EnumerateReportItemDelegate(ReportItem ri, object callbackData);
}
