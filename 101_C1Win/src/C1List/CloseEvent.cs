using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="CloseEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBDropdown.CloseUp"/> event. 
	/// </summary>
	public delegate void CloseEventHandler(object sender, System.EventArgs e);
}
