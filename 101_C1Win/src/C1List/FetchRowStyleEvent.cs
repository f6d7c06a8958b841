namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="FetchRowStyleEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.FetchRowStyle"/> event or 
	/// the <see cref="C1.Win.C1List.C1TrueDBDropdown.FetchRowStyle"/> event. 
	/// </summary>
	public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);
}
