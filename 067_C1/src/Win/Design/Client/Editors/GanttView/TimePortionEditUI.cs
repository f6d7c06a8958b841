/*
 * Edits the hour and minute of a DateTime through two text boxes, each paired with a vertical
 * scroll bar that stores its value inverted so that scrolling up raises it. SetValue loads the
 * scroll bars, and their ValueChanged handlers write the text. Typed text flows back to the scroll
 * bars, and GetValue rebuilds the time from the scroll bars alone.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.GanttView
{
    internal partial class TimePortionEditUI : UserControl
	{
        private TimePortionEditor _editor;

        /// <summary>
        /// Set while text writes a scroll bar, so ValueChanged does not reformat text being typed.
        /// </summary>
        private bool _textChanging;
        /// <summary>
        /// Set while a scroll bar writes its text, so TextChanged does not push the value back.
        /// </summary>
        private bool _valueChanging;

        public TimePortionEditUI()
		{
			InitializeComponent();

            txtHour.MouseWheel += new MouseEventHandler(txtHour_MouseWheel);
			txtMinute.MouseWheel += new MouseEventHandler(txtMinute_MouseWheel);
		}

        internal void SetValue(TimePortionEditor editor, object value)
		{
			_editor = editor;
			DateTime dt = (DateTime)value;

			// Hour 0 maps to 24 and hour 23 to 1. Minutes 0 to 59 likewise map to 60 down to 1.
			sbHour.Value = 24 - dt.Hour;
			sbMinute.Value = 60 - dt.Minute;
        }

		internal object GetValue()
		{
			DateTime dt = new DateTime(0);
			// For 13:45 the bars hold 11 and 15, so (25 - 11) * 60 - 15 = 825 minutes. The date
			// part stays at tick zero.
			return dt.AddMinutes((25 - sbHour.Value) * 60 - sbMinute.Value);
		}

		private void mcDate_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyData == Keys.Escape)
			{
                // Needs SetValue to have stored the editor first.
                _editor.SetCancel();
            }
        }

        private void sbHour_ValueChanged(object sender, EventArgs e)
		{
			if (_textChanging)
				return;

            int value = sbHour.Value;
            // Stepping past hour 23 gives 0, which wraps to hour 0, and stepping past hour 0 gives
            // Maximum, which wraps to hour 23. Each reassignment raises ValueChanged again, and
            // that pass writes the text.
            if (value == 0)
            {
                sbHour.Value = 24;
                return;
            }
            if (value == sbHour.Maximum)
            {
                sbHour.Value = 1;
                return;
            }

            value = 24 - value;
            // for edit box.
            _valueChanging = true;
			txtHour.Text = value.ToString("00");
            _valueChanging = false;
        }

		private void sbMinute_ValueChanged(object sender, EventArgs e)
		{
			if (_textChanging)
				return;

			int value = sbMinute.Value;
			if (value == 0)
			{
				sbMinute.Value = 60;
				return;
			}
			if (value == sbMinute.Maximum)
			{
				sbMinute.Value = 1;
				return;
			}

			value = 60 - value;
			// for edit box.
            _valueChanging = true;
			txtMinute.Text = value.ToString("00");
            _valueChanging = false;
        }

        // Use the key for moving the thumb of scroll bar.
		private void txtHour_KeyDown(object sender, KeyEventArgs e)
		{
			// Up lowers the inverted value, so it raises the hour.
			if (e.KeyData == Keys.Up)
				sbHour.Value--;
			else if (e.KeyData == Keys.Down)
				sbHour.Value++;
			else
				return;

			txtHour.SelectAll();
			e.Handled = true;
        }

		private void txtMinute_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Up)
				sbMinute.Value--;
			else if (e.KeyData == Keys.Down)
				sbMinute.Value++;
			else
				return;

			txtMinute.SelectAll();
			e.Handled = true;
        }

		private void txtHour_MouseWheel(object sender, MouseEventArgs e)
		{
			// Scrolling the wheel down raises the inverted value, which lowers the hour.
			if (e.Delta < 0)
				sbHour.Value = sbHour.Value + 1;
			else
				sbHour.Value = sbHour.Value - 1;
		}

		private void txtMinute_MouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta < 0)
				sbMinute.Value = sbMinute.Value + 1;
			else
				sbMinute.Value = sbMinute.Value - 1;
		}

		private void txtHour_Enter(object sender, EventArgs e)
		{
            txtHour.SelectAll();
		}

		private void txtMinute_Enter(object sender, EventArgs e)
		{
			txtMinute.SelectAll();
		}

        private void txtHour_TextChanged(object sender, EventArgs e)
		{
            if (_valueChanging)
                return;

            int value = 0;
            string text = txtHour.Text;
            // Empty text counts as 0. Unparsable or out-of-range text leaves the scroll bar
            // unchanged.
            if (text.Length == 0 || int.TryParse(text, out value) && value >= 0 && value < 24)
            {
                _textChanging = true;
                sbHour.Value = 24 - value;
                _textChanging = false;
            }
        }

		private void txtMinute_TextChanged(object sender, EventArgs e)
		{
            if (_valueChanging)
                return;

            int value = 0;
            string text = txtMinute.Text;
            if (text.Length == 0 || int.TryParse(text, out value) && value >= 0 && value < 60)
			{
				_textChanging = true;
				sbMinute.Value = 60 - value;
				_textChanging = false;
			}
		}
    }
}
