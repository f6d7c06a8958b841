/*
 * A dialog that copies a C1OlapPrintDocument's page, margin, header/footer and grid, chart and
 * raw-data print settings into its controls, and writes them back when the user confirms.
 * Assigning Document clears the paper-size list and calls LoadProperties, and OK calls
 * SaveProperties before closing, while Cancel writes nothing back. Header and footer are each kept
 * in the document as one string of up to three tab-separated parts, shown as left, center and
 * right text boxes. Toolbar buttons insert the macro token held in their Tag, and the presets menu
 * fills all three boxes at once. The grid, chart and raw-data groups are disabled when the
 * document has no such component.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Security.Permissions;
using System.Windows.Forms;

using C1.Win.BrateTra;

namespace C1.Win.Olap
{
    /// <summary>
    /// Dialog used to customize footers, page settings, and other properties of a 
    /// <see cref="C1OlapPrintDocument"/>.
    /// </summary>
    public class PrintDocumentOptions : Form
    {
        /// <summary>
        /// Document being edited; LoadProperties and SaveProperties dereference it without a null
        /// check, so OK assumes Document has been set.
        /// </summary>
        C1OlapPrintDocument _doc;

        #region ** construction

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintDocumentOptions"/> class.
        /// </summary>
        public PrintDocumentOptions()
        {
            // Must run before Document is assigned, because the setter writes straight into these
            // controls.
            InitializeComponent();
        }

        #endregion

        #region ** object model

        /// <summary>
        /// Gets or sets the <see cref="C1OlapPrintDocument"/> to which the options apply.
        /// </summary>
        public C1OlapPrintDocument Document
        {
            get { return _doc; }
            set
            {
                // Assigning the same instance again does nothing, so controls are not reloaded;
                // assigning null clears only the paper list and leaves other controls as they
                // were.
                if (value != _doc)
                {
                    _doc = value;

                    // The list is cleared before reloading so sizes don't pile up, and this also
                    // resets SelectedIndex to -1, which the selection test in LoadProperties
                    // relies on.
                    _cmbPaperSize.Items.Clear();

                    if (_doc != null)
                    {
                        LoadProperties();
                    }
                }
            }
        }

        #endregion

        #region ** implementation

        // load options from document
        void LoadProperties()
        {
            // load page settings
            _btnLandscape.Checked = _doc.DefaultPageSettings.Landscape;
            // Set explicitly rather than left to the radio group, so both buttons match the
            // document even before the form is shown.
            _btnPortrait.Checked = !_btnLandscape.Checked;

            // load paper sizes available
            string defValue = _doc.DefaultPageSettings.PaperSize.PaperName;
            foreach (PaperSize ps in _doc.PrinterSettings.PaperSizes)
            {
                _cmbPaperSize.Items.Add(new PaperSizeHolder(ps));
                // The SelectedIndex < 0 test selects only the first size whose name matches the
                // default; later sizes with the same name are listed but not chosen. If none
                // match, nothing is selected and SaveProperties keeps the document's paper size.
                if (_cmbPaperSize.SelectedIndex < 0 && ps.PaperName == defValue)
                {
                    _cmbPaperSize.SelectedIndex = _cmbPaperSize.Items.Count - 1;
                }
            }

            // load margins
            Margins m = _doc.DefaultPageSettings.Margins;
            // Margins are held in hundredths of an inch and shown in inches, e.g. 75 becomes 0.75;
            // SaveProperties multiplies by 100 and truncates, so 0.755 goes back as 75. Setting
            // Value outside the spinner's Minimum/Maximum throws ArgumentOutOfRangeException.
            _mgLeft.Value = m.Left / 100.0m;
            _mgTop.Value = m.Top / 100.0m;
            _mgRight.Value = m.Right / 100.0m;
            _mgBottom.Value = m.Bottom / 100.0m;

            _chkHdrSeparator.Checked = _doc.HeaderSeparator;
            // load header text
            if (!string.IsNullOrEmpty(_doc.HeaderText))
            {
                // Parts map by position: "Title\t\t&[Page]" gives left "Title", center empty,
                // right "&[Page]"; parts past the third are ignored. When the header is empty the
                // boxes and their fonts keep their current values.
                string[] hdr = _doc.HeaderText.Split('\t');
                _txtHdrLeft.Text = hdr[0];
                _txtHdrCenter.Text = hdr.Length > 1 ? hdr[1] : string.Empty;
                _txtHdrRight.Text = hdr.Length > 2 ? hdr[2] : string.Empty;
                // All three boxes share one font because SaveProperties reads back only the left
                // box's font.
                _txtHdrLeft.Font =
                _txtHdrCenter.Font =
                _txtHdrRight.Font = _doc.HeaderFont;
            }

            _chkFtrSeparator.Checked = _doc.FooterSeparator;
            // load footer text
            if (!string.IsNullOrEmpty(_doc.FooterText))
            {
                // Same tab-separated mapping as the header, with the same behavior for an empty
                // footer.
                string[] ftr = _doc.FooterText.Split('\t');
                _txtFtrLeft.Text = ftr[0];
                _txtFtrCenter.Text = ftr.Length > 1 ? ftr[1] : string.Empty;
                _txtFtrRight.Text = ftr.Length > 2 ? ftr[2] : string.Empty;
                _txtFtrLeft.Font =
                _txtFtrCenter.Font =
                _txtFtrRight.Font = _doc.FooterFont;
            }

            // grid not present
            if (_doc.OlapGrid == null)
            {
                // The group's controls keep their designer defaults, and SaveProperties skips the
                // grid entirely.
                _groupGrid.Enabled = false;
            }
            else
            {
                _chkShowGrid.Checked = _doc.ShowGrid;
                PrintGridFlags opts = _doc.GridOptions;
                _chkGridExtendLastColumn.Checked = (opts & PrintGridFlags.ExtendLastCol) != 0;
                // FitToPage wins when both fit flags are set; with neither flag, actual size is
                // chosen. ExtendLastCol is read on its own.
                if ((opts & PrintGridFlags.FitToPage) != 0)
                {
                    _btnGridFitToPage.Checked = true;
                }
                else if ((opts & PrintGridFlags.FitToPageWidth) != 0)
                {
                    _btnGridFitToPageWidth.Checked = true;
                }
                else _btnGridActualSize.Checked = true;
            }

            // chart not present
            if (_doc.OlapChart == null)
            {
                _groupChart.Enabled = false;
            }
            else
            {
                _chkShowChart.Checked = _doc.ShowChart;
                // The boolean picks one of the two radio buttons, so exactly one ends up checked.
                if (_doc.ChartFillsPage) 
                { 
                    _btnChartFitToPage.Checked = true; 
                }
                else _btnChartActualSize.Checked = true;
            }

            // raw data not present
            if (_doc.RawDataGrid == null)
            {
                _groupRawData.Enabled = false;
            }
            else
            {
                _chkShowRawData.Checked = _doc.ShowRawData;
                // Same flag-to-control mapping as the grid block, applied to RawDataOptions.
                PrintGridFlags opts = _doc.RawDataOptions;
                _chkRawExtendLastColumn.Checked = (opts & PrintGridFlags.ExtendLastCol) != 0;
                if ((opts & PrintGridFlags.FitToPage) != 0)
                {
                    _btnRawFitToPage.Checked = true;
                }
                else if ((opts & PrintGridFlags.FitToPageWidth) != 0)
                {
                    _btnRawFitToPageWidth.Checked = true;
                }
                else _btnRawActualSize.Checked = true;
            }
        }

        // save changes to document
        void SaveProperties()
        {
            // save page settings
            _doc.DefaultPageSettings.Landscape = _btnLandscape.Checked;
            // The cast yields null when no size is selected, and then the document's paper size is
            // left unchanged.
            PaperSizeHolder selSize = _cmbPaperSize.SelectedItem as PaperSizeHolder;
            if (selSize != null)
            {
                _doc.DefaultPageSettings.PaperSize = selSize.PaperSize;
            }

            // save margins
            _doc.DefaultPageSettings.Margins = new Margins(
                (int)(100 * _mgLeft.Value),
                (int)(100 * _mgRight.Value),
                (int)(100 * _mgTop.Value),
                (int)(100 * _mgBottom.Value));

            // save header text
            _doc.HeaderText = string.Format("{0}\t{1}\t{2}", _txtHdrLeft.Text, _txtHdrCenter.Text, _txtHdrRight.Text).TrimEnd('\t');
            // The header text was built by joining the three boxes with tabs and trimming trailing
            // tabs, so "A","","" saves as "A", all empty saves as an empty string, and "","","B"
            // keeps its inner tabs as "\t\tB".
            _doc.HeaderFont = _txtHdrLeft.Font;
            _doc.HeaderSeparator = _chkHdrSeparator.Checked;

            // save footer text
            _doc.FooterText = string.Format("{0}\t{1}\t{2}", _txtFtrLeft.Text, _txtFtrCenter.Text, _txtFtrRight.Text).TrimEnd('\t');
            // Footer is built the same way; its font is taken from the left box since all three
            // share it.
            _doc.FooterFont = _txtFtrLeft.Font;
            _doc.FooterSeparator = _chkFtrSeparator.Checked;

            // save grid
            if (_doc.OlapGrid != null)
            {
                _doc.ShowGrid = _chkShowGrid.Checked;
                // Starting from 0 means the saved value holds only the bits this dialog controls.
                PrintGridFlags opts = 0;
                if (_chkGridExtendLastColumn.Checked) opts |= PrintGridFlags.ExtendLastCol;
                // The radio buttons allow one choice, and actual size adds no flag, so opts is
                // either 0 or ExtendLastCol for it.
                if (_btnGridFitToPage.Checked)
                {
                    opts |= PrintGridFlags.FitToPage;
                }
                else if (_btnGridFitToPageWidth.Checked)
                {
                    opts |= PrintGridFlags.FitToPageWidth;
                }
                _doc.GridOptions = opts;
            }

            // save chart
            if (_doc.OlapChart == null)
            {
                _groupChart.Enabled = false;
            }
            else
            {
                _doc.ShowChart = _chkShowChart.Checked;
                // False for actual size, and also when neither radio button is checked.
                _doc.ChartFillsPage = _btnChartFitToPage.Checked;
            }

            // save raw data
            if (_doc.RawDataGrid != null)
            {
                _doc.ShowRawData = _chkShowRawData.Checked;
                // Built the same way as the grid flags, from zero.
                PrintGridFlags opts = 0;
                if (_chkRawExtendLastColumn.Checked) opts |= PrintGridFlags.ExtendLastCol;
                if (_btnRawFitToPage.Checked)
                {
                    opts |= PrintGridFlags.FitToPage;
                }
                else if (_btnRawFitToPageWidth.Checked)
                {
                    opts |= PrintGridFlags.FitToPageWidth;
                }
                _doc.RawDataOptions = opts;
            }
        }

        // insert macro using macro buttons
        void btnMacro_Click(object sender, EventArgs e)
        {
            // Tag holds the macro token set in InitializeComponent, e.g. "&[Page]"; assigning
            // SelectedText inserts it at the caret, replacing any selection.
            ToolStripButton btn = sender as ToolStripButton;
            // Falls back to the left header box when focus is not on a text box.
            TextBox tb = this.ActiveControl as TextBox;
            if (tb == null) tb = _txtHdrLeft;
            tb.SelectedText = (string)btn.Tag;
        }

        // insert macros from presets menu
        void _menuPresets_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string hdr = string.Empty;
            // The None item matches no branch, so hdr stays empty and all three target boxes are
            // cleared.
            if (e.ClickedItem == _presetPageNo)
            {
                hdr = Properties.Resources.PresetPageNo;
            }
            else if (e.ClickedItem == _presetConfidential)
            {
                hdr = Properties.Resources.PresetConfidential;
            }
            else if (e.ClickedItem == _presetPreparedBy)
            {
                hdr = Properties.Resources.PresetPreparedBy;
            }

            TextBox tb = this.ActiveControl as TextBox;
            // The preset goes to the footer only when a footer box has focus; otherwise it goes to
            // the header.
            if (tb == _txtFtrLeft || tb == _txtFtrCenter || tb == _txtFtrRight)
            {
                SetHeaderContent(hdr, _txtFtrLeft, _txtFtrCenter, _txtFtrRight);
            }
            else SetHeaderContent(hdr, _txtHdrLeft, _txtHdrCenter, _txtHdrRight);
        }
        void SetHeaderContent(string hdr, params TextBox[] tb)
        {
            // Fills exactly three boxes by position: "a\tb" gives a, b and empty. Fewer than three
            // boxes passed in throws IndexOutOfRangeException.
            string[] content = hdr.Split('\t');
            for (int i = 0; i < 3; i++)
            {
                tb[i].Text = content.Length > i ? content[i] : string.Empty;
            }
        }

        // change fonts in header
        void _btnHeaderFont_Click(object sender, EventArgs e)
        {
            using (FontDialog fd = new FontDialog())
            {
                // Seeded with the left box's font; Cancel leaves the fonts unchanged, and using
                // disposes the dialog either way.
                fd.Font = _txtHdrLeft.Font;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    _txtHdrLeft.Font =
                    _txtHdrCenter.Font =
                    _txtHdrRight.Font = fd.Font;
                }
            }
        }
        void _btnFooterFont_Click(object sender, EventArgs e)
        {
            using (FontDialog fd = new FontDialog())
            {
                // Same as the header font handler, for the footer boxes.
                fd.Font = _txtFtrLeft.Font;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    _txtFtrLeft.Font =
                    _txtFtrCenter.Font =
                    _txtFtrRight.Font = fd.Font;
                }
            }
        }

        // OK, cancel, what else?...
        void _btnOK_Click(object sender, EventArgs e)
        {
            // Saving before setting DialogResult means the document is updated by the time the
            // ShowDialog caller resumes; setting DialogResult closes the modal form.
            SaveProperties();
            DialogResult = DialogResult.OK;
        }
        void _btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written back, so edits made in the controls are discarded.
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        #region ** designer

        IContainer components;
        TabControl tabControl1;
        TabPage tabPage1;
        TabPage tabPage3;
        TabPage tabPage4;
        Button _btnOK;
        Button _btnCancel;
        RadioButton _btnLandscape;
        RadioButton _btnPortrait;
        PictureBox pictureBox1;
        PictureBox pictureBox2;
        ComboBox _cmbPaperSize;
        Label label2;
        Label label1;
        NumericUpDown _mgBottom;
        NumericUpDown _mgTop;
        Label label5;
        Label label4;
        Label label3;
        PictureBox pictureBox3;
        NumericUpDown _mgLeft;
        NumericUpDown _mgRight;
        Label label7;
        Label label6;
        TableLayoutPanel tableLayoutPanel2;
        TextBox _txtFtrRight;
        TextBox _txtFtrCenter;
        TextBox _txtFtrLeft;
        TableLayoutPanel tableLayoutPanel1;
        TextBox _txtHdrRight;
        TextBox _txtHdrCenter;
        TextBox _txtHdrLeft;
        ToolStrip toolStrip1;
        ToolStripButton toolStripButton1;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton toolStripButton2;
        ToolStripButton toolStripButton3;
        ToolStripSeparator toolStripSeparator2;
        ToolStripButton toolStripButton4;
        ToolStripButton toolStripButton5;
        ToolStripSeparator toolStripSeparator3;
        ToolStripDropDownButton _menuPresets;
        ToolStripMenuItem _presetNone;
        ToolStripMenuItem _presetPageNo;
        ToolStripMenuItem _presetConfidential;
        ToolStripMenuItem _presetPreparedBy;
        RadioButton _btnGridFitToPage;
        RadioButton _btnGridActualSize;
        GroupBox _groupRawData;
        CheckBox _chkShowRawData;
        Label label13;
        RadioButton _btnRawActualSize;
        CheckBox _chkRawExtendLastColumn;
        RadioButton _btnRawFitToPage;
        RadioButton _btnRawFitToPageWidth;
        GroupBox _groupChart;
        CheckBox _chkShowChart;
        Label label12;
        RadioButton _btnChartActualSize;
        RadioButton _btnChartFitToPage;
        GroupBox _groupGrid;
        CheckBox _chkShowGrid;
        Label label11;
        CheckBox _chkGridExtendLastColumn;
        RadioButton _btnGridFitToPageWidth;
        ToolStripButton toolStripButton6;
        Button _btnFooterFont;
        Button _btnHeaderFont;
        Label label17;
        Label label16;
        CheckBox _chkFtrSeparator;
        CheckBox _chkHdrSeparator;
        ToolStripSeparator toolStripSeparator4;
        ToolStripButton toolStripButton7;
        ToolStripButton toolStripButton8;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Builds the control tree; positions, texts and images come from the form's resources
        /// through ApplyResources. The toolbar button Tags are the macro tokens btnMacro_Click
        /// inserts, and the margin spinners show two decimal places to match the inch conversion in
        /// LoadProperties.
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PrintDocumentOptions));
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.pictureBox3 = new PictureBox();
            this._mgBottom = new NumericUpDown();
            this._mgLeft = new NumericUpDown();
            this._mgRight = new NumericUpDown();
            this._mgTop = new NumericUpDown();
            this.label5 = new Label();
            this._cmbPaperSize = new ComboBox();
            this.label7 = new Label();
            this.label6 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this._btnLandscape = new RadioButton();
            this._btnPortrait = new RadioButton();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.tabPage3 = new TabPage();
            this._chkFtrSeparator = new CheckBox();
            this._chkHdrSeparator = new CheckBox();
            this.toolStrip1 = new ToolStrip();
            this._menuPresets = new ToolStripDropDownButton();
            this._presetNone = new ToolStripMenuItem();
            this._presetPageNo = new ToolStripMenuItem();
            this._presetConfidential = new ToolStripMenuItem();
            this._presetPreparedBy = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButton6 = new ToolStripButton();
            this.toolStripButton4 = new ToolStripButton();
            this.toolStripButton5 = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripButton7 = new ToolStripButton();
            this.toolStripButton8 = new ToolStripButton();
            this._btnFooterFont = new Button();
            this._btnHeaderFont = new Button();
            this.label17 = new Label();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this._txtFtrRight = new TextBox();
            this._txtFtrCenter = new TextBox();
            this._txtFtrLeft = new TextBox();
            this.label16 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this._txtHdrRight = new TextBox();
            this._txtHdrCenter = new TextBox();
            this._txtHdrLeft = new TextBox();
            this.tabPage4 = new TabPage();
            this._groupRawData = new GroupBox();
            this._chkShowRawData = new CheckBox();
            this.label13 = new Label();
            this._btnRawActualSize = new RadioButton();
            this._chkRawExtendLastColumn = new CheckBox();
            this._btnRawFitToPage = new RadioButton();
            this._btnRawFitToPageWidth = new RadioButton();
            this._groupChart = new GroupBox();
            this._chkShowChart = new CheckBox();
            this.label12 = new Label();
            this._btnChartActualSize = new RadioButton();
            this._btnChartFitToPage = new RadioButton();
            this._groupGrid = new GroupBox();
            this._chkShowGrid = new CheckBox();
            this.label11 = new Label();
            this._btnGridActualSize = new RadioButton();
            this._chkGridExtendLastColumn = new CheckBox();
            this._btnGridFitToPage = new RadioButton();
            this._btnGridFitToPageWidth = new RadioButton();
            this._btnOK = new Button();
            this._btnCancel = new Button();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((ISupportInitialize)(this._mgBottom)).BeginInit();
            ((ISupportInitialize)(this._mgLeft)).BeginInit();
            ((ISupportInitialize)(this._mgRight)).BeginInit();
            ((ISupportInitialize)(this._mgTop)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this._groupRawData.SuspendLayout();
            this._groupChart.SuspendLayout();
            this._groupGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.pictureBox3);
            this.tabPage1.Controls.Add(this._mgBottom);
            this.tabPage1.Controls.Add(this._mgLeft);
            this.tabPage1.Controls.Add(this._mgRight);
            this.tabPage1.Controls.Add(this._mgTop);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this._cmbPaperSize);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this._btnLandscape);
            this.tabPage1.Controls.Add(this._btnPortrait);
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // _mgBottom
            // 
            this._mgBottom.DecimalPlaces = 2;
            this._mgBottom.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            resources.ApplyResources(this._mgBottom, "_mgBottom");
            this._mgBottom.Name = "_mgBottom";
            // 
            // _mgLeft
            // 
            this._mgLeft.DecimalPlaces = 2;
            this._mgLeft.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            resources.ApplyResources(this._mgLeft, "_mgLeft");
            this._mgLeft.Name = "_mgLeft";
            // 
            // _mgRight
            // 
            this._mgRight.DecimalPlaces = 2;
            this._mgRight.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            resources.ApplyResources(this._mgRight, "_mgRight");
            this._mgRight.Name = "_mgRight";
            // 
            // _mgTop
            // 
            this._mgTop.DecimalPlaces = 2;
            this._mgTop.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            resources.ApplyResources(this._mgTop, "_mgTop");
            this._mgTop.Name = "_mgTop";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // _cmbPaperSize
            // 
            this._cmbPaperSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this._cmbPaperSize.FormattingEnabled = true;
            resources.ApplyResources(this._cmbPaperSize, "_cmbPaperSize");
            this._cmbPaperSize.Name = "_cmbPaperSize";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _btnLandscape
            // 
            resources.ApplyResources(this._btnLandscape, "_btnLandscape");
            this._btnLandscape.Name = "_btnLandscape";
            this._btnLandscape.UseVisualStyleBackColor = true;
            // 
            // _btnPortrait
            // 
            resources.ApplyResources(this._btnPortrait, "_btnPortrait");
            this._btnPortrait.Checked = true;
            this._btnPortrait.Name = "_btnPortrait";
            this._btnPortrait.TabStop = true;
            this._btnPortrait.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this._chkFtrSeparator);
            this.tabPage3.Controls.Add(this._chkHdrSeparator);
            this.tabPage3.Controls.Add(this.toolStrip1);
            this.tabPage3.Controls.Add(this._btnFooterFont);
            this.tabPage3.Controls.Add(this._btnHeaderFont);
            this.tabPage3.Controls.Add(this.label17);
            this.tabPage3.Controls.Add(this.tableLayoutPanel2);
            this.tabPage3.Controls.Add(this.label16);
            this.tabPage3.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // _chkFtrSeparator
            // 
            resources.ApplyResources(this._chkFtrSeparator, "_chkFtrSeparator");
            this._chkFtrSeparator.Name = "_chkFtrSeparator";
            this._chkFtrSeparator.UseVisualStyleBackColor = true;
            // 
            // _chkHdrSeparator
            // 
            resources.ApplyResources(this._chkHdrSeparator, "_chkHdrSeparator");
            this._chkHdrSeparator.Name = "_chkHdrSeparator";
            this._chkHdrSeparator.UseVisualStyleBackColor = true;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this._menuPresets,
                this.toolStripSeparator3,
                this.toolStripButton1,
                this.toolStripSeparator1,
                this.toolStripButton2,
                this.toolStripButton3,
                this.toolStripSeparator2,
                this.toolStripButton6,
                this.toolStripButton4,
                this.toolStripButton5,
                this.toolStripSeparator4,
                this.toolStripButton7,
                this.toolStripButton8});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // _menuPresets
            // 
            this._menuPresets.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._menuPresets.DropDownItems.AddRange(new ToolStripItem[] {
                this._presetNone,
                this._presetPageNo,
                this._presetConfidential,
                this._presetPreparedBy});
            resources.ApplyResources(this._menuPresets, "_menuPresets");
            this._menuPresets.Name = "_menuPresets";
            this._menuPresets.DropDownItemClicked += new ToolStripItemClickedEventHandler(this._menuPresets_DropDownItemClicked);
            // 
            // _presetNone
            // 
            this._presetNone.Name = "_presetNone";
            resources.ApplyResources(this._presetNone, "_presetNone");
            // 
            // _presetPageNo
            // 
            this._presetPageNo.Name = "_presetPageNo";
            resources.ApplyResources(this._presetPageNo, "_presetPageNo");
            // 
            // _presetConfidential
            // 
            this._presetConfidential.Name = "_presetConfidential";
            resources.ApplyResources(this._presetConfidential, "_presetConfidential");
            // 
            // _presetPreparedBy
            // 
            this._presetPreparedBy.Name = "_presetPreparedBy";
            resources.ApplyResources(this._presetPreparedBy, "_presetPreparedBy");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Tag = "&[Page]";
            this.toolStripButton1.Click += new EventHandler(this.btnMacro_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Tag = "&[Date]";
            this.toolStripButton2.Click += new EventHandler(this.btnMacro_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Tag = "&[Time]";
            this.toolStripButton3.Click += new EventHandler(this.btnMacro_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton6, "toolStripButton6");
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Tag = "&[DocName]";
            this.toolStripButton6.Click += new EventHandler(this.btnMacro_Click);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Tag = "&[ViewTitle]";
            this.toolStripButton4.Click += new EventHandler(this.btnMacro_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton5, "toolStripButton5");
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Tag = "&[UserName]";
            this.toolStripButton5.Click += new EventHandler(this.btnMacro_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton7, "toolStripButton7");
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Tag = "&[ItemCount]";
            this.toolStripButton7.Click += new EventHandler(this.btnMacro_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButton8, "toolStripButton8");
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Tag = "&[FilteredItemCount]";
            this.toolStripButton8.Click += new EventHandler(this.btnMacro_Click);
            // 
            // _btnFooterFont
            // 
            resources.ApplyResources(this._btnFooterFont, "_btnFooterFont");
            this._btnFooterFont.Name = "_btnFooterFont";
            this._btnFooterFont.UseVisualStyleBackColor = true;
            this._btnFooterFont.Click += new EventHandler(this._btnFooterFont_Click);
            // 
            // _btnHeaderFont
            // 
            resources.ApplyResources(this._btnHeaderFont, "_btnHeaderFont");
            this._btnHeaderFont.Name = "_btnHeaderFont";
            this._btnHeaderFont.UseVisualStyleBackColor = true;
            this._btnHeaderFont.Click += new EventHandler(this._btnHeaderFont_Click);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this._txtFtrRight, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this._txtFtrCenter, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this._txtFtrLeft, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // _txtFtrRight
            // 
            this._txtFtrRight.AcceptsReturn = true;
            resources.ApplyResources(this._txtFtrRight, "_txtFtrRight");
            this._txtFtrRight.Name = "_txtFtrRight";
            // 
            // _txtFtrCenter
            // 
            this._txtFtrCenter.AcceptsReturn = true;
            resources.ApplyResources(this._txtFtrCenter, "_txtFtrCenter");
            this._txtFtrCenter.Name = "_txtFtrCenter";
            // 
            // _txtFtrLeft
            // 
            this._txtFtrLeft.AcceptsReturn = true;
            resources.ApplyResources(this._txtFtrLeft, "_txtFtrLeft");
            this._txtFtrLeft.Name = "_txtFtrLeft";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this._txtHdrRight, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._txtHdrCenter, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._txtHdrLeft, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // _txtHdrRight
            // 
            this._txtHdrRight.AcceptsReturn = true;
            resources.ApplyResources(this._txtHdrRight, "_txtHdrRight");
            this._txtHdrRight.Name = "_txtHdrRight";
            // 
            // _txtHdrCenter
            // 
            this._txtHdrCenter.AcceptsReturn = true;
            resources.ApplyResources(this._txtHdrCenter, "_txtHdrCenter");
            this._txtHdrCenter.Name = "_txtHdrCenter";
            // 
            // _txtHdrLeft
            // 
            this._txtHdrLeft.AcceptsReturn = true;
            resources.ApplyResources(this._txtHdrLeft, "_txtHdrLeft");
            this._txtHdrLeft.Name = "_txtHdrLeft";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this._groupRawData);
            this.tabPage4.Controls.Add(this._groupChart);
            this.tabPage4.Controls.Add(this._groupGrid);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // _groupRawData
            // 
            this._groupRawData.Controls.Add(this._chkShowRawData);
            this._groupRawData.Controls.Add(this.label13);
            this._groupRawData.Controls.Add(this._btnRawActualSize);
            this._groupRawData.Controls.Add(this._chkRawExtendLastColumn);
            this._groupRawData.Controls.Add(this._btnRawFitToPage);
            this._groupRawData.Controls.Add(this._btnRawFitToPageWidth);
            resources.ApplyResources(this._groupRawData, "_groupRawData");
            this._groupRawData.Name = "_groupRawData";
            this._groupRawData.TabStop = false;
            // 
            // _chkShowRawData
            // 
            resources.ApplyResources(this._chkShowRawData, "_chkShowRawData");
            this._chkShowRawData.Name = "_chkShowRawData";
            this._chkShowRawData.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // _btnRawActualSize
            // 
            resources.ApplyResources(this._btnRawActualSize, "_btnRawActualSize");
            this._btnRawActualSize.Name = "_btnRawActualSize";
            this._btnRawActualSize.TabStop = true;
            this._btnRawActualSize.UseVisualStyleBackColor = true;
            // 
            // _chkRawExtendLastColumn
            // 
            resources.ApplyResources(this._chkRawExtendLastColumn, "_chkRawExtendLastColumn");
            this._chkRawExtendLastColumn.Name = "_chkRawExtendLastColumn";
            this._chkRawExtendLastColumn.UseVisualStyleBackColor = true;
            // 
            // _btnRawFitToPage
            // 
            resources.ApplyResources(this._btnRawFitToPage, "_btnRawFitToPage");
            this._btnRawFitToPage.Name = "_btnRawFitToPage";
            this._btnRawFitToPage.TabStop = true;
            this._btnRawFitToPage.UseVisualStyleBackColor = true;
            // 
            // _btnRawFitToPageWidth
            // 
            resources.ApplyResources(this._btnRawFitToPageWidth, "_btnRawFitToPageWidth");
            this._btnRawFitToPageWidth.Name = "_btnRawFitToPageWidth";
            this._btnRawFitToPageWidth.TabStop = true;
            this._btnRawFitToPageWidth.UseVisualStyleBackColor = true;
            // 
            // _groupChart
            // 
            this._groupChart.Controls.Add(this._chkShowChart);
            this._groupChart.Controls.Add(this.label12);
            this._groupChart.Controls.Add(this._btnChartActualSize);
            this._groupChart.Controls.Add(this._btnChartFitToPage);
            resources.ApplyResources(this._groupChart, "_groupChart");
            this._groupChart.Name = "_groupChart";
            this._groupChart.TabStop = false;
            // 
            // _chkShowChart
            // 
            resources.ApplyResources(this._chkShowChart, "_chkShowChart");
            this._chkShowChart.Checked = true;
            this._chkShowChart.CheckState = CheckState.Checked;
            this._chkShowChart.Name = "_chkShowChart";
            this._chkShowChart.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // _btnChartActualSize
            // 
            resources.ApplyResources(this._btnChartActualSize, "_btnChartActualSize");
            this._btnChartActualSize.Name = "_btnChartActualSize";
            this._btnChartActualSize.TabStop = true;
            this._btnChartActualSize.UseVisualStyleBackColor = true;
            // 
            // _btnChartFitToPage
            // 
            resources.ApplyResources(this._btnChartFitToPage, "_btnChartFitToPage");
            this._btnChartFitToPage.Name = "_btnChartFitToPage";
            this._btnChartFitToPage.TabStop = true;
            this._btnChartFitToPage.UseVisualStyleBackColor = true;
            // 
            // _groupGrid
            // 
            this._groupGrid.Controls.Add(this._chkShowGrid);
            this._groupGrid.Controls.Add(this.label11);
            this._groupGrid.Controls.Add(this._btnGridActualSize);
            this._groupGrid.Controls.Add(this._chkGridExtendLastColumn);
            this._groupGrid.Controls.Add(this._btnGridFitToPage);
            this._groupGrid.Controls.Add(this._btnGridFitToPageWidth);
            resources.ApplyResources(this._groupGrid, "_groupGrid");
            this._groupGrid.Name = "_groupGrid";
            this._groupGrid.TabStop = false;
            // 
            // _chkShowGrid
            // 
            resources.ApplyResources(this._chkShowGrid, "_chkShowGrid");
            this._chkShowGrid.Checked = true;
            this._chkShowGrid.CheckState = CheckState.Checked;
            this._chkShowGrid.Name = "_chkShowGrid";
            this._chkShowGrid.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // _btnGridActualSize
            // 
            resources.ApplyResources(this._btnGridActualSize, "_btnGridActualSize");
            this._btnGridActualSize.Name = "_btnGridActualSize";
            this._btnGridActualSize.TabStop = true;
            this._btnGridActualSize.UseVisualStyleBackColor = true;
            // 
            // _chkGridExtendLastColumn
            // 
            resources.ApplyResources(this._chkGridExtendLastColumn, "_chkGridExtendLastColumn");
            this._chkGridExtendLastColumn.Name = "_chkGridExtendLastColumn";
            this._chkGridExtendLastColumn.UseVisualStyleBackColor = true;
            // 
            // _btnGridFitToPage
            // 
            resources.ApplyResources(this._btnGridFitToPage, "_btnGridFitToPage");
            this._btnGridFitToPage.Name = "_btnGridFitToPage";
            this._btnGridFitToPage.TabStop = true;
            this._btnGridFitToPage.UseVisualStyleBackColor = true;
            // 
            // _btnGridFitToPageWidth
            // 
            resources.ApplyResources(this._btnGridFitToPageWidth, "_btnGridFitToPageWidth");
            this._btnGridFitToPageWidth.Name = "_btnGridFitToPageWidth";
            this._btnGridFitToPageWidth.TabStop = true;
            this._btnGridFitToPageWidth.UseVisualStyleBackColor = true;
            // 
            // _btnOK
            // 
            resources.ApplyResources(this._btnOK, "_btnOK");
            this._btnOK.DialogResult = DialogResult.OK;
            this._btnOK.Name = "_btnOK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new EventHandler(this._btnOK_Click);
            // 
            // _btnCancel
            // 
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.DialogResult = DialogResult.Cancel;
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new EventHandler(this._btnCancel_Click);
            // 
            // PrintDocumentOptions
            // 
            this.AcceptButton = this._btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "PrintDocumentOptions";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            ((ISupportInitialize)(this._mgBottom)).EndInit();
            ((ISupportInitialize)(this._mgLeft)).EndInit();
            ((ISupportInitialize)(this._mgRight)).EndInit();
            ((ISupportInitialize)(this._mgTop)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this._groupRawData.ResumeLayout(false);
            this._groupRawData.PerformLayout();
            this._groupChart.ResumeLayout(false);
            this._groupChart.PerformLayout();
            this._groupGrid.ResumeLayout(false);
            this._groupGrid.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region ** subclasses

        // adds a friendly ToString to paper sizes
        class PaperSizeHolder
        {
            /// <summary>
            /// Wraps a PaperSize so the combo box, which shows items through ToString, can display
            /// readable text while SaveProperties gets the original object back.
            /// </summary>
            PaperSize _ps;
            public PaperSizeHolder(PaperSize ps)
            {
                _ps = ps;
            }
            public PaperSize PaperSize
            {
                get { return _ps; }
            }
            public override string ToString()
            {
                // Width and Height are in hundredths of an inch, so 850 and 1100 show as "(8.5 x
                // 11 in)"; with the #.## format a zero dimension prints as an empty string.
                return string.Format("{0} ({1:#.##} x {2:#.##} in)", _ps.PaperName, _ps.Width / 100.0, _ps.Height / 100.0);
            }
        }

        #endregion
    }
}
