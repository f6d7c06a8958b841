/*
 * Shows a floating editor for the Text and ToolTip of a RibbonGroup, RibbonTab or
 * RibbonContextualTabGroup held as a plain Component. LoadPropertyValues picks the concrete type
 * to read both values. Any keystroke in either box marks the form modified. Pressing Enter,
 * validating a box or deactivating the form then writes both values through descriptors from
 * host.GetSubProperty.
 */
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using System.ComponentModel;
using System.Windows.Forms;

internal class TabGroupTextFloatieForm : FloatieFormBase
{
	private IContainer components;
	private Component _component;
	private bool _bModified;
	private GroupBox groupBox1;
	private System.Windows.Forms.TextBox txtItemText;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox txtItemToolTip;
	private System.Windows.Forms.Label label2;

	public TabGroupTextFloatieForm()
	{
		InitializeComponent();

		base.captionLabel.Text = DesignStrings.MiscStrings.TextSettings;
		label1.Text = DesignStrings.MiscStrings.TextColon;
		label2.Text = DesignStrings.MiscStrings.ToolTipColon;
	}

	public TabGroupTextFloatieForm(Component comp) : this()
	{
		_component = comp;
	}

	protected override void LoadPropertyValues()
	{
		// For any other component type, both text boxes keep whatever they already hold.
		if (_component is RibbonGroup)
		{
			var group = ((RibbonGroup)_component);
			txtItemText.Text = group.Text;
			txtItemToolTip.Text = group.ToolTip;
		}
		else if (_component is RibbonTab)
		{
			var tab = ((RibbonTab)_component);
			txtItemText.Text = tab.Text;
			txtItemToolTip.Text = tab.ToolTip;
		}
		else if (_component is RibbonContextualTabGroup)
		{
			var tabGroup = ((RibbonContextualTabGroup)_component);
			txtItemText.Text = tabGroup.Text;
			txtItemToolTip.Text = tabGroup.ToolTip;
		}
		// The assignments above raise TextChanged, which sets the flag, so it is reset here to
		// keep a plain load from counting as an edit.
		_bModified = false;
	}

	protected override void OnDeactivate(System.EventArgs e)
	{
		if (_bModified)
		{
			ApplyChanges();
		}
		base.OnDeactivate(e);
	}

	void ApplyChanges()
	{
		_bModified = false;
		// Text and ToolTip are always written together, even if only one box was changed.
		host.GetSubProperty(_component, "Text").SetValue(_component, txtItemText.Text);
		host.GetSubProperty(_component, "ToolTip").SetValue(_component, txtItemToolTip.Text);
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
		// Enter with nothing pending falls through unhandled.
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
		this.txtItemToolTip = new System.Windows.Forms.TextBox();
		this.label2 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.txtItemText = new System.Windows.Forms.TextBox();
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
		this.contentPanel.Size = new System.Drawing.Size(380, 111);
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
		this.groupBox1.Controls.Add(this.txtItemToolTip);
		this.groupBox1.Controls.Add(this.label2);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.txtItemText);
		this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.groupBox1.Location = new System.Drawing.Point(12, 6);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(355, 92);
		this.groupBox1.TabIndex = 1;
		this.groupBox1.TabStop = false;
		// 
		// txtItemToolTip
		// 
		this.txtItemToolTip.Location = new System.Drawing.Point(74, 56);
		this.txtItemToolTip.Name = "txtItemToolTip";
		this.txtItemToolTip.Size = new System.Drawing.Size(266, 21);
		this.txtItemToolTip.TabIndex = 5;
		this.txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSubPropertyKeyPress);
		this.txtItemToolTip.Validated += new System.EventHandler(this.OnSubPropertyValidated);
		this.txtItemToolTip.TextChanged += new System.EventHandler(this.OnSubPropertyTextChanged);
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(6, 59);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(45, 13);
		this.label2.TabIndex = 4;
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(6, 21);
		this.label1.Name = "label1";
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
		// TabGroupTextFloatieForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(380, 130);
		this.Name = "TabGroupTextFloatieForm";
		this.captionPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);

	}
	#endregion
}
