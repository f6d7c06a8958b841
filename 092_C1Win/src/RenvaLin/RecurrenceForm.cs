/*
 * Modal dialog for editing a RecurrencePattern. The constructor builds the controls, applies the
 * gantt's default font and localized captions, and fills the week-of-month list. LoadPattern
 * relabels the seven day boxes so they start at the culture's first day of week, copies the
 * pattern into the controls and clears the dirty flag. SavePattern writes the controls back, using
 * the same fFirstDayOfWeek mapping through GetDayCheckBoxByIndex so each day keeps its flag.
 * Change handlers set fDirty, and the day boxes and the all-days box keep each other in step,
 * guarded by fSelfChange.
 */
#region USING DIRECTIVES

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

#endregion

namespace C1.Win.RenvaLin
{
    internal class RecurrenceForm : Form
    {
        #region FIELDS

        private Button btnCancel;
        private Button btnOK;
        private Label label1;
        private NumericUpDown numInterval;
        private GroupBox groupBox1;
        private CheckBox chkDay6;
        private CheckBox chkDay5;
        private CheckBox chkDay4;
        private CheckBox chkDay3;
        private CheckBox chkDay2;
        private CheckBox chkDay1;
        private CheckBox chkDay0;
        private Label label3;
        private Label label2;
        private ComboBox cbWeekOfMonth;
        private Label label4;
        private NumericUpDown numDayOfMonth;
        private Label label5;
        private Label label6;
        private NumericUpDown numMonthOfYear;
        private Label label7;
        private GroupBox groupBox2;
        private Label label8;
        private Label label9;
        private CheckBox chkAll;

        private IContainer components = null;

        /// <summary>
        /// Culture's first weekday as a DayOfWeek number (Sunday 0 … Saturday 6), set by
        /// LoadPattern; it stays 0 until then, which matches the designer's Sunday-first captions.
        /// </summary>
        private int fFirstDayOfWeek;
        /// <summary>
        /// True while a handler is changing checkboxes itself, so the CheckedChanged events those
        /// changes raise return at once instead of echoing back.
        /// </summary>
        private bool fSelfChange;
        /// <summary>
        /// Set by every change handler and cleared at the end of LoadPattern; read through IsDirty.
        /// </summary>
        private bool fDirty;
        #endregion

        #region CONSTRUCTORS

        public RecurrenceForm(RenvaLin gantt)
        {
            InitializeComponent();
            // The font is replaced after the designer setup so the dialog uses the gantt's default
            // font.
            this.Font = gantt.CreateDefaultFont();
            InitializeText();

            #region Init cbWeekOfMonth
            ComboBox.ObjectCollection cbItems = cbWeekOfMonth.Items;
            cbItems.Clear();
            // The blank first item keeps the list positions equal to the WeekOfMonth numbers,
            // because LoadPattern and SavePattern cast directly between SelectedIndex and the
            // enum. Any change to the item order must follow the enum.
            cbItems.Add("");
            cbItems.Add(C1.Win.RenvaLin.Localization.Strings.Recurrence.WeekOfMonth_First);
            cbItems.Add(C1.Win.RenvaLin.Localization.Strings.Recurrence.WeekOfMonth_Second);
            cbItems.Add(C1.Win.RenvaLin.Localization.Strings.Recurrence.WeekOfMonth_Third);
            cbItems.Add(C1.Win.RenvaLin.Localization.Strings.Recurrence.WeekOfMonth_Fourth);
            cbItems.Add(C1.Win.RenvaLin.Localization.Strings.Recurrence.WeekOfMonth_Last);
            #endregion
        }
        /// <summary>
        /// Replaces the designer's English captions with localized strings. The day captions set
        /// here are overwritten by LoadPattern with the culture's day names.
        /// </summary>
        private void InitializeText()
        {
            btnCancel.Text = C1.Win.RenvaLin.Localization.Strings.Common.Cancel;
            btnOK.Text = C1.Win.RenvaLin.Localization.Strings.Common.OK;

            label1.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.EveryNth;
            chkAll.Text = C1.Win.RenvaLin.Localization.Strings.Common.AllDays;
            chkDay6.Text = C1.Win.RenvaLin.Localization.Strings.Common.Day_Saturday;
            chkDay5.Text = C1.Win.RenvaLin.Localization.Strings.Common.Day_Friday;
            chkDay4.Text = C1.Win.RenvaLin.Localization.Strings.Common.Day_Thursday;
            chkDay3.Text = C1.Win.RenvaLin.Localization.Strings.Common.Day_Wednesday;
            chkDay2.Text = C1.Win.RenvaLin.Localization.Strings.Common.Day_Tuesday;
            chkDay1.Text = C1.Win.RenvaLin.Localization.Strings.Common.Day_Monday;
            chkDay0.Text = C1.Win.RenvaLin.Localization.Strings.Common.Day_Sunday;
            label3.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.WeekOfMonth;
            label2.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.RecurEvery;
            label4.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.DayOfMonth;
            label5.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.DayOfMonthNotes;
            label6.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.MonthOfYear;
            label7.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.MonthOfYearNotes;
            groupBox2.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.When;
            label8.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.And;
            label9.Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.Occurrence;

            Text = C1.Win.RenvaLin.Localization.Strings.Recurrence.Title;
        }
        #endregion

        #region INTERNALS
        /// <summary>
        /// Maps a DayOfWeek number to the box at its position counted from fFirstDayOfWeek,
        /// wrapping by 7. With Monday first (1): Sunday (0) gives -1, wrapped to 6, which is
        /// chkDay6; Monday gives chkDay0. Any shifted value outside 0–5 returns chkDay6.
        /// </summary>
        private CheckBox GetDayCheckBoxByIndex(int index)
        {
            index -= fFirstDayOfWeek;
            if (index < 0) { index += 7; }

            switch (index)
            {
                case 0: return chkDay0;
                case 1: return chkDay1;
                case 2: return chkDay2;
                case 3: return chkDay3;
                case 4: return chkDay4;
                case 5: return chkDay5;
            }

            return chkDay6;
        }

        internal bool IsDirty
        {
            get { return fDirty; }
        }

        internal void LoadPattern(RecurrencePattern pattern, string title, DateTimeFormatInfo dfi)
        {
            fFirstDayOfWeek = (int)dfi.FirstDayOfWeek;

            string[] dayNames = dfi.DayNames;
            // wdi[i] is the DayOfWeek number shown in box i. With Monday first, wdi is
            // 1,2,3,4,5,6,0, so chkDay0 shows DayNames[1] and chkDay6 shows DayNames[0]. DayNames
            // is indexed from Sunday.
            int[] wdi = new int[7]; // week day indexes (first till last)
            int cWd = (int)dfi.FirstDayOfWeek; // current week day
            fFirstDayOfWeek = cWd;
            for (int i = 0; i < 7; i++)
            {
                wdi[i] = (cWd + i) % 7;
            }
            chkDay0.Text = dayNames[wdi[0]];
            chkDay1.Text = dayNames[wdi[1]];
            chkDay2.Text = dayNames[wdi[2]];
            chkDay3.Text = dayNames[wdi[3]];
            chkDay4.Text = dayNames[wdi[4]];
            chkDay5.Text = dayNames[wdi[5]];
            chkDay6.Text = dayNames[wdi[6]];

            Text = string.Format(C1.Win.RenvaLin.Localization.Strings.Recurrence.TitleFormat, title);
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so this line
            // does not mark the form dirty. A WeekOfMonth number outside 0–5 makes the ComboBox
            // throw.
            cbWeekOfMonth.SelectedIndex = (int)pattern.WeekOfMonth;

            WeekDays weekDays = pattern.WeekDays;
            // Each Checked change raises OnCheckBoxChanged_Handler, which updates chkAll and sets
            // fDirty. That is why fDirty is reset only after all fields are loaded.
            GetDayCheckBoxByIndex(0).Checked = ((weekDays & WeekDays.Sunday) == WeekDays.Sunday);
            GetDayCheckBoxByIndex(1).Checked = ((weekDays & WeekDays.Monday) == WeekDays.Monday);
            GetDayCheckBoxByIndex(2).Checked = ((weekDays & WeekDays.Tuesday) == WeekDays.Tuesday);
            GetDayCheckBoxByIndex(3).Checked = ((weekDays & WeekDays.Wednesday) == WeekDays.Wednesday);
            GetDayCheckBoxByIndex(4).Checked = ((weekDays & WeekDays.Thursday) == WeekDays.Thursday);
            GetDayCheckBoxByIndex(5).Checked = ((weekDays & WeekDays.Friday) == WeekDays.Friday);
            GetDayCheckBoxByIndex(6).Checked = ((weekDays & WeekDays.Saturday) == WeekDays.Saturday);

            // NumericUpDown throws for values outside its range: DayOfMonth -31..31, MonthOfYear
            // 0..12, Interval 1..999.
            numDayOfMonth.Value = pattern.DayOfMonth;
            numMonthOfYear.Value = pattern.MonthOfYear;

            numInterval.Value = pattern.Interval;

            // Must stay last, since the assignments above fire handlers that set fDirty.
            fDirty = false;
        }
        internal void SavePattern(RecurrencePattern pattern)
        {
            pattern.WeekOfMonth = (WeekOfMonth)cbWeekOfMonth.SelectedIndex;

            // Builds the flags through the same index mapping that LoadPattern used to show them,
            // so a day checked under any culture order maps back to its own flag.
            WeekDays weekDays = WeekDays.None;
            if (GetDayCheckBoxByIndex(0).Checked) weekDays |= WeekDays.Sunday;
            if (GetDayCheckBoxByIndex(1).Checked) weekDays |= WeekDays.Monday;
            if (GetDayCheckBoxByIndex(2).Checked) weekDays |= WeekDays.Tuesday;
            if (GetDayCheckBoxByIndex(3).Checked) weekDays |= WeekDays.Wednesday;
            if (GetDayCheckBoxByIndex(4).Checked) weekDays |= WeekDays.Thursday;
            if (GetDayCheckBoxByIndex(5).Checked) weekDays |= WeekDays.Friday;
            if (GetDayCheckBoxByIndex(6).Checked) weekDays |= WeekDays.Saturday;
            pattern.WeekDays = weekDays;

            pattern.DayOfMonth = Convert.ToInt32(numDayOfMonth.Value);
            pattern.MonthOfYear = Convert.ToInt32(numMonthOfYear.Value);

            pattern.Interval = Convert.ToInt32(numInterval.Value);
        }
        #endregion

        #region HANDLERS

        /// <summary>
        /// Shared by the three NumericUpDown ValueChanged events and by cbWeekOfMonth
        /// SelectionChangeCommitted, which fires only on user selection.
        /// </summary>
        private void SomethingChanged_Handler(object sender, System.EventArgs e)
        {
            fDirty = true;
        }
        private void OnCheckBoxChanged_Handler(object sender, System.EventArgs e)
        {
            if (!fSelfChange)
            {
                fSelfChange = true;

                // nc counts checked boxes and nu counts unchecked ones out of seven. For example,
                // 0 checked gives Unchecked, 7 gives Checked, and 3 gives Indeterminate.
                int nc = 0, nu = 0;
                if (chkDay0.Checked) nc++; else nu++;
                if (chkDay1.Checked) nc++; else nu++;
                if (chkDay2.Checked) nc++; else nu++;
                if (chkDay3.Checked) nc++; else nu++;
                if (chkDay4.Checked) nc++; else nu++;
                if (chkDay5.Checked) nc++; else nu++;
                if (chkDay6.Checked) nc++; else nu++;
                if (nc == 0)
                {
                    // Setting CheckState can raise chkAll's CheckedChanged. fSelfChange keeps
                    // OnAllCheckedChanged_Handler from copying that state back onto the day boxes.
                    chkAll.CheckState = CheckState.Unchecked;
                }
                else if (nu == 0)
                {
                    chkAll.CheckState = CheckState.Checked;
                }
                else
                {
                    chkAll.CheckState = CheckState.Indeterminate;
                }

                fSelfChange = false;

                fDirty = true;
            }
        }
        private void OnAllCheckedChanged_Handler(object sender, System.EventArgs e)
        {
            if (!fSelfChange)
            {
                fSelfChange = true;
                // CheckBox.Checked is true for both Checked and Indeterminate.
                bool isChecked = chkAll.Checked;
                // Each assignment fires OnCheckBoxChanged_Handler, which returns at once because
                // fSelfChange is set, so chkAll is not recomputed mid-update.
                chkDay0.Checked = isChecked;
                chkDay1.Checked = isChecked;
                chkDay2.Checked = isChecked;
                chkDay3.Checked = isChecked;
                chkDay4.Checked = isChecked;
                chkDay5.Checked = isChecked;
                chkDay6.Checked = isChecked;
                fSelfChange = false;
                fDirty = true;
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region INITIALIZECOMPONENT

        /// <summary>
        /// Designer layout and event wiring. numDayOfMonth's Minimum decimal has its sign bit set,
        /// giving -31, so negative days are allowed as its note label describes. numMonthOfYear
        /// keeps the default minimum of 0.
        /// </summary>
        void InitializeComponent()
        {
            btnCancel = new Button();
            btnOK = new Button();
            label1 = new Label();
            numInterval = new NumericUpDown();
            groupBox1 = new GroupBox();
            chkAll = new CheckBox();
            chkDay6 = new CheckBox();
            chkDay5 = new CheckBox();
            chkDay4 = new CheckBox();
            chkDay3 = new CheckBox();
            chkDay2 = new CheckBox();
            chkDay1 = new CheckBox();
            chkDay0 = new CheckBox();
            cbWeekOfMonth = new ComboBox();
            label3 = new Label();
            label2 = new Label();
            label4 = new Label();
            numDayOfMonth = new NumericUpDown();
            label5 = new Label();
            label6 = new Label();
            numMonthOfYear = new NumericUpDown();
            label7 = new Label();
            groupBox2 = new GroupBox();
            label8 = new Label();
            label9 = new Label();
            ((ISupportInitialize)(numInterval)).BeginInit();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)(numDayOfMonth)).BeginInit();
            ((ISupportInitialize)(numMonthOfYear)).BeginInit();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
			// btnCancel
			// 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(374, 241);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(293, 241);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 238);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "Every n-th :";
			// 
			// numInterval
			// 
            this.numInterval.Location = new System.Drawing.Point(130, 236);
            this.numInterval.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numInterval.Name = "numInterval";
            this.numInterval.Size = new System.Drawing.Size(51, 23);
            this.numInterval.TabIndex = 6;
            this.numInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numInterval.ValueChanged += new System.EventHandler(this.SomethingChanged_Handler);
			// 
			// groupBox1
			// 
            groupBox1.Controls.Add(this.chkAll);
            groupBox1.Controls.Add(this.chkDay6);
            groupBox1.Controls.Add(this.chkDay5);
            groupBox1.Controls.Add(this.chkDay4);
            groupBox1.Controls.Add(this.chkDay3);
            groupBox1.Controls.Add(this.chkDay2);
            groupBox1.Controls.Add(this.chkDay1);
            groupBox1.Controls.Add(this.chkDay0);
            groupBox1.Location = new System.Drawing.Point(12, 39);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(437, 72);
            groupBox1.TabIndex = 3;
            groupBox1.TabStop = false;
			// 
			// chkAll
			// 
            this.chkAll.AutoSize = true;
            this.chkAll.Location = new System.Drawing.Point(330, 44);
            this.chkAll.Name = "chkAll";
            this.chkAll.Size = new System.Drawing.Size(73, 19);
            this.chkAll.TabIndex = 7;
            this.chkAll.Text = "(all days)";
            this.chkAll.UseVisualStyleBackColor = true;
            this.chkAll.CheckedChanged += new System.EventHandler(this.OnAllCheckedChanged_Handler);
			// 
			// chkDay6
			// 
            this.chkDay6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDay6.AutoSize = true;
            this.chkDay6.Location = new System.Drawing.Point(224, 44);
            this.chkDay6.Name = "chkDay6";
            this.chkDay6.Size = new System.Drawing.Size(72, 19);
            this.chkDay6.TabIndex = 6;
            this.chkDay6.Text = "Saturday";
            this.chkDay6.UseVisualStyleBackColor = true;
            this.chkDay6.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged_Handler);
			// 
			// chkDay5
			// 
            this.chkDay5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDay5.AutoSize = true;
            this.chkDay5.Location = new System.Drawing.Point(118, 44);
            this.chkDay5.Name = "chkDay5";
            this.chkDay5.Size = new System.Drawing.Size(58, 19);
            this.chkDay5.TabIndex = 5;
            this.chkDay5.Text = "Friday";
            this.chkDay5.UseVisualStyleBackColor = true;
            this.chkDay5.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged_Handler);
			// 
			// chkDay4
			// 
            this.chkDay4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDay4.AutoSize = true;
            this.chkDay4.Location = new System.Drawing.Point(12, 44);
            this.chkDay4.Name = "chkDay4";
            this.chkDay4.Size = new System.Drawing.Size(75, 19);
            this.chkDay4.TabIndex = 4;
            this.chkDay4.Text = "Thursday";
            this.chkDay4.UseVisualStyleBackColor = true;
            this.chkDay4.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged_Handler);
			// 
			// chkDay3
			// 
            this.chkDay3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDay3.AutoSize = true;
            this.chkDay3.Location = new System.Drawing.Point(330, 19);
            this.chkDay3.Name = "chkDay3";
            this.chkDay3.Size = new System.Drawing.Size(87, 19);
            this.chkDay3.TabIndex = 3;
            this.chkDay3.Text = "Wednesday";
            this.chkDay3.UseVisualStyleBackColor = true;
            this.chkDay3.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged_Handler);
			// 
			// chkDay2
			// 
            this.chkDay2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDay2.AutoSize = true;
            this.chkDay2.Location = new System.Drawing.Point(224, 19);
            this.chkDay2.Name = "chkDay2";
            this.chkDay2.Size = new System.Drawing.Size(70, 19);
            this.chkDay2.TabIndex = 2;
            this.chkDay2.Text = "Tuesday";
            this.chkDay2.UseVisualStyleBackColor = true;
            this.chkDay2.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged_Handler);
			// 
			// chkDay1
			// 
            this.chkDay1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDay1.AutoSize = true;
            this.chkDay1.Location = new System.Drawing.Point(118, 19);
            this.chkDay1.Name = "chkDay1";
            this.chkDay1.Size = new System.Drawing.Size(70, 19);
            this.chkDay1.TabIndex = 1;
            this.chkDay1.Text = "Monday";
            this.chkDay1.UseVisualStyleBackColor = true;
            this.chkDay1.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged_Handler);
			// 
			// chkDay0
			// 
            this.chkDay0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDay0.AutoSize = true;
            this.chkDay0.Location = new System.Drawing.Point(12, 19);
            this.chkDay0.Name = "chkDay0";
            this.chkDay0.Size = new System.Drawing.Size(65, 19);
            this.chkDay0.TabIndex = 0;
            this.chkDay0.Text = "Sunday";
            this.chkDay0.UseVisualStyleBackColor = true;
            this.chkDay0.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged_Handler);
			// 
			// cbWeekOfMonth
			// 
            this.cbWeekOfMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWeekOfMonth.FormattingEnabled = true;
            this.cbWeekOfMonth.Items.AddRange(new object[] {
            "",
            "First",
            "Second",
            "Third",
            "Fourth",
            "Last"});
            this.cbWeekOfMonth.Location = new System.Drawing.Point(118, 14);
            this.cbWeekOfMonth.Name = "cbWeekOfMonth";
            this.cbWeekOfMonth.Size = new System.Drawing.Size(86, 23);
            this.cbWeekOfMonth.TabIndex = 1;
            this.cbWeekOfMonth.SelectionChangeCommitted += new System.EventHandler(this.SomethingChanged_Handler);
			// 
			// label3
			// 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(212, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "week of month on:";
			// 
			// label2
			// 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 15);
            this.label2.TabIndex = 0;
            this.label2.Text = "Recur every";
			// 
			// label4
			// 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "Day of month is";
			// 
			// numDayOfMonth
			// 
            this.numDayOfMonth.Location = new System.Drawing.Point(118, 22);
            this.numDayOfMonth.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
            this.numDayOfMonth.Minimum = new decimal(new int[] {
            31,
            0,
            0,
            -2147483648});
            this.numDayOfMonth.Name = "numDayOfMonth";
            this.numDayOfMonth.Size = new System.Drawing.Size(51, 23);
            this.numDayOfMonth.TabIndex = 1;
            this.numDayOfMonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numDayOfMonth.ValueChanged += new System.EventHandler(this.SomethingChanged_Handler);
			// 
			// label5
			// 
            this.label5.Location = new System.Drawing.Point(182, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(240, 45);
            this.label5.TabIndex = 2;
            this.label5.Text = "0 means \"every day of month\"; negative values count days from the end of month.";
			// 
			// label6
			// 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 71);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 15);
            this.label6.TabIndex = 4;
            this.label6.Text = "Month of year is";
			// 
			// numMonthOfYear
			// 
            this.numMonthOfYear.Location = new System.Drawing.Point(118, 69);
            this.numMonthOfYear.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
            this.numMonthOfYear.Name = "numMonthOfYear";
            this.numMonthOfYear.Size = new System.Drawing.Size(51, 23);
            this.numMonthOfYear.TabIndex = 5;
            this.numMonthOfYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numMonthOfYear.ValueChanged += new System.EventHandler(this.SomethingChanged_Handler);
			// 
			// label7
			// 
            this.label7.Location = new System.Drawing.Point(182, 71);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(240, 20);
            this.label7.TabIndex = 6;
            this.label7.Text = "0 means \"every month of year\".";
			// 
			// groupBox2
			// 
            groupBox2.Controls.Add(this.label8);
            groupBox2.Controls.Add(this.label4);
            groupBox2.Controls.Add(this.numDayOfMonth);
            groupBox2.Controls.Add(this.label7);
            groupBox2.Controls.Add(this.label5);
            groupBox2.Controls.Add(this.numMonthOfYear);
            groupBox2.Controls.Add(this.label6);
            groupBox2.Location = new System.Drawing.Point(12, 120);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(437, 102);
            groupBox2.TabIndex = 4;
            groupBox2.TabStop = false;
            groupBox2.Text = "When";
			// 
			// label8
			// 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(19, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(27, 15);
            this.label8.TabIndex = 3;
            this.label8.Text = "and";
			// 
			// label9
			// 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(194, 238);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(66, 15);
            this.label9.TabIndex = 7;
            this.label9.Text = "occurrence";
			// 
			// RecurrenceForm
			// 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(462, 276);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cbWeekOfMonth);
            this.Controls.Add(groupBox2);
            this.Controls.Add(this.label3);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.numInterval);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecurrenceForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Recurrence Pattern";
            ((System.ComponentModel.ISupportInitialize)(this.numInterval)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDayOfMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMonthOfYear)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
