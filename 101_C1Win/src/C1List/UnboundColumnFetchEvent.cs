namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="UnboundColumnFetchEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.UnboundColumnFetch"/> event.
	/// </summary>
	public delegate void UnboundColumnFetchEventHandler(object sender, UnboundColumnFetchEventArgs e);
}
