/*
 * A text box that commits on a plain Enter by raising its own Validating and Validated. On Escape
 * it restores the text saved when it last got focus or was validated.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Util.Design
{
	/// <summary>
	/// Summary description for C1EscTextBox.
	/// </summary>
	internal class EscTextBox : TextBox
	{
		private bool _handled;
		private string _value = string.Empty;
		
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			_value = Text;
		}

		protected override void OnValidated(EventArgs e)
		{
			base.OnValidated (e);
			_value = Text;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if (e.KeyCode == Keys.Return && e.Modifiers == 0)
			{
				// Lets OnKeyPress mark the Enter character that follows as handled.
				_handled = true;
				
				CancelEventArgs ce = new CancelEventArgs(false);
				this.OnValidating(ce);
				if (!ce.Cancel)
				{
					OnValidated(EventArgs.Empty);
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			if (_handled)
			{
				e.Handled = true;
			}
			_handled = false;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Escape is consumed only when there is text to undo; otherwise it goes to base
			// processing.
			if (keyData == Keys.Escape && this.Text != _value)
			{
				this.Text = _value;
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}
	}
}
