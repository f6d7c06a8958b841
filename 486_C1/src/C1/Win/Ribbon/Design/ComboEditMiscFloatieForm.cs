/*
 * Edits a ribbon text box's or combo box's text area width, text alignment, maximum length,
 * editability and enabled state from a small designer popup. InitFloatieForm looks up one property
 * descriptor per property on the item. RefreshControlsValues copies the item's current values into
 * the controls, and each control's change handler writes its value back through the matching
 * descriptor. The _internalChange flag is shared by both directions, so filling the controls does
 * not echo the same values back into the item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.Localization;
using C1.Win.Ribbon.Localization;


namespace C1.Win.Ribbon.Design
{
	/// <summary>
	/// Summary description for ComboEditMiscFloatieForm.
	/// </summary>
	internal class ComboEditMiscFloatieForm : BaseFloatieForm
	{
		private RibbonItem _item;
		private PropertyDescriptor _pdTextAreaWidth;
		private PropertyDescriptor _pdTextAlign;
		private PropertyDescriptor _pdMaxLength;
		/// <summary>
		/// Stays null when the item is a RibbonTextBox, and every use of it checks for null first.
		/// </summary>
		private PropertyDescriptor _pdDropDownStyle;
		private PropertyDescriptor _pdEnabled;
		// store some flags->
		private bool _internalChange;

		private System.ComponentModel.IContainer components;
    private GroupBox groupBox1;
    private Label labelTextAreaWidth;
    private NumericUpDown numTextAreaWidth;
    private Label labelAlignment;
    private ComboBox cbAlignment;
    private Label labelMaxLength;
    private NumericUpDown numMaxLength;
    private CheckBox chkEditable;
    private CheckBox chkEnabled;

	public ComboEditMiscFloatieForm()
		{
			InitializeComponent();
			labFormCaption.Text=DesignStrings.MiscStrings.Miscellaneous;
			groupBox1.Text=DesignStrings.MiscStrings.Properties;
			labelTextAreaWidth.Text=DesignStrings.MiscStrings.TextAreaWidth;
			labelAlignment.Text=DesignStrings.MiscStrings.HorizontalAlignment;
			labelMaxLength.Text=DesignStrings.MiscStrings.MaxTextLength;
			chkEditable.Text=DesignStrings.MiscStrings.Editable;
		}

		public ComboEditMiscFloatieForm(RibbonItem item):this()
		{
			_item=item;
		}

		/// <summary>
		/// The descriptors must be set here before any refresh, because RefreshControlsValues and
		/// the handlers dereference them. For a text box the Editable check box is hidden and no
		/// DropDownStyle descriptor is fetched.
		/// </summary>
		internal override void InitFloatieForm(ServiceHolder sh)
		{
			_pdTextAreaWidth=sh.GetDescriptor(_item,"TextAreaWidth");
			_pdTextAlign=sh.GetDescriptor(_item,"TextAlign");
			_pdMaxLength=sh.GetDescriptor(_item,"MaxLength");
			// is it a combobox or a textbox?
			if (_item is RibbonTextBox)
			{ // it is a textbox. no DropDownStyle, no Editable
				chkEditable.Visible=false;
			}
			else
			{ // it is a combobox.
				_pdDropDownStyle=sh.GetDescriptor(_item,"DropDownStyle");
			}
			_pdEnabled=sh.GetDescriptor(_item,"Enabled");
			base.InitFloatieForm (sh);
		}

		protected override void RefreshControlsValues()
		{
			// Set while the controls are being assigned, so the ValueChanged, SelectedIndexChanged
			// and CheckedChanged handlers skip writing back to the item. It is cleared at the end.
			_internalChange = true;

			// The item's width must lie between the control's Minimum of 2 and Maximum of 10000,
			// since NumericUpDown rejects an out-of-range Value.
			numTextAreaWidth.Value=(int)_pdTextAreaWidth.GetValue(_item);
			// The indices follow the designer-filled item order Left, Right, Center. Any other
			// alignment value leaves the previous selection in place.
			switch ((HorizontalAlignment)_pdTextAlign.GetValue(_item))
			{
				case HorizontalAlignment.Left: cbAlignment.SelectedIndex=0; break;
				case HorizontalAlignment.Right: cbAlignment.SelectedIndex=1; break;
				case HorizontalAlignment.Center: cbAlignment.SelectedIndex=2; break;
			}
			numMaxLength.Value= (int)_pdMaxLength.GetValue(_item);
			if (_pdDropDownStyle!=null)
			{
				// Editable means DropDown, a free-text combo, while DropDownList leaves the box
				// unchecked.
				chkEditable.Checked= (RibbonComboBoxStyle)(_pdDropDownStyle.GetValue(_item))==RibbonComboBoxStyle.DropDown;
			}
			chkEnabled.Checked= (bool)_pdEnabled.GetValue(_item);

			_internalChange = false;
		}

		private void numTextAreaWidth_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
			{
				_pdTextAreaWidth.SetValue(_item,(int)numTextAreaWidth.Value);
			}
		}

		private void cbAlignment_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
			{
				HorizontalAlignment ha;
				switch (cbAlignment.SelectedIndex)
				{
					case 0: ha=HorizontalAlignment.Left; break;
					case 1: ha=HorizontalAlignment.Right; break;
					// Index 2 or anything else, including -1 when nothing is selected, falls back
					// to Center.
					default: ha=HorizontalAlignment.Center; break;
				}
				_pdTextAlign.SetValue(_item,ha);
			}
		}

		private void numMaxLength_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
			{
				_pdMaxLength.SetValue(_item,(int)numMaxLength.Value);
			}
		}

		private void chkEditable_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange && (_pdDropDownStyle != null))
			{
				// Checked maps back to DropDown and unchecked to DropDownList, mirroring the read
				// in RefreshControlsValues.
				_pdDropDownStyle.SetValue(_item,(chkEditable.Checked?RibbonComboBoxStyle.DropDown:RibbonComboBoxStyle.DropDownList));
			}
		}

		private void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
			{
				_pdEnabled.SetValue(_item,chkEnabled.Checked);
			}
		}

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

		#region "Windows Form Designer generated code"
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
    private void InitializeComponent() {
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.labelTextAreaWidth = new System.Windows.Forms.Label();
      this.numTextAreaWidth = new System.Windows.Forms.NumericUpDown();
      this.labelAlignment = new System.Windows.Forms.Label();
      this.cbAlignment = new System.Windows.Forms.ComboBox();
      this.labelMaxLength = new System.Windows.Forms.Label();
      this.numMaxLength = new System.Windows.Forms.NumericUpDown();
      this.chkEditable = new System.Windows.Forms.CheckBox();
      this.chkEnabled = new System.Windows.Forms.CheckBox();
      this.panelCaption.SuspendLayout();
      this.panelContent.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numTextAreaWidth)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxLength)).BeginInit();
      this.SuspendLayout();
      // 
      // panelCaption
      // 
      this.panelCaption.Size = new System.Drawing.Size(310, 19);
      // 
      // panelContent
      // 
      this.panelContent.Controls.Add(this.groupBox1);
      this.panelContent.Size = new System.Drawing.Size(310, 144);
      this.panelContent.TabIndex = 0;
      this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
      this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
      // 
      // linkResetToDefault
      // 
      this.linkResetToDefault.Visible = false;
      // 
      // labFormCaption
      // 
      this.labFormCaption.Size = new System.Drawing.Size(292, 15);
      this.labFormCaption.TabIndex = 0;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.labelTextAreaWidth);
      this.groupBox1.Controls.Add(this.numTextAreaWidth);
      this.groupBox1.Controls.Add(this.labelAlignment);
      this.groupBox1.Controls.Add(this.cbAlignment);
      this.groupBox1.Controls.Add(this.labelMaxLength);
      this.groupBox1.Controls.Add(this.numMaxLength);
      this.groupBox1.Controls.Add(this.chkEditable);
      this.groupBox1.Controls.Add(this.chkEnabled);
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBox1.Location = new System.Drawing.Point(12, 6);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(284, 124);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      // 
      // labelTextAreaWidth
      // 
      this.labelTextAreaWidth.AutoSize = true;
      this.labelTextAreaWidth.Location = new System.Drawing.Point(11, 17);
      this.labelTextAreaWidth.Name = "labelTextAreaWidth";
      this.labelTextAreaWidth.Size = new System.Drawing.Size(0, 13);
      this.labelTextAreaWidth.TabIndex = 0;
      // 
      // numTextAreaWidth
      // 
      this.numTextAreaWidth.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
      this.numTextAreaWidth.Location = new System.Drawing.Point(14, 33);
      this.numTextAreaWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numTextAreaWidth.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
      this.numTextAreaWidth.Name = "numTextAreaWidth";
      this.numTextAreaWidth.Size = new System.Drawing.Size(121, 21);
      this.numTextAreaWidth.TabIndex = 1;
      this.numTextAreaWidth.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
      this.numTextAreaWidth.ValueChanged += new System.EventHandler(this.numTextAreaWidth_ValueChanged);
      // 
      // labelAlignment
      // 
      this.labelAlignment.AutoSize = true;
      this.labelAlignment.Location = new System.Drawing.Point(147, 17);
      this.labelAlignment.Name = "labelAlignment";
      this.labelAlignment.Size = new System.Drawing.Size(0, 13);
      this.labelAlignment.TabIndex = 2;
      // 
      // cbAlignment
      // 
      this.cbAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbAlignment.FormattingEnabled = true;
      this.cbAlignment.Items.AddRange(new object[] {
            "Left",
            "Right",
            "Center"});
      this.cbAlignment.Location = new System.Drawing.Point(150, 33);
      this.cbAlignment.Name = "cbAlignment";
      this.cbAlignment.Size = new System.Drawing.Size(121, 21);
      this.cbAlignment.TabIndex = 3;
      this.cbAlignment.SelectedIndexChanged += new System.EventHandler(this.cbAlignment_SelectedIndexChanged);
      // 
      // labelMaxLength
      // 
      this.labelMaxLength.AutoSize = true;
      this.labelMaxLength.Location = new System.Drawing.Point(11, 69);
      this.labelMaxLength.Name = "labelMaxLength";
      this.labelMaxLength.Size = new System.Drawing.Size(0, 13);
      this.labelMaxLength.TabIndex = 4;
      // 
      // numMaxLength
      // 
      this.numMaxLength.Location = new System.Drawing.Point(14, 85);
      this.numMaxLength.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
      this.numMaxLength.Name = "numMaxLength";
      this.numMaxLength.Size = new System.Drawing.Size(121, 21);
      this.numMaxLength.TabIndex = 5;
      this.numMaxLength.ValueChanged += new System.EventHandler(this.numMaxLength_ValueChanged);
      // 
      // chkEditable
      // 
      this.chkEditable.AutoSize = true;
      this.chkEditable.Location = new System.Drawing.Point(150, 69);
      this.chkEditable.Name = "chkEditable";
      this.chkEditable.Size = new System.Drawing.Size(15, 14);
      this.chkEditable.TabIndex = 6;
      this.chkEditable.UseVisualStyleBackColor = true;
      this.chkEditable.CheckedChanged += new System.EventHandler(this.chkEditable_CheckedChanged);
      // 
      // chkEnabled
      // 
      this.chkEnabled.AutoSize = true;
      this.chkEnabled.Location = new System.Drawing.Point(150, 92);
      this.chkEnabled.Name = "chkEnabled";
      this.chkEnabled.Size = new System.Drawing.Size(64, 17);
      this.chkEnabled.TabIndex = 7;
      this.chkEnabled.Text = "Enabled";
      this.chkEnabled.UseVisualStyleBackColor = true;
      this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
      // 
      // ComboEditMiscFloatieForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(310, 163);
      this.Name = "ComboEditMiscFloatieForm";
      this.panelCaption.ResumeLayout(false);
      this.panelContent.ResumeLayout(false);
      this.panelContent.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.numTextAreaWidth)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numMaxLength)).EndInit();
      this.ResumeLayout(false);

    }
		#endregion
	}
}
