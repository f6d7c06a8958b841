namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="RowColChangeEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.RowColChange"/> event.
	/// </summary>
	public delegate void RowColChangeEventHandler(object sender, RowColChangeEventArgs e);
}
