using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="OpenEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1TrueDBDropdown.OpenUp"/> event. 
	/// </summary>
	public delegate void OpenEventHandler(object sender, System.EventArgs e);
}
