namespace C1.Win.Olap {
	partial class C1OlapFieldDialog {
		#region fields
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TabControl _tab;
		private System.Windows.Forms.TabPage _pgFilter;
		private System.Windows.Forms.TabPage _pgSubtotal;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;
		private System.Windows.Forms.TabPage _pgFormat;
		private System.Windows.Forms.ListBox _lstSubtotal;
		private C1OlapFilterEditor _edFilter;
		private System.Windows.Forms.ToolStrip _toolStrip;
		private System.Windows.Forms.ToolStripLabel _lblWeighBy;
		private System.Windows.Forms.ToolStripComboBox _cmbWeight;
		private System.Windows.Forms.TabPage _pgDisplay;
		private System.Windows.Forms.TextBox _txtCaption;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage _pgHighValues;
		private System.Windows.Forms.TabPage _pgLowValues;
		private C1FieldStyleEditor _edStyle;
		private C1ConditionalFieldStyleEditor _edStyleHigh;
		private C1ConditionalFieldStyleEditor _edStyleLow;
		private C1FormatEditor _edFormat;
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapFieldDialog));
			this._tab = new System.Windows.Forms.TabControl();
			this._pgFilter = new System.Windows.Forms.TabPage();
			this._edFilter = new C1.Win.Olap.C1OlapFilterEditor();
			this._pgSubtotal = new System.Windows.Forms.TabPage();
			this._lstSubtotal = new System.Windows.Forms.ListBox();
			this._toolStrip = new System.Windows.Forms.ToolStrip();
			this._lblWeighBy = new System.Windows.Forms.ToolStripLabel();
			this._cmbWeight = new System.Windows.Forms.ToolStripComboBox();
			this._pgFormat = new System.Windows.Forms.TabPage();
			this._edFormat = new C1.Win.Olap.C1FormatEditor();
			this._pgDisplay = new System.Windows.Forms.TabPage();
			this._edStyle = new C1.Win.Olap.C1FieldStyleEditor();
			this._txtCaption = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this._pgHighValues = new System.Windows.Forms.TabPage();
			this._edStyleHigh = new C1.Win.Olap.C1ConditionalFieldStyleEditor();
			this._pgLowValues = new System.Windows.Forms.TabPage();
			this._edStyleLow = new C1.Win.Olap.C1ConditionalFieldStyleEditor();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._tab.SuspendLayout();
			this._pgFilter.SuspendLayout();
			this._pgSubtotal.SuspendLayout();
			this._toolStrip.SuspendLayout();
			this._pgFormat.SuspendLayout();
			this._pgDisplay.SuspendLayout();
			this._pgHighValues.SuspendLayout();
			this._pgLowValues.SuspendLayout();
			this.SuspendLayout();
			// 
			// _tab
			// 
			resources.ApplyResources(this._tab, "_tab");
			this._tab.Controls.Add(this._pgFilter);
			this._tab.Controls.Add(this._pgSubtotal);
			this._tab.Controls.Add(this._pgFormat);
			this._tab.Controls.Add(this._pgDisplay);
			this._tab.Controls.Add(this._pgHighValues);
			this._tab.Controls.Add(this._pgLowValues);
			this._tab.Multiline = true;
			this._tab.Name = "_tab";
			this._tab.SelectedIndex = 0;
			// 
			// _pgFilter
			// 
			this._pgFilter.Controls.Add(this._edFilter);
			resources.ApplyResources(this._pgFilter, "_pgFilter");
			this._pgFilter.Name = "_pgFilter";
			this._pgFilter.UseVisualStyleBackColor = true;
			// 
			// _edFilter
			// 
			resources.ApplyResources(this._edFilter, "_filterEditor");
			this._edFilter.Filter = null;
			this._edFilter.Name = "_filterEditor";
			// 
			// _pgSubtotal
			// 
			this._pgSubtotal.Controls.Add(this._lstSubtotal);
			this._pgSubtotal.Controls.Add(this._toolStrip);
			resources.ApplyResources(this._pgSubtotal, "_pgSubtotal");
			this._pgSubtotal.Name = "_pgSubtotal";
			this._pgSubtotal.UseVisualStyleBackColor = true;
			// 
			// _lstSubtotal
			// 
			this._lstSubtotal.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this._lstSubtotal, "_lstSubtotal");
			this._lstSubtotal.FormattingEnabled = true;
			this._lstSubtotal.Name = "_lstSubtotal";
			// 
			// _toolStrip
			// 
			resources.ApplyResources(this._toolStrip, "_toolStrip");
			this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this._lblWeighBy,
			this._cmbWeight});
			this._toolStrip.Name = "_toolStrip";
			// 
			// _lblWeighBy
			// 
			this._lblWeighBy.Name = "_lblWeighBy";
			resources.ApplyResources(this._lblWeighBy, "_lblWeighBy");
			// 
			// _cmbWeight
			// 
			this._cmbWeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbWeight.Name = "_cmbWeight";
			resources.ApplyResources(this._cmbWeight, "_cmbWeight");
			// 
			// _pgFormat
			// 
			this._pgFormat.Controls.Add(this._edFormat);
			resources.ApplyResources(this._pgFormat, "_pgFormat");
			this._pgFormat.Name = "_pgFormat";
			this._pgFormat.UseVisualStyleBackColor = true;
			// 
			// _edFormat
			// 
			resources.ApplyResources(this._edFormat, "_formatEditor");
			this._edFormat.Name = "_formatEditor";
			// 
			// _pgDisplay
			// 
			this._pgDisplay.Controls.Add(this._edStyle);
			this._pgDisplay.Controls.Add(this._txtCaption);
			this._pgDisplay.Controls.Add(this.label1);
			resources.ApplyResources(this._pgDisplay, "_pgDisplay");
			this._pgDisplay.Name = "_pgDisplay";
			this._pgDisplay.UseVisualStyleBackColor = true;
			// 
			// _edStyle
			// 
			resources.ApplyResources(this._edStyle, "_edStyle");
			this._edStyle.MinimumSize = new System.Drawing.Size(223, 99);
			this._edStyle.Name = "_edStyle";
			// 
			// _txtCaption
			// 
			resources.ApplyResources(this._txtCaption, "_txtCaption");
			this._txtCaption.Name = "_txtCaption";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// _pgHighValues
			// 
			this._pgHighValues.Controls.Add(this._edStyleHigh);
			resources.ApplyResources(this._pgHighValues, "_pgHighValues");
			this._pgHighValues.Name = "_pgHighValues";
			this._pgHighValues.UseVisualStyleBackColor = true;
			// 
			// _edStyleHigh
			// 
			resources.ApplyResources(this._edStyleHigh, "_edStyleHigh");
			this._edStyleHigh.MinimumSize = new System.Drawing.Size(380, 190);
			this._edStyleHigh.Name = "_edStyleHigh";
			// 
			// _pgLowValues
			// 
			this._pgLowValues.Controls.Add(this._edStyleLow);
			resources.ApplyResources(this._pgLowValues, "_pgLowValues");
			this._pgLowValues.Name = "_pgLowValues";
			this._pgLowValues.UseVisualStyleBackColor = true;
			// 
			// _edStyleLow
			// 
			resources.ApplyResources(this._edStyleLow, "_edStyleLow");
			this._edStyleLow.MinimumSize = new System.Drawing.Size(380, 190);
			this._edStyleLow.Name = "_edStyleLow";
			// 
			// _btnOK
			// 
			resources.ApplyResources(this._btnOK, "_btnOK");
			this._btnOK.Name = "_btnOK";
			this._btnOK.UseVisualStyleBackColor = true;
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _btnCancel
			// 
			resources.ApplyResources(this._btnCancel, "_btnCancel");
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			// 
			// C1OlapFieldDialog
			// 
			this.AcceptButton = this._btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this._btnCancel;
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._tab);
			this.Name = "C1OlapFieldDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this._tab.ResumeLayout(false);
			this._pgFilter.ResumeLayout(false);
			this._pgSubtotal.ResumeLayout(false);
			this._pgSubtotal.PerformLayout();
			this._toolStrip.ResumeLayout(false);
			this._toolStrip.PerformLayout();
			this._pgFormat.ResumeLayout(false);
			this._pgDisplay.ResumeLayout(false);
			this._pgDisplay.PerformLayout();
			this._pgHighValues.ResumeLayout(false);
			this._pgLowValues.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
