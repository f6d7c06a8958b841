namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="BeforeColUpdateEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.BeforeColUpdate"/> event. 
	/// </summary>
	public delegate void BeforeColUpdateEventHandler(object sender, BeforeColUpdateEventArgs e);
}
