/*
 * Drop-down panel that edits an optional DateTime: a check box for "no value", a month calendar
 * for the date and, unless the editor asks for dates only, hour and minute text boxes, each paired
 * with a vertical scroll bar. The owning NullableDateTimeEditor calls SetValue before showing the
 * panel and GetValue after it closes. In between, the handlers keep each text box and its scroll
 * bar in step and call back into the editor to close or cancel. Picking a date or checking the box
 * closes the drop-down.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.RenvaLin.Design
{
	internal class NullableDateEditUI : System.Windows.Forms.UserControl
	{
		private NullableDateTimeEditor _editor;
		/// <summary>
		/// True while SetValue loads the controls, so the change handlers neither clear chkDefault
		/// nor close the drop-down.
		/// </summary>
		private bool _initializing;
		/// <summary>
		/// _textChanging is set while typed text moves a scroll bar, and _valueChanging while a
		/// scroll bar rewrites its text; each stops the other handler from echoing the change back.
		/// </summary>
		private bool _textChanging;
		private bool _valueChanging;
		private bool _dateOnly;

		private System.ComponentModel.IContainer components = null;
		private CheckBox chkDefault;
		private MonthCalendar mcDate;
		private Label labTime;
		private Label labSeparator;
		private VScrollBar sbHour;
		private VScrollBar sbMinute;
		private TextBox txtHour;
		private TextBox txtMinute;

		public NullableDateEditUI()
		{
			InitializeComponent();

			chkDefault.Text = Localization.DesignStrings.DefaultCheck;
			labTime.Text = Localization.DesignStrings.Time;

			txtHour.MouseWheel += new MouseEventHandler(txtHour_MouseWheel);
			txtMinute.MouseWheel += new MouseEventHandler(txtMinute_MouseWheel);
		}

		// called from editor when a value should be displayed in the UI
		internal void SetValue(NullableDateTimeEditor editor, object value, bool dateOnly)
		{
			_editor = editor;
			_dateOnly = dateOnly;
			_initializing = true;

			DateTime dt = DateTime.Today;
			// A null value, a value that is not a DateTime, or an empty nullable all show as the
			// default, with today's date at 00:00 preloaded.
			if (value == null || !(value is DateTime?) || !((DateTime?)value).HasValue)
			{
				chkDefault.Checked = true;
			}
			else
			{
				chkDefault.Checked = false;
				dt = ((DateTime?)value).Value;
			}

			if (!dateOnly)
			{
				// The scroll bars run inverted so that scrolling up raises the time: Value = 24 -
				// hour and 60 - minute, so 09:30 gives 15 and 30.
				sbHour.Value = 24 - dt.Hour;
				sbMinute.Value = 60 - dt.Minute;
			}
			else
			{
				labTime.Visible = false;
				labSeparator.Visible = false;
				sbHour.Visible = false;
				sbMinute.Visible = false;
				txtHour.Visible = false;
				txtMinute.Visible = false;
			}

			mcDate.SelectionStart = dt.Date;

			_initializing = false;
		}

		// called from editor when a value should be returned to the editor
		internal object GetValue()
		{
			DateTime? retVal = null;
			// A checked default box yields null, whatever the calendar and bars show.
			if (!chkDefault.Checked)
			{
				DateTime dt = mcDate.SelectionStart;
				if (!_dateOnly)
				{
					// Reverses the inverted mapping: a bar at 15 adds 9 hours, and a bar at 30
					// adds 30 minutes.
					dt = dt.AddHours(24 - sbHour.Value);
					dt = dt.AddMinutes(60 - sbMinute.Value);
				}
				retVal = dt;
			}
			return retVal;
		}


		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// set the dimensions
			if (this.Visible)
			{
				this.Height = mcDate.Top + mcDate.Height;
				if (_dateOnly)
					this.Width = mcDate.Width;
				else
				{
					int w = this.Width;
					int mw = mcDate.Width;
					// The time controls are anchored top-right, so a wider panel pushes the
					// calendar to the right edge beneath them; a narrower panel is widened to the
					// calendar's width.
					if (w >= mw)
						mcDate.Left = w - mw;
					else
						this.Width = mw;
				}
			}
		}

		private void chkDefault_CheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing && chkDefault.Checked)
			{
				chkDefault.Invalidate();
				// Invalidate plus about 0.3 s of message pumping lets the new check mark paint
				// before the drop-down closes; unchecking does nothing here.
				DateTime dtEnd = DateTime.UtcNow.AddSeconds(.3);
				do
				{
					Application.DoEvents();
				} while (DateTime.UtcNow < dtEnd);
				_editor.CloseDropDown();
			}
		}

		private void mcDate_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Shared by the check box, calendar and both text boxes, so Escape in any of them
			// marks the edit as cancelled.
			if (e.KeyData == Keys.Escape)
				_editor.SetCancel();
		}

		private void mcDate_DateSelected(object sender, DateRangeEventArgs e)
		{
			if (!_initializing)
			{
				chkDefault.Checked = false;
				_editor.CloseDropDown();
			}
		}

		private void sbHour_ValueChanged(object sender, EventArgs e)
		{
			// Skipped when typed text is driving the bar, which also means typing alone leaves
			// chkDefault as it is.
			if (!_textChanging)
			{
				if (!_initializing)
					chkDefault.Checked = false;

				int val = sbHour.Value;
				// Values 0 and 25 are wrap positions that never stay set. 0 (one step above hour
				// 23) jumps to 24, which is hour 00, and 25 (one step below hour 00) jumps to 1,
				// which is hour 23. The reassignment fires this handler again, and that second
				// call updates the text.
				if (val == 0)
					sbHour.Value = 24;
				else if (val == 25)
					sbHour.Value = 1;
				else
				{
					val = 24 - val;
					_valueChanging = true;
					txtHour.Text = val.ToString("00");
					_valueChanging = false;
				}
			}
		}

		private void sbMinute_ValueChanged(object sender, EventArgs e)
		{
			if (!_textChanging)
			{
				if (!_initializing)
					chkDefault.Checked = false;

				int val = sbMinute.Value;
				// The same wrap on the minute scale: 0 jumps to 60 (minute 00) and 61 jumps to 1
				// (minute 59).
				if (val == 0)
					sbMinute.Value = 60;
				else if (val == 61)
					sbMinute.Value = 1;
				else
				{
					val = 60 - val;
					_valueChanging = true;
					txtMinute.Text = val.ToString("00");
					_valueChanging = false;
				}
			}
		}

		private void txtHour_KeyDown(object sender, KeyEventArgs e)
		{
			// Up lowers the inverted bar value and so raises the hour; Handled stops the text box
			// from acting on the arrow key.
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
			// Rolling the wheel toward the user (negative delta) raises the bar value and so
			// lowers the hour.
			if (e.Delta < 0)
				sbHour.Value++;
			else
				sbHour.Value--;
		}

		private void txtMinute_MouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta < 0)
				sbMinute.Value++;
			else
				sbMinute.Value--;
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
			if (!_valueChanging)
			{
				int val = 0;
				string txt = txtHour.Text;
				// Empty text leaves val at 0, which sets hour 00 (bar 24). Text that does not
				// parse, or is outside 0-23, leaves the bar as it was. For example, "7" sets the
				// bar to 17.
				if (txt.Length == 0  || 
						(int.TryParse(txt, out val) && val >= 0 && val < 24))
				{
					_textChanging = true;
					sbHour.Value = 24 - val;
					_textChanging = false;
				}
			}
		}

		private void txtMinute_TextChanged(object sender, EventArgs e)
		{
			if (!_valueChanging)
			{
				int val = 0;
				string txt = txtMinute.Text;
				if (txt.Length == 0  || 
					(int.TryParse(txt, out val) && val >= 0 && val < 60))
				{
					_textChanging = true;
					sbMinute.Value = 60 - val;
					_textChanging = false;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkDefault = new System.Windows.Forms.CheckBox();
			this.mcDate = new System.Windows.Forms.MonthCalendar();
			this.labTime = new System.Windows.Forms.Label();
			this.labSeparator = new System.Windows.Forms.Label();
			this.sbHour = new System.Windows.Forms.VScrollBar();
			this.sbMinute = new System.Windows.Forms.VScrollBar();
			this.txtHour = new System.Windows.Forms.TextBox();
			this.txtMinute = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// chkDefault
			// 
			this.chkDefault.Location = new System.Drawing.Point(7, 2);
			this.chkDefault.Name = "chkDefault";
			this.chkDefault.Size = new System.Drawing.Size(94, 24);
			this.chkDefault.TabIndex = 0;
			this.chkDefault.Text = "(Default)";
			this.chkDefault.UseVisualStyleBackColor = true;
			this.chkDefault.CheckedChanged += new System.EventHandler(this.chkDefault_CheckedChanged);
			this.chkDefault.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// mcDate
			// 
			this.mcDate.Location = new System.Drawing.Point(0, 26);
			this.mcDate.Margin = new System.Windows.Forms.Padding(10);
			this.mcDate.MaxSelectionCount = 1;
			this.mcDate.Name = "mcDate";
			this.mcDate.TabIndex = 7;
			this.mcDate.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.mcDate_DateSelected);
			this.mcDate.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// labTime
			// 
			this.labTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labTime.Location = new System.Drawing.Point(107, 3);
			this.labTime.Name = "labTime";
			this.labTime.Size = new System.Drawing.Size(50, 23);
			this.labTime.TabIndex = 1;
			this.labTime.Text = "Time:";
			// 
			// labSeparator
			// 
			this.labSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labSeparator.Location = new System.Drawing.Point(210, 5);
			this.labSeparator.Name = "labSeparator";
			this.labSeparator.Size = new System.Drawing.Size(10, 17);
			this.labSeparator.TabIndex = 4;
			this.labSeparator.Text = ":";
			// 
			// sbHour
			// 
			this.sbHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sbHour.LargeChange = 1;
			this.sbHour.Location = new System.Drawing.Point(191, 0);
			this.sbHour.Maximum = 25;
			this.sbHour.Name = "sbHour";
			this.sbHour.Size = new System.Drawing.Size(20, 27);
			this.sbHour.TabIndex = 3;
			this.sbHour.ValueChanged += new System.EventHandler(this.sbHour_ValueChanged);
			// 
			// sbMinute
			// 
			this.sbMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sbMinute.LargeChange = 1;
			this.sbMinute.Location = new System.Drawing.Point(243, 0);
			this.sbMinute.Maximum = 61;
			this.sbMinute.Name = "sbMinute";
			this.sbMinute.Size = new System.Drawing.Size(20, 27);
			this.sbMinute.TabIndex = 6;
			this.sbMinute.ValueChanged += new System.EventHandler(this.sbMinute_ValueChanged);
			// 
			// txtHour
			// 
			this.txtHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtHour.Location = new System.Drawing.Point(165, 0);
			this.txtHour.Name = "txtHour";
			this.txtHour.Size = new System.Drawing.Size(25, 27);
			this.txtHour.TabIndex = 2;
			this.txtHour.Text = "00";
			this.txtHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHour.TextChanged += new System.EventHandler(this.txtHour_TextChanged);
			this.txtHour.Enter += new System.EventHandler(this.txtHour_Enter);
			this.txtHour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHour_KeyDown);
			this.txtHour.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// txtMinute
			// 
			this.txtMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMinute.Location = new System.Drawing.Point(224, 0);
			this.txtMinute.Name = "txtMinute";
			this.txtMinute.Size = new System.Drawing.Size(25, 27);
			this.txtMinute.TabIndex = 5;
			this.txtMinute.Text = "00";
			this.txtMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtMinute.TextChanged += new System.EventHandler(this.txtMinute_TextChanged);
			this.txtMinute.Enter += new System.EventHandler(this.txtMinute_Enter);
			this.txtMinute.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinute_KeyDown);
			this.txtMinute.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			// 
			// NullableDateEditUI
			// 
			this.Controls.Add(this.txtMinute);
			this.Controls.Add(this.txtHour);
			this.Controls.Add(this.sbMinute);
			this.Controls.Add(this.sbHour);
			this.Controls.Add(this.labSeparator);
			this.Controls.Add(this.mcDate);
			this.Controls.Add(this.labTime);
			this.Controls.Add(this.chkDefault);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Name = "NullableDateEditUI";
			this.Size = new System.Drawing.Size(263, 233);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
