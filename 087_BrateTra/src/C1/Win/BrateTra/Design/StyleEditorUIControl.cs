/*
 * Edits a cloned SellaRex style through four tabs (text, alignment, background and borders) and
 * shows a live preview of it. Assigning NewStyle clones the style and calls InitControls, which
 * loads every tab from the clone while _initializing is set. Each change handler reads its control
 * and compares the value with the clone's current value. Only when they differ does it write the
 * value into the clone and call RefreshPreview, which sets the preview label's Tag text and
 * repaints it through the style's Render. Callers read the edited clone back through NewStyle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.Design;

namespace C1.Win.BrateTra.Design
{
	#region StyleEditor UIControl

	[System.Runtime.InteropServices.ComVisible(false)]
	internal class StyleEditorUIControl : System.Windows.Forms.UserControl
	{
        #region Control fields

        private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage _pgText;
        private System.Windows.Forms.TabPage _pgAlignment;
        private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Its Tag carries the preview text that RefreshPreview computes and the Paint handler
		/// passes to the style's Render.
		/// </summary>
		private System.Windows.Forms.Label _labelPreview;
#pragma warning disable 649
        private System.Windows.Forms.Label label3;
#pragma warning restore 649
        private System.Windows.Forms.ToolTip toolTip1;
#pragma warning disable 649
        private System.Windows.Forms.Label label2;
#pragma warning restore 649
        private System.ComponentModel.IContainer components;
        private FontNameComboBox cmbFontName;
        private GroupBox groupBox2;
        private Label label4;
        private ComboBox cmbFontSize;
        private CheckBox btnBold;
        private CheckBox btnItalic;
        private CheckBox btnUnderline;
        private ColorPickerControl pickerForeColor;
        private CheckBox chkWordWrap;
#pragma warning disable 649
        private Label label7;
        private ComboBox cmbTextTrimming;
#pragma warning restore 649
        private ComboBox cmbTextEffect;
#pragma warning disable 649
        private Label label8;
        private RadioButton btnImgRightBottom;
        private RadioButton btnImgRightCenter;
        private RadioButton btnImgRightTop;
        private RadioButton btnImgCenterBottom;
        private RadioButton btnImgLeftBottom;
        private RadioButton btnImgLeftCenter;
        private RadioButton btnImgCenterTop;
        private RadioButton btnImgCenterCenter;
        private RadioButton btnImgLeftTop;
        private RadioButton btnImgStretch;
        private RadioButton btnImgScale;
        private RadioButton btnImgTile;
        private RadioButton btnImgHide;
#pragma warning restore 649
        private TabPage _pgBorders;
        private GroupBox groupBox6;
        private GroupBox groupBox5;
        private Label label24;
        private ColorPickerControl pickerBorderColor;
        private NumericUpDown nMarginBottom;
        private Label label25;
        private NumericUpDown nMarginRight;
        private ComboBox cmbBorderStyle;
        private Label label26;
        private NumericUpDown nMarginTop;
        private Label label27;
        private NumericUpDown nMarginLeft;
        private Label label22;
        private Label label23;
        private GroupBox groupBox8;
        private Label label9;
        private NumericUpDown nBorderWidth;
        private Label label10;
        private ComboBox cmbBorderDirection;
        private GroupBox groupBox3;
        private Label label6;
        private Label label5;
        private RadioButton btnTextAlignBottom;
        private RadioButton btnTextAlignMiddle;
        private RadioButton btnTextAlignTop;
        private Label label14;
        private ComboBox cmbTextDirection;
        private GroupBox groupBox7;
        private CheckBox chkShowImage;
        private ComboBox cmbDisplay;
        private Label label13;
        private NumericUpDown nImageSpacing;
        private Label label12;
        private GroupBox groupBox9;
        private Label label15;
        private TabPage _pgBackground;
        private GroupBox _gbBackImage;
        private ColorPickerControl pickerBackColor;
        private Label label11;
        private Label label17;
        private Label label16;
        private TextBox txtMask;
        private TextBox txtFormat;
        private GroupBox groupBox4;
        private Button btnBackImageClear;
        private Button btnBackImageSelect;
        private GroupBox groupBox10;
        private RadioButton btnImageTileStretch;
        private Panel panel2;
        private Panel panel1;
        private RadioButton btnTextAlignLeft;
        private RadioButton btnTextAlignGeneral;
        private RadioButton btnTextAlignCenter;
        private RadioButton btnTextAlignRight;
        private Button btnPickMask;
        private Button btnPickFormat;
        private RadioButton btnBkImgScale;
        private Label label19;
        private Label label18;
        private RadioButton btnBkImgStretch;
        private RadioButton btnBkImgTileStretch;
        private RadioButton btnBkImgTile;
        private RadioButton btnBkImgHide;
        /// <summary>
        /// Kept hidden; its designer-loaded image is used only as the sample image handed to Render
        /// when chkShowImage is checked.
        /// </summary>
        private PictureBox _imgPreview;

        #endregion Control fields

        #region some private fields
        // style to edit
        private SellaRex _style;
        // true while initializing dialog controls
        private bool _initializing;
        #endregion some private fields

        #region constructors & disposing

        /// <summary>
        /// Localization runs after InitializeComponent because the controls must exist first. The
        /// tooltips are then set from localized strings, replacing the English texts the designer
        /// code assigned.
        /// </summary>
        public StyleEditorUIControl()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Localize control
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, typeof(StyleEditorUIControl));
            //
            toolTip1.SetToolTip(btnTextAlignTop, DesignStrings.StyleEditorUIControl.TtTextAlignTop);
            toolTip1.SetToolTip(btnTextAlignBottom, DesignStrings.StyleEditorUIControl.TtTextAlignBottom);
            toolTip1.SetToolTip(btnTextAlignMiddle, DesignStrings.StyleEditorUIControl.TtTextAlignMiddle);
            toolTip1.SetToolTip(btnTextAlignLeft, DesignStrings.StyleEditorUIControl.TtTextAlignLeft);
            toolTip1.SetToolTip(btnTextAlignGeneral, DesignStrings.StyleEditorUIControl.TtTextAlignGeneral);
            toolTip1.SetToolTip(btnTextAlignCenter, DesignStrings.StyleEditorUIControl.TtTextAlignCenter);
            toolTip1.SetToolTip(btnTextAlignRight, DesignStrings.StyleEditorUIControl.TtTextAlignRight);
            //
            toolTip1.SetToolTip(btnImgLeftTop, DesignStrings.StyleEditorUIControl.TtImgLeftTop);
            toolTip1.SetToolTip(btnImgCenterTop, DesignStrings.StyleEditorUIControl.TtImgCenterTop);
            toolTip1.SetToolTip(btnImgRightTop, DesignStrings.StyleEditorUIControl.TtImgRightTop);
            toolTip1.SetToolTip(btnImgLeftCenter, DesignStrings.StyleEditorUIControl.TtImgLeftCenter);
            toolTip1.SetToolTip(btnImgCenterCenter, DesignStrings.StyleEditorUIControl.TtImgCenterCenter);
            toolTip1.SetToolTip(btnImgRightCenter, DesignStrings.StyleEditorUIControl.TtImgRightCenter);
            toolTip1.SetToolTip(btnImgLeftBottom, DesignStrings.StyleEditorUIControl.TtImgLeftBottom);
            toolTip1.SetToolTip(btnImgCenterBottom, DesignStrings.StyleEditorUIControl.TtImgCenterBottom);
            toolTip1.SetToolTip(btnImgRightBottom, DesignStrings.StyleEditorUIControl.TtImgRightBottom);
        }

        /// <summary>
        /// Stores the style as given, without cloning it and without loading the controls, so the
        /// tabs show its values only once NewStyle is assigned.
        /// </summary>
        public StyleEditorUIControl(SellaRex style)
			: this()
		{
            _style = style;
		}

        /// <summary>
        /// The getter returns the working copy the handlers edit, not a further copy.
        /// </summary>
        public SellaRex NewStyle
        {
            get
            {
                return (_style);
            }
            set
            {
                // Cloning keeps edits off the caller's object until it reads NewStyle back. A null
                // value leaves _style null, so InitControls returns at once and the controls keep
                // what they showed before.
                _style = null;
                if (value != null)
                {
                    _style = value.Clone();
                }
                InitControls();
            }
        }

        /// <summary>
        /// components owns the ToolTip created in InitializeComponent, so disposing it releases the
        /// tooltip too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #endregion constructors

        #region Component Designer generated code
        /// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleEditorUIControl));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this._pgText = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtMask = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbTextEffect = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbTextTrimming = new System.Windows.Forms.ComboBox();
            this.chkWordWrap = new System.Windows.Forms.CheckBox();
            this.btnPickFormat = new System.Windows.Forms.Button();
            this.btnPickMask = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbFontName = new C1.Win.BrateTra.Design.FontNameComboBox();
            this.btnBold = new System.Windows.Forms.CheckBox();
            this.btnItalic = new System.Windows.Forms.CheckBox();
            this.btnUnderline = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbFontSize = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pickerForeColor = new C1.Design.ColorPickerControl();
            this.label14 = new System.Windows.Forms.Label();
            this.cmbTextDirection = new System.Windows.Forms.ComboBox();
            this._pgAlignment = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.nImageSpacing = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbDisplay = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnTextAlignTop = new System.Windows.Forms.RadioButton();
            this.btnTextAlignBottom = new System.Windows.Forms.RadioButton();
            this.btnTextAlignMiddle = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnTextAlignLeft = new System.Windows.Forms.RadioButton();
            this.btnTextAlignGeneral = new System.Windows.Forms.RadioButton();
            this.btnTextAlignCenter = new System.Windows.Forms.RadioButton();
            this.btnTextAlignRight = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.btnImgLeftBottom = new System.Windows.Forms.RadioButton();
            this.btnImgCenterBottom = new System.Windows.Forms.RadioButton();
            this.btnImgRightBottom = new System.Windows.Forms.RadioButton();
            this.label15 = new System.Windows.Forms.Label();
            this.btnImgRightCenter = new System.Windows.Forms.RadioButton();
            this.btnImgRightTop = new System.Windows.Forms.RadioButton();
            this.btnImgLeftCenter = new System.Windows.Forms.RadioButton();
            this.btnImgCenterTop = new System.Windows.Forms.RadioButton();
            this.btnImgCenterCenter = new System.Windows.Forms.RadioButton();
            this.btnImgLeftTop = new System.Windows.Forms.RadioButton();
            this.btnImgScale = new System.Windows.Forms.RadioButton();
            this.btnImgStretch = new System.Windows.Forms.RadioButton();
            this.btnImageTileStretch = new System.Windows.Forms.RadioButton();
            this.btnImgTile = new System.Windows.Forms.RadioButton();
            this.btnImgHide = new System.Windows.Forms.RadioButton();
            this.chkShowImage = new System.Windows.Forms.CheckBox();
            this._pgBackground = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.pickerBackColor = new C1.Design.ColorPickerControl();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnBkImgScale = new System.Windows.Forms.RadioButton();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.btnBkImgStretch = new System.Windows.Forms.RadioButton();
            this.btnBkImgTileStretch = new System.Windows.Forms.RadioButton();
            this.btnBkImgTile = new System.Windows.Forms.RadioButton();
            this.btnBkImgHide = new System.Windows.Forms.RadioButton();
            this.btnBackImageClear = new System.Windows.Forms.Button();
            this.btnBackImageSelect = new System.Windows.Forms.Button();
            this._pgBorders = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label27 = new System.Windows.Forms.Label();
            this.nMarginLeft = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.nMarginTop = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.nMarginRight = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.nMarginBottom = new System.Windows.Forms.NumericUpDown();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cmbBorderStyle = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.nBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.pickerBorderColor = new C1.Design.ColorPickerControl();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbBorderDirection = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._labelPreview = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this._imgPreview = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this._pgText.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this._pgAlignment.SuspendLayout();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nImageSpacing)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this._pgBackground.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this._pgBorders.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginBottom)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nBorderWidth)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imgPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this._pgText);
            this.tabControl1.Controls.Add(this._pgAlignment);
            this.tabControl1.Controls.Add(this._pgBackground);
            this.tabControl1.Controls.Add(this._pgBorders);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(389, 329);
            this.tabControl1.TabIndex = 0;
            // 
            // _pgText
            // 
            this._pgText.BackColor = System.Drawing.SystemColors.Control;
            this._pgText.Controls.Add(this.groupBox7);
            this._pgText.Controls.Add(this.groupBox2);
            this._pgText.Location = new System.Drawing.Point(4, 22);
            this._pgText.Name = "_pgText";
            this._pgText.Size = new System.Drawing.Size(381, 303);
            this._pgText.TabIndex = 0;
            this._pgText.Text = "Text";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label16);
            this.groupBox7.Controls.Add(this.txtFormat);
            this.groupBox7.Controls.Add(this.label17);
            this.groupBox7.Controls.Add(this.txtMask);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.cmbTextEffect);
            this.groupBox7.Controls.Add(this.label8);
            this.groupBox7.Controls.Add(this.cmbTextTrimming);
            this.groupBox7.Controls.Add(this.chkWordWrap);
            this.groupBox7.Controls.Add(this.btnPickFormat);
            this.groupBox7.Controls.Add(this.btnPickMask);
            this.groupBox7.Location = new System.Drawing.Point(10, 153);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(360, 147);
            this.groupBox7.TabIndex = 1;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Formatting";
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
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(87, 19);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.Size = new System.Drawing.Size(159, 20);
            this.txtFormat.TabIndex = 1;
            this.txtFormat.TextChanged += new System.EventHandler(this.txtFormat_TextChanged);
            this.txtFormat.Leave += new System.EventHandler(this.txtFormat_TextChanged);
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
            // txtMask
            // 
            this.txtMask.Location = new System.Drawing.Point(87, 46);
            this.txtMask.Name = "txtMask";
            this.txtMask.Size = new System.Drawing.Size(159, 20);
            this.txtMask.TabIndex = 4;
            this.txtMask.TextChanged += new System.EventHandler(this.txtMask_TextChanged);
            this.txtMask.Leave += new System.EventHandler(this.txtMask_TextChanged);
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
            // cmbTextEffect
            // 
            this.cmbTextEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextEffect.FormattingEnabled = true;
            this.cmbTextEffect.Location = new System.Drawing.Point(87, 73);
            this.cmbTextEffect.Name = "cmbTextEffect";
            this.cmbTextEffect.Size = new System.Drawing.Size(159, 21);
            this.cmbTextEffect.TabIndex = 7;
            this.cmbTextEffect.SelectedIndexChanged += new System.EventHandler(this.cmbTextEffect_SelectedIndexChanged);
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
            // cmbTextTrimming
            // 
            this.cmbTextTrimming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextTrimming.FormattingEnabled = true;
            this.cmbTextTrimming.Location = new System.Drawing.Point(87, 100);
            this.cmbTextTrimming.Name = "cmbTextTrimming";
            this.cmbTextTrimming.Size = new System.Drawing.Size(159, 21);
            this.cmbTextTrimming.TabIndex = 9;
            this.cmbTextTrimming.SelectedIndexChanged += new System.EventHandler(this.cmbTextTrimming_SelectedIndexChanged);
            // 
            // chkWordWrap
            // 
            this.chkWordWrap.AutoSize = true;
            this.chkWordWrap.BackColor = System.Drawing.SystemColors.Control;
            this.chkWordWrap.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkWordWrap.Location = new System.Drawing.Point(87, 127);
            this.chkWordWrap.Name = "chkWordWrap";
            this.chkWordWrap.Size = new System.Drawing.Size(87, 18);
            this.chkWordWrap.TabIndex = 10;
            this.chkWordWrap.Text = "&Word Wrap";
            this.chkWordWrap.UseVisualStyleBackColor = false;
            this.chkWordWrap.CheckedChanged += new System.EventHandler(this.chkWordWrap_CheckedChanged);
            // 
            // btnPickFormat
            // 
            this.btnPickFormat.Location = new System.Drawing.Point(252, 16);
            this.btnPickFormat.Name = "btnPickFormat";
            this.btnPickFormat.Size = new System.Drawing.Size(27, 24);
            this.btnPickFormat.TabIndex = 2;
            this.btnPickFormat.Text = "...";
            this.btnPickFormat.UseVisualStyleBackColor = true;
            this.btnPickFormat.Click += new System.EventHandler(this.btnPickFormat_Click);
            // 
            // btnPickMask
            // 
            this.btnPickMask.Location = new System.Drawing.Point(252, 43);
            this.btnPickMask.Name = "btnPickMask";
            this.btnPickMask.Size = new System.Drawing.Size(27, 24);
            this.btnPickMask.TabIndex = 5;
            this.btnPickMask.Text = "...";
            this.btnPickMask.UseVisualStyleBackColor = true;
            this.btnPickMask.Click += new System.EventHandler(this.btnPickMask_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.cmbFontName);
            this.groupBox2.Controls.Add(this.btnBold);
            this.groupBox2.Controls.Add(this.btnItalic);
            this.groupBox2.Controls.Add(this.btnUnderline);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.cmbFontSize);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.pickerForeColor);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.cmbTextDirection);
            this.groupBox2.Location = new System.Drawing.Point(10, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(360, 132);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Font";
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
            // cmbFontName
            // 
            this.cmbFontName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontName.IntegralHeight = false;
            this.cmbFontName.Location = new System.Drawing.Point(87, 17);
            this.cmbFontName.MaxDropDownItems = 20;
            this.cmbFontName.Name = "cmbFontName";
            this.cmbFontName.Size = new System.Drawing.Size(159, 21);
            this.cmbFontName.TabIndex = 1;
            this.cmbFontName.SelectedIndexChanged += new System.EventHandler(this.cmbFontName_SelectedIndexChanged);
            // 
            // btnBold
            // 
            this.btnBold.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBold.Image = ((System.Drawing.Image)(resources.GetObject("btnBold.Image")));
            this.btnBold.Location = new System.Drawing.Point(252, 15);
            this.btnBold.Name = "btnBold";
            this.btnBold.Size = new System.Drawing.Size(27, 24);
            this.btnBold.TabIndex = 2;
            this.btnBold.TabStop = false;
            this.btnBold.UseVisualStyleBackColor = true;
            this.btnBold.Click += new System.EventHandler(this.fontStyleButton_Click);
            // 
            // btnItalic
            // 
            this.btnItalic.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnItalic.Image = ((System.Drawing.Image)(resources.GetObject("btnItalic.Image")));
            this.btnItalic.Location = new System.Drawing.Point(280, 15);
            this.btnItalic.Name = "btnItalic";
            this.btnItalic.Size = new System.Drawing.Size(27, 24);
            this.btnItalic.TabIndex = 3;
            this.btnItalic.TabStop = false;
            this.btnItalic.UseVisualStyleBackColor = true;
            this.btnItalic.Click += new System.EventHandler(this.fontStyleButton_Click);
            // 
            // btnUnderline
            // 
            this.btnUnderline.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnUnderline.Image = ((System.Drawing.Image)(resources.GetObject("btnUnderline.Image")));
            this.btnUnderline.Location = new System.Drawing.Point(308, 15);
            this.btnUnderline.Name = "btnUnderline";
            this.btnUnderline.Size = new System.Drawing.Size(27, 24);
            this.btnUnderline.TabIndex = 4;
            this.btnUnderline.TabStop = false;
            this.btnUnderline.UseVisualStyleBackColor = true;
            this.btnUnderline.Click += new System.EventHandler(this.fontStyleButton_Click);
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
            // cmbFontSize
            // 
            this.cmbFontSize.FormattingEnabled = true;
            this.cmbFontSize.Items.AddRange(new object[] {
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
            this.cmbFontSize.Location = new System.Drawing.Point(87, 44);
            this.cmbFontSize.Name = "cmbFontSize";
            this.cmbFontSize.Size = new System.Drawing.Size(159, 21);
            this.cmbFontSize.TabIndex = 6;
            this.cmbFontSize.SelectedIndexChanged += new System.EventHandler(this.cmbFontSize_Leave);
            this.cmbFontSize.Leave += new System.EventHandler(this.cmbFontSize_Leave);
            this.cmbFontSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbFontSize_KeyPress);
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
            // pickerForeColor
            // 
            this.pickerForeColor.Color = System.Drawing.Color.Transparent;
            this.pickerForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.pickerForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pickerForeColor.FormattingEnabled = true;
            this.pickerForeColor.Items.AddRange(new object[] {
            "a",
            "b",
            "c",
            "d",
            "e",
            "f",
            "g",
            "h",
            "i",
            "j",
            "k",
            "l",
            "m",
            "n"});
            this.pickerForeColor.Location = new System.Drawing.Point(87, 71);
            this.pickerForeColor.Name = "pickerForeColor";
            this.pickerForeColor.Size = new System.Drawing.Size(159, 21);
            this.pickerForeColor.TabIndex = 8;
            this.pickerForeColor.DropDownClosed += new System.EventHandler(this.pickerForeColor_DropDownClosed);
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
            // cmbTextDirection
            // 
            this.cmbTextDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextDirection.FormattingEnabled = true;
            this.cmbTextDirection.Location = new System.Drawing.Point(87, 98);
            this.cmbTextDirection.Name = "cmbTextDirection";
            this.cmbTextDirection.Size = new System.Drawing.Size(159, 21);
            this.cmbTextDirection.TabIndex = 10;
            this.cmbTextDirection.SelectedIndexChanged += new System.EventHandler(this.cmbTextDirection_SelectedIndexChanged);
            // 
            // _pgAlignment
            // 
            this._pgAlignment.BackColor = System.Drawing.SystemColors.Control;
            this._pgAlignment.Controls.Add(this.groupBox9);
            this._pgAlignment.Controls.Add(this.groupBox3);
            this._pgAlignment.Controls.Add(this.groupBox8);
            this._pgAlignment.Location = new System.Drawing.Point(4, 22);
            this._pgAlignment.Name = "_pgAlignment";
            this._pgAlignment.Size = new System.Drawing.Size(381, 303);
            this._pgAlignment.TabIndex = 2;
            this._pgAlignment.Text = "Alignment";
            this._pgAlignment.Visible = false;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.nImageSpacing);
            this.groupBox9.Controls.Add(this.label13);
            this.groupBox9.Controls.Add(this.cmbDisplay);
            this.groupBox9.Controls.Add(this.label12);
            this.groupBox9.Location = new System.Drawing.Point(10, 229);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(360, 60);
            this.groupBox9.TabIndex = 2;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Display";
            // 
            // nImageSpacing
            // 
            this.nImageSpacing.Location = new System.Drawing.Point(128, 27);
            this.nImageSpacing.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nImageSpacing.Name = "nImageSpacing";
            this.nImageSpacing.Size = new System.Drawing.Size(42, 20);
            this.nImageSpacing.TabIndex = 2;
            this.nImageSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nImageSpacing.ValueChanged += new System.EventHandler(this.nImageSpacing_ValueChanged);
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
            // cmbDisplay
            // 
            this.cmbDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplay.FormattingEnabled = true;
            this.cmbDisplay.Location = new System.Drawing.Point(272, 26);
            this.cmbDisplay.Name = "cmbDisplay";
            this.cmbDisplay.Size = new System.Drawing.Size(80, 21);
            this.cmbDisplay.TabIndex = 0;
            this.cmbDisplay.SelectedIndexChanged += new System.EventHandler(this.cmbDisplay_SelectedIndexChanged);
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
            this.panel2.Controls.Add(this.btnTextAlignTop);
            this.panel2.Controls.Add(this.btnTextAlignBottom);
            this.panel2.Controls.Add(this.btnTextAlignMiddle);
            this.panel2.Location = new System.Drawing.Point(259, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(95, 40);
            this.panel2.TabIndex = 3;
            // 
            // btnTextAlignTop
            // 
            this.btnTextAlignTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignTop.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignTop.Image")));
            this.btnTextAlignTop.Location = new System.Drawing.Point(3, 3);
            this.btnTextAlignTop.Name = "btnTextAlignTop";
            this.btnTextAlignTop.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignTop.TabIndex = 0;
            this.btnTextAlignTop.TabStop = true;
            this.btnTextAlignTop.Tag = "0";
            this.toolTip1.SetToolTip(this.btnTextAlignTop, "Align Top");
            this.btnTextAlignTop.UseVisualStyleBackColor = true;
            this.btnTextAlignTop.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignBottom
            // 
            this.btnTextAlignBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignBottom.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignBottom.Image")));
            this.btnTextAlignBottom.Location = new System.Drawing.Point(57, 3);
            this.btnTextAlignBottom.Name = "btnTextAlignBottom";
            this.btnTextAlignBottom.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignBottom.TabIndex = 2;
            this.btnTextAlignBottom.Tag = "2";
            this.toolTip1.SetToolTip(this.btnTextAlignBottom, "Align Bottom");
            this.btnTextAlignBottom.UseVisualStyleBackColor = true;
            this.btnTextAlignBottom.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignMiddle
            // 
            this.btnTextAlignMiddle.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignMiddle.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignMiddle.Image")));
            this.btnTextAlignMiddle.Location = new System.Drawing.Point(30, 3);
            this.btnTextAlignMiddle.Name = "btnTextAlignMiddle";
            this.btnTextAlignMiddle.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignMiddle.TabIndex = 1;
            this.btnTextAlignMiddle.Tag = "1";
            this.toolTip1.SetToolTip(this.btnTextAlignMiddle, "Align Middle");
            this.btnTextAlignMiddle.UseVisualStyleBackColor = true;
            this.btnTextAlignMiddle.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnTextAlignLeft);
            this.panel1.Controls.Add(this.btnTextAlignGeneral);
            this.panel1.Controls.Add(this.btnTextAlignCenter);
            this.panel1.Controls.Add(this.btnTextAlignRight);
            this.panel1.Location = new System.Drawing.Point(74, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(114, 40);
            this.panel1.TabIndex = 1;
            // 
            // btnTextAlignLeft
            // 
            this.btnTextAlignLeft.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignLeft.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignLeft.Image")));
            this.btnTextAlignLeft.Location = new System.Drawing.Point(0, 2);
            this.btnTextAlignLeft.Name = "btnTextAlignLeft";
            this.btnTextAlignLeft.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignLeft.TabIndex = 0;
            this.btnTextAlignLeft.TabStop = true;
            this.btnTextAlignLeft.Tag = "1";
            this.toolTip1.SetToolTip(this.btnTextAlignLeft, "Align Left");
            this.btnTextAlignLeft.UseVisualStyleBackColor = true;
            this.btnTextAlignLeft.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignGeneral
            // 
            this.btnTextAlignGeneral.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignGeneral.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignGeneral.Image")));
            this.btnTextAlignGeneral.Location = new System.Drawing.Point(81, 2);
            this.btnTextAlignGeneral.Name = "btnTextAlignGeneral";
            this.btnTextAlignGeneral.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignGeneral.TabIndex = 3;
            this.btnTextAlignGeneral.Tag = "0";
            this.toolTip1.SetToolTip(this.btnTextAlignGeneral, "Align General");
            this.btnTextAlignGeneral.UseVisualStyleBackColor = true;
            this.btnTextAlignGeneral.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignCenter
            // 
            this.btnTextAlignCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignCenter.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignCenter.Image")));
            this.btnTextAlignCenter.Location = new System.Drawing.Point(27, 2);
            this.btnTextAlignCenter.Name = "btnTextAlignCenter";
            this.btnTextAlignCenter.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignCenter.TabIndex = 1;
            this.btnTextAlignCenter.Tag = "2";
            this.toolTip1.SetToolTip(this.btnTextAlignCenter, "Align Center");
            this.btnTextAlignCenter.UseVisualStyleBackColor = true;
            this.btnTextAlignCenter.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignRight
            // 
            this.btnTextAlignRight.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignRight.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignRight.Image")));
            this.btnTextAlignRight.Location = new System.Drawing.Point(54, 2);
            this.btnTextAlignRight.Name = "btnTextAlignRight";
            this.btnTextAlignRight.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignRight.TabIndex = 2;
            this.btnTextAlignRight.Tag = "3";
            this.toolTip1.SetToolTip(this.btnTextAlignRight, "Align Right");
            this.btnTextAlignRight.UseVisualStyleBackColor = true;
            this.btnTextAlignRight.Click += new System.EventHandler(this.textAlignButton_Click);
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
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.btnImgLeftBottom);
            this.groupBox8.Controls.Add(this.btnImgCenterBottom);
            this.groupBox8.Controls.Add(this.btnImgRightBottom);
            this.groupBox8.Controls.Add(this.label15);
            this.groupBox8.Controls.Add(this.btnImgRightCenter);
            this.groupBox8.Controls.Add(this.btnImgRightTop);
            this.groupBox8.Controls.Add(this.btnImgLeftCenter);
            this.groupBox8.Controls.Add(this.btnImgCenterTop);
            this.groupBox8.Controls.Add(this.btnImgCenterCenter);
            this.groupBox8.Controls.Add(this.btnImgLeftTop);
            this.groupBox8.Controls.Add(this.btnImgScale);
            this.groupBox8.Controls.Add(this.btnImgStretch);
            this.groupBox8.Controls.Add(this.btnImageTileStretch);
            this.groupBox8.Controls.Add(this.btnImgTile);
            this.groupBox8.Controls.Add(this.btnImgHide);
            this.groupBox8.Controls.Add(this.chkShowImage);
            this.groupBox8.Location = new System.Drawing.Point(10, 91);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(360, 132);
            this.groupBox8.TabIndex = 1;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Image Alignment";
            // 
            // btnImgLeftBottom
            // 
            this.btnImgLeftBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgLeftBottom.Location = new System.Drawing.Point(54, 74);
            this.btnImgLeftBottom.Name = "btnImgLeftBottom";
            this.btnImgLeftBottom.Size = new System.Drawing.Size(27, 24);
            this.btnImgLeftBottom.TabIndex = 8;
            this.btnImgLeftBottom.Tag = "2";
            this.toolTip1.SetToolTip(this.btnImgLeftBottom, "Left Bottom");
            this.btnImgLeftBottom.UseVisualStyleBackColor = true;
            this.btnImgLeftBottom.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgCenterBottom
            // 
            this.btnImgCenterBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgCenterBottom.Location = new System.Drawing.Point(81, 74);
            this.btnImgCenterBottom.Name = "btnImgCenterBottom";
            this.btnImgCenterBottom.Size = new System.Drawing.Size(27, 24);
            this.btnImgCenterBottom.TabIndex = 19;
            this.btnImgCenterBottom.Tag = "5";
            this.toolTip1.SetToolTip(this.btnImgCenterBottom, "Center Bottom");
            this.btnImgCenterBottom.UseVisualStyleBackColor = true;
            this.btnImgCenterBottom.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgRightBottom
            // 
            this.btnImgRightBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgRightBottom.Location = new System.Drawing.Point(108, 74);
            this.btnImgRightBottom.Name = "btnImgRightBottom";
            this.btnImgRightBottom.Size = new System.Drawing.Size(27, 24);
            this.btnImgRightBottom.TabIndex = 9;
            this.btnImgRightBottom.Tag = "8";
            this.toolTip1.SetToolTip(this.btnImgRightBottom, "Right Bottom");
            this.btnImgRightBottom.UseVisualStyleBackColor = true;
            this.btnImgRightBottom.Click += new System.EventHandler(this.imgAlignButton_Click);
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
            // btnImgRightCenter
            // 
            this.btnImgRightCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgRightCenter.Location = new System.Drawing.Point(108, 50);
            this.btnImgRightCenter.Name = "btnImgRightCenter";
            this.btnImgRightCenter.Size = new System.Drawing.Size(27, 24);
            this.btnImgRightCenter.TabIndex = 6;
            this.btnImgRightCenter.Tag = "7";
            this.toolTip1.SetToolTip(this.btnImgRightCenter, "Right Middle");
            this.btnImgRightCenter.UseVisualStyleBackColor = true;
            this.btnImgRightCenter.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgRightTop
            // 
            this.btnImgRightTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgRightTop.Location = new System.Drawing.Point(108, 26);
            this.btnImgRightTop.Name = "btnImgRightTop";
            this.btnImgRightTop.Size = new System.Drawing.Size(27, 24);
            this.btnImgRightTop.TabIndex = 3;
            this.btnImgRightTop.Tag = "6";
            this.toolTip1.SetToolTip(this.btnImgRightTop, "Right Top");
            this.btnImgRightTop.UseVisualStyleBackColor = true;
            this.btnImgRightTop.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgLeftCenter
            // 
            this.btnImgLeftCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgLeftCenter.Location = new System.Drawing.Point(54, 50);
            this.btnImgLeftCenter.Name = "btnImgLeftCenter";
            this.btnImgLeftCenter.Size = new System.Drawing.Size(27, 24);
            this.btnImgLeftCenter.TabIndex = 5;
            this.btnImgLeftCenter.Tag = "1";
            this.toolTip1.SetToolTip(this.btnImgLeftCenter, "Left Middle");
            this.btnImgLeftCenter.UseVisualStyleBackColor = true;
            this.btnImgLeftCenter.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgCenterTop
            // 
            this.btnImgCenterTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgCenterTop.Location = new System.Drawing.Point(81, 26);
            this.btnImgCenterTop.Name = "btnImgCenterTop";
            this.btnImgCenterTop.Size = new System.Drawing.Size(27, 24);
            this.btnImgCenterTop.TabIndex = 2;
            this.btnImgCenterTop.Tag = "3";
            this.toolTip1.SetToolTip(this.btnImgCenterTop, "Center Top");
            this.btnImgCenterTop.UseVisualStyleBackColor = true;
            this.btnImgCenterTop.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgCenterCenter
            // 
            this.btnImgCenterCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgCenterCenter.Location = new System.Drawing.Point(81, 50);
            this.btnImgCenterCenter.Name = "btnImgCenterCenter";
            this.btnImgCenterCenter.Size = new System.Drawing.Size(27, 24);
            this.btnImgCenterCenter.TabIndex = 16;
            this.btnImgCenterCenter.Tag = "4";
            this.toolTip1.SetToolTip(this.btnImgCenterCenter, "Center Middle");
            this.btnImgCenterCenter.UseVisualStyleBackColor = true;
            this.btnImgCenterCenter.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgLeftTop
            // 
            this.btnImgLeftTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgLeftTop.Location = new System.Drawing.Point(54, 26);
            this.btnImgLeftTop.Name = "btnImgLeftTop";
            this.btnImgLeftTop.Size = new System.Drawing.Size(27, 24);
            this.btnImgLeftTop.TabIndex = 1;
            this.btnImgLeftTop.TabStop = true;
            this.btnImgLeftTop.Tag = "0";
            this.toolTip1.SetToolTip(this.btnImgLeftTop, "Left Top");
            this.btnImgLeftTop.UseVisualStyleBackColor = true;
            this.btnImgLeftTop.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgScale
            // 
            this.btnImgScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgScale.Location = new System.Drawing.Point(149, 26);
            this.btnImgScale.Name = "btnImgScale";
            this.btnImgScale.Size = new System.Drawing.Size(101, 24);
            this.btnImgScale.TabIndex = 10;
            this.btnImgScale.TabStop = true;
            this.btnImgScale.Tag = "9";
            this.btnImgScale.Text = "&Scale";
            this.btnImgScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgScale.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgStretch
            // 
            this.btnImgStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgStretch.Location = new System.Drawing.Point(149, 50);
            this.btnImgStretch.Name = "btnImgStretch";
            this.btnImgStretch.Size = new System.Drawing.Size(101, 24);
            this.btnImgStretch.TabIndex = 12;
            this.btnImgStretch.Tag = "10";
            this.btnImgStretch.Text = "Stretc&h";
            this.btnImgStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgStretch.UseVisualStyleBackColor = true;
            this.btnImgStretch.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImageTileStretch
            // 
            this.btnImageTileStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImageTileStretch.Location = new System.Drawing.Point(251, 50);
            this.btnImageTileStretch.Name = "btnImageTileStretch";
            this.btnImageTileStretch.Size = new System.Drawing.Size(101, 24);
            this.btnImageTileStretch.TabIndex = 13;
            this.btnImageTileStretch.Tag = "13";
            this.btnImageTileStretch.Text = "Til&eStretch";
            this.btnImageTileStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImageTileStretch.UseVisualStyleBackColor = true;
            this.btnImageTileStretch.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgTile
            // 
            this.btnImgTile.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgTile.Location = new System.Drawing.Point(251, 26);
            this.btnImgTile.Name = "btnImgTile";
            this.btnImgTile.Size = new System.Drawing.Size(101, 24);
            this.btnImgTile.TabIndex = 11;
            this.btnImgTile.Tag = "11";
            this.btnImgTile.Text = "&Tile";
            this.btnImgTile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgTile.UseVisualStyleBackColor = true;
            this.btnImgTile.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgHide
            // 
            this.btnImgHide.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgHide.Location = new System.Drawing.Point(149, 74);
            this.btnImgHide.Name = "btnImgHide";
            this.btnImgHide.Size = new System.Drawing.Size(203, 24);
            this.btnImgHide.TabIndex = 14;
            this.btnImgHide.Tag = "12";
            this.btnImgHide.Text = "H&ide";
            this.btnImgHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgHide.UseVisualStyleBackColor = true;
            this.btnImgHide.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // chkShowImage
            // 
            this.chkShowImage.AutoSize = true;
            this.chkShowImage.Location = new System.Drawing.Point(6, 104);
            this.chkShowImage.Name = "chkShowImage";
            this.chkShowImage.Size = new System.Drawing.Size(123, 17);
            this.chkShowImage.TabIndex = 15;
            this.chkShowImage.Text = "Show Sample &Image";
            this.chkShowImage.UseVisualStyleBackColor = true;
            this.chkShowImage.CheckedChanged += new System.EventHandler(this.chkShowImage_CheckedChanged);
            // 
            // _pgBackground
            // 
            this._pgBackground.BackColor = System.Drawing.SystemColors.Control;
            this._pgBackground.Controls.Add(this.groupBox10);
            this._pgBackground.Controls.Add(this.groupBox4);
            this._pgBackground.Location = new System.Drawing.Point(4, 22);
            this._pgBackground.Name = "_pgBackground";
            this._pgBackground.Size = new System.Drawing.Size(381, 303);
            this._pgBackground.TabIndex = 4;
            this._pgBackground.Text = "Background";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.pickerBackColor);
            this.groupBox10.Controls.Add(this.label11);
            this.groupBox10.Location = new System.Drawing.Point(10, 15);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(361, 83);
            this.groupBox10.TabIndex = 0;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Background Color";
            // 
            // pickerBackColor
            // 
            this.pickerBackColor.Color = System.Drawing.Color.Transparent;
            this.pickerBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.pickerBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pickerBackColor.FormattingEnabled = true;
            this.pickerBackColor.Items.AddRange(new object[] {
            "a",
            "b",
            "c",
            "d",
            "e",
            "f",
            "g",
            "h",
            "i",
            "j",
            "k",
            "l",
            "m",
            "n"});
            this.pickerBackColor.Location = new System.Drawing.Point(87, 37);
            this.pickerBackColor.Name = "pickerBackColor";
            this.pickerBackColor.Size = new System.Drawing.Size(159, 21);
            this.pickerBackColor.TabIndex = 1;
            this.pickerBackColor.DropDownClosed += new System.EventHandler(this.pickerBackColor_DropDownClosed);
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
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnBkImgScale);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.btnBkImgStretch);
            this.groupBox4.Controls.Add(this.btnBkImgTileStretch);
            this.groupBox4.Controls.Add(this.btnBkImgTile);
            this.groupBox4.Controls.Add(this.btnBkImgHide);
            this.groupBox4.Controls.Add(this.btnBackImageClear);
            this.groupBox4.Controls.Add(this.btnBackImageSelect);
            this.groupBox4.Location = new System.Drawing.Point(10, 104);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(360, 164);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Background Image";
            // 
            // btnBkImgScale
            // 
            this.btnBkImgScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgScale.Location = new System.Drawing.Point(83, 72);
            this.btnBkImgScale.Name = "btnBkImgScale";
            this.btnBkImgScale.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgScale.TabIndex = 4;
            this.btnBkImgScale.TabStop = true;
            this.btnBkImgScale.Tag = "9";
            this.btnBkImgScale.Text = "&Scale";
            this.btnBkImgScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgScale.Click += new System.EventHandler(this.btnBkImgLayout_Click);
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
            // btnBkImgStretch
            // 
            this.btnBkImgStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgStretch.Location = new System.Drawing.Point(83, 96);
            this.btnBkImgStretch.Name = "btnBkImgStretch";
            this.btnBkImgStretch.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgStretch.TabIndex = 6;
            this.btnBkImgStretch.Tag = "10";
            this.btnBkImgStretch.Text = "Stretc&h";
            this.btnBkImgStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgStretch.UseVisualStyleBackColor = true;
            this.btnBkImgStretch.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBkImgTileStretch
            // 
            this.btnBkImgTileStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgTileStretch.Location = new System.Drawing.Point(211, 96);
            this.btnBkImgTileStretch.Name = "btnBkImgTileStretch";
            this.btnBkImgTileStretch.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgTileStretch.TabIndex = 7;
            this.btnBkImgTileStretch.Tag = "13";
            this.btnBkImgTileStretch.Text = "Til&eStretch";
            this.btnBkImgTileStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgTileStretch.UseVisualStyleBackColor = true;
            this.btnBkImgTileStretch.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBkImgTile
            // 
            this.btnBkImgTile.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgTile.Location = new System.Drawing.Point(211, 72);
            this.btnBkImgTile.Name = "btnBkImgTile";
            this.btnBkImgTile.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgTile.TabIndex = 5;
            this.btnBkImgTile.Tag = "11";
            this.btnBkImgTile.Text = "&Tile";
            this.btnBkImgTile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgTile.UseVisualStyleBackColor = true;
            this.btnBkImgTile.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBkImgHide
            // 
            this.btnBkImgHide.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgHide.Location = new System.Drawing.Point(83, 120);
            this.btnBkImgHide.Name = "btnBkImgHide";
            this.btnBkImgHide.Size = new System.Drawing.Size(253, 24);
            this.btnBkImgHide.TabIndex = 8;
            this.btnBkImgHide.Tag = "12";
            this.btnBkImgHide.Text = "H&ide";
            this.btnBkImgHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgHide.UseVisualStyleBackColor = true;
            this.btnBkImgHide.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBackImageClear
            // 
            this.btnBackImageClear.Location = new System.Drawing.Point(211, 31);
            this.btnBackImageClear.Name = "btnBackImageClear";
            this.btnBackImageClear.Size = new System.Drawing.Size(125, 24);
            this.btnBackImageClear.TabIndex = 2;
            this.btnBackImageClear.Text = "&Clear";
            this.btnBackImageClear.UseVisualStyleBackColor = true;
            this.btnBackImageClear.Click += new System.EventHandler(this.btnBackImageClear_Click);
            // 
            // btnBackImageSelect
            // 
            this.btnBackImageSelect.Location = new System.Drawing.Point(83, 31);
            this.btnBackImageSelect.Name = "btnBackImageSelect";
            this.btnBackImageSelect.Size = new System.Drawing.Size(125, 24);
            this.btnBackImageSelect.TabIndex = 1;
            this.btnBackImageSelect.Text = "Sele&ct...";
            this.btnBackImageSelect.UseVisualStyleBackColor = true;
            this.btnBackImageSelect.Click += new System.EventHandler(this.btnBackImageSelect_Click);
            // 
            // _pgBorders
            // 
            this._pgBorders.BackColor = System.Drawing.SystemColors.Control;
            this._pgBorders.Controls.Add(this.groupBox6);
            this._pgBorders.Controls.Add(this.groupBox5);
            this._pgBorders.Location = new System.Drawing.Point(4, 22);
            this._pgBorders.Name = "_pgBorders";
            this._pgBorders.Padding = new System.Windows.Forms.Padding(3);
            this._pgBorders.Size = new System.Drawing.Size(381, 303);
            this._pgBorders.TabIndex = 3;
            this._pgBorders.Text = "Borders";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label27);
            this.groupBox6.Controls.Add(this.nMarginLeft);
            this.groupBox6.Controls.Add(this.label26);
            this.groupBox6.Controls.Add(this.nMarginTop);
            this.groupBox6.Controls.Add(this.label25);
            this.groupBox6.Controls.Add(this.nMarginRight);
            this.groupBox6.Controls.Add(this.label24);
            this.groupBox6.Controls.Add(this.nMarginBottom);
            this.groupBox6.Location = new System.Drawing.Point(10, 97);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(360, 130);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Margins";
            this.groupBox6.UseCompatibleTextRendering = true;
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
            // nMarginLeft
            // 
            this.nMarginLeft.Location = new System.Drawing.Point(64, 19);
            this.nMarginLeft.Name = "nMarginLeft";
            this.nMarginLeft.Size = new System.Drawing.Size(66, 20);
            this.nMarginLeft.TabIndex = 1;
            this.nMarginLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginLeft.ValueChanged += new System.EventHandler(this.marginValue_Changed);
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
            // nMarginTop
            // 
            this.nMarginTop.Location = new System.Drawing.Point(64, 45);
            this.nMarginTop.Name = "nMarginTop";
            this.nMarginTop.Size = new System.Drawing.Size(66, 20);
            this.nMarginTop.TabIndex = 3;
            this.nMarginTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginTop.ValueChanged += new System.EventHandler(this.marginValue_Changed);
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
            // nMarginRight
            // 
            this.nMarginRight.Location = new System.Drawing.Point(64, 71);
            this.nMarginRight.Name = "nMarginRight";
            this.nMarginRight.Size = new System.Drawing.Size(66, 20);
            this.nMarginRight.TabIndex = 5;
            this.nMarginRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginRight.ValueChanged += new System.EventHandler(this.marginValue_Changed);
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
            // nMarginBottom
            // 
            this.nMarginBottom.Location = new System.Drawing.Point(64, 97);
            this.nMarginBottom.Name = "nMarginBottom";
            this.nMarginBottom.Size = new System.Drawing.Size(66, 20);
            this.nMarginBottom.TabIndex = 7;
            this.nMarginBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginBottom.ValueChanged += new System.EventHandler(this.marginValue_Changed);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label23);
            this.groupBox5.Controls.Add(this.cmbBorderStyle);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.nBorderWidth);
            this.groupBox5.Controls.Add(this.label22);
            this.groupBox5.Controls.Add(this.pickerBorderColor);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.cmbBorderDirection);
            this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox5.Location = new System.Drawing.Point(10, 15);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(360, 76);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Borders";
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
            // cmbBorderStyle
            // 
            this.cmbBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBorderStyle.Location = new System.Drawing.Point(64, 19);
            this.cmbBorderStyle.Name = "cmbBorderStyle";
            this.cmbBorderStyle.Size = new System.Drawing.Size(66, 21);
            this.cmbBorderStyle.TabIndex = 1;
            this.cmbBorderStyle.SelectedIndexChanged += new System.EventHandler(this.cmbBorderStyle_SelectedIndexChanged);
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
            // nBorderWidth
            // 
            this.nBorderWidth.Location = new System.Drawing.Point(64, 46);
            this.nBorderWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nBorderWidth.Name = "nBorderWidth";
            this.nBorderWidth.Size = new System.Drawing.Size(66, 20);
            this.nBorderWidth.TabIndex = 5;
            this.nBorderWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nBorderWidth.ValueChanged += new System.EventHandler(this.nBorderWidth_ValueChanged);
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
            // pickerBorderColor
            // 
            this.pickerBorderColor.Color = System.Drawing.Color.Transparent;
            this.pickerBorderColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.pickerBorderColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pickerBorderColor.FormattingEnabled = true;
            this.pickerBorderColor.Items.AddRange(new object[] {
            "a",
            "b",
            "c",
            "d",
            "e",
            "f",
            "g",
            "h",
            "i",
            "j",
            "k",
            "l",
            "m",
            "n"});
            this.pickerBorderColor.Location = new System.Drawing.Point(234, 19);
            this.pickerBorderColor.Name = "pickerBorderColor";
            this.pickerBorderColor.Size = new System.Drawing.Size(120, 21);
            this.pickerBorderColor.TabIndex = 3;
            this.pickerBorderColor.DropDownClosed += new System.EventHandler(this.pickerBorderColor_DropDownClosed);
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
            // cmbBorderDirection
            // 
            this.cmbBorderDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBorderDirection.Location = new System.Drawing.Point(234, 46);
            this.cmbBorderDirection.Name = "cmbBorderDirection";
            this.cmbBorderDirection.Size = new System.Drawing.Size(120, 21);
            this.cmbBorderDirection.TabIndex = 7;
            this.cmbBorderDirection.SelectedIndexChanged += new System.EventHandler(this.cmbBorderDirection_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this._imgPreview);
            this.groupBox1.Controls.Add(this._labelPreview);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 337);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(12);
            this.groupBox1.Size = new System.Drawing.Size(389, 75);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Preview";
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
            // _imgPreview
            // 
            this._imgPreview.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this._imgPreview.Location = new System.Drawing.Point(332, 20);
            this._imgPreview.Name = "pictureBox1";
            this._imgPreview.Size = new System.Drawing.Size(42, 40);
            this._imgPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._imgPreview.TabIndex = 6;
            this._imgPreview.TabStop = false;
            this._imgPreview.Visible = false;
            // 
            // StyleEditorUIControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tabControl1);
            this.Name = "StyleEditorUIControl";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(405, 420);
            this.tabControl1.ResumeLayout(false);
            this._pgText.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this._pgAlignment.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nImageSpacing)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this._pgBackground.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this._pgBorders.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginBottom)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nBorderWidth)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imgPreview)).EndInit();
            this.ResumeLayout(false);

		}
        #endregion Component Designer generated code

        #region initialization and private methods
        
        /// <summary>
        /// The flag stays raised across all four loads so that the change events fired by each
        /// assignment return early. Without it they would write the same values back and repaint
        /// once per control; instead the preview is refreshed a single time at the end.
        /// </summary>
        private void InitControls()
        {
            if (_style == null)
            {
                // nothing to init
                return;
            }
            _initializing = true;
            InitTextTab();
            InitAlignmentTab();
            InitBackgroundTab();
            InitBordersTab();
            RefreshPreview();
            _initializing = false;
        }

        void InitTextTab()
        {
            // Font
            if (!DesignMode)
            {
                // The font list is built only at run time, and only from families that have a
                // regular face. The SelectedItem assignment below matches the style's font name
                // against this list.
                cmbFontName.Items.Clear();
                foreach (FontFamily ff in FontFamily.Families)
                {
                    if (ff.IsStyleAvailable(FontStyle.Regular))
                    {
                        cmbFontName.Items.Add(ff.Name);
                    }
                }
            }
            cmbFontName.SelectedItem = _style.Font.Name;
            // The size box also accepts free text, so a size such as 8.25 shows as "8.25" even
            // though it is not among the listed sizes.
            cmbFontSize.Text = _style.Font.Size.ToString();
            btnBold.Checked = _style.Font.Bold;
            btnItalic.Checked = _style.Font.Italic;
            btnUnderline.Checked = _style.Font.Underline;
            // ForeColor
            pickerForeColor.Color = _style.ForeColor;
            // Text Direction
            cmbTextDirection.Items.Clear();
            // The list index doubles as the enum value here and in the matching handler. This
            // works while the enum's values run 0, 1, 2 and so on, because Enum.GetNames lists
            // names in value order.
            cmbTextDirection.Items.AddRange(Enum.GetNames(typeof(TextDirectionEnum)));
            cmbTextDirection.SelectedIndex = (int)_style.TextDirection;
            // Formatting
            txtFormat.Text = _style.Format;
            txtMask.Text = _style.EditMask;
            // Text Effect
            cmbTextEffect.Items.Clear();
            cmbTextEffect.Items.AddRange(Enum.GetNames(typeof(TextEffectEnum)));
            cmbTextEffect.SelectedIndex = (int)_style.TextEffect;
            // Text Trimming
            cmbTextTrimming.Items.Clear();
            cmbTextTrimming.Items.AddRange(Enum.GetNames(typeof(StringTrimming)));
            // StringTrimming's values run from 0 (None) to 5 (EllipsisPath), so list index and
            // value line up.
            cmbTextTrimming.SelectedIndex = (int)_style.Trimming;
            // Word wrap
            chkWordWrap.Checked = _style.WordWrap;
        }

        void InitAlignmentTab()
        {
            // h is 0 to 3 for General, Left, Center and Right, and v is 0 to 2 for Top, Middle and
            // Bottom. These are the same codes textAlignButton_Click passes back to GetTextAlign;
            // a value outside these ranges leaves no button in that row checked.
            int h = AlignmentConverter.GetHorizontalAlign(_style), v = AlignmentConverter.GetVerticalAlign(_style);
            // Text Alignment Row
            btnTextAlignGeneral.Checked = (h == 0);
            btnTextAlignLeft.Checked = (h == 1);
            btnTextAlignCenter.Checked = (h == 2);
            btnTextAlignRight.Checked = (h == 3);
            // Text Alignment Col
            btnTextAlignTop.Checked = (v == 0);
            btnTextAlignMiddle.Checked = (v == 1);
            btnTextAlignBottom.Checked = (v == 2);
            // Image Alignment
            ImageAlignEnum ia = _style.ImageAlign;
            // All fourteen image buttons sit in groupBox8 and form one exclusive group, so only
            // the button matching ia stays checked.
            btnImgLeftTop.Checked = ia == ImageAlignEnum.LeftTop;
            btnImgLeftCenter.Checked = ia == ImageAlignEnum.LeftCenter;
            btnImgLeftBottom.Checked = ia == ImageAlignEnum.LeftBottom;

            btnImgCenterTop.Checked = ia == ImageAlignEnum.CenterTop;
            btnImgCenterCenter.Checked = ia == ImageAlignEnum.CenterCenter;
            btnImgCenterBottom.Checked = ia == ImageAlignEnum.CenterBottom;

            btnImgRightTop.Checked = ia == ImageAlignEnum.RightTop;
            btnImgRightCenter.Checked = ia == ImageAlignEnum.RightCenter;
            btnImgRightBottom.Checked = ia == ImageAlignEnum.RightBottom;

            btnImgScale.Checked = ia == ImageAlignEnum.Scale;
            btnImgStretch.Checked = ia == ImageAlignEnum.Stretch;
            btnImgTile.Checked = ia == ImageAlignEnum.Tile;
            btnImgHide.Checked = ia == ImageAlignEnum.Hide;
            btnImageTileStretch.Checked = ia == ImageAlignEnum.TileStretch;
        }

        void InitBackgroundTab()
        {
            pickerBackColor.Color = _style.BackColor;
            // Only five layouts have buttons; any other layout, such as LeftTop, leaves all five
            // unchecked.
            ImageAlignEnum bg = _style.BackgroundImageLayout;
            btnBkImgScale.Checked = bg == ImageAlignEnum.Scale;
            btnBkImgStretch.Checked = bg == ImageAlignEnum.Stretch;
            btnBkImgTile.Checked = bg == ImageAlignEnum.Tile;
            btnBkImgHide.Checked = bg == ImageAlignEnum.Hide;
            btnBkImgTileStretch.Checked = bg == ImageAlignEnum.TileStretch;
        }

        void InitBordersTab()
        {
            // Borders
            cmbBorderStyle.Items.Clear();
            cmbBorderStyle.Items.AddRange(Enum.GetNames(typeof(BorderStyleEnum)));
            cmbBorderStyle.SelectedIndex = (int)_style.Border.Style;
            pickerBorderColor.Color = _style.Border.Color;
            // Assigning a NumericUpDown Value outside its range throws
            // ArgumentOutOfRangeException. The style's border width must therefore be 0 to 10,
            // each margin 0 to 100 (the control's default range) and the image spacing 0 to 500.
            nBorderWidth.Value = _style.Border.Width;
            cmbBorderDirection.Items.Clear();
            cmbBorderDirection.Items.AddRange(Enum.GetNames(typeof(BorderDirEnum)));
            cmbBorderDirection.SelectedIndex = (int)_style.Border.Direction;
            // Margins
            nMarginLeft.Value = _style.Margins.Left;
            nMarginRight.Value = _style.Margins.Right;
            nMarginTop.Value = _style.Margins.Top;
            nMarginBottom.Value = _style.Margins.Bottom;

            // Image Spacing
            nImageSpacing.Value = _style.ImageSpacing;
            // Text/Image Display
            cmbDisplay.Items.Clear();
            // Image spacing and display are shown on the Alignment tab but are loaded here with
            // the borders.
            cmbDisplay.Items.AddRange(Enum.GetNames(typeof(DisplayEnum)));
            cmbDisplay.SelectedIndex = (int)_style.Display;

        }

        /// <summary>
        /// Draws through the style's Render into the label's client area, with the Tag string as
        /// text, so the preview shows exactly how the style paints.
        /// </summary>
        private void _labelPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (_style != null)
            {
                var img = (chkShowImage.Checked) ? _imgPreview.Image : null;
                _style.Render(e.Graphics, _labelPreview.ClientRectangle, (string)_labelPreview.Tag, img, DrawColorMode.Color);
            }
        }

        /// <summary>
        /// Shared by SelectedIndexChanged and Leave, so picking a listed size and typing one both
        /// end up in ChangeFontSize.
        /// </summary>
        private void cmbFontSize_Leave(object sender, System.EventArgs e)
        {
            ChangeFontSize();
        }

        void cmbFontSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return sent by the Enter key, so a typed size also
            // applies on Enter.
            if(e.KeyChar == 13)
                ChangeFontSize();
        }

        /// <summary>
        /// When Font.Equals reports a difference, this falls back to comparing family, style and
        /// size. Fonts that differ only in other fields, such as GdiCharSet, then count as equal,
        /// and no update or repaint happens.
        /// </summary>
        bool FontEquals(Font font1, Font font2)
        {
            // try to avoid comparision based on GdiCharSet and other unneeded fields
            if(font1.Equals(font2))
                return true;

            if (font1.FontFamily != font2.FontFamily ||
                font1.Style != font2.Style ||
                font1.Size != font2.Size)
                return false;

            return true;
        }

        void ChangeFontSize()
        {
            if (_initializing)
            {
                return;
            }
            float fontsz = _style.Font.Size;
            try
            {
                fontsz = (float)Convert.ToDouble(cmbFontSize.Text);
                FontFamily ff = _style.Font.FontFamily;
                FontStyle fs = _style.Font.Style;
                // Family and style come from the current font, so only the size changes.
                Font font = new Font(ff, fontsz, fs);
                if (FontEquals(font, _style.Font))
                {
                    return;
                }
                _style.Font = font;
                RefreshPreview();
            }
            catch
            {
                cmbFontSize.Text = fontsz.ToString();
            }
        }
        
        private void cmbFontName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            float fontsz = _style.Font.Size;
            FontStyle fs = _style.Font.Style;
            // SelectedItem is the family name string added in InitTextTab; the size and style
            // carry over from the current font.
            Font font = new Font(cmbFontName.SelectedItem.ToString(), fontsz, fs);
            if (FontEquals(font, _style.Font))            
            {
                return;
            }
            _style.Font = font;
            RefreshPreview();
        }


        /// <summary>
        /// Wired to Click, and setting Checked in code does not raise Click, so this needs no
        /// _initializing check.
        /// </summary>
        private void fontStyleButton_Click(object sender, System.EventArgs e)
        {
            // Apply new font style...
            FontStyle fs = FontStyle.Regular;
            // Regular is zero, so an unchecked button adds nothing. With Bold and Underline down,
            // fs becomes Bold | Underline.
            fs |= (btnBold.Checked) ? FontStyle.Bold : FontStyle.Regular;
            fs |= (btnItalic.Checked) ? FontStyle.Italic : FontStyle.Regular;
            fs |= (btnUnderline.Checked) ? FontStyle.Underline : FontStyle.Regular;
            // This Font constructor keeps the prototype's family and size and applies only the new
            // style.
            Font font = new Font(_style.Font, fs);
            if (FontEquals(font, _style.Font))
            {
                return;
            }
            _style.Font = font;
            RefreshPreview();
        }


        // Repaint preview area
        private void RefreshPreview()
        {
            // A non-empty format is tried on a fixed sample number. For example, "N2" yields
            // "123,456.79" under an en-US current culture. An invalid format throws and is
            // swallowed, so Tag keeps its previous text.
            if (_style.Format != null && _style.Format.Length > 0)
            {
                try
                {
                    float value = 123456.789F;
                    _labelPreview.Tag = value.ToString(_style.Format);
                }
                catch
                {
                }
            }
            else
            {
                _labelPreview.Tag = DesignStrings.PreviewValue;
            }
            // Refresh repaints the label at once, which runs _labelPreview_Paint with the new Tag
            // and the updated style.
            _labelPreview.Refresh();
        }

        /// <summary>
        /// The color is read only when the picker's drop-down closes, once per pick.
        /// </summary>
        private void pickerForeColor_DropDownClosed(object sender, System.EventArgs e)
        {
            if (_style.ForeColor == pickerForeColor.Color)
                return;
            _style.ForeColor = pickerForeColor.Color;
            RefreshPreview();
        }

        private void cmbTextEffect_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            // The selected index is cast straight to the enum, relying on the same index-to-value
            // match set up in InitTextTab.
            TextEffectEnum te = (TextEffectEnum)cmbTextEffect.SelectedIndex;
            if (_style.TextEffect == te)
            {
                return;
            }
            _style.TextEffect = te;
            RefreshPreview();
        }

        private void cmbTextTrimming_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            StringTrimming st = (StringTrimming)cmbTextTrimming.SelectedIndex;
            if (_style.Trimming == st)
            {
                return;
            }
            _style.Trimming = st;
            RefreshPreview();
        }


        private void cmbTextDirection_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            TextDirectionEnum td = (TextDirectionEnum)cmbTextDirection.SelectedIndex;
            if (_style.TextDirection == td)
            {
                return;
            }
            _style.TextDirection = td;
            RefreshPreview();
        }

        /// <summary>
        /// Both rows are read back from the checked buttons, falling back to 0 when none is
        /// checked. Horizontal buttons sit in panel1 and vertical ones in panel2, so each row is
        /// its own exclusive group. With Center and Bottom down, h = 2 and v = 2.
        /// </summary>
        private void textAlignButton_Click(object sender, System.EventArgs e)
        {
            // Get horizontal alignment
            int h = (btnTextAlignGeneral.Checked) ? 0 : 
                    (btnTextAlignLeft.Checked) ? 1 :
                    (btnTextAlignCenter.Checked) ? 2 :
                    (btnTextAlignRight.Checked) ? 3 : 0;
            // Get vertical alignment
            int v = (btnTextAlignTop.Checked) ? 0 :
                (btnTextAlignMiddle.Checked) ? 1 :
                (btnTextAlignBottom.Checked) ? 2 : 0;

            // GetTextAlign turns the horizontal and vertical pair into the single TextAlignEnum
            // the style stores.
            TextAlignEnum ta = AlignmentConverter.GetTextAlign(h,v);
            if (_style.TextAlign == ta)
            {
                return;
            }
            _style.TextAlign = ta;
            RefreshPreview();
        }

        /// <summary>
        /// Each button's Tag is its ImageAlignEnum value as text, so btnImgCenterBottom's "5"
        /// becomes (ImageAlignEnum)5. A missing or non-numeric tag throws in int.Parse, and the
        /// empty catch leaves the style as it was.
        /// </summary>
        private void imgAlignButton_Click(object sender, System.EventArgs e)
        {
            // image alignment is defined by button tag
            string tag = ((Control)sender).Tag as string;
            try
            {
                ImageAlignEnum ia = (ImageAlignEnum)int.Parse(tag);
                if (_style.ImageAlign != ia)
                {
                    _style.ImageAlign = ia;
                    RefreshPreview();
                }
            }
            catch
            {
            }
        }

        private void cmbBorderStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            BorderStyleEnum bs = (BorderStyleEnum)cmbBorderStyle.SelectedIndex;
            if (_style.Border.Style == bs)
                return;
            _style.Border.Style = bs;
            RefreshPreview();
        }

        private void pickerBorderColor_DropDownClosed(object sender, System.EventArgs e)
        {
            Color c = pickerBorderColor.Color;
            if (_style.Border.Color == c)
                return;
            _style.Border.Color = c;
            RefreshPreview();
        }

        private void nBorderWidth_ValueChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            // The decimal Value is cast to int, the type Border.Width holds, before comparing.
            if (_style.Border.Width == (int)nBorderWidth.Value)
            {
                return;
            }
            _style.Border.Width = (int)nBorderWidth.Value;
            RefreshPreview();
        }

        private void cmbBorderDirection_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            BorderDirEnum bd = (BorderDirEnum)cmbBorderDirection.SelectedIndex;
            if (_style.Border.Direction == bd)
                return;
            _style.Border.Direction = bd;
            RefreshPreview();
        }

        private void marginValue_Changed(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            // The Margins constructor takes left, right, top and bottom in that order. Its Equals
            // compares all four, so this one handler serves every margin box.
            Margins m = new Margins((int)nMarginLeft.Value, (int)nMarginRight.Value, (int)nMarginTop.Value, (int)nMarginBottom.Value);
            if (_style.Margins.Equals(m))
            {
                return;
            }
            _style.Margins = m;
            RefreshPreview();
        }

        private void pickerBackColor_DropDownClosed(object sender, System.EventArgs e)
        {
            Color c = pickerBackColor.Color;
            if (_style.BackColor == c)
            {
                return;
            }
            _style.BackColor = c;
            RefreshPreview();
        }

        private void nImageSpacing_ValueChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            // As with the border width, the decimal Value is cast to int before comparing and
            // storing.
            if (_style.ImageSpacing == (int)nImageSpacing.Value)
            {
                return;
            }
            _style.ImageSpacing = (int)nImageSpacing.Value;
            RefreshPreview();
        }

        private void cmbDisplay_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            DisplayEnum d = (DisplayEnum)cmbDisplay.SelectedIndex;
            if (_style.Display == d)
            {
                return;
            }
            _style.Display = d;
            RefreshPreview();
        }

        /// <summary>
        /// Only the preview depends on this checkbox, so nothing is written to the style.
        /// </summary>
        private void chkShowImage_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshPreview();
        }

        private void chkWordWrap_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            if (_style.WordWrap == chkWordWrap.Checked)
                return;
            _style.WordWrap = chkWordWrap.Checked;
            RefreshPreview();
        }

        /// <summary>
        /// Bound to both TextChanged and Leave, so every keystroke updates the style. A half-typed
        /// invalid format is absorbed by RefreshPreview's catch.
        /// </summary>
        private void txtFormat_TextChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            if (_style.Format == txtFormat.Text)
                return;
            _style.Format = txtFormat.Text;
            RefreshPreview();
        }

        private void btnPickFormat_Click(object sender, System.EventArgs e)
        {
            using (C1.Design.C1FormatStringPickerForm p = new C1.Design.C1FormatStringPickerForm())
            {
                // The picker starts from the current format; a result other than OK leaves the
                // style and the text box untouched.
                p.FormatString = _style.Format;
                if (p.ShowDialog() == DialogResult.OK)
                {
                    // Setting txtFormat.Text raises TextChanged first, and its handler already
                    // stores the format and refreshes. The outer assignment then stores the same
                    // string again.
                    _style.Format = txtFormat.Text = p.FormatString;
                    RefreshPreview();
                }
            }
        }

        private void txtMask_TextChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            if (_style.EditMask == txtMask.Text)
                return;
            // Stores the mask without repainting; RefreshPreview builds its text from Format only.
            _style.EditMask = txtMask.Text;
        }

        private void btnPickMask_Click(object sender, System.EventArgs e)
        {
            using (C1.Design.GaldaZoMaskPickerForm p = new C1.Design.GaldaZoMaskPickerForm())
            {
                p.UpdateWithLiteralsPromptVisible = false;
                p.EditMask = _style.EditMask;
                if (p.ShowDialog() == DialogResult.OK)
                {
                    // As with the format, assigning txtMask.Text runs txtMask_TextChanged before
                    // the outer assignment stores the same mask.
                    _style.EditMask = txtMask.Text = p.EditMask;
                    RefreshPreview();
                }
            }
        }

        /// <summary>
        /// Uses the same tag-to-enum scheme as imgAlignButton_Click, with tags 9 to 13 for Scale,
        /// Stretch, Tile, Hide and TileStretch.
        /// </summary>
        private void btnBkImgLayout_Click(object sender, System.EventArgs e)
        {
            // image layout is defined by button tag
            string tag = ((Control)sender).Tag as string;
            try
            {
                ImageAlignEnum ia = (ImageAlignEnum)int.Parse(tag);
                if (_style.BackgroundImageLayout != ia)
                {
                    _style.BackgroundImageLayout = ia;
                    RefreshPreview();
                }
            }
            catch
            {
            }
        }

        private void btnBackImageSelect_Click(object sender, System.EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.wmf;*.emf|" +
                    "Bitmaps (*.bmp;*.dib)|*.bmp;*.dib|" +
                    "Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png|" +
                    "Metafiles (*.wmf;*.emf)|*.wmf;*.emf|" +
                    "All Files (*.*)|*.*";
                // The wildcard list in the file name box limits the initial listing to the
                // supported image types.
                ofd.FileName = "*.bmp;*.dib;*.gif;*.jpg;*.wmf;*.emf;*.png";
                ofd.FilterIndex = 0;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // Image.FromFile throws for missing or unreadable files. The catch then
                        // shows the exception message, and the style keeps its old image.
                        _style.BackgroundImage = Image.FromFile(ofd.FileName);
                        // A hidden layout would keep the new image from showing, so it switches to
                        // TileStretch. The matching button is checked to keep the tab in step;
                        // setting Checked does not raise Click, so btnBkImgLayout_Click does not
                        // run again.
                        if (_style.BackgroundImageLayout == ImageAlignEnum.Hide)
                        {
                            _style.BackgroundImageLayout = ImageAlignEnum.TileStretch;
                            btnBkImgTileStretch.Checked = true;
                        }
                        RefreshPreview();
                    }
                    catch (Exception x)
                    {
                        MessageBox.Show(x.Message);
                    }
                }
            }
        }

        private void btnBackImageClear_Click(object sender, System.EventArgs e)
        {
            // Resets the layout to Hide together with the image and checks btnBkImgHide so the
            // buttons match the style.
            _style.BackgroundImage = null;
            _style.BackgroundImageLayout = ImageAlignEnum.Hide;
            btnBkImgHide.Checked = true;
            RefreshPreview();
        }
		
		#endregion initialization and private methods
	}
	#endregion StyleEditor UIControl
}
