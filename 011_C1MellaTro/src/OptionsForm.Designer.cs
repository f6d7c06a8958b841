namespace C1.MellaTro
{
	partial class OptionsForm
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabCommon = new System.Windows.Forms.TabPage();
			this._linkUpgrade = new System.Windows.Forms.LinkLabel();
			this._groupBuildOptions = new System.Windows.Forms.GroupBox();
			this._btnNever = new System.Windows.Forms.RadioButton();
			this._btnAfterEveryBuild = new System.Windows.Forms.RadioButton();
			this._btnAfterReleaseBuild = new System.Windows.Forms.RadioButton();
			this._groupOptions = new System.Windows.Forms.GroupBox();
			this._chkUseWildcards = new System.Windows.Forms.CheckBox();
			this._btnIgnoreWildcards = new System.Windows.Forms.Button();
			this._chkBreakUnderscores = new System.Windows.Forms.CheckBox();
			this._chkBreakMixed = new System.Windows.Forms.CheckBox();
			this._chkTyping = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this._numMaxSuggestions = new System.Windows.Forms.NumericUpDown();
			this._chkUrls = new System.Windows.Forms.CheckBox();
			this._chkNumbers = new System.Windows.Forms.CheckBox();
			this._chkMixed = new System.Windows.Forms.CheckBox();
			this._chkUpper = new System.Windows.Forms.CheckBox();
			this._groupDictionaries = new System.Windows.Forms.GroupBox();
			this._btnUser = new System.Windows.Forms.Button();
			this._tbUser = new System.Windows.Forms.TextBox();
			this._chkMultiLingual = new System.Windows.Forms.CheckBox();
			this._cmbMain = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tabFilesToCheck = new System.Windows.Forms.TabPage();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnOK = new System.Windows.Forms.Button();
			this._fileDialog = new System.Windows.Forms.OpenFileDialog();
			this._btnReset = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabCommon.SuspendLayout();
			this._groupBuildOptions.SuspendLayout();
			this._groupOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numMaxSuggestions)).BeginInit();
			this._groupDictionaries.SuspendLayout();
			this.tabFilesToCheck.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabCommon);
			this.tabControl1.Controls.Add(this.tabFilesToCheck);
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(532, 491);
			this.tabControl1.TabIndex = 0;
			// 
			// tabCommon
			// 
			this.tabCommon.Controls.Add(this._linkUpgrade);
			this.tabCommon.Controls.Add(this._groupBuildOptions);
			this.tabCommon.Controls.Add(this._groupOptions);
			this.tabCommon.Controls.Add(this._groupDictionaries);
			this.tabCommon.Location = new System.Drawing.Point(4, 25);
			this.tabCommon.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabCommon.Name = "tabCommon";
			this.tabCommon.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabCommon.Size = new System.Drawing.Size(524, 462);
			this.tabCommon.TabIndex = 0;
			this.tabCommon.Text = "Common";
			this.tabCommon.UseVisualStyleBackColor = true;
			// 
			// _linkUpgrade
			// 
			this._linkUpgrade.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._linkUpgrade.AutoSize = true;
			this._linkUpgrade.Location = new System.Drawing.Point(10, 433);
			this._linkUpgrade.Name = "_linkUpgrade";
			this._linkUpgrade.Size = new System.Drawing.Size(245, 17);
			this._linkUpgrade.TabIndex = 3;
			this._linkUpgrade.TabStop = true;
			this._linkUpgrade.Text = "Upgrade to MellaTro Professional";
			this._linkUpgrade.Visible = false;
			this._linkUpgrade.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkUpgrade_LinkClicked);
			// 
			// _groupBuildOptions
			// 
			this._groupBuildOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._groupBuildOptions.Controls.Add(this._btnNever);
			this._groupBuildOptions.Controls.Add(this._btnAfterEveryBuild);
			this._groupBuildOptions.Controls.Add(this._btnAfterReleaseBuild);
			this._groupBuildOptions.Location = new System.Drawing.Point(8, 320);
			this._groupBuildOptions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupBuildOptions.Name = "_groupBuildOptions";
			this._groupBuildOptions.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupBuildOptions.Size = new System.Drawing.Size(507, 102);
			this._groupBuildOptions.TabIndex = 2;
			this._groupBuildOptions.TabStop = false;
			this._groupBuildOptions.Text = "Spell-check After Build";
			// 
			// _btnNever
			// 
			this._btnNever.AutoSize = true;
			this._btnNever.Checked = true;
			this._btnNever.Location = new System.Drawing.Point(11, 25);
			this._btnNever.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnNever.Name = "_btnNever";
			this._btnNever.Size = new System.Drawing.Size(64, 21);
			this._btnNever.TabIndex = 0;
			this._btnNever.TabStop = true;
			this._btnNever.Text = "Ne&ver";
			this._btnNever.UseVisualStyleBackColor = true;
			// 
			// _btnAfterEveryBuild
			// 
			this._btnAfterEveryBuild.AutoSize = true;
			this._btnAfterEveryBuild.Location = new System.Drawing.Point(11, 48);
			this._btnAfterEveryBuild.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnAfterEveryBuild.Name = "_btnAfterEveryBuild";
			this._btnAfterEveryBuild.Size = new System.Drawing.Size(129, 21);
			this._btnAfterEveryBuild.TabIndex = 1;
			this._btnAfterEveryBuild.Text = "After &every build";
			this._btnAfterEveryBuild.UseVisualStyleBackColor = true;
			// 
			// _btnAfterReleaseBuild
			// 
			this._btnAfterReleaseBuild.AutoSize = true;
			this._btnAfterReleaseBuild.Location = new System.Drawing.Point(11, 71);
			this._btnAfterReleaseBuild.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnAfterReleaseBuild.Name = "_btnAfterReleaseBuild";
			this._btnAfterReleaseBuild.Size = new System.Drawing.Size(148, 21);
			this._btnAfterReleaseBuild.TabIndex = 2;
			this._btnAfterReleaseBuild.Text = "After relea&se builds";
			this._btnAfterReleaseBuild.UseVisualStyleBackColor = true;
			// 
			// _groupOptions
			// 
			this._groupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._groupOptions.Controls.Add(this._chkUseWildcards);
			this._groupOptions.Controls.Add(this._btnIgnoreWildcards);
			this._groupOptions.Controls.Add(this._chkBreakUnderscores);
			this._groupOptions.Controls.Add(this._chkBreakMixed);
			this._groupOptions.Controls.Add(this._chkTyping);
			this._groupOptions.Controls.Add(this.label3);
			this._groupOptions.Controls.Add(this._numMaxSuggestions);
			this._groupOptions.Controls.Add(this._chkUrls);
			this._groupOptions.Controls.Add(this._chkNumbers);
			this._groupOptions.Controls.Add(this._chkMixed);
			this._groupOptions.Controls.Add(this._chkUpper);
			this._groupOptions.Location = new System.Drawing.Point(8, 127);
			this._groupOptions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupOptions.Name = "_groupOptions";
			this._groupOptions.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupOptions.Size = new System.Drawing.Size(507, 184);
			this._groupOptions.TabIndex = 1;
			this._groupOptions.TabStop = false;
			this._groupOptions.Text = "Spelling Options";
			// 
			// _chkUseWildcards
			// 
			this._chkUseWildcards.AutoSize = true;
			this._chkUseWildcards.Location = new System.Drawing.Point(11, 126);
			this._chkUseWildcards.Margin = new System.Windows.Forms.Padding(4);
			this._chkUseWildcards.Name = "_chkUseWildcards";
			this._chkUseWildcards.Size = new System.Drawing.Size(129, 21);
			this._chkUseWildcards.TabIndex = 4;
			this._chkUseWildcards.Text = "Ignore &wildcards";
			this._chkUseWildcards.UseVisualStyleBackColor = true;
			this._chkUseWildcards.CheckedChanged += new System.EventHandler(this.OnChkUseWildCardsCheckChanged);
			// 
			// _btnIgnoreWildcards
			// 
			this._btnIgnoreWildcards.Location = new System.Drawing.Point(32, 149);
			this._btnIgnoreWildcards.Margin = new System.Windows.Forms.Padding(4);
			this._btnIgnoreWildcards.Name = "_btnIgnoreWildcards";
			this._btnIgnoreWildcards.Size = new System.Drawing.Size(131, 28);
			this._btnIgnoreWildcards.TabIndex = 5;
			this._btnIgnoreWildcards.Text = "Edit Wildcards...";
			this._btnIgnoreWildcards.UseVisualStyleBackColor = true;
			this._btnIgnoreWildcards.Click += new System.EventHandler(this.OnWildCardsClick);
			// 
			// _chkBreakUnderscores
			// 
			this._chkBreakUnderscores.AutoSize = true;
			this._chkBreakUnderscores.Checked = true;
			this._chkBreakUnderscores.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkBreakUnderscores.Location = new System.Drawing.Point(272, 75);
			this._chkBreakUnderscores.Margin = new System.Windows.Forms.Padding(4);
			this._chkBreakUnderscores.Name = "_chkBreakUnderscores";
			this._chkBreakUnderscores.Size = new System.Drawing.Size(216, 21);
			this._chkBreakUnderscores.TabIndex = 8;
			this._chkBreakUnderscores.Text = "Break words with underscores";
			this._chkBreakUnderscores.UseVisualStyleBackColor = true;
			// 
			// _chkBreakMixed
			// 
			this._chkBreakMixed.AutoSize = true;
			this._chkBreakMixed.Checked = true;
			this._chkBreakMixed.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkBreakMixed.Location = new System.Drawing.Point(272, 50);
			this._chkBreakMixed.Margin = new System.Windows.Forms.Padding(4);
			this._chkBreakMixed.Name = "_chkBreakMixed";
			this._chkBreakMixed.Size = new System.Drawing.Size(192, 21);
			this._chkBreakMixed.TabIndex = 7;
			this._chkBreakMixed.Text = "Break words in Mi&xedCase";
			this._chkBreakMixed.UseVisualStyleBackColor = true;
			// 
			// _chkTyping
			// 
			this._chkTyping.AutoSize = true;
			this._chkTyping.Location = new System.Drawing.Point(272, 25);
			this._chkTyping.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkTyping.Name = "_chkTyping";
			this._chkTyping.Size = new System.Drawing.Size(195, 21);
			this._chkTyping.TabIndex = 6;
			this._chkTyping.Text = "Check spelling as you t&ype";
			this._chkTyping.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(269, 126);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(150, 17);
			this.label3.TabIndex = 9;
			this.label3.Text = "Maximum su&ggestions:";
			// 
			// _numMaxSuggestions
			// 
			this._numMaxSuggestions.Location = new System.Drawing.Point(425, 124);
			this._numMaxSuggestions.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._numMaxSuggestions.Maximum = new decimal(new int[] {
            12,
            0,
            0,
            0});
			this._numMaxSuggestions.Name = "_numMaxSuggestions";
			this._numMaxSuggestions.Size = new System.Drawing.Size(44, 22);
			this._numMaxSuggestions.TabIndex = 10;
			this._numMaxSuggestions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this._numMaxSuggestions.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// _chkUrls
			// 
			this._chkUrls.AutoSize = true;
			this._chkUrls.Checked = true;
			this._chkUrls.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkUrls.Location = new System.Drawing.Point(11, 100);
			this._chkUrls.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkUrls.Name = "_chkUrls";
			this._chkUrls.Size = new System.Drawing.Size(239, 21);
			this._chkUrls.TabIndex = 3;
			this._chkUrls.Text = "Ignore Internet and &file addresses";
			this._chkUrls.UseVisualStyleBackColor = true;
			// 
			// _chkNumbers
			// 
			this._chkNumbers.AutoSize = true;
			this._chkNumbers.Checked = true;
			this._chkNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkNumbers.Location = new System.Drawing.Point(11, 75);
			this._chkNumbers.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkNumbers.Name = "_chkNumbers";
			this._chkNumbers.Size = new System.Drawing.Size(195, 21);
			this._chkNumbers.TabIndex = 2;
			this._chkNumbers.Text = "Ignore words with &numbers";
			this._chkNumbers.UseVisualStyleBackColor = true;
			// 
			// _chkMixed
			// 
			this._chkMixed.AutoSize = true;
			this._chkMixed.Checked = true;
			this._chkMixed.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkMixed.Location = new System.Drawing.Point(11, 50);
			this._chkMixed.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkMixed.Name = "_chkMixed";
			this._chkMixed.Size = new System.Drawing.Size(195, 21);
			this._chkMixed.TabIndex = 1;
			this._chkMixed.Text = "Ignore words in M&ixedCase";
			this._chkMixed.UseVisualStyleBackColor = true;
			// 
			// _chkUpper
			// 
			this._chkUpper.AutoSize = true;
			this._chkUpper.Checked = true;
			this._chkUpper.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkUpper.Location = new System.Drawing.Point(11, 25);
			this._chkUpper.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkUpper.Name = "_chkUpper";
			this._chkUpper.Size = new System.Drawing.Size(210, 21);
			this._chkUpper.TabIndex = 0;
			this._chkUpper.Text = "Ignore words in U&PPERCASE";
			this._chkUpper.UseVisualStyleBackColor = true;
			// 
			// _groupDictionaries
			// 
			this._groupDictionaries.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._groupDictionaries.Controls.Add(this._btnUser);
			this._groupDictionaries.Controls.Add(this._tbUser);
			this._groupDictionaries.Controls.Add(this._chkMultiLingual);
			this._groupDictionaries.Controls.Add(this._cmbMain);
			this._groupDictionaries.Controls.Add(this.label2);
			this._groupDictionaries.Controls.Add(this.label1);
			this._groupDictionaries.Location = new System.Drawing.Point(8, 7);
			this._groupDictionaries.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupDictionaries.Name = "_groupDictionaries";
			this._groupDictionaries.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._groupDictionaries.Size = new System.Drawing.Size(507, 110);
			this._groupDictionaries.TabIndex = 0;
			this._groupDictionaries.TabStop = false;
			this._groupDictionaries.Text = "Spell Dictionaries";
			// 
			// _btnUser
			// 
			this._btnUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._btnUser.Location = new System.Drawing.Point(451, 50);
			this._btnUser.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnUser.Name = "_btnUser";
			this._btnUser.Size = new System.Drawing.Size(37, 25);
			this._btnUser.TabIndex = 4;
			this._btnUser.Text = "...";
			this._btnUser.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this._btnUser.UseVisualStyleBackColor = true;
			this._btnUser.Click += new System.EventHandler(this.OnUserClick);
			// 
			// _tbUser
			// 
			this._tbUser.Location = new System.Drawing.Point(145, 50);
			this._tbUser.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._tbUser.Name = "_tbUser";
			this._tbUser.Size = new System.Drawing.Size(300, 22);
			this._tbUser.TabIndex = 3;
			this._tbUser.TextChanged += new System.EventHandler(this.OnTextBoxChanged);
			this._tbUser.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUserKeyPress);
			// 
			// _chkMultiLingual
			// 
			this._chkMultiLingual.AutoSize = true;
			this._chkMultiLingual.Checked = true;
			this._chkMultiLingual.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chkMultiLingual.Location = new System.Drawing.Point(5, 85);
			this._chkMultiLingual.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._chkMultiLingual.Name = "_chkMultiLingual";
			this._chkMultiLingual.Size = new System.Drawing.Size(362, 21);
			this._chkMultiLingual.TabIndex = 5;
			this._chkMultiLingual.Text = "Enable multi-&language checking for localized projects";
			this._chkMultiLingual.UseVisualStyleBackColor = true;
			// 
			// _cmbMain
			// 
			this._cmbMain.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbMain.Location = new System.Drawing.Point(145, 22);
			this._cmbMain.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._cmbMain.Name = "_cmbMain";
			this._cmbMain.Size = new System.Drawing.Size(343, 24);
			this._cmbMain.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 53);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(107, 17);
			this.label2.TabIndex = 2;
			this.label2.Text = "&User dictionary:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(107, 17);
			this.label1.TabIndex = 0;
			this.label1.Text = "Main &dictionary:";
			// 
			// tabFilesToCheck
			// 
			this.tabFilesToCheck.Controls.Add(this.propertyGrid1);
			this.tabFilesToCheck.Location = new System.Drawing.Point(4, 25);
			this.tabFilesToCheck.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabFilesToCheck.Name = "tabFilesToCheck";
			this.tabFilesToCheck.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tabFilesToCheck.Size = new System.Drawing.Size(524, 462);
			this.tabFilesToCheck.TabIndex = 1;
			this.tabFilesToCheck.Text = "Files to check";
			this.tabFilesToCheck.UseVisualStyleBackColor = true;
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid1.Location = new System.Drawing.Point(3, 2);
			this.propertyGrid1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.NoSort;
			this.propertyGrid1.Size = new System.Drawing.Size(518, 458);
			this.propertyGrid1.TabIndex = 0;
			this.propertyGrid1.ToolbarVisible = false;
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.AutoSize = true;
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(424, 503);
			this._btnCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(95, 28);
			this._btnCancel.TabIndex = 6;
			this._btnCancel.Text = "&Cancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.AutoSize = true;
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(312, 503);
			this._btnOK.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(95, 28);
			this._btnOK.TabIndex = 5;
			this._btnOK.Text = "&OK";
			this._btnOK.UseVisualStyleBackColor = true;
			this._btnOK.Click += new System.EventHandler(this.OnOKClick);
			// 
			// _fileDialog
			// 
			this._fileDialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
			// 
			// _btnReset
			// 
			this._btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnReset.AutoSize = true;
			this._btnReset.Location = new System.Drawing.Point(183, 503);
			this._btnReset.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this._btnReset.Name = "_btnReset";
			this._btnReset.Size = new System.Drawing.Size(95, 28);
			this._btnReset.TabIndex = 4;
			this._btnReset.Text = "&Reset";
			this._btnReset.UseVisualStyleBackColor = true;
			this._btnReset.Click += new System.EventHandler(this.Reset_Click);
			// 
			// OptionsForm
			// 
			this.AcceptButton = this._btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(532, 542);
			this.Controls.Add(this._btnReset);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "[PRODUCT] Options";
			this.Load += new System.EventHandler(this.OptionsForm_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabCommon.ResumeLayout(false);
			this.tabCommon.PerformLayout();
			this._groupBuildOptions.ResumeLayout(false);
			this._groupBuildOptions.PerformLayout();
			this._groupOptions.ResumeLayout(false);
			this._groupOptions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numMaxSuggestions)).EndInit();
			this._groupDictionaries.ResumeLayout(false);
			this._groupDictionaries.PerformLayout();
			this.tabFilesToCheck.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabCommon;
		private System.Windows.Forms.TabPage tabFilesToCheck;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.LinkLabel _linkUpgrade;
		private System.Windows.Forms.GroupBox _groupBuildOptions;
		private System.Windows.Forms.RadioButton _btnNever;
		private System.Windows.Forms.RadioButton _btnAfterEveryBuild;
		private System.Windows.Forms.RadioButton _btnAfterReleaseBuild;
		private System.Windows.Forms.GroupBox _groupOptions;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown _numMaxSuggestions;
		private System.Windows.Forms.CheckBox _chkTyping;
		private System.Windows.Forms.CheckBox _chkUrls;
		private System.Windows.Forms.CheckBox _chkNumbers;
		private System.Windows.Forms.CheckBox _chkMixed;
		private System.Windows.Forms.CheckBox _chkUpper;
		private System.Windows.Forms.GroupBox _groupDictionaries;
		private System.Windows.Forms.Button _btnUser;
		private System.Windows.Forms.TextBox _tbUser;
		private System.Windows.Forms.CheckBox _chkMultiLingual;
		private System.Windows.Forms.ComboBox _cmbMain;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.OpenFileDialog _fileDialog;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.CheckBox _chkBreakUnderscores;
		private System.Windows.Forms.CheckBox _chkBreakMixed;
        private System.Windows.Forms.CheckBox _chkUseWildcards;
        private System.Windows.Forms.Button _btnIgnoreWildcards;
		private System.Windows.Forms.Button _btnReset;
	}
}
