using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using C1.Util.Localization;

namespace C1.Web.Calendar.Design
{
	partial class GeneralSettingsPanel
	{
		#region Designer generated code

		private void InitializeComponent()
		{
			this._label6 = new System.Windows.Forms.Label();
			this._groupBox2 = new System.Windows.Forms.GroupBox();
			this._chkWeekday = new System.Windows.Forms.CheckBox();
			this._chkWeeknumber = new System.Windows.Forms.CheckBox();
			this._label7 = new System.Windows.Forms.Label();
			this._groupBox3 = new System.Windows.Forms.GroupBox();
			this._chkPreview = new System.Windows.Forms.CheckBox();
			this._chkOtherMonthday = new System.Windows.Forms.CheckBox();
			this._cmbFirstday = new System.Windows.Forms.ComboBox();
			this._label1 = new System.Windows.Forms.Label();
			this._label2 = new System.Windows.Forms.Label();
			this._txtMonthCols = new System.Windows.Forms.TextBox();
			this._txtMonthRows = new System.Windows.Forms.TextBox();
			this._label3 = new System.Windows.Forms.Label();
			this._chkQuickSelector = new System.Windows.Forms.CheckBox();
			this._label4 = new System.Windows.Forms.Label();
			this._cmbWeekdayFormat = new System.Windows.Forms.ComboBox();
			this._label5 = new System.Windows.Forms.Label();
			this._chkSelDay = new System.Windows.Forms.CheckBox();
			this._chkSelDays = new System.Windows.Forms.CheckBox();
			this._chkSelWeekDay = new System.Windows.Forms.CheckBox();
			this._chkSelWeekNumber = new System.Windows.Forms.CheckBox();
			this._chkSelMonth = new System.Windows.Forms.CheckBox();
			this._chkPopup = new System.Windows.Forms.CheckBox();
			this._cmbNavSlideType = new System.Windows.Forms.ComboBox();
			this._label8 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _label6
			// 
			this._label6.AutoSize = true;
			this._label6.Location = new System.Drawing.Point(0, 13);
			this._label6.Name = "label6";
			this._label6.Size = new System.Drawing.Size(83, 13);
			this._label6.TabIndex = 9;
			this._label6.Text = "Calendar layout";
			// 
			// _groupBox2
			// 
			this._groupBox2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this._groupBox2.Location = new System.Drawing.Point(48, 21);
			this._groupBox2.Name = "groupBox2";
			this._groupBox2.Size = new System.Drawing.Size(412, 2);
			this._groupBox2.TabIndex = 10;
			this._groupBox2.TabStop = false;
			// 
			// _chkWeekday
			// 
			this._chkWeekday.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkWeekday.Location = new System.Drawing.Point(8, 41);
			this._chkWeekday.Name = "_chkWeekday";
			this._chkWeekday.Size = new System.Drawing.Size(181, 16);
			this._chkWeekday.TabIndex = 11;
			this._chkWeekday.Text = "Show week &days";
			this._chkWeekday.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkWeeknumber
			// 
			this._chkWeeknumber.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkWeeknumber.Location = new System.Drawing.Point(208, 41);
			this._chkWeeknumber.Name = "_chkWeeknumber";
			this._chkWeeknumber.Size = new System.Drawing.Size(176, 16);
			this._chkWeeknumber.TabIndex = 12;
			this._chkWeeknumber.Text = "Show week &numbers";
			this._chkWeeknumber.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label7
			// 
			this._label7.AutoSize = true;
			this._label7.Location = new System.Drawing.Point(0, 202);
			this._label7.Name = "label7";
			this._label7.Size = new System.Drawing.Size(49, 13);
			this._label7.TabIndex = 13;
			this._label7.Text = "Behavior";
			// 
			// _groupBox3
			// 
			this._groupBox3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right)));
			this._groupBox3.Location = new System.Drawing.Point(48, 210);
			this._groupBox3.Name = "groupBox3";
			this._groupBox3.Size = new System.Drawing.Size(412, 2);
			this._groupBox3.TabIndex = 14;
			this._groupBox3.TabStop = false;
			// 
			// _chkPreview
			// 
			this._chkPreview.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkPreview.Location = new System.Drawing.Point(8, 226);
			this._chkPreview.Name = "_chkPreview";
			this._chkPreview.Size = new System.Drawing.Size(100, 18);
			this._chkPreview.TabIndex = 15;
			this._chkPreview.Text = "Allow &preview";
			this._chkPreview.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkOtherMonthday
			// 
			this._chkOtherMonthday.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkOtherMonthday.Location = new System.Drawing.Point(8, 63);
			this._chkOtherMonthday.Name = "_chkOtherMonthday";
			this._chkOtherMonthday.Size = new System.Drawing.Size(181, 16);
			this._chkOtherMonthday.TabIndex = 16;
			this._chkOtherMonthday.Text = "Show &other month days";
			this._chkOtherMonthday.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _cmbFirstday
			// 
			this._cmbFirstday.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbFirstday.FormattingEnabled = true;
			this._cmbFirstday.Location = new System.Drawing.Point(8, 107);
			this._cmbFirstday.Name = "_cmbFirstday";
			this._cmbFirstday.Size = new System.Drawing.Size(100, 21);
			this._cmbFirstday.TabIndex = 17;
			this._cmbFirstday.SelectedIndexChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label1
			// 
			this._label1.AutoSize = true;
			this._label1.Location = new System.Drawing.Point(5, 91);
			this._label1.Name = "label1";
			this._label1.Size = new System.Drawing.Size(94, 13);
			this._label1.TabIndex = 18;
			this._label1.Text = "&First day of week:";
			// 
			// _label2
			// 
			this._label2.AutoSize = true;
			this._label2.Location = new System.Drawing.Point(5, 140);
			this._label2.Name = "label2";
			this._label2.Size = new System.Drawing.Size(82, 13);
			this._label2.TabIndex = 19;
			this._label2.Text = "Month &columns:";
			// 
			// _txtMonthCols
			// 
			this._txtMonthCols.Location = new System.Drawing.Point(8, 156);
			this._txtMonthCols.Name = "_txtMonthCols";
			this._txtMonthCols.Size = new System.Drawing.Size(96, 21);
			this._txtMonthCols.TabIndex = 20;
			this._txtMonthCols.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this._txtMonthCols.TextChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _txtMonthRows
			// 
			this._txtMonthRows.Location = new System.Drawing.Point(208, 156);
			this._txtMonthRows.Name = "_txtMonthRows";
			this._txtMonthRows.Size = new System.Drawing.Size(96, 21);
			this._txtMonthRows.TabIndex = 22;
			this._txtMonthRows.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this._txtMonthRows.TextChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label3
			// 
			this._label3.AutoSize = true;
			this._label3.Location = new System.Drawing.Point(205, 140);
			this._label3.Name = "label3";
			this._label3.Size = new System.Drawing.Size(67, 13);
			this._label3.TabIndex = 21;
			this._label3.Text = "Month &rows:";
			// 
			// _chkQuickSelector
			// 
			this._chkQuickSelector.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkQuickSelector.Location = new System.Drawing.Point(147, 226);
			this._chkQuickSelector.Name = "_chkQuickSelector";
			this._chkQuickSelector.Size = new System.Drawing.Size(134, 18);
			this._chkQuickSelector.TabIndex = 23;
			this._chkQuickSelector.Text = "Allow &quick selector";
			this._chkQuickSelector.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label4
			// 
			this._label4.AutoSize = true;
			this._label4.Location = new System.Drawing.Point(205, 91);
			this._label4.Name = "label4";
			this._label4.Size = new System.Drawing.Size(91, 13);
			this._label4.TabIndex = 24;
			this._label4.Text = "Weekday &format:";
			// 
			// _cmbWeekdayFormat
			// 
			this._cmbWeekdayFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbWeekdayFormat.FormattingEnabled = true;
			this._cmbWeekdayFormat.Location = new System.Drawing.Point(208, 107);
			this._cmbWeekdayFormat.Name = "_cmbWeekdayFormat";
			this._cmbWeekdayFormat.Size = new System.Drawing.Size(100, 21);
			this._cmbWeekdayFormat.TabIndex = 25;
			this._cmbWeekdayFormat.SelectedIndexChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label5
			// 
			this._label5.AutoSize = true;
			this._label5.Location = new System.Drawing.Point(5, 255);
			this._label5.Name = "label5";
			this._label5.Size = new System.Drawing.Size(96, 13);
			this._label5.TabIndex = 27;
			this._label5.Text = "Allow &selection on:";
			// 
			// _chkSelDay
			// 
			this._chkSelDay.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkSelDay.Location = new System.Drawing.Point(8, 271);
			this._chkSelDay.Name = "_chkSelDay";
			this._chkSelDay.Size = new System.Drawing.Size(56, 18);
			this._chkSelDay.TabIndex = 28;
			this._chkSelDay.Text = "Day";
			this._chkSelDay.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkSelDays
			// 
			this._chkSelDays.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkSelDays.Location = new System.Drawing.Point(75, 271);
			this._chkSelDays.Name = "_chkSelDays";
			this._chkSelDays.Size = new System.Drawing.Size(56, 18);
			this._chkSelDays.TabIndex = 29;
			this._chkSelDays.Text = "Days";
			this._chkSelDays.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkSelWeekDay
			// 
			this._chkSelWeekDay.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkSelWeekDay.Location = new System.Drawing.Point(146, 271);
			this._chkSelWeekDay.Name = "_chkSelWeekDay";
			this._chkSelWeekDay.Size = new System.Drawing.Size(79, 18);
			this._chkSelWeekDay.TabIndex = 30;
			this._chkSelWeekDay.Text = "Week day";
			this._chkSelWeekDay.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkSelWeekNumber
			// 
			this._chkSelWeekNumber.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkSelWeekNumber.Location = new System.Drawing.Point(231, 271);
			this._chkSelWeekNumber.Name = "_chkSelWeekNumber";
			this._chkSelWeekNumber.Size = new System.Drawing.Size(106, 18);
			this._chkSelWeekNumber.TabIndex = 31;
			this._chkSelWeekNumber.Text = "Week number";
			this._chkSelWeekNumber.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkSelMonth
			// 
			this._chkSelMonth.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkSelMonth.Location = new System.Drawing.Point(329, 271);
			this._chkSelMonth.Name = "_chkSelMonth";
			this._chkSelMonth.Size = new System.Drawing.Size(106, 18);
			this._chkSelMonth.TabIndex = 32;
			this._chkSelMonth.Text = "Month";
			this._chkSelMonth.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _chkPopup
			// 
			this._chkPopup.Cursor = System.Windows.Forms.Cursors.Arrow;
			this._chkPopup.Location = new System.Drawing.Point(208, 63);
			this._chkPopup.Name = "_chkPopup";
			this._chkPopup.Size = new System.Drawing.Size(176, 16);
			this._chkPopup.TabIndex = 33;
			this._chkPopup.Text = "Popup mode";
			this._chkPopup.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _cmbNavSlideType
			// 
			this._cmbNavSlideType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbNavSlideType.FormattingEnabled = true;
			this._cmbNavSlideType.Location = new System.Drawing.Point(8, 319);
			this._cmbNavSlideType.Name = "_cmbNavSlideType";
			this._cmbNavSlideType.Size = new System.Drawing.Size(100, 21);
			this._cmbNavSlideType.TabIndex = 35;
			this._cmbNavSlideType.SelectedIndexChanged += new System.EventHandler(this.checkBox_CheckedChanged);
			// 
			// _label8
			// 
			this._label8.AutoSize = true;
			this._label8.Location = new System.Drawing.Point(5, 303);
			this._label8.Name = "label8";
			this._label8.Size = new System.Drawing.Size(111, 13);
			this._label8.TabIndex = 34;
			this._label8.Text = "Navigation slide type:";
			// 
			// GeneralSettingsPanel
			// 
			this.Controls.Add(this._cmbNavSlideType);
			this.Controls.Add(this._label8);
			this.Controls.Add(this._chkPopup);
			this.Controls.Add(this._chkSelMonth);
			this.Controls.Add(this._chkSelWeekNumber);
			this.Controls.Add(this._chkSelWeekDay);
			this.Controls.Add(this._chkSelDays);
			this.Controls.Add(this._chkSelDay);
			this.Controls.Add(this._label5);
			this.Controls.Add(this._cmbWeekdayFormat);
			this.Controls.Add(this._label4);
			this.Controls.Add(this._chkQuickSelector);
			this.Controls.Add(this._txtMonthRows);
			this.Controls.Add(this._label3);
			this.Controls.Add(this._txtMonthCols);
			this.Controls.Add(this._label2);
			this.Controls.Add(this._label1);
			this.Controls.Add(this._cmbFirstday);
			this.Controls.Add(this._chkOtherMonthday);
			this.Controls.Add(this._chkWeekday);
			this.Controls.Add(this._label6);
			this.Controls.Add(this._groupBox2);
			this.Controls.Add(this._chkWeeknumber);
			this.Controls.Add(this._label7);
			this.Controls.Add(this._groupBox3);
			this.Controls.Add(this._chkPreview);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "GeneralPanel";
			this.Size = new System.Drawing.Size(472, 348);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.Label _label6;
		private System.Windows.Forms.GroupBox _groupBox2;
		private System.Windows.Forms.CheckBox _chkWeekday;
		private System.Windows.Forms.CheckBox _chkWeeknumber;
		private System.Windows.Forms.Label _label7;
		private System.Windows.Forms.GroupBox _groupBox3;
		private System.Windows.Forms.CheckBox _chkPreview;
		private System.Windows.Forms.CheckBox _chkOtherMonthday;
		private System.Windows.Forms.ComboBox _cmbFirstday;
		private System.Windows.Forms.Label _label1;
		private System.Windows.Forms.Label _label2;
		private System.Windows.Forms.TextBox _txtMonthCols;
		private System.Windows.Forms.TextBox _txtMonthRows;
		private System.Windows.Forms.Label _label3;
		private System.Windows.Forms.CheckBox _chkQuickSelector;
		private System.Windows.Forms.Label _label4;
		private System.Windows.Forms.ComboBox _cmbWeekdayFormat;
		private System.Windows.Forms.Label _label5;
		private System.Windows.Forms.CheckBox _chkSelDay;
		private System.Windows.Forms.CheckBox _chkSelDays;
		private System.Windows.Forms.CheckBox _chkSelWeekDay;
		private System.Windows.Forms.CheckBox _chkSelWeekNumber;
		private System.Windows.Forms.CheckBox _chkSelMonth;
		private System.Windows.Forms.CheckBox _chkPopup;
		private System.Windows.Forms.ComboBox _cmbNavSlideType;
		private System.Windows.Forms.Label _label8;

		#endregion
	}
}
