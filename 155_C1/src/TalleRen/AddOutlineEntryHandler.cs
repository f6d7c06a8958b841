/*
 * Event handler signature that takes a sender object and ReportEventArgs.
 */
namespace C1.TalleRen
{
	public delegate void AddOutlineEntryHandler(object sender, ReportEventArgs e);
}
