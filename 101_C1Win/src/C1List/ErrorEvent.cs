namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="ErrorEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.Error"/> event. 
	/// </summary>
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
}
