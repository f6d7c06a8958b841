namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="OwnerDrawCellEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBGrid.OwnerDrawCell"/> event.
	/// </summary>
	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
}
