namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="ColEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.HeadButtonClick"/> event.
	/// </summary>
	public delegate void ColEventHandler(object sender, ColEventArgs e);
}
