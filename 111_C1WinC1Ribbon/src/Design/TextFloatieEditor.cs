/*
 * Floating design-time editor for the label, text, tooltip and cue banner of a ribbon item, shown
 * in four text boxes. LoadValues fills the boxes and clears the pending-change flag; any later
 * edit sets it. Pending edits are written back when a box is validated, when Enter is pressed in
 * one, or when the form loses activation. SyncChanges then writes all four values through property
 * descriptors in one pass.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.C1Ribbon.Localization;
using System.Drawing.Design;

namespace C1.Win.C1Ribbon.Design
{
	internal class TextFloatieEditor : FloatieFormBase
	{
		private System.ComponentModel.IContainer components;

		private RibbonItem _item;
		/// <summary>
		/// True once any box has changed since the last load or sync; every write-back path checks
		/// it first.
		/// </summary>
		private bool _textChanged;

		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.Label labelLabel;
		private System.Windows.Forms.TextBox txtItemLabel;
		private System.Windows.Forms.Label labelText;
		private System.Windows.Forms.TextBox txtItemText;
		private System.Windows.Forms.Label labelToolTip;
		private System.Windows.Forms.TextBox txtItemToolTip;
		private System.Windows.Forms.Label labelCue;
		private System.Windows.Forms.TextBox txtItemCue;

		public TextFloatieEditor()
		{
			InitializeComponent();

			miscLabel.Text = Strings.MiscStrings.TextSettings;
			this.labelLabel.Text = Strings.MiscStrings.LabelColon;
			this.labelText.Text = Strings.MiscStrings.TextColon;
			this.labelToolTip.Text = Strings.MiscStrings.ToolTipColon;
			this.labelCue.Text = Strings.MiscStrings.CueBannerColon;
		}

		public TextFloatieEditor(RibbonItem item)
			: this()
		{
			this._item = item;
		}

		/// <summary>
		/// Label, Text and CueBanner are read directly for the five input item types below; for any
		/// other item they are read through property descriptors.
		/// </summary>
		protected override void LoadValues()
		{
			if (this._item is RibbonComboBox)
			{
				RibbonComboBox comboBox = (RibbonComboBox)this._item;

				txtItemLabel.Text = comboBox.Label;
				txtItemText.Text = comboBox.Text;
				txtItemCue.Text = comboBox.CueBanner;
			}
			else if (this._item is RibbonDatePicker)
			{
				RibbonDatePicker datePicker = (RibbonDatePicker)this._item;

				txtItemLabel.Text = datePicker.Label;
				txtItemText.Text = datePicker.Text;
				txtItemCue.Text = datePicker.CueBanner;
			}
			else if (this._item is RibbonNumericBox)
			{
				RibbonNumericBox numericBox = (RibbonNumericBox)this._item;

				txtItemLabel.Text = numericBox.Label;
				txtItemText.Text = numericBox.Text;
				txtItemCue.Text = numericBox.CueBanner;
			}
			else if (this._item is RibbonTextBox)
			{
				RibbonTextBox textBox = (RibbonTextBox)this._item;

				txtItemLabel.Text = textBox.Label;
				txtItemText.Text = textBox.Text;
				txtItemCue.Text = textBox.CueBanner;
			}
			else if (this._item is RibbonTimePicker)
			{
				RibbonTimePicker timePicker = (RibbonTimePicker)this._item;

				txtItemLabel.Text = timePicker.Label;
				txtItemText.Text = timePicker.Text;
				txtItemCue.Text = timePicker.CueBanner;
			}
			else
			{
				// When the item has no Label or CueBanner property, that box is left empty.
				PropertyDescriptor labelProperty = ComponentPropertyAccessor.GetProperty(this._item, "Label");
				txtItemLabel.Text = labelProperty != null ? labelProperty.GetValue(this._item) as string : string.Empty;
				txtItemText.Text = this._item.Text;
				PropertyDescriptor cueProperty = ComponentPropertyAccessor.GetProperty(this._item, "CueBanner");
				txtItemCue.Text = cueProperty != null ? cueProperty.GetValue(this._item) as string : string.Empty;
			}
			// The tooltip is read directly for every item type.
			txtItemToolTip.Text = this._item.ToolTip;

			// Reset last, because filling the boxes above raises TextChanged and sets the flag.
			this._textChanged = false;
		}

		protected override void OnDeactivate(EventArgs e)
		{
			// Flushes pending edits before the base deactivation handling runs.
			if (this._textChanged)
			{
				this.SyncChanges();
			}

			base.OnDeactivate(e);
		}

		private void HandleValidated(object sender, EventArgs e)
		{
			if (this._textChanged)
			{
				this.SyncChanges();
			}
		}

		private void HandleKeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter commits all four boxes at once and is marked handled, so the box does not
			// process it further.
			if (this._textChanged && e.KeyChar == '\r')
			{
				this.SyncChanges();

				e.Handled = true;
			}
		}

		private void HandleTextChanged(object sender, EventArgs e)
		{
			this._textChanged = true;
		}

		#region Private Method

		/// <summary>
		/// Writes Label, Text, ToolTip and CueBanner in that order. If the Label write throws
		/// InvalidOperationException, the error is shown and the other three are skipped.
		/// </summary>
		private void SyncChanges()
		{
			// Cleared before writing, so after a failed Label write nothing is retried until the
			// user edits again.
			this._textChanged = false;

			// Label
			PropertyDescriptor labelProperty = ComponentPropertyAccessor.GetProperty(this._item, "Label");
			try
			{
				labelProperty.SetValue(this._item, this.txtItemLabel.Text);
			}
			catch (InvalidOperationException ex)
			{
				ComponentPropertyAccessor.GetService().ShowError(ex);
				return;
			}
			// Text
			PropertyDescriptor textProperty = ComponentPropertyAccessor.GetProperty(this._item, "Text");
			textProperty.SetValue(this._item, this.txtItemText.Text);
			// ToolTip
			PropertyDescriptor toolTipProperty = ComponentPropertyAccessor.GetProperty(this._item, "ToolTip");
			toolTipProperty.SetValue(this._item, this.txtItemToolTip.Text);
			// Cue Banner
			PropertyDescriptor cueBannerProperty = ComponentPropertyAccessor.GetProperty(this._item, "CueBanner");
			// Items without a CueBanner property skip this write.
			if (cueBannerProperty != null)
			{
				cueBannerProperty.SetValue(this._item, this.txtItemCue.Text);
			}
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each of the four boxes shares the same KeyPress, Validated and TextChanged handlers, so
		/// an edit in any box syncs all four.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.labelLabel = new System.Windows.Forms.Label();
			this.txtItemLabel = new System.Windows.Forms.TextBox();
			this.labelText = new System.Windows.Forms.Label();
			this.txtItemText = new System.Windows.Forms.TextBox();
			this.labelToolTip = new System.Windows.Forms.Label();
			this.txtItemToolTip = new System.Windows.Forms.TextBox();
			this.labelCue = new System.Windows.Forms.Label();
			this.txtItemCue = new System.Windows.Forms.TextBox();
			this.miscPanel.SuspendLayout();
			this.miscGroupBox.SuspendLayout();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// miscPanel
			// 
			this.miscPanel.Size = new System.Drawing.Size(380, 19);
			// 
			// miscGroupBox
			// 
			this.miscGroupBox.Controls.Add(this.groupBox);
			this.miscGroupBox.Size = new System.Drawing.Size(380, 187);
			this.miscGroupBox.TabIndex = 0;
			this.miscGroupBox.Controls.SetChildIndex(this.miscCloseButton, 0);
			this.miscGroupBox.Controls.SetChildIndex(this.groupBox, 0);
			// 
			// miscCloseButton
			// 
			this.miscCloseButton.Visible = false;
			// 
			// miscLabel
			// 
			this.miscLabel.Size = new System.Drawing.Size(362, 15);
			this.miscLabel.TabIndex = 1;
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.labelLabel);
			this.groupBox.Controls.Add(this.txtItemLabel);
			this.groupBox.Controls.Add(this.labelText);
			this.groupBox.Controls.Add(this.txtItemText);
			this.groupBox.Controls.Add(this.labelToolTip);
			this.groupBox.Controls.Add(this.txtItemToolTip);
			this.groupBox.Controls.Add(this.labelCue);
			this.groupBox.Controls.Add(this.txtItemCue);
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox.Location = new System.Drawing.Point(12, 6);
			this.groupBox.Name = "groupBox1";
			this.groupBox.Size = new System.Drawing.Size(355, 168);
			this.groupBox.TabIndex = 1;
			this.groupBox.TabStop = false;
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
			this.txtItemLabel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleKeyPress);
			this.txtItemLabel.Validated += new System.EventHandler(this.HandleValidated);
			this.txtItemLabel.TextChanged += new System.EventHandler(this.HandleTextChanged);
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
			this.txtItemText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleKeyPress);
			this.txtItemText.Validated += new System.EventHandler(this.HandleValidated);
			this.txtItemText.TextChanged += new System.EventHandler(this.HandleTextChanged);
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
			this.txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleKeyPress);
			this.txtItemToolTip.Validated += new System.EventHandler(this.HandleValidated);
			this.txtItemToolTip.TextChanged += new System.EventHandler(this.HandleTextChanged);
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
			this.txtItemCue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleKeyPress);
			this.txtItemCue.Validated += new System.EventHandler(this.HandleValidated);
			this.txtItemCue.TextChanged += new System.EventHandler(this.HandleTextChanged);
			// 
			// TextFloatieEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 206);
			this.Name = "TextFloatieForm";
			this.miscPanel.ResumeLayout(false);
			this.miscGroupBox.ResumeLayout(false);
			this.miscGroupBox.PerformLayout();
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
