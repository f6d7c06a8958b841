/*
 * Dialog form that creates a BaseCollectionEditorCtrl in code and places it above a Close button
 * whose dialog result is Cancel. The control is added after InitializeComponent, so its size is
 * computed from the client area set up there.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace C1.Data.Designer
{
	/// <summary>
	/// Summary description for BaseCollectionEditorForm.
	/// </summary>
	public class BaseCollectionEditorForm : System.Windows.Forms.Form
	{
        private System.ComponentModel.Container components = null;

        internal BaseCollectionEditorCtrl editorControl;

		public BaseCollectionEditorForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

            C1.Util.Localization.ResourceLocalizer.LocalizeControl(this, components);

            editorControl = new BaseCollectionEditorCtrl();
            editorControl.Parent = this;
            Controls.Add(editorControl);

            editorControl.Left = 0;
            editorControl.Top = 0;
            // Leaves room for the Close button plus a 20-pixel margin; with a 23-pixel button, 357
            // − 23 − 20 = 314 pixels go to the editor.
            editorControl.Height = ClientSize.Height - buttonClose.Height - 20;
            editorControl.Width = ClientSize.Width - 2;
            // Adding bottom and right anchors to the default top-left makes the editor stretch
            // with the form.
            editorControl.Anchor |= AnchorStyles.Bottom | AnchorStyles.Right;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((AnchorStyles) ((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(384, 328);
            this.buttonClose.Name = "button1";
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            // 
            // BaseCollectionEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(472, 357);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.buttonClose});
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, ((System.Drawing.FontStyle) ((System.Drawing.FontStyle.Regular))), System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseCollectionEditorForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Collection Editor";
            this.ResumeLayout(false);
        }
		#endregion
        private System.Windows.Forms.Button buttonClose;
	}
}
