/*
 * A control that edits a field style's back color, fore color and bold flag through two nullable
 * color pickers and a check box. GetValues copies a style into the controls, ApplyValues copies
 * them back, and the Clear button resets all three to unset.
 */
namespace C1.Win.Olap
{
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
	using System.ComponentModel.Design;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;

	[ToolboxItem(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class C1FieldStyleEditor : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox groupBox1;
		private Label label5;
		private Label label6;
		private Label label2;
		private NullableColorPicker _cpFore;
		private NullableColorPicker _cpBack;
		private CheckBox _chkBold;
		private Button _btnClear;

		public C1FieldStyleEditor()
		{
			InitializeComponent();
		}

		public void GetValues(C1.Olap.C1OlapFieldStyle style)
		{
			_cpBack.Value = style.BackColor;
			_cpFore.Value = style.ForeColor;

			// A null FontBold is shown as unchecked, the same as false.
			_chkBold.Checked = (style.FontBold != null && style.FontBold.Value);
		}

		public void ApplyValues(C1.Olap.C1OlapFieldStyle style)
		{
			style.BackColor = _cpBack.Value;
			style.ForeColor = _cpFore.Value;
			// Unchecked stores null rather than false, so a style comes out either bold or unset.
			// A loaded explicit false is saved back as null.
			style.FontBold = null;
			if (_chkBold.Checked)
				style.FontBold = true;
		}

		private void _btnClear_Click(object sender, System.EventArgs e)
		{
			_cpBack.Value = null;
			_cpFore.Value = null;
			_chkBold.Checked = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1FieldStyleEditor));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this._btnClear = new System.Windows.Forms.Button();
			this._chkBold = new System.Windows.Forms.CheckBox();
			this._cpFore = new NullableColorPicker();
			this._cpBack = new NullableColorPicker();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._btnClear);
			this.groupBox1.Controls.Add(this._chkBold);
			this.groupBox1.Controls.Add(this._cpFore);
			this.groupBox1.Controls.Add(this._cpBack);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label2);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// _btnClear
			// 
			resources.ApplyResources(this._btnClear, "_btnClear");
			this._btnClear.Name = "_btnClear";
			this._btnClear.UseVisualStyleBackColor = true;
			this._btnClear.Click += new System.EventHandler(this._btnClear_Click);
			// 
			// _chkBold
			// 
			resources.ApplyResources(this._chkBold, "_chkBold");
			this._chkBold.Name = "_chkBold";
			this._chkBold.UseVisualStyleBackColor = true;
			// 
			// _cpFore
			// 
			resources.ApplyResources(this._cpFore, "_cpFore");
			this._cpFore.BackColor = System.Drawing.SystemColors.Window;
			this._cpFore.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cpFore.Name = "_cpFore";
			this._cpFore.Value = System.Drawing.Color.White;
			// 
			// _cpBack
			// 
			resources.ApplyResources(this._cpBack, "_cpBack");
			this._cpBack.BackColor = System.Drawing.SystemColors.Window;
			this._cpBack.ForeColor = System.Drawing.SystemColors.WindowText;
			this._cpBack.Name = "_cpBack";
			this._cpBack.Value = System.Drawing.Color.White;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// C1FieldStyleEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.groupBox1);
			this.Name = "C1FieldStyleEditor";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
