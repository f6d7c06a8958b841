/*
 * Lets the designer edit a ribbon edit item's Label, Text, ToolTip and CueBanner in a popup with
 * one text box for each. RefreshControlsValues loads the item's values, any TextChanged in the
 * four boxes raises the shared _changed flag, and UpdateItem writes all four back through property
 * descriptors. A write happens when a box is validated, when Enter is pressed in a box, or when
 * the form deactivates, and only if _changed is set.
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
	/// Summary description for ComboEditTextFloatieForm.
	/// </summary>
	internal class ComboEditTextFloatieForm : BaseFloatieForm
	{
		private RibbonItem _item;
		/// <summary>
		/// Set by the TextChanged event of any of the four text boxes, and cleared by a refresh or
		/// at the start of UpdateItem.
		/// </summary>
		private bool _changed;

		private System.ComponentModel.IContainer components;
    private GroupBox groupBox1;
    private Label labelLabel;
    private TextBox txtItemLabel;
    private Label labelText;
    private TextBox txtItemText;
    private Label labelToolTip;
    private TextBox txtItemToolTip;
    private Label labelCue;
    private TextBox txtItemCue;

		public ComboEditTextFloatieForm()
		{
			InitializeComponent();
			labFormCaption.Text=DesignStrings.MiscStrings.TextSettings;
			labelLabel.Text=DesignStrings.MiscStrings.LabelColon;
			labelText.Text=DesignStrings.MiscStrings.TextColon;
			labelToolTip.Text=DesignStrings.MiscStrings.ToolTipColon;
			labelCue.Text=DesignStrings.MiscStrings.CueBannerColon;
		}

		public ComboEditTextFloatieForm(RibbonItem item):this()
		{
			_item=item;
		}

		protected override void RefreshControlsValues()
		{
			// Each of the five item types is cast separately to read Label, Text and CueBanner.
			// For any other type those three boxes keep their previous text and only the tooltip
			// is refreshed.
			if (_item is RibbonComboBox)
			{
				RibbonComboBox rcb = (RibbonComboBox)_item;
				this.txtItemLabel.Text = rcb.Label;
				this.txtItemText.Text = rcb.Text;
				this.txtItemCue.Text = rcb.CueBanner;
			}
			else if (_item is RibbonDatePicker)
			{
				RibbonDatePicker rdp = (RibbonDatePicker)_item;
				this.txtItemLabel.Text = rdp.Label;
				this.txtItemText.Text = rdp.Text;
				this.txtItemCue.Text = rdp.CueBanner;
			}
			else if (_item is RibbonNumericBox)
			{
				RibbonNumericBox rnb = (RibbonNumericBox)_item;
				this.txtItemLabel.Text = rnb.Label;
				this.txtItemText.Text = rnb.Text;
				this.txtItemCue.Text = rnb.CueBanner;
			}
			else if (_item is RibbonTextBox)
			{
				RibbonTextBox rtb = (RibbonTextBox)_item;
				this.txtItemLabel.Text = rtb.Label;
				this.txtItemText.Text = rtb.Text;
				this.txtItemCue.Text = rtb.CueBanner;
			}
			else if (_item is RibbonTimePicker)
			{
				RibbonTimePicker rtp = (RibbonTimePicker)_item;
				this.txtItemLabel.Text = rtp.Label;
				this.txtItemText.Text = rtp.Text;
				this.txtItemCue.Text = rtp.CueBanner;
			}
			this.txtItemToolTip.Text=_item.ToolTip;
			// Assigning Text above fires TextChanged and sets _changed, so the flag is cleared
			// here to keep a plain refresh from counting as an edit.
			_changed=false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if (_changed)
			{
				UpdateItem();
			}
			base.OnDeactivate (e);
		}

		private void txtItem_Validated(object sender, System.EventArgs e)
		{
			if (_changed)
			{
				UpdateItem();
			}
		}

		private void txtItem_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (_changed && e.KeyChar=='\r')
			{
				UpdateItem();
				// Marking Enter as handled stops the text box from processing the carriage return
				// after the commit.
				e.Handled=true;
			}
		}

		private void txtItemText_TextChanged(object sender, EventArgs e)
		{
			_changed=true;
		}

		private void UpdateItem()
		{
			// Cleared before writing, so a failed Label write is not retried on the next validate
			// or deactivate unless the user edits again.
			_changed=false;

			PropertyDescriptor pd = _sh.GetDescriptor(_item, "Label");

			try
			{
				pd.SetValue(_item,this.txtItemLabel.Text);
			}
			catch(InvalidOperationException e)
			{
				// A rejected Label is reported, and the remaining three properties are left
				// unwritten.
				_sh.RibbonDesigner.ShowError(e);
				return;
			}

			pd = _sh.GetDescriptor(_item, "Text");
			pd.SetValue(_item,this.txtItemText.Text);

			pd = _sh.GetDescriptor(_item, "ToolTip");
			pd.SetValue(_item,this.txtItemToolTip.Text);

			pd = _sh.GetDescriptor(_item, "CueBanner");
			// Items without a CueBanner property yield a null descriptor and are skipped.
			if (pd != null)
			{
				pd.SetValue(_item, this.txtItemCue.Text);
			}
		}

		#region "Dispose"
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
		#endregion

		#region "Windows Form Designer generated code"
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.labelLabel = new System.Windows.Forms.Label();
      this.txtItemLabel = new System.Windows.Forms.TextBox();
      this.labelText = new System.Windows.Forms.Label();
      this.txtItemText = new System.Windows.Forms.TextBox();
      this.labelToolTip = new System.Windows.Forms.Label();
      this.txtItemToolTip = new System.Windows.Forms.TextBox();
      this.labelCue = new System.Windows.Forms.Label();
      this.txtItemCue = new System.Windows.Forms.TextBox();
      this.panelCaption.SuspendLayout();
      this.panelContent.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelCaption
      // 
      this.panelCaption.Size = new System.Drawing.Size(380, 19);
      // 
      // panelContent
      // 
      this.panelContent.Controls.Add(this.groupBox1);
      this.panelContent.Size = new System.Drawing.Size(380, 187);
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
      this.labFormCaption.Size = new System.Drawing.Size(362, 15);
      this.labFormCaption.TabIndex = 1;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.labelLabel);
      this.groupBox1.Controls.Add(this.txtItemLabel);
      this.groupBox1.Controls.Add(this.labelText);
      this.groupBox1.Controls.Add(this.txtItemText);
      this.groupBox1.Controls.Add(this.labelToolTip);
      this.groupBox1.Controls.Add(this.txtItemToolTip);
      this.groupBox1.Controls.Add(this.labelCue);
      this.groupBox1.Controls.Add(this.txtItemCue);
      this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBox1.Location = new System.Drawing.Point(12, 6);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(355, 168);
      this.groupBox1.TabIndex = 1;
      this.groupBox1.TabStop = false;
      // 
      // labelLabel
      // 
      this.labelLabel.AutoSize = true;
      this.labelLabel.Location = new System.Drawing.Point(6, 21);
      this.labelLabel.Name = "labelLabel";
      this.labelLabel.Size = new System.Drawing.Size(33, 13);
      this.labelLabel.TabIndex = 0;
      // 
      // txtItemLabel
      // 
      this.txtItemLabel.Location = new System.Drawing.Point(74, 19);
      this.txtItemLabel.Name = "txtItemLabel";
      this.txtItemLabel.Size = new System.Drawing.Size(266, 21);
      this.txtItemLabel.TabIndex = 1;
      this.txtItemLabel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
      this.txtItemLabel.Validated += new System.EventHandler(this.txtItem_Validated);
      this.txtItemLabel.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
      // 
      // labelText
      // 
      this.labelText.AutoSize = true;
      this.labelText.Location = new System.Drawing.Point(6, 59);
      this.labelText.Name = "labelText";
      this.labelText.Size = new System.Drawing.Size(64, 13);
      this.labelText.TabIndex = 2;
      // 
      // txtItemText
      // 
      this.txtItemText.Location = new System.Drawing.Point(74, 56);
      this.txtItemText.Name = "txtItemText";
      this.txtItemText.Size = new System.Drawing.Size(265, 21);
      this.txtItemText.TabIndex = 3;
      this.txtItemText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
      this.txtItemText.Validated += new System.EventHandler(this.txtItem_Validated);
      this.txtItemText.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
      // 
      // labelToolTip
      // 
      this.labelToolTip.AutoSize = true;
      this.labelToolTip.Location = new System.Drawing.Point(6, 97);
      this.labelToolTip.Name = "labelToolTip";
      this.labelToolTip.Size = new System.Drawing.Size(45, 13);
      this.labelToolTip.TabIndex = 4;
      // 
      // txtItemToolTip
      // 
      this.txtItemToolTip.Location = new System.Drawing.Point(74, 94);
      this.txtItemToolTip.Name = "txtItemToolTip";
      this.txtItemToolTip.Size = new System.Drawing.Size(266, 21);
      this.txtItemToolTip.TabIndex = 5;
      this.txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
      this.txtItemToolTip.Validated += new System.EventHandler(this.txtItem_Validated);
      this.txtItemToolTip.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
      // 
      // labelCue
      // 
      this.labelCue.AutoSize = true;
      this.labelCue.Location = new System.Drawing.Point(6, 135);
      this.labelCue.Name = "labelCue";
      this.labelCue.Size = new System.Drawing.Size(68, 13);
      this.labelCue.TabIndex = 6;
      // 
      // txtItemCue
      // 
      this.txtItemCue.Location = new System.Drawing.Point(74, 132);
      this.txtItemCue.Name = "txtItemCue";
      this.txtItemCue.Size = new System.Drawing.Size(266, 21);
      this.txtItemCue.TabIndex = 7;
      this.txtItemCue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
      this.txtItemCue.Validated += new System.EventHandler(this.txtItem_Validated);
      this.txtItemCue.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
      // 
      // ComboEditTextFloatieForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(380, 206);
      this.Name = "TextFloatieForm";
      this.panelCaption.ResumeLayout(false);
      this.panelContent.ResumeLayout(false);
      this.panelContent.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
		#endregion
	}
}
