namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="MismatchEventHandler"/> delegate represents the method 
	/// that will handle a mismatch event. 
	/// </summary>
	public delegate void MismatchEventHandler(object sender, MismatchEventArgs e);
}
