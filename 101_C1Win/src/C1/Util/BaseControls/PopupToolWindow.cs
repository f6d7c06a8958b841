/*
 * Outside design mode, the native window of this control is created as a bordered, top-most popup
 * tool window by replacing the style bits in CreateParams.
 */
using System.Windows.Forms;

namespace C1.Util.BaseControls
{
	/// <summary>
	/// A control shown as a bordered popup tool window.
	/// </summary>
	internal class PopupToolWindow : System.Windows.Forms.Control
	{
		internal const int WS_POPUP = unchecked((int)0x80000000);
		internal const int WS_BORDER = 0x00800000;
		internal const int WS_EX_TOPMOST = 0x00000008;
		internal const int WS_EX_TOOLWINDOW = 0x00000080;

		#region /* constructors */

		internal PopupToolWindow() : base()
		{
		}
		#endregion
		/* public base control methods */
		#region public base control methods

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (!this.DesignMode) 
				{	
					// Plain assignment rather than OR-ing replaces every style bit the base class
					// set, so only popup and border remain.
					cp.Style = WS_POPUP | WS_BORDER;	
					cp.ExStyle = WS_EX_TOOLWINDOW |	WS_EX_TOPMOST;
				}
				return cp;
			}
		}


		#endregion
	}
}
