/*
 * Declares the handler delegate for events raised with NullableDateTimeEventArgs.
 */
namespace C1.Win.Calendar
{
	public delegate void NullableDateTimeEventHandler(object sender, NullableDateTimeEventArgs e);
}
