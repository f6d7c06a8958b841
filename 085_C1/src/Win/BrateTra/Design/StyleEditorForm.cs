/*
 * Dialog that hosts a StyleEditorControl for one SellaRex. The constructor stores the style and
 * may extend the title, Load hands the style to the control, and the Style property reads the
 * control's Style back after the OK or Cancel button has set DialogResult and closed the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Util.Localization;

namespace C1.Win.BrateTra.Design
{
	internal class StyleEditorForm : System.Windows.Forms.Form
	{
		private C1.Win.BrateTra.Design.StyleEditorControl styleEditorUIControl1;
		private Button button1;
		private Button button2;

		private SellaRex _cs;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Skips localization and leaves _cs null, so Load hands null to the control.
		/// </summary>
		public StyleEditorForm()
		{
			InitializeComponent();
		}

		public StyleEditorForm(SellaRex cs)
		{
			InitializeComponent();
			C1.Util.Localization.C1Localizer.LocalizeForm(this, this.components);
			_cs = cs;
			
			// A name such as Normal gives a title ending in " - Normal"; empty names and names
			// starting with '{' leave the title alone.
			if (cs.Name != null && cs.Name.Length > 0 && cs.Name[0] != '{')
				this.Text += " - " + cs.Name;
		}
		private void button1_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}
		private void button2_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.styleEditorUIControl1 = new C1.Win.BrateTra.Design.StyleEditorControl();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // styleEditorUIControl1
            // 
            this.styleEditorUIControl1.BackColor = System.Drawing.SystemColors.Control;
            this.styleEditorUIControl1.Location = new System.Drawing.Point(0, 0);
            this.styleEditorUIControl1.Name = "styleEditorUIControl1";
            this.styleEditorUIControl1.Style = null;
            this.styleEditorUIControl1.Padding = new System.Windows.Forms.Padding(8);
            this.styleEditorUIControl1.Size = new System.Drawing.Size(402, 423);
            this.styleEditorUIControl1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(238, 429);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button2.Location = new System.Drawing.Point(319, 429);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Cancel";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // StyleEditorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(399, 462);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.styleEditorUIControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StyleEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Style Editor";
            this.Load += new System.EventHandler(this.StyleEditorForm_Load);
            this.ResumeLayout(false);
		}
		#endregion

		private void StyleEditorForm_Load(object sender, System.EventArgs e)
		{
			// Assigned on Load rather than in the constructor, so the control gets the style only
			// when the form is shown.
			this.styleEditorUIControl1.Style = _cs;
		}

		public SellaRex Style
		{
			get
			{
				return styleEditorUIControl1.Style;
			}
		}
	}
}
