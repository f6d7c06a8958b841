namespace C1.Win.RenvaLin
{
	partial class TaskForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpPredecessors = new System.Windows.Forms.TabPage();
			this.btnRemovePred = new System.Windows.Forms.Button();
			this.btnAddPred = new System.Windows.Forms.Button();
			this.numLag = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.cbPredType = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.cbPred = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.lbPreds = new System.Windows.Forms.ListBox();
			this.tpResources = new System.Windows.Forms.TabPage();
			this.labCost = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.labResUnits = new System.Windows.Forms.Label();
			this.numResAmount = new System.Windows.Forms.NumericUpDown();
			this.label17 = new System.Windows.Forms.Label();
			this.cbResName = new System.Windows.Forms.ComboBox();
			this.label16 = new System.Windows.Forms.Label();
			this.btnRemoveRes = new System.Windows.Forms.Button();
			this.btnAddRes = new System.Windows.Forms.Button();
			this.lbResources = new System.Windows.Forms.ListBox();
			this.tpAdvanced = new System.Windows.Forms.TabPage();
			this.chkHideBar = new System.Windows.Forms.CheckBox();
			this.dtpConstraint = new System.Windows.Forms.DateTimePicker();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.cbConstraintType = new System.Windows.Forms.ComboBox();
			this.cbCalendar = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.dtpDeadline = new System.Windows.Forms.DateTimePicker();
			this.label10 = new System.Windows.Forms.Label();
			this.tpNotes = new System.Windows.Forms.TabPage();
			this.txtNotes = new System.Windows.Forms.TextBox();
			this.chkDuration = new System.Windows.Forms.CheckBox();
			this.cbDurationUnits = new System.Windows.Forms.ComboBox();
			this.rbManual = new System.Windows.Forms.RadioButton();
			this.numDuration = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.dtpFinish = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.numPercent = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.btnBarStyles = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this.rbAuto = new System.Windows.Forms.RadioButton();
			this.chkReflectOnSummary = new System.Windows.Forms.CheckBox();
			this.chkReflectOnGroup = new System.Windows.Forms.CheckBox();
			this.tabControl1.SuspendLayout();
			this.tpPredecessors.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLag)).BeginInit();
			this.tpResources.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numResAmount)).BeginInit();
			this.tpAdvanced.SuspendLayout();
			this.tpNotes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDuration)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numPercent)).BeginInit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(363, 324);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(77, 22);
			this.btnCancel.TabIndex = 18;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.Location = new System.Drawing.Point(363, 296);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(77, 22);
			this.btnOK.TabIndex = 17;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Task Name:";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(13, 23);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(248, 20);
			this.txtName.TabIndex = 1;
			this.txtName.TextChanged += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.tabControl1.Controls.Add(this.tpPredecessors);
			this.tabControl1.Controls.Add(this.tpResources);
			this.tabControl1.Controls.Add(this.tpAdvanced);
			this.tabControl1.Controls.Add(this.tpNotes);
			this.tabControl1.Location = new System.Drawing.Point(13, 168);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(336, 179);
			this.tabControl1.TabIndex = 15;
			// 
			// tpPredecessors
			// 
			this.tpPredecessors.Controls.Add(this.btnRemovePred);
			this.tpPredecessors.Controls.Add(this.btnAddPred);
			this.tpPredecessors.Controls.Add(this.numLag);
			this.tpPredecessors.Controls.Add(this.label8);
			this.tpPredecessors.Controls.Add(this.cbPredType);
			this.tpPredecessors.Controls.Add(this.label7);
			this.tpPredecessors.Controls.Add(this.cbPred);
			this.tpPredecessors.Controls.Add(this.label6);
			this.tpPredecessors.Controls.Add(this.lbPreds);
			this.tpPredecessors.Location = new System.Drawing.Point(4, 22);
			this.tpPredecessors.Name = "tpPredecessors";
			this.tpPredecessors.Padding = new System.Windows.Forms.Padding(3);
			this.tpPredecessors.Size = new System.Drawing.Size(328, 153);
			this.tpPredecessors.TabIndex = 1;
			this.tpPredecessors.Text = "Predecessors";
			this.tpPredecessors.UseVisualStyleBackColor = true;
			// 
			// btnRemovePred
			// 
			this.btnRemovePred.Location = new System.Drawing.Point(163, 122);
			this.btnRemovePred.Name = "btnRemovePred";
			this.btnRemovePred.Size = new System.Drawing.Size(64, 22);
			this.btnRemovePred.TabIndex = 8;
			this.btnRemovePred.Text = "Remove";
			this.btnRemovePred.UseVisualStyleBackColor = true;
			this.btnRemovePred.Click += new System.EventHandler(this.btnRemovePred_Click);
			// 
			// btnAddPred
			// 
			this.btnAddPred.Location = new System.Drawing.Point(163, 94);
			this.btnAddPred.Name = "btnAddPred";
			this.btnAddPred.Size = new System.Drawing.Size(64, 22);
			this.btnAddPred.TabIndex = 7;
			this.btnAddPred.Text = "Add";
			this.btnAddPred.UseVisualStyleBackColor = true;
			this.btnAddPred.Click += new System.EventHandler(this.btnAddPred_Click);
			// 
			// numLag
			// 
			this.numLag.DecimalPlaces = 2;
			this.numLag.Enabled = false;
			this.numLag.Location = new System.Drawing.Point(249, 108);
			this.numLag.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numLag.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
			this.numLag.Name = "numLag";
			this.numLag.Size = new System.Drawing.Size(70, 20);
			this.numLag.TabIndex = 6;
			this.numLag.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numLag.ValueChanged += new System.EventHandler(this.lag_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(226, 93);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(110, 13);
			this.label8.TabIndex = 5;
			this.label8.Text = "Lag (in days):";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// cbPredType
			// 
			this.cbPredType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPredType.Enabled = false;
			this.cbPredType.FormattingEnabled = true;
			this.cbPredType.Location = new System.Drawing.Point(164, 63);
			this.cbPredType.Name = "cbPredType";
			this.cbPredType.Size = new System.Drawing.Size(157, 21);
			this.cbPredType.TabIndex = 4;
			this.cbPredType.SelectionChangeCommitted += new System.EventHandler(this.predType_SelectionChangeCommitted);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(161, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(96, 13);
			this.label7.TabIndex = 3;
			this.label7.Text = "Predecessor Type:";
			// 
			// cbPred
			// 
			this.cbPred.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPred.Enabled = false;
			this.cbPred.FormattingEnabled = true;
			this.cbPred.Location = new System.Drawing.Point(164, 23);
			this.cbPred.MaxDropDownItems = 12;
			this.cbPred.Name = "cbPredTaskName";
			this.cbPred.Size = new System.Drawing.Size(157, 21);
			this.cbPred.TabIndex = 2;
			this.cbPred.SelectedIndexChanged += new System.EventHandler(this.cbPred_SelectedIndexChanged);
			this.cbPred.SelectionChangeCommitted += new System.EventHandler(this.pred_SelectedIndexChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(161, 7);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(127, 13);
			this.label6.TabIndex = 1;
			this.label6.Text = "Predecessor Task Name:";
			// 
			// lbPreds
			// 
			this.lbPreds.FormattingEnabled = true;
			this.lbPreds.Location = new System.Drawing.Point(10, 10);
			this.lbPreds.Name = "lbPreds";
			this.lbPreds.Size = new System.Drawing.Size(144, 134);
			this.lbPreds.TabIndex = 0;
			this.lbPreds.SelectedIndexChanged += new System.EventHandler(this.lbPreds_SelectedIndexChanged);
			// 
			// tpResources
			// 
			this.tpResources.Controls.Add(this.labCost);
			this.tpResources.Controls.Add(this.label14);
			this.tpResources.Controls.Add(this.labResUnits);
			this.tpResources.Controls.Add(this.numResAmount);
			this.tpResources.Controls.Add(this.label17);
			this.tpResources.Controls.Add(this.cbResName);
			this.tpResources.Controls.Add(this.label16);
			this.tpResources.Controls.Add(this.btnRemoveRes);
			this.tpResources.Controls.Add(this.btnAddRes);
			this.tpResources.Controls.Add(this.lbResources);
			this.tpResources.Location = new System.Drawing.Point(4, 22);
			this.tpResources.Name = "tpResources";
			this.tpResources.Size = new System.Drawing.Size(328, 153);
			this.tpResources.TabIndex = 2;
			this.tpResources.Text = "Resources";
			this.tpResources.UseVisualStyleBackColor = true;
			// 
			// labCost
			// 
			this.labCost.Location = new System.Drawing.Point(240, 121);
			this.labCost.Name = "labCost";
			this.labCost.Size = new System.Drawing.Size(73, 15);
			this.labCost.TabIndex = 9;
			this.labCost.Text = "0.00";
			this.labCost.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(240, 105);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(31, 13);
			this.label14.TabIndex = 8;
			this.label14.Text = "Cost:";
			// 
			// labResUnits
			// 
			this.labResUnits.Location = new System.Drawing.Point(276, 62);
			this.labResUnits.Name = "labResUnits";
			this.labResUnits.Size = new System.Drawing.Size(53, 54);
			this.labResUnits.TabIndex = 5;
			this.labResUnits.Text = "(units)";
			// 
			// numResAmount
			// 
			this.numResAmount.DecimalPlaces = 2;
			this.numResAmount.Enabled = false;
			this.numResAmount.Location = new System.Drawing.Point(212, 60);
			this.numResAmount.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			this.numResAmount.Name = "numResAmount";
			this.numResAmount.Size = new System.Drawing.Size(62, 20);
			this.numResAmount.TabIndex = 4;
			this.numResAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numResAmount.ValueChanged += new System.EventHandler(this.resAmount_ValueChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(161, 62);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(46, 13);
			this.label17.TabIndex = 3;
			this.label17.Text = "Amount:";
			// 
			// cbResName
			// 
			this.cbResName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResName.Enabled = false;
			this.cbResName.FormattingEnabled = true;
			this.cbResName.Location = new System.Drawing.Point(164, 23);
			this.cbResName.MaxDropDownItems = 12;
			this.cbResName.Name = "cbResName";
			this.cbResName.Size = new System.Drawing.Size(157, 21);
			this.cbResName.TabIndex = 2;
			this.cbResName.SelectedIndexChanged += new System.EventHandler(this.cbResName_SelectedIndexChanged);
			this.cbResName.SelectionChangeCommitted += new System.EventHandler(this.res_SelectedIndexChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(161, 7);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(87, 13);
			this.label16.TabIndex = 1;
			this.label16.Text = "Resource Name:";
			// 
			// btnRemoveRes
			// 
			this.btnRemoveRes.Location = new System.Drawing.Point(163, 122);
			this.btnRemoveRes.Name = "btnRemoveRes";
			this.btnRemoveRes.Size = new System.Drawing.Size(64, 22);
			this.btnRemoveRes.TabIndex = 7;
			this.btnRemoveRes.Text = "Remove";
			this.btnRemoveRes.UseVisualStyleBackColor = true;
			this.btnRemoveRes.Click += new System.EventHandler(this.btnRemoveRes_Click);
			// 
			// btnAddRes
			// 
			this.btnAddRes.Location = new System.Drawing.Point(163, 94);
			this.btnAddRes.Name = "btnAddRes";
			this.btnAddRes.Size = new System.Drawing.Size(64, 22);
			this.btnAddRes.TabIndex = 6;
			this.btnAddRes.Text = "Add";
			this.btnAddRes.UseVisualStyleBackColor = true;
			this.btnAddRes.Click += new System.EventHandler(this.btnAddRes_Click);
			// 
			// lbResources
			// 
			this.lbResources.FormattingEnabled = true;
			this.lbResources.Location = new System.Drawing.Point(10, 10);
			this.lbResources.Name = "lbResources";
			this.lbResources.Size = new System.Drawing.Size(144, 134);
			this.lbResources.TabIndex = 0;
			this.lbResources.SelectedIndexChanged += new System.EventHandler(this.lbResources_SelectedIndexChanged);
			// 
			// tpAdvanced
			// 
			this.tpAdvanced.Controls.Add(this.chkHideBar);
			this.tpAdvanced.Controls.Add(this.dtpConstraint);
			this.tpAdvanced.Controls.Add(this.label13);
			this.tpAdvanced.Controls.Add(this.label12);
			this.tpAdvanced.Controls.Add(this.cbConstraintType);
			this.tpAdvanced.Controls.Add(this.cbCalendar);
			this.tpAdvanced.Controls.Add(this.label11);
			this.tpAdvanced.Controls.Add(this.dtpDeadline);
			this.tpAdvanced.Controls.Add(this.label10);
			this.tpAdvanced.Location = new System.Drawing.Point(4, 22);
			this.tpAdvanced.Name = "tpAdvanced";
			this.tpAdvanced.Size = new System.Drawing.Size(328, 153);
			this.tpAdvanced.TabIndex = 4;
			this.tpAdvanced.Text = "Advanced";
			this.tpAdvanced.UseVisualStyleBackColor = true;
			// 
			// chkHideBar
			// 
			this.chkHideBar.AutoSize = true;
			this.chkHideBar.Location = new System.Drawing.Point(15, 120);
			this.chkHideBar.Name = "chkHideBar";
			this.chkHideBar.Size = new System.Drawing.Size(89, 17);
			this.chkHideBar.TabIndex = 6;
			this.chkHideBar.Text = "Hide task bar";
			this.chkHideBar.UseVisualStyleBackColor = true;
			this.chkHideBar.CheckedChanged += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// dtpConstraint
			// 
			this.dtpConstraint.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpConstraint.Location = new System.Drawing.Point(163, 68);
			this.dtpConstraint.Name = "dtpConstraint";
			this.dtpConstraint.ShowCheckBox = true;
			this.dtpConstraint.Size = new System.Drawing.Size(157, 20);
			this.dtpConstraint.TabIndex = 5;
			this.dtpConstraint.ValueChanged += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(12, 16);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(81, 13);
			this.label13.TabIndex = 0;
			this.label13.Text = "Task Calendar:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(160, 52);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(83, 13);
			this.label12.TabIndex = 4;
			this.label12.Text = "Constraint Date:";
			// 
			// cbConstraintType
			// 
			this.cbConstraintType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbConstraintType.FormattingEnabled = true;
			this.cbConstraintType.Location = new System.Drawing.Point(11, 68);
			this.cbConstraintType.Name = "cbConstraintType";
			this.cbConstraintType.Size = new System.Drawing.Size(139, 21);
			this.cbConstraintType.TabIndex = 3;
			this.cbConstraintType.SelectedIndexChanged += new System.EventHandler(this.cbConstraintType_SelectedIndexChanged);
			this.cbConstraintType.SelectionChangeCommitted += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// cbCalendar
			// 
			this.cbCalendar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCalendar.FormattingEnabled = true;
			this.cbCalendar.Location = new System.Drawing.Point(98, 13);
			this.cbCalendar.Name = "cbCalendar";
			this.cbCalendar.Size = new System.Drawing.Size(189, 21);
			this.cbCalendar.TabIndex = 1;
			this.cbCalendar.SelectionChangeCommitted += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(9, 52);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(84, 13);
			this.label11.TabIndex = 2;
			this.label11.Text = "Constraint Type:";
			// 
			// dtpDeadline
			// 
			this.dtpDeadline.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpDeadline.Location = new System.Drawing.Point(163, 117);
			this.dtpDeadline.Name = "dtpDeadline";
			this.dtpDeadline.ShowCheckBox = true;
			this.dtpDeadline.Size = new System.Drawing.Size(157, 20);
			this.dtpDeadline.TabIndex = 8;
			this.dtpDeadline.ValueChanged += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(160, 101);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(52, 13);
			this.label10.TabIndex = 7;
			this.label10.Text = "Deadline:";
			// 
			// tpNotes
			// 
			this.tpNotes.Controls.Add(this.txtNotes);
			this.tpNotes.Location = new System.Drawing.Point(4, 22);
			this.tpNotes.Name = "tpNotes";
			this.tpNotes.Size = new System.Drawing.Size(328, 153);
			this.tpNotes.TabIndex = 3;
			this.tpNotes.Text = "Notes";
			this.tpNotes.UseVisualStyleBackColor = true;
			// 
			// txtNotes
			// 
			this.txtNotes.Location = new System.Drawing.Point(10, 10);
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.Size = new System.Drawing.Size(307, 133);
			this.txtNotes.TabIndex = 17;
			this.txtNotes.TextChanged += new System.EventHandler(this.txtBar_TextChanged);
			this.txtNotes.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNotes_KeyPress);
			// 
			// chkDuration
			// 
			this.chkDuration.AutoSize = true;
			this.chkDuration.Location = new System.Drawing.Point(276, 28);
			this.chkDuration.Name = "chkDuration";
			this.chkDuration.Size = new System.Drawing.Size(15, 14);
			this.chkDuration.TabIndex = 8;
			this.chkDuration.UseVisualStyleBackColor = true;
			this.chkDuration.CheckedChanged += new System.EventHandler(this.chkDuration_CheckedChanged);
			// 
			// cbDurationUnits
			// 
			this.cbDurationUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDurationUnits.FormattingEnabled = true;
			this.cbDurationUnits.Location = new System.Drawing.Point(371, 23);
			this.cbDurationUnits.Name = "cbDurationUnits";
			this.cbDurationUnits.Size = new System.Drawing.Size(69, 21);
			this.cbDurationUnits.TabIndex = 10;
			this.cbDurationUnits.SelectedIndexChanged += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// rbManual
			// 
			this.rbManual.AutoSize = true;
			this.rbManual.Location = new System.Drawing.Point(13, 74);
			this.rbManual.Name = "rbManual";
			this.rbManual.Size = new System.Drawing.Size(119, 17);
			this.rbManual.TabIndex = 3;
			this.rbManual.Text = "Manually scheduled";
			this.rbManual.UseVisualStyleBackColor = true;
			this.rbManual.CheckedChanged += new System.EventHandler(this.rbAuto_CheckedChanged);
			// 
			// numDuration
			// 
			this.numDuration.DecimalPlaces = 2;
			this.numDuration.Enabled = false;
			this.numDuration.Location = new System.Drawing.Point(297, 23);
			this.numDuration.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
			this.numDuration.Name = "numDuration";
			this.numDuration.Size = new System.Drawing.Size(67, 20);
			this.numDuration.TabIndex = 9;
			this.numDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numDuration.ValueChanged += new System.EventHandler(this.numPercent_ValueChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(269, 8);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(50, 13);
			this.label5.TabIndex = 7;
			this.label5.Text = "Duration:";
			// 
			// dtpFinish
			// 
			this.dtpFinish.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpFinish.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpFinish.Location = new System.Drawing.Point(272, 103);
			this.dtpFinish.Name = "dtpFinish";
			this.dtpFinish.ShowCheckBox = true;
			this.dtpFinish.Size = new System.Drawing.Size(169, 20);
			this.dtpFinish.TabIndex = 14;
			this.dtpFinish.ValueChanged += new System.EventHandler(this.dt_ValueChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(269, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(37, 13);
			this.label4.TabIndex = 13;
			this.label4.Text = "Finish:";
			// 
			// dtpStart
			// 
			this.dtpStart.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStart.Location = new System.Drawing.Point(272, 63);
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.ShowCheckBox = true;
			this.dtpStart.Size = new System.Drawing.Size(169, 20);
			this.dtpStart.TabIndex = 12;
			this.dtpStart.ValueChanged += new System.EventHandler(this.dt_ValueChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(269, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 13);
			this.label3.TabIndex = 11;
			this.label3.Text = "Start:";
			// 
			// numPercent
			// 
			this.numPercent.Location = new System.Drawing.Point(163, 72);
			this.numPercent.Name = "numPercent";
			this.numPercent.Size = new System.Drawing.Size(57, 20);
			this.numPercent.TabIndex = 6;
			this.numPercent.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numPercent.ValueChanged += new System.EventHandler(this.numPercent_ValueChanged);
			this.numPercent.KeyUp += new System.Windows.Forms.KeyEventHandler(this.numPercent_Changed);
			this.numPercent.MouseUp += new System.Windows.Forms.MouseEventHandler(this.numPercent_MouseChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(159, 55);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "% Complete:";
			// 
			// btnBarStyles
			// 
			this.btnBarStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnBarStyles.Location = new System.Drawing.Point(363, 186);
			this.btnBarStyles.Name = "btnBarStyles";
			this.btnBarStyles.Size = new System.Drawing.Size(77, 22);
			this.btnBarStyles.TabIndex = 16;
			this.btnBarStyles.Text = "Styles...";
			this.btnBarStyles.UseVisualStyleBackColor = true;
			this.btnBarStyles.Click += new System.EventHandler(this.btnBarStyles_Click);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(10, 55);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(84, 13);
			this.label9.TabIndex = 2;
			this.label9.Text = "Schedule mode:";
			// 
			// rbAuto
			// 
			this.rbAuto.AutoSize = true;
			this.rbAuto.Location = new System.Drawing.Point(13, 95);
			this.rbAuto.Name = "rbAuto";
			this.rbAuto.Size = new System.Drawing.Size(99, 17);
			this.rbAuto.TabIndex = 4;
			this.rbAuto.Text = "Auto scheduled";
			this.rbAuto.UseVisualStyleBackColor = true;
			this.rbAuto.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
			// 
			// chkReflectOnSummary
			// 
			this.chkReflectOnSummary.AutoSize = true;
			this.chkReflectOnSummary.Location = new System.Drawing.Point(13, 121);
			this.chkReflectOnSummary.Name = "chkReflectOnSummary";
			this.chkReflectOnSummary.Size = new System.Drawing.Size(137, 17);
			this.chkReflectOnSummary.TabIndex = 4;
			this.chkReflectOnSummary.Text = "Reflect on summary bar";
			this.chkReflectOnSummary.UseVisualStyleBackColor = true;
			this.chkReflectOnSummary.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// chkReflectOnGroup
			// 
			this.chkReflectOnGroup.AutoSize = true;
			this.chkReflectOnGroup.Location = new System.Drawing.Point(12, 144);
			this.chkReflectOnGroup.Name = "chkReflectOnGroup";
			this.chkReflectOnGroup.Size = new System.Drawing.Size(123, 17);
			this.chkReflectOnGroup.TabIndex = 19;
			this.chkReflectOnGroup.Text = "Reflect on group bar";
			this.chkReflectOnGroup.UseVisualStyleBackColor = true;
			this.chkReflectOnGroup.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// TaskForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(454, 360);
			this.Controls.Add(this.chkReflectOnGroup);
			this.Controls.Add(this.chkReflectOnSummary);
			this.Controls.Add(this.rbAuto);
			this.Controls.Add(this.rbManual);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.btnBarStyles);
			this.Controls.Add(this.dtpFinish);
			this.Controls.Add(this.chkDuration);
			this.Controls.Add(this.numPercent);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cbDurationUnits);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.numDuration);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dtpStart);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TaskForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Task Information";
			this.tabControl1.ResumeLayout(false);
			this.tpPredecessors.ResumeLayout(false);
			this.tpPredecessors.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numLag)).EndInit();
			this.tpResources.ResumeLayout(false);
			this.tpResources.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numResAmount)).EndInit();
			this.tpAdvanced.ResumeLayout(false);
			this.tpAdvanced.PerformLayout();
			this.tpNotes.ResumeLayout(false);
			this.tpNotes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numDuration)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numPercent)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tpPredecessors;
		private System.Windows.Forms.TabPage tpResources;
		private System.Windows.Forms.NumericUpDown numPercent;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpFinish;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker dtpStart;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numDuration;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cbPredType;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbPred;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnRemovePred;
		private System.Windows.Forms.Button btnAddPred;
		private System.Windows.Forms.NumericUpDown numLag;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.RadioButton rbManual;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox chkHideBar;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbConstraintType;
		private System.Windows.Forms.DateTimePicker dtpDeadline;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox cbCalendar;
		private System.Windows.Forms.DateTimePicker dtpConstraint;
		private System.Windows.Forms.ComboBox cbDurationUnits;
		private System.Windows.Forms.CheckBox chkDuration;
		private System.Windows.Forms.ListBox lbResources;
		private System.Windows.Forms.Button btnRemoveRes;
		private System.Windows.Forms.Button btnAddRes;
		private System.Windows.Forms.ComboBox cbResName;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.NumericUpDown numResAmount;
		private System.Windows.Forms.Label labResUnits;
		private System.Windows.Forms.TextBox txtNotes;
		private System.Windows.Forms.TabPage tpNotes;
		private System.Windows.Forms.TabPage tpAdvanced;
		private System.Windows.Forms.Button btnBarStyles;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.RadioButton rbAuto;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label labCost;
		private System.Windows.Forms.ListBox lbPreds;
		private System.Windows.Forms.CheckBox chkReflectOnSummary;
		private System.Windows.Forms.CheckBox chkReflectOnGroup;
	}
}
