/*
 * A WinForms control that edits a conditional field style. A combo box picks the condition type, a
 * text box holds the numeric threshold, and an embedded C1FieldStyleEditor edits the colors and
 * bold flag. GetValues loads a style into the controls and ApplyValues writes them back. The combo
 * index is cast directly to and from ConditionType, so the list order must match the enum's
 * integer values.
 */
namespace C1.Win.Olap
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Drawing;

	using System.ComponentModel.Design;
	using C1.Win.Olap.Properties;
	using C1.Olap;

	[ToolboxItem(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class C1ConditionalFieldStyleEditor : UserControl
	{
		private System.ComponentModel.IContainer components = null;
		private GroupBox _grpBox;
		private TextBox _txtValue;
		private ComboBox _cmbType;
		private C1FieldStyleEditor _styleEditor;

		public C1ConditionalFieldStyleEditor()
		{
			InitializeComponent();

			// The resource text is split on newlines and indexed by each enum value cast to int.
			// It therefore needs at least one line per ConditionType, in enum order, or the lookup
			// throws IndexOutOfRangeException.
			string[] types = Win.Olap.Properties.Resources.StyleConditions.Split('\n');
			foreach (C1.Olap.ConditionType ct in Enum.GetValues(typeof(C1.Olap.ConditionType)))
			{ 
				string ctstr = types[(int)ct].Trim();
				_cmbType.Items.Add(ctstr); 
			} 
		}

		[Localizable(true)]
		public string Caption
		{
			get
			{
				return _grpBox.Text;
			}
			set
			{
				_grpBox.Text = value;
			}
		}

		public void GetValues(C1.Olap.C1OlapConditionalFieldStyle style)
		{
			_cmbType.SelectedIndex = (int)style.ConditionType;
			_txtValue.Text = style.Value.ToString();
			_styleEditor.GetValues(style);
		}

		public void ApplyValues(C1.Olap.C1OlapConditionalFieldStyle style)
		{
			style.ConditionType = (C1.Olap.ConditionType)_cmbType.SelectedIndex;
			double val;
			// If the text does not parse, style.Value keeps its previous number, while the
			// condition type and style are still applied.
			if (double.TryParse(_txtValue.Text, out val))
			{
				style.Value = val;
			}
			_styleEditor.ApplyValues(style);
		}

		private void _txtValue_Validating(object sender, CancelEventArgs e)
		{
			double val;
			bool prc = false;
			string txt = _txtValue.Text.Trim();
			// A trailing percent sign is stripped, and the parsed number is divided by 100. For
			// example, "25%" becomes 0.25 and the box is rewritten as "0.25". Unparseable text
			// cancels validation, which keeps the focus in the box.
			if (txt.EndsWith("%"))
			{
				prc = true;
				txt = txt.Substring(0, txt.Length - 1);
			}

			if (double.TryParse(txt, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out val))
			{
				if (prc)
					val /= 100;
				_txtValue.Text = val.ToString();
			}
			else
			{
				e.Cancel = true;
			}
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
			this._grpBox = new System.Windows.Forms.GroupBox();
			this._txtValue = new System.Windows.Forms.TextBox();
			this._cmbType = new System.Windows.Forms.ComboBox();
			this._styleEditor = new C1FieldStyleEditor();
			this._grpBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this._grpBox.Controls.Add(this._txtValue);
			this._grpBox.Controls.Add(this._cmbType);
			this._grpBox.Dock = System.Windows.Forms.DockStyle.Top;
			this._grpBox.Location = new System.Drawing.Point(0, 0);
			this._grpBox.Name = "groupBox1";
			this._grpBox.Size = new System.Drawing.Size(335, 50);
			this._grpBox.TabIndex = 0;
			this._grpBox.TabStop = false;
			this._grpBox.Text = "Apply to Values Above";
			// 
			// _txtValue
			// 
			this._txtValue.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this._txtValue.Location = new System.Drawing.Point(34, 19);
			this._txtValue.Name = "_txtValue";
			this._txtValue.Size = new System.Drawing.Size(115, 20);
			this._txtValue.TabIndex = 3;
			this._txtValue.Validating += new System.ComponentModel.CancelEventHandler(this._txtValue_Validating);
			// 
			// _cmbType
			// 
			this._cmbType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbType.FormattingEnabled = true;
			this._cmbType.Location = new System.Drawing.Point(155, 19);
			this._cmbType.Name = "_cmbType";
			this._cmbType.Size = new System.Drawing.Size(161, 21);
			this._cmbType.TabIndex = 1;
			// 
			// _styleEditor
			// 
			this._styleEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._styleEditor.Location = new System.Drawing.Point(0, 50);
			this._styleEditor.Margin = new System.Windows.Forms.Padding(4);
			this._styleEditor.Name = "_styleEditor";
			this._styleEditor.Size = new System.Drawing.Size(335, 114);
			this._styleEditor.TabIndex = 1;
			// 
			// C1ConditionalFieldStyleEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this._styleEditor);
			this.Controls.Add(this._grpBox);
			this.Name = "C1ConditionalFieldStyleEditor";
			this.Size = new System.Drawing.Size(335, 164);
			this._grpBox.ResumeLayout(false);
			this._grpBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
