/*
 * A TextBox that blocks typed characters outside a small numeric set and puts 0 back whenever the
 * text becomes empty.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Text box that accepts only numeric characters.
	/// </summary>
	internal class NumericTextBox : TextBox
	{
		private string _allowedChars = "e+-.01234567890";

		public NumericTextBox()
		{
			this.Text = "0";
			this.TextAlign = HorizontalAlignment.Right;
		}

		#region override methods
		protected override void OnTextChanged(EventArgs e)
		{
			// Setting Text here raises TextChanged again, but the second pass sees length 1 and
			// stops.
			if (this.Text.Length == 0)
				this.Text = "0";
			base.OnTextChanged (e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Characters at or below a space, such as backspace and the space itself, always pass
			// through. Pasted text is not checked here.
			if (e.KeyChar > ' ' && _allowedChars.IndexOf(e.KeyChar) < 0)
			{
				e.Handled = true;
				return;
			}
			base.OnKeyPress (e);
		}
		#endregion
	}
}
