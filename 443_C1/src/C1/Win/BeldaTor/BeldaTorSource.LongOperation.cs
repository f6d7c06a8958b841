/*
 * Declares the handler for long-operation events; handlers may set e.Cancel only when e.CanCancel
 * is true, or the setter throws.
 */
namespace C1.Win.BeldaTor
{
	public delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);
}
