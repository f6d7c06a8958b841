namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="SplitEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.Split"/> event.
	/// </summary>
	public delegate void SplitEventHandler(object sender, SplitEventArgs e);
}
