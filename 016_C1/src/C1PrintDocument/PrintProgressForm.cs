/*
 * Dialog that shows printing progress in three labels and offers a Cancel button that forwards to
 * an optional callback. Texts are changed through SetProgressText, which TextSetter also hands out
 * as a ProgressTextSetter delegate. The constructor creates that delegate and stores the callback
 * before building the controls, then localizes their contents.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.C1PrintDocument
{
    /// <exclude />
	internal class PrintProgressForm : System.Windows.Forms.Form
	{
        // designer components
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Label _txtPrinting;
		private System.Windows.Forms.Label _txtDocumentName;
		private System.Windows.Forms.Label _txtOnPrinterName;

        // members
		private CancelCallback cancelCallback = null; //allows canceling print job from PrintProgressForm
        /// <summary>
        /// Delegate bound to SetProgressText, created once per form and returned by TextSetter.
        /// </summary>
        private ProgressTextSetter fmTxtUpdater = null;

        public PrintProgressForm(CancelCallback cancelCallback)
        {
            fmTxtUpdater = new ProgressTextSetter(SetProgressText);
            this.cancelCallback = cancelCallback;
            // Localization must run after InitializeComponent, since it updates the controls this
            // call creates.
            InitializeComponent();

			// [C1Localizer] localize label contents.
            C1.Util.Localization.Localizer.UpdateControlContents(this, null);
		}
        /// <summary>
        /// Passes a null callback, so CancelBtn_Click calls nothing.
        /// </summary>
        public PrintProgressForm()
            : this(null)
        {
        }

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.CancelBtn = new System.Windows.Forms.Button();
            this._txtPrinting = new System.Windows.Forms.Label();
            this._txtDocumentName = new System.Windows.Forms.Label();
            this._txtOnPrinterName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Location = new System.Drawing.Point(128, 88);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(80, 32);
            this.CancelBtn.TabIndex = 5;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // _txtPrinting
            // 
            this._txtPrinting.AccessibleName = "";
            this._txtPrinting.Location = new System.Drawing.Point(8, 8);
            this._txtPrinting.Name = "_txtPrinting";
            this._txtPrinting.Size = new System.Drawing.Size(320, 16);
            this._txtPrinting.TabIndex = 0;
            this._txtPrinting.Text = "Printing";
            this._txtPrinting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _txtDocumentName
            // 
            this._txtDocumentName.AccessibleName = "";
            this._txtDocumentName.Location = new System.Drawing.Point(8, 32);
            this._txtDocumentName.Name = "_txtDocumentName";
            this._txtDocumentName.Size = new System.Drawing.Size(320, 16);
            this._txtDocumentName.TabIndex = 0;
            this._txtDocumentName.Text = "DocumentName";
            this._txtDocumentName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _txtOnPrinterName
            // 
            this._txtOnPrinterName.AccessibleName = "";
            this._txtOnPrinterName.Location = new System.Drawing.Point(8, 56);
            this._txtOnPrinterName.Name = "_txtOnPrinterName";
            this._txtOnPrinterName.Size = new System.Drawing.Size(320, 16);
            this._txtOnPrinterName.TabIndex = 0;
            this._txtOnPrinterName.Text = "OnPrinterName";
            this._txtOnPrinterName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PrintProgressForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(330, 127);
            this.ControlBox = false;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.CancelBtn,
            this._txtPrinting,
            this._txtDocumentName,
            this._txtOnPrinterName});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PrintProgressForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Print";
            this.ResumeLayout(false);

        }
		#endregion

        public ProgressTextSetter TextSetter 
        {
            get { return fmTxtUpdater; }
        }


		private void CancelBtn_Click(object sender, System.EventArgs e)
		{
            // Disabling before the callback means the button can fire it at most once, as nothing
            // re-enables it.
            CancelBtn.Enabled = false; 
			if (cancelCallback!=null) cancelCallback();
		}

        // updates the text of the control indicated by the ProgressField enum
        public void SetProgressText(ProgressField txt, string str)
        {
            // Each field maps to one control; FormTitle sets the window caption.
            switch (txt)
            {
                case ProgressField.Printing:
                    _txtPrinting.Text = str;
                    break;
                case ProgressField.DocumentName:
                    _txtDocumentName.Text = str;
                    break;
                case ProgressField.OnPrinterName:
                    _txtOnPrinterName.Text = str;
                    break;
                case ProgressField.CancelButton:
                    CancelBtn.Text = str;
                    break;
                case ProgressField.FormTitle:
                    this.Text = str;
                    break;
                // Values outside the enum are ignored.
                default:
                    break;
            }
            return;
         }

        public delegate void CancelCallback();

        /// <summary>
        /// Selects which text SetProgressText replaces.
        /// </summary>
        public enum ProgressField
        {
            Printing = 0,
            DocumentName = 1,
            OnPrinterName = 2,
            CancelButton = 3,
            FormTitle = 4,
        }

        public delegate void ProgressTextSetter(ProgressField txt, string str);
	}

}
