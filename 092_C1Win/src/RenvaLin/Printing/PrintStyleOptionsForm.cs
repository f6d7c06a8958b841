/*
 * Runs a three-tab dialog that edits the header, footer and legend text and fonts, the column
 * printing options and the scaling of a PrintInfo. The parameterless constructor builds and
 * localizes the controls and attaches the font and fit-mode handlers. The PrintInfo constructor
 * then copies each setting into a control, and those assignments fire the handlers. While a
 * header, footer or legend box has focus, its toolbar is enabled and its buttons paste field
 * tokens into that box. The PrintInfo is written back only in btnOk_Click, which runs before the
 * OK button closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;
namespace C1.Win.RenvaLin.Printing
{
	internal class PrintStyleOptionsForm : Form
	{
		/// <summary>
		/// Set only by the PrintInfo constructor; both reading and writing of settings go through
		/// it.
		/// </summary>
		private PrintInfo printInfo;

		/// <summary>
		/// The header, footer or legend box that has focus. It is set on Enter and cleared on
		/// Leave, and InsertField does nothing while it is null.
		/// </summary>
		private TextBox activeTextBox = null;
		private IContainer components;
		private TabControl tabControl;
		private TabPage tpHeaderFooter;
		private TabPage tpLegend;
		private TextBox txtFooterRight;
		private TextBox txtFooterCenter;
		private TextBox txtFooterLeft;
		private TextBox txtHeaderRight;
		private TextBox txtHeaderCenter;
		private TextBox txtHeaderLeft;
		private Label lblFooter;
		private Label lblHeader;
		private ToolStrip tsHeaderFooter;
		private ToolStripButton btnPage;
		private ToolStripButton btnPages;
		private ToolStripButton btnDate;
		private ToolStripButton btnTime;
		private Button btnCancel;
		private Button btnOk;
		private ToolStrip tsLegend;
		private ToolStripButton btnLegendPage;
		private ToolStripButton btnLegendPages;
		private ToolStripButton btnLegendDate;
		private ToolStripButton btnLegendTime;
		private TextBox txtLegendRight;
		private TextBox txtLegendCenter;
		private TextBox txtLegendLeft;
		private TabPage tpView;
		private Label lblInch;
		private Label lblLegendWidth;
		private NumericUpDown nudLegendTextAreaWidth;
		private NumericUpDown nudNumberOfRepeatColumns;
		private CheckBox chbPrintRepeatColumns;
		private Label lblColsAllPages;
		private FontPicker fntHeader;
		private FontPicker fntFooter;
		private FontPicker fntLegendLabel;
		private FontPicker fntLegend;
		private GroupBox grpPrintColumn;
		private RadioButton rbPrintOnlyFirstColumns;
		private Label lblColumns;
		private RadioButton rbPrintAllColumns;
		private NumericUpDown nudNumberOfFirstColumns;
		private GroupBox grpScaling;
		/// <summary>
		/// Spans 0.1 to 5 with one decimal place and starts at 1.0, so a PrintInfo.Scale outside
		/// that range makes the Value assignment throw.
		/// </summary>
		private NumericUpDown nudScaling;
		private Label lblNormalSize;
		private RadioButton rbFitToPage;
		private RadioButton rbAdjustTo;
		private ComboBox cbFit;
		/// <summary>
		/// The handlers are attached here so the PrintInfo constructor, which calls this first,
		/// triggers them when it assigns values. fntLegendLabel gets no handlers because no text
		/// box previews it.
		/// </summary>
		public PrintStyleOptionsForm()
		{
			InitializeComponent();
			LocalizeUI();
			fntHeader.ValueChanged += new EventHandler(fntHeader_ValueChanged);
			fntHeader.ColorChanged += new EventHandler(fntHeader_ColorChanged);
			fntFooter.ValueChanged += new EventHandler(fntFooter_ValueChanged);
			fntFooter.ColorChanged += new EventHandler(fntFooter_ColorChanged);
			fntLegend.ValueChanged += new EventHandler(fntLegend_ValueChanged);
			fntLegend.ColorChanged += new EventHandler(fntLegend_ColorChanged);

			rbAdjustTo.CheckedChanged += new EventHandler(FitMode_CheckedChanged);
			rbFitToPage.CheckedChanged += new EventHandler(FitMode_CheckedChanged);
		}

		/// <summary>
		/// The order matters: radio and picker assignments fire the handlers attached by this(),
		/// which restyle the text boxes and enable or disable the spinners and the fit list.
		/// </summary>
		public PrintStyleOptionsForm(PrintInfo info)
			: this()
		{
			printInfo = info;
			this.Font = printInfo.Owner.CreateDefaultFont();
			txtHeaderLeft.Text = printInfo.HeaderLeft;
			txtHeaderCenter.Text = printInfo.HeaderCenter;
			txtHeaderRight.Text = printInfo.HeaderRight;
			txtFooterLeft.Text = printInfo.FooterLeft;
			txtFooterCenter.Text = printInfo.FooterCenter;
			txtFooterRight.Text = printInfo.FooterRight;
			txtLegendLeft.Text = printInfo.LegendLeft;
			txtLegendCenter.Text = printInfo.LegendCenter;
			txtLegendRight.Text = printInfo.LegendRight;
			// NumericUpDown.Value throws when the value lies outside Minimum and Maximum, and the
			// designer leaves these spinners at their default limits.
			nudNumberOfRepeatColumns.Value = printInfo.NumberOfRepeatColumns;
			// Setting both buttons leaves exactly one checked. Only the true assignment changes
			// state, so rbPrintAllColumns_CheckedChanged fires only when all columns are printed,
			// which disables the first-columns spinner.
			rbPrintAllColumns.Checked = printInfo.PrintAllGridColumns;
			rbPrintOnlyFirstColumns.Checked = !printInfo.PrintAllGridColumns;
			nudScaling.Value = (decimal)printInfo.Scale;
			nudNumberOfFirstColumns.Value = printInfo.NumberOfFirstColumns;
			chbPrintRepeatColumns.Checked = printInfo.NumberOfRepeatColumns > 0;
			// Set directly because CheckedChanged does not fire when the check box stays at its
			// default of unchecked.
			nudNumberOfRepeatColumns.Enabled = chbPrintRepeatColumns.Checked;
			fntHeader.Value = printInfo.HeaderFont;
			fntFooter.Value = printInfo.FooterFont;
			fntLegend.Value = printInfo.LegendFont;
			fntLegendLabel.Value = printInfo.LegendLabelFont;
			fntHeader.Color = printInfo.HeaderColor;
			fntFooter.Color = printInfo.FooterColor;
			fntLegend.Color = printInfo.LegendColor;
			fntLegendLabel.Color = printInfo.LegendLabelColor;
			nudLegendTextAreaWidth.Value = (decimal)printInfo.LegendTextAreaWidth;
			// This assignment fires FitMode_CheckedChanged, which may default cbFit to index 0.
			// The next line then overrides that index.
			rbFitToPage.Checked = printInfo.FitHorizontally || printInfo.FitVertically;
			rbAdjustTo.Checked = !rbFitToPage.Checked;
			// The two flags map to an index. Both set gives 2, horizontal only gives 0, vertical
			// only gives 1, and neither gives -1, meaning adjust-to mode with no selection.
			cbFit.SelectedIndex = (printInfo.FitHorizontally && printInfo.FitVertically) ? 2
				: (printInfo.FitHorizontally ? 0 : (printInfo.FitVertically ? 1 : -1));
		}

		/// <summary>
		/// Replaces the designer's default texts. The three fit items are re-added in the same
		/// order, because the constructor and btnOk_Click treat 0 as horizontal, 1 as vertical and
		/// 2 as both.
		/// </summary>
		private void LocalizeUI()
		{
			this.Text = Strings.Print.Style_Settings;
			tpHeaderFooter.Text = Strings.Print.Style_HeaderFooter;
			tpLegend.Text = Strings.Print.Style_Legend;
			tpView.Text = Strings.Print.Style_View;
			btnOk.Text = Strings.Common.OK;
			btnCancel.Text = Strings.Common.Cancel;
			lblHeader.Text = Strings.Print.Style_Header;
			lblFooter.Text = Strings.Print.Style_Footer;
			fntHeader.Text = Strings.Print.Style_Font;
			fntFooter.Text = Strings.Print.Style_Font;
			fntLegend.Text = Strings.Print.Style_Font;
			fntLegendLabel.Text = Strings.Print.Style_LegendLabelFont;
			rbPrintAllColumns.Text = Strings.Print.Style_PrintAllCols;
			rbPrintOnlyFirstColumns.Text = Strings.Print.Style_PrintOnlyFirst;
			lblColumns.Text = Strings.Print.Style_Columns;
			chbPrintRepeatColumns.Text = Strings.Print.Style_PrintFirst;
			grpPrintColumn.Text = Strings.Print.Style_PrintColumn;
			lblColsAllPages.Text = Strings.Print.Style_ColumnsOnAllPages;
			lblLegendWidth.Text = Strings.Print.Style_Width;
			lblInch.Text = Strings.Print.Style_Inch;
			grpScaling.Text = Strings.Print.Style_Scaling;
			rbAdjustTo.Text = Strings.Print.Style_AdjustTo;
			rbFitToPage.Text = Strings.Print.Style_FitToPage;
			cbFit.Items.Clear();
			cbFit.Items.Add(Strings.Print.Style_FitHorizontal);
			cbFit.Items.Add(Strings.Print.Style_FitVertial);
			cbFit.Items.Add(Strings.Print.Style_FitFill);
			lblNormalSize.Text = Strings.Print.Style_NormalSize;
			btnPage.ToolTipText = Strings.Print.Style_InsertPageNo;
			btnPages.ToolTipText = Strings.Print.Style_InsertPageCount;
			btnDate.ToolTipText = Strings.Print.Style_InsertDate;
			btnTime.ToolTipText = Strings.Print.Style_InsertTime;
			btnLegendPage.ToolTipText = Strings.Print.Style_InsertPageNo;
			btnLegendPages.ToolTipText = Strings.Print.Style_InsertPageCount;
			btnLegendDate.ToolTipText = Strings.Print.Style_InsertDate;
			btnLegendTime.ToolTipText = Strings.Print.Style_InsertTime;
		}

		/// <summary>
		/// Focus makes the box active again before Paste, which replaces the current selection or
		/// inserts at the caret.
		/// </summary>
		private void InsertField(string field)
		{
			if (activeTextBox != null)
			{
				activeTextBox.Focus();
				activeTextBox.Paste(field);
			}
		}

		/// <summary>
		/// The bracketed token is stored as literal text in the PrintInfo string. The legend
		/// toolbar buttons reuse these four handlers.
		/// </summary>
		private void btnPage_Click(object sender, EventArgs e)
		{
			InsertField("[Page number]");
		}

		private void btnPages_Click(object sender, EventArgs e)
		{
			InsertField("[Page count]");
		}

		private void btnDate_Click(object sender, EventArgs e)
		{
			InsertField("[Date printed]");
		}

		private void btnTime_Click(object sender, EventArgs e)
		{
			InsertField("[Time printed]");
		}

		/// <summary>
		/// Shared by the six header and footer boxes, so their toolbar is usable only while one of
		/// them has focus.
		/// </summary>
		private void HeaderFooterText_Enter(object sender, EventArgs e)
		{
			activeTextBox = sender as TextBox;
			tsHeaderFooter.Enabled = true;
		}

		private void HeaderFooterText_Leave(object sender, EventArgs e)
		{
			activeTextBox = null;
			tsHeaderFooter.Enabled = false;
		}

		/// <summary>
		/// Same pattern as the header and footer boxes, but it toggles the legend toolbar.
		/// </summary>
		private void LegendText_Enter(object sender, EventArgs e)
		{
			activeTextBox = sender as TextBox;
			tsLegend.Enabled = true;
		}

		private void LegendText_Leave(object sender, EventArgs e)
		{
			activeTextBox = null;
			tsLegend.Enabled = false;
		}

		/// <summary>
		/// Previews the chosen font in the three legend boxes; the footer and header handlers below
		/// do the same for their boxes.
		/// </summary>
		private void fntLegend_ValueChanged(object sender, EventArgs e)
		{
			txtLegendLeft.Font = fntLegend.Value;
			txtLegendCenter.Font = fntLegend.Value;
			txtLegendRight.Font = fntLegend.Value;
		}

		private void fntLegend_ColorChanged(object sender, EventArgs e)
		{
			txtLegendLeft.ForeColor = fntLegend.Color;
			txtLegendCenter.ForeColor = fntLegend.Color;
			txtLegendRight.ForeColor = fntLegend.Color;
		}

		private void fntFooter_ValueChanged(object sender, EventArgs e)
		{
			txtFooterLeft.Font = fntFooter.Value;
			txtFooterCenter.Font = fntFooter.Value;
			txtFooterRight.Font = fntFooter.Value;
		}

		private void fntFooter_ColorChanged(object sender, EventArgs e)
		{
			txtFooterLeft.ForeColor = fntFooter.Color;
			txtFooterCenter.ForeColor = fntFooter.Color;
			txtFooterRight.ForeColor = fntFooter.Color;
		}

		private void fntHeader_ValueChanged(object sender, EventArgs e)
		{
			txtHeaderLeft.Font = fntHeader.Value;
			txtHeaderCenter.Font = fntHeader.Value;
			txtHeaderRight.Font = fntHeader.Value;
		}

		private void fntHeader_ColorChanged(object sender, EventArgs e)
		{
			txtHeaderLeft.ForeColor = fntHeader.Color;
			txtHeaderCenter.ForeColor = fntHeader.Color;
			txtHeaderRight.ForeColor = fntHeader.Color;
		}

		private void chbPrintRepeatColumns_CheckedChanged(object sender, EventArgs e)
		{
			nudNumberOfRepeatColumns.Enabled = chbPrintRepeatColumns.Checked;
		}

		/// <summary>
		/// Copies every control back into printInfo.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			printInfo.HeaderFont = fntHeader.Value;
			printInfo.FooterFont = fntFooter.Value;
			printInfo.LegendFont = fntLegend.Value;
			printInfo.LegendLabelFont = fntLegendLabel.Value;
			printInfo.HeaderColor = fntHeader.Color;
			printInfo.FooterColor = fntFooter.Color;
			printInfo.LegendColor = fntLegend.Color;
			printInfo.LegendLabelColor = fntLegendLabel.Color;
			printInfo.HeaderLeft = txtHeaderLeft.Text;
			printInfo.HeaderCenter = txtHeaderCenter.Text;
			printInfo.HeaderRight = txtHeaderRight.Text;
			printInfo.FooterLeft = txtFooterLeft.Text;
			printInfo.FooterCenter = txtFooterCenter.Text;
			printInfo.FooterRight = txtFooterRight.Text;
			printInfo.LegendLeft = txtLegendLeft.Text;
			printInfo.LegendCenter = txtLegendCenter.Text;
			printInfo.LegendRight = txtLegendRight.Text;
			printInfo.PrintAllGridColumns = rbPrintAllColumns.Checked;
			// An unchecked box stores 0 whatever the spinner shows. On reopening, 0 leaves the box
			// unchecked.
			printInfo.NumberOfRepeatColumns = chbPrintRepeatColumns.Checked ? (int)nudNumberOfRepeatColumns.Value : 0;
			printInfo.Scale = Convert.ToDouble(nudScaling.Value);
			// When all columns are printed, the stored first-column count is left unchanged.
			if (!rbPrintAllColumns.Checked)
				printInfo.NumberOfFirstColumns = (int)nudNumberOfFirstColumns.Value;
			printInfo.LegendTextAreaWidth = (float)nudLegendTextAreaWidth.Value;
			// In adjust-to mode both flags become false whatever the list shows. In fit mode,
			// index 2 sets both flags, for example, and index 0 sets only horizontal fitting.
			printInfo.FitHorizontally = rbFitToPage.Checked && (cbFit.SelectedIndex == 0 || cbFit.SelectedIndex == 2);
			printInfo.FitVertically = rbFitToPage.Checked && (cbFit.SelectedIndex == 1 || cbFit.SelectedIndex == 2);
		}

		/// <summary>
		/// Attached only to rbPrintAllColumns. Its checked state changes whenever the other button
		/// in its group changes, so one handler covers both buttons.
		/// </summary>
		private void rbPrintAllColumns_CheckedChanged(object sender, EventArgs e)
		{
			nudNumberOfFirstColumns.Enabled = rbPrintOnlyFirstColumns.Checked;
		}

		/// <summary>
		/// Handles both scaling radio buttons. Entering fit mode with no selection picks the first
		/// item, so fit mode always has a direction.
		/// </summary>
		private void FitMode_CheckedChanged(object sender, EventArgs e)
		{
			cbFit.Enabled = rbFitToPage.Checked;
			nudScaling.Enabled = rbAdjustTo.Checked;
			if (rbFitToPage.Checked && cbFit.SelectedIndex == -1)
				cbFit.SelectedIndex = 0;
		}

		/// <summary>
		/// Disposes the components container if it exists, then lets the base form dispose its
		/// controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates and lays out every control and attaches the text box, button and check box
		/// events. Its English texts are overwritten by LocalizeUI.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintStyleOptionsForm));
			tabControl = new System.Windows.Forms.TabControl();
			tpHeaderFooter = new System.Windows.Forms.TabPage();
			this.fntFooter = new FontPicker();
			this.fntHeader = new FontPicker();
			tsHeaderFooter = new System.Windows.Forms.ToolStrip();
			btnPage = new System.Windows.Forms.ToolStripButton();
			btnPages = new System.Windows.Forms.ToolStripButton();
			btnDate = new System.Windows.Forms.ToolStripButton();
			btnTime = new System.Windows.Forms.ToolStripButton();
			txtFooterRight = new System.Windows.Forms.TextBox();
			txtFooterCenter = new System.Windows.Forms.TextBox();
			txtFooterLeft = new System.Windows.Forms.TextBox();
			txtHeaderRight = new System.Windows.Forms.TextBox();
			txtHeaderCenter = new System.Windows.Forms.TextBox();
			txtHeaderLeft = new System.Windows.Forms.TextBox();
			lblFooter = new System.Windows.Forms.Label();
			lblHeader = new System.Windows.Forms.Label();
			tpLegend = new System.Windows.Forms.TabPage();
			this.fntLegendLabel = new FontPicker();
			this.fntLegend = new FontPicker();
			lblInch = new System.Windows.Forms.Label();
			lblLegendWidth = new System.Windows.Forms.Label();
			nudLegendTextAreaWidth = new System.Windows.Forms.NumericUpDown();
			tsLegend = new System.Windows.Forms.ToolStrip();
			btnLegendPage = new System.Windows.Forms.ToolStripButton();
			btnLegendPages = new System.Windows.Forms.ToolStripButton();
			btnLegendDate = new System.Windows.Forms.ToolStripButton();
			btnLegendTime = new System.Windows.Forms.ToolStripButton();
			txtLegendRight = new System.Windows.Forms.TextBox();
			txtLegendCenter = new System.Windows.Forms.TextBox();
			txtLegendLeft = new System.Windows.Forms.TextBox();
			tpView = new System.Windows.Forms.TabPage();
			grpScaling = new System.Windows.Forms.GroupBox();
			cbFit = new System.Windows.Forms.ComboBox();
			rbFitToPage = new System.Windows.Forms.RadioButton();
			rbAdjustTo = new System.Windows.Forms.RadioButton();
			lblNormalSize = new System.Windows.Forms.Label();
			nudScaling = new System.Windows.Forms.NumericUpDown();
			grpPrintColumn = new System.Windows.Forms.GroupBox();
			rbPrintOnlyFirstColumns = new System.Windows.Forms.RadioButton();
			lblColumns = new System.Windows.Forms.Label();
			rbPrintAllColumns = new System.Windows.Forms.RadioButton();
			nudNumberOfFirstColumns = new System.Windows.Forms.NumericUpDown();
			lblColsAllPages = new System.Windows.Forms.Label();
			nudNumberOfRepeatColumns = new System.Windows.Forms.NumericUpDown();
			chbPrintRepeatColumns = new System.Windows.Forms.CheckBox();
			btnCancel = new System.Windows.Forms.Button();
			btnOk = new System.Windows.Forms.Button();
			tabControl.SuspendLayout();
			tpHeaderFooter.SuspendLayout();
			tsHeaderFooter.SuspendLayout();
			tpLegend.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(nudLegendTextAreaWidth)).BeginInit();
			tsLegend.SuspendLayout();
			tpView.SuspendLayout();
			grpScaling.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(nudScaling)).BeginInit();
			grpPrintColumn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(nudNumberOfFirstColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(nudNumberOfRepeatColumns)).BeginInit();
			SuspendLayout();
			// 
			// tabControl1
			// 
			tabControl.Controls.Add(tpHeaderFooter);
			tabControl.Controls.Add(tpLegend);
			tabControl.Controls.Add(tpView);
			tabControl.Location = new System.Drawing.Point(10, 10);
			tabControl.Name = "tabControl1";
			tabControl.SelectedIndex = 0;
			tabControl.Size = new System.Drawing.Size(366, 247);
			tabControl.TabIndex = 0;
			// 
			// tpHeaderFooter
			// 
			tpHeaderFooter.Controls.Add(fntFooter);
			tpHeaderFooter.Controls.Add(fntHeader);
			tpHeaderFooter.Controls.Add(tsHeaderFooter);
			tpHeaderFooter.Controls.Add(txtFooterRight);
			tpHeaderFooter.Controls.Add(txtFooterCenter);
			tpHeaderFooter.Controls.Add(txtFooterLeft);
			tpHeaderFooter.Controls.Add(txtHeaderRight);
			tpHeaderFooter.Controls.Add(txtHeaderCenter);
			tpHeaderFooter.Controls.Add(txtHeaderLeft);
			tpHeaderFooter.Controls.Add(lblFooter);
			tpHeaderFooter.Controls.Add(lblHeader);
			tpHeaderFooter.Location = new System.Drawing.Point(4, 22);
			tpHeaderFooter.Name = "tpHeaderFooter";
			tpHeaderFooter.Padding = new System.Windows.Forms.Padding(3);
			tpHeaderFooter.Size = new System.Drawing.Size(358, 221);
			tpHeaderFooter.TabIndex = 0;
			tpHeaderFooter.Text = "Header/Footer";
			tpHeaderFooter.UseVisualStyleBackColor = true;
			// 
			// fntFooter
			// 
			fntFooter.AutoSize = true;
			fntFooter.Font = new System.Drawing.Font("Tahoma", 8.25F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, 204);
			fntFooter.Location = new System.Drawing.Point(6, 124);
			fntFooter.Name = "fntFooter";
			fntFooter.ShowColor = true;
			fntFooter.ShowEffects = true;
			fntFooter.Size = new System.Drawing.Size(214, 29);
			fntFooter.TabIndex = 23;
			// 
			// fntHeader
			// 
			fntHeader.AutoSize = true;
			fntHeader.Font = new System.Drawing.Font("Tahoma", 8.25F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, 204);
			fntHeader.Location = new System.Drawing.Point(6, 28);
			fntHeader.Name = "fntHeader";
			fntHeader.ShowColor = true;
			fntHeader.ShowEffects = true;
			fntHeader.Size = new System.Drawing.Size(214, 29);
			fntHeader.TabIndex = 23;
			// 
			// tsHeaderFooter
			// 
			tsHeaderFooter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			tsHeaderFooter.CanOverflow = false;
			tsHeaderFooter.Dock = System.Windows.Forms.DockStyle.None;
			tsHeaderFooter.Enabled = false;
			tsHeaderFooter.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			tsHeaderFooter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            btnPage,
            btnPages,
            btnDate,
            btnTime});
			tsHeaderFooter.Location = new System.Drawing.Point(137, 196);
			tsHeaderFooter.Name = "tsHeaderFooter";
			tsHeaderFooter.Size = new System.Drawing.Size(81, 25);
			tsHeaderFooter.TabIndex = 22;
			// 
			// btnPage
			// 
			btnPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnPage.Image = (System.Drawing.Image)(resources.GetObject("btnPage.Image"));
			btnPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnPage.Name = "btnPage";
			btnPage.Size = new System.Drawing.Size(23, 22);
			btnPage.ToolTipText = "Insert page field";
			btnPage.Click += new System.EventHandler(btnPage_Click);
			// 
			// btnPages
			// 
			btnPages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnPages.Image = (System.Drawing.Image)(resources.GetObject("btnPages.Image"));
			btnPages.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnPages.Name = "btnPages";
			btnPages.Size = new System.Drawing.Size(23, 22);
			btnPages.ToolTipText = "Insert number of pages field";
			btnPages.Click += new System.EventHandler(btnPages_Click);
			// 
			// btnDate
			// 
			btnDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnDate.Image = (System.Drawing.Image)(resources.GetObject("btnDate.Image"));
			btnDate.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnDate.Name = "btnDate";
			btnDate.Size = new System.Drawing.Size(23, 22);
			btnDate.ToolTipText = "Insert date printed field";
			btnDate.Click += new System.EventHandler(btnDate_Click);
			// 
			// btnTime
			// 
			btnTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnTime.Image = (System.Drawing.Image)(resources.GetObject("btnTime.Image"));
			btnTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnTime.Name = "btnTime";
			btnTime.Size = new System.Drawing.Size(23, 22);
			btnTime.ToolTipText = "Insert time printed field";
			btnTime.Click += new System.EventHandler(btnTime_Click);
			// 
			// txtFooterRight
			// 
			txtFooterRight.Location = new System.Drawing.Point(243, 153);
			txtFooterRight.Multiline = true;
			txtFooterRight.Name = "txtFooterRight";
			txtFooterRight.Size = new System.Drawing.Size(112, 44);
			txtFooterRight.TabIndex = 19;
			txtFooterRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			txtFooterRight.Enter += new System.EventHandler(HeaderFooterText_Enter);
			txtFooterRight.Leave += new System.EventHandler(HeaderFooterText_Leave);
			// 
			// txtFooterCenter
			// 
			txtFooterCenter.Location = new System.Drawing.Point(124, 153);
			txtFooterCenter.Multiline = true;
			txtFooterCenter.Name = "txtFooterCenter";
			txtFooterCenter.Size = new System.Drawing.Size(112, 44);
			txtFooterCenter.TabIndex = 18;
			txtFooterCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			txtFooterCenter.Enter += new System.EventHandler(HeaderFooterText_Enter);
			txtFooterCenter.Leave += new System.EventHandler(HeaderFooterText_Leave);
			// 
			// txtFooterLeft
			// 
			txtFooterLeft.Location = new System.Drawing.Point(6, 153);
			txtFooterLeft.Multiline = true;
			txtFooterLeft.Name = "txtFooterLeft";
			txtFooterLeft.Size = new System.Drawing.Size(112, 44);
			txtFooterLeft.TabIndex = 17;
			txtFooterLeft.Enter += new System.EventHandler(HeaderFooterText_Enter);
			txtFooterLeft.Leave += new System.EventHandler(HeaderFooterText_Leave);
			// 
			// txtHeaderRight
			// 
			txtHeaderRight.Location = new System.Drawing.Point(243, 56);
			txtHeaderRight.Multiline = true;
			txtHeaderRight.Name = "txtHeaderRight";
			txtHeaderRight.Size = new System.Drawing.Size(112, 44);
			txtHeaderRight.TabIndex = 15;
			txtHeaderRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			txtHeaderRight.Enter += new System.EventHandler(HeaderFooterText_Enter);
			txtHeaderRight.Leave += new System.EventHandler(HeaderFooterText_Leave);
			// 
			// txtHeaderCenter
			// 
			txtHeaderCenter.Location = new System.Drawing.Point(124, 56);
			txtHeaderCenter.Multiline = true;
			txtHeaderCenter.Name = "txtHeaderCenter";
			txtHeaderCenter.Size = new System.Drawing.Size(112, 44);
			txtHeaderCenter.TabIndex = 14;
			txtHeaderCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			txtHeaderCenter.Enter += new System.EventHandler(HeaderFooterText_Enter);
			txtHeaderCenter.Leave += new System.EventHandler(HeaderFooterText_Leave);
			// 
			// txtHeaderLeft
			// 
			txtHeaderLeft.Location = new System.Drawing.Point(6, 56);
			txtHeaderLeft.Multiline = true;
			txtHeaderLeft.Name = "txtHeaderLeft";
			txtHeaderLeft.Size = new System.Drawing.Size(112, 44);
			txtHeaderLeft.TabIndex = 13;
			txtHeaderLeft.Enter += new System.EventHandler(HeaderFooterText_Enter);
			txtHeaderLeft.Leave += new System.EventHandler(HeaderFooterText_Leave);
			// 
			// lblFooter
			// 
			lblFooter.AutoSize = true;
			lblFooter.Location = new System.Drawing.Point(3, 108);
			lblFooter.Name = "lblFooter";
			lblFooter.Size = new System.Drawing.Size(40, 13);
			lblFooter.TabIndex = 16;
			lblFooter.Text = "Footer:";
			// 
			// lblHeader
			// 
			lblHeader.AutoSize = true;
			lblHeader.Location = new System.Drawing.Point(3, 12);
			lblHeader.Name = "lblHeader";
			lblHeader.Size = new System.Drawing.Size(45, 13);
			lblHeader.TabIndex = 12;
			lblHeader.Text = "Header:";
			// 
			// tpLegend
			// 
			tpLegend.Controls.Add(fntLegendLabel);
			tpLegend.Controls.Add(fntLegend);
			tpLegend.Controls.Add(lblInch);
			tpLegend.Controls.Add(lblLegendWidth);
			tpLegend.Controls.Add(nudLegendTextAreaWidth);
			tpLegend.Controls.Add(tsLegend);
			tpLegend.Controls.Add(txtLegendRight);
			tpLegend.Controls.Add(txtLegendCenter);
			tpLegend.Controls.Add(txtLegendLeft);
			tpLegend.Location = new System.Drawing.Point(4, 22);
			tpLegend.Name = "tpLegend";
			tpLegend.Padding = new System.Windows.Forms.Padding(3);
			tpLegend.Size = new System.Drawing.Size(358, 221);
			tpLegend.TabIndex = 1;
			tpLegend.Text = "Legend";
			tpLegend.UseVisualStyleBackColor = true;
			// 
			// fntLegendLabel
			// 
			fntLegendLabel.AutoSize = true;
			fntLegendLabel.Font = new System.Drawing.Font("Tahoma", 8.25F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, 204);
			fntLegendLabel.Location = new System.Drawing.Point(6, 167);
			fntLegendLabel.Name = "fntLegendLabel";
			fntLegendLabel.ShowColor = true;
			fntLegendLabel.ShowEffects = true;
			fntLegendLabel.Size = new System.Drawing.Size(214, 29);
			fntLegendLabel.TabIndex = 32;
			// 
			// fntLegend
			// 
			fntLegend.AutoSize = true;
			fntLegend.Font = new System.Drawing.Font("Tahoma", 8.25F,
				System.Drawing.FontStyle.Regular,
				System.Drawing.GraphicsUnit.Point, 204);
			fntLegend.Location = new System.Drawing.Point(6, 24);
			fntLegend.Name = "fntLegend";
			fntLegend.ShowColor = true;
			fntLegend.ShowEffects = true;
			fntLegend.Size = new System.Drawing.Size(214, 29);
			fntLegend.TabIndex = 32;
			// 
			// lblInch
			// 
			lblInch.AutoSize = true;
			lblInch.Location = new System.Drawing.Point(125, 136);
			lblInch.Name = "lblInch";
			lblInch.Size = new System.Drawing.Size(18, 13);
			lblInch.TabIndex = 31;
			lblInch.Text = "in.";
			// 
			// lblLegendWidth
			// 
			lblLegendWidth.AutoSize = true;
			lblLegendWidth.Location = new System.Drawing.Point(3, 136);
			lblLegendWidth.Name = "lblLegendWidth";
			lblLegendWidth.Size = new System.Drawing.Size(38, 13);
			lblLegendWidth.TabIndex = 31;
			lblLegendWidth.Text = "W&idth:";
			// 
			// nudLegendTextAreaWidth
			// 
			nudLegendTextAreaWidth.Location = new System.Drawing.Point(56, 133);
			nudLegendTextAreaWidth.Name = "nudLegendTextAreaWidth";
			nudLegendTextAreaWidth.Size = new System.Drawing.Size(57, 20);
			nudLegendTextAreaWidth.TabIndex = 30;
			// 
			// tsLegend
			// 
			tsLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			tsLegend.CanOverflow = false;
			tsLegend.Dock = System.Windows.Forms.DockStyle.None;
			tsLegend.Enabled = false;
			tsLegend.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			tsLegend.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            btnLegendPage,
            btnLegendPages,
            btnLegendDate,
            btnLegendTime});
			tsLegend.Location = new System.Drawing.Point(138, 99);
			tsLegend.Name = "tsLegend";
			tsLegend.Size = new System.Drawing.Size(81, 25);
			tsLegend.TabIndex = 27;
			// 
			// btnLegendPage
			// 
			btnLegendPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnLegendPage.Image = (System.Drawing.Image)(resources.GetObject("btnLegendPage.Image"));
			btnLegendPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnLegendPage.Name = "btnLegendPage";
			btnLegendPage.Size = new System.Drawing.Size(23, 22);
			btnLegendPage.ToolTipText = "Insert page field";
			btnLegendPage.Click += new System.EventHandler(btnPage_Click);
			// 
			// btnLegendPages
			// 
			btnLegendPages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnLegendPages.Image = (System.Drawing.Image)(resources.GetObject("btnLegendPages.Image"));
			btnLegendPages.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnLegendPages.Name = "btnLegendPages";
			btnLegendPages.Size = new System.Drawing.Size(23, 22);
			btnLegendPages.ToolTipText = "Insert number of pages field";
			btnLegendPages.Click += new System.EventHandler(btnPages_Click);
			// 
			// btnLegendDate
			// 
			btnLegendDate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnLegendDate.Image = (System.Drawing.Image)(resources.GetObject("btnLegendDate.Image"));
			btnLegendDate.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnLegendDate.Name = "btnLegendDate";
			btnLegendDate.Size = new System.Drawing.Size(23, 22);
			btnLegendDate.ToolTipText = "Insert date printed field";
			btnLegendDate.Click += new System.EventHandler(btnDate_Click);
			// 
			// btnLegendTime
			// 
			btnLegendTime.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			btnLegendTime.Image = (System.Drawing.Image)(resources.GetObject("btnLegendTime.Image"));
			btnLegendTime.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnLegendTime.Name = "btnLegendTime";
			btnLegendTime.Size = new System.Drawing.Size(23, 22);
			btnLegendTime.ToolTipText = "Insert time printed field";
			btnLegendTime.Click += new System.EventHandler(btnTime_Click);
			// 
			// txtLegendRight
			// 
			txtLegendRight.Location = new System.Drawing.Point(243, 55);
			txtLegendRight.Multiline = true;
			txtLegendRight.Name = "txtLegendRight";
			txtLegendRight.Size = new System.Drawing.Size(112, 44);
			txtLegendRight.TabIndex = 24;
			txtLegendRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			txtLegendRight.Enter += new System.EventHandler(LegendText_Enter);
			txtLegendRight.Leave += new System.EventHandler(LegendText_Leave);
			// 
			// txtLegendCenter
			// 
			txtLegendCenter.Location = new System.Drawing.Point(124, 55);
			txtLegendCenter.Multiline = true;
			txtLegendCenter.Name = "txtLegendCenter";
			txtLegendCenter.Size = new System.Drawing.Size(112, 44);
			txtLegendCenter.TabIndex = 23;
			txtLegendCenter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			txtLegendCenter.Enter += new System.EventHandler(LegendText_Enter);
			txtLegendCenter.Leave += new System.EventHandler(LegendText_Leave);
			// 
			// txtLegendLeft
			// 
			txtLegendLeft.Location = new System.Drawing.Point(6, 55);
			txtLegendLeft.Multiline = true;
			txtLegendLeft.Name = "txtLegendLeft";
			txtLegendLeft.Size = new System.Drawing.Size(112, 44);
			txtLegendLeft.TabIndex = 22;
			txtLegendLeft.Enter += new System.EventHandler(LegendText_Enter);
			txtLegendLeft.Leave += new System.EventHandler(LegendText_Leave);
			// 
			// tpView
			// 
			tpView.Controls.Add(grpScaling);
			tpView.Controls.Add(grpPrintColumn);
			tpView.Controls.Add(lblColsAllPages);
			tpView.Controls.Add(nudNumberOfRepeatColumns);
			tpView.Controls.Add(chbPrintRepeatColumns);
			tpView.Location = new System.Drawing.Point(4, 22);
			tpView.Name = "tpView";
			tpView.Size = new System.Drawing.Size(358, 221);
			tpView.TabIndex = 2;
			tpView.Text = "View";
			tpView.UseVisualStyleBackColor = true;
			// 
			// grpScaling
			// 
			grpScaling.Controls.Add(cbFit);
			grpScaling.Controls.Add(rbFitToPage);
			grpScaling.Controls.Add(rbAdjustTo);
			grpScaling.Controls.Add(lblNormalSize);
			grpScaling.Controls.Add(nudScaling);
			grpScaling.Location = new System.Drawing.Point(15, 81);
			grpScaling.Name = "grpScaling";
			grpScaling.Size = new System.Drawing.Size(297, 74);
			grpScaling.TabIndex = 1;
			grpScaling.TabStop = false;
			grpScaling.Text = "Scaling";
			// 
			// cbFit
			// 
			cbFit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbFit.FormattingEnabled = true;
			cbFit.Items.AddRange(new object[] {
            "Fit horizontally",
            "Fit vertically",
            "Fit entirely"});
			cbFit.Location = new System.Drawing.Point(131, 46);
			cbFit.Name = "cbFit";
			cbFit.Size = new System.Drawing.Size(121, 21);
			cbFit.TabIndex = 3;
			// 
			// rbFitToPage
			// 
			rbFitToPage.AutoSize = true;
			rbFitToPage.Location = new System.Drawing.Point(6, 46);
			rbFitToPage.Name = "rbFitToPage";
			rbFitToPage.Size = new System.Drawing.Size(78, 17);
			rbFitToPage.TabIndex = 2;
			rbFitToPage.TabStop = true;
			rbFitToPage.Text = "Fit to page:";
			rbFitToPage.UseVisualStyleBackColor = true;
			// 
			// rbAdjustTo
			// 
			rbAdjustTo.AutoSize = true;
			rbAdjustTo.Location = new System.Drawing.Point(5, 23);
			rbAdjustTo.Name = "rbAdjustTo";
			rbAdjustTo.Size = new System.Drawing.Size(69, 17);
			rbAdjustTo.TabIndex = 0;
			rbAdjustTo.TabStop = true;
			rbAdjustTo.Text = "Adjust to:";
			rbAdjustTo.UseVisualStyleBackColor = true;
			// 
			// lblNormalSize
			// 
			lblNormalSize.AutoSize = true;
			lblNormalSize.Location = new System.Drawing.Point(192, 22);
			lblNormalSize.Name = "lblNormalSize";
			lblNormalSize.Size = new System.Drawing.Size(62, 13);
			lblNormalSize.TabIndex = 2;
			lblNormalSize.Text = "normal size.";
			// 
			// nudScaling
			// 
			nudScaling.DecimalPlaces = 1;
			nudScaling.Location = new System.Drawing.Point(131, 20);
			nudScaling.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			nudScaling.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			nudScaling.Name = "nudScaling";
			nudScaling.Size = new System.Drawing.Size(39, 20);
			nudScaling.TabIndex = 1;
			nudScaling.Value = new decimal(new int[] {
            10,
            0,
            0,
            65536});
			// 
			// grpPrintColumn
			// 
			grpPrintColumn.Controls.Add(rbPrintOnlyFirstColumns);
			grpPrintColumn.Controls.Add(lblColumns);
			grpPrintColumn.Controls.Add(rbPrintAllColumns);
			grpPrintColumn.Controls.Add(nudNumberOfFirstColumns);
			grpPrintColumn.Location = new System.Drawing.Point(15, 10);
			grpPrintColumn.Name = "grpPrintColumn";
			grpPrintColumn.Size = new System.Drawing.Size(297, 66);
			grpPrintColumn.TabIndex = 0;
			grpPrintColumn.TabStop = false;
			grpPrintColumn.Text = "Print column";
			// 
			// rbPrintOnlyFirstColumns
			// 
			rbPrintOnlyFirstColumns.AutoSize = true;
			rbPrintOnlyFirstColumns.Location = new System.Drawing.Point(6, 43);
			rbPrintOnlyFirstColumns.Name = "rbPrintOnlyFirstColumns";
			rbPrintOnlyFirstColumns.Size = new System.Drawing.Size(90, 17);
			rbPrintOnlyFirstColumns.TabIndex = 1;
			rbPrintOnlyFirstColumns.TabStop = true;
			rbPrintOnlyFirstColumns.Text = "Print only first ";
			rbPrintOnlyFirstColumns.UseVisualStyleBackColor = true;
			// 
			// lblColumns
			// 
			lblColumns.AutoSize = true;
			lblColumns.Location = new System.Drawing.Point(192, 43);
			lblColumns.Name = "lblColumns";
			lblColumns.Size = new System.Drawing.Size(49, 13);
			lblColumns.TabIndex = 2;
			lblColumns.Text = "columns.";
			// 
			// rbPrintAllColumns
			// 
			rbPrintAllColumns.AutoSize = true;
			rbPrintAllColumns.Location = new System.Drawing.Point(6, 20);
			rbPrintAllColumns.Name = "rbPrintAllColumns";
			rbPrintAllColumns.Size = new System.Drawing.Size(104, 17);
			rbPrintAllColumns.TabIndex = 0;
			rbPrintAllColumns.TabStop = true;
			rbPrintAllColumns.Text = "Print all columns.";
			rbPrintAllColumns.UseVisualStyleBackColor = true;
			rbPrintAllColumns.CheckedChanged += new System.EventHandler(rbPrintAllColumns_CheckedChanged);
			// 
			// nudNumberOfFirstColumns
			// 
			nudNumberOfFirstColumns.Location = new System.Drawing.Point(131, 41);
			nudNumberOfFirstColumns.Name = "nudNumberOfFirstColumns";
			nudNumberOfFirstColumns.Size = new System.Drawing.Size(39, 20);
			nudNumberOfFirstColumns.TabIndex = 2;
			// 
			// lblColsAllPages
			// 
			lblColsAllPages.AutoSize = true;
			lblColsAllPages.Location = new System.Drawing.Point(207, 165);
			lblColsAllPages.Name = "lblColsAllPages";
			lblColsAllPages.Size = new System.Drawing.Size(109, 13);
			lblColsAllPages.TabIndex = 2;
			lblColsAllPages.Text = "columns on all pages.";
			// 
			// nudNumberOfRepeatColumns
			// 
			nudNumberOfRepeatColumns.Location = new System.Drawing.Point(147, 163);
			nudNumberOfRepeatColumns.Name = "nudNumberOfRepeatColumns";
			nudNumberOfRepeatColumns.Size = new System.Drawing.Size(39, 20);
			nudNumberOfRepeatColumns.TabIndex = 3;
			// 
			// chbPrintRepeatColumns
			// 
			chbPrintRepeatColumns.AutoSize = true;
			chbPrintRepeatColumns.Location = new System.Drawing.Point(15, 164);
			chbPrintRepeatColumns.Name = "chbPrintRepeatColumns";
			chbPrintRepeatColumns.Size = new System.Drawing.Size(66, 17);
			chbPrintRepeatColumns.TabIndex = 2;
			chbPrintRepeatColumns.Text = "Print &first";
			chbPrintRepeatColumns.UseVisualStyleBackColor = true;
			chbPrintRepeatColumns.CheckedChanged += new System.EventHandler(chbPrintRepeatColumns_CheckedChanged);
			// 
			// btnCancel
			// 
			btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(309, 261);
			btnCancel.Margin = new System.Windows.Forms.Padding(4);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(64, 22);
			btnCancel.TabIndex = 5;
			btnCancel.Text = "Cancel";
			btnCancel.UseVisualStyleBackColor = true;

			// btnOk
			// 
			btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOk.Location = new System.Drawing.Point(239, 261);
			btnOk.Margin = new System.Windows.Forms.Padding(4);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(64, 22);
			btnOk.TabIndex = 4;
			btnOk.Text = "OK";
			btnOk.UseVisualStyleBackColor = true;
			btnOk.Click += new System.EventHandler(btnOk_Click);
			// 
			// PrintStyleOptionsForm
			// 
			this.AcceptButton = btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(382, 287);
			this.Controls.Add(btnCancel);
			this.Controls.Add(btnOk);
			this.Controls.Add(tabControl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintStyleOptionsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Style Settings";
			this.tabControl.ResumeLayout(false);
			this.tpHeaderFooter.ResumeLayout(false);
			this.tpHeaderFooter.PerformLayout();
			this.tsHeaderFooter.ResumeLayout(false);
			this.tsHeaderFooter.PerformLayout();
			this.tpLegend.ResumeLayout(false);
			this.tpLegend.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLegendTextAreaWidth)).EndInit();
			this.tsLegend.ResumeLayout(false);
			this.tsLegend.PerformLayout();
			this.tpView.ResumeLayout(false);
			this.tpView.PerformLayout();
			this.grpScaling.ResumeLayout(false);
			this.grpScaling.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudScaling)).EndInit();
			this.grpPrintColumn.ResumeLayout(false);
			this.grpPrintColumn.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudNumberOfFirstColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudNumberOfRepeatColumns)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
