using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.ComponentModel;
using C1.Win.BrateTra;
using C1.Design;
using C1.Util.Localization;
using C1.Design.Util;

namespace C1.Win.BrateTra.Design
{
	internal partial class StyleEditorControl : UserControl
    {
        private TabControl _tabControl;
        private TabPage _pgText;
        private TabPage _pgAlignment;
        private GroupBox _groupBox1;
        private Label _labelPreview;
        private Label label3;
        private ToolTip _toolTip;
        private Label label2;
        private System.ComponentModel.IContainer components;
        private FontComboBox _cmbFontName;
        private GroupBox _groupBox2;
        private Label label4;
        private ComboBox _cmbFontSize;
        private CheckBox _btnBold;
        private CheckBox _btnItalic;
        private CheckBox _btnUnderline;
        private ColorPicker _pickerForeColor;
        private CheckBox _chkWordWrap;
        private Label label7;
        private ComboBox _cmbTextTrimming;
        private ComboBox _cmbTextEffect;
        private Label label8;
        private RadioButton _btnImgRightBottom;
        private RadioButton _btnImgRightCenter;
        private RadioButton _btnImgRightTop;
        private RadioButton _btnImgCenterBottom;
        private RadioButton _btnImgLeftBottom;
        private RadioButton _btnImgLeftCenter;
        private RadioButton _btnImgCenterTop;
        private RadioButton _btnImgCenterCenter;
        private RadioButton _btnImgLeftTop;
        private RadioButton _btnImgStretch;
        private RadioButton _btnImgScale;
        private RadioButton _btnImgTile;
        private RadioButton _btnImgHide;
        private TabPage _pgBorders;
        private GroupBox _groupBox6;
        private GroupBox _groupBox5;
        private Label label24;
        private ColorPicker _pickerBorderColor;
        private NumericUpDown _nMarginBottom;
        private Label label25;
        private NumericUpDown _nMarginRight;
        private ComboBox _cmbBorderStyle;
        private Label label26;
        private NumericUpDown _nMarginTop;
        private Label label27;
        private NumericUpDown _nMarginLeft;
        private Label label22;
        private Label label23;
        private GroupBox _groupBox8;
        private Label label9;
        private NumericUpDown _nBorderWidth;
        private Label label10;
        private ComboBox _cmbBorderDirection;
        private GroupBox groupBox3;
        private Label label6;
        private Label label5;
        private RadioButton _btnTextAlignBottom;
        private RadioButton _btnTextAlignMiddle;
        private RadioButton _btnTextAlignTop;
        private Label label14;
        private ComboBox _cmbTextDirection;
        private GroupBox _groupBox7;
        private CheckBox _chkShowImage;
        private ComboBox _cmbDisplay;
        private Label label13;
        private NumericUpDown _nImageSpacing;
        private Label label12;
        private GroupBox groupBox9;
        private Label label15;
        private TabPage _pgBackground;
        private ColorPicker _pickerBackColor;
        private Label label11;
        private Label label17;
        private Label label16;
        private TextBox _txtMask;
        private TextBox _txtFormat;
        private GroupBox _groupBox4;
        private Button _btnBackImageClear;
        private Button _btnBackImageSelect;
        private GroupBox _groupBox10;
        private RadioButton _btnImgTileStretch;
        private Panel panel2;
        private Panel panel1;
        private RadioButton _btnTextAlignLeft;
        private RadioButton _btnTextAlignGeneral;
        private RadioButton _btnTextAlignCenter;
        private RadioButton _btnTextAlignRight;
        private Button _btnPickMask;
        private Button _btnPickFormat;
        private RadioButton _btnBkImgScale;
        private Label label19;
        private Label label18;
        private RadioButton _btnBkImgStretch;
        private RadioButton _btnBkImgTileStretch;
        private RadioButton _btnBkImgTile;
        private RadioButton _btnBkImgHide;
        private PictureBox _pictureBox1;
        private SellaRex _style;

        /// <summary>
        /// Creates new StyleEditorControl.
        /// </summary>
        public StyleEditorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates new StyleEditorControl.
        /// </summary>
        /// <param name="value"></param>
        public StyleEditorControl(SellaRex value)
        {
            InitializeComponent();
            Style = value;
        }

        /// <summary>
        /// Gets/sets style to be edited.
        /// </summary>
        public SellaRex Style
        {
            get { return _style; }
            set 
            { 
                _style = null;
                if (value != null)
                {
                    _style = (SellaRex)value.Clone();
                }
                UpdateUI();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleEditorControl));
            this._tabControl = new System.Windows.Forms.TabControl();
            this._pgText = new System.Windows.Forms.TabPage();
            this._groupBox7 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this._txtFormat = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this._txtMask = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this._cmbTextEffect = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this._cmbTextTrimming = new System.Windows.Forms.ComboBox();
            this._chkWordWrap = new System.Windows.Forms.CheckBox();
            this._btnPickFormat = new System.Windows.Forms.Button();
            this._btnPickMask = new System.Windows.Forms.Button();
            this._groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this._cmbFontName = new C1.Design.Util.FontComboBox();
            this._btnBold = new System.Windows.Forms.CheckBox();
            this._btnItalic = new System.Windows.Forms.CheckBox();
            this._btnUnderline = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this._cmbFontSize = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this._pickerForeColor = new C1.Design.ColorPicker();
            this.label14 = new System.Windows.Forms.Label();
            this._cmbTextDirection = new System.Windows.Forms.ComboBox();
            this._pgAlignment = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this._nImageSpacing = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this._cmbDisplay = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this._btnTextAlignTop = new System.Windows.Forms.RadioButton();
            this._btnTextAlignBottom = new System.Windows.Forms.RadioButton();
            this._btnTextAlignMiddle = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this._btnTextAlignLeft = new System.Windows.Forms.RadioButton();
            this._btnTextAlignGeneral = new System.Windows.Forms.RadioButton();
            this._btnTextAlignCenter = new System.Windows.Forms.RadioButton();
            this._btnTextAlignRight = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this._groupBox8 = new System.Windows.Forms.GroupBox();
            this._btnImgLeftBottom = new System.Windows.Forms.RadioButton();
            this._btnImgCenterBottom = new System.Windows.Forms.RadioButton();
            this._btnImgRightBottom = new System.Windows.Forms.RadioButton();
            this.label15 = new System.Windows.Forms.Label();
            this._btnImgRightCenter = new System.Windows.Forms.RadioButton();
            this._btnImgRightTop = new System.Windows.Forms.RadioButton();
            this._btnImgLeftCenter = new System.Windows.Forms.RadioButton();
            this._btnImgCenterTop = new System.Windows.Forms.RadioButton();
            this._btnImgCenterCenter = new System.Windows.Forms.RadioButton();
            this._btnImgLeftTop = new System.Windows.Forms.RadioButton();
            this._btnImgScale = new System.Windows.Forms.RadioButton();
            this._btnImgStretch = new System.Windows.Forms.RadioButton();
            this._btnImgTileStretch = new System.Windows.Forms.RadioButton();
            this._btnImgTile = new System.Windows.Forms.RadioButton();
            this._btnImgHide = new System.Windows.Forms.RadioButton();
            this._chkShowImage = new System.Windows.Forms.CheckBox();
            this._pgBackground = new System.Windows.Forms.TabPage();
            this._groupBox10 = new System.Windows.Forms.GroupBox();
            this._pickerBackColor = new C1.Design.ColorPicker();
            this.label11 = new System.Windows.Forms.Label();
            this._groupBox4 = new System.Windows.Forms.GroupBox();
            this._btnBkImgScale = new System.Windows.Forms.RadioButton();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this._btnBkImgStretch = new System.Windows.Forms.RadioButton();
            this._btnBkImgTileStretch = new System.Windows.Forms.RadioButton();
            this._btnBkImgTile = new System.Windows.Forms.RadioButton();
            this._btnBkImgHide = new System.Windows.Forms.RadioButton();
            this._btnBackImageClear = new System.Windows.Forms.Button();
            this._btnBackImageSelect = new System.Windows.Forms.Button();
            this._pgBorders = new System.Windows.Forms.TabPage();
            this._groupBox6 = new System.Windows.Forms.GroupBox();
            this.label27 = new System.Windows.Forms.Label();
            this._nMarginLeft = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this._nMarginTop = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this._nMarginRight = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this._nMarginBottom = new System.Windows.Forms.NumericUpDown();
            this._groupBox5 = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this._cmbBorderStyle = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this._nBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this._pickerBorderColor = new C1.Design.ColorPicker();
            this.label10 = new System.Windows.Forms.Label();
            this._cmbBorderDirection = new System.Windows.Forms.ComboBox();
            this._groupBox1 = new System.Windows.Forms.GroupBox();
            this._labelPreview = new System.Windows.Forms.Label();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._pictureBox1 = new System.Windows.Forms.PictureBox();
            this._tabControl.SuspendLayout();
            this._pgText.SuspendLayout();
            this._groupBox7.SuspendLayout();
            this._groupBox2.SuspendLayout();
            this._pgAlignment.SuspendLayout();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._nImageSpacing)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this._groupBox8.SuspendLayout();
            this._pgBackground.SuspendLayout();
            this._groupBox10.SuspendLayout();
            this._groupBox4.SuspendLayout();
            this._pgBorders.SuspendLayout();
            this._groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginBottom)).BeginInit();
            this._groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._nBorderWidth)).BeginInit();
            this._groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // _tabControl
            // 
            this._tabControl.Controls.Add(this._pgText);
            this._tabControl.Controls.Add(this._pgAlignment);
            this._tabControl.Controls.Add(this._pgBackground);
            this._tabControl.Controls.Add(this._pgBorders);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this._tabControl.Location = new System.Drawing.Point(8, 8);
            this._tabControl.Name = "tabControl1";
            this._tabControl.SelectedIndex = 0;
            this._tabControl.Size = new System.Drawing.Size(389, 329);
            this._tabControl.TabIndex = 0;
            // 
            // _pgText
            // 
            this._pgText.BackColor = System.Drawing.SystemColors.Control;
            this._pgText.Controls.Add(this._groupBox7);
            this._pgText.Controls.Add(this._groupBox2);
            this._pgText.Location = new System.Drawing.Point(4, 22);
            this._pgText.Name = "_pgText";
            this._pgText.Size = new System.Drawing.Size(381, 303);
            this._pgText.TabIndex = 0;
            this._pgText.Text = "Text";
            // 
            // _groupBox7
            // 
            this._groupBox7.Controls.Add(this.label16);
            this._groupBox7.Controls.Add(this._txtFormat);
            this._groupBox7.Controls.Add(this.label17);
            this._groupBox7.Controls.Add(this._txtMask);
            this._groupBox7.Controls.Add(this.label7);
            this._groupBox7.Controls.Add(this._cmbTextEffect);
            this._groupBox7.Controls.Add(this.label8);
            this._groupBox7.Controls.Add(this._cmbTextTrimming);
            this._groupBox7.Controls.Add(this._chkWordWrap);
            this._groupBox7.Controls.Add(this._btnPickFormat);
            this._groupBox7.Controls.Add(this._btnPickMask);
            this._groupBox7.Location = new System.Drawing.Point(10, 153);
            this._groupBox7.Name = "groupBox7";
            this._groupBox7.Size = new System.Drawing.Size(360, 147);
            this._groupBox7.TabIndex = 1;
            this._groupBox7.TabStop = false;
            this._groupBox7.Text = "Formatting";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 22);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(39, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "&Format";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _txtFormat
            // 
            this._txtFormat.Location = new System.Drawing.Point(87, 19);
            this._txtFormat.Name = "txtFormat";
            this._txtFormat.Size = new System.Drawing.Size(159, 20);
            this._txtFormat.TabIndex = 1;
            this._txtFormat.TextChanged += new System.EventHandler(this._txtFormat_TextChanged);
            this._txtFormat.Leave += new System.EventHandler(this._txtFormat_TextChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 49);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(60, 13);
            this.label17.TabIndex = 3;
            this.label17.Text = "&Input Mask";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _txtMask
            // 
            this._txtMask.Location = new System.Drawing.Point(87, 46);
            this._txtMask.Name = "txtMask";
            this._txtMask.Size = new System.Drawing.Size(159, 20);
            this._txtMask.TabIndex = 4;
            this._txtMask.TextChanged += new System.EventHandler(this._txtMask_TextChanged);
            this._txtMask.Leave += new System.EventHandler(this._txtMask_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 76);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "&Effect";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbTextEffect
            // 
            this._cmbTextEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbTextEffect.FormattingEnabled = true;
            this._cmbTextEffect.Location = new System.Drawing.Point(87, 73);
            this._cmbTextEffect.Name = "cmbTextEffect";
            this._cmbTextEffect.Size = new System.Drawing.Size(159, 21);
            this._cmbTextEffect.TabIndex = 7;
            this._cmbTextEffect.SelectedIndexChanged += new System.EventHandler(this._cmbTextEffect_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 103);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "&Trimming";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbTextTrimming
            // 
            this._cmbTextTrimming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbTextTrimming.FormattingEnabled = true;
            this._cmbTextTrimming.Location = new System.Drawing.Point(87, 100);
            this._cmbTextTrimming.Name = "cmbTextTrimming";
            this._cmbTextTrimming.Size = new System.Drawing.Size(159, 21);
            this._cmbTextTrimming.TabIndex = 9;
            this._cmbTextTrimming.SelectedIndexChanged += new System.EventHandler(this._cmbTextTrimming_SelectedIndexChanged);
            // 
            // _chkWordWrap
            // 
            this._chkWordWrap.AutoSize = true;
            this._chkWordWrap.BackColor = System.Drawing.SystemColors.Control;
            this._chkWordWrap.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._chkWordWrap.Location = new System.Drawing.Point(87, 127);
            this._chkWordWrap.Name = "chkWordWrap";
            this._chkWordWrap.Size = new System.Drawing.Size(87, 18);
            this._chkWordWrap.TabIndex = 10;
            this._chkWordWrap.Text = "&Word Wrap";
            this._chkWordWrap.UseVisualStyleBackColor = false;
            this._chkWordWrap.CheckedChanged += new System.EventHandler(this._chkWordWrap_CheckedChanged);
            // 
            // _btnPickFormat
            // 
            this._btnPickFormat.Location = new System.Drawing.Point(252, 16);
            this._btnPickFormat.Name = "btnPickFormat";
            this._btnPickFormat.Size = new System.Drawing.Size(27, 24);
            this._btnPickFormat.TabIndex = 2;
            this._btnPickFormat.Text = "...";
            this._btnPickFormat.UseVisualStyleBackColor = true;
            this._btnPickFormat.Click += new System.EventHandler(this._btnPickFormat_Click);
            // 
            // _btnPickMask
            // 
            this._btnPickMask.Location = new System.Drawing.Point(252, 43);
            this._btnPickMask.Name = "btnPickMask";
            this._btnPickMask.Size = new System.Drawing.Size(27, 24);
            this._btnPickMask.TabIndex = 5;
            this._btnPickMask.Text = "...";
            this._btnPickMask.UseVisualStyleBackColor = true;
            this._btnPickMask.Click += new System.EventHandler(this._btnPickMask_Click);
            // 
            // _groupBox2
            // 
            this._groupBox2.Controls.Add(this.label3);
            this._groupBox2.Controls.Add(this._cmbFontName);
            this._groupBox2.Controls.Add(this._btnBold);
            this._groupBox2.Controls.Add(this._btnItalic);
            this._groupBox2.Controls.Add(this._btnUnderline);
            this._groupBox2.Controls.Add(this.label4);
            this._groupBox2.Controls.Add(this._cmbFontSize);
            this._groupBox2.Controls.Add(this.label2);
            this._groupBox2.Controls.Add(this._pickerForeColor);
            this._groupBox2.Controls.Add(this.label14);
            this._groupBox2.Controls.Add(this._cmbTextDirection);
            this._groupBox2.Location = new System.Drawing.Point(10, 15);
            this._groupBox2.Name = "groupBox2";
            this._groupBox2.Size = new System.Drawing.Size(360, 132);
            this._groupBox2.TabIndex = 0;
            this._groupBox2.TabStop = false;
            this._groupBox2.Text = "Font";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "&Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbFontName
            // 
            this._cmbFontName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._cmbFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbFontName.IntegralHeight = false;
            this._cmbFontName.Location = new System.Drawing.Point(87, 17);
            this._cmbFontName.MaxDropDownItems = 20;
            this._cmbFontName.Name = "cmbFontName";
            this._cmbFontName.Size = new System.Drawing.Size(159, 21);
            this._cmbFontName.TabIndex = 1;
            this._cmbFontName.SelectedIndexChanged += new System.EventHandler(this._cmbFontName_SelectedIndexChanged);
            // 
            // _btnBold
            // 
            this._btnBold.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnBold.Image = ((System.Drawing.Image)(resources.GetObject("btnBold.Image")));
            this._btnBold.Location = new System.Drawing.Point(252, 15);
            this._btnBold.Name = "btnBold";
            this._btnBold.Size = new System.Drawing.Size(27, 24);
            this._btnBold.TabIndex = 2;
            this._btnBold.TabStop = false;
            this._btnBold.UseVisualStyleBackColor = true;
            this._btnBold.Click += new System.EventHandler(this._btnBoldItalicUnder_Click);
            // 
            // _btnItalic
            // 
            this._btnItalic.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnItalic.Image = ((System.Drawing.Image)(resources.GetObject("btnItalic.Image")));
            this._btnItalic.Location = new System.Drawing.Point(280, 15);
            this._btnItalic.Name = "btnItalic";
            this._btnItalic.Size = new System.Drawing.Size(27, 24);
            this._btnItalic.TabIndex = 3;
            this._btnItalic.TabStop = false;
            this._btnItalic.UseVisualStyleBackColor = true;
            this._btnItalic.Click += new System.EventHandler(this._btnBoldItalicUnder_Click);
            // 
            // _btnUnderline
            // 
            this._btnUnderline.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnUnderline.Image = ((System.Drawing.Image)(resources.GetObject("btnUnderline.Image")));
            this._btnUnderline.Location = new System.Drawing.Point(308, 15);
            this._btnUnderline.Name = "btnUnderline";
            this._btnUnderline.Size = new System.Drawing.Size(27, 24);
            this._btnUnderline.TabIndex = 4;
            this._btnUnderline.TabStop = false;
            this._btnUnderline.UseVisualStyleBackColor = true;
            this._btnUnderline.Click += new System.EventHandler(this._btnBoldItalicUnder_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(27, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "&Size";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbFontSize
            // 
            this._cmbFontSize.FormattingEnabled = true;
            this._cmbFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "36",
            "48",
            "72"});
            this._cmbFontSize.Location = new System.Drawing.Point(87, 44);
            this._cmbFontSize.Name = "cmbFontSize";
            this._cmbFontSize.Size = new System.Drawing.Size(159, 21);
            this._cmbFontSize.TabIndex = 6;
            this._cmbFontSize.SelectedIndexChanged += new System.EventHandler(this._cmbFontSize_SelectedIndexChanged);
            this._cmbFontSize.Leave += new System.EventHandler(this._cmbFontSize_SelectedIndexChanged);
            this._cmbFontSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._cmbFontSize_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "&Color";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _pickerForeColor
            // 
            this._pickerForeColor.SelectedColor = System.Drawing.Color.Transparent;
            this._pickerForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._pickerForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._pickerForeColor.FormattingEnabled = true;
            this._pickerForeColor.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this._pickerForeColor.Location = new System.Drawing.Point(87, 71);
            this._pickerForeColor.Name = "pickerForeColor";
            this._pickerForeColor.Size = new System.Drawing.Size(159, 21);
            this._pickerForeColor.TabIndex = 8;
            this._pickerForeColor.DropDownClosed += new System.EventHandler(this._pickerForeColor_DropDownClosed);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 101);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(49, 13);
            this.label14.TabIndex = 9;
            this.label14.Text = "&Direction";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbTextDirection
            // 
            this._cmbTextDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbTextDirection.FormattingEnabled = true;
            this._cmbTextDirection.Location = new System.Drawing.Point(87, 98);
            this._cmbTextDirection.Name = "cmbTextDirection";
            this._cmbTextDirection.Size = new System.Drawing.Size(159, 21);
            this._cmbTextDirection.TabIndex = 10;
            this._cmbTextDirection.SelectedIndexChanged += new System.EventHandler(this._cmbTextDirection_SelectedIndexChanged);
            // 
            // _pgAlignment
            // 
            this._pgAlignment.BackColor = System.Drawing.SystemColors.Control;
            this._pgAlignment.Controls.Add(this.groupBox9);
            this._pgAlignment.Controls.Add(this.groupBox3);
            this._pgAlignment.Controls.Add(this._groupBox8);
            this._pgAlignment.Location = new System.Drawing.Point(4, 22);
            this._pgAlignment.Name = "_pgAlignment";
            this._pgAlignment.Size = new System.Drawing.Size(381, 303);
            this._pgAlignment.TabIndex = 2;
            this._pgAlignment.Text = "Alignment";
            this._pgAlignment.Visible = false;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this._nImageSpacing);
            this.groupBox9.Controls.Add(this.label13);
            this.groupBox9.Controls.Add(this._cmbDisplay);
            this.groupBox9.Controls.Add(this.label12);
            this.groupBox9.Location = new System.Drawing.Point(10, 229);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(360, 60);
            this.groupBox9.TabIndex = 2;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Display";
            // 
            // _nImageSpacing
            // 
            this._nImageSpacing.Location = new System.Drawing.Point(128, 27);
            this._nImageSpacing.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this._nImageSpacing.Name = "nImageSpacing";
            this._nImageSpacing.Size = new System.Drawing.Size(42, 20);
            this._nImageSpacing.TabIndex = 2;
            this._nImageSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._nImageSpacing.ValueChanged += new System.EventHandler(this._nImageSpacing_ValueChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(193, 29);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(41, 13);
            this.label13.TabIndex = 3;
            this.label13.Text = "&Display";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbDisplay
            // 
            this._cmbDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbDisplay.FormattingEnabled = true;
            this._cmbDisplay.Location = new System.Drawing.Point(272, 26);
            this._cmbDisplay.Name = "cmbDisplay";
            this._cmbDisplay.Size = new System.Drawing.Size(80, 21);
            this._cmbDisplay.TabIndex = 0;
            this._cmbDisplay.SelectedIndexChanged += new System.EventHandler(this._cmbDisplay_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 29);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(104, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "Text/Image S&pacing";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel2);
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Location = new System.Drawing.Point(10, 15);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(360, 70);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Text Alignment";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this._btnTextAlignTop);
            this.panel2.Controls.Add(this._btnTextAlignBottom);
            this.panel2.Controls.Add(this._btnTextAlignMiddle);
            this.panel2.Location = new System.Drawing.Point(259, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(95, 40);
            this.panel2.TabIndex = 3;
            // 
            // _btnTextAlignTop
            // 
            this._btnTextAlignTop.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnTextAlignTop.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignTop.Image")));
            this._btnTextAlignTop.Location = new System.Drawing.Point(3, 3);
            this._btnTextAlignTop.Name = "btnTextAlignTop";
            this._btnTextAlignTop.Size = new System.Drawing.Size(27, 27);
            this._btnTextAlignTop.TabIndex = 0;
            this._btnTextAlignTop.TabStop = true;
            this._btnTextAlignTop.Tag = "0";
            this._toolTip.SetToolTip(this._btnTextAlignTop, "Align Top");
            this._btnTextAlignTop.UseVisualStyleBackColor = true;
            this._btnTextAlignTop.Click += new System.EventHandler(this._btnTextAlignHoriz_Click);
            // 
            // _btnTextAlignBottom
            // 
            this._btnTextAlignBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnTextAlignBottom.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignBottom.Image")));
            this._btnTextAlignBottom.Location = new System.Drawing.Point(57, 3);
            this._btnTextAlignBottom.Name = "btnTextAlignBottom";
            this._btnTextAlignBottom.Size = new System.Drawing.Size(27, 27);
            this._btnTextAlignBottom.TabIndex = 2;
            this._btnTextAlignBottom.Tag = "2";
            this._toolTip.SetToolTip(this._btnTextAlignBottom, "Align Bottom");
            this._btnTextAlignBottom.UseVisualStyleBackColor = true;
            this._btnTextAlignBottom.Click += new System.EventHandler(this._btnTextAlignHoriz_Click);
            // 
            // _btnTextAlignMiddle
            // 
            this._btnTextAlignMiddle.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnTextAlignMiddle.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignMiddle.Image")));
            this._btnTextAlignMiddle.Location = new System.Drawing.Point(30, 3);
            this._btnTextAlignMiddle.Name = "btnTextAlignMiddle";
            this._btnTextAlignMiddle.Size = new System.Drawing.Size(27, 27);
            this._btnTextAlignMiddle.TabIndex = 1;
            this._btnTextAlignMiddle.Tag = "1";
            this._toolTip.SetToolTip(this._btnTextAlignMiddle, "Align Middle");
            this._btnTextAlignMiddle.UseVisualStyleBackColor = true;
            this._btnTextAlignMiddle.Click += new System.EventHandler(this._btnTextAlignHoriz_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._btnTextAlignLeft);
            this.panel1.Controls.Add(this._btnTextAlignGeneral);
            this.panel1.Controls.Add(this._btnTextAlignCenter);
            this.panel1.Controls.Add(this._btnTextAlignRight);
            this.panel1.Location = new System.Drawing.Point(74, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(114, 40);
            this.panel1.TabIndex = 1;
            // 
            // _btnTextAlignLeft
            // 
            this._btnTextAlignLeft.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnTextAlignLeft.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignLeft.Image")));
            this._btnTextAlignLeft.Location = new System.Drawing.Point(0, 2);
            this._btnTextAlignLeft.Name = "btnTextAlignLeft";
            this._btnTextAlignLeft.Size = new System.Drawing.Size(27, 27);
            this._btnTextAlignLeft.TabIndex = 0;
            this._btnTextAlignLeft.TabStop = true;
            this._btnTextAlignLeft.Tag = "1";
            this._toolTip.SetToolTip(this._btnTextAlignLeft, "Align Left");
            this._btnTextAlignLeft.UseVisualStyleBackColor = true;
            this._btnTextAlignLeft.Click += new System.EventHandler(this._btnTextAlignHoriz_Click);
            // 
            // _btnTextAlignGeneral
            // 
            this._btnTextAlignGeneral.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnTextAlignGeneral.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignGeneral.Image")));
            this._btnTextAlignGeneral.Location = new System.Drawing.Point(81, 2);
            this._btnTextAlignGeneral.Name = "btnTextAlignGeneral";
            this._btnTextAlignGeneral.Size = new System.Drawing.Size(27, 27);
            this._btnTextAlignGeneral.TabIndex = 3;
            this._btnTextAlignGeneral.Tag = "0";
            this._toolTip.SetToolTip(this._btnTextAlignGeneral, "Align General");
            this._btnTextAlignGeneral.UseVisualStyleBackColor = true;
            this._btnTextAlignGeneral.Click += new System.EventHandler(this._btnTextAlignHoriz_Click);
            // 
            // _btnTextAlignCenter
            // 
            this._btnTextAlignCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnTextAlignCenter.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignCenter.Image")));
            this._btnTextAlignCenter.Location = new System.Drawing.Point(27, 2);
            this._btnTextAlignCenter.Name = "btnTextAlignCenter";
            this._btnTextAlignCenter.Size = new System.Drawing.Size(27, 27);
            this._btnTextAlignCenter.TabIndex = 1;
            this._btnTextAlignCenter.Tag = "2";
            this._toolTip.SetToolTip(this._btnTextAlignCenter, "Align Center");
            this._btnTextAlignCenter.UseVisualStyleBackColor = true;
            this._btnTextAlignCenter.Click += new System.EventHandler(this._btnTextAlignHoriz_Click);
            // 
            // _btnTextAlignRight
            // 
            this._btnTextAlignRight.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnTextAlignRight.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignRight.Image")));
            this._btnTextAlignRight.Location = new System.Drawing.Point(54, 2);
            this._btnTextAlignRight.Name = "btnTextAlignRight";
            this._btnTextAlignRight.Size = new System.Drawing.Size(27, 27);
            this._btnTextAlignRight.TabIndex = 2;
            this._btnTextAlignRight.Tag = "3";
            this._toolTip.SetToolTip(this._btnTextAlignRight, "Align Right");
            this._btnTextAlignRight.UseVisualStyleBackColor = true;
            this._btnTextAlignRight.Click += new System.EventHandler(this._btnTextAlignHoriz_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(194, 33);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "&Vertical";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "&Horizontal";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _groupBox8
            // 
            this._groupBox8.Controls.Add(this._btnImgLeftBottom);
            this._groupBox8.Controls.Add(this._btnImgCenterBottom);
            this._groupBox8.Controls.Add(this._btnImgRightBottom);
            this._groupBox8.Controls.Add(this.label15);
            this._groupBox8.Controls.Add(this._btnImgRightCenter);
            this._groupBox8.Controls.Add(this._btnImgRightTop);
            this._groupBox8.Controls.Add(this._btnImgLeftCenter);
            this._groupBox8.Controls.Add(this._btnImgCenterTop);
            this._groupBox8.Controls.Add(this._btnImgCenterCenter);
            this._groupBox8.Controls.Add(this._btnImgLeftTop);
            this._groupBox8.Controls.Add(this._btnImgScale);
            this._groupBox8.Controls.Add(this._btnImgStretch);
            this._groupBox8.Controls.Add(this._btnImgTileStretch);
            this._groupBox8.Controls.Add(this._btnImgTile);
            this._groupBox8.Controls.Add(this._btnImgHide);
            this._groupBox8.Controls.Add(this._chkShowImage);
            this._groupBox8.Location = new System.Drawing.Point(10, 91);
            this._groupBox8.Name = "groupBox8";
            this._groupBox8.Size = new System.Drawing.Size(360, 132);
            this._groupBox8.TabIndex = 1;
            this._groupBox8.TabStop = false;
            this._groupBox8.Text = "Image Alignment";
            // 
            // _btnImgLeftBottom
            // 
            this._btnImgLeftBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgLeftBottom.Location = new System.Drawing.Point(54, 74);
            this._btnImgLeftBottom.Name = "btnImgLeftBottom";
            this._btnImgLeftBottom.Size = new System.Drawing.Size(27, 24);
            this._btnImgLeftBottom.TabIndex = 8;
            this._btnImgLeftBottom.Tag = "2";
            this._toolTip.SetToolTip(this._btnImgLeftBottom, "Left Bottom");
            this._btnImgLeftBottom.UseVisualStyleBackColor = true;
            this._btnImgLeftBottom.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgCenterBottom
            // 
            this._btnImgCenterBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgCenterBottom.Location = new System.Drawing.Point(81, 74);
            this._btnImgCenterBottom.Name = "btnImgCenterBottom";
            this._btnImgCenterBottom.Size = new System.Drawing.Size(27, 24);
            this._btnImgCenterBottom.TabIndex = 19;
            this._btnImgCenterBottom.Tag = "5";
            this._toolTip.SetToolTip(this._btnImgCenterBottom, "Center Bottom");
            this._btnImgCenterBottom.UseVisualStyleBackColor = true;
            this._btnImgCenterBottom.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgRightBottom
            // 
            this._btnImgRightBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgRightBottom.Location = new System.Drawing.Point(108, 74);
            this._btnImgRightBottom.Name = "btnImgRightBottom";
            this._btnImgRightBottom.Size = new System.Drawing.Size(27, 24);
            this._btnImgRightBottom.TabIndex = 9;
            this._btnImgRightBottom.Tag = "8";
            this._toolTip.SetToolTip(this._btnImgRightBottom, "Right Bottom");
            this._btnImgRightBottom.UseVisualStyleBackColor = true;
            this._btnImgRightBottom.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(3, 32);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(24, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "&Clip";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _btnImgRightCenter
            // 
            this._btnImgRightCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgRightCenter.Location = new System.Drawing.Point(108, 50);
            this._btnImgRightCenter.Name = "btnImgRightCenter";
            this._btnImgRightCenter.Size = new System.Drawing.Size(27, 24);
            this._btnImgRightCenter.TabIndex = 6;
            this._btnImgRightCenter.Tag = "7";
            this._toolTip.SetToolTip(this._btnImgRightCenter, "Right Middle");
            this._btnImgRightCenter.UseVisualStyleBackColor = true;
            this._btnImgRightCenter.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgRightTop
            // 
            this._btnImgRightTop.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgRightTop.Location = new System.Drawing.Point(108, 26);
            this._btnImgRightTop.Name = "btnImgRightTop";
            this._btnImgRightTop.Size = new System.Drawing.Size(27, 24);
            this._btnImgRightTop.TabIndex = 3;
            this._btnImgRightTop.Tag = "6";
            this._toolTip.SetToolTip(this._btnImgRightTop, "Right Top");
            this._btnImgRightTop.UseVisualStyleBackColor = true;
            this._btnImgRightTop.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgLeftCenter
            // 
            this._btnImgLeftCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgLeftCenter.Location = new System.Drawing.Point(54, 50);
            this._btnImgLeftCenter.Name = "btnImgLeftCenter";
            this._btnImgLeftCenter.Size = new System.Drawing.Size(27, 24);
            this._btnImgLeftCenter.TabIndex = 5;
            this._btnImgLeftCenter.Tag = "1";
            this._toolTip.SetToolTip(this._btnImgLeftCenter, "Left Middle");
            this._btnImgLeftCenter.UseVisualStyleBackColor = true;
            this._btnImgLeftCenter.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgCenterTop
            // 
            this._btnImgCenterTop.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgCenterTop.Location = new System.Drawing.Point(81, 26);
            this._btnImgCenterTop.Name = "btnImgCenterTop";
            this._btnImgCenterTop.Size = new System.Drawing.Size(27, 24);
            this._btnImgCenterTop.TabIndex = 2;
            this._btnImgCenterTop.Tag = "3";
            this._toolTip.SetToolTip(this._btnImgCenterTop, "Center Top");
            this._btnImgCenterTop.UseVisualStyleBackColor = true;
            this._btnImgCenterTop.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgCenterCenter
            // 
            this._btnImgCenterCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgCenterCenter.Location = new System.Drawing.Point(81, 50);
            this._btnImgCenterCenter.Name = "btnImgCenterCenter";
            this._btnImgCenterCenter.Size = new System.Drawing.Size(27, 24);
            this._btnImgCenterCenter.TabIndex = 16;
            this._btnImgCenterCenter.Tag = "4";
            this._toolTip.SetToolTip(this._btnImgCenterCenter, "Center Middle");
            this._btnImgCenterCenter.UseVisualStyleBackColor = true;
            this._btnImgCenterCenter.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgLeftTop
            // 
            this._btnImgLeftTop.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgLeftTop.Location = new System.Drawing.Point(54, 26);
            this._btnImgLeftTop.Name = "btnImgLeftTop";
            this._btnImgLeftTop.Size = new System.Drawing.Size(27, 24);
            this._btnImgLeftTop.TabIndex = 1;
            this._btnImgLeftTop.TabStop = true;
            this._btnImgLeftTop.Tag = "0";
            this._toolTip.SetToolTip(this._btnImgLeftTop, "Left Top");
            this._btnImgLeftTop.UseVisualStyleBackColor = true;
            this._btnImgLeftTop.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgScale
            // 
            this._btnImgScale.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgScale.Location = new System.Drawing.Point(149, 26);
            this._btnImgScale.Name = "btnImgScale";
            this._btnImgScale.Size = new System.Drawing.Size(101, 24);
            this._btnImgScale.TabIndex = 10;
            this._btnImgScale.TabStop = true;
            this._btnImgScale.Tag = "9";
            this._btnImgScale.Text = "&Scale";
            this._btnImgScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnImgScale.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgStretch
            // 
            this._btnImgStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgStretch.Location = new System.Drawing.Point(149, 50);
            this._btnImgStretch.Name = "btnImgStretch";
            this._btnImgStretch.Size = new System.Drawing.Size(101, 24);
            this._btnImgStretch.TabIndex = 12;
            this._btnImgStretch.Tag = "10";
            this._btnImgStretch.Text = "Stretc&h";
            this._btnImgStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnImgStretch.UseVisualStyleBackColor = true;
            this._btnImgStretch.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgTileStretch
            // 
            this._btnImgTileStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgTileStretch.Location = new System.Drawing.Point(251, 50);
            this._btnImgTileStretch.Name = "btnImageTileStretch";
            this._btnImgTileStretch.Size = new System.Drawing.Size(101, 24);
            this._btnImgTileStretch.TabIndex = 13;
            this._btnImgTileStretch.Tag = "13";
            this._btnImgTileStretch.Text = "Til&eStretch";
            this._btnImgTileStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnImgTileStretch.UseVisualStyleBackColor = true;
            this._btnImgTileStretch.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgTile
            // 
            this._btnImgTile.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgTile.Location = new System.Drawing.Point(251, 26);
            this._btnImgTile.Name = "btnImgTile";
            this._btnImgTile.Size = new System.Drawing.Size(101, 24);
            this._btnImgTile.TabIndex = 11;
            this._btnImgTile.Tag = "11";
            this._btnImgTile.Text = "&Tile";
            this._btnImgTile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnImgTile.UseVisualStyleBackColor = true;
            this._btnImgTile.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _btnImgHide
            // 
            this._btnImgHide.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnImgHide.Location = new System.Drawing.Point(149, 74);
            this._btnImgHide.Name = "btnImgHide";
            this._btnImgHide.Size = new System.Drawing.Size(203, 24);
            this._btnImgHide.TabIndex = 14;
            this._btnImgHide.Tag = "12";
            this._btnImgHide.Text = "H&ide";
            this._btnImgHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnImgHide.UseVisualStyleBackColor = true;
            this._btnImgHide.Click += new System.EventHandler(this._btnImgAlignRectBalance_Click);
            // 
            // _chkShowImage
            // 
            this._chkShowImage.AutoSize = true;
            this._chkShowImage.Location = new System.Drawing.Point(6, 104);
            this._chkShowImage.Name = "chkShowImage";
            this._chkShowImage.Size = new System.Drawing.Size(123, 17);
            this._chkShowImage.TabIndex = 15;
            this._chkShowImage.Text = "Show Sample &Image";
            this._chkShowImage.UseVisualStyleBackColor = true;
            this._chkShowImage.CheckedChanged += new System.EventHandler(this._chkShowImage_CheckedChanged);
            // 
            // _pgBackground
            // 
            this._pgBackground.BackColor = System.Drawing.SystemColors.Control;
            this._pgBackground.Controls.Add(this._groupBox10);
            this._pgBackground.Controls.Add(this._groupBox4);
            this._pgBackground.Location = new System.Drawing.Point(4, 22);
            this._pgBackground.Name = "_pgBackground";
            this._pgBackground.Size = new System.Drawing.Size(381, 303);
            this._pgBackground.TabIndex = 4;
            this._pgBackground.Text = "Background";
            // 
            // _groupBox10
            // 
            this._groupBox10.Controls.Add(this._pickerBackColor);
            this._groupBox10.Controls.Add(this.label11);
            this._groupBox10.Location = new System.Drawing.Point(10, 15);
            this._groupBox10.Name = "groupBox10";
            this._groupBox10.Size = new System.Drawing.Size(361, 83);
            this._groupBox10.TabIndex = 0;
            this._groupBox10.TabStop = false;
            this._groupBox10.Text = "Background Color";
            // 
            // _pickerBackColor
            // 
            this._pickerBackColor.SelectedColor = System.Drawing.Color.Transparent;
            this._pickerBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._pickerBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._pickerBackColor.FormattingEnabled = true;
            this._pickerBackColor.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this._pickerBackColor.Location = new System.Drawing.Point(87, 37);
            this._pickerBackColor.Name = "pickerBackColor";
            this._pickerBackColor.Size = new System.Drawing.Size(159, 21);
            this._pickerBackColor.TabIndex = 1;
            this._pickerBackColor.DropDownClosed += new System.EventHandler(this._pickerBackColor_DropDownClosed);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(15, 40);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(31, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "&Color";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _groupBox4
            // 
            this._groupBox4.Controls.Add(this._btnBkImgScale);
            this._groupBox4.Controls.Add(this.label19);
            this._groupBox4.Controls.Add(this.label18);
            this._groupBox4.Controls.Add(this._btnBkImgStretch);
            this._groupBox4.Controls.Add(this._btnBkImgTileStretch);
            this._groupBox4.Controls.Add(this._btnBkImgTile);
            this._groupBox4.Controls.Add(this._btnBkImgHide);
            this._groupBox4.Controls.Add(this._btnBackImageClear);
            this._groupBox4.Controls.Add(this._btnBackImageSelect);
            this._groupBox4.Location = new System.Drawing.Point(10, 104);
            this._groupBox4.Name = "groupBox4";
            this._groupBox4.Size = new System.Drawing.Size(360, 164);
            this._groupBox4.TabIndex = 1;
            this._groupBox4.TabStop = false;
            this._groupBox4.Text = "Background Image";
            // 
            // _btnBkImgScale
            // 
            this._btnBkImgScale.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnBkImgScale.Location = new System.Drawing.Point(83, 72);
            this._btnBkImgScale.Name = "btnBkImgScale";
            this._btnBkImgScale.Size = new System.Drawing.Size(125, 24);
            this._btnBkImgScale.TabIndex = 4;
            this._btnBkImgScale.TabStop = true;
            this._btnBkImgScale.Tag = "9";
            this._btnBkImgScale.Text = "&Scale";
            this._btnBkImgScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnBkImgScale.Click += new System.EventHandler(this._btnBkImgAlignRectBalance_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(15, 78);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(39, 13);
            this.label19.TabIndex = 3;
            this.label19.Text = "Layout";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(15, 37);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(36, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Image";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _btnBkImgStretch
            // 
            this._btnBkImgStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnBkImgStretch.Location = new System.Drawing.Point(83, 96);
            this._btnBkImgStretch.Name = "btnBkImgStretch";
            this._btnBkImgStretch.Size = new System.Drawing.Size(125, 24);
            this._btnBkImgStretch.TabIndex = 6;
            this._btnBkImgStretch.Tag = "10";
            this._btnBkImgStretch.Text = "Stretc&h";
            this._btnBkImgStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnBkImgStretch.UseVisualStyleBackColor = true;
            this._btnBkImgStretch.Click += new System.EventHandler(this._btnBkImgAlignRectBalance_Click);
            // 
            // _btnBkImgTileStretch
            // 
            this._btnBkImgTileStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnBkImgTileStretch.Location = new System.Drawing.Point(211, 96);
            this._btnBkImgTileStretch.Name = "btnBkImgTileStretch";
            this._btnBkImgTileStretch.Size = new System.Drawing.Size(125, 24);
            this._btnBkImgTileStretch.TabIndex = 7;
            this._btnBkImgTileStretch.Tag = "13";
            this._btnBkImgTileStretch.Text = "Til&eStretch";
            this._btnBkImgTileStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnBkImgTileStretch.UseVisualStyleBackColor = true;
            this._btnBkImgTileStretch.Click += new System.EventHandler(this._btnBkImgAlignRectBalance_Click);
            // 
            // _btnBkImgTile
            // 
            this._btnBkImgTile.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnBkImgTile.Location = new System.Drawing.Point(211, 72);
            this._btnBkImgTile.Name = "btnBkImgTile";
            this._btnBkImgTile.Size = new System.Drawing.Size(125, 24);
            this._btnBkImgTile.TabIndex = 5;
            this._btnBkImgTile.Tag = "11";
            this._btnBkImgTile.Text = "&Tile";
            this._btnBkImgTile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnBkImgTile.UseVisualStyleBackColor = true;
            this._btnBkImgTile.Click += new System.EventHandler(this._btnBkImgAlignRectBalance_Click);
            // 
            // _btnBkImgHide
            // 
            this._btnBkImgHide.Appearance = System.Windows.Forms.Appearance.Button;
            this._btnBkImgHide.Location = new System.Drawing.Point(83, 120);
            this._btnBkImgHide.Name = "btnBkImgHide";
            this._btnBkImgHide.Size = new System.Drawing.Size(253, 24);
            this._btnBkImgHide.TabIndex = 8;
            this._btnBkImgHide.Tag = "12";
            this._btnBkImgHide.Text = "H&ide";
            this._btnBkImgHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._btnBkImgHide.UseVisualStyleBackColor = true;
            this._btnBkImgHide.Click += new System.EventHandler(this._btnBkImgAlignRectBalance_Click);
            // 
            // _btnBackImageClear
            // 
            this._btnBackImageClear.Location = new System.Drawing.Point(211, 31);
            this._btnBackImageClear.Name = "btnBackImageClear";
            this._btnBackImageClear.Size = new System.Drawing.Size(125, 24);
            this._btnBackImageClear.TabIndex = 2;
            this._btnBackImageClear.Text = "&Clear";
            this._btnBackImageClear.UseVisualStyleBackColor = true;
            this._btnBackImageClear.Click += new System.EventHandler(this._btnBackImageClear_Click);
            // 
            // _btnBackImageSelect
            // 
            this._btnBackImageSelect.Location = new System.Drawing.Point(83, 31);
            this._btnBackImageSelect.Name = "btnBackImageSelect";
            this._btnBackImageSelect.Size = new System.Drawing.Size(125, 24);
            this._btnBackImageSelect.TabIndex = 1;
            this._btnBackImageSelect.Text = "Sele&ct...";
            this._btnBackImageSelect.UseVisualStyleBackColor = true;
            this._btnBackImageSelect.Click += new System.EventHandler(this._btnSelectCellImage_Click);
            // 
            // _pgBorders
            // 
            this._pgBorders.BackColor = System.Drawing.SystemColors.Control;
            this._pgBorders.Controls.Add(this._groupBox6);
            this._pgBorders.Controls.Add(this._groupBox5);
            this._pgBorders.Location = new System.Drawing.Point(4, 22);
            this._pgBorders.Name = "_pgBorders";
            this._pgBorders.Padding = new System.Windows.Forms.Padding(3);
            this._pgBorders.Size = new System.Drawing.Size(381, 303);
            this._pgBorders.TabIndex = 3;
            this._pgBorders.Text = "Borders";
            // 
            // _groupBox6
            // 
            this._groupBox6.Controls.Add(this.label27);
            this._groupBox6.Controls.Add(this._nMarginLeft);
            this._groupBox6.Controls.Add(this.label26);
            this._groupBox6.Controls.Add(this._nMarginTop);
            this._groupBox6.Controls.Add(this.label25);
            this._groupBox6.Controls.Add(this._nMarginRight);
            this._groupBox6.Controls.Add(this.label24);
            this._groupBox6.Controls.Add(this._nMarginBottom);
            this._groupBox6.Location = new System.Drawing.Point(10, 97);
            this._groupBox6.Name = "groupBox6";
            this._groupBox6.Size = new System.Drawing.Size(360, 130);
            this._groupBox6.TabIndex = 0;
            this._groupBox6.TabStop = false;
            this._groupBox6.Text = "Margins";
            this._groupBox6.UseCompatibleTextRendering = true;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(7, 21);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(25, 13);
            this.label27.TabIndex = 0;
            this.label27.Text = "&Left";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _nMarginLeft
            // 
            this._nMarginLeft.Location = new System.Drawing.Point(64, 19);
            this._nMarginLeft.Name = "nMarginLeft";
            this._nMarginLeft.Size = new System.Drawing.Size(66, 20);
            this._nMarginLeft.TabIndex = 1;
            this._nMarginLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._nMarginLeft.ValueChanged += new System.EventHandler(this._nMargin_ValueChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(7, 47);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(26, 13);
            this.label26.TabIndex = 2;
            this.label26.Text = "&Top";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _nMarginTop
            // 
            this._nMarginTop.Location = new System.Drawing.Point(64, 45);
            this._nMarginTop.Name = "nMarginTop";
            this._nMarginTop.Size = new System.Drawing.Size(66, 20);
            this._nMarginTop.TabIndex = 3;
            this._nMarginTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._nMarginTop.ValueChanged += new System.EventHandler(this._nMargin_ValueChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(6, 73);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(32, 13);
            this.label25.TabIndex = 4;
            this.label25.Text = "&Right";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _nMarginRight
            // 
            this._nMarginRight.Location = new System.Drawing.Point(64, 71);
            this._nMarginRight.Name = "nMarginRight";
            this._nMarginRight.Size = new System.Drawing.Size(66, 20);
            this._nMarginRight.TabIndex = 5;
            this._nMarginRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._nMarginRight.ValueChanged += new System.EventHandler(this._nMargin_ValueChanged);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(6, 99);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(40, 13);
            this.label24.TabIndex = 6;
            this.label24.Text = "&Bottom";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _nMarginBottom
            // 
            this._nMarginBottom.Location = new System.Drawing.Point(64, 97);
            this._nMarginBottom.Name = "nMarginBottom";
            this._nMarginBottom.Size = new System.Drawing.Size(66, 20);
            this._nMarginBottom.TabIndex = 7;
            this._nMarginBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._nMarginBottom.ValueChanged += new System.EventHandler(this._nMargin_ValueChanged);
            // 
            // _groupBox5
            // 
            this._groupBox5.Controls.Add(this.label23);
            this._groupBox5.Controls.Add(this._cmbBorderStyle);
            this._groupBox5.Controls.Add(this.label9);
            this._groupBox5.Controls.Add(this._nBorderWidth);
            this._groupBox5.Controls.Add(this.label22);
            this._groupBox5.Controls.Add(this._pickerBorderColor);
            this._groupBox5.Controls.Add(this.label10);
            this._groupBox5.Controls.Add(this._cmbBorderDirection);
            this._groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBox5.Location = new System.Drawing.Point(10, 15);
            this._groupBox5.Name = "groupBox5";
            this._groupBox5.Size = new System.Drawing.Size(360, 76);
            this._groupBox5.TabIndex = 0;
            this._groupBox5.TabStop = false;
            this._groupBox5.Text = "Borders";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(6, 22);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(30, 13);
            this.label23.TabIndex = 0;
            this.label23.Text = "&Style";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbBorderStyle
            // 
            this._cmbBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbBorderStyle.Location = new System.Drawing.Point(64, 19);
            this._cmbBorderStyle.Name = "cmbBorderStyle";
            this._cmbBorderStyle.Size = new System.Drawing.Size(66, 21);
            this._cmbBorderStyle.TabIndex = 1;
            this._cmbBorderStyle.SelectedIndexChanged += new System.EventHandler(this._cmbBorderStyle_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 49);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "&Width";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _nBorderWidth
            // 
            this._nBorderWidth.Location = new System.Drawing.Point(64, 46);
            this._nBorderWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this._nBorderWidth.Name = "nBorderWidth";
            this._nBorderWidth.Size = new System.Drawing.Size(66, 20);
            this._nBorderWidth.TabIndex = 5;
            this._nBorderWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._nBorderWidth.ValueChanged += new System.EventHandler(this._nBorderWidth_ValueChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(154, 22);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(31, 13);
            this.label22.TabIndex = 2;
            this.label22.Text = "&Color";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _pickerBorderColor
            // 
            this._pickerBorderColor.SelectedColor = System.Drawing.Color.Transparent;
            this._pickerBorderColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this._pickerBorderColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._pickerBorderColor.FormattingEnabled = true;
            this._pickerBorderColor.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this._pickerBorderColor.Location = new System.Drawing.Point(234, 19);
            this._pickerBorderColor.Name = "pickerBorderColor";
            this._pickerBorderColor.Size = new System.Drawing.Size(120, 21);
            this._pickerBorderColor.TabIndex = 3;
            this._pickerBorderColor.DropDownClosed += new System.EventHandler(this._pickerBorderColor_DropDownClosed);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(154, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "&Direction";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _cmbBorderDirection
            // 
            this._cmbBorderDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbBorderDirection.Location = new System.Drawing.Point(234, 46);
            this._cmbBorderDirection.Name = "cmbBorderDirection";
            this._cmbBorderDirection.Size = new System.Drawing.Size(120, 21);
            this._cmbBorderDirection.TabIndex = 7;
            this._cmbBorderDirection.SelectedIndexChanged += new System.EventHandler(this._cmbBorderDirection_SelectedIndexChanged);
            // 
            // _groupBox1
            // 
            this._groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this._groupBox1.Controls.Add(this._pictureBox1);
            this._groupBox1.Controls.Add(this._labelPreview);
            this._groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._groupBox1.Location = new System.Drawing.Point(8, 337);
            this._groupBox1.Name = "groupBox1";
            this._groupBox1.Padding = new System.Windows.Forms.Padding(12);
            this._groupBox1.Size = new System.Drawing.Size(389, 75);
            this._groupBox1.TabIndex = 5;
            this._groupBox1.TabStop = false;
            this._groupBox1.Text = "Preview";
            // 
            // _labelPreview
            // 
            this._labelPreview.BackColor = System.Drawing.SystemColors.Control;
            this._labelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPreview.Location = new System.Drawing.Point(12, 25);
            this._labelPreview.Name = "_labelPreview";
            this._labelPreview.Size = new System.Drawing.Size(365, 38);
            this._labelPreview.TabIndex = 1;
            this._labelPreview.Tag = "Preview Text";
            this._labelPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._labelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this._labelPreview_Paint);
            // 
            // _pictureBox1
            // 
            this._pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this._pictureBox1.Location = new System.Drawing.Point(332, 20);
            this._pictureBox1.Name = "pictureBox1";
            this._pictureBox1.Size = new System.Drawing.Size(42, 40);
            this._pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._pictureBox1.TabIndex = 6;
            this._pictureBox1.TabStop = false;
            this._pictureBox1.Visible = false;
            // 
            // StyleEditorControl
            // 
            this.Controls.Add(this._groupBox1);
            this.Controls.Add(this._tabControl);
            this.Name = "StyleEditorUIControl";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(405, 420);
            this._tabControl.ResumeLayout(false);
            this._pgText.ResumeLayout(false);
            this._groupBox7.ResumeLayout(false);
            this._groupBox7.PerformLayout();
            this._groupBox2.ResumeLayout(false);
            this._groupBox2.PerformLayout();
            this._pgAlignment.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._nImageSpacing)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this._groupBox8.ResumeLayout(false);
            this._groupBox8.PerformLayout();
            this._pgBackground.ResumeLayout(false);
            this._groupBox10.ResumeLayout(false);
            this._groupBox10.PerformLayout();
            this._groupBox4.ResumeLayout(false);
            this._groupBox4.PerformLayout();
            this._pgBorders.ResumeLayout(false);
            this._groupBox6.ResumeLayout(false);
            this._groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nMarginBottom)).EndInit();
            this._groupBox5.ResumeLayout(false);
            this._groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._nBorderWidth)).EndInit();
            this._groupBox1.ResumeLayout(false);
            this._groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
