/*
 * Restricts typed characters to those used in floating-point numbers (digits, sign, decimal point,
 * exponent) and keeps the text from ever being empty by falling back to "0".
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Textbox which accepts doubles
	/// </summary>
	internal class DoubleTextBox : TextBox
	{
        private string m_validchars = "e+-.01234567890";

        public DoubleTextBox()
		{
			Text = "0";
			TextAlign = HorizontalAlignment.Right;
        }

        protected override void OnTextChanged(EventArgs e)
        {
			// Assigning "0" raises TextChanged again, but the text is then non-empty, so the
			// nested call stops there.
			if (Text.Length == 0)
				Text = "0";
			base.OnTextChanged(e);
		}

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Characters with code 32 or lower, such as backspace and space, pass through so
            // editing keys keep working; anything else not in the list is swallowed.
            if (e.KeyChar > 32 && m_validchars.IndexOf(e.KeyChar) < 0) 
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }
	}
}
