using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	///<summary>
	///Represents the method used to handle the event in which the selected tab page changes.
	///</summary>
	public delegate void SelectedIndexChangingEventHandler(object sender, C1.Win.CalviNix.SelectedIndexChangingEventArgs e);

	///<summary>
	///Represents the method used to handle the event in which size needs to be calculated for a page.
	///</summary>
	public delegate void MeasurePageEventHandler(object sender, C1.Win.CalviNix.MeasurePageEventArgs e);

	///<summary>
	///Represents the method used to handle the event in which size needs to be calculated for a floating caption.
	///</summary>
	public delegate void MeasureFloatingCaptionEventHandler(object sender, C1.Win.CalviNix.MeasureFloatingCaptionEventArgs e);

	///<summary>
	///Represents the method used to handle the event in which the page is clicked.
	///</summary>
	public delegate void PageClickEventHandler(object sender, C1.Win.CalviNix.PageClickEventArgs e);

	///<summary>
	///Represents the method used to handle the event in which size needs to be calculated for the page button with the specified index.
	///</summary>
	public delegate void MeasureTabEventHandler(object sender, MeasureTabEventArgs e);

	///<summary>
	///Represents the method used to handle the event in which size needs to be calculated for the link.
	///</summary>
	public delegate void MeasureLinkEventHandler(object sender, MeasureLinkEventArgs e);

	///<summary>
	///Represents the method used to handle the event in which a page is removing.
	///</summary>
	public delegate void TabPageCancelEventHandler(object sender, C1.Win.CalviNix.TabPageCancelEventArgs e);

	///<summary>
	///Represents the method used to handle the event in which a page is selected.
	///</summary>
	public delegate void TabPageEventHandler(object sender, C1.Win.CalviNix.TabPageEventArgs e);
}
