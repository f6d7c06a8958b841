/*
 * Event handler signature that takes a sender object and DialogEventArgs.
 */
namespace C1.TalleRen
{
	public delegate void DialogEventHandler(object sender, DialogEventArgs e);
}
