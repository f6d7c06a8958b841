/*
 * Edits a ribbon toggle button from a small floating form. LoadPropertyValues copies the button's
 * group name, CanDepress, Pressed and Enabled values into the controls while the loading flag
 * holds back the change handlers. Each check box writes its property back at once through the
 * host. The group name text only marks the form dirty, and ApplyValues writes it when Enter is
 * pressed, when the text box is validated or when the form deactivates.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

internal class ToggleButtonEditorForm : FloatieFormBase
{
	private RibbonToggleButton item;
	/// <summary>
	/// True while LoadPropertyValues fills the controls, so the change events that filling raises
	/// are not taken as user edits.
	/// </summary>
	private bool loading;
	/// <summary>
	/// Set by an edit of the group name and cleared by ApplyValues, so Enter, Validated and
	/// deactivation do not rewrite an unchanged name.
	/// </summary>
	private bool dirty;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.CheckBox chkEnabled;
	private System.Windows.Forms.CheckBox chkPressed;
	private System.Windows.Forms.CheckBox chkCanDepress;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox txtToggleGroupName;

	public ToggleButtonEditorForm() : base()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

		// Localization
		this.captionLabel.Text = DesignStrings.MiscStrings.Miscellaneous;
		this.groupBox1.Text = DesignStrings.MiscStrings.Properties;
	}

	public ToggleButtonEditorForm(RibbonToggleButton item)
		: this()
	{
		this.item = item;
	}

	protected override void LoadPropertyValues()
	{
		this.loading = true;

		this.txtToggleGroupName.Text = this.item.ToggleGroupName;
		this.chkCanDepress.Checked = this.item.CanDepress;
		this.chkPressed.Checked = this.item.Pressed;
		this.chkEnabled.Checked = this.item.Enabled;
		// When the button sits inside a toggle group, the group name and CanDepress inputs are
		// disabled and only Pressed and Enabled stay editable; otherwise both inputs are enabled
		// again.
		if (this.item.HostedInToggleGroup)
		{
			this.txtToggleGroupName.Enabled = false;
			this.chkCanDepress.Enabled = false;
		}
		else
		{
			this.txtToggleGroupName.Enabled = true;
			this.chkCanDepress.Enabled = true;
		}

		this.loading = false;
	}

	private void txtToggleGroupName_TextChanged(object sender, EventArgs e)
	{
		if (!this.loading)
			this.dirty = true;
	}

	private void chkCanDepress_CheckedChanged(object sender, EventArgs e)
	{
		if (!this.loading)
		{
			this.host.GetProperty(this.item, "CanDepress").SetValue(this.item, this.chkCanDepress.Checked);
		}
	}

	private void chkPressed_CheckedChanged(object sender, EventArgs e)
	{
		if (!this.loading)
		{
			this.host.GetProperty(this.item, "Pressed").SetValue(this.item, this.chkPressed.Checked);
		}
	}

	private void chkEnabled_CheckedChanged(object sender, EventArgs e)
	{
		if (!this.loading)
		{
			this.host.GetProperty(this.item, "Enabled").SetValue(this.item, this.chkEnabled.Checked);
		}
	}

	protected override void OnDeactivate(EventArgs e)
	{
		if (this.dirty) 
			ApplyValues();
		base.OnDeactivate (e);
	}

	private void txtToggleGroupName_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (this.dirty && e.KeyChar == '\r')
		{
			ApplyValues();
			// Marks the Enter key as handled so the text box does no further processing of it.
			e.Handled = true;
		}
	}

	private void txtToggleGroupName_Validated(object sender, EventArgs e)
	{
		if (this.dirty) 
			ApplyValues();
	}

	private void ApplyValues()
	{
		// Cleared before the write, so a Validated or deactivation that follows an Enter-triggered
		// apply does not write the same text again.
		this.dirty = false;

		this.host.GetProperty(this.item, "ToggleGroupName").SetValue(this.item, this.txtToggleGroupName.Text);
	}

	#region Windows Form Designer generated code
	protected override void Dispose( bool disposing )
	{
		if( disposing && components != null)
			components.Dispose();
		base.Dispose( disposing );
	}

	private void InitializeComponent()
	{
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.txtToggleGroupName = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.chkCanDepress = new System.Windows.Forms.CheckBox();
		this.chkPressed = new System.Windows.Forms.CheckBox();
		this.chkEnabled = new System.Windows.Forms.CheckBox();
		this.captionPanel.SuspendLayout();
		this.contentPanel.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		this.captionPanel.Size = new System.Drawing.Size(224, 19);
		this.contentPanel.Controls.Add(this.groupBox1);
		this.contentPanel.Size = new System.Drawing.Size(224, 139);
		this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
		this.contentPanel.Controls.SetChildIndex(this.groupBox1, 0);
		this.resetLink.Visible = false;
		this.captionLabel.Size = new System.Drawing.Size(206, 15);
		this.captionLabel.TabIndex = 1;
		this.groupBox1.Controls.Add(this.txtToggleGroupName);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.chkCanDepress);
		this.groupBox1.Controls.Add(this.chkPressed);
		this.groupBox1.Controls.Add(this.chkEnabled);
		this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.groupBox1.Location = new System.Drawing.Point(12, 6);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(200, 121);
		this.groupBox1.TabIndex = 0;
		this.groupBox1.TabStop = false;
		this.txtToggleGroupName.Location = new System.Drawing.Point(13, 33);
		this.txtToggleGroupName.Name = "txtToggleGroupName";
		this.txtToggleGroupName.Size = new System.Drawing.Size(172, 21);
		this.txtToggleGroupName.TabIndex = 1;
		this.txtToggleGroupName.TextChanged += new System.EventHandler(this.txtToggleGroupName_TextChanged);
		this.txtToggleGroupName.Validated += new System.EventHandler(this.txtToggleGroupName_Validated);
		this.txtToggleGroupName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToggleGroupName_KeyPress);
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(10, 17);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(99, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "ToggleGroupName:";
		this.chkCanDepress.AutoSize = true;
		this.chkCanDepress.Location = new System.Drawing.Point(13, 71);
		this.chkCanDepress.Name = "chkCanDepress";
		this.chkCanDepress.Size = new System.Drawing.Size(84, 17);
		this.chkCanDepress.TabIndex = 2;
		this.chkCanDepress.Text = "CanDepress";
		this.chkCanDepress.UseVisualStyleBackColor = true;
		this.chkCanDepress.CheckedChanged += new System.EventHandler(this.chkCanDepress_CheckedChanged);
		this.chkPressed.AutoSize = true;
		this.chkPressed.Location = new System.Drawing.Point(13, 94);
		this.chkPressed.Name = "chkPressed";
		this.chkPressed.Size = new System.Drawing.Size(64, 17);
		this.chkPressed.TabIndex = 3;
		this.chkPressed.Text = "Pressed";
		this.chkPressed.UseVisualStyleBackColor = true;
		this.chkPressed.CheckedChanged += new System.EventHandler(this.chkPressed_CheckedChanged);
		this.chkEnabled.AutoSize = true;
		this.chkEnabled.Location = new System.Drawing.Point(121, 71);
		this.chkEnabled.Name = "chkEnabled";
		this.chkEnabled.Size = new System.Drawing.Size(64, 17);
		this.chkEnabled.TabIndex = 4;
		this.chkEnabled.Text = "Enabled";
		this.chkEnabled.UseVisualStyleBackColor = true;
		this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(224, 158);
		this.Name = "ToggleButtonFloatieForm";
		this.captionPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);
	}
	#endregion
}
