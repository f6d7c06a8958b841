/*
 * A floating property panel for a ribbon text box or combo box, covering text-area width,
 * alignment, maximum length, editable and enabled. BindProperties resolves a descriptor for each
 * property. LoadValues then copies the item's values into the controls with _loading set. Each
 * control's change handler writes its value straight back through its descriptor. For a
 * RibbonTextBox the DropDownStyle descriptor stays null and the Editable checkbox is hidden; the
 * loader and the handler both skip it when null. Descriptors must be bound before LoadValues runs,
 * because it dereferences them.
 */
namespace C1.Win.C1Ribbon.Design
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	internal class ComboEditMiscFloatieForm : FloatieFormBase
	{
		private RibbonItem _item;
		private PropertyDescriptor _propTextAreaWidth;
		private PropertyDescriptor _propTextAlign;
		private PropertyDescriptor _propMaxLength;
		private PropertyDescriptor _propDropDownStyle;
		private PropertyDescriptor _propEnabled;
		/// <summary>
		/// Set during LoadValues so that filling the controls does not fire writes back to the
		/// item.
		/// </summary>
		private bool _loading;

		#region Controls
		private System.ComponentModel.IContainer _components;
		private System.Windows.Forms.GroupBox _groupBox1;
		private System.Windows.Forms.Label _labelTextAreaWidth;
		private System.Windows.Forms.NumericUpDown _numTextAreaWidth;
		private System.Windows.Forms.Label _labelAlignment;
		private System.Windows.Forms.ComboBox _cbAlignment;
		private System.Windows.Forms.Label _labelMaxLength;
		private System.Windows.Forms.NumericUpDown _numMaxLength;
		private System.Windows.Forms.CheckBox _chkEditable;
		private System.Windows.Forms.CheckBox _chkEnabled;
		#endregion

		public ComboEditMiscFloatieForm()
		{
			InitializeComponent();

			this.miscLabel.Text = Localization.Strings.MiscStrings.Miscellaneous;
			this._groupBox1.Text = Localization.Strings.MiscStrings.Properties;
			this._labelTextAreaWidth.Text = Localization.Strings.MiscStrings.TextAreaWidth;
			this._labelAlignment.Text = Localization.Strings.MiscStrings.HorizontalAlignment;
			this._labelMaxLength.Text = Localization.Strings.MiscStrings.MaxTextLength;
			this._chkEditable.Text = Localization.Strings.MiscStrings.Editable;
		}

		public ComboEditMiscFloatieForm(RibbonItem Item) : this()
		{
			_item = Item;
		}

		#region Misc Stuff
		/// <summary>
		/// Stores the descriptors first and calls the base implementation last, with every field
		/// already assigned.
		/// </summary>
		internal override void BindProperties(RibbonPropertyAccessor Props)
		{
			_propTextAreaWidth = Props.Find(_item, "TextAreaWidth");
			_propTextAlign = Props.Find(_item, "TextAlign");
			_propMaxLength = Props.Find(_item, "MaxLength");

			// A text box has no drop-down style, so the editable option is neither bound nor
			// shown.
			if (_item is RibbonTextBox)
			{
				this._chkEditable.Visible = false;
			}
			else
			{
				_propDropDownStyle = Props.Find(_item, "DropDownStyle");
			}

			_propEnabled = Props.Find(_item, "Enabled");

			base.BindProperties(Props);
		}

		protected override void LoadValues()
		{
			_loading = true;

			// The width must lie in the control's 2–10000 range set in InitializeComponent, or the
			// Value setter throws. The same applies to MaxLength and its 0–32767 range.
			_numTextAreaWidth.Value = ((int)(_propTextAreaWidth.GetValue(_item)));

			// The indices follow the Left, Right, Center order of the _cbAlignment items.
			switch ((HorizontalAlignment)(_propTextAlign.GetValue(_item)))
			{
				case HorizontalAlignment.Left: _cbAlignment.SelectedIndex = 0; break;
				case HorizontalAlignment.Right: _cbAlignment.SelectedIndex = 1; break;
				case HorizontalAlignment.Center: _cbAlignment.SelectedIndex = 2; break;
			}

			_numMaxLength.Value = ((int)(_propMaxLength.GetValue(_item)));

			if (_propDropDownStyle != null)
			{
				// Checked means DropDown (typing allowed); any other style shows as unchecked.
				_chkEditable.Checked = ((RibbonComboBoxStyle)(_propDropDownStyle.GetValue(_item))) == RibbonComboBoxStyle.DropDown;
			}

			_chkEnabled.Checked = ((bool)(_propEnabled.GetValue(_item)));

			_loading = false;
		}

		private void _NumTextAreaWidth_ValueChanged(object sender, EventArgs e)
		{
			if (_loading) return;

			// The decimal is truncated to int. The arrows step by 2, but a typed value can be odd.
			this._propTextAreaWidth.SetValue(_item, (int)(_numTextAreaWidth.Value));
		}

		private void _CbAlignment_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_loading) return;

			HorizontalAlignment align;
			// The default branch maps Center and any other index, including -1, to Center.
			switch (_cbAlignment.SelectedIndex)
			{
				case 0: align = HorizontalAlignment.Left; break;
				case 1: align = HorizontalAlignment.Right; break;
				default: align = HorizontalAlignment.Center; break;
			}

			this._propTextAlign.SetValue(_item, align);
		}

		private void _NumMaxLength_ValueChanged(object sender, EventArgs e)
		{
			if (_loading) return;

			this._propMaxLength.SetValue(_item, (int)(_numMaxLength.Value));
		}

		private void _ChkEditable_CheckedChanged(object sender, EventArgs e)
		{
			if (_loading) return;

			if (_propDropDownStyle != null)
			{
				// Checked writes DropDown and unchecked writes DropDownList, the inverse of the
				// mapping in LoadValues.
				_propDropDownStyle.SetValue(_item, (_chkEditable.Checked)
						? RibbonComboBoxStyle.DropDown
						: RibbonComboBoxStyle.DropDownList);
			}

		}

		private void _ChkEnabled_CheckedChanged(object sender, EventArgs e)
		{
			if (_loading) return;

			this._propEnabled.SetValue(_item, _chkEnabled.Checked);
		}

		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns _components, so it may be null here.
			if (disposing && _components != null) _components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Designer generated code - ignore
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._groupBox1 = new System.Windows.Forms.GroupBox();
			this._labelTextAreaWidth = new System.Windows.Forms.Label();
			this._numTextAreaWidth = new System.Windows.Forms.NumericUpDown();
			this._labelAlignment = new System.Windows.Forms.Label();
			this._cbAlignment = new System.Windows.Forms.ComboBox();
			this._labelMaxLength = new System.Windows.Forms.Label();
			this._numMaxLength = new System.Windows.Forms.NumericUpDown();
			this._chkEditable = new System.Windows.Forms.CheckBox();
			this._chkEnabled = new System.Windows.Forms.CheckBox();
			this.miscPanel.SuspendLayout();
			this.miscGroupBox.SuspendLayout();
			this._groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._numTextAreaWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._numMaxLength)).BeginInit();
			this.SuspendLayout();
			// 
			// miscPanel
			// 
			this.miscPanel.Size = new System.Drawing.Size(310, 19);

			// 
			// miscGroupBox
			// 
			this.miscGroupBox.Controls.Add(this._groupBox1);
			this.miscGroupBox.Size = new System.Drawing.Size(310, 144);
			this.miscGroupBox.TabIndex = 0;
			this.miscGroupBox.Controls.SetChildIndex(this.miscCloseButton, 0);
			this.miscGroupBox.Controls.SetChildIndex(this._groupBox1, 0);
			this.miscCloseButton.Visible = false;
			// 
			// miscLabel
			// 
			this.miscLabel.Size = new System.Drawing.Size(292, 15);
			this.miscLabel.TabIndex = 0;
			// 
			// _groupBox1
			// 
			this._groupBox1.Controls.Add(this._labelTextAreaWidth);
			this._groupBox1.Controls.Add(this._numTextAreaWidth);
			this._groupBox1.Controls.Add(this._labelAlignment);
			this._groupBox1.Controls.Add(this._cbAlignment);
			this._groupBox1.Controls.Add(this._labelMaxLength);
			this._groupBox1.Controls.Add(this._numMaxLength);
			this._groupBox1.Controls.Add(this._chkEditable);
			this._groupBox1.Controls.Add(this._chkEnabled);
			this._groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._groupBox1.Location = new System.Drawing.Point(12, 6);
			this._groupBox1.Name = "groupBox1";
			this._groupBox1.Size = new System.Drawing.Size(284, 124);
			this._groupBox1.TabIndex = 0;
			this._groupBox1.TabStop = false;
			// 
			// _labelTextAreaWidth
			// 
			this._labelTextAreaWidth.AutoSize = true;
			this._labelTextAreaWidth.Location = new System.Drawing.Point(11, 17);
			this._labelTextAreaWidth.Name = "labelTextAreaWidth";
			this._labelTextAreaWidth.Size = new System.Drawing.Size(0, 13);
			this._labelTextAreaWidth.TabIndex = 0;
			// 
			// _numTextAreaWidth
			// 
			this._numTextAreaWidth.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this._numTextAreaWidth.Location = new System.Drawing.Point(14, 33);
			this._numTextAreaWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this._numTextAreaWidth.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this._numTextAreaWidth.Name = "numTextAreaWidth";
			this._numTextAreaWidth.Size = new System.Drawing.Size(121, 21);
			this._numTextAreaWidth.TabIndex = 1;
			this._numTextAreaWidth.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this._numTextAreaWidth.ValueChanged += new System.EventHandler(this._NumTextAreaWidth_ValueChanged);
			// 
			// _labelAlignment
			// 
			this._labelAlignment.AutoSize = true;
			this._labelAlignment.Location = new System.Drawing.Point(147, 17);
			this._labelAlignment.Name = "labelAlignment";
			this._labelAlignment.Size = new System.Drawing.Size(0, 13);
			this._labelAlignment.TabIndex = 2;
			// 
			// _cbAlignment
			// 
			this._cbAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbAlignment.FormattingEnabled = true;
			this._cbAlignment.Items.AddRange(new object[] {
            "Left",
            "Right",
            "Center"});
			this._cbAlignment.Location = new System.Drawing.Point(150, 33);
			this._cbAlignment.Name = "cbAlignment";
			this._cbAlignment.Size = new System.Drawing.Size(121, 21);
			this._cbAlignment.TabIndex = 3;
			this._cbAlignment.SelectedIndexChanged += new System.EventHandler(this._CbAlignment_SelectedIndexChanged);
			// 
			// _labelMaxLength
			// 
			this._labelMaxLength.AutoSize = true;
			this._labelMaxLength.Location = new System.Drawing.Point(11, 69);
			this._labelMaxLength.Name = "labelMaxLength";
			this._labelMaxLength.Size = new System.Drawing.Size(0, 13);
			this._labelMaxLength.TabIndex = 4;
			// 
			// _numMaxLength
			// 
			this._numMaxLength.Location = new System.Drawing.Point(14, 85);
			this._numMaxLength.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
			this._numMaxLength.Name = "numMaxLength";
			this._numMaxLength.Size = new System.Drawing.Size(121, 21);
			this._numMaxLength.TabIndex = 5;
			this._numMaxLength.ValueChanged += new System.EventHandler(this._NumMaxLength_ValueChanged);
			// 
			// _chkEditable
			// 
			this._chkEditable.AutoSize = true;
			this._chkEditable.Location = new System.Drawing.Point(150, 69);
			this._chkEditable.Name = "chkEditable";
			this._chkEditable.Size = new System.Drawing.Size(15, 14);
			this._chkEditable.TabIndex = 6;
			this._chkEditable.UseVisualStyleBackColor = true;
			this._chkEditable.CheckedChanged += new System.EventHandler(this._ChkEditable_CheckedChanged);
			// 
			// _chkEnabled
			// 
			this._chkEnabled.AutoSize = true;
			this._chkEnabled.Location = new System.Drawing.Point(150, 92);
			this._chkEnabled.Name = "chkEnabled";
			this._chkEnabled.Size = new System.Drawing.Size(64, 17);
			this._chkEnabled.TabIndex = 7;
			this._chkEnabled.Text = "Enabled";
			this._chkEnabled.UseVisualStyleBackColor = true;
			this._chkEnabled.CheckedChanged += new System.EventHandler(this._ChkEnabled_CheckedChanged);
			// 
			// ComboEditMiscFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(310, 163);
			this.Name = "ComboEditMiscFloatieForm";
			this.miscPanel.ResumeLayout(false);
			this.miscGroupBox.ResumeLayout(false);
			this.miscGroupBox.PerformLayout();
			this._groupBox1.ResumeLayout(false);
			this._groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._numTextAreaWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._numMaxLength)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
