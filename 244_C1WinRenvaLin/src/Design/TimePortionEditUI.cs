/*
 * Drop-down panel that edits the time of day of a DateTime using an hour text box and a minute
 * text box, each paired with a vertical scroll bar. TimePortionEditor calls SetValue before
 * showing the panel and GetValue after it closes. Escape in either text box marks the edit as
 * cancelled through the editor. The bars hold 24 - hour and 60 - minute and wrap at their ends,
 * and two flags stop the text handlers and bar handlers from echoing each other's changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.RenvaLin.Design
{
	internal class TimePortionEditUI : System.Windows.Forms.UserControl
	{
		private TimePortionEditor _editor;

		/// <summary>
		/// _textChanging is set while typed text moves a bar, and _valueChanging while a bar
		/// rewrites its text.
		/// </summary>
		private bool _textChanging;
		private bool _valueChanging;

		private System.ComponentModel.IContainer components = null;
		private Label labTime;
		private Label labSeparator;
		private VScrollBar sbHour;
		private VScrollBar sbMinute;
		private TextBox txtHour;
		private TextBox txtMinute;

		public TimePortionEditUI()
		{
			InitializeComponent();

			txtHour.MouseWheel += new MouseEventHandler(txtHour_MouseWheel);
			txtMinute.MouseWheel += new MouseEventHandler(txtMinute_MouseWheel);
		}

		#region editor interface

		internal void SetValue(TimePortionEditor editor, object value)
		{
			_editor = editor;
			// The value must be a boxed DateTime; the cast throws on null or on any other type.
			// Only the hour and minute are read.
			DateTime dt = (DateTime)value;
			sbHour.Value = 24 - dt.Hour;
			sbMinute.Value = 60 - dt.Minute;
		}

		internal object GetValue()
		{
			DateTime retVal = new System.DateTime(0);
			// The result is a DateTime at tick 0 plus the minutes of the day. For bars at 15 and
			// 30: (25 - 15) * 60 - 30 = 570 minutes, which is 09:30.
			return retVal.AddMinutes((25 - sbHour.Value) * 60 - sbMinute.Value);
		}

		#endregion

		private void mcDate_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
		{
			// Hooked to both text boxes; Escape records the cancel so the editor keeps the old
			// value.
			if (e.KeyData == Keys.Escape)
				_editor.SetCancel();
		}

		private void sbHour_ValueChanged(object sender, EventArgs e)
		{
			if (!_textChanging)
			{
				int val = sbHour.Value;
				// 0 and 25 are wrap positions: 0 jumps to 24 (hour 00) and 25 jumps to 1 (hour
				// 23). The reassignment fires this handler again to set the text.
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
				int val = sbMinute.Value;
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
			// Up lowers the inverted value and so raises the hour; Handled keeps the arrow key
			// from reaching the text box.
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
			// A negative delta (wheel toward the user) raises the bar value and so lowers the
			// hour.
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
				// Empty text leaves val at 0, which gives hour 00. Unparsable or out-of-range text
				// leaves the bar unchanged.
				if (txt.Length == 0 ||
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
				if (txt.Length == 0 ||
					(int.TryParse(txt, out val) && val >= 0 && val < 60))
				{
					_textChanging = true;
					sbMinute.Value = 60 - val;
					_textChanging = false;
				}
			}
		}

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (components != null)
					components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labTime = new System.Windows.Forms.Label();
			this.labSeparator = new System.Windows.Forms.Label();
			this.sbHour = new System.Windows.Forms.VScrollBar();
			this.sbMinute = new System.Windows.Forms.VScrollBar();
			this.txtHour = new System.Windows.Forms.TextBox();
			this.txtMinute = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labTime
			// 
			this.labTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labTime.Location = new System.Drawing.Point(3, 5);
			this.labTime.Name = "labTime";
			this.labTime.Size = new System.Drawing.Size(40, 17);
			this.labTime.TabIndex = 1;
			this.labTime.Text = "Time:";
			// 
			// labSeparator
			// 
			this.labSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labSeparator.Location = new System.Drawing.Point(87, 5);
			this.labSeparator.Name = "labSeparator";
			this.labSeparator.Size = new System.Drawing.Size(10, 17);
			this.labSeparator.TabIndex = 4;
			this.labSeparator.Text = ":";
			// 
			// sbHour
			// 
			this.sbHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.sbHour.LargeChange = 1;
			this.sbHour.Location = new System.Drawing.Point(68, 0);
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
			this.sbMinute.Location = new System.Drawing.Point(120, 0);
			this.sbMinute.Maximum = 61;
			this.sbMinute.Name = "sbMinute";
			this.sbMinute.Size = new System.Drawing.Size(20, 27);
			this.sbMinute.TabIndex = 6;
			this.sbMinute.ValueChanged += new System.EventHandler(this.sbMinute_ValueChanged);
			// 
			// txtHour
			// 
			this.txtHour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtHour.Location = new System.Drawing.Point(44, 2);
			this.txtHour.Name = "txtHour";
			this.txtHour.Size = new System.Drawing.Size(25, 23);
			this.txtHour.TabIndex = 2;
			this.txtHour.Text = "00";
			this.txtHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtHour.TextChanged += new System.EventHandler(this.txtHour_TextChanged);
			this.txtHour.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			this.txtHour.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHour_KeyDown);
			this.txtHour.Enter += new System.EventHandler(this.txtHour_Enter);
			// 
			// txtMinute
			// 
			this.txtMinute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtMinute.Location = new System.Drawing.Point(96, 2);
			this.txtMinute.Name = "txtMinute";
			this.txtMinute.Size = new System.Drawing.Size(25, 23);
			this.txtMinute.TabIndex = 5;
			this.txtMinute.Text = "00";
			this.txtMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtMinute.TextChanged += new System.EventHandler(this.txtMinute_TextChanged);
			this.txtMinute.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mcDate_PreviewKeyDown);
			this.txtMinute.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtMinute_KeyDown);
			this.txtMinute.Enter += new System.EventHandler(this.txtMinute_Enter);
			// 
			// TimePortionEditUI
			// 
			this.Controls.Add(this.txtMinute);
			this.Controls.Add(this.txtHour);
			this.Controls.Add(this.sbMinute);
			this.Controls.Add(this.sbHour);
			this.Controls.Add(this.labSeparator);
			this.Controls.Add(this.labTime);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Name = "TimePortionEditUI";
			this.Size = new System.Drawing.Size(140, 27);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
