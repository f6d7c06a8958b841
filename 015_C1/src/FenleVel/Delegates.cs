/*
 * Delegate signatures for document events and for page enumeration. Three of the handlers type the
 * sender as C1PrintDocument instead of object. EnumeratePagesCallback is hidden from IntelliSense
 * but stays public.
 */
using System.ComponentModel;

namespace C1.FenleVel
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public delegate void EnumeratePagesCallback(int pageNo, object callBackData);

	public delegate void EventCollectionChangeEventHandler(object sender, EventCollectionChangeEventArgs e);

	public delegate void InputValueChangedEventHandler(C1PrintDocument sender, InputValueChangedEventArgs e);

	public delegate void LongOperationEventHandler(object sender, LongOperationEventArgs e);

	public delegate void PageConfigureEventHandler(C1PrintDocument sender, PageConfigureEventArgs e);

	public delegate void PageEventHandler(C1PrintDocument sender, PageEventArgs e);
}
