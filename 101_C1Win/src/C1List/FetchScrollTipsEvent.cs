namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="FetchScrollTipsEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.FetchScrollTips"/> event. 
	/// </summary>
	public delegate void FetchScrollTipsEventHandler(object sender, FetchScrollTipsEventArgs e);
}
