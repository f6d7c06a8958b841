/*
 * Control that, outside design mode, creates its window with the popup, border, no-activate,
 * tool-window and topmost styles named in its note.
 */
using System.Windows.Forms;

namespace App.Popups
{
	//---------------------------------------------------------------------
	// BorderlessControl

	internal class BorderlessControl : System.Windows.Forms.Control
	{
		internal BorderlessControl()
		{
		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				// In design mode the default parameters are kept; the 0x80800000 value needs
				// unchecked because it exceeds int.MaxValue.
				if (this.DesignMode == false)
				{
					// NOTE: ExStyle = WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST
					//		 Style = WS_POPUP | WS_BORDER
					cp.Style = unchecked((int)0x80800000);
					cp.ExStyle = 0x08000000 | 0x00000080 | 0x00000008;
				}

				return cp;
			}
		}

	}

}
