/*
 * Draws the combo box's drop-down button and tracks its pressed state. Painting uses the standard
 * combo-button glyph in one of three looks (inactive, pushed or normal), chosen from Enabled and
 * the isPressButton flag. The mouse handlers keep that flag in step with the left button: it is
 * set on press unless the owning combo is read-only, cleared on release or leave, and toggled
 * while the pointer is dragged out of the button and back in. Each change that needs a new look
 * ends in Refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Util.TDbComboBox
{
	/// <summary>
	/// Drop-down button of the combo box.
	/// </summary>
	internal class ButtonCtrl : System.Windows.Forms.Button
	{
			
		private C1.Win.C1List.C1Combo  m_owner;
		/// <summary>
		/// Pressed-look flag read by OnPaint and exposed to the owner through ButtonPress.
		/// </summary>
		bool isPressButton = false;
		
		public ButtonCtrl(C1.Win.C1List.C1Combo owner)
		{
			m_owner = owner;
			this.Cursor = Cursors.Default;
		}

		public bool ButtonPress
		{
			get { return isPressButton; }
			set { isPressButton = value;
				this.Refresh(); }
		}
		
		/// <summary>
		/// Hides Control.Enabled rather than overriding it, so the repaint happens only when the
		/// property is set through a ButtonCtrl reference.
		/// </summary>
		public new bool Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value;
				this.Refresh(); }
		}
		


		protected override void OnPaint(PaintEventArgs e)
		{
			// With FlatStyle.Standard the flat variant of each look is drawn; the pushed look is
			// flat in both styles.
			if ( !Enabled )
				if ( FlatStyle == FlatStyle.Standard )
					ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, ButtonState.Flat | ButtonState.Inactive);
				else
					ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, ButtonState.Inactive);
			else if ( isPressButton )
				if ( FlatStyle == FlatStyle.Standard )
					ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, ButtonState.Flat | ButtonState.Pushed | ButtonState.Pushed | ButtonState.Pushed);
				else
					ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, ButtonState.Flat | ButtonState.Pushed | ButtonState.Pushed | ButtonState.Pushed);
			else
				if ( FlatStyle == FlatStyle.Standard )
					ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, ButtonState.Flat );
				else
					ControlPaint.DrawComboButton(e.Graphics, ClientRectangle, ButtonState.Normal );
		}

		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(m_owner.ReadOnly)
				return;
			
			if ( e.Button == MouseButtons.Left )
			{
				isPressButton = true;
				
			}
			
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			isPressButton = false;
			base.OnMouseUp(e);
			this.Refresh();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			
			if ( e.Button == MouseButtons.Left )
			{
				// Only while the left button is held: leaving the client area pops the button up
				// and re-entering presses it again, with Refresh running only on an actual change.
				if ( !this.ClientRectangle.Contains(new Point(e.X,e.Y)))
				{
					if ( isPressButton )
					{
						isPressButton = false;
						this.Refresh();
					}
				}
				else
				{
					if ( !isPressButton )
					{
						isPressButton = true;
						this.Refresh();
					}
				}
			}
			
			base.OnMouseMove (e);

		}

		protected override void OnMouseLeave(EventArgs e)
		{
			isPressButton = false;
			base.OnMouseLeave (e);
			this.Refresh();
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			// Flags the owner that the pointer is over the combo.
			m_owner.bMouseEnter = true;
		}
	}
}
