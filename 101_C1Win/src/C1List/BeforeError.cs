namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="BeforeColEditEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.BeforeColEdit"/> event. 
	/// </summary>
	public delegate void BeforeColEditEventHandler(object sender, BeforeColEditEventArgs e);
}
