namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="ColMoveEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.ColMove"/> event. 
	/// </summary>
	public delegate void ColMoveEventHandler(object sender, ColMoveEventArgs e);
}
