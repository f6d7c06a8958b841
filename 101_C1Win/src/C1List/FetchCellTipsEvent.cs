namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="FetchCellTipsEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.FetchCellTips"/> event. 
	/// </summary>
	public delegate void FetchCellTipsEventHandler(object sender, FetchCellTipsEventArgs e);
}
