/*
 * Shows a floating editor for a RibbonItem's Text, Description and ToolTip. Loading fills three
 * text boxes and then clears the modified flag that their TextChanged events raise. ApplyChanges
 * writes Description first; if that throws InvalidOperationException, the error is shown and Text
 * and ToolTip are not written. Changes are applied on Enter, on Validated or when the form
 * deactivates.
 */
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using System.ComponentModel;
using System.Windows.Forms;

internal class TextFloatieForm2 : FloatieFormBase
{
	private RibbonItem _ribbonItem;
	private bool _bModified;
	private IContainer components;

	private GroupBox groupBox1;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox txtItemText;
	private Label labelDescription;
	private TextBox txtItemDescription;
	private Label labelToolTip;
	private TextBox txtItemToolTip;

	public TextFloatieForm2()
	{
		InitializeComponent();

		captionLabel.Text = DesignStrings.MiscStrings.TextSettings;
		label1.Text = DesignStrings.MiscStrings.TextColon;
		labelDescription.Text = DesignStrings.MiscStrings.DescriptionColon;
		labelToolTip.Text = DesignStrings.MiscStrings.ToolTipColon;
	}

	public TextFloatieForm2(RibbonItem item) : this()
	{
		_ribbonItem = item;
	}

	protected override void LoadPropertyValues()
	{
		// Text is read through a descriptor and only when one exists; otherwise the box keeps its
		// current content.
		PropertyDescriptor pd = host.GetSubProperty(_ribbonItem, "Text");
		if (pd != null)
		{
			txtItemText.Text = (string)pd.GetValue(_ribbonItem);
		}
		txtItemDescription.Text = _ribbonItem.Description;
		txtItemToolTip.Text = _ribbonItem.ToolTip;

		// Reset after the assignments, whose TextChanged events set it.
		_bModified = false;
	}

	protected override void OnDeactivate(System.EventArgs e)
	{
		if (this._bModified)
		{
			ApplyChanges();
		}
		base.OnDeactivate(e);
	}

	private void OnSubPropertyValidated(object o, System.EventArgs e)
	{
		if (_bModified)
		{
			ApplyChanges();
		}
	}

	private void OnSubPropertyKeyPress(object sender, KeyPressEventArgs e)
	{
		if (_bModified && e.KeyChar == (char)(int)Keys.Enter)
		{
			ApplyChanges();
			e.Handled = true;
		}
	}

	private void OnSubPropertyTextChanged(object sender, System.EventArgs e)
	{
		_bModified = true;
	}

	void ApplyChanges()
	{
		// Cleared first, so a Description failure leaves no pending edit; the rejected values are
		// retried only after another keystroke.
		_bModified = false;
		PropertyDescriptor pd = host.GetSubProperty(_ribbonItem, "Description");
		try
		{
			pd.SetValue(_ribbonItem, txtItemDescription.Text);
		}
		catch (System.InvalidOperationException exp)
		{
			// Returning here skips Text and ToolTip, so a bad Description blocks all three writes.
			host.serviceProvider.ShowError(exp);
			return;
		}

		pd = host.GetSubProperty(_ribbonItem, "Text");
		// Mirrors the load: with no Text descriptor, the text box value is discarded.
		if (pd != null)
		{
			pd.SetValue(_ribbonItem, txtItemText.Text);
		}
		pd = host.GetSubProperty(_ribbonItem, "ToolTip");
		pd.SetValue(_ribbonItem, txtItemToolTip.Text);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.label1 = new System.Windows.Forms.Label();
		this.txtItemText = new System.Windows.Forms.TextBox();
		this.labelDescription = new System.Windows.Forms.Label();
		this.txtItemDescription = new System.Windows.Forms.TextBox();
		this.labelToolTip = new System.Windows.Forms.Label();
		this.txtItemToolTip = new System.Windows.Forms.TextBox();
		this.captionPanel.SuspendLayout();
		this.contentPanel.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// captionPanel
		// 
		this.captionPanel.Size = new System.Drawing.Size(380, 19);
		// 
		// contentPanel
		// 
		this.contentPanel.Controls.Add(this.groupBox1);
		this.contentPanel.Size = new System.Drawing.Size(380, 149);
		this.contentPanel.TabIndex = 0;
		this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
		this.contentPanel.Controls.SetChildIndex(this.groupBox1, 0);
		// 
		// resetLink
		// 
		this.resetLink.Visible = false;
		// 
		// captionLabel
		// 
		this.captionLabel.Size = new System.Drawing.Size(362, 15);
		this.captionLabel.TabIndex = 1;
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.txtItemText);
		this.groupBox1.Controls.Add(this.labelDescription);
		this.groupBox1.Controls.Add(this.txtItemDescription);
		this.groupBox1.Controls.Add(this.labelToolTip);
		this.groupBox1.Controls.Add(this.txtItemToolTip);
		this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.groupBox1.Location = new System.Drawing.Point(12, 6);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(355, 130);
		this.groupBox1.TabIndex = 1;
		this.groupBox1.TabStop = false;
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(6, 21);
		this.label1.Name = "labelText";
		this.label1.Size = new System.Drawing.Size(33, 13);
		this.label1.TabIndex = 0;
		// 
		// txtItemText
		// 
		this.txtItemText.Location = new System.Drawing.Point(74, 19);
		this.txtItemText.Name = "txtItemText";
		this.txtItemText.Size = new System.Drawing.Size(266, 21);
		this.txtItemText.TabIndex = 1;
		this.txtItemText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSubPropertyKeyPress);
		this.txtItemText.Validated += new System.EventHandler(this.OnSubPropertyValidated);
		this.txtItemText.TextChanged += new System.EventHandler(this.OnSubPropertyTextChanged);
		// 
		// labelDescription
		// 
		this.labelDescription.AutoSize = true;
		this.labelDescription.Location = new System.Drawing.Point(6, 59);
		this.labelDescription.Name = "labelDescription";
		this.labelDescription.Size = new System.Drawing.Size(64, 13);
		this.labelDescription.TabIndex = 2;
		// 
		// txtItemDescription
		// 
		this.txtItemDescription.Location = new System.Drawing.Point(74, 56);
		this.txtItemDescription.Name = "txtItemDescription";
		this.txtItemDescription.Size = new System.Drawing.Size(265, 21);
		this.txtItemDescription.TabIndex = 3;
		this.txtItemDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSubPropertyKeyPress);
		this.txtItemDescription.Validated += new System.EventHandler(this.OnSubPropertyValidated);
		this.txtItemDescription.TextChanged += new System.EventHandler(this.OnSubPropertyTextChanged);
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
		this.txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSubPropertyKeyPress);
		this.txtItemToolTip.Validated += new System.EventHandler(this.OnSubPropertyValidated);
		this.txtItemToolTip.TextChanged += new System.EventHandler(this.OnSubPropertyTextChanged);
		// 
		// TextFloatieForm2
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(380, 168);
		this.Name = "TextFloatieForm";
		this.captionPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);

	}
	#endregion

}
