/*
 * Shows a small floating editor for a radio button's ToggleGroupName, Pressed and Enabled values.
 * LoadPropertyValues copies the item's values into the controls. The two check boxes write their
 * value back at once, through the PropertyDescriptor that host.GetSubProperty returns. A text edit
 * only raises a pending flag, and the group name is written on Enter, on Validated or when the
 * form deactivates.
 */
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using System.ComponentModel;
using System.Windows.Forms;

internal class RadioButtonFloatieForm : FloatieFormBase
{
	private RibbonRadioButton _ribbonItem;
	/// <summary>
	/// True only while LoadPropertyValues fills the controls, so the change handlers can ignore
	/// those programmatic updates.
	/// </summary>
	private bool _bUpdateForm;
	/// <summary>
	/// Marks an unsaved ToggleGroupName edit; ApplyChanges clears it.
	/// </summary>
	private bool _bModified;
	private IContainer components;

	public RadioButtonFloatieForm()
	{
		InitializeComponent();

		captionLabel.Text = DesignStrings.MiscStrings.Miscellaneous;
		groupBox1.Text = DesignStrings.MiscStrings.Properties;
	}

	public RadioButtonFloatieForm(RibbonRadioButton item) : this()
	{
		_ribbonItem = item;
	}

	protected override void LoadPropertyValues()
	{
		// Must be set before the assignments below, because they raise TextChanged and
		// CheckedChanged; without it, loading would write Pressed and Enabled back to the item and
		// mark the name as edited.
		_bUpdateForm = true;
		txtToggleGroupName.Text = _ribbonItem.ToggleGroupName;
		chkPressed.Checked = _ribbonItem.Pressed;
		chkEnabled.Checked = _ribbonItem.Enabled;

		// An item hosted in a toggle group gets a read-only name box here.
		if (_ribbonItem.HostedInToggleGroup)
		{
			txtToggleGroupName.Enabled = false;
		}
		else
		{
			txtToggleGroupName.Enabled = true;
		}
		_bUpdateForm = false;
	}

	private void OnSubPropertyModified(object o, System.EventArgs e)
	{
		if (_bUpdateForm == false)
		{
			this._bModified = true;
		}
	}

	private void OnSubPropertyValueChanged(object sender, System.EventArgs e)
	{
		if (_bUpdateForm == false)
		{
			// Pressed is written immediately rather than waiting for Enter, Validated or
			// deactivation.
			host.GetSubProperty(_ribbonItem, "Pressed").SetValue(_ribbonItem, chkPressed.Checked);
		}
	}

	private void OnEnabledPropertyChanged(object sender, System.EventArgs e)
	{
		if (!_bUpdateForm)
		{
			host.GetSubProperty(_ribbonItem, "Enabled").SetValue(_ribbonItem, chkEnabled.Checked);
		}
	}

	protected override void OnDeactivate(System.EventArgs e)
	{
		if (_bModified)
		{
			ApplyChanges();
		}
		base.OnDeactivate(e);
	}

	private void OnSubPropertyKeyPress(object sender, KeyPressEventArgs e)
	{
		// Enter applies only a pending edit; setting Handled stops further processing of the key.
		if (_bModified && e.KeyChar == (char)(int)Keys.Enter)
		{
			ApplyChanges();
			e.Handled = true;
		}
	}

	private void OnSubPropertyValidated(object o, System.EventArgs e)
	{
		if (_bModified)
		{
			ApplyChanges();
		}
	}

	void ApplyChanges()
	{
		// Cleared before writing, so a Validated or deactivation that follows an Enter does not
		// write the same value again.
		_bModified = false;
		PropertyDescriptor pd = host.GetSubProperty(_ribbonItem, "ToggleGroupName");
		pd.SetValue(_ribbonItem, txtToggleGroupName.Text);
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
		this.txtToggleGroupName = new System.Windows.Forms.TextBox();
		this.label1 = new System.Windows.Forms.Label();
		this.chkPressed = new System.Windows.Forms.CheckBox();
		this.chkEnabled = new System.Windows.Forms.CheckBox();
		this.captionPanel.SuspendLayout();
		this.contentPanel.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// captionPanel
		// 
		this.captionPanel.Size = new System.Drawing.Size(224, 19);
		// 
		// contentPanel
		// 
		this.contentPanel.Controls.Add(this.groupBox1);
		this.contentPanel.Size = new System.Drawing.Size(224, 139);
		this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
		this.contentPanel.Controls.SetChildIndex(this.groupBox1, 0);
		// 
		// resetLink
		// 
		this.resetLink.Visible = false;
		// 
		// captionLabel
		// 
		this.captionLabel.Size = new System.Drawing.Size(206, 15);
		this.captionLabel.TabIndex = 1;
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.Add(this.txtToggleGroupName);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.chkPressed);
		this.groupBox1.Controls.Add(this.chkEnabled);
		this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.groupBox1.Location = new System.Drawing.Point(12, 6);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(200, 98);
		this.groupBox1.TabIndex = 0;
		this.groupBox1.TabStop = false;
		// 
		// txtToggleGroupName
		// 
		this.txtToggleGroupName.Location = new System.Drawing.Point(13, 33);
		this.txtToggleGroupName.Name = "txtToggleGroupName";
		this.txtToggleGroupName.Size = new System.Drawing.Size(172, 21);
		this.txtToggleGroupName.TabIndex = 1;
		this.txtToggleGroupName.TextChanged += new System.EventHandler(this.OnSubPropertyModified);
		this.txtToggleGroupName.Validated += new System.EventHandler(this.OnSubPropertyValidated);
		this.txtToggleGroupName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSubPropertyKeyPress);
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(10, 17);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(99, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "ToggleGroupName:";
		// 
		// chkPressed
		// 
		this.chkPressed.AutoSize = true;
		this.chkPressed.Location = new System.Drawing.Point(13, 71);
		this.chkPressed.Name = "chkPressed";
		this.chkPressed.Size = new System.Drawing.Size(64, 17);
		this.chkPressed.TabIndex = 3;
		this.chkPressed.Text = "Pressed";
		this.chkPressed.UseVisualStyleBackColor = true;
		this.chkPressed.CheckedChanged += new System.EventHandler(this.OnSubPropertyValueChanged);
		// 
		// chkEnabled
		// 
		this.chkEnabled.AutoSize = true;
		this.chkEnabled.Location = new System.Drawing.Point(121, 71);
		this.chkEnabled.Name = "chkEnabled";
		this.chkEnabled.Size = new System.Drawing.Size(64, 17);
		this.chkEnabled.TabIndex = 4;
		this.chkEnabled.Text = "Enabled";
		this.chkEnabled.UseVisualStyleBackColor = true;
		this.chkEnabled.CheckedChanged += new System.EventHandler(this.OnEnabledPropertyChanged);
		// 
		// RadioButtonFloatieForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(224, 135);
		this.Name = "RadioButtonFloatieForm";
		this.captionPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);

	}
	#endregion

	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.TextBox txtToggleGroupName;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.CheckBox chkPressed;
	private System.Windows.Forms.CheckBox chkEnabled;

}
