/*
 * Shows a component's "Color" property as a fixed drop-down list in a floating editor and writes
 * the chosen list position back to it. The base class's RefreshState calls LoadPropertyValues to
 * set the list from the property. A user's choice goes through SetPropertyValue, which stores the
 * index and reloads the form. The reset link is hidden, although CanReset and ResetProperties
 * still point it at the "Color" property.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using System.Windows.Forms.Design;

class ColorsFloatieForm : FloatieFormBase
{
	/// <summary>
	/// True only while LoadPropertyValues sets SelectedIndex. The SelectedIndexChanged event this
	/// raises is then not written back to the component. This is on top of the base IsUpdating
	/// guard that RefreshState sets.
	/// </summary>
	private bool inUpdateForm = false;

	#region Constructor
	public ColorsFloatieForm()
	{
		this.InitializeComponents();
		// The label exists only after InitializeComponents, so its localized text is set
		// afterwards.
		this.labelColorScheme.Text = DesignStrings.MiscStrings.ColorScheme;
	}

	/// <summary>
	/// Components other than C1Ribbon get seven named schemes. A C1Ribbon gets an empty list, so
	/// its Color value selects no item unless other items are added.
	/// </summary>
	public ColorsFloatieForm(Component component) : this()
	{
		// Stored in the base class field that the property get, set and reset helpers read by
		// name.
		this.component = component;
		if (!(component is C1Ribbon))
			this.comboBoxRibbonStyle.Items.AddRange(new string[] { "Blue", "Cyan", "Green", "Orange", "Red", "Violet", "Yellow" });
	}
	#endregion

	#region FloatieFormBase overrides
	/// <summary>
	/// Replaces the caption with fixed text. The base version, which adds the component's site
	/// name, is not called.
	/// </summary>
	internal override void UpdateCaption()
	{
		this.captionLabel.Text = DesignStrings.MiscStrings.ContextualColor;
	}

	protected override void LoadPropertyValues()
	{
		this.inUpdateForm = true;
		// The property value is taken as a list position. A Color of 2 selects the third item,
		// "Green". A value outside the item range selects no item.
		int index = (int)this.GetPropertyValue("Color");
		this.comboBoxRibbonStyle.SelectedIndex = index < this.comboBoxRibbonStyle.Items.Count ? index : -1;
		this.inUpdateForm = false;
	}

	/// <summary>
	/// Enables the reset link only when the component reports that its "Color" value can be reset.
	/// </summary>
	protected override bool CanReset()
	{
		return CanResetProperty("Color");
	}

	protected override void ResetProperties()
	{
		ResetProperty("Color");
	}
	#endregion
	#region Event handlers
	private void comboBoxRibbonStyle_SelectedIndexChanged(object sender, EventArgs e)
	{
		// The selected position is stored as an int. SetPropertyValue skips it if it equals the
		// current value.
		if (!this.inUpdateForm)
			SetPropertyValue("Color", this.comboBoxRibbonStyle.SelectedIndex);
	}
	#endregion

	#region Components
	System.ComponentModel.IContainer components;
	private System.Windows.Forms.GroupBox groupBoxColorScheme;
	private System.Windows.Forms.Label labelColorScheme;
	private System.Windows.Forms.ComboBox comboBoxRibbonStyle;

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
			components.Dispose();
		base.Dispose(disposing);
	}

	private void InitializeComponents()
	{
		this.groupBoxColorScheme = new System.Windows.Forms.GroupBox();
		this.comboBoxRibbonStyle = new System.Windows.Forms.ComboBox();
		this.labelColorScheme = new System.Windows.Forms.Label();
		// Layout stays suspended until all child controls are set up, and is resumed in the same
		// order at the end.
		this.captionPanel.SuspendLayout();
		this.contentPanel.SuspendLayout();
		this.groupBoxColorScheme.SuspendLayout();
		this.SuspendLayout();
		// 
		// panelCaption
		// 
		this.captionPanel.Size = new System.Drawing.Size(256, 19);
		this.contentPanel.Controls.Add(this.groupBoxColorScheme);
		this.contentPanel.Size = new System.Drawing.Size(256, 76);
		this.contentPanel.TabIndex = 0;
		// Both calls move the control to the front of the z-order, so the group box ends up above
		// the reset link.
		this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
		this.contentPanel.Controls.SetChildIndex(this.groupBoxColorScheme, 0);
		this.resetLink.Location = new System.Drawing.Point(3, 112);
		// The link is hidden, so moving it later in AttachHost has no visible effect.
		this.resetLink.Visible = false;
		this.captionLabel.Size = new System.Drawing.Size(238, 15);
		// 
		// groupBoxColorScheme
		// 
		this.groupBoxColorScheme.Controls.Add(this.comboBoxRibbonStyle);
		this.groupBoxColorScheme.Controls.Add(this.labelColorScheme);
		this.groupBoxColorScheme.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.groupBoxColorScheme.Location = new System.Drawing.Point(11, 6);
		this.groupBoxColorScheme.Name = "groupBox1";
		this.groupBoxColorScheme.Size = new System.Drawing.Size(231, 57);
		this.groupBoxColorScheme.TabIndex = 1;
		this.groupBoxColorScheme.TabStop = false;
		// 
		// comboBoxRibbonStyle
		// 
		this.comboBoxRibbonStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.comboBoxRibbonStyle.Location = new System.Drawing.Point(90, 20);
		this.comboBoxRibbonStyle.Name = "cbRibbonStyle";
		this.comboBoxRibbonStyle.Size = new System.Drawing.Size(128, 21);
		this.comboBoxRibbonStyle.TabIndex = 4;
		this.comboBoxRibbonStyle.SelectedIndexChanged += new System.EventHandler(this.comboBoxRibbonStyle_SelectedIndexChanged);
		// 
		// label1
		// 
		this.labelColorScheme.AutoSize = true;
		this.labelColorScheme.Location = new System.Drawing.Point(8, 23);
		this.labelColorScheme.Name = "label1";
		this.labelColorScheme.Size = new System.Drawing.Size(76, 13);
		this.labelColorScheme.TabIndex = 3;
		// 
		// ColorsFloatieForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(256, 95);
		this.Name = "ColorsFloatieForm";
		this.captionPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.groupBoxColorScheme.ResumeLayout(false);
		this.groupBoxColorScheme.PerformLayout();
		this.ResumeLayout(false);

	}
	#endregion
}
