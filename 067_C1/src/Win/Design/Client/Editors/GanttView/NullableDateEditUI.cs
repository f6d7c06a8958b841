/*
 * A drop-down editor for a nullable date and time: SetValue loads a value into a "(Default)" check
 * box, a month calendar and hour/minute text boxes paired with vertical scroll bars, and GetValue
 * rebuilds the result from them. Each scroll bar stores its part inverted (hour as 24 minus value,
 * minute as 60 minus value), so scrolling up raises the time. The text boxes and scroll bars feed
 * each other, with the _textChanging and _valueChanging flags stopping the echo. Checking the box
 * or picking a date asks the editor to close the drop-down.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.Design.Client.Editors.GanttView {
	internal partial class NullableDateEditUI : UserControl {
		private NullableDateTimeEditor _editor;
		private bool _initializing;
		private bool _textChanging;
		private bool _valueChanging;
		private bool _dateOnly;

		public NullableDateEditUI(string defaultCheck, string time) {
			InitializeComponent();
			
			chkDefault.Text = defaultCheck;
			labTime.Text = time;
			txtHour.MouseWheel += new MouseEventHandler(txtHour_MouseWheel);
			txtMinute.MouseWheel += new MouseEventHandler(txtMinute_MouseWheel);
		}

		internal void SetValue(NullableDateTimeEditor editor, object value, bool dateOnly) {
			this._editor = editor;
			this._dateOnly = dateOnly;
			// Suppresses the handlers' clearing of the check box and closing of the drop-down
			// while controls are loaded.
			this._initializing = true;

			DateTime time = DateTime.Today;

			// Anything that is not a DateTime with a value counts as default, and today is shown
			// instead.
			if (value == null || !(value is DateTime?) || !((DateTime?)value).HasValue) {
				chkDefault.Checked = true;
			} else {
				chkDefault.Checked = false;
				time = ((DateTime?)value).Value;
			}

			if (!dateOnly) {
				// Inverted storage: 14:05 gives 10 and 55; setting them raises ValueChanged, which
				// fills the text boxes.
				sbHour.Value = 24 - time.Hour;
				sbMinute.Value = 60 - time.Minute;
			}
			else {
				labTime.Visible = false;
				labSeparator.Visible = false;
				sbHour.Visible = false;
				sbMinute.Visible = false;
				txtHour.Visible = false;
				txtMinute.Visible = false;
			}

			mcDate.SelectionStart = time.Date;
			this._initializing = false;

		}

		internal object GetValue() {
			DateTime? value = null;

			// A checked box returns null whatever the calendar shows.
			if (!chkDefault.Checked) {
				DateTime date = mcDate.SelectionStart;
				if (!_dateOnly) {
					// Undoes the inversion: a value of 10 adds 14 hours to midnight of the
					// selected date.
					date = date.AddHours(24 - sbHour.Value);
					date = date.AddMinutes(60 - sbMinute.Value);
				}
				value = date;
			}

			return value;
		}

		#region overridden methods

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);

			if (Visible) {
				// Fit width & height to calendar
				this.Height = this.mcDate.Top + this.mcDate.Height;
				if (_dateOnly)
					this.Width = mcDate.Width;
				else {
					int formWidth = this.Width;
					int calendarWidth = mcDate.Width;

					// In time mode the calendar is pushed to the right edge, under the
					// right-anchored time controls.
					if (formWidth >= calendarWidth)
						this.mcDate.Left = formWidth - calendarWidth;
					else
						this.Width = calendarWidth;
				}
			}
		}

		#endregion

		#region event handlers

		private void chkDefault_CheckedChanged(object sender, EventArgs e) {
			if (!_initializing && chkDefault.Checked) {
				chkDefault.Invalidate();
				// Pumps messages for about 0.3 seconds so the check mark is painted before the
				// drop-down closes.
				DateTime end = DateTime.UtcNow.AddSeconds(0.3);
				do {
					Application.DoEvents();
				} while (DateTime.UtcNow < end);

				_editor.CloseDropDown();
			}
		}

		private void mcDate_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
			if (e.KeyData == Keys.Escape) {
				_editor.SetCancel();
			}
		}

		private void mcDate_DateSelected(object sender, DateRangeEventArgs e) {
			if (!_initializing) {
				chkDefault.Checked = false;
				_editor.CloseDropDown();
			}
		}

		private void sbHour_ValueChanged(object sender, EventArgs e) {
			if (!_textChanging) {
				if (!_initializing)
					chkDefault.Checked = false;

				int value = sbHour.Value;
				// Values 0 and 25 are only reachable as wrap points: 0 (past hour 23 upward)
				// becomes 24, hour 0, and 25 becomes 1, hour 23. The reassignment re-raises this
				// handler, which then updates the text.
				if (value == 0) {
					sbHour.Value = 24;
					return;
				}
				else if (value == 25) {
					sbHour.Value = 1;
					return;
				}
				else {
					value = 24 - value;
					_valueChanging = true;
					txtHour.Text = value.ToString("00");
					_valueChanging = false;
				}
			}
		}

		private void sbMinute_ValueChanged(object sender, EventArgs e) {
			if (!_textChanging) {
				if (!_initializing)
					chkDefault.Checked = false;

				int value = sbMinute.Value;
				// Same wrap for minutes: 0 becomes 60 (minute 0), 61 becomes 1 (minute 59).
				if (value == 0) {
					sbMinute.Value = 60;
					return;
				}
				else if (value == 61) {
					sbMinute.Value = 1;
					return;
				}
				else {
					value = 60 - value;
					_valueChanging = true;
					txtMinute.Text = value.ToString("00");
					_valueChanging = false;
				}
			}
		}

		private void txtHour_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.Up)
				sbHour.Value--;
			else if (e.KeyData == Keys.Down)
				sbHour.Value++;
			else
				return;

			txtHour.SelectAll();
			e.Handled = true;
		}

		private void txtMinute_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyData == Keys.Up)
				sbMinute.Value--;
			else if (e.KeyData == Keys.Down)
				sbMinute.Value++;
			else
				return;

			txtMinute.SelectAll();
			e.Handled = true;
		}

		private void txtHour_MouseWheel(object sender, MouseEventArgs e) {
			// Wheel down (negative delta) raises the inverted value, lowering the hour.
			if (e.Delta < 0)
				sbHour.Value++;
			else
				sbHour.Value--;
		}

		private void txtMinute_MouseWheel(object sender, MouseEventArgs e) {
			if (e.Delta < 0)
				sbMinute.Value++;
			else
				sbMinute.Value--;
		}

		private void txtHour_Enter(object sender, EventArgs e) {
			txtHour.SelectAll();
		}

		private void txtMinute_Enter(object sender, EventArgs e) {
			txtMinute.SelectAll();
		}

		private void txtHour_TextChanged(object sender, EventArgs e) {
			if (!_valueChanging) {
				int num = 0;
				string s = txtHour.Text;
				// Empty text counts as 0; out-of-range or non-numeric text leaves the scroll bar
				// as it was.
				if (s.Length == 0 || int.TryParse(s, out num) && num >= 0 && num < 24) {
					_textChanging = true;
					sbHour.Value = 24 - num;
					_textChanging = false;
				}
			}
		}

		private void txtMinute_TextChanged(object sender, EventArgs e) {
			if (!_valueChanging) {
				int num = 0;
				string s = txtMinute.Text;
				// An empty box sets the scroll bar to 60, minute 0.
				if (s.Length == 0 || int.TryParse(s, out num) && num >= 0 && num < 60) {
					_textChanging = true;
					sbMinute.Value = 60 - num;
					_textChanging = false;
				}
			}
		}

		#endregion

	}
}
