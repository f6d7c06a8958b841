/*
 * A modal dialog that edits the bar styles of a view's project default and of each ordinary task,
 * one bar type at a time. AssignView fills the task list with TaskItems, each holding its own
 * cloned style collection, and fills the text-column combos. It then selects the view's selected
 * task, and AssignCurrentStyle loads the matching style into the controls. Every control handler
 * clones the current style, changes one value and swaps the clone into the selected TaskItem's
 * collection. Both sample boxes repaint after each swap. On OK, FormClosed hands all TaskItem
 * collections to a ChangeBarStylesCommand, while Cancel leaves the view's own styles untouched.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.MisaVia;
using C1.Framework;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	internal class FormatBarForm : Form
	{
		/// <summary>
		/// View set by AssignView; every lookup, column list and the final command go through it,
		/// so AssignView must run before the dialog is shown.
		/// </summary>
		private RenvaLin _view;

		/// <summary>
		/// Styles of the TaskItem selected in cbTask; UpdateCurrentStyle and RemoveCurrentStyle add
		/// to and remove from this collection.
		/// </summary>
		private BarStyleCollection _styleCollection;
		/// <summary>
		/// Cloned styles of the project default item (ID -1); used as a fallback for tasks without
		/// their own style, and predefined styles are added here.
		/// </summary>
		private BarStyleCollection _projectStyles;
		/// <summary>
		/// Style shown in the controls; every edit handler does nothing while it is null, which
		/// AssignCurrentStyle relies on while it fills the controls.
		/// </summary>
		private BarStyle _currentStyle;
		/// <summary>
		/// Set by any handler that really changes a value; copied into the current TaskItem's Dirty
		/// flag when the task changes or the dialog closes with OK.
		/// </summary>
		private bool _barStyleChanged;
		/// <summary>
		/// True when the live task has no style for the chosen bar type, so the shown style was
		/// only materialized for display and may be discarded if left unchanged.
		/// </summary>
		private bool _isNewStyle;
		/// <summary>
		/// TaskItem that receives _barStyleChanged as its Dirty flag when the user switches tasks
		/// or presses OK.
		/// </summary>
		private TaskItem _currentTaskItem;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox sampleBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private ColorPicker cpStartColor;
		private System.Windows.Forms.ComboBox cbStartPattern;
		private System.Windows.Forms.ComboBox cbStartShape;
		private System.Windows.Forms.GroupBox groupBox2;
		private ColorPicker cpBarColor;
		private System.Windows.Forms.ComboBox cbBarPattern;
		private System.Windows.Forms.ComboBox cbBarShape;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox groupBox3;
		private ColorPicker cpEndColor;
		private System.Windows.Forms.ComboBox cbEndPattern;
		private System.Windows.Forms.ComboBox cbEndShape;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox cbTask;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox cbBarType;
		private System.Windows.Forms.GroupBox sampleBox2;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.ComboBox cbLeft;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.ComboBox cbLeftParenthesed;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.ComboBox cbTopParenthesed;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox cbTop;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.ComboBox cbRightParenthesed;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.ComboBox cbRight;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ComboBox cbBottomParenthesed;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.ComboBox cbBottom;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.NumericUpDown numBarHeight;
		private System.Windows.Forms.Label lblBarHeight;
		private CheckBox cbBarHeightAdaptive;
		private CheckBox cbUseCommonHeight;
		private Label label24;
		private ComboBox cbCenterParenthesed;
		private Label label25;
		private ComboBox cbCenter;
		private Label label26;

		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cbUseCommonHeight = new System.Windows.Forms.CheckBox();
			this.cbBarHeightAdaptive = new System.Windows.Forms.CheckBox();
			this.lblBarHeight = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cpEndColor = new C1.Win.RenvaLin.ColorPicker();
			this.cbEndPattern = new System.Windows.Forms.ComboBox();
			this.cbEndShape = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.numBarHeight = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cpBarColor = new C1.Win.RenvaLin.ColorPicker();
			this.cbBarPattern = new System.Windows.Forms.ComboBox();
			this.cbBarShape = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cpStartColor = new C1.Win.RenvaLin.ColorPicker();
			this.cbStartPattern = new System.Windows.Forms.ComboBox();
			this.cbStartShape = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.sampleBox1 = new System.Windows.Forms.GroupBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.label21 = new System.Windows.Forms.Label();
			this.cbBottomParenthesed = new System.Windows.Forms.ComboBox();
			this.label22 = new System.Windows.Forms.Label();
			this.cbBottom = new System.Windows.Forms.ComboBox();
			this.label23 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.cbTopParenthesed = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.cbTop = new System.Windows.Forms.ComboBox();
			this.label20 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.cbRightParenthesed = new System.Windows.Forms.ComboBox();
			this.label16 = new System.Windows.Forms.Label();
			this.cbRight = new System.Windows.Forms.ComboBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.cbLeftParenthesed = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.cbLeft = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.sampleBox2 = new System.Windows.Forms.GroupBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.cbTask = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.cbBarType = new System.Windows.Forms.ComboBox();
			this.label24 = new System.Windows.Forms.Label();
			this.cbCenterParenthesed = new System.Windows.Forms.ComboBox();
			this.label25 = new System.Windows.Forms.Label();
			this.cbCenter = new System.Windows.Forms.ComboBox();
			this.label26 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numBarHeight)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new System.Drawing.Point(8, 40);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(419, 244);
			this.tabControl1.TabIndex = 4;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.Color.Transparent;
			this.tabPage1.Controls.Add(this.cbUseCommonHeight);
			this.tabPage1.Controls.Add(this.cbBarHeightAdaptive);
			this.tabPage1.Controls.Add(this.lblBarHeight);
			this.tabPage1.Controls.Add(this.groupBox3);
			this.tabPage1.Controls.Add(this.numBarHeight);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Controls.Add(this.sampleBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(411, 218);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Bar Shape";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// cbUseCommonHeight
			// 
			this.cbUseCommonHeight.AutoSize = true;
			this.cbUseCommonHeight.Location = new System.Drawing.Point(235, 106);
			this.cbUseCommonHeight.Name = "cbUseCommonHeight";
			this.cbUseCommonHeight.Size = new System.Drawing.Size(177, 17);
			this.cbUseCommonHeight.TabIndex = 9;
			this.cbUseCommonHeight.Text = "Use common bar height settings";
			this.cbUseCommonHeight.UseVisualStyleBackColor = true;
			this.cbUseCommonHeight.CheckedChanged += new System.EventHandler(this.cbUseCommonHeight_CheckedChanged);
			// 
			// cbBarHeightAdaptive
			// 
			this.cbBarHeightAdaptive.AutoSize = true;
			this.cbBarHeightAdaptive.Location = new System.Drawing.Point(108, 106);
			this.cbBarHeightAdaptive.Name = "cbBarHeightAdaptive";
			this.cbBarHeightAdaptive.Size = new System.Drawing.Size(118, 17);
			this.cbBarHeightAdaptive.TabIndex = 8;
			this.cbBarHeightAdaptive.Text = "Adaptive bar height";
			this.cbBarHeightAdaptive.UseVisualStyleBackColor = true;
			this.cbBarHeightAdaptive.CheckedChanged += new System.EventHandler(this.cbBarHeightAdaptive_CheckedChanged);
			// 
			// lblBarHeight
			// 
			this.lblBarHeight.AutoSize = true;
			this.lblBarHeight.Location = new System.Drawing.Point(5, 107);
			this.lblBarHeight.Name = "lblBarHeight";
			this.lblBarHeight.Size = new System.Drawing.Size(58, 13);
			this.lblBarHeight.TabIndex = 6;
			this.lblBarHeight.Text = "Bar height:";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.cpEndColor);
			this.groupBox3.Controls.Add(this.cbEndPattern);
			this.groupBox3.Controls.Add(this.cbEndShape);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.label8);
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Location = new System.Drawing.Point(289, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(118, 94);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "End";
			// 
			// cpEndColor
			// 
			this.cpEndColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(51)))), ((int)(((byte)(204)))));
			this.cpEndColor.Location = new System.Drawing.Point(54, 65);
			this.cpEndColor.Name = "cpEndColor";
			this.cpEndColor.Size = new System.Drawing.Size(56, 21);
			this.cpEndColor.TabIndex = 5;
			this.cpEndColor.ColorChangeCommitted += new System.EventHandler(this.cpEndColor_ColorChangeCommitted);
			// 
			// cbEndPattern
			// 
			this.cbEndPattern.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbEndPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEndPattern.FormattingEnabled = true;
			this.cbEndPattern.Location = new System.Drawing.Point(54, 41);
			this.cbEndPattern.Name = "cbEndPattern";
			this.cbEndPattern.Size = new System.Drawing.Size(56, 21);
			this.cbEndPattern.TabIndex = 3;
			this.cbEndPattern.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbEndPattern.SelectedIndexChanged += new System.EventHandler(this.cbEndPattern_SelectedIndexChanged);
			// 
			// cbEndShape
			// 
			this.cbEndShape.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbEndShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEndShape.Location = new System.Drawing.Point(54, 16);
			this.cbEndShape.Name = "cbEndShape";
			this.cbEndShape.Size = new System.Drawing.Size(56, 21);
			this.cbEndShape.TabIndex = 1;
			this.cbEndShape.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbShape_DrawItem);
			this.cbEndShape.SelectedIndexChanged += new System.EventHandler(this.cbEndShape_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(5, 68);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(34, 13);
			this.label7.TabIndex = 4;
			this.label7.Text = "Color:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(5, 43);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(44, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Pattern:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(5, 19);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(41, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Shape:";
			// 
			// numBarHeight
			// 
			this.numBarHeight.Location = new System.Drawing.Point(65, 105);
			this.numBarHeight.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.numBarHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numBarHeight.Name = "numBarHeight";
			this.numBarHeight.Size = new System.Drawing.Size(37, 20);
			this.numBarHeight.TabIndex = 7;
			this.numBarHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numBarHeight.ValueChanged += new System.EventHandler(this.numBarHeight_ValueChanged);
			this.numBarHeight.Validated += new System.EventHandler(this.numBarHeight_Validated);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cpBarColor);
			this.groupBox2.Controls.Add(this.cbBarPattern);
			this.groupBox2.Controls.Add(this.cbBarShape);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Location = new System.Drawing.Point(128, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(154, 94);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Middle";
			// 
			// cpBarColor
			// 
			this.cpBarColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(102)))), ((int)(((byte)(204)))));
			this.cpBarColor.Location = new System.Drawing.Point(54, 65);
			this.cpBarColor.Name = "cpBarColor";
			this.cpBarColor.Size = new System.Drawing.Size(91, 21);
			this.cpBarColor.TabIndex = 5;
			this.cpBarColor.ColorChangeCommitted += new System.EventHandler(this.cpBarColor_ColorChangeCommitted);
			// 
			// cbBarPattern
			// 
			this.cbBarPattern.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbBarPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBarPattern.FormattingEnabled = true;
			this.cbBarPattern.Location = new System.Drawing.Point(54, 41);
			this.cbBarPattern.Name = "cbBarPattern";
			this.cbBarPattern.Size = new System.Drawing.Size(91, 21);
			this.cbBarPattern.TabIndex = 3;
			this.cbBarPattern.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbBarPattern.SelectedIndexChanged += new System.EventHandler(this.cbBarPattern_SelectedIndexChanged);
			// 
			// cbBarShape
			// 
			this.cbBarShape.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbBarShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBarShape.Location = new System.Drawing.Point(54, 16);
			this.cbBarShape.Name = "cbBarShape";
			this.cbBarShape.Size = new System.Drawing.Size(91, 21);
			this.cbBarShape.TabIndex = 1;
			this.cbBarShape.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbBarShape_DrawItem);
			this.cbBarShape.SelectedIndexChanged += new System.EventHandler(this.cbBarShape_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(5, 68);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(34, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "Color:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(5, 43);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(44, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Pattern:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(5, 19);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(41, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Shape:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cpStartColor);
			this.groupBox1.Controls.Add(this.cbStartPattern);
			this.groupBox1.Controls.Add(this.cbStartShape);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(118, 94);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Start";
			// 
			// cpStartColor
			// 
			this.cpStartColor.Color = System.Drawing.Color.DarkGray;
			this.cpStartColor.Location = new System.Drawing.Point(54, 65);
			this.cpStartColor.Name = "cpStartColor";
			this.cpStartColor.Size = new System.Drawing.Size(56, 21);
			this.cpStartColor.TabIndex = 5;
			this.cpStartColor.ColorChangeCommitted += new System.EventHandler(this.cpStartColor_ColorChangeCommitted);
			// 
			// cbStartPattern
			// 
			this.cbStartPattern.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbStartPattern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStartPattern.FormattingEnabled = true;
			this.cbStartPattern.Location = new System.Drawing.Point(54, 41);
			this.cbStartPattern.Name = "cbStartPattern";
			this.cbStartPattern.Size = new System.Drawing.Size(56, 21);
			this.cbStartPattern.TabIndex = 3;
			this.cbStartPattern.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbStartPattern.SelectedIndexChanged += new System.EventHandler(this.cbStartPattern_SelectedIndexChanged);
			// 
			// cbStartShape
			// 
			this.cbStartShape.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbStartShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbStartShape.Location = new System.Drawing.Point(54, 16);
			this.cbStartShape.Name = "cbStartShape";
			this.cbStartShape.Size = new System.Drawing.Size(56, 21);
			this.cbStartShape.TabIndex = 1;
			this.cbStartShape.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbShape_DrawItem);
			this.cbStartShape.SelectedIndexChanged += new System.EventHandler(this.cbStartShape_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(5, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(34, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Color:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(5, 43);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(44, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Pattern:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Shape:";
			// 
			// sampleBox1
			// 
			this.sampleBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sampleBox1.Location = new System.Drawing.Point(3, 127);
			this.sampleBox1.Name = "sampleBox1";
			this.sampleBox1.Size = new System.Drawing.Size(404, 88);
			this.sampleBox1.TabIndex = 5;
			this.sampleBox1.TabStop = false;
			this.sampleBox1.Text = "Sample";
			this.sampleBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.sampleBox_Paint);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.label24);
			this.tabPage2.Controls.Add(this.cbCenterParenthesed);
			this.tabPage2.Controls.Add(this.label25);
			this.tabPage2.Controls.Add(this.cbCenter);
			this.tabPage2.Controls.Add(this.label26);
			this.tabPage2.Controls.Add(this.label21);
			this.tabPage2.Controls.Add(this.cbBottomParenthesed);
			this.tabPage2.Controls.Add(this.label22);
			this.tabPage2.Controls.Add(this.cbBottom);
			this.tabPage2.Controls.Add(this.label23);
			this.tabPage2.Controls.Add(this.label18);
			this.tabPage2.Controls.Add(this.cbTopParenthesed);
			this.tabPage2.Controls.Add(this.label19);
			this.tabPage2.Controls.Add(this.cbTop);
			this.tabPage2.Controls.Add(this.label20);
			this.tabPage2.Controls.Add(this.label15);
			this.tabPage2.Controls.Add(this.cbRightParenthesed);
			this.tabPage2.Controls.Add(this.label16);
			this.tabPage2.Controls.Add(this.cbRight);
			this.tabPage2.Controls.Add(this.label17);
			this.tabPage2.Controls.Add(this.label14);
			this.tabPage2.Controls.Add(this.cbLeftParenthesed);
			this.tabPage2.Controls.Add(this.label13);
			this.tabPage2.Controls.Add(this.cbLeft);
			this.tabPage2.Controls.Add(this.label12);
			this.tabPage2.Controls.Add(this.sampleBox2);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(411, 218);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Bar Text";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(377, 100);
			this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(10, 13);
			this.label24.TabIndex = 25;
			this.label24.Text = ")";
			// 
			// cbCenterParenthesed
			// 
			this.cbCenterParenthesed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCenterParenthesed.FormattingEnabled = true;
			this.cbCenterParenthesed.Location = new System.Drawing.Point(230, 100);
			this.cbCenterParenthesed.Name = "cbCenterParenthesed";
			this.cbCenterParenthesed.Size = new System.Drawing.Size(143, 21);
			this.cbCenterParenthesed.TabIndex = 24;
			this.cbCenterParenthesed.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label25
			// 
			this.label25.AutoSize = true;
			this.label25.Location = new System.Drawing.Point(216, 100);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(10, 13);
			this.label25.TabIndex = 17;
			this.label25.Text = "(";
			// 
			// cbCenter
			// 
			this.cbCenter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCenter.FormattingEnabled = true;
			this.cbCenter.Location = new System.Drawing.Point(65, 100);
			this.cbCenter.Name = "cbCenter";
			this.cbCenter.Size = new System.Drawing.Size(143, 21);
			this.cbCenter.TabIndex = 22;
			this.cbCenter.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label26
			// 
			this.label26.AutoSize = true;
			this.label26.Location = new System.Drawing.Point(9, 102);
			this.label26.Name = "label23";
			this.label26.Size = new System.Drawing.Size(43, 13);
			this.label26.TabIndex = 21;
			this.label26.Text = "Center:";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(377, 78);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(10, 13);
			this.label21.TabIndex = 19;
			this.label21.Text = ")";
			// 
			// cbBottomParenthesed
			// 
			this.cbBottomParenthesed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBottomParenthesed.FormattingEnabled = true;
			this.cbBottomParenthesed.Location = new System.Drawing.Point(230, 75);
			this.cbBottomParenthesed.Name = "cbBottomParenthesed";
			this.cbBottomParenthesed.Size = new System.Drawing.Size(143, 21);
			this.cbBottomParenthesed.TabIndex = 18;
			this.cbBottomParenthesed.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(216, 78);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(10, 13);
			this.label22.TabIndex = 17;
			this.label22.Text = "(";
			// 
			// cbBottom
			// 
			this.cbBottom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBottom.FormattingEnabled = true;
			this.cbBottom.Location = new System.Drawing.Point(65, 75);
			this.cbBottom.Name = "cbBottom";
			this.cbBottom.Size = new System.Drawing.Size(143, 21);
			this.cbBottom.TabIndex = 16;
			this.cbBottom.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(9, 78);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(43, 13);
			this.label23.TabIndex = 15;
			this.label23.Text = "Bottom:";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new System.Drawing.Point(377, 55);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(10, 13);
			this.label18.TabIndex = 14;
			this.label18.Text = ")";
			// 
			// cbTopParenthesed
			// 
			this.cbTopParenthesed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTopParenthesed.FormattingEnabled = true;
			this.cbTopParenthesed.Location = new System.Drawing.Point(230, 52);
			this.cbTopParenthesed.Name = "cbTopParenthesed";
			this.cbTopParenthesed.Size = new System.Drawing.Size(143, 21);
			this.cbTopParenthesed.TabIndex = 13;
			this.cbTopParenthesed.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new System.Drawing.Point(216, 55);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(10, 13);
			this.label19.TabIndex = 12;
			this.label19.Text = "(";
			// 
			// cbTop
			// 
			this.cbTop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTop.FormattingEnabled = true;
			this.cbTop.Location = new System.Drawing.Point(65, 52);
			this.cbTop.Name = "cbTop";
			this.cbTop.Size = new System.Drawing.Size(143, 21);
			this.cbTop.TabIndex = 11;
			this.cbTop.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(9, 55);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(29, 13);
			this.label20.TabIndex = 10;
			this.label20.Text = "Top:";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new System.Drawing.Point(377, 33);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(10, 13);
			this.label15.TabIndex = 9;
			this.label15.Text = ")";
			// 
			// cbRightParenthesed
			// 
			this.cbRightParenthesed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRightParenthesed.FormattingEnabled = true;
			this.cbRightParenthesed.Location = new System.Drawing.Point(230, 29);
			this.cbRightParenthesed.Name = "cbRightParenthesed";
			this.cbRightParenthesed.Size = new System.Drawing.Size(143, 21);
			this.cbRightParenthesed.TabIndex = 8;
			this.cbRightParenthesed.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(216, 33);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(10, 13);
			this.label16.TabIndex = 7;
			this.label16.Text = "(";
			// 
			// cbRight
			// 
			this.cbRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRight.FormattingEnabled = true;
			this.cbRight.Location = new System.Drawing.Point(65, 29);
			this.cbRight.Name = "cbRight";
			this.cbRight.Size = new System.Drawing.Size(143, 21);
			this.cbRight.TabIndex = 6;
			this.cbRight.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new System.Drawing.Point(9, 33);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(35, 13);
			this.label17.TabIndex = 5;
			this.label17.Text = "Right:";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(377, 10);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(10, 13);
			this.label14.TabIndex = 4;
			this.label14.Text = ")";
			// 
			// cbLeftParenthesed
			// 
			this.cbLeftParenthesed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLeftParenthesed.FormattingEnabled = true;
			this.cbLeftParenthesed.Location = new System.Drawing.Point(230, 7);
			this.cbLeftParenthesed.Name = "cbLeftParenthesed";
			this.cbLeftParenthesed.Size = new System.Drawing.Size(143, 21);
			this.cbLeftParenthesed.TabIndex = 3;
			this.cbLeftParenthesed.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(216, 10);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(10, 13);
			this.label13.TabIndex = 2;
			this.label13.Text = "(";
			// 
			// cbLeft
			// 
			this.cbLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLeft.FormattingEnabled = true;
			this.cbLeft.Location = new System.Drawing.Point(65, 7);
			this.cbLeft.Name = "cbLeft";
			this.cbLeft.Size = new System.Drawing.Size(143, 21);
			this.cbLeft.TabIndex = 1;
			this.cbLeft.SelectedIndexChanged += new System.EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(9, 10);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(28, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Left:";
			// 
			// sampleBox2
			// 
			this.sampleBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.sampleBox2.Location = new System.Drawing.Point(3, 129);
			this.sampleBox2.Name = "sampleBox2";
			this.sampleBox2.Size = new System.Drawing.Size(404, 88);
			this.sampleBox2.TabIndex = 20;
			this.sampleBox2.TabStop = false;
			this.sampleBox2.Text = "Sample";
			this.sampleBox2.Paint += new System.Windows.Forms.PaintEventHandler(this.sampleBox_Paint);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(361, 289);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(64, 22);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(291, 289);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(64, 22);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnReset
			// 
			this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnReset.Location = new System.Drawing.Point(7, 289);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(64, 22);
			this.btnReset.TabIndex = 5;
			this.btnReset.Text = "&Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(6, 12);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(34, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Task:";
			// 
			// cbTask
			// 
			this.cbTask.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbTask.FormattingEnabled = true;
			this.cbTask.Location = new System.Drawing.Point(47, 9);
			this.cbTask.Name = "cbTask";
			this.cbTask.Size = new System.Drawing.Size(150, 21);
			this.cbTask.TabIndex = 1;
			this.cbTask.SelectedIndexChanged += new System.EventHandler(this.cbTask_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(207, 12);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(70, 16);
			this.label11.TabIndex = 2;
			this.label11.Text = "Bar Type:";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// cbBarType
			// 
			this.cbBarType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbBarType.FormattingEnabled = true;
			this.cbBarType.Location = new System.Drawing.Point(279, 9);
			this.cbBarType.Name = "cbBarType";
			this.cbBarType.Size = new System.Drawing.Size(146, 21);
			this.cbBarType.TabIndex = 3;
			this.cbBarType.SelectedIndexChanged += new System.EventHandler(this.cbItem_SelectedIndexChanged);
			// 
			// FormatBarForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(434, 318);
			this.Controls.Add(this.cbBarType);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.cbTask);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormatBarForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Bar Styles";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormatBarForm_FormClosed);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numBarHeight)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Fills the fixed item lists; AssignCurrentStyle selects shape and pattern entries by
		/// casting the style value to an index, so each list's order must equal its numeric values.
		/// </summary>
		public FormatBarForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Localize();

			// Seventeen bar types; SelectItemState finds an entry by comparing ItemState, so the
			// order here only sets display order.
			ComboBox.ObjectCollection barStateComboItems = cbBarType.Items;
			barStateComboItems.Add(new StateItem(BarType.AutoTask, Strings.FormatBar.BarType_AutoTask));
			barStateComboItems.Add(new StateItem(BarType.ManualTask, Strings.FormatBar.BarType_ManualTask));
			barStateComboItems.Add(new StateItem(BarType.Progress, Strings.FormatBar.BarType_Progress));
			barStateComboItems.Add(new StateItem(BarType.SummaryProgress, Strings.FormatBar.BarType_SummaryProgress));
			barStateComboItems.Add(new StateItem(BarType.GroupTask, Strings.FormatBar.BarType_GroupTask));
			barStateComboItems.Add(new StateItem(BarType.SummaryTask, Strings.FormatBar.BarType_SummaryTask));
			barStateComboItems.Add(new StateItem(BarType.ProjectSummary, Strings.FormatBar.BarType_ProjectSummary));
			barStateComboItems.Add(new StateItem(BarType.Milestone,	Strings.FormatBar.BarType_Milestone));
			barStateComboItems.Add(new StateItem(BarType.Deadline, Strings.FormatBar.BarType_Deadline));
			barStateComboItems.Add(new StateItem(BarType.DurationOnly, Strings.FormatBar.BarType_DurationOnly));
			barStateComboItems.Add(new StateItem(BarType.DurationOnlyMilestone, Strings.FormatBar.BarType_DurationOnlyMilestone));
			barStateComboItems.Add(new StateItem(BarType.StartOnly, Strings.FormatBar.BarType_StartOnly));
			barStateComboItems.Add(new StateItem(BarType.FinishOnly, Strings.FormatBar.BarType_FinishOnly));
			barStateComboItems.Add(new StateItem(BarType.InactiveTask, Strings.FormatBar.BarType_InactiveTask));
			barStateComboItems.Add(new StateItem(BarType.InactiveMilestone, Strings.FormatBar.BarType_InactiveMilestone));
			barStateComboItems.Add(new StateItem(BarType.InactiveSummary, Strings.FormatBar.BarType_InactiveSummary));
			barStateComboItems.Add(new StateItem(BarType.InactiveDurationOnly, Strings.FormatBar.BarType_InactiveDurationOnly));
			
			// Bar shapes are stored as plain ints 0 to 9, and the owner-draw handler passes the
			// int to Preset.DrawBarShape.
			ComboBox.ObjectCollection comboBoxShapeItems = cbBarShape.Items;
			
			for (int i = 0; i < 10; i++)	// add shape types
			{
				comboBoxShapeItems.Add(i);
			}

			ComboBox.ObjectCollection startShapeItems = cbStartShape.Items;
			ComboBox.ObjectCollection endShapeItems = cbEndShape.Items;

			// Start and end shapes share the int range 0 to 25 and are drawn by cbShape_DrawItem.
			for (int i = 0; i < 26; i++)	// add shape types
			{
				startShapeItems.Add(i);
				endShapeItems.Add(i);
			}

			// Taller drop-down in pixels so more of the 26 start and end shapes show at once.
			int ddh = 218;

			cbStartShape.DropDownHeight = ddh;
			cbEndShape.DropDownHeight = ddh;

			ComboBox.ObjectCollection hatchComboItems;
			hatchComboItems = cbStartPattern.Items;
			// The shape collection variables are reused here to point at the middle and end
			// pattern combos.
			comboBoxShapeItems = cbBarPattern.Items;
			endShapeItems = cbEndPattern.Items;

			// Each HatchPattern value goes into all three pattern combos in enum order, matching
			// the (int) casts in AssignCurrentStyle.
			foreach (HatchPattern hatch in Enum.GetValues(typeof(HatchPattern)))
			{
				 hatchComboItems.Add(hatch);
				 comboBoxShapeItems.Add(hatch);
				 endShapeItems.Add(hatch);
			}
		}

		/// <summary>
		/// Drops the style references and disposes the cloned styles owned by every TaskItem still
		/// in cbTask before the designer components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_projectStyles = null;
				_styleCollection = null;
				_currentStyle = null;

				foreach (TaskItem ti in cbTask.Items)
				{
					ti.Styles.ClearAndDispose();
				}
				
				if(components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}

		#region localizing
		/// <summary>
		/// Overwrites designer captions with localized strings; the bracket labels and the Center
		/// parenthesis labels keep their designer text.
		/// </summary>
		private void Localize()
		{
			tabPage1.Text = Strings.FormatBar.BarShape;

			groupBox3.Text = Strings.FormatBar.End;
			label7.Text = Strings.FormatBar.Color;
			label8.Text = Strings.FormatBar.Pattern;
			label9.Text = Strings.FormatBar.Shape;

			groupBox2.Text = Strings.FormatBar.Middle;
			label4.Text = Strings.FormatBar.Color;
			label5.Text = Strings.FormatBar.Pattern;
			label6.Text = Strings.FormatBar.Shape;

			groupBox1.Text = Strings.FormatBar.Start;
			label3.Text = Strings.FormatBar.Color;
			label2.Text = Strings.FormatBar.Pattern;
			label1.Text = Strings.FormatBar.Shape;

			sampleBox1.Text = Strings.FormatBar.Sample;

			tabPage2.Text = Strings.FormatBar.BarText;
			
			label23.Text = Strings.FormatBar.Bottom;
			label20.Text = Strings.FormatBar.Top;
			label17.Text = Strings.FormatBar.Right;
			label12.Text = Strings.FormatBar.Left;

			sampleBox2.Text = Strings.FormatBar.Sample;

			btnCancel.Text = Strings.Common.Cancel;
			btnOK.Text = Strings.Common.OK;
			btnReset.Text = Strings.FormatBar.Reset;

			label10.Text = Strings.Common.Task;
			label11.Text = Strings.FormatBar.BarType;
			
			lblBarHeight.Text = Strings.FormatBar.BarHeight;
			cbBarHeightAdaptive.Text = Strings.FormatBar.BarHeightAdaptive;
			cbUseCommonHeight.Text = Strings.FormatBar.UseCommonHeight;

			this.Text = Strings.FormatBar.Title;
			label26.Text = Strings.FormatBar.Center;
		}
		#endregion
		/// <summary>
		/// Builds the task list and text combos for the view, then selects the view's selected task
		/// or, failing that, the project default item.
		/// </summary>
		internal void AssignView(RenvaLin view)
		{
			_view = view;
			Task selTask = view.SelectedTask;
			// -1 matches the project default TaskItem, so a missing, uninitialized, group or alias
			// selection falls back to editing the project defaults.
			int selID = ((selTask != null) && selTask.Initialized && !(selTask is GroupTask) 
				&& !(selTask is AliasTask)) ? selTask.ID : -1;

			ComboBox.ObjectCollection items = cbTask.Items;
			items.Clear();

			// The project default entry takes a cloned copy of the view-level styles;
			// _projectStyles points at that copy, not at the view's styles.
			TaskItem ti = new TaskItem(-1, Strings.FormatBar.ProjectDefaultTaskName, _view.BarStyles);
			_projectStyles = ti.Styles;
			items.Add(ti);

			foreach (BaseTask task in _view.Project.TaskModel)
			{
				if (!(task is GroupTask) && !(task is AliasTask) && task.Initialized)
				{
					items.Add(new TaskItem(task .ID, 
						String.IsNullOrEmpty(task.Name) ? 
							Strings.EmptyTaskName : task.Name, 
						task.BarStyles));
				}
			}

			// The text combos must be filled before the selection below, because selecting a task
			// runs AssignCurrentStyle, which looks up column IDs in them.
			FillTextCombo(cbLeft, view);
			FillTextCombo(cbLeftParenthesed, view);
			FillTextCombo(cbRight, view);
			FillTextCombo(cbRightParenthesed, view);
			FillTextCombo(cbTop, view);
			FillTextCombo(cbTopParenthesed, view);
			FillTextCombo(cbBottom, view);
			FillTextCombo(cbBottomParenthesed, view);
			FillTextCombo(cbCenter,	view);
			FillTextCombo(cbCenterParenthesed, view);

			for (int i = 0; i < items.Count; i++)
			{
				if (((TaskItem)items[i]).ID == selID)
				{
					// Setting SelectedIndex fires cbTask_SelectedIndexChanged, which already
					// chooses a bar type and style; the calls below then override the bar type for
					// deadline mode or the selected task.
					cbTask.SelectedIndex = i;

					if (view.DeadlineMode)
					{
						SelectItemState(BarType.Deadline);
					}
					else
					{
						AssignItemState(selTask);
					}

					// Called explicitly because SelectItemState raises no change event when the
					// bar type index is already the one chosen.
					AssignCurrentStyle();

					break;
				}
			}

			Font = _view.GetDialogFont();
		}

		/// <summary>
		/// Index 0 is always an empty string meaning no text, and every later entry is a column
		/// with a non-empty caption; UpdateTextSelection and cbText_SelectedIndexChanged depend on
		/// this layout.
		/// </summary>
		private void FillTextCombo(ComboBox cb, RenvaLin view)
		{
			ComboBox.ObjectCollection items = cb.Items;
			items.Clear();
			items.Add(String.Empty);

			foreach (BaseColumn column in view.Columns)
			{
				if (column.Caption.Length > 0)
				{
					items.Add(column);
				}
			}
		}

		#region style assignment
		/// <summary>
		/// Loads the style for the selected task and bar type into all controls. Lookup order: the
		/// task's cloned styles, then the project defaults for real tasks, then a predefined style
		/// added to _projectStyles. _currentStyle is cleared first and set only at the end, so the
		/// SelectedIndexChanged events fired while filling controls return early instead of cloning
		/// styles.
		/// </summary>
		private void AssignCurrentStyle()
		{
			_styleCollection = null;
			_currentStyle = null;

			StateItem sis = cbBarType.SelectedItem as StateItem;
			TaskItem ti = cbTask.SelectedItem as TaskItem;

			if (sis != null && ti != null)
			{
				_isNewStyle = false;
				BarType state = sis.ItemState;
				_styleCollection = ti.Styles;
				BarStyle style = _styleCollection.Search(state);
				// The live task is checked, not the clone, so _isNewStyle reflects whether the
				// view itself already stores a style for this bar type.
				BaseTask bsTask = _view.TaskModel.Search(ti.ID);

				// The project default item has no task in the model, so the project summary's
				// styles stand in for it.
				if (bsTask == null && ti.ID == -1)
				{
					bsTask = _view.ProjectSummary;
				}

				if ((bsTask != null) && (bsTask.BarStyles.Search(state) == null))
				{
					_isNewStyle = true;
				}

				if (style == null && ti.ID >= 0)
				{
					style = _projectStyles.Search(state);
				}

				// A predefined style is kept in _projectStyles even when a real task is selected,
				// so later lookups for this bar type find it there.
				if (style == null)
				{
					style = _view.GetPredefinedBarStyle(state);
					style.SetView(_view);
					_projectStyles.Add(style);
					_isNewStyle = true;
				}

				cbBarShape.SelectedIndex = (int)style.BarShape;
				cbStartShape.SelectedIndex = style.StartShape;
				cbEndShape.SelectedIndex = style.EndShape;
				cbBarPattern.SelectedIndex = (int)style.BarPattern;
				cbStartPattern.SelectedIndex = (int)style.StartPattern;
				cbEndPattern.SelectedIndex = (int)style.EndPattern;

				cpBarColor.Color = style.BarColor;
				cpStartColor.Color = style.StartColor;
				cpEndColor.Color = style.EndColor;

				int id;

				id = UpdateTextSelection(style.LeftText1_ID, cbLeft);
				UpdateTextSelection(style.LeftText2_ID, cbLeftParenthesed);
				// The parenthesed combo is only usable when a primary column is chosen (index
				// above 0).
				cbLeftParenthesed.Enabled = id > 0;
				
				id = UpdateTextSelection(style.RightText1_ID, cbRight);
				UpdateTextSelection(style.RightText2_ID, cbRightParenthesed);
				cbRightParenthesed.Enabled = id > 0;
				
				id = UpdateTextSelection(style.TopText1_ID, cbTop);
				UpdateTextSelection(style.TopText2_ID, cbTopParenthesed);
				cbTopParenthesed.Enabled = id > 0;
				
				id = UpdateTextSelection(style.BottomText1_ID, cbBottom);
				UpdateTextSelection(style.BottomText2_ID, cbBottomParenthesed);
				cbBottomParenthesed.Enabled = id > 0;

				id = UpdateTextSelection(style.CenterText1_ID, cbCenter);
				UpdateTextSelection(style.CenterText2_ID, cbCenterParenthesed);
				cbCenterParenthesed.Enabled = id > 0;

				// Value is set while Minimum is still the designer's 1 and Maximum 50; raising
				// Minimum to 6 afterwards lifts any smaller value to 6 in the control only, since
				// _currentStyle is still null.
				numBarHeight.Value = style.BarHeight;
				cbBarHeightAdaptive.Checked = style.AdaptiveBarHeight;
				numBarHeight.Enabled = !style.AdaptiveBarHeight && !style.UseCommonBarHeightSettings;
				cbBarHeightAdaptive.Enabled = !style.UseCommonBarHeightSettings;
				cbUseCommonHeight.Checked = style.UseCommonBarHeightSettings;
				numBarHeight.Minimum = 6;
				numBarHeight.Maximum = 50;

				_currentStyle = style;

				sampleBox1.Invalidate();
				sampleBox2.Invalidate();
			}
		}

		/// <summary>
		/// Selects the entry for a stored text ID and returns its index. A positive ID matches a
		/// column's ID; a negative ID names a TaskProperty, e.g. -3 selects the property column
		/// whose Property is (TaskProperty)3. Zero or no match selects the blank entry 0.
		/// </summary>
		private int UpdateTextSelection(int id, ComboBox cb)
		{
			int index = 0;
			ComboBox.ObjectCollection items = cb.Items;

			if (id > 0)
			{
				for (int i = 1; i < items.Count; i++)
				{
					if (((BaseColumn)items[i]).ID == id)
					{
						index = i;
						break;
					}
				}
			}
			else if (id < 0)
			{
				TaskProperty property = (TaskProperty)(-id);

				for (int i = 1; i < items.Count; i++)
				{
					TaskPropertyColumn column = items[i] as TaskPropertyColumn;

					if (column != null && column.Property == property)
					{
						index = i;
						break;
					}
				}
			}

			cb.SelectedIndex = index;

			return index;
		}

		/// <summary>
		/// Picks the bar type that fits the task; a null task or a bar type of 0 falls back to
		/// ManualTask.
		/// </summary>
		private void AssignItemState(Task task)
		{
			if (task != null)
			{
				BarType bType = task.IdentifyBarType();

				if (bType != 0)
				{
					SelectItemState(bType);
					return;
				}
			}

			SelectItemState(BarType.ManualTask);
		}

		/// <summary>
		/// Only real tasks (ID above 0) change the bar type; for the project default item the
		/// previous bar type stays selected.
		/// </summary>
		private void AssignItemState(TaskItem ti)
		{
			if (ti.ID > 0)
			{
				BarType bType = _view.Project.TaskModel.Search(ti.ID).IdentifyBarType();

				if (bType != 0)
				{
					SelectItemState(bType);
					return;
				}
			}

		}

		/// <summary>
		/// Selecting a different index fires cbItem_SelectedIndexChanged and so reloads the style;
		/// selecting the current index fires nothing.
		/// </summary>
		private void SelectItemState(BarType sis)
		{
			ComboBox.ObjectCollection items = cbBarType.Items;

			for (int i = 0; i < items.Count; i++)
			{
				if (((StateItem)items[i]).ItemState == sis)
				{
					cbBarType.SelectedIndex = i;
					break;
				}
			}
		}
		#endregion
		/// <summary>
		/// Edits are made on a clone so the previous style object can be removed and disposed by
		/// UpdateCurrentStyle.
		/// </summary>
		private BarStyle GetStyleClone()
		{
			return (BarStyle)((ICloneable)_currentStyle).Clone();
		}

		/// <summary>
		/// Replaces the style of the same bar type in the selected task's collection with s and
		/// repaints both samples, so each collection holds at most one style per bar type.
		/// </summary>
		private void UpdateCurrentStyle(BarStyle s)
		{
			RemoveCurrentStyle();
			
			_currentStyle = s;
			_styleCollection.Add(_currentStyle);

			sampleBox1.Invalidate();
			sampleBox2.Invalidate();
		}

		/// <summary>
		/// Removes and disposes the entry whose bar type equals the current style's; returns false
		/// when the task's collection has none, e.g. when the shown style came from the project
		/// defaults.
		/// </summary>
		private bool RemoveCurrentStyle()
		{
			int index = _styleCollection.IndexOf(_currentStyle.BarType);

			if (index >= 0)
			{
				BarStyle bs = _styleCollection[index];
				_styleCollection.RemoveAt(index);
				bs.Dispose();
				return true;
			}

			return false;
		}

		#region drawing
		/// <summary>
		/// Owner-draws a bar shape preview; the item value is the int shape code added in the
		/// constructor.
		/// </summary>
		private void cbBarShape_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			ComboBox.ObjectCollection items = cbBarShape.Items;
			Rectangle r = e.Bounds;
			g.FillRectangle(SystemBrushes.Window, r);

			if (e.Index >= 0 && e.Index < items.Count)
			{
				Preset.DrawBarShape((int)items[e.Index], g, r, Color.Black);
			}

			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				// Shrinking by one pixel keeps the right and bottom edges of the highlight frame
				// inside the item bounds.
				r.Width -= 1;
				r.Height -= 1;
				g.DrawRectangle(SystemPens.Highlight, r);
			}
		}

		private void cbShape_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox.ObjectCollection items  =((ComboBox)sender).Items;
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;
			g.FillRectangle(SystemBrushes.Window, r);

			if (e.Index >= 0 && e.Index < items.Count)
			{
				Preset.DrawShape((int)items[e.Index], g, r, Color.Black);
			}

			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				r.Width -= 1;
				r.Height -= 1;
				g.DrawRectangle(SystemPens.Highlight, r);
			}
		}

		private void cbPattern_DrawItem(object sender, DrawItemEventArgs e)
		{
			ComboBox.ObjectCollection items = ((ComboBox)sender).Items;
			Graphics g = e.Graphics;
			Rectangle r = e.Bounds;
			g.FillRectangle(SystemBrushes.Window, r);

			if (e.Index >= 0 && e.Index < items.Count)
			{
				HatchPattern dp = (HatchPattern)items[e.Index];
				DrawPattern(dp, g, r);
			}

			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				r.Width -= 1;
				r.Height -= 1;
				g.DrawRectangle(SystemPens.Highlight, r);
			}
		}

		/// <summary>
		/// NoBrush leaves only the window background; other patterns fill the bounds inset by 2
		/// pixels on each side.
		/// </summary>
		private void DrawPattern(HatchPattern hp, Graphics g, Rectangle r)
		{
			if (hp != HatchPattern.NoBrush)
			{
				r.Inflate(-2, -2);

				if (hp == HatchPattern.Gradient)
				{
					System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.DimGray, Color.LightGray, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
					// A bell shape centred at 0.5 makes the swatch lightest in the middle and
					// darker at top and bottom.
					lgb.SetSigmaBellShape(0.5F);
					g.FillRectangle(lgb, r);
					lgb.Dispose();
				}
				else if (hp == HatchPattern.SolidBrush)
				{
					g.FillRectangle(Brushes.DarkGray, r);
				}
				else
				{
					System.Drawing.Drawing2D.HatchBrush hb = new System.Drawing.Drawing2D.HatchBrush(Util.PatternToHatchStyle(hp), Color.DarkGray, Color.White);
					g.FillRectangle(hb, r);
					hb.Dispose();
				}
			}
		}
		#endregion
		#region event handling

		/// <summary>
		/// Drops the task's own style for this bar type so AssignCurrentStyle falls back to project
		/// or predefined values; nothing happens when the task has no own style.
		/// </summary>
		private void btnReset_Click(object sender, EventArgs e)
		{
			if (RemoveCurrentStyle())
			{
				AssignCurrentStyle();
			}
		}

		/// <summary>
		/// Runs before the new task's style is loaded: a style shown only for display and left
		/// unchanged is removed from the previous task's collection, which _styleCollection still
		/// references at this point.
		/// </summary>
		private void cbTask_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_isNewStyle && !_barStyleChanged && _currentStyle != null)
			{
				RemoveCurrentStyle();
			}

			if (_currentTaskItem != null)
			{
				_currentTaskItem.Dirty = _barStyleChanged;
			}

			_currentTaskItem = cbTask.SelectedItem as TaskItem;
			_barStyleChanged = false;
			// AssignItemState may change the bar type and so already reload the style; the
			// explicit AssignCurrentStyle covers the case where the bar type stays the same.
			AssignItemState((TaskItem)cbTask.Items[cbTask.SelectedIndex]);
			AssignCurrentStyle();
		}

		private void cbItem_SelectedIndexChanged(object sender, EventArgs e)
		{
			AssignCurrentStyle();
		}

		/// <summary>
		/// Draws the current style centred in the group box and places each chosen text around it.
		/// With the display area 10 pixels taller, the bar top moves by half the spare height minus
		/// 10, e.g. height 69+10=79 and bar height 12 give an offset of (67&gt;&gt;1)-10 = 23. The
		/// bar is always 110 pixels wide and centred horizontally.
		/// </summary>
		private void sampleBox_Paint(object sender, PaintEventArgs e)
		{
			BarStyle style = _currentStyle;
			Graphics g = e.Graphics;

			if (style != null)
			{
				Rectangle r = ((GroupBox)sender).DisplayRectangle;
				r.Height += 10;
				
				r.Y += ((r.Height - style.BarHeight) >> 1) - 10;
				r.Height = style.BarHeight;

				r.X += ((r.Width - 110) >> 1) - 1;
				r.Width = 110;

				// Text positions use the rectangle returned by Draw rather than the requested one.
				r = style.Draw(g, r, true, 1.0F);
				Font f = Font;
				f = new Font(f.FontFamily, f.Size, FontStyle.Bold | f.Style);

				// Measuring "0j0" gives a line height that includes both ascent and descent,
				// shared by the side, top and bottom text boxes, which are 500 pixels wide.
				Size s = TextRenderer.MeasureText(g, "0j0", f);
				Rectangle textRect = new Rectangle(0, 0, 500, s.Height);

				string text = GetText(style.LeftText1_ID, style.LeftText2_ID);

				if (text.Length > 0)
				{
					TextFormatFlags flags = Const.DrawTextFlags | TextFormatFlags.Right;
					textRect.Y = r.Y - (textRect.Height - r.Height) / 2;
					// Right-aligned text in a box ending 6 pixels left of the bar.
					textRect.X = r.X - textRect.Width - 6;
					TextRenderer.DrawText(g, text, f, textRect, ForeColor, flags);
				}

				text = GetText(style.RightText1_ID, style.RightText2_ID);

				if (text.Length > 0)
				{
					TextFormatFlags flags = Const.DrawTextFlags | TextFormatFlags.Default;
					textRect.Y = r.Y - (textRect.Height - r.Height) / 2;
					textRect.X = r.Right + 6;
					TextRenderer.DrawText(g, text, f, textRect, ForeColor, flags);
				}

				text = GetText(style.TopText1_ID, style.TopText2_ID);

				if (text.Length > 0)
				{
					TextFormatFlags flags = Const.DrawTextFlags | TextFormatFlags.HorizontalCenter;
					// Top text sits 4 pixels above the bar and bottom text 3 pixels below, each
					// box centred on the bar.
					textRect.Y = r.Y - textRect.Height - 4;
					textRect.X = r.X - (textRect.Width - r.Width) / 2;
					TextRenderer.DrawText(g, text, f, textRect, ForeColor, flags);
				}

				text = GetText(style.BottomText1_ID, style.BottomText2_ID);

				if (text.Length > 0)
				{
					TextFormatFlags flags = Const.DrawTextFlags | TextFormatFlags.HorizontalCenter;
					textRect.Y = r.Bottom + 3;
					textRect.X = r.X - (textRect.Width - r.Width) / 2;
					TextRenderer.DrawText(g, text, f, textRect, ForeColor, flags);
				}

				text = GetText(style.CenterText1_ID, style.CenterText2_ID);

				// Center text is measured on its own and its width capped at the bar width minus 3
				// pixels per side, never below zero.
				s = TextRenderer.MeasureText(g, text, f);
				textRect = new Rectangle(0, 0, s.Width, s.Height);

				if (text.Length > 0)
				{
					TextFormatFlags flags = Const.DrawTextFlags | TextFormatFlags.VerticalCenter;
					textRect.Y = r.Y - (textRect.Height - r.Height) / 2 - 1;
					textRect.X = r.Left + 3;
					int wTemp = r.Width - 6;
					if (wTemp < 0)
						wTemp = 0;
					if (textRect.Width > wTemp)
						textRect.Width = wTemp;
					TextRenderer.DrawText(g, text, f, textRect, ForeColor, flags);
				}

				f.Dispose();
			}
		}

		/// <summary>
		/// Returns an empty string when no primary column resolves, only the primary caption when
		/// the secondary does not resolve, otherwise both captions joined by the localized format.
		/// </summary>
		private string GetText(int id1, int id2)
		{
			BaseColumn c1 = Util.GetColumnByID(id1, _view);

			if (c1 == null)
			{
				return String.Empty;
			}

			BaseColumn c2 = Util.GetColumnByID(id2, _view);

			if (c2 == null)
			{
				return c1.Caption;
			}

			return String.Format(Strings.FormatBar.BarTextFormat, c1.Caption, c2.Caption);
		}

		/// <summary>
		/// Each shape, pattern and color handler follows the same pattern: clone, mark changed only
		/// when the value differs, then always swap the clone in.
		/// </summary>
		private void cbBarShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				// The combo holds boxed ints, so the item is unboxed to int before casting to
				// BarShape.
				BarShape shape = (BarShape)(int)cbBarShape.SelectedItem;

				if (s.BarShape != shape)
				{
					s.BarShape = shape;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		private void cbStartShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				int shape = (int)cbStartShape.SelectedItem;

				if (s.StartShape != shape)
				{
					s.StartShape = shape;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		private void cbEndShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				int shape = (int)cbEndShape.SelectedItem;

				if (s.EndShape != shape)
				{
					s.EndShape = shape;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		private void cbBarPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				HatchPattern hp = (HatchPattern)cbBarPattern.SelectedItem;

				if (s.BarPattern != hp)
				{
					s.BarPattern = hp;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		private void cbStartPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				HatchPattern hp = (HatchPattern)cbStartPattern.SelectedItem;

				if (s.StartPattern != hp)
				{
					s.StartPattern = hp;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		private void cbEndPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				HatchPattern hp = (HatchPattern)cbEndPattern.SelectedItem;

				if (s.EndPattern != hp)
				{
					s.EndPattern = hp;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		/// <summary>
		/// Color handlers react to ColorChangeCommitted, so only committed picks reach the style.
		/// </summary>
		private void cpBarColor_ColorChangeCommitted(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				Color c = cpBarColor.Color;

				if (s.BarColor != c)
				{
					s.BarColor = c;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		private void cpStartColor_ColorChangeCommitted(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				Color c = cpStartColor.Color;

				if (s.StartColor != c)
				{
					s.StartColor = c;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		private void cpEndColor_ColorChangeCommitted(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
				Color c = cpEndColor.Color;

				if (s.EndColor != c)
				{
					s.EndColor = c;
					_barStyleChanged = true;
				}

				UpdateCurrentStyle(s);
			}
		}

		/// <summary>
		/// Shared handler for all ten text combos; the switch on control Name picks which style
		/// field changes, so renaming a combo stops its updates.
		/// </summary>
		private void cbText_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				ComboBox cb = (ComboBox)sender;
				int index = cb.SelectedIndex;
				// id 0 means the blank entry; id2 holds the negative TaskProperty code for
				// property columns, since a stored text ID may use either form (see
				// UpdateTextSelection).
				int id = 0;
				int id2 = 1;

				if (index > 0)
				{
					BaseColumn c = (BaseColumn)cb.Items[index];

					id = c.ID;
					
					if (c is TaskPropertyColumn)
					{
						id2 = -(int)(c as TaskPropertyColumn).Property;
					}
				}

				BarStyle s = GetStyleClone();
				int current = 0;

				switch (cb.Name)
				{
					case "cbLeft":
						current = s.LeftText1_ID;

						// A stored value equal to either form of the chosen column counts as
						// unchanged and is not overwritten.
						if (current != id && current != id2)
						{
							s.LeftText1_ID = id;
							_barStyleChanged = true;
						}

						// Choosing a primary column enables its parenthesed combo; clearing it
						// disables the combo but keeps its stored secondary ID.
						cbLeftParenthesed.Enabled = id != 0;
						break;
					case "cbLeftParenthesed":
						current = s.LeftText2_ID;

						if (current != id && current != id2)
						{
							s.LeftText2_ID = id;
							_barStyleChanged = true;
						}
						break;
					case "cbRight":
						current = s.RightText1_ID;

						if (current != id && current != id2)
						{
							s.RightText1_ID = id;
							_barStyleChanged = true;
						}

						cbRightParenthesed.Enabled = id != 0;
						break;
					case "cbRightParenthesed":
						current = s.RightText2_ID;

						if (current != id && current != id2)
						{
							s.RightText2_ID = id;
							_barStyleChanged = true;
						}
						break;
					case "cbTop":
						current = s.TopText1_ID;

						if (current != id && current != id2)
						{
							s.TopText1_ID = id;
							_barStyleChanged = true;
						}

						cbTopParenthesed.Enabled = id != 0;
						break;
					case "cbTopParenthesed":
						current = s.TopText2_ID;

						if (current != id && current != id2)
						{
							s.TopText2_ID = id;
							_barStyleChanged = true;
						}
						break;
					case "cbBottom":
						current = s.BottomText1_ID;

						if (current != id && current != id2)
						{
							s.BottomText1_ID = id;
							_barStyleChanged = true;
						}

						cbBottomParenthesed.Enabled = id != 0;
						break;
					case "cbBottomParenthesed":
						current = s.BottomText2_ID;

						if (current != id && current != id2)
						{
							s.BottomText2_ID = id;
							_barStyleChanged = true;
						}
						break;
					case "cbCenter":
						current = s.CenterText1_ID;

						if (current != id && current != id2)
						{
							s.CenterText1_ID = id;
							_barStyleChanged = true;
						}
						cbCenterParenthesed.Enabled = id != 0;
						break;
					case "cbCenterParenthesed":
						current = s.CenterText2_ID;

						if (current != id && current != id2)
						{
							s.CenterText2_ID = id;
							_barStyleChanged = true;
						}
						break;
				}

				UpdateCurrentStyle(s);
			}
		}

		/// <summary>
		/// Only OK applies changes: the current task's flag is saved first, then a snapshot of the
		/// view is paired with every TaskItem's collection, ID and Dirty flag and executed as one
		/// command.
		/// </summary>
		private void FormatBarForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				if (_currentTaskItem != null)
				{
					_currentTaskItem.Dirty = _barStyleChanged;
				}

				BarStylesState before = new BarStylesState(_view);
				BarStylesState after = new BarStylesState();

				foreach (TaskItem ti in cbTask.Items)
				{
					after.AddNewBarStylesItem(ti.Styles, ti.ID, ti.Dirty);
				}

				new ChangeBarStylesCommand(_view, before, after).Execute();
			}
		}
		#endregion

		/// <summary>
		/// Height edits are ignored while adaptive height is on, but the clone is still swapped in.
		/// </summary>
		private void numBarHeight_ValueChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
			
				if ((numBarHeight.Value != s.BarHeight) && (!s.AdaptiveBarHeight))
				{
					s.BarHeight = (int)numBarHeight.Value;
					_barStyleChanged = true;
				}
				UpdateCurrentStyle(s);

			}
		}

		/// <summary>
		/// After the swap the height controls are resynced; assigning numBarHeight.Value can
		/// re-enter numBarHeight_ValueChanged, which clones the updated style again.
		/// </summary>
		private void cbBarHeightAdaptive_CheckedChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
			
				if (s.AdaptiveBarHeight != cbBarHeightAdaptive.Checked)
				{
					s.AdaptiveBarHeight = cbBarHeightAdaptive.Checked;
					_barStyleChanged = true;
				}
				UpdateCurrentStyle(s);
				numBarHeight.Enabled = !s.AdaptiveBarHeight && !s.UseCommonBarHeightSettings;
				numBarHeight.Value =(decimal)s.BarHeight;
				cbBarHeightAdaptive.Checked = s.AdaptiveBarHeight;
			}
		}

		/// <summary>
		/// Using common height settings disables both the adaptive checkbox and the height box;
		/// adaptive alone disables only the height box.
		/// </summary>
		private void cbUseCommonHeight_CheckedChanged(object sender, EventArgs e)
		{
			if (_currentStyle != null)
			{
				BarStyle s = GetStyleClone();
			
				if (s.UseCommonBarHeightSettings != cbUseCommonHeight.Checked)
				{
					s.UseCommonBarHeightSettings = cbUseCommonHeight.Checked;
					_barStyleChanged = true;
				}
				UpdateCurrentStyle(s);
				cbBarHeightAdaptive.Enabled = !s.UseCommonBarHeightSettings;
				numBarHeight.Enabled = !s.AdaptiveBarHeight && !s.UseCommonBarHeightSettings;
				numBarHeight.Value = (decimal)s.BarHeight;
				cbBarHeightAdaptive.Checked = s.AdaptiveBarHeight;
			}
		}

		/// <summary>
		/// Runs the value handler again once the control validates, so a typed height is also
		/// applied.
		/// </summary>
		private void numBarHeight_Validated(object sender, EventArgs e)
		{
			numBarHeight_ValueChanged(sender, e);
		}

		/// <summary>
		/// Bar type entry in cbBarType; ToString gives the caption shown in the list.
		/// </summary>
		private class StateItem
		{
			private BarType _itemState;
			private string _caption;

			internal StateItem(BarType itemState, string caption)
			{
				_itemState = itemState;
				_caption = caption;
			}

			#region properties
			internal BarType ItemState
			{
				get
				{
					return _itemState;
				}
			}
			#endregion
			#region public overrides
			public override string ToString()
			{
				return _caption;
			}

			public override int GetHashCode()
			{
				return _caption.GetHashCode();
			}
			#endregion
		}

		/// <summary>
		/// One entry in cbTask. The constructor clones every style, so edits in the dialog stay
		/// separate from the view's styles until FormClosed passes them to the command.
		/// </summary>
		private class TaskItem
		{
			int _id;
			string _caption;
			BarStyleCollection _styles;

			internal TaskItem(int id, string caption, BarStyleCollection styles)
			{
				_id = id;
				_caption = caption;
				_styles = new BarStyleCollection();

				foreach (BarStyle bs in styles)
				{
					_styles.Add((BarStyle)((ICloneable)bs).Clone());
				}
			}

			internal int ID
			{
				get
				{
					return _id;
				}
			}

			internal BarStyleCollection Styles
			{
				get
				{
					return _styles;
				}
			}

			/// <summary>
			/// Set by the form from _barStyleChanged and passed with the styles to BarStylesState
			/// on OK.
			/// </summary>
			internal bool Dirty
			{
				get;
				set;
			}

			public override string ToString()
			{
				return _caption;
			}

			public override int GetHashCode()
			{
				return _caption.GetHashCode();
			}
		}
	}
}
