// Written from its caller (ViewController): stands in no part.

/// <summary>
/// The view rows of a controller, ordered and found by their key values (RowSetCollection's culture
/// and case rules): the controller's own rows and the candidate sets it builds from changed data rows.
/// </summary>
internal class ViewRowKeySet : RowSetCollection
{
	public ViewRowKeySet(ViewController owner)
		: base(owner)
	{
	}
}
