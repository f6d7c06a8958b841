/*
 * Windows Forms dialog form that holds the options for saving a document as XLS and exposes each
 * option as a property backed by one control. XlsOptionsDialog reads and writes these properties,
 * and OK and Cancel close the form through their DialogResult values.
 */
namespace C1.C1PrintDocument.Export
{
	/// <summary>
	/// Form with options to save document as XLS file.
	/// </summary>
	public class XlsOptionsForm : C1BaseExportDialogForm
	{
		// Dialog UI
		protected System.Windows.Forms.Button m_btnCancel;
		protected System.Windows.Forms.CheckBox m_chkPreview;
		protected System.Windows.Forms.Button m_btnOK;
		protected System.Windows.Forms.GroupBox m_grpDocContentType;
		protected System.Windows.Forms.RadioButton m_rbtnContentAuto;
		protected System.Windows.Forms.RadioButton m_rbtnContentText;
		protected System.Windows.Forms.RadioButton m_rbtnContentTable;
		protected System.Windows.Forms.Label m_lblFontsSizeDelta;
		protected System.Windows.Forms.CheckBox m_chkAutoConvert;
		protected System.Windows.Forms.NumericUpDown m_numFontsSizeDelta;
		protected System.Windows.Forms.Label m_lblTolerance;
		protected System.Windows.Forms.NumericUpDown m_numTolerance;
		protected System.Windows.Forms.CheckBox m_chkOnePagePerSheet;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public XlsOptionsForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent, because the controls must exist before their texts
			// can be localized.
			C1.Util.Localization.Localizer.LocalizeForm(this, components);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The designer code never creates a container, so components stays null and this
				// check is what skips it.
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_chkPreview = new System.Windows.Forms.CheckBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_grpDocContentType = new System.Windows.Forms.GroupBox();
			this.m_rbtnContentTable = new System.Windows.Forms.RadioButton();
			this.m_rbtnContentText = new System.Windows.Forms.RadioButton();
			this.m_rbtnContentAuto = new System.Windows.Forms.RadioButton();
			this.m_lblFontsSizeDelta = new System.Windows.Forms.Label();
			this.m_numFontsSizeDelta = new System.Windows.Forms.NumericUpDown();
			this.m_chkAutoConvert = new System.Windows.Forms.CheckBox();
			this.m_numTolerance = new System.Windows.Forms.NumericUpDown();
			this.m_lblTolerance = new System.Windows.Forms.Label();
			this.m_chkOnePagePerSheet = new System.Windows.Forms.CheckBox();
			this.m_grpDocContentType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numFontsSizeDelta)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).BeginInit();
			this.SuspendLayout();
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(205, 240);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 8;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_chkPreview
			// 
			this.m_chkPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkPreview.Location = new System.Drawing.Point(16, 200);
			this.m_chkPreview.Name = "m_chkPreview";
			this.m_chkPreview.Size = new System.Drawing.Size(176, 24);
			this.m_chkPreview.TabIndex = 6;
			this.m_chkPreview.Text = "Preview document";
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnOK.Location = new System.Drawing.Point(205, 208);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 7;
			this.m_btnOK.Text = "OK";
			// 
			// m_grpDocContentType
			// 
			this.m_grpDocContentType.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.m_rbtnContentTable,
																							   this.m_rbtnContentText,
																							   this.m_rbtnContentAuto});
			this.m_grpDocContentType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpDocContentType.Location = new System.Drawing.Point(8, 8);
			this.m_grpDocContentType.Name = "m_grpDocContentType";
			this.m_grpDocContentType.Size = new System.Drawing.Size(272, 96);
			this.m_grpDocContentType.TabIndex = 0;
			this.m_grpDocContentType.TabStop = false;
			this.m_grpDocContentType.Text = " Type of document content: ";
			// 
			// m_rbtnContentTable
			// 
			this.m_rbtnContentTable.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbtnContentTable.Location = new System.Drawing.Point(16, 64);
			this.m_rbtnContentTable.Name = "m_rbtnContentTable";
			this.m_rbtnContentTable.Size = new System.Drawing.Size(200, 24);
			this.m_rbtnContentTable.TabIndex = 2;
			this.m_rbtnContentTable.Text = "Table (document is mostly tables)";
			// 
			// m_rbtnContentText
			// 
			this.m_rbtnContentText.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbtnContentText.Location = new System.Drawing.Point(16, 40);
			this.m_rbtnContentText.Name = "m_rbtnContentText";
			this.m_rbtnContentText.Size = new System.Drawing.Size(200, 24);
			this.m_rbtnContentText.TabIndex = 1;
			this.m_rbtnContentText.Text = "Text (document is mostly text)";
			// 
			// m_rbtnContentAuto
			// 
			this.m_rbtnContentAuto.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_rbtnContentAuto.Location = new System.Drawing.Point(16, 16);
			this.m_rbtnContentAuto.Name = "m_rbtnContentAuto";
			this.m_rbtnContentAuto.Size = new System.Drawing.Size(200, 24);
			this.m_rbtnContentAuto.TabIndex = 0;
			this.m_rbtnContentAuto.Text = "Auto (autodetect)";
			// 
			// m_lblFontsSizeDelta
			// 
			this.m_lblFontsSizeDelta.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblFontsSizeDelta.Location = new System.Drawing.Point(8, 120);
			this.m_lblFontsSizeDelta.Name = "m_lblFontsSizeDelta";
			this.m_lblFontsSizeDelta.Size = new System.Drawing.Size(200, 16);
			this.m_lblFontsSizeDelta.TabIndex = 1;
			this.m_lblFontsSizeDelta.Text = "Change fonts size by (points):";
			this.m_lblFontsSizeDelta.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_numFontsSizeDelta
			// 
			this.m_numFontsSizeDelta.DecimalPlaces = 1;
			this.m_numFontsSizeDelta.Increment = new System.Decimal(new int[] {
																				  1,
																				  0,
																				  0,
																				  65536});
			this.m_numFontsSizeDelta.Location = new System.Drawing.Point(216, 120);
			this.m_numFontsSizeDelta.Maximum = new System.Decimal(new int[] {
																				25,
																				0,
																				0,
																				65536});
			this.m_numFontsSizeDelta.Minimum = new System.Decimal(new int[] {
																				35,
																				0,
																				0,
																				-2147418112});
			this.m_numFontsSizeDelta.Name = "m_numFontsSizeDelta";
			this.m_numFontsSizeDelta.Size = new System.Drawing.Size(64, 20);
			this.m_numFontsSizeDelta.TabIndex = 2;
			this.m_numFontsSizeDelta.Value = new System.Decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  -2147483648});
			// 
			// m_chkAutoConvert
			// 
			this.m_chkAutoConvert.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkAutoConvert.Location = new System.Drawing.Point(216, 216);
			this.m_chkAutoConvert.Name = "m_chkAutoConvert";
			this.m_chkAutoConvert.Size = new System.Drawing.Size(64, 24);
			this.m_chkAutoConvert.TabIndex = 9;
			this.m_chkAutoConvert.Text = "Auto convert";
			this.m_chkAutoConvert.Visible = false;
			// 
			// m_numTolerance
			// 
			this.m_numTolerance.Location = new System.Drawing.Point(216, 144);
			this.m_numTolerance.Maximum = new System.Decimal(new int[] {
																		   10,
																		   0,
																		   0,
																		   0});
			this.m_numTolerance.Name = "m_numTolerance";
			this.m_numTolerance.Size = new System.Drawing.Size(64, 20);
			this.m_numTolerance.TabIndex = 4;
			// 
			// m_lblTolerance
			// 
			this.m_lblTolerance.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblTolerance.Location = new System.Drawing.Point(8, 144);
			this.m_lblTolerance.Name = "m_lblTolerance";
			this.m_lblTolerance.Size = new System.Drawing.Size(200, 16);
			this.m_lblTolerance.TabIndex = 3;
			this.m_lblTolerance.Text = "Tolerance detecting text bounds (points):";
			this.m_lblTolerance.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// m_chkOnePagePerSheet
			// 
			this.m_chkOnePagePerSheet.Location = new System.Drawing.Point(16, 168);
			this.m_chkOnePagePerSheet.Name = "m_chkOnePagePerSheet";
			this.m_chkOnePagePerSheet.Size = new System.Drawing.Size(176, 24);
			this.m_chkOnePagePerSheet.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkOnePagePerSheet.TabIndex = 5;
			this.m_chkOnePagePerSheet.Text = "One page per sheet";
			// 
			// XlsOptionsForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancel;
			this.ClientSize = new System.Drawing.Size(290, 271);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_chkOnePagePerSheet,
																		  this.m_lblTolerance,
																		  this.m_numTolerance,
																		  this.m_numFontsSizeDelta,
																		  this.m_lblFontsSizeDelta,
																		  this.m_grpDocContentType,
																		  this.m_btnCancel,
																		  this.m_chkPreview,
																		  this.m_btnOK,
																		  this.m_chkAutoConvert});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "XlsOptionsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Save as XLS";
			this.m_grpDocContentType.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_numFontsSizeDelta)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void m_btnEditDocumentInfo_Click(object sender, System.EventArgs e) {
			EditDocumentInfo();
		}

		/// <summary>
		/// Owner export dialog.
		/// </summary>
		public XlsOptionsDialog OwnerDialog { get { return base.OwnerDialog as XlsOptionsDialog; } }

		public virtual bool Preview {
			get { return m_chkPreview.Checked; }
			set { m_chkPreview.Checked = value; }
		}
		/// <summary>
		/// The three radio buttons share one group box, so at most one of them is checked at a
		/// time.
		/// </summary>
		public virtual C1.ZenraFen.BookContentEnum BookContent {
			get {
				if (m_rbtnContentAuto.Checked)
					return C1.ZenraFen.BookContentEnum.Auto;
				else if (m_rbtnContentText.Checked)
					return C1.ZenraFen.BookContentEnum.Text;
				else if (m_rbtnContentTable.Checked)
					return C1.ZenraFen.BookContentEnum.Table;
				// Falls back to Auto when no radio button is checked.
				return C1.ZenraFen.BookContentEnum.Auto;
			}
			set {
				m_rbtnContentText.Checked = value == C1.ZenraFen.BookContentEnum.Text;
				m_rbtnContentTable.Checked = value == C1.ZenraFen.BookContentEnum.Table;
				// Every value other than Text or Table selects Auto, so exactly one button ends up
				// checked.
				m_rbtnContentAuto.Checked = value != C1.ZenraFen.BookContentEnum.Text && value != C1.ZenraFen.BookContentEnum.Table;
			}
		}
		/// <summary>
		/// The control's range is -3.5 to 2.5 in steps of 0.1. The setter throws for values outside
		/// that range.
		/// </summary>
		public virtual float FontDegree {
			get { return (float)m_numFontsSizeDelta.Value; }
			set { m_numFontsSizeDelta.Value = (decimal)value; }
		}
		/// <summary>
		/// The check box is hidden, so this value changes only through code.
		/// </summary>
		public virtual bool AutoConvert {
			get { return m_chkAutoConvert.Checked; }
			set { m_chkAutoConvert.Checked = value; }
		}
		/// <summary>
		/// The control allows whole numbers from 0 to 10, and the setter throws outside that range.
		/// </summary>
		public virtual int Tolerance {
			get { return (int)m_numTolerance.Value; }
			set { m_numTolerance.Value = value; }
		}
		public virtual bool OnePagePerSheet {
			get { return m_chkOnePagePerSheet.Checked; }
			set { m_chkOnePagePerSheet.Checked = value; }
		}
	}
}
