/*
 * A dialog that picks the zoom level of a Gantt view's chart. SetGanttView must supply the view
 * first. OnLoad then measures the chart width, preselects the nearest preset and fills the custom
 * count and unit from the current timescale. OK runs Apply, which turns the checked option into a
 * command against the view and closes the dialog. Reset puts a day count that fills the chart into
 * the custom fields and sets _PreviousIsDefault. The text and unit change handlers switch to
 * Custom and clear that flag, so OK then uses the typed values.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.MisaVia;
using System;
using C1.Win.RenvaLin.Localization;
using System.ComponentModel;

namespace C1.Win.RenvaLin
{
	internal class ZoomForm : Form
	{
		/// <summary>
		/// The order of the unit items here is relied on by index in both Apply and
		/// SetTextAndUnitsFromTimescale.
		/// </summary>
		public ZoomForm()
		{
			InitializeComponent();
			cbUnit.Items.Add(Strings.Zoom.Units_Days);
			cbUnit.Items.Add(Strings.Zoom.Units_Weeks);
			cbUnit.Items.Add(Strings.Zoom.Units_ThirdsOfMonths);
			cbUnit.Items.Add(Strings.Zoom.Units_Months);
			cbUnit.Items.Add(Strings.Zoom.Units_Quarters);
			cbUnit.Items.Add(Strings.Zoom.Units_HalfYears);
			cbUnit.Items.Add(Strings.Zoom.Units_Years);

			// This runs after InitializeComponent, so the localized texts replace the designer's
			// literal texts.
			UpdateLocalizedStrings();
		}

		protected override void OnLoad(EventArgs e)
		{
			// The width is kept so Reset can compute a day count later without reading the chart
			// again.
			_ChartWidth = _GanttView.Chart.ClientSize.Width;

			// Whole units that fit in the chart, for example 700 px at 100 px per unit gives 7,
			// which preselects one week.
			int totalHorizontalUnits = (int)Math.Floor(_ChartWidth / _GanttView.Chart.GetPixelsPerHorizontalUnit());
			// Bands of 7, 12 to 16, 27 to 34 and 85 to 97 units map to the presets. Anything else
			// preselects Custom.
			if (totalHorizontalUnits > 6 && totalHorizontalUnits < 8)
				rb1Week.Checked = true;
			else if (totalHorizontalUnits > 11 && totalHorizontalUnits < 17)
				rb2Weeks.Checked = true;
			else if (totalHorizontalUnits > 26 && totalHorizontalUnits < 35)
				rb1Month.Checked = true;
			else if (totalHorizontalUnits > 84 && totalHorizontalUnits < 98)
				rb3Months.Checked = true;
			else
				rbCustom.Checked = true;

			// The same unit count is shown as the custom value, converted by the divisor for the
			// middle layer's unit.
			SetTextAndUnitsFromTimescale(totalHorizontalUnits);

			// Selected task is only offered when an initialized task is selected.
			if (_GanttView.SelectedTask == null || !_GanttView.SelectedTask.Initialized)
				rbSelectedTask.Enabled = false;

			// Handlers are attached only after the initial text and unit are set. Attaching them
			// earlier would make that setup force Custom on and clear the default flag.
			cbUnit.SelectedIndexChanged += new EventHandler(cbUnit_SelectedIndexChanged);
			txtNumber.TextChanged += new EventHandler(txtNumber_TextChanged);
			// base.OnLoad runs last, so Load subscribers see the dialog fully set up.
			base.OnLoad (e);
		}

		/// <summary>
		/// Set to true only by Reset, and cleared by any later edit of the custom count or unit.
		/// </summary>
		private bool _PreviousIsDefault;
		/// <summary>
		/// The radio buttons are tested in a fixed order and the first checked one decides the
		/// action. Only the custom error paths return without closing.
		/// </summary>
		private void Apply(object sender, EventArgs e)
		{
			if (rb1Week.Checked)
				Apply(TimescaleUnits.Weeks, 1);
			else if (rb2Weeks.Checked)
				Apply(TimescaleUnits.Weeks, 2);
			else if (rb1Month.Checked)
				Apply(TimescaleUnits.Months, 1);
			else if (rb3Months.Checked)
				Apply(TimescaleUnits.Months, 3);
			else if (rbCustom.Checked)
			{
				// After Reset with no later edit, OK applies the default timescale instead of the
				// typed day count.
				if (_PreviousIsDefault)
				{
					ApplyDefaultZoom();
				}
				else
				{
					int num = 0;
					// TryParse rejects empty or non-numeric text, and MaxLength 4 keeps the text
					// to at most four characters.
					if (Int32.TryParse(txtNumber.Text.ToString(), out num))
					{
						TimescaleUnits unit;
						// These indexes must follow the order of the items added in the
						// constructor.
						switch (cbUnit.SelectedIndex)
						{
							case 0:
								unit = TimescaleUnits.Days;
								break;
							case 1:
								unit = TimescaleUnits.Weeks;
								break;
							case 2:
								unit = TimescaleUnits.ThirdsOfMonths;
								break;
							case 3:
								unit = TimescaleUnits.Months;
								break;
							case 4:
								unit = TimescaleUnits.Quarters;
								break;
							case 5:
								unit = TimescaleUnits.HalfYears;
								break;
							default:
								unit = TimescaleUnits.Years;
								break;
						}
						// The count is turned into a time span only to check it against the
						// allowed range before applying.
						TimeSpan headerSpan = GanttHelpers.ToTimeSpan(unit, num);
						// Spans under 1 day or over 23790 days are refused. The return keeps the
						// dialog open so the input can be corrected.
						if (headerSpan.TotalDays < 1 || headerSpan.TotalDays > 23790)
						{
							ShowCustomTimeError();
							return;
						}
						else
							Apply(unit, num);
					}
					else
					{
						// ShowCustomTimeError when custom is checked and the box is empty or there
						// are no units selected
						ShowCustomTimeError();
						// Skipping Close keeps the dialog open after the warning.
						return;
					}
				}
			}
			else if (rbSelectedTask.Checked)
				new ZoomResetCommand(_GanttView).Execute();
			else if (rbEntireProject.Checked)
				new ZoomEntireProjectCommand(_GanttView).Execute();
			// If no option is checked, the dialog still closes without changing the view.
			Close();
		}

		private void Reset(object sender, EventArgs e)
		{
			// The width of the widest day label on the bottom tier, for the view's font and
			// culture, serves as the default pixels per day.
			int defaultPixelsPerDay = GanttHelpers.MeasureLongestLabel(GanttHelpers.GetTierFormat(TimescaleUnits.Days, TierLayer.Bottom, _GanttView.CultureInfo), _GanttView.Font, _GanttView.CultureInfo);
			// Rounds up so the chart width is covered, for example 1000 px at 30 px per day gives
			// 34 days.
			int totalDays = (int)Math.Ceiling((double)_ChartWidth / (double)defaultPixelsPerDay);

			// Setting the text and index below fires the change handlers, which check Custom again
			// and clear the flag.
			rbCustom.Checked = true;
			txtNumber.Text = totalDays.ToString();
			// Index 0 is Days, matching the constructor's item order.
			cbUnit.SelectedIndex = 0;
			// This flag must be set after the text and index above, because their change handlers
			// clear it.
			_PreviousIsDefault = true;
		}

		/// <summary>
		/// Any typed change makes Custom the choice and drops the Reset default, so OK applies the
		/// typed count.
		/// </summary>
		void txtNumber_TextChanged(object sender, EventArgs e)
		{
			_PreviousIsDefault = false;
			rbCustom.Checked = true;
		}

		/// <summary>
		/// Same effect as the text handler, for a change of unit.
		/// </summary>
		void cbUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			_PreviousIsDefault = false;
			rbCustom.Checked = true;
		}

		private void UpdateLocalizedStrings()
		{
			this.Text						= Strings.Zoom.Title;
			gbZoom.Text						= Strings.Zoom.ZoomTo;
			rb1Week.Text					= Strings.Zoom.OneWeek;
			rb2Weeks.Text				= Strings.Zoom.TwoWeeks;
			rb1Month.Text				= Strings.Zoom.OneMonth;
			rb3Months.Text				= Strings.Zoom.ThreeMonths;
			rbSelectedTask.Text	= Strings.Zoom.SelectedTask;
			rbEntireProject.Text	= Strings.Zoom.EntireProject;
			rbCustom.Text				= Strings.Zoom.Custom;
			btnReset.Text				= Strings.Common.Reset;
			btnOK.Text						= Strings.Common.OK;
			btnCancel.Text				= Strings.Common.Cancel;
		}

		/// <summary>
		/// Must be called before the form loads, since OnLoad reads the view's chart and timescale.
		/// </summary>
		internal void SetGanttView(RenvaLin ganttView)
		{
			_GanttView = ganttView;
			// The dialog takes the view's default font so its text matches the view.
			Font = _GanttView.CreateDefaultFont();
		}

		private void SetTextAndUnitsFromTimescale(int totalDaysToZoomTo)
		{
			// The middle layer's unit picks the list entry and divisor. Integer division
			// truncates, so 100 with Months gives 3, and a count under the divisor gives 0.
			switch (_GanttView.Timescale.GetMiddleLayerZeroBased().Units)
			{
				case TimescaleUnits.Years:
					txtNumber.Text = (totalDaysToZoomTo / 366).ToString();
					cbUnit.SelectedIndex = 6;
					break;
				case TimescaleUnits.HalfYears:
					txtNumber.Text = (totalDaysToZoomTo / 183).ToString();
					cbUnit.SelectedIndex = 5;
					break;
				case TimescaleUnits.Quarters:
					txtNumber.Text = (totalDaysToZoomTo / 91).ToString();
					cbUnit.SelectedIndex = 4;
					break;
				case TimescaleUnits.Months:
					txtNumber.Text = (totalDaysToZoomTo / 31).ToString();
					cbUnit.SelectedIndex = 3;
					break;
				case TimescaleUnits.ThirdsOfMonths:
					txtNumber.Text = (totalDaysToZoomTo / 10).ToString();
					cbUnit.SelectedIndex = 2;
					break;
				case TimescaleUnits.Weeks:
					txtNumber.Text = (totalDaysToZoomTo / 7).ToString();
					cbUnit.SelectedIndex = 1;
					break;
				default:
					txtNumber.Text = totalDaysToZoomTo.ToString();
					cbUnit.SelectedIndex = 0;
					break;
			}
		}

		private void ShowCustomTimeError()
		{
			// Warning box with only an OK button, titled like the dialog.
			MessageBox.Show(Strings.Zoom.CustomTimeError, Strings.Zoom.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Builds an ApplyTimescale command for the unit and count and runs it at once against the
		/// view.
		/// </summary>
		private void Apply(TimescaleUnits unit, int count)
		{
			ApplyTimescale zoomCmd = new ApplyTimescale(_GanttView, unit, count);
			zoomCmd.Execute();
		}

		/// <summary>
		/// Runs a ResetTimescaleCommand on the view, used when OK follows Reset with no edit.
		/// </summary>
		private void ApplyDefaultZoom()
		{
			ResetTimescaleCommand cmd = new ResetTimescaleCommand(_GanttView);
			cmd.Execute();
		}

		/// <summary>
		/// components is disposed only on an explicit dispose and only when it is not null.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OK is wired to Apply and is the AcceptButton, so Enter also applies. Cancel closes
		/// through CancelButton and its DialogResult without applying anything.
		/// </summary>
		private void InitializeComponent()
		{
			this.gbZoom = new System.Windows.Forms.GroupBox();
			this.cbUnit = new System.Windows.Forms.ComboBox();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.rbCustom = new System.Windows.Forms.RadioButton();
			this.rbEntireProject = new System.Windows.Forms.RadioButton();
			this.rbSelectedTask = new System.Windows.Forms.RadioButton();
			this.rb3Months = new System.Windows.Forms.RadioButton();
			this.rb1Month = new System.Windows.Forms.RadioButton();
			this.rb2Weeks = new System.Windows.Forms.RadioButton();
			this.rb1Week = new System.Windows.Forms.RadioButton();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbZoom.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbZoom
			// 
			this.gbZoom.Controls.Add(this.btnCancel);
			this.gbZoom.Controls.Add(this.cbUnit);
			this.gbZoom.Controls.Add(this.btnOK);
			this.gbZoom.Controls.Add(this.txtNumber);
			this.gbZoom.Controls.Add(this.btnReset);
			this.gbZoom.Controls.Add(this.rbCustom);
			this.gbZoom.Controls.Add(this.rbEntireProject);
			this.gbZoom.Controls.Add(this.rbSelectedTask);
			this.gbZoom.Controls.Add(this.rb3Months);
			this.gbZoom.Controls.Add(this.rb1Month);
			this.gbZoom.Controls.Add(this.rb2Weeks);
			this.gbZoom.Controls.Add(this.rb1Week);
			this.gbZoom.Location = new System.Drawing.Point(-1, 5);
			this.gbZoom.Margin = new System.Windows.Forms.Padding(2);
			this.gbZoom.Name = "groupBox1";
			this.gbZoom.Padding = new System.Windows.Forms.Padding(2);
			this.gbZoom.Size = new System.Drawing.Size(294, 211);
			this.gbZoom.TabIndex = 0;
			this.gbZoom.TabStop = false;
			this.gbZoom.Text = "Zoom to";
			// 
			// cbUnit
			// 
			this.cbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUnit.FormattingEnabled = true;
			this.cbUnit.Location = new System.Drawing.Point(154, 133);
			this.cbUnit.Margin = new System.Windows.Forms.Padding(2);
			this.cbUnit.Name = "cbUnit";
			this.cbUnit.Size = new System.Drawing.Size(131, 23);
			this.cbUnit.TabIndex = 8;
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(105, 133);
			this.txtNumber.Margin = new System.Windows.Forms.Padding(2);
			this.txtNumber.MaxLength = 4;
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(38, 23);
			this.txtNumber.TabIndex = 7;
			// 
			// rbCustom
			// 
			this.rbCustom.AutoSize = true;
			this.rbCustom.Location = new System.Drawing.Point(16, 135);
			this.rbCustom.Margin = new System.Windows.Forms.Padding(2);
			this.rbCustom.Name = "rbCustom";
			this.rbCustom.Size = new System.Drawing.Size(70, 19);
			this.rbCustom.TabIndex = 6;
			this.rbCustom.TabStop = true;
			this.rbCustom.Text = "&Custom:";
			this.rbCustom.UseVisualStyleBackColor = true;
			// 
			// rbEntireProject
			// 
			this.rbEntireProject.AutoSize = true;
			this.rbEntireProject.Location = new System.Drawing.Point(16, 114);
			this.rbEntireProject.Margin = new System.Windows.Forms.Padding(2);
			this.rbEntireProject.Name = "rbEntireProject";
			this.rbEntireProject.Size = new System.Drawing.Size(95, 19);
			this.rbEntireProject.TabIndex = 5;
			this.rbEntireProject.TabStop = true;
			this.rbEntireProject.Text = "&Entire project";
			this.rbEntireProject.UseVisualStyleBackColor = true;
			// 
			// rbSelectedTask
			// 
			this.rbSelectedTask.AutoSize = true;
			this.rbSelectedTask.Location = new System.Drawing.Point(16, 95);
			this.rbSelectedTask.Margin = new System.Windows.Forms.Padding(2);
			this.rbSelectedTask.Name = "rbSelectedTask";
			this.rbSelectedTask.Size = new System.Drawing.Size(93, 19);
			this.rbSelectedTask.TabIndex = 4;
			this.rbSelectedTask.TabStop = true;
			this.rbSelectedTask.Text = "&Selected task";
			this.rbSelectedTask.UseVisualStyleBackColor = true;
			// 
			// rb3Months
			// 
			this.rb3Months.AutoSize = true;
			this.rb3Months.Location = new System.Drawing.Point(16, 76);
			this.rb3Months.Margin = new System.Windows.Forms.Padding(2);
			this.rb3Months.Name = "rb3Months";
			this.rb3Months.Size = new System.Drawing.Size(75, 19);
			this.rb3Months.TabIndex = 3;
			this.rb3Months.TabStop = true;
			this.rb3Months.Text = "&3 months";
			this.rb3Months.UseVisualStyleBackColor = true;
			// 
			// rb1Month
			// 
			this.rb1Month.AutoSize = true;
			this.rb1Month.Location = new System.Drawing.Point(16, 57);
			this.rb1Month.Margin = new System.Windows.Forms.Padding(2);
			this.rb1Month.Name = "rb1Month";
			this.rb1Month.Size = new System.Drawing.Size(70, 19);
			this.rb1Month.TabIndex = 2;
			this.rb1Month.TabStop = true;
			this.rb1Month.Text = "1 &month";
			this.rb1Month.UseVisualStyleBackColor = true;
			// 
			// rb2Weeks
			// 
			this.rb2Weeks.AutoSize = true;
			this.rb2Weeks.Location = new System.Drawing.Point(16, 38);
			this.rb2Weeks.Margin = new System.Windows.Forms.Padding(2);
			this.rb2Weeks.Name = "rb2Weeks";
			this.rb2Weeks.Size = new System.Drawing.Size(66, 19);
			this.rb2Weeks.TabIndex = 1;
			this.rb2Weeks.TabStop = true;
			this.rb2Weeks.Text = "&2 weeks";
			this.rb2Weeks.UseVisualStyleBackColor = true;
			// 
			// rb1Week
			// 
			this.rb1Week.AutoSize = true;
			this.rb1Week.Location = new System.Drawing.Point(16, 19);
			this.rb1Week.Margin = new System.Windows.Forms.Padding(2);
			this.rb1Week.Name = "rb1Week";
			this.rb1Week.Size = new System.Drawing.Size(61, 19);
			this.rb1Week.TabIndex = 0;
			this.rb1Week.TabStop = true;
			this.rb1Week.Text = "&1 week";
			this.rb1Week.UseVisualStyleBackColor = true;
			// 
			// btnReset
			// 
			this.btnReset.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.btnReset.Location = new System.Drawing.Point(16, 171);
			this.btnReset.Margin = new System.Windows.Forms.Padding(2);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(75, 25);
			this.btnReset.TabIndex = 1;
			this.btnReset.Text = "&Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.Reset);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.btnOK.Location = new System.Drawing.Point(122, 171);
			this.btnOK.Margin = new System.Windows.Forms.Padding(2);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 25);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.Apply);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.btnCancel.Location = new System.Drawing.Point(210, 171);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 25);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ZoomForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(304, 224);
			this.Controls.Add(this.gbZoom);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ZoomForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Zoom";
			this.gbZoom.ResumeLayout(false);
			this.gbZoom.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Client width of the chart in pixels, captured in OnLoad and read by Reset.
		/// </summary>
		private int _ChartWidth;
		/// <summary>
		/// The view being zoomed. It must be set before OnLoad and is used by every command.
		/// </summary>
		private RenvaLin _GanttView;
		private IContainer components;
		private System.Windows.Forms.GroupBox gbZoom;
		private System.Windows.Forms.ComboBox cbUnit;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.RadioButton rbCustom;
		private System.Windows.Forms.RadioButton rbEntireProject;
		private System.Windows.Forms.RadioButton rbSelectedTask;
		private System.Windows.Forms.RadioButton rb3Months;
		private System.Windows.Forms.RadioButton rb1Month;
		private System.Windows.Forms.RadioButton rb2Weeks;
		private System.Windows.Forms.RadioButton rb1Week;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
	}
}
