/*
 * A resizable dialog for editing script text, with a multiline text box and OK and Cancel buttons
 * that set DialogResult to close it. Callers set Expression before showing it and read it back
 * afterwards. The constructor builds the controls, localizes them, and can swap the monospace font
 * for the system default.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using C1.TalleRen.Util;

namespace C1.TalleRen.Util
{
    /// <summary>
    /// Provides UI for editing script expressions.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)] 
    internal class ScriptEditorForm : Form
	{
		#region Fields
		private System.Windows.Forms.TextBox _txtExpression;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;

	    /// <summary>
	    /// Required designer variable.
	    /// </summary>
	    private System.ComponentModel.Container components = null;

        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptEditorForm"/> class.
        /// </summary>
		public ScriptEditorForm()
		{
			// Must run first: both the localization call and the font change below use controls
			// that it creates.
			InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), (Control)this, typeof(ScriptEditorForm));
            // use the default font for non-Western character sets
            if (Control.DefaultFont.GdiCharSet != 0 && Control.DefaultFont.GdiCharSet != 1)
            {
                // Runs only when the default font's GDI character set is neither 0 nor 1,
                // replacing the designer's Courier New.
                _txtExpression.Font = Control.DefaultFont;
            }
		}
        #endregion

        #region Object Model

		/// <summary>
		/// Gets or sets the expression as a string.
		/// </summary>
		public string Expression
		{
			// Returns the text with the CRLF line breaks the setter added; they are not turned
			// back into "\n".
			get { return _txtExpression.Text; }
			set
			{
				// Turns each lone "\n" into "\r\n" so a multiline TextBox shows the breaks.
				// "a\nb\r\nc" becomes "a\r\nb\r\nc", and null becomes an empty string.
				_txtExpression.Text = value != null ? Regex.Replace(value, "(?<!\r)\n", "\r\n") : string.Empty;
			}
		}
        #endregion

        #region Misc

	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
	    protected override void Dispose( bool disposing )
	    {
		    if (disposing)
		    {
			    if (components != null) 
			    {
				    components.Dispose();
			    }
		    }
		    base.Dispose( disposing );
	    }

		#region Designer generated code
	    /// <summary>
	    /// Required method for Designer support - do not modify
	    /// the contents of this method with the code editor.
	    /// </summary>
	    private void InitializeComponent()
	    {
			this._txtExpression = new System.Windows.Forms.TextBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _txtExpression
			// 
			this._txtExpression.AcceptsReturn = true;
			this._txtExpression.AcceptsTab = true;
			this._txtExpression.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this._txtExpression.Font = new System.Drawing.Font("Courier New", 9F);
			this._txtExpression.Location = new System.Drawing.Point(3, 2);
			this._txtExpression.MaxLength = 0;
			this._txtExpression.Multiline = true;
			this._txtExpression.Name = "_txtExpression";
			this._txtExpression.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this._txtExpression.Size = new System.Drawing.Size(462, 205);
			this._txtExpression.TabIndex = 0;
			this._txtExpression.Text = "";
			this._txtExpression.WordWrap = false;
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btnOK.Location = new System.Drawing.Point(280, 218);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(88, 24);
			this._btnOK.TabIndex = 2;
			this._btnOK.Text = "&OK";
			this._btnOK.Click += new System.EventHandler(_btnOK_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._btnCancel.Location = new System.Drawing.Point(376, 218);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(88, 24);
			this._btnCancel.TabIndex = 1;
			this._btnCancel.Text = "&Cancel";
			this._btnCancel.Click += new System.EventHandler(_btnCancel_Click);
			// 
			// ScriptEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(467, 246);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._btnOK,
																		  this._btnCancel,
																		  this._txtExpression});
			this.DockPadding.All = 1;
			this.Name = "ScriptEditorForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "VBScript Editor";
			this.ResumeLayout(false);
		}
		#endregion

		private void _btnOK_Click(object sender, System.EventArgs e)
		{
            // Setting DialogResult on a form shown with ShowDialog closes it and returns this
            // value to the caller.
            DialogResult = DialogResult.OK;
		}

		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
            DialogResult = DialogResult.Cancel;
		}
        #endregion
	}
}
