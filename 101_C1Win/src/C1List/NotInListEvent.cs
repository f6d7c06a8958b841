namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="NotInListEventHandler"/> delegate represents the method 
	/// that will handle a not-in-list event. 
	/// </summary>
	public delegate void NotInListEventHandler(object sender, NotInListEventArgs e);
}
