using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Permissions;

namespace C1.Web.UI.Controls.C1Window
{
	#region Enums
	///<summary>
	///Different window position options.
	/// </summary>
	public enum C1WindowPosition
	{
		///<summary>
		///Position the window wherever the control is positioned.
		///</summary>
		ByDefault,
		///<summary>
		///Position the window relative to the page.
		///</summary>
		Page,
		///<summary>
		///Position the window relative to the parent window.
		///</summary>
		Parent,
		///<summary>
		///Position the window manually; that is, position the window at the specified position.
		///</summary>
		Manual,
		///<summary>
		///Position the window at an offset from its parent position.
		///</summary>
		OffSet,
	}

	///<summary>
	///Horizontal alignment options for the window.
	///</summary>
	public enum HorizontalPosition
	{
		///<summary>
		///Align the window to the left.
		///</summary>
		Left,
		///<summary>
		///Align the window to the center.
		///</summary>
		Center,
		///<summary>
		///Align the window to the right.
		///</summary>
		Right
	}

	///<summary>
	///Vertical alignment options for the window.
	///</summary>
	public enum VerticalPosition
	{
		///<summary>
		///Align the window to the top.
		///</summary>
		Top,
		///<summary>
		///Align the window to the middle.
		///</summary>
		Middle,
		///<summary>
		///Align the window to the bottom.
		///</summary>
		Bottom
	}
	#endregion

}
