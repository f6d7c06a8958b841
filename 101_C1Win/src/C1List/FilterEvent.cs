namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="FilterEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.Filter"/> event. 
	/// </summary>
	public delegate void FilterEventHandler(object sender, FilterEventArgs e);
}
