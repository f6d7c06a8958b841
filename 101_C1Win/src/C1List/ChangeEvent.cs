using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// The <see cref="ChangeEventHandler"/> delegate represents the method 
	/// that will handle the <see cref="C1.Win.C1List.C1DataColumn.OnChanged"/> event.
	/// </summary>
	public delegate void ChangeEventHandler(object sender, System.EventArgs e);
}
