/*
 * Lets the user edit bar styles, one per bar type, either for the project default list or for
 * single tasks, and previews the result. SetView fills the task list with TaskStyleItem entries,
 * each holding cloned styles, and fills the column lists used for bar text. Choosing a task or bar
 * type runs FillBarStyle, which finds the style to show and loads it into the shape, pattern,
 * color, text and height controls. Each edit handler clones the shown style, changes one property,
 * swaps the clone into the selected item's collection through UpdateBarStyle and repaints both
 * sample boxes. When the dialog closes with OK, the collections of all items are packed into a
 * BarStyleChanges and applied to the view through ApplyPairCommand.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
    internal class FormatBarForm : Form
    {
		/// <summary>
		/// View supplied by SetView; FillBarStyle, GetTextValue and OnFormClosed read from it.
		/// </summary>
		private RenvaLin _view;
		/// <summary>
		/// Style collection of the task item now selected; edits are written here. Null until
		/// FillBarStyle has both a selected task and a selected bar type.
		/// </summary>
		private BarStyleCollection _barStyles;
		/// <summary>
		/// Collection of the project default item (task id -1). It is the fallback source for tasks
		/// without their own style of a type, and predefined styles are added to it.
		/// </summary>
		private BarStyleCollection _commonBarStyles;
		/// <summary>
		/// Style now shown; each edit replaces it with a modified clone, and both sample boxes
		/// paint it.
		/// </summary>
		private BarStyle _actualBarStyle;
		/// <summary>
		/// Set when the user changes any value of the current item's style. It is folded into that
		/// item's IsChanged when the task selection moves or the dialog closes with OK.
		/// </summary>
		private bool _bBarStylesModified;
		/// <summary>
		/// Set by FillBarStyle when the model task has no style of the selected type or a
		/// predefined style had to be added. If no edit is recorded, the task switch removes the
		/// entry of that type again.
		/// </summary>
		private bool _bTaskBarStylesModified;
        /// <summary>
        /// Item that was selected before the latest task change; it receives _bBarStylesModified
        /// when the selection leaves it.
        /// </summary>
        private TaskStyleItem _selectedTaskItem;
        #region " Windows Form Designer generated code "

		/// <summary>
		/// Designer container, disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private TabControl tabControl1;
		private TabPage tabPage1;
		private Button btnCancel;
		private Button btnOK;
		private Button btnReset;
		private GroupBox groupBox1;
		private GroupBox sampleBox1;
		private Label label3;
		private Label label2;
		private Label label1;
		private ColorPicker cpStartColor;
		private ComboBox cbStartPattern;
		private ComboBox cbStartShape;
		private GroupBox groupBox2;
		private ColorPicker cpBarColor;
		private ComboBox cbBarPattern;
		private ComboBox cbBarShape;
		private Label label4;
		private Label label5;
		private Label label6;
		private GroupBox groupBox3;
		private ColorPicker cpEndColor;
		private ComboBox cbEndPattern;
		private ComboBox cbEndShape;
		private Label label7;
		private Label label8;
		private Label label9;
		private TabPage tabPage2;
		private Label label10;
		private ComboBox cbTask;
		private Label label11;
		private ComboBox cbBarType;
		private GroupBox sampleBox2;
		private Label label12;
		private Label label13;
		private ComboBox cbLeft;
		private Label label14;
		private ComboBox cbLeftParenthesed;
		private Label label18;
		private ComboBox cbTopParenthesed;
		private Label label19;
		private ComboBox cbTop;
		private Label label20;
		private Label label15;
		private ComboBox cbRightParenthesed;
		private Label label16;
		private ComboBox cbRight;
		private Label label17;
		private Label label21;
		private ComboBox cbBottomParenthesed;
		private Label label22;
		private ComboBox cbBottom;
		private Label label23;
		private NumericUpDown udBarHeight;
		private Label lblBarHeight;
		private CheckBox cbBarHeightAdaptive;
		private CheckBox cbUseCommonHeight;

		/// <summary>
		/// Builds the controls and wires their events. Several controls share one handler: the
		/// three pattern combos use cbPattern_DrawItem, the start and end shape combos use
		/// cbShape_DrawItem, all eight text combos use cbText_SelectedIndexChanged, and both sample
		/// boxes paint through sampleBox1_Paint.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new TabControl();
			this.tabPage1 = new TabPage();
			this.cbUseCommonHeight = new CheckBox();
			this.cbBarHeightAdaptive = new CheckBox();
			this.lblBarHeight = new Label();
			this.groupBox3 = new GroupBox();
			this.cpEndColor = new ColorPicker();
			this.cbEndPattern = new ComboBox();
			this.cbEndShape = new ComboBox();
			this.label7 = new Label();
			this.label8 = new Label();
			this.label9 = new Label();
			this.udBarHeight = new NumericUpDown();
			this.groupBox2 = new GroupBox();
			this.cpBarColor = new ColorPicker();
			this.cbBarPattern = new ComboBox();
			this.cbBarShape = new ComboBox();
			this.label4 = new Label();
			this.label5 = new Label();
			this.label6 = new Label();
			this.groupBox1 = new GroupBox();
			this.cpStartColor = new ColorPicker();
			this.cbStartPattern = new ComboBox();
			this.cbStartShape = new ComboBox();
			this.label3 = new Label();
			this.label2 = new Label();
			this.label1 = new Label();
			this.sampleBox1 = new GroupBox();
			this.tabPage2 = new TabPage();
			this.label21 = new Label();
			this.cbBottomParenthesed = new ComboBox();
			this.label22 = new Label();
			this.cbBottom = new ComboBox();
			this.label23 = new Label();
			this.label18 = new Label();
			this.cbTopParenthesed = new ComboBox();
			this.label19 = new Label();
			this.cbTop = new ComboBox();
			this.label20 = new Label();
			this.label15 = new Label();
			this.cbRightParenthesed = new ComboBox();
			this.label16 = new Label();
			this.cbRight = new ComboBox();
			this.label17 = new Label();
			this.label14 = new Label();
			this.cbLeftParenthesed = new ComboBox();
			this.label13 = new Label();
			this.cbLeft = new ComboBox();
			this.label12 = new Label();
			this.sampleBox2 = new GroupBox();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.btnReset = new Button();
			this.label10 = new Label();
			this.cbTask = new ComboBox();
			this.label11 = new Label();
			this.cbBarType = new ComboBox();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.udBarHeight).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Location = new Point(8, 40);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new Size(419, 244);
			this.tabControl1.TabIndex = 4;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = Color.Transparent;
			this.tabPage1.Controls.Add(this.cbUseCommonHeight);
			this.tabPage1.Controls.Add(this.cbBarHeightAdaptive);
			this.tabPage1.Controls.Add(this.lblBarHeight);
			this.tabPage1.Controls.Add(this.groupBox3);
			this.tabPage1.Controls.Add(this.udBarHeight);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Controls.Add(this.sampleBox1);
			this.tabPage1.Location = new Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new Padding(3);
			this.tabPage1.Size = new Size(411, 218);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Bar Shape";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// cbUseCommonHeight
			// 
			this.cbUseCommonHeight.AutoSize = true;
			this.cbUseCommonHeight.Location = new Point(235, 106);
			this.cbUseCommonHeight.Name = "cbUseCommonHeight";
			this.cbUseCommonHeight.Size = new Size(177, 17);
			this.cbUseCommonHeight.TabIndex = 9;
			this.cbUseCommonHeight.Text = "Use common bar height settings";
			this.cbUseCommonHeight.UseVisualStyleBackColor = true;
			this.cbUseCommonHeight.CheckedChanged += new EventHandler(this.cbUseCommonHeight_CheckedChanged);
			// 
			// cbBarHeightAdaptive
			// 
			this.cbBarHeightAdaptive.AutoSize = true;
			this.cbBarHeightAdaptive.Location = new Point(108, 106);
			this.cbBarHeightAdaptive.Name = "cbBarHeightAdaptive";
			this.cbBarHeightAdaptive.Size = new Size(118, 17);
			this.cbBarHeightAdaptive.TabIndex = 8;
			this.cbBarHeightAdaptive.Text = "Adaptive bar height";
			this.cbBarHeightAdaptive.UseVisualStyleBackColor = true;
			this.cbBarHeightAdaptive.CheckedChanged += new EventHandler(this.cbBarHeightAdaptive_CheckedChanged);
			// 
			// lblBarHeight
			// 
			this.lblBarHeight.AutoSize = true;
			this.lblBarHeight.Location = new Point(5, 107);
			this.lblBarHeight.Name = "lblBarHeight";
			this.lblBarHeight.Size = new Size(58, 13);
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
			this.groupBox3.Location = new Point(289, 3);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new Size(118, 94);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "End";
			// 
			// cpEndColor
			// 
			this.cpEndColor.Color = Color.FromArgb(255, 51, 204);
			this.cpEndColor.Location = new Point(54, 65);
			this.cpEndColor.Name = "cpEndColor";
			this.cpEndColor.Size = new Size(56, 21);
			this.cpEndColor.TabIndex = 5;
			this.cpEndColor.ColorChangeCommitted += new EventHandler(this.cpEndColor_ColorSelected);
			// 
			// cbEndPattern
			// 
			this.cbEndPattern.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbEndPattern.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbEndPattern.FormattingEnabled = true;
			this.cbEndPattern.Location = new Point(54, 41);
			this.cbEndPattern.Name = "cbEndPattern";
			this.cbEndPattern.Size = new Size(56, 21);
			this.cbEndPattern.TabIndex = 3;
			this.cbEndPattern.DrawItem += new DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbEndPattern.SelectedIndexChanged += new EventHandler(this.cbEndPattern_SelectedIndexChanged);
			// 
			// cbEndShape
			// 
			this.cbEndShape.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbEndShape.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbEndShape.Location = new Point(54, 16);
			this.cbEndShape.Name = "cbEndShape";
			this.cbEndShape.Size = new Size(56, 21);
			this.cbEndShape.TabIndex = 1;
			this.cbEndShape.DrawItem += new DrawItemEventHandler(this.cbShape_DrawItem);
			this.cbEndShape.SelectedIndexChanged += new EventHandler(this.cbEndShape_SelectedIndexChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new Point(5, 68);
			this.label7.Name = "label7";
			this.label7.Size = new Size(34, 13);
			this.label7.TabIndex = 4;
			this.label7.Text = "Color:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new Point(5, 43);
			this.label8.Name = "label8";
			this.label8.Size = new Size(44, 13);
			this.label8.TabIndex = 2;
			this.label8.Text = "Pattern:";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new Point(5, 19);
			this.label9.Name = "label9";
			this.label9.Size = new Size(41, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Shape:";
			// 
			// udBarHeight
			// 
			this.udBarHeight.Location = new Point(65, 105);
			this.udBarHeight.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
			this.udBarHeight.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.udBarHeight.Name = "numBarHeight";
			this.udBarHeight.Size = new Size(37, 20);
			this.udBarHeight.TabIndex = 7;
			this.udBarHeight.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.udBarHeight.ValueChanged += new EventHandler(this.udBarHeight_ValueChanged);
			this.udBarHeight.Validated += new EventHandler(this.numBarHeight_Validated);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cpBarColor);
			this.groupBox2.Controls.Add(this.cbBarPattern);
			this.groupBox2.Controls.Add(this.cbBarShape);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label5);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Location = new Point(128, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new Size(154, 94);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Middle";
			// 
			// cpBarColor
			// 
			this.cpBarColor.Color = Color.FromArgb(0, 102, 204);
			this.cpBarColor.Location = new Point(54, 65);
			this.cpBarColor.Name = "cpBarColor";
			this.cpBarColor.Size = new Size(91, 21);
			this.cpBarColor.TabIndex = 5;
			this.cpBarColor.ColorChangeCommitted += new EventHandler(this.cpColorPicker_ColorSelected);
			// 
			// cbBarPattern
			// 
			this.cbBarPattern.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbBarPattern.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBarPattern.FormattingEnabled = true;
			this.cbBarPattern.Location = new Point(54, 41);
			this.cbBarPattern.Name = "cbBarPattern";
			this.cbBarPattern.Size = new Size(91, 21);
			this.cbBarPattern.TabIndex = 3;
			this.cbBarPattern.DrawItem += new DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbBarPattern.SelectedIndexChanged += new EventHandler(this.cbBarPattern_SelectedIndexChanged);
			// 
			// cbBarShape
			// 
			this.cbBarShape.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbBarShape.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBarShape.Location = new Point(54, 16);
			this.cbBarShape.Name = "cbBarShape";
			this.cbBarShape.Size = new Size(91, 21);
			this.cbBarShape.TabIndex = 1;
			this.cbBarShape.DrawItem += new DrawItemEventHandler(this.cbBarShape_DrawItem);
			this.cbBarShape.SelectedIndexChanged += new EventHandler(this.cbBarShape_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new Point(5, 68);
			this.label4.Name = "label4";
			this.label4.Size = new Size(34, 13);
			this.label4.TabIndex = 4;
			this.label4.Text = "Color:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new Point(5, 43);
			this.label5.Name = "label5";
			this.label5.Size = new Size(44, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Pattern:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new Point(5, 19);
			this.label6.Name = "label6";
			this.label6.Size = new Size(41, 13);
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
			this.groupBox1.Location = new Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(118, 94);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Start";
			// 
			// cpStartColor
			// 
			this.cpStartColor.Color = Color.DarkGray;
			this.cpStartColor.Location = new Point(54, 65);
			this.cpStartColor.Name = "cpStartColor";
			this.cpStartColor.Size = new Size(56, 21);
			this.cpStartColor.TabIndex = 5;
			this.cpStartColor.ColorChangeCommitted += new EventHandler(this.cpStartColor_ColorSelected);
			// 
			// cbStartPattern
			// 
			this.cbStartPattern.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbStartPattern.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbStartPattern.FormattingEnabled = true;
			this.cbStartPattern.Location = new Point(54, 41);
			this.cbStartPattern.Name = "cbStartPattern";
			this.cbStartPattern.Size = new Size(56, 21);
			this.cbStartPattern.TabIndex = 3;
			this.cbStartPattern.DrawItem += new DrawItemEventHandler(this.cbPattern_DrawItem);
			this.cbStartPattern.SelectedIndexChanged += new EventHandler(this.cbStartPattern_SelectedIndexChanged);
			// 
			// cbStartShape
			// 
			this.cbStartShape.DrawMode = DrawMode.OwnerDrawFixed;
			this.cbStartShape.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbStartShape.Location = new Point(54, 16);
			this.cbStartShape.Name = "cbStartShape";
			this.cbStartShape.Size = new Size(56, 21);
			this.cbStartShape.TabIndex = 1;
			this.cbStartShape.DrawItem += new DrawItemEventHandler(this.cbShape_DrawItem);
			this.cbStartShape.SelectedIndexChanged += new EventHandler(this.cbStartShape_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(5, 68);
			this.label3.Name = "label3";
			this.label3.Size = new Size(34, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Color:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(5, 43);
			this.label2.Name = "label2";
			this.label2.Size = new Size(44, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Pattern:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(5, 19);
			this.label1.Name = "label1";
			this.label1.Size = new Size(41, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Shape:";
			// 
			// sampleBox1
			// 
			this.sampleBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sampleBox1.Location = new Point(3, 127);
			this.sampleBox1.Name = "sampleBox1";
			this.sampleBox1.Size = new Size(404, 88);
			this.sampleBox1.TabIndex = 5;
			this.sampleBox1.TabStop = false;
			this.sampleBox1.Text = "Sample";
			this.sampleBox1.Paint += new PaintEventHandler(this.sampleBox1_Paint);
			// 
			// tabPage2
			// 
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
			this.tabPage2.Location = new Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new Size(411, 218);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Bar Text";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new Point(377, 78);
			this.label21.Name = "label21";
			this.label21.Size = new Size(10, 13);
			this.label21.TabIndex = 19;
			this.label21.Text = ")";
			// 
			// cbBottomParenthesed
			// 
			this.cbBottomParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBottomParenthesed.FormattingEnabled = true;
			this.cbBottomParenthesed.Location = new Point(230, 75);
			this.cbBottomParenthesed.Name = "cbBottomParenthesed";
			this.cbBottomParenthesed.Size = new Size(143, 21);
			this.cbBottomParenthesed.TabIndex = 18;
			this.cbBottomParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new Point(216, 78);
			this.label22.Name = "label22";
			this.label22.Size = new Size(10, 13);
			this.label22.TabIndex = 17;
			this.label22.Text = "(";
			// 
			// cbBottom
			// 
			this.cbBottom.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBottom.FormattingEnabled = true;
			this.cbBottom.Location = new Point(65, 75);
			this.cbBottom.Name = "cbBottom";
			this.cbBottom.Size = new Size(143, 21);
			this.cbBottom.TabIndex = 16;
			this.cbBottom.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new Point(9, 78);
			this.label23.Name = "label23";
			this.label23.Size = new Size(43, 13);
			this.label23.TabIndex = 15;
			this.label23.Text = "Bottom:";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Location = new Point(377, 55);
			this.label18.Name = "label18";
			this.label18.Size = new Size(10, 13);
			this.label18.TabIndex = 14;
			this.label18.Text = ")";
			// 
			// cbTopParenthesed
			// 
			this.cbTopParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTopParenthesed.FormattingEnabled = true;
			this.cbTopParenthesed.Location = new Point(230, 52);
			this.cbTopParenthesed.Name = "cbTopParenthesed";
			this.cbTopParenthesed.Size = new Size(143, 21);
			this.cbTopParenthesed.TabIndex = 13;
			this.cbTopParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label19
			// 
			this.label19.AutoSize = true;
			this.label19.Location = new Point(216, 55);
			this.label19.Name = "label19";
			this.label19.Size = new Size(10, 13);
			this.label19.TabIndex = 12;
			this.label19.Text = "(";
			// 
			// cbTop
			// 
			this.cbTop.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTop.FormattingEnabled = true;
			this.cbTop.Location = new Point(65, 52);
			this.cbTop.Name = "cbTop";
			this.cbTop.Size = new Size(143, 21);
			this.cbTop.TabIndex = 11;
			this.cbTop.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new Point(9, 55);
			this.label20.Name = "label20";
			this.label20.Size = new Size(29, 13);
			this.label20.TabIndex = 10;
			this.label20.Text = "Top:";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Location = new Point(377, 33);
			this.label15.Name = "label15";
			this.label15.Size = new Size(10, 13);
			this.label15.TabIndex = 9;
			this.label15.Text = ")";
			// 
			// cbRightParenthesed
			// 
			this.cbRightParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbRightParenthesed.FormattingEnabled = true;
			this.cbRightParenthesed.Location = new Point(230, 29);
			this.cbRightParenthesed.Name = "cbRightParenthesed";
			this.cbRightParenthesed.Size = new Size(143, 21);
			this.cbRightParenthesed.TabIndex = 8;
			this.cbRightParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new Point(216, 33);
			this.label16.Name = "label16";
			this.label16.Size = new Size(10, 13);
			this.label16.TabIndex = 7;
			this.label16.Text = "(";
			// 
			// cbRight
			// 
			this.cbRight.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbRight.FormattingEnabled = true;
			this.cbRight.Location = new Point(65, 29);
			this.cbRight.Name = "cbRight";
			this.cbRight.Size = new Size(143, 21);
			this.cbRight.TabIndex = 6;
			this.cbRight.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Location = new Point(9, 33);
			this.label17.Name = "label17";
			this.label17.Size = new Size(35, 13);
			this.label17.TabIndex = 5;
			this.label17.Text = "Right:";
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new Point(377, 10);
			this.label14.Name = "label14";
			this.label14.Size = new Size(10, 13);
			this.label14.TabIndex = 4;
			this.label14.Text = ")";
			// 
			// cbLeftParenthesed
			// 
			this.cbLeftParenthesed.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbLeftParenthesed.FormattingEnabled = true;
			this.cbLeftParenthesed.Location = new Point(230, 7);
			this.cbLeftParenthesed.Name = "cbLeftParenthesed";
			this.cbLeftParenthesed.Size = new Size(143, 21);
			this.cbLeftParenthesed.TabIndex = 3;
			this.cbLeftParenthesed.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new Point(216, 10);
			this.label13.Name = "label13";
			this.label13.Size = new Size(10, 13);
			this.label13.TabIndex = 2;
			this.label13.Text = "(";
			// 
			// cbLeft
			// 
			this.cbLeft.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbLeft.FormattingEnabled = true;
			this.cbLeft.Location = new Point(65, 7);
			this.cbLeft.Name = "cbLeft";
			this.cbLeft.Size = new Size(143, 21);
			this.cbLeft.TabIndex = 1;
			this.cbLeft.SelectedIndexChanged += new EventHandler(this.cbText_SelectedIndexChanged);
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new Point(9, 10);
			this.label12.Name = "label12";
			this.label12.Size = new Size(28, 13);
			this.label12.TabIndex = 0;
			this.label12.Text = "Left:";
			// 
			// sampleBox2
			// 
			this.sampleBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.sampleBox2.Location = new Point(3, 129);
			this.sampleBox2.Name = "sampleBox2";
			this.sampleBox2.Size = new Size(404, 88);
			this.sampleBox2.TabIndex = 20;
			this.sampleBox2.TabStop = false;
			this.sampleBox2.Text = "Sample";
			this.sampleBox2.Paint += new PaintEventHandler(this.sampleBox1_Paint);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(361, 289);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(64, 22);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(291, 289);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(64, 22);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnReset
			// 
			this.btnReset.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.btnReset.Location = new Point(7, 289);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new Size(64, 22);
			this.btnReset.TabIndex = 5;
			this.btnReset.Text = "&Reset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new EventHandler(this.OnResetClicked);
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new Point(6, 12);
			this.label10.Name = "label10";
			this.label10.Size = new Size(34, 13);
			this.label10.TabIndex = 0;
			this.label10.Text = "Task:";
			// 
			// cbTask
			// 
			this.cbTask.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbTask.FormattingEnabled = true;
			this.cbTask.Location = new Point(47, 9);
			this.cbTask.Name = "cbTask";
			this.cbTask.Size = new Size(150, 21);
			this.cbTask.TabIndex = 1;
			this.cbTask.SelectedIndexChanged += new EventHandler(this.taskCombobox_SelectedIndexChanged);
			// 
			// label11
			// 
			this.label11.Location = new Point(207, 12);
			this.label11.Name = "label11";
			this.label11.Size = new Size(70, 16);
			this.label11.TabIndex = 2;
			this.label11.Text = "Bar Type:";
			this.label11.TextAlign = ContentAlignment.TopCenter;
			// 
			// cbBarType
			// 
			this.cbBarType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbBarType.FormattingEnabled = true;
			this.cbBarType.Location = new Point(279, 9);
			this.cbBarType.Name = "cbBarType";
			this.cbBarType.Size = new Size(146, 21);
			this.cbBarType.TabIndex = 3;
			this.cbBarType.SelectedIndexChanged += new EventHandler(this.barTypeCombobox_SelectedIndexChanged);
			// 
			// FormatBarForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(434, 318);
			this.Controls.Add(this.cbBarType);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.cbTask);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.tabControl1);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormatBarForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Bar Styles";
			this.FormClosed += new FormClosedEventHandler(this.OnFormClosed);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.udBarHeight).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		public FormatBarForm()
		{
			InitializeComponent();
            // The localized texts overwrite the designer texts, so this call has to follow
            // InitializeComponent.
            InitializeHardcodedStrings();

			// SetActiveTask finds a bar type entry by its Kind, not by its position, so the order
			// here only affects what the list shows.
			var booleans = cbBarType.Items;
			booleans.Add(new BarTypeItem(BarType.AutoTask, Strings.FormatBar.BarType_AutoTask));
			booleans.Add(new BarTypeItem(BarType.ManualTask, Strings.FormatBar.BarType_ManualTask));
			booleans.Add(new BarTypeItem(BarType.Progress, Strings.FormatBar.BarType_Progress));
			booleans.Add(new BarTypeItem(BarType.SummaryProgress, Strings.FormatBar.BarType_SummaryProgress));
			booleans.Add(new BarTypeItem(BarType.GroupTask, Strings.FormatBar.BarType_GroupTask));
			booleans.Add(new BarTypeItem(BarType.SummaryTask, Strings.FormatBar.BarType_SummaryTask));
			booleans.Add(new BarTypeItem(BarType.ProjectSummary, Strings.FormatBar.BarType_ProjectSummary));
			booleans.Add(new BarTypeItem(BarType.Milestone, Strings.FormatBar.BarType_Milestone));
			booleans.Add(new BarTypeItem(BarType.Deadline, Strings.FormatBar.BarType_Deadline));
			booleans.Add(new BarTypeItem(BarType.DurationOnly, Strings.FormatBar.BarType_DurationOnly));
			booleans.Add(new BarTypeItem(BarType.DurationOnlyMilestone, Strings.FormatBar.BarType_DurationOnlyMilestone));
			booleans.Add(new BarTypeItem(BarType.StartOnly, Strings.FormatBar.BarType_StartOnly));
			booleans.Add(new BarTypeItem(BarType.FinishOnly, Strings.FormatBar.BarType_FinishOnly));
			booleans.Add(new BarTypeItem(BarType.InactiveTask, Strings.FormatBar.BarType_InactiveTask));
			booleans.Add(new BarTypeItem(BarType.InactiveMilestone, Strings.FormatBar.BarType_InactiveMilestone));
			booleans.Add(new BarTypeItem(BarType.InactiveSummary, Strings.FormatBar.BarType_InactiveSummary));

			// Bar shapes are boxed ints 0 to 9. The handler casts the item back to BarShape, and
			// FillBarStyle selects by (int)BarShape, so the item index and the shape value must
			// stay equal.
			booleans = cbBarShape.Items;
			for (int i = 0; i < 10; i++)
			{
				booleans.Add(i);
			}

			var items = cbStartShape.Items;
			var items1 = cbEndShape.Items;
			// Start and end shapes are numbered entries 0 to 25. FillBarStyle uses StartShape and
			// EndShape directly as indexes, so stored values must lie in that range.
			for (int i = 0; i < 26; i++)
			{
				items.Add(i);
				items1.Add(i);
			}
			// Fixed drop-down height in pixels for the long start and end shape lists.
			int height = 218;
			cbStartShape.DropDownHeight = height;
			cbEndShape.DropDownHeight = height;

			items = cbBarPattern.Items;
			booleans = cbStartPattern.Items;
			items1 = cbEndPattern.Items;
			// Enum.GetValues returns the values sorted by value. FillBarStyle selects by
			// (int)pattern, so list index and pattern only line up while HatchPattern values run
			// 0, 1, 2 and so on without gaps.
			foreach (HatchPattern pattern in Enum.GetValues(typeof(HatchPattern)))
			{
				items.Add(pattern);
				booleans.Add(pattern);
				items1.Add(pattern);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_commonBarStyles = null;

                _barStyles = null;
                _actualBarStyle = null;

                // Each task item owns cloned styles, so they are cleared and disposed together
                // with the form.
                foreach (TaskStyleItem taskItem in cbTask.Items)
                    taskItem.BarStyles.ClearAndDispose();

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Replaces designer texts with localized strings. Controls not listed here, such as the
		/// parenthesis labels, keep their designer text.
		/// </summary>
		private void InitializeHardcodedStrings()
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
			Text = Strings.FormatBar.Title;
		}

		internal void SetView(RenvaLin view)
		{
		    _view = view;
			Task currentTask = view.SelectedTask;
			// -1 marks no usable selection: no task, an uninitialized task, a GroupTask2 or a
			// PlaceholderTask. It matches the project default item added below.
			int currentID = (currentTask != null && currentTask.Initialized && 
                !(currentTask is GroupTask2) && !(currentTask is PlaceholderTask)) ? currentTask.ID : -1;

			ComboBox.ObjectCollection items = cbTask.Items;
            items.Clear();

            // The project default entry comes first, with id -1 and copies of the view's own
            // styles; its collection becomes the common fallback.
            TaskStyleItem customTaskItem = new TaskStyleItem(-1, Strings.FormatBar.ProjectDefaultTaskName, view.BarStyles);
            _commonBarStyles = customTaskItem.BarStyles;
            items.Add(customTaskItem);

            var taskModel = view.Project.TaskModel;
            // The same filter as for currentID: only initialized tasks that are neither GroupTask2
            // nor PlaceholderTask get an entry. A task with no name is listed under the empty-name
            // string.
            foreach (BaseTask task in taskModel)
            {
                if (task is GroupTask2 ||
                    task is PlaceholderTask ||
                    !task.Initialized)
                    continue;

                items.Add(new TaskStyleItem(task.ID,
                    string.IsNullOrEmpty(task.Name) ? Strings.EmptyTaskName : task.Name, task.BarStyles));
            }

            // The column lists are filled before a task is selected, because selecting one runs
            // FillBarStyle, which looks up the text columns in these lists.
            InitializeColumnsComboBoxes(cbLeft, view);
            InitializeColumnsComboBoxes(cbLeftParenthesed, view);
            InitializeColumnsComboBoxes(cbRight, view);
            InitializeColumnsComboBoxes(cbRightParenthesed, view);
            InitializeColumnsComboBoxes(cbTop, view);
            InitializeColumnsComboBoxes(cbTopParenthesed, view);
            InitializeColumnsComboBoxes(cbBottom, view);
            InitializeColumnsComboBoxes(cbBottomParenthesed, view);

            for (int i = 0; i < items.Count; i++)
			{
                if (((TaskStyleItem)items[i]).TaskId == currentID)
				{
                    // Setting SelectedIndex raises taskCombobox_SelectedIndexChanged, which
                    // already fills the controls. The bar type is then taken from the task itself,
                    // or is Deadline in deadline mode. FillBarStyle runs again because selecting
                    // an unchanged bar type raises no event.
                    cbTask.SelectedIndex = i;

                    if (view.DeadlineMode)
                    {
                        SetActiveTask(BarType.Deadline);
                    }
                    else
					    SetActiveTask(currentTask);

					FillBarStyle();
					break;
				}
			}
            Font = view.CreateDefaultFont();
		}

        /// <summary>
        /// Index 0 is an empty string meaning no text. Each later item is a BaseColumn, which
        /// SelectTextSource and cbText_SelectedIndexChanged cast to. Columns with an empty caption
        /// are left out.
        /// </summary>
        private void InitializeColumnsComboBoxes(ComboBox comboBox, RenvaLin view)
        {
            ComboBox.ObjectCollection columns = comboBox.Items;
            columns.Clear();
            columns.Add(string.Empty);
            foreach (BaseColumn column in view.Columns)
            {
                if (column.Caption.Length == 0)
                    continue;
                columns.Add(column);
            }
        }

		/// <summary>
		/// Finds the style for the selected task and bar type and loads it into the controls. Until
		/// both combos have a selection it only clears _barStyles and _actualBarStyle.
		/// </summary>
		private void FillBarStyle()
		{
            _barStyles = null;
            _actualBarStyle = null;

		    BarTypeItem barType = cbBarType.SelectedItem as BarTypeItem;
            TaskStyleItem taskItem = cbTask.SelectedItem as TaskStyleItem;
            if (barType != null && taskItem != null)
			{
                _bTaskBarStylesModified = false;

                BarType type = barType.Kind;

                _barStyles = taskItem.BarStyles;
                BarStyle barStyle = _barStyles.Search(type);
                // The model task is looked up to see whether it has its own style of this type.
                // The default item (id -1) is checked against the project summary instead.
                BaseTask task = _view.TaskModel.FindTask(taskItem.TaskId);
                if (task == null && taskItem.TaskId == -1)
					task = _view.ProjectSummary;
                if (task != null &&
					task.BarStyles.Search(type) == null)
				{
					_bTaskBarStylesModified = true;
				}
                // Lookup order: first the item's own style, then for real tasks the project
                // default style, then a predefined style added to the project default list. For
                // the default item itself, _barStyles and _commonBarStyles are the same
                // collection.
                if (barStyle == null && taskItem.TaskId >= 0)
				{
					barStyle = _commonBarStyles.Search(type);
				}
                if (barStyle == null)
                {
                    barStyle = _view.GetPredefinedBarStyle(type);
                    _commonBarStyles.Add(barStyle);
                    _bTaskBarStylesModified = true;
                }

                // _actualBarStyle is set before the controls. Changing a combo index, a check
                // state or the height value raises that control's change handler, which clones
                // _actualBarStyle and stores the clone in _barStyles.
                _actualBarStyle = barStyle;
                cbBarShape.SelectedIndex = (int)barStyle.BarShape;
                cbStartShape.SelectedIndex = barStyle.StartShape;
                cbEndShape.SelectedIndex = barStyle.EndShape;
                cbBarPattern.SelectedIndex = (int)barStyle.BarPattern;
                cbStartPattern.SelectedIndex = (int)barStyle.StartPattern;
                cbEndPattern.SelectedIndex = (int)barStyle.EndPattern;
                cpBarColor.Color = barStyle.BarColor;
                cpStartColor.Color = barStyle.StartColor;
                cpEndColor.Color = barStyle.EndColor;

				// A parenthesized box is enabled only when its primary box has a column, meaning
				// index above 0.
				int idx = SelectTextSource(barStyle.LeftText1_ID, cbLeft);
				SelectTextSource(barStyle.LeftText2_ID, cbLeftParenthesed);
				cbLeftParenthesed.Enabled = idx > 0;

				idx = SelectTextSource(barStyle.RightText1_ID, cbRight);
				SelectTextSource(barStyle.RightText2_ID, cbRightParenthesed);
				cbRightParenthesed.Enabled = idx > 0;

				idx = SelectTextSource(barStyle.TopText1_ID, cbTop);
				SelectTextSource(barStyle.TopText2_ID, cbTopParenthesed);
				cbTopParenthesed.Enabled = idx > 0;

				idx = SelectTextSource(barStyle.BottomText1_ID, cbBottom);
				SelectTextSource(barStyle.BottomText2_ID, cbBottomParenthesed);
				cbBottomParenthesed.Enabled = idx > 0;

                udBarHeight.Value = barStyle.BarHeight;
                cbBarHeightAdaptive.Checked = barStyle.AdaptiveBarHeight;
                udBarHeight.Enabled = !barStyle.UseCommonBarHeightSettings;
                cbBarHeightAdaptive.Enabled = !barStyle.UseCommonBarHeightSettings;
                cbUseCommonHeight.Checked = barStyle.UseCommonBarHeightSettings;
                // After the first load the height range is 6 to 50, while the designer range is 1
                // to 50.
                udBarHeight.Minimum = new decimal(6);
                udBarHeight.Maximum = new decimal(50);

				sampleBox1.Invalidate();
				sampleBox2.Invalidate();
			}
		}

		/// <summary>
		/// Selects the list entry for a stored text id and returns its index. A positive id matches
		/// BaseColumn.ID. A negative id -N matches the TaskPropertyColumn whose Property is
		/// (TaskProperty)N. Zero, or an id with no match, selects index 0, the empty entry.
		/// </summary>
		private int SelectTextSource(int columnId, ComboBox cb)
		{
			int idx = 0;
			var list = cb.Items;

			if (columnId > 0)
			{
				// The loops start at 1 to skip the empty string entry, which would fail the
				// BaseColumn cast.
				for (int i = 1; i < list.Count; i++)
				{
					if (((BaseColumn)list[i]).ID == columnId)
					{
						idx = i;
						break;
					}
				}
			}
			else if (columnId < 0)
			{
				TaskProperty tp = (TaskProperty)(-columnId);
				for (int i = 1; i < list.Count; i++)
				{
					TaskPropertyColumn col = list[i] as TaskPropertyColumn;
					if (col != null && col.Property == tp)
					{
						idx = i;
						break;
					}
				}
			}
			cb.SelectedIndex = idx;
			return idx;
		}

		/// <summary>
		/// Picks the bar type that matches the task. A null task, or one whose IdentifyBarType
		/// gives BarType.None, falls back to ManualTask.
		/// </summary>
		private void SetActiveTask(Task task)
		{
			if (task != null)
			{
				BarType barType = task.IdentifyBarType();
				if (barType != BarType.None)
				{
					SetActiveTask(barType);
					return;
				}
			}

			SetActiveTask(BarType.ManualTask);
		}

        /// <summary>
        /// Switches to the bar type of the selected task only for real tasks (id above 0). For the
        /// default item, or when the task gives BarType.None, the current bar type stays.
        /// </summary>
        private void SetActiveTask(TaskStyleItem taskItem)
        {
            if (taskItem.TaskId > 0)
            {
                BarType barType = _view.Project.TaskModel.FindTask(taskItem.TaskId).IdentifyBarType();
                if (barType != BarType.None)
                    SetActiveTask(barType);
            }
        }

		/// <summary>
		/// Selects the entry with the given Kind. A new index raises
		/// barTypeCombobox_SelectedIndexChanged and thus FillBarStyle. A type that is not listed,
		/// or is already selected, changes nothing.
		/// </summary>
		private void SetActiveTask(BarType type)
		{
			var barTypes = cbBarType.Items;
			for (int i = 0, cnt = barTypes.Count; i < cnt; i++)
			{
				if (((BarTypeItem)barTypes[i]).Kind == type)
				{
					cbBarType.SelectedIndex = i;
					return;
				}
			}
		}

		/// <summary>
		/// Each edit works on a clone of the shown style, so the shown object is not changed in
		/// place. It needs FillBarStyle to have set _actualBarStyle.
		/// </summary>
		private BarStyle CreateUpdatedBarStyle()
		{
			return (BarStyle)((ICloneable)_actualBarStyle).Clone();
		}

		/// <summary>
		/// Replaces the entry of the same bar type in the selected collection with the clone, so
		/// edits keep one entry per type there, then repaints both previews. When the shown style
		/// came from the project default list, the task collection has no entry to remove, and the
		/// clone becomes the task's own style.
		/// </summary>
		private void UpdateBarStyle(BarStyle updatedBarStyle)
		{
			RemoveCurrentBarStyle();
			_actualBarStyle = updatedBarStyle;
			_barStyles.Add(_actualBarStyle);
			sampleBox1.Invalidate();
			sampleBox2.Invalidate();
		}

		/// <summary>
		/// The entry is found by bar type, not by reference, and is disposed after removal. Returns
		/// false when the collection holds no style of that type.
		/// </summary>
		private bool RemoveCurrentBarStyle()
		{
			int idx = _barStyles.IndexOf(_actualBarStyle.BarType);
			if (idx >= 0)
			{
				BarStyle bs = _barStyles[idx];
				_barStyles.RemoveAt(idx);
				bs.Dispose();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Paints a bar shape preview for each item; each item is a boxed int added in the
		/// constructor.
		/// </summary>
		private void cbBarShape_DrawItem(object sender, DrawItemEventArgs e)
		{
			var combo = cbBarShape.Items;
			Graphics g = e.Graphics;
			Rectangle rect = e.Bounds;

			g.FillRectangle(SystemBrushes.Window, rect);

			if (e.Index >= 0 && e.Index < combo.Count)
			{
                GanttResources.DrawBar((int)combo[e.Index], g, rect, Color.Black);
			}
			// The outline is made one pixel smaller because DrawRectangle covers width plus one
			// pixel, which would otherwise spill outside the item bounds.
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				rect.Width -= 1;
				rect.Height -= 1;
				g.DrawRectangle(SystemPens.Highlight, rect);
			}
		}

		/// <summary>
		/// Shared by the start and end shape combos, so the item list is taken from sender.
		/// </summary>
		private void cbShape_DrawItem(object sender, DrawItemEventArgs e)
		{
			var combo = ((ComboBox)sender).Items;
			Graphics g = e.Graphics;
			Rectangle rect = e.Bounds;

			g.FillRectangle(SystemBrushes.Window, rect);

			if (e.Index >= 0 && e.Index < combo.Count)
			{
                GanttResources.DrawShape((int)combo[e.Index], g, rect, Color.Black);
			}
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				rect.Width -= 1;
				rect.Height -= 1;
				g.DrawRectangle(SystemPens.Highlight, rect);
			}
		}

		/// <summary>
		/// Shared by the three pattern combos; each item is a boxed HatchPattern.
		/// </summary>
		private void cbPattern_DrawItem(object sender, DrawItemEventArgs e)
		{
			var combo = ((ComboBox)sender).Items;
			Graphics g = e.Graphics;
			Rectangle rect = e.Bounds;

			g.FillRectangle(SystemBrushes.Window, rect);

			if (e.Index >= 0 && e.Index < combo.Count)
			{
				var pattern = (HatchPattern)combo[e.Index];
				DrawPattern(pattern, g, rect);
			}
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				rect.Width -= 1;
				rect.Height -= 1;
				g.DrawRectangle(SystemPens.Highlight, rect);
			}
		}

		/// <summary>
		/// None leaves the cell blank; other patterns are drawn two pixels inside the bounds.
		/// Gradient uses a vertical dim-to-light brush whose bell shape at 0.5 puts the light color
		/// in the middle. SolidBrush fills plain dark gray, and the rest map to a GDI+ hatch style.
		/// </summary>
		private void DrawPattern(HatchPattern pattern, Graphics g, Rectangle rect)
		{
			if (pattern != HatchPattern.None)
			{
				rect.Inflate(-2, -2);
				if (pattern == HatchPattern.Gradient)
				{
					LinearGradientBrush brush = new LinearGradientBrush(rect, Color.DimGray, Color.LightGray, LinearGradientMode.Vertical);
					brush.SetSigmaBellShape(0.5f);
					g.FillRectangle(brush, rect);
					brush.Dispose();
					return;
				}
				if (pattern == HatchPattern.SolidBrush)
				{
					g.FillRectangle(Brushes.DarkGray, rect);
					return;
				}

				HatchBrush b = new HatchBrush(GanttHelpers.ToHatchStyle(pattern), Color.DarkGray, Color.White);
				g.FillRectangle(b, rect);
				b.Dispose();
			}
		}

		#region Event handlers

		/// <summary>
		/// Reset drops the selected item's own style of the shown type, and FillBarStyle then shows
		/// the project default or a predefined style. Nothing happens when the item had no style of
		/// its own for that type.
		/// </summary>
		private void OnResetClicked(object sender, EventArgs e)
		{
			if (RemoveCurrentBarStyle())
			{
				FillBarStyle();
			}
		}

		private void taskCombobox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The model task had no style of this type and the user changed nothing. The entry of
			// the shown type is therefore removed before leaving, so the unedited task keeps no
			// style that loading may have put there.
			if (_bTaskBarStylesModified && !_bBarStylesModified && _actualBarStyle != null)
			{
				RemoveCurrentBarStyle();
			}

			// The item being left records whether it was edited, and the flag is then reset for
			// the new item.
			if (_selectedTaskItem != null)
			    _selectedTaskItem.IsChanged |= _bBarStylesModified;

			_selectedTaskItem = cbTask.SelectedItem as TaskStyleItem;
			_bBarStylesModified = false;

            SetActiveTask((TaskStyleItem)cbTask.Items[cbTask.SelectedIndex]);

            FillBarStyle();
		}

        private void barTypeCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillBarStyle();
        }

        /// <summary>
        /// Paints the shown style with its four text labels; used by both sample boxes.
        /// </summary>
        private void sampleBox1_Paint(object sender, PaintEventArgs e)
        {
            BarStyle style = _actualBarStyle;
            Graphics g = e.Graphics;
            if (style != null)
            {
                // The bar is 110 pixels wide, centered across the box and 5 pixels above its
                // vertical middle. For example, with a display area of X 3, Y 16, width 398,
                // height 70 and BarHeight 10, the height becomes 80. Y becomes 16 + 35 - 10 = 41,
                // and X becomes 3 + 144 - 1 = 146.
                Rectangle rect = ((GroupBox)sender).DisplayRectangle;
                rect.Height += 10;
                rect.Y += ((rect.Height - style.BarHeight) >> 1) - 10;
                rect.Height = style.BarHeight;
                rect.X += ((rect.Width - 110) >> 1) - 1;
                rect.Width = 110;
                // Draw returns the rectangle that the text labels are placed around.
                rect = style.Draw(g, rect, true);

				var baseFont = Font;
				var font = new Font(baseFont.FontFamily, baseFont.Size, FontStyle.Bold | baseFont.Style);
                // The height of "0j0" covers both tall and descending letters and sets the label
                // row height; each label box is 500 pixels wide.
                var tsize = TextRenderer.MeasureText(g, "0j0", font);
                var trect = new Rectangle(0, 0, 500, tsize.Height);
                string text = GetTextValue(style.LeftText1_ID, style.LeftText2_ID);
                if (text.Length > 0)
                {
                    // Left text is right-aligned in a box ending 6 pixels left of the bar and is
                    // centered on it vertically. Right text starts 6 pixels right of the bar. Top
                    // text sits 4 pixels above and bottom text 3 pixels below, both centered on
                    // the bar.
                    var tf = GanttLayout.LabelTextFlags | TextFormatFlags.Right;
                    trect.Y = rect.Y - (trect.Height - rect.Height) / 2;
                    trect.X = rect.X - trect.Width - 6;
                    TextRenderer.DrawText(g, text, font, trect, ForeColor, tf);
                }
                text = GetTextValue(style.RightText1_ID, style.RightText2_ID);
                if (text.Length > 0)
                {
                    var tf = GanttLayout.LabelTextFlags | TextFormatFlags.Default;
                    trect.Y = rect.Y - (trect.Height - rect.Height) / 2;
                    trect.X = rect.Right + 6;
                    TextRenderer.DrawText(g, text, font, trect, ForeColor, tf);
                }
                text = GetTextValue(style.TopText1_ID, style.TopText2_ID);
                if (text.Length > 0)
                {
                    var tf = GanttLayout.LabelTextFlags | TextFormatFlags.HorizontalCenter;
                    trect.Y = rect.Y - trect.Height - 4;
                    trect.X = rect.X - (trect.Width - rect.Width) / 2;
                    TextRenderer.DrawText(g, text, font, trect, ForeColor, tf);
                }
                text = GetTextValue(style.BottomText1_ID, style.BottomText2_ID);
                if (text.Length > 0)
                {
                    var tf = GanttLayout.LabelTextFlags | TextFormatFlags.HorizontalCenter;
                    trect.Y = rect.Bottom + 3;
                    trect.X = rect.X - (trect.Width - rect.Width) / 2;
                    TextRenderer.DrawText(g, text, font, trect, ForeColor, tf);
                }

                font.Dispose();
            }
        }

        /// <summary>
        /// Returns an empty string when the first id finds no column, the first caption alone when
        /// the second finds none, and otherwise both captions joined by the localized
        /// BarTextFormat. The second column is never shown on its own.
        /// </summary>
        private string GetTextValue(int column1, int column2)
        {
            BaseColumn c1 = GanttHelpers.FindColumn(column1, _view);
            if (c1 == null)
                return string.Empty;
            BaseColumn c2 = GanttHelpers.FindColumn(column2, _view);
            if (c2 == null)
                return c1.Caption;
            return string.Format(Strings.FormatBar.BarTextFormat, c1.Caption, c2.Caption);
        }

        private void cbBarShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Each edit handler follows this pattern: the modified flag is set only when the value
			// differs, but the clone is stored either way.
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			BarShape shape = (BarShape)(int)cbBarShape.SelectedItem;
            if (updatedBarStyle.BarShape != shape)
			{
				updatedBarStyle.BarShape = shape;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cbStartShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			int shape = (int)cbStartShape.SelectedItem;
            if (updatedBarStyle.StartShape != shape)
			{
				updatedBarStyle.StartShape = shape;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cbEndShape_SelectedIndexChanged(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			int shape = (int)cbEndShape.SelectedItem;
            if (updatedBarStyle.EndShape != shape)
			{
				updatedBarStyle.EndShape = shape;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cbBarPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			var pattern = (HatchPattern)cbBarPattern.SelectedItem;
            if (updatedBarStyle.BarPattern != pattern)
			{
				updatedBarStyle.BarPattern = pattern;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cbStartPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			var pattern = (HatchPattern)cbStartPattern.SelectedItem;
            if (updatedBarStyle.StartPattern != pattern)
			{
				updatedBarStyle.StartPattern = pattern;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cbEndPattern_SelectedIndexChanged(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			var pattern = (HatchPattern)cbEndPattern.SelectedItem;
            if (updatedBarStyle.EndPattern != pattern)
			{
				updatedBarStyle.EndPattern = pattern;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cpColorPicker_ColorSelected(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			Color color = cpBarColor.Color;
            if (updatedBarStyle.BarColor != color)
			{
				updatedBarStyle.BarColor = color;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cpStartColor_ColorSelected(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			Color color = cpStartColor.Color;
            if (updatedBarStyle.StartColor != color)
			{
				updatedBarStyle.StartColor = color;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cpEndColor_ColorSelected(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
			Color color = cpEndColor.Color;
            if (updatedBarStyle.EndColor != color)
			{
				updatedBarStyle.EndColor = color;
				_bBarStylesModified = true;
			}
			UpdateBarStyle(updatedBarStyle);
		}

		private void cbText_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = (ComboBox)sender;

			int idx = cb.SelectedIndex;
			// columnId2parent starts as the column id and becomes the negated property for property columns,
			// so a style storing either the column id or the -property form counts as unchanged.
			int columnId = 0, columnId2parent = 0;

			if (idx > 0)
			{
				BaseColumn bc = (BaseColumn)cb.Items[idx];
				columnId = bc.ID;
				columnId2parent = columnId;
				if (bc is TaskPropertyColumn)
				{
					columnId2parent = -(int)(bc as TaskPropertyColumn).Property;
				}
			}

			BarStyle updatedBarStyle = CreateUpdatedBarStyle();

			// The case is chosen by the control Name set in InitializeComponent. A text combo
			// whose Name has no case here stores an unchanged clone.
			switch (cb.Name)
			{
				case "cbLeft":
					int v = updatedBarStyle.LeftText1_ID;
					if (v != columnId && v != columnId2parent)
					{
						// A property column is stored here by its own column ID, not in the
						// negative form that SelectTextSource also accepts.
						updatedBarStyle.LeftText1_ID = columnId;
						_bBarStylesModified = true;
					}
					// Clearing the primary text disables its parenthesized box, but the stored
					// secondary id is kept.
					cbLeftParenthesed.Enabled = columnId != 0;
					break;
				case "cbLeftParenthesed":
					v = updatedBarStyle.LeftText2_ID;
					if (v != columnId && v != columnId2parent)
					{
						updatedBarStyle.LeftText2_ID = columnId;
						_bBarStylesModified = true;
					}
					break;
				case "cbRight":
					v = updatedBarStyle.RightText1_ID;
					if (v != columnId && v != columnId2parent)
					{
						updatedBarStyle.RightText1_ID = columnId;
						_bBarStylesModified = true;
					}
					cbRightParenthesed.Enabled = columnId != 0;
					break;
				case "cbRightParenthesed":
					v = updatedBarStyle.RightText2_ID;
					if (v != columnId && v != columnId2parent)
					{
						updatedBarStyle.RightText2_ID = columnId;
						_bBarStylesModified = true;
					}
					break;
				case "cbTop":
					v = updatedBarStyle.TopText1_ID;
					if (v != columnId && v != columnId2parent)
					{
						updatedBarStyle.TopText1_ID = columnId;
						_bBarStylesModified = true;
					}
					cbTopParenthesed.Enabled = columnId != 0;
					break;
				case "cbTopParenthesed":
					v = updatedBarStyle.TopText2_ID;
					if (v != columnId && v != columnId2parent)
					{
						updatedBarStyle.TopText2_ID = columnId;
						_bBarStylesModified = true;
					}
					break;
				case "cbBottom":
					v = updatedBarStyle.BottomText1_ID;
					if (v != columnId && v != columnId2parent)
					{
						updatedBarStyle.BottomText1_ID = columnId;
						_bBarStylesModified = true;
					}
					cbBottomParenthesed.Enabled = columnId != 0;
					break;
				case "cbBottomParenthesed":
					v = updatedBarStyle.BottomText2_ID;
					if (v != columnId && v != columnId2parent)
					{
						updatedBarStyle.BottomText2_ID = columnId;
						_bBarStylesModified = true;
					}
					break;
			}

			UpdateBarStyle(updatedBarStyle);
		}

		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			// Only OK applies anything. The current item's edit flag is folded in first. The
			// view's present styles are then captured as the origin, and each item's collection
			// with its id and IsChanged flag forms the edited set; both are passed to
			// ApplyPairCommand.
			if (DialogResult == DialogResult.OK)
			{
                if (_selectedTaskItem != null)
                    _selectedTaskItem.IsChanged |= _bBarStylesModified;

                BarStyleChanges origin = new BarStyleChanges(_view);
                BarStyleChanges edited = new BarStyleChanges();

                foreach (TaskStyleItem item in cbTask.Items)
                {
                    edited.Add(item.BarStyles, item.TaskId, item.IsChanged);
				}

                new ApplyPairCommand(_view, origin, edited).Execute();
			}
		}

		private void udBarHeight_ValueChanged(object sender, EventArgs e)
		{
			BarStyle updatedBarStyle = CreateUpdatedBarStyle();
            if (udBarHeight.Value != updatedBarStyle.BarHeight)
            {
                // A typed height is taken only while adaptive height is off, but the clone is
                // stored either way.
                if (!updatedBarStyle.AdaptiveBarHeight)
                {
                    updatedBarStyle.BarHeight = (int)udBarHeight.Value;
                    _bBarStylesModified = true;
                }
			}
			UpdateBarStyle(updatedBarStyle);
		}

        private void cbBarHeightAdaptive_CheckedChanged(object sender, EventArgs e)
		{
            BarStyle updatedBarStyle = CreateUpdatedBarStyle();
            if (updatedBarStyle.AdaptiveBarHeight != cbBarHeightAdaptive.Checked)
            {
                updatedBarStyle.AdaptiveBarHeight = cbBarHeightAdaptive.Checked;
                _bBarStylesModified = true;
            }

            UpdateBarStyle(updatedBarStyle);
		    // After storing, the controls are synced with the stored style. The height box is
		    // enabled only when neither adaptive nor common height applies. Setting Value or
		    // Checked raises their handlers again only when the value actually changes.
		    udBarHeight.Enabled = !updatedBarStyle.AdaptiveBarHeight && !updatedBarStyle.UseCommonBarHeightSettings;
            udBarHeight.Value = updatedBarStyle.BarHeight;
		    cbBarHeightAdaptive.Checked = updatedBarStyle.AdaptiveBarHeight;
		}

        private void cbUseCommonHeight_CheckedChanged(object sender, EventArgs e)
        {
            BarStyle updatedBarStyle = CreateUpdatedBarStyle();
            if (updatedBarStyle.UseCommonBarHeightSettings != cbUseCommonHeight.Checked)
            {
                updatedBarStyle.UseCommonBarHeightSettings = cbUseCommonHeight.Checked;
                _bBarStylesModified = true;
            }

            UpdateBarStyle(updatedBarStyle);
            // Using the common height settings disables both the adaptive check box and the height
            // box.
            cbBarHeightAdaptive.Enabled = !updatedBarStyle.UseCommonBarHeightSettings;
            udBarHeight.Enabled = !updatedBarStyle.AdaptiveBarHeight && !updatedBarStyle.UseCommonBarHeightSettings;
            udBarHeight.Value = updatedBarStyle.BarHeight;
            cbBarHeightAdaptive.Checked = updatedBarStyle.AdaptiveBarHeight;
        }

        private void numBarHeight_Validated(object sender, EventArgs e)
        {
            // Runs the same height update once more when the control is validated.
            udBarHeight_ValueChanged(sender, e);
        }
        #endregion

        #region Hosting class

        /// <summary>
        /// One entry of the task list: the task id (-1 for the project default), the display name
        /// and a private copy of its styles, made by cloning each one, so edits change only the
        /// copies. IsChanged records whether the user edited the entry.
        /// </summary>
        private class TaskStyleItem
        {
            private int m_TaskId;
            private string m_TaskName;
            private BarStyleCollection m_StyleItems;
            private bool m_TaskStyleModified;
            
            internal TaskStyleItem(int taskId, string taskName, BarStyleCollection styleItems)
            {
                m_TaskId = taskId;
                m_TaskName = taskName;

                m_StyleItems = new BarStyleCollection();
                foreach (BarStyle barStyle in styleItems)
                {
                    m_StyleItems.Add((BarStyle)((ICloneable)barStyle).Clone());
                }
            }

            internal int TaskId
            {
                get { return m_TaskId; }
            }

            internal BarStyleCollection BarStyles
            {
                get { return m_StyleItems; }
            }

            internal bool IsChanged
            {
                get { return m_TaskStyleModified; }
                set { m_TaskStyleModified = value; }
            }

            public override string ToString()
            {
                return m_TaskName;
            }

			public override int GetHashCode()
			{
				return m_TaskName.GetHashCode();
			}
        }

		/// <summary>
		/// Pairs a BarType with its localized title; ToString supplies the text the combo box
		/// shows.
		/// </summary>
		private class BarTypeItem
		{
			private BarType type;
			private string title;

			internal BarTypeItem(BarType t, string ttl)
			{
				type = t;
				title = ttl;
			}
			internal BarType Kind
			{
				get 
				{
					return type;
				}
			}
			public override string ToString()
			{
				return title;
			}

			public override int GetHashCode()
			{
				return title.GetHashCode();
			}
		}
		#endregion
	}
}
