using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Flat button that draws a drop-down arrow.
	/// </summary>
	internal class DropDownButton : System.Windows.Forms.Button
	{
		/// <summary>
		/// Indicates whether the drop-down part is shown.
		/// </summary>
		protected bool isOpen = false;

		// set by a button while the dialog it opens is shown
		protected bool _isDialog = false;

		public bool IsOpen()
		{
			return isOpen;
		}

		/// <summary>
		/// Gets whether the dialog this button opens is shown.
		/// </summary>
		public bool IsDialog
		{
			get { return _isDialog; }
		}

		public DropDownButton()
		{
			this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Paint += new PaintEventHandler(this.c1Button_Paint);
		}

		/// <summary>
		/// Handles paint event to draw down arrow.
		/// </summary>
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Additional event information.</param>
		private void c1Button_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The arrow sits 20 pixels from the right edge, is 15 pixels wide, and is inset 3
			// pixels at the top and bottom.
			Rectangle r = new Rectangle(this.ClientRectangle.Right-20, this.ClientRectangle.Top+3, 15, this.ClientRectangle.Height-6);
			// Both branches draw the same flat combo arrow, whatever FlatStyle is set to.
			if(this.FlatStyle==FlatStyle.Flat)
			{
				ControlPaint.DrawComboButton(e.Graphics, r, ButtonState.Flat);
			}
			else
			{
				ControlPaint.DrawComboButton(e.Graphics, r, ButtonState.Flat);
			}
		}
	
	}
}
