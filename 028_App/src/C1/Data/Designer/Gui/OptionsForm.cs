/*
 * Options dialog that edits editor, schema-design and DataObjects DLL build settings. On load it
 * copies values from MainForm.Instance.DataLibraryOptions into the controls, and on OK it writes
 * them back, marking the schema dirty when the options' Xml changed. The version spinners and the
 * AssemblyFileVersion row of the version table mirror each other through two handlers that call
 * into each other. Check-box handlers enable or disable dependent controls. Load calls these
 * handlers directly so the enabled state matches the loaded values. The internal controls are
 * reachable from other types in the assembly.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Web;
using C1.Data.Design;
using System.Xml;
using C1.Util.Localization;

namespace C1.Data.Designer.Gui
{
	public class OptionsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage schemaDesignPage;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.TabPage environmentPage;
		private System.Windows.Forms.Button cancelButton;
		internal System.Windows.Forms.CheckBox checkToolBar;
		internal System.Windows.Forms.CheckBox checkStatusBar;
		internal System.Windows.Forms.CheckBox checkApplyRelationships;
		private System.Windows.Forms.Label recentFilesLabel;
		internal System.Windows.Forms.NumericUpDown recentFilesCount;
		private System.Windows.Forms.Label filesLabel;
		internal System.Windows.Forms.CheckBox checkConfirmDelete;
		internal System.Windows.Forms.CheckBox checkAutoCreateFields;
		private System.Windows.Forms.TabPage dataObjectsPage;
		private System.Windows.Forms.GroupBox versionGroup;
		private System.Windows.Forms.CheckBox checkIncludeVersion;
		private System.Windows.Forms.CheckBox checkRecreate;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.GroupBox fileVersionGroup;
		private System.Windows.Forms.NumericUpDown majorVersion;
		private System.Windows.Forms.Label majorLabel;
		private System.Windows.Forms.NumericUpDown minorVersion;
		private System.Windows.Forms.Label minorLabel;
		private System.Windows.Forms.NumericUpDown buildNumber;
		private System.Windows.Forms.Label buildLabel;
		private System.Windows.Forms.NumericUpDown revisionNumber;
		private System.Windows.Forms.Label revisionLabel;
		private System.Windows.Forms.CheckBox checkAutoincBuild;
		private System.Windows.Forms.Label outputPathLabel;
		private System.Windows.Forms.TextBox textPath;
		private System.Windows.Forms.Button browsePathButton;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.DataGrid versionGrid;
		private System.Windows.Forms.DataGridTableStyle versionTableStyle;
		/// <summary>
		/// Snapshot of the options' Xml taken during load; OK compares against it to decide whether
		/// the schema becomes dirty.
		/// </summary>
		private string originalXml = "";
		private System.Windows.Forms.DataGridTextBoxColumn keyColumn;
		private System.Windows.Forms.DataGridTextBoxColumn valueColumn;
		private System.Windows.Forms.Label recentConnectionsLabel;
		private System.Windows.Forms.Label connectionsLabel;
		internal System.Windows.Forms.NumericUpDown recentConnectionsCount;
		internal System.Windows.Forms.CheckBox checkAutoRename;
		internal System.Windows.Forms.GroupBox renameGroup;
		internal System.Windows.Forms.RadioButton radioRenameAll;
		internal System.Windows.Forms.RadioButton radioRenameIfContaining;
		private System.Windows.Forms.GroupBox signingGroup;
		private System.Windows.Forms.Button browseSnkButton;
		private System.Windows.Forms.OpenFileDialog openSnkDialog;
		internal System.Windows.Forms.TextBox snkFileTextBox;
		private System.Windows.Forms.CheckBox checkSigning;
		private System.Windows.Forms.CheckBox checkDelaySigning;
		/// <summary>
		/// Set on load from DataLibraryOptions.VersionInfoTable; grid and spinner edits go into it,
		/// and OK assigns it back to the options.
		/// </summary>
		private System.Data.DataTable versionInfoTable;

		public OptionsForm()
		{
			InitializeComponent();
			// The save dialog is not a control, so it is handed in separately from the form's
			// control tree.
			ResourceLocalizer.LocalizeControlTree(this, components, new object[] { saveFileDialog });
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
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
			this.checkToolBar = new System.Windows.Forms.CheckBox();
			this.checkStatusBar = new System.Windows.Forms.CheckBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.environmentPage = new System.Windows.Forms.TabPage();
			this.connectionsLabel = new System.Windows.Forms.Label();
			this.recentConnectionsCount = new System.Windows.Forms.NumericUpDown();
			this.recentConnectionsLabel = new System.Windows.Forms.Label();
			this.checkConfirmDelete = new System.Windows.Forms.CheckBox();
			this.filesLabel = new System.Windows.Forms.Label();
			this.recentFilesCount = new System.Windows.Forms.NumericUpDown();
			this.recentFilesLabel = new System.Windows.Forms.Label();
			this.schemaDesignPage = new System.Windows.Forms.TabPage();
			this.checkAutoCreateFields = new System.Windows.Forms.CheckBox();
			this.checkApplyRelationships = new System.Windows.Forms.CheckBox();
			this.checkAutoRename = new System.Windows.Forms.CheckBox();
			this.renameGroup = new System.Windows.Forms.GroupBox();
			this.radioRenameAll = new System.Windows.Forms.RadioButton();
			this.radioRenameIfContaining = new System.Windows.Forms.RadioButton();
			this.okButton = new System.Windows.Forms.Button();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.dataObjectsPage = new System.Windows.Forms.TabPage();
			this.signingGroup = new System.Windows.Forms.GroupBox();
			this.checkDelaySigning = new System.Windows.Forms.CheckBox();
			this.browseSnkButton = new System.Windows.Forms.Button();
			this.snkFileTextBox = new System.Windows.Forms.TextBox();
			this.checkSigning = new System.Windows.Forms.CheckBox();
			this.browsePathButton = new System.Windows.Forms.Button();
			this.textPath = new System.Windows.Forms.TextBox();
			this.outputPathLabel = new System.Windows.Forms.Label();
			this.versionGroup = new System.Windows.Forms.GroupBox();
			this.versionGrid = new System.Windows.Forms.DataGrid();
			this.versionTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.keyColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.valueColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			this.fileVersionGroup = new System.Windows.Forms.GroupBox();
			this.revisionNumber = new System.Windows.Forms.NumericUpDown();
			this.revisionLabel = new System.Windows.Forms.Label();
			this.buildNumber = new System.Windows.Forms.NumericUpDown();
			this.buildLabel = new System.Windows.Forms.Label();
			this.minorVersion = new System.Windows.Forms.NumericUpDown();
			this.minorLabel = new System.Windows.Forms.Label();
			this.majorVersion = new System.Windows.Forms.NumericUpDown();
			this.majorLabel = new System.Windows.Forms.Label();
			this.checkAutoincBuild = new System.Windows.Forms.CheckBox();
			this.checkIncludeVersion = new System.Windows.Forms.CheckBox();
			this.checkRecreate = new System.Windows.Forms.CheckBox();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.openSnkDialog = new System.Windows.Forms.OpenFileDialog();
			this.environmentPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.recentConnectionsCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.recentFilesCount)).BeginInit();
			this.schemaDesignPage.SuspendLayout();
			this.renameGroup.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.dataObjectsPage.SuspendLayout();
			this.signingGroup.SuspendLayout();
			this.versionGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.versionGrid)).BeginInit();
			this.fileVersionGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.revisionNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buildNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minorVersion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.majorVersion)).BeginInit();
			this.SuspendLayout();
			// 
			// checkToolBar
			// 
			this.checkToolBar.Location = new System.Drawing.Point(16, 24);
			this.checkToolBar.Name = "checkToolBar";
			this.checkToolBar.Size = new System.Drawing.Size(360, 24);
			this.checkToolBar.TabIndex = 0;
			this.checkToolBar.Text = "&Toolbar";
			// 
			// checkStatusBar
			// 
			this.checkStatusBar.Location = new System.Drawing.Point(16, 56);
			this.checkStatusBar.Name = "checkStatusBar";
			this.checkStatusBar.Size = new System.Drawing.Size(360, 24);
			this.checkStatusBar.TabIndex = 1;
			this.checkStatusBar.Text = "&Status bar";
			// 
			// button2
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(320, 424);
			this.cancelButton.Name = "button2";
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			// 
			// tabPage2
			// 
			this.environmentPage.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.connectionsLabel,
																			 this.recentConnectionsCount,
																			 this.recentConnectionsLabel,
																			 this.checkConfirmDelete,
																			 this.filesLabel,
																			 this.recentFilesCount,
																			 this.recentFilesLabel,
																			 this.checkStatusBar,
																			 this.checkToolBar});
			this.environmentPage.Location = new System.Drawing.Point(4, 22);
			this.environmentPage.Name = "tabPage2";
			this.environmentPage.Size = new System.Drawing.Size(392, 382);
			this.environmentPage.TabIndex = 1;
			this.environmentPage.Text = "Environment";
			this.environmentPage.Visible = false;
			// 
			// label5
			// 
			this.connectionsLabel.Location = new System.Drawing.Point(296, 136);
			this.connectionsLabel.Name = "label5";
			this.connectionsLabel.Size = new System.Drawing.Size(88, 23);
			this.connectionsLabel.TabIndex = 7;
			this.connectionsLabel.Text = "connections";
			// 
			// numericUpDown6
			// 
			this.recentConnectionsCount.Location = new System.Drawing.Point(240, 136);
			this.recentConnectionsCount.Name = "numericUpDown6";
			this.recentConnectionsCount.Size = new System.Drawing.Size(48, 21);
			this.recentConnectionsCount.TabIndex = 6;
			this.recentConnectionsCount.Value = new System.Decimal(new int[] {
															 10,
															 0,
															 0,
															 0});
			// 
			// label3
			// 
			this.recentConnectionsLabel.Location = new System.Drawing.Point(16, 136);
			this.recentConnectionsLabel.Name = "label3";
			this.recentConnectionsLabel.Size = new System.Drawing.Size(192, 23);
			this.recentConnectionsLabel.TabIndex = 5;
			this.recentConnectionsLabel.Text = "Recent &connections  list contains:";
			// 
			// checkConfirmDelete
			// 
			this.checkConfirmDelete.Location = new System.Drawing.Point(16, 200);
			this.checkConfirmDelete.Name = "checkConfirmDelete";
			this.checkConfirmDelete.Size = new System.Drawing.Size(176, 24);
			this.checkConfirmDelete.TabIndex = 8;
			this.checkConfirmDelete.Text = "Confirm &Delete";
			// 
			// label2
			// 
			this.filesLabel.Location = new System.Drawing.Point(296, 96);
			this.filesLabel.Name = "label2";
			this.filesLabel.Size = new System.Drawing.Size(48, 23);
			this.filesLabel.TabIndex = 4;
			this.filesLabel.Text = "files";
			// 
			// numericUpDown1
			// 
			this.recentFilesCount.Location = new System.Drawing.Point(240, 96);
			this.recentFilesCount.Name = "numericUpDown1";
			this.recentFilesCount.Size = new System.Drawing.Size(48, 21);
			this.recentFilesCount.TabIndex = 3;
			this.recentFilesCount.Value = new System.Decimal(new int[] {
															10,
															0,
															0,
															0});
			// 
			// label1
			// 
			this.recentFilesLabel.Location = new System.Drawing.Point(16, 96);
			this.recentFilesLabel.Name = "label1";
			this.recentFilesLabel.Size = new System.Drawing.Size(128, 32);
			this.recentFilesLabel.TabIndex = 2;
			this.recentFilesLabel.Text = "&Recent file list contains:";
			// 
			// tabPage1
			// 
			this.schemaDesignPage.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.checkAutoCreateFields,
																			 this.checkApplyRelationships,
																			 this.checkAutoRename,
																			 this.renameGroup});
			this.schemaDesignPage.Location = new System.Drawing.Point(4, 22);
			this.schemaDesignPage.Name = "tabPage1";
			this.schemaDesignPage.Size = new System.Drawing.Size(392, 382);
			this.schemaDesignPage.TabIndex = 0;
			this.schemaDesignPage.Text = "Schema design";
			// 
			// checkAutoCreateFields
			// 
			this.checkAutoCreateFields.Checked = true;
			this.checkAutoCreateFields.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkAutoCreateFields.Location = new System.Drawing.Point(16, 70);
			this.checkAutoCreateFields.Name = "checkAutoCreateFields";
			this.checkAutoCreateFields.Size = new System.Drawing.Size(248, 32);
			this.checkAutoCreateFields.TabIndex = 1;
			this.checkAutoCreateFields.Text = "Automatically add fields to composite tables and data sets on adding fields to ta" +
				"bles";
			// 
			// checkApplyRelationships
			// 
			this.checkApplyRelationships.Checked = true;
			this.checkApplyRelationships.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkApplyRelationships.Location = new System.Drawing.Point(16, 16);
			this.checkApplyRelationships.Name = "checkApplyRelationships";
			this.checkApplyRelationships.Size = new System.Drawing.Size(208, 32);
			this.checkApplyRelationships.TabIndex = 0;
			this.checkApplyRelationships.Text = "Automatically create relations adding tables to diagrams";
			// 
			// checkAutoRename
			// 
			this.checkAutoRename.Location = new System.Drawing.Point(16, 116);
			this.checkAutoRename.Name = "checkAutoRename";
			this.checkAutoRename.Size = new System.Drawing.Size(352, 40);
			this.checkAutoRename.TabIndex = 2;
			this.checkAutoRename.Text = "Automatically change dependent field names on renaming fields";
			this.checkAutoRename.CheckedChanged += new System.EventHandler(this.OnAutoRenameChanged);
			// 
			// groupBox3
			// 
			this.renameGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.radioRenameAll,
																			 this.radioRenameIfContaining});
			this.renameGroup.Location = new System.Drawing.Point(8, 128);
			this.renameGroup.Name = "groupBox3";
			this.renameGroup.Size = new System.Drawing.Size(376, 96);
			this.renameGroup.TabIndex = 3;
			this.renameGroup.TabStop = false;
			// 
			// radioRenameAll
			// 
			this.radioRenameAll.Location = new System.Drawing.Point(21, 56);
			this.radioRenameAll.Name = "radioRenameAll";
			this.radioRenameAll.Size = new System.Drawing.Size(328, 32);
			this.radioRenameAll.TabIndex = 1;
			this.radioRenameAll.Text = "Rename all dependent fields";
			// 
			// radioRenameIfContaining
			// 
			this.radioRenameIfContaining.Checked = true;
			this.radioRenameIfContaining.Location = new System.Drawing.Point(21, 24);
			this.radioRenameIfContaining.Name = "radioRenameIfContaining";
			this.radioRenameIfContaining.Size = new System.Drawing.Size(328, 32);
			this.radioRenameIfContaining.TabIndex = 0;
			this.radioRenameIfContaining.TabStop = true;
			this.radioRenameIfContaining.Text = "Rename dependent fields having the original field name";
			// 
			// button1
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(240, 424);
			this.okButton.Name = "button1";
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OnOkClick);
			// 
			// tabControl1
			// 
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.schemaDesignPage,
																			 this.dataObjectsPage,
																			 this.environmentPage});
			this.tabControl.Location = new System.Drawing.Point(8, 8);
			this.tabControl.Name = "tabControl1";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(400, 408);
			this.tabControl.TabIndex = 0;
			// 
			// tabPage3
			// 
			this.dataObjectsPage.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.signingGroup,
																			this.browsePathButton,
																			this.textPath,
																			this.outputPathLabel,
																			this.versionGroup,
																			this.checkRecreate});
			this.dataObjectsPage.Location = new System.Drawing.Point(4, 22);
			this.dataObjectsPage.Name = "tabPage3";
			this.dataObjectsPage.Size = new System.Drawing.Size(392, 382);
			this.dataObjectsPage.TabIndex = 2;
			this.dataObjectsPage.Text = "DataObjects DLL";
			// 
			// groupBox4
			// 
			this.signingGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																			 this.checkDelaySigning,
																			 this.browseSnkButton,
																			 this.snkFileTextBox,
																			 this.checkSigning});
			this.signingGroup.Location = new System.Drawing.Point(8, 80);
			this.signingGroup.Name = "groupBox4";
			this.signingGroup.Size = new System.Drawing.Size(376, 80);
			this.signingGroup.TabIndex = 4;
			this.signingGroup.TabStop = false;
			// 
			// checkDelaySigning
			// 
			this.checkDelaySigning.Location = new System.Drawing.Point(48, 48);
			this.checkDelaySigning.Name = "checkDelaySigning";
			this.checkDelaySigning.Size = new System.Drawing.Size(192, 24);
			this.checkDelaySigning.TabIndex = 2;
			this.checkDelaySigning.Text = "Delay signing";
			// 
			// button4
			// 
			this.browseSnkButton.Location = new System.Drawing.Point(344, 24);
			this.browseSnkButton.Name = "button4";
			this.browseSnkButton.Size = new System.Drawing.Size(24, 24);
			this.browseSnkButton.TabIndex = 1;
			this.browseSnkButton.Text = "...";
			this.browseSnkButton.Click += new System.EventHandler(this.OnBrowseSnkClick);
			// 
			// textSnkFile
			// 
			this.snkFileTextBox.Location = new System.Drawing.Point(8, 24);
			this.snkFileTextBox.Name = "textSnkFile";
			this.snkFileTextBox.Size = new System.Drawing.Size(336, 21);
			this.snkFileTextBox.TabIndex = 0;
			this.snkFileTextBox.Text = "";
			// 
			// checkSigning
			// 
			this.checkSigning.Location = new System.Drawing.Point(16, -3);
			this.checkSigning.Name = "checkSigning";
			this.checkSigning.Size = new System.Drawing.Size(120, 24);
			this.checkSigning.TabIndex = 0;
			this.checkSigning.Text = "Sign the assembly";
			this.checkSigning.CheckedChanged += new System.EventHandler(this.OnSigningChanged);
			// 
			// button3
			// 
			this.browsePathButton.Location = new System.Drawing.Point(360, 56);
			this.browsePathButton.Name = "button3";
			this.browsePathButton.Size = new System.Drawing.Size(24, 24);
			this.browsePathButton.TabIndex = 3;
			this.browsePathButton.Text = "...";
			this.browsePathButton.Click += new System.EventHandler(this.OnBrowsePathClick);
			// 
			// textPath
			// 
			this.textPath.Location = new System.Drawing.Point(8, 56);
			this.textPath.Name = "textPath";
			this.textPath.Size = new System.Drawing.Size(352, 21);
			this.textPath.TabIndex = 2;
			this.textPath.Text = "";
			// 
			// label11
			// 
			this.outputPathLabel.Location = new System.Drawing.Point(8, 40);
			this.outputPathLabel.Name = "label11";
			this.outputPathLabel.Size = new System.Drawing.Size(360, 16);
			this.outputPathLabel.TabIndex = 1;
			this.outputPathLabel.Text = "&Output assembly file name:";
			// 
			// groupBox1
			// 
			this.versionGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.versionGrid,
																			this.fileVersionGroup,
																			this.checkIncludeVersion});
			this.versionGroup.Location = new System.Drawing.Point(8, 168);
			this.versionGroup.Name = "groupBox1";
			this.versionGroup.Size = new System.Drawing.Size(376, 208);
			this.versionGroup.TabIndex = 5;
			this.versionGroup.TabStop = false;
			// 
			// dataGrid1
			// 
			this.versionGrid.AllowSorting = false;
			this.versionGrid.DataMember = "";
			this.versionGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.versionGrid.Location = new System.Drawing.Point(8, 104);
			this.versionGrid.Name = "dataGrid1";
			this.versionGrid.PreferredColumnWidth = 120;
			this.versionGrid.Size = new System.Drawing.Size(360, 96);
			this.versionGrid.TabIndex = 2;
			this.versionGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																							this.versionTableStyle});
			// 
			// dataGridTableStyle1
			// 
			this.versionTableStyle.DataGrid = this.versionGrid;
			this.versionTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																								 this.keyColumn,
																								 this.valueColumn});
			this.versionTableStyle.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.versionTableStyle.MappingName = "VersionInfoTable";
			this.versionTableStyle.PreferredColumnWidth = 100;
			this.versionTableStyle.RowHeadersVisible = false;
			// 
			// dataGridTextBoxColumn1
			// 
			this.keyColumn.Format = "";
			this.keyColumn.FormatInfo = null;
			this.keyColumn.HeaderText = "Key";
			this.keyColumn.MappingName = "Key";
			this.keyColumn.ReadOnly = true;
			this.keyColumn.Width = 120;
			// 
			// dataGridTextBoxColumn2
			// 
			this.valueColumn.Format = "";
			this.valueColumn.FormatInfo = null;
			this.valueColumn.HeaderText = "Value";
			this.valueColumn.MappingName = "Value";
			this.valueColumn.Width = 120;
			// 
			// groupBox2
			// 
			this.fileVersionGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																			this.revisionNumber,
																			this.revisionLabel,
																			this.buildNumber,
																			this.buildLabel,
																			this.minorVersion,
																			this.minorLabel,
																			this.majorVersion,
																			this.majorLabel,
																			this.checkAutoincBuild});
			this.fileVersionGroup.Location = new System.Drawing.Point(8, 16);
			this.fileVersionGroup.Name = "groupBox2";
			this.fileVersionGroup.Size = new System.Drawing.Size(360, 80);
			this.fileVersionGroup.TabIndex = 1;
			this.fileVersionGroup.TabStop = false;
			this.fileVersionGroup.Text = "File version number";
			// 
			// numericUpDown5
			// 
			this.revisionNumber.Location = new System.Drawing.Point(272, 32);
			this.revisionNumber.Maximum = new System.Decimal(new int[] {
															  100000000,
															  0,
															  0,
															  0});
			this.revisionNumber.Name = "numericUpDown5";
			this.revisionNumber.Size = new System.Drawing.Size(80, 21);
			this.revisionNumber.TabIndex = 7;
			this.revisionNumber.ValueChanged += new System.EventHandler(this.OnVersionNumberChanged);
			// 
			// label10
			// 
			this.revisionLabel.Location = new System.Drawing.Point(272, 16);
			this.revisionLabel.Name = "label10";
			this.revisionLabel.Size = new System.Drawing.Size(80, 23);
			this.revisionLabel.TabIndex = 6;
			this.revisionLabel.Text = "&Revision:";
			// 
			// numericUpDown4
			// 
			this.buildNumber.Location = new System.Drawing.Point(184, 32);
			this.buildNumber.Maximum = new System.Decimal(new int[] {
															  100000000,
															  0,
															  0,
															  0});
			this.buildNumber.Name = "numericUpDown4";
			this.buildNumber.Size = new System.Drawing.Size(80, 21);
			this.buildNumber.TabIndex = 5;
			this.buildNumber.ValueChanged += new System.EventHandler(this.OnVersionNumberChanged);
			// 
			// label9
			// 
			this.buildLabel.Location = new System.Drawing.Point(184, 16);
			this.buildLabel.Name = "label9";
			this.buildLabel.Size = new System.Drawing.Size(80, 23);
			this.buildLabel.TabIndex = 4;
			this.buildLabel.Text = "&Build:";
			// 
			// numericUpDown3
			// 
			this.minorVersion.Location = new System.Drawing.Point(96, 32);
			this.minorVersion.Maximum = new System.Decimal(new int[] {
															  100000000,
															  0,
															  0,
															  0});
			this.minorVersion.Name = "numericUpDown3";
			this.minorVersion.Size = new System.Drawing.Size(80, 21);
			this.minorVersion.TabIndex = 3;
			this.minorVersion.ValueChanged += new System.EventHandler(this.OnVersionNumberChanged);
			// 
			// label8
			// 
			this.minorLabel.Location = new System.Drawing.Point(96, 16);
			this.minorLabel.Name = "label8";
			this.minorLabel.Size = new System.Drawing.Size(80, 23);
			this.minorLabel.TabIndex = 2;
			this.minorLabel.Text = "Mi&nor version:";
			// 
			// numericUpDown2
			// 
			this.majorVersion.Location = new System.Drawing.Point(8, 32);
			this.majorVersion.Maximum = new System.Decimal(new int[] {
															  100000000,
															  0,
															  0,
															  0});
			this.majorVersion.Name = "numericUpDown2";
			this.majorVersion.Size = new System.Drawing.Size(80, 21);
			this.majorVersion.TabIndex = 1;
			this.majorVersion.Value = new System.Decimal(new int[] {
															1,
															0,
															0,
															0});
			this.majorVersion.ValueChanged += new System.EventHandler(this.OnVersionNumberChanged);
			// 
			// label4
			// 
			this.majorLabel.Location = new System.Drawing.Point(8, 16);
			this.majorLabel.Name = "label4";
			this.majorLabel.Size = new System.Drawing.Size(80, 23);
			this.majorLabel.TabIndex = 0;
			this.majorLabel.Text = "&Major version:";
			// 
			// checkAutoincBuild
			// 
			this.checkAutoincBuild.Location = new System.Drawing.Point(8, 56);
			this.checkAutoincBuild.Name = "checkAutoincBuild";
			this.checkAutoincBuild.Size = new System.Drawing.Size(192, 16);
			this.checkAutoincBuild.TabIndex = 8;
			this.checkAutoincBuild.Text = "Auto-increment revision number";
			// 
			// checkIncludeVersion
			// 
			this.checkIncludeVersion.Location = new System.Drawing.Point(16, 0);
			this.checkIncludeVersion.Name = "checkIncludeVersion";
			this.checkIncludeVersion.Size = new System.Drawing.Size(160, 16);
			this.checkIncludeVersion.TabIndex = 0;
			this.checkIncludeVersion.Text = "Include version information";
			this.checkIncludeVersion.CheckedChanged += new System.EventHandler(this.OnIncludeVersionChanged);
			// 
			// checkRecreate
			// 
			this.checkRecreate.Location = new System.Drawing.Point(8, 6);
			this.checkRecreate.Name = "checkRecreate";
			this.checkRecreate.Size = new System.Drawing.Size(368, 34);
			this.checkRecreate.TabIndex = 0;
			this.checkRecreate.Text = "Re&create DataObjects DLL on saving schema in Schema Designer";
			this.checkRecreate.CheckedChanged += new System.EventHandler(this.OnRecreateChanged);
			// 
			// saveFileDialog1
			// 
			this.saveFileDialog.FileName = "doc1";
			this.saveFileDialog.Filter = "Assemblies|*.dll|All files|*.*";
			this.saveFileDialog.Title = "Save DataObjects DLL As";
			// 
			// openFileDialog1
			// 
			this.openSnkDialog.Filter = "Strong Name key pair|*.snk|All files|*.*";
			// 
			// OptionsForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(418, 455);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cancelButton,
																		  this.okButton,
																		  this.tabControl});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Options";
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.environmentPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.recentConnectionsCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.recentFilesCount)).EndInit();
			this.schemaDesignPage.ResumeLayout(false);
			this.renameGroup.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.dataObjectsPage.ResumeLayout(false);
			this.signingGroup.ResumeLayout(false);
			this.versionGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.versionGrid)).EndInit();
			this.fileVersionGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.revisionNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buildNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minorVersion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.majorVersion)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Also called with null arguments from OnFormLoad, so it must not use sender or e.
		/// </summary>
		private void OnIncludeVersionChanged(object sender, System.EventArgs e)
		{
			bool flag = checkIncludeVersion.Checked;
			versionGrid.Enabled = flag;
			if (flag && versionGrid.DataSource != null)
			{
				// The CurrencyManager is looked up by the same data source and member the grid
				// binds to; Refresh makes the newly enabled grid redisplay the current rows.
				System.Windows.Forms.CurrencyManager manager = BindingContext[versionGrid.DataSource, versionGrid.DataMember] as CurrencyManager;
				if (manager != null)
				{
					manager.Refresh();
				}
			}
			majorVersion.Enabled = minorVersion.Enabled = buildNumber.Enabled = revisionNumber.Enabled = flag;
			checkAutoincBuild.Enabled = flag;
		}

		private void OnFormLoad(object sender, System.EventArgs e)
		{
            // Without Remoting the DataObjects page is removed and nothing is loaded; OnOkClick
            // returns early in the same case, so these options stay untouched.
            if (!MainForm.Instance.Remoting)
            {
                tabControl.TabPages.Remove(dataObjectsPage);
                return;
            }
			DataLibraryOptions opts = MainForm.Instance.DataLibraryOptions;
			checkAutoincBuild.Checked = opts.AutoincrementBuild;
			checkRecreate.Checked = opts.RecreateOnSave;
			checkIncludeVersion.Checked = opts.IncludeVersion;
			versionInfoTable = MainForm.Instance.DataLibraryOptions.VersionInfoTable;
			// Lets edits typed into the grid update the spinners through OnVersionInfoRowChanged.
			versionInfoTable.RowChanged += new System.Data.DataRowChangeEventHandler(this.OnVersionInfoRowChanged);
			// New and deleted rows are blocked, so the grid only edits the Value of existing rows,
			// with Key read-only.
			DataView infoView = new DataView(versionInfoTable);
			infoView.AllowNew = false;
			infoView.AllowDelete = false;
			versionGrid.DataSource = infoView;
			// The stored AssemblyFileVersion string may have fewer than four parts. Version then
			// returns -1 for Build or Revision, which is shown as 0, the spinners' default
			// minimum.
			System.Version ver = new System.Version(opts.VersionInfo["AssemblyFileVersion"].ToString());
			majorVersion.Value = ver.Major;
			minorVersion.Value = ver.Minor;
			buildNumber.Value = Math.Max(ver.Build, 0);
			revisionNumber.Value = Math.Max(ver.Revision, 0);
			textPath.Text = opts.FullPathName;
			// Taken after the spinners are set, so any row rewrite their assignments cause happens
			// before the snapshot.
			originalXml = opts.Xml;
			checkSigning.Checked = opts.SnkFile.Length > 0;
			snkFileTextBox.Text = opts.SnkFile;
			checkDelaySigning.Checked = opts.DelaySigning;
			// CheckedChanged fires only when a value actually changes, so these calls set the
			// enabled state explicitly.
			OnIncludeVersionChanged(null, null);
			OnRecreateChanged(null, null);
			OnSigningChanged(null, null);
		}

		private void OnOkClick(object sender, System.EventArgs e)
		{
			if(!MainForm.Instance.Remoting) return;
			if(checkRecreate.Checked)
			{
				// The folder check applies only when recreate is on; an empty or blank path counts
				// as missing.
				FileInfo fi = textPath.Text.Trim().Length > 0 ? new FileInfo(textPath.Text) : null;
				if(fi == null || !fi.Directory.Exists)
				{
					MessageBox.Show(Consts.strFolderNotFound, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// DialogResult None keeps the dialog open after the warning.
					DialogResult = DialogResult.None;
				}
			}
			DataLibraryOptions opts = MainForm.Instance.DataLibraryOptions;
			opts.AutoincrementBuild = checkAutoincBuild.Checked;
			opts.RecreateOnSave = checkRecreate.Checked;
			opts.IncludeVersion = checkIncludeVersion.Checked;
			opts.FullPathName = textPath.Text;
			opts.VersionInfoTable = versionInfoTable;
			// With signing off, both settings are cleared, so at the next load checkSigning
			// follows SnkFile being empty.
			if (checkSigning.Checked)
			{
				opts.SnkFile = snkFileTextBox.Text;
				opts.DelaySigning = checkDelaySigning.Checked;
			}
			else
			{
				opts.DelaySigning = false;
				opts.SnkFile = "";
			}
			// Only a real change to the options' Xml marks the schema dirty, so OK with no edits
			// leaves it clean.
			if (opts.Xml != originalXml)
			{
				MainForm.SchemaDesigner.SetDirtyFlag(true);
			}
		}

		private void OnBrowsePathClick(object sender, System.EventArgs e)
		{
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				textPath.Text = saveFileDialog.FileName;
			}
		}

		/// <summary>
		/// The output path, version and signing settings are editable only while recreate on save
		/// is checked.
		/// </summary>
		private void OnRecreateChanged(object sender, System.EventArgs e)
		{
			versionGroup.Enabled = checkRecreate.Checked;
			textPath.Enabled = checkRecreate.Checked;
			browsePathButton.Enabled = checkRecreate.Checked;
			signingGroup.Enabled = checkRecreate.Checked;
		}

		private void OnVersionNumberChanged(object sender, System.EventArgs e)
		{
			DataRow row = versionInfoTable.Rows.Find(new object[] { "AssemblyFileVersion" });
			row["Value"] = ((int)majorVersion.Value).ToString() + "." + ((int)minorVersion.Value).ToString() + "." + ((int)buildNumber.Value).ToString() + "." + ((int)revisionNumber.Value).ToString();
		}

		/// <summary>
		/// Both version keys are parsed when a row changes, so an unparsable value ends in a
		/// warning. Only AssemblyFileVersion is pushed into the spinners.
		/// </summary>
		private void OnVersionInfoRowChanged(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Row["Key"].ToString() == "AssemblyFileVersion" || e.Row["Key"].ToString() == "AssemblyVersion")
			{
				try
				{
					var ver = new System.Version(e.Row["Value"].ToString());
					if (e.Row["Key"].ToString() == "AssemblyFileVersion")
					{
						majorVersion.Value = ver.Major;
						minorVersion.Value = ver.Minor;
						// A value with fewer than four parts yields -1 for Build or Revision. The
						// spinners reject it and the catch shows the warning.
						buildNumber.Value = ver.Build;
						revisionNumber.Value = ver.Revision;
					}
				}
				catch (System.Exception ex)
				{					
					MessageBox.Show(ex.Message, Consts.strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void OnAutoRenameChanged(object sender, System.EventArgs e)
		{
			renameGroup.Enabled = checkAutoRename.Checked;
		}

		/// <summary>
		/// If the output path parses as an absolute URI, the key file is stored relative to it.
		/// Otherwise the full key path is kept.
		/// </summary>
		private void OnBrowseSnkClick(object sender, System.EventArgs e)
		{
			if (openSnkDialog.ShowDialog() == DialogResult.OK)
			{
				Uri snkFileLocation = new Uri(openSnkDialog.FileName);
				Uri assemblyLocation;
				if (!Uri.TryCreate(textPath.Text, UriKind.Absolute, out assemblyLocation))
				{
					snkFileTextBox.Text = openSnkDialog.FileName;
					return;
				}
				// For an assembly C:\out\Lib.dll and a key C:\keys\a.snk, this gives
				// "../keys/a.snk", which the next line turns into "..\keys\a.snk".
				string relativeLocation = assemblyLocation.MakeRelativeUri(snkFileLocation).ToString();
				relativeLocation = relativeLocation.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);	// '/' -> '\'
				snkFileTextBox.Text = relativeLocation;
			}
		}

		/// <summary>
		/// The key path, browse button and delay-signing box are editable only while signing is
		/// checked.
		/// </summary>
		private void OnSigningChanged(object sender, System.EventArgs e)
		{
			snkFileTextBox.Enabled = checkSigning.Checked;
			checkDelaySigning.Enabled = checkSigning.Checked;
			browseSnkButton.Enabled = checkSigning.Checked;			
		}
	}
}
