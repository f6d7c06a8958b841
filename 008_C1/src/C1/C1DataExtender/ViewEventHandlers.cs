// Written for 008_C1 from their callers (C1DataView, C1DataViewSet): the delegates of the views' events,
// which stand in no part.
namespace C1.C1DataExtender
{
	public delegate void C1ViewRowChangeEventHandler(object sender, C1ViewRowChangeEventArgs e);
	public delegate void C1ViewColumnChangeEventHandler(object sender, C1ViewColumnChangeEventArgs e);
	public delegate void C1ViewColumnCalculateEventHandler(object sender, C1ViewColumnCalculateEventArgs e);
	public delegate void C1ViewCurrentChangedEventHandler(object sender, C1ViewCurrentChangedEventArgs e);
	public delegate void C1ViewRowAddNewEventHandler(object sender, C1ViewRowAddNewEventArgs e);
	public delegate void C1ViewFilterRowEventHandler(object sender, C1ViewFilterRowEventArgs e);
	public delegate void C1ViewListChangedEventHandler(object sender, C1ViewListChangedEventArgs e);
}
