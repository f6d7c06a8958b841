namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="ColResizeEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.ColResize"/> event. 
	/// </summary>
	public delegate void ColResizeEventHandler(object sender, ColResizeEventArgs e);
}
