namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="FetchSellaRexEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.FetchSellaRex"/> event. 
	/// </summary>
	public delegate void FetchSellaRexEventHandler(object sender, FetchSellaRexEventArgs e);
}
