/*
 * Caption-bar drop-down form that closes on Escape or when it loses activation, whenever CanClose
 * allows. ShowDialogInternal shows the form, pumps messages until it hides or closes unless
 * DoEvents is false, then gives focus back to the owner.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Small display only form
	/// </summary>
	internal class PanelForm : DropDownFormBase
	{
		private Control m_owner;
		private bool _doEvents = true;

		internal PanelForm(Control owner)
		{
			m_owner = owner;
			
			KeyPreview = true;
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;

			// The caption comes from the owner's text, trimmed by SetCaption.
			if (owner != null)
				SetCaption(owner.Text);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.KeyCode == Keys.Escape && CanClose)
				Close();
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (CanClose)
				Close();
		}

		protected DialogResult ShowDialogInternal()
		{
			Show();
			// With DoEvents false, Show returns at once and DialogResult is read before the user
			// has acted.
			if (DoEvents)
			{
				while (Visible)
				{
					Application.DoEvents();
				}
			}
			if (m_owner != null)
				m_owner.Focus();
			return DialogResult;
		}

		/// <summary>
		/// Subclasses override this to keep the form open on Escape or deactivation.
		/// </summary>
		protected virtual bool CanClose
		{
			get { return true; }
		}

        public bool DoEvents
        {
            get
            {
                return _doEvents;
            }

            set
            {
                _doEvents = value;
            }
        }

		/// <summary>
		/// Tests the mouse position in screen coordinates against the form's bounds.
		/// </summary>
		protected bool InForm
		{
			get
			{ 
				Rectangle rc = new Rectangle(Location, Size);
				return rc.Contains(Control.MousePosition);
			}
		}
	}
}
