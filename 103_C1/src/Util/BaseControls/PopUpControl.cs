/*
 * A bare control that, outside the designer, swaps all of its window styles for a bordered,
 * topmost popup tool window, discarding the base class styles.
 */
using System.Windows.Forms;

namespace C1.Util.BaseControls
{
	internal class PopUpControl : System.Windows.Forms.Control
	{
		internal PopUpControl()
		{
		}

		

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if(!DesignMode)
				{
					// WS_POPUP | WS_BORDER, WS_EX_TOPMOST | WS_EX_TOOLWINDOW
					cp.Style = unchecked((int)((long)0x80000000L | (long)0x00800000L));
					cp.ExStyle = 0x00000008 | 0x00000080;
				}
				return cp;
			}
		}
	}
}
