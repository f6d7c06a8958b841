namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="FormatTextEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBDropdown.FormatText"/> event. 
	/// </summary>
	public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);
}
