using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// A delegate for handling events on a grid or grid component wan the scrollbars and 
	/// the borders property for the grid changes..
	/// </summary>
	/// <param name="sender">The object that raised the event</param>
	internal delegate void GridBorderEventHandler( object sender, EventArgs e );
}
