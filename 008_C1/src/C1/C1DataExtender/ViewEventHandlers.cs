// Written from their callers: the view set's and view's event delegates stand in no part.
namespace C1.C1DataExtender
{
	using System.Data.Common;

	/// <summary>Handles a view row's changing and changed events.</summary>
	public delegate void C1ViewRowChangeEventHandler(object sender, C1ViewRowChangeEventArgs e);
	/// <summary>Handles a view column's changing and changed events.</summary>
	public delegate void C1ViewColumnChangeEventHandler(object sender, C1ViewColumnChangeEventArgs e);
	/// <summary>Handles a view's list changes as the view set reports them.</summary>
	public delegate void C1ViewListChangedEventHandler(object sender, C1ViewListChangedEventArgs e);
	/// <summary>Handles a view's position changes as the view set reports them.</summary>
	public delegate void C1ViewPositionChangedEventHandler(object sender, C1ViewPositionChangedEventArgs e);
	/// <summary>Handles a change of a view's current row.</summary>
	public delegate void C1ViewCurrentChangedEventHandler(object sender, C1ViewCurrentChangedEventArgs e);
	/// <summary>Handles the calculation of a column value.</summary>
	public delegate void C1ViewColumnCalculateEventHandler(object sender, C1ViewColumnCalculateEventArgs e);
	/// <summary>Handles the opening of a connection.</summary>
	public delegate void ConnectionOpeningEventHandler(object sender, ConnectionOpeningEventArgs e);
	/// <summary>Handles the adding of a new view row.</summary>
	public delegate void C1ViewRowAddNewEventHandler(object sender, C1ViewRowAddNewEventArgs e);
	/// <summary>Handles the filtering of a view row.</summary>
	public delegate void C1ViewFilterRowEventHandler(object sender, C1ViewFilterRowEventArgs e);
}
