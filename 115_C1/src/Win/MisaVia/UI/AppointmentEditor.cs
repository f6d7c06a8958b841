using System;
using System.Windows.Forms;

using C1.MisaVia;
using C1.Framework;

namespace C1.Win.MisaVia.UI
{
	/// <summary>
	/// Provides user interface for in-place editing of appointment text.
	/// </summary>
	internal class AppointmentEditor : TextBoxElement
	{
		private AppText _owner;
		private Appointment _app;
		internal AppointmentEditor( AppText owner )
		{
			// setup label type
			this.TextBox.Multiline = false;
			// Subject edits are limited to 255 characters.
			this.TextBox.MaxLength = 255;
			this.TextBox.KeyDown += new KeyEventHandler(this.OnEdit);

			// set captionelement appearance
			// as label appearance
			this.Style = owner.Style.Hot;

			_owner = owner;
			_app = _owner.Appointment;

			// setup editable label text
			this.Text = _app.Subject;

			// allow focus
			this.Focusable = true;
			this.ShowFocusRectangle = false;

			// was bug with first time editing.
			this.SetFlags(default(Element.ElementFlags), true);
		}

		private void OnEdit( Object sender, KeyEventArgs e )
		{
			if( e.KeyCode == Keys.Return )
			{
				// Moving focus to the container makes this editor lose focus, and OnLostFocus
				// saves the text.
				_owner.Parent.Focus();
			}
			else if( e.KeyCode == Keys.Escape )
			{
				// Restoring the subject first makes the save in OnLostFocus a no-op, so Escape
				// discards the edit.
				this.Text = _app.Subject;

				// remove editor and give focus to container
				_owner.Parent.Focus();
			}
		}
		public override void OnLostFocus(EventArgs e)
		{
			// save text
			if(this.Text != _app.Subject)
				_app.Subject = this.Text;
			// Must precede the owner's OnLostFocus so that call removes this editor.
			_owner.StopEdit();

			_owner.OnLostFocus(e);
		}

		public override void OnGotFocus(EventArgs e)
		{
			// set focus to TextBox control
			this.TextBox.Focus();

			// set initial selection
			TextBox.Select(0, 0);
		}
	}
}
