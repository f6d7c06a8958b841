/*
 * Edits a ribbon track bar from a floating form. LoadPropertyValues copies eight numeric
 * properties and Enabled into the controls while the loading flag holds back the change handlers.
 * Enabled is written back as soon as its box changes. Every numeric box shares one set of handlers
 * that only mark the form dirty. ApplyValues then writes all numeric values together on Enter, on
 * validation of a box or on deactivation of the form, and afterwards reloads the controls so they
 * show what the item actually holds.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Ribbon.Localization;

internal class TrackBarEditorForm : FloatieFormBase
{
	private C1.Win.Ribbon.RibbonTrackBar item;
	/// <summary>
	/// True while LoadPropertyValues fills the controls, so ValuesChanged and
	/// chkEnabled_CheckedChanged ignore the events it raises.
	/// </summary>
	private bool loading;
	/// <summary>
	/// Set by any numeric box change and cleared by ApplyValues; Enter, Validated and deactivation
	/// apply only when it is set.
	/// </summary>
	private bool dirty;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.CheckBox chkEnabled;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.NumericUpDown maximumUpDown;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.NumericUpDown minimumUpDown;
	private System.Windows.Forms.NumericUpDown valueUpDown;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.NumericUpDown tickUpDown;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.NumericUpDown stepUpDown;
	private System.Windows.Forms.Label label4;
	private NumericUpDown widthUpDown;
	private Label label8;
	private NumericUpDown intervalUpDown;
	private Label label7;
	private NumericUpDown delayUpDown;
	private Label label6;

	public TrackBarEditorForm() : base()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

		// Localization
		this.captionLabel.Text = DesignStrings.MiscStrings.Miscellaneous;
	}

	public TrackBarEditorForm(C1.Win.Ribbon.RibbonTrackBar item)
		: this()
	{
		this.item = item;
	}

	/// <summary>
	/// Each NumericUpDown rejects a Value outside its own Minimum and Maximum, so the item's values
	/// must fit the ranges set in InitializeComponent.
	/// </summary>
	protected override void LoadPropertyValues()
	{
		this.loading = true;

		this.minimumUpDown.Value = this.item.Minimum;
		this.maximumUpDown.Value = this.item.Maximum;
		this.valueUpDown.Value = this.item.Value;
		this.stepUpDown.Value = this.item.StepFrequency;
		this.tickUpDown.Value = this.item.TickFrequency;
		this.widthUpDown.Value = this.item.Width;
		this.delayUpDown.Value = this.item.ButtonPressDelay;
		this.intervalUpDown.Value = this.item.ButtonPressInterval;

		this.chkEnabled.Checked = this.item.Enabled;

		this.loading = false;
	}
	

	/// <summary>
	/// Shared ValueChanged handler for all eight numeric boxes.
	/// </summary>
	private void ValuesChanged(object sender, EventArgs e)
	{
		if (!this.loading)
			this.dirty = true;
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

	private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
	{
		if (this.dirty && e.KeyChar == '\r')
		{
			ApplyValues();
			e.Handled = true;
		}
	}

	private void TextBox_Validated(object sender, EventArgs e)
	{
		if (this.dirty) 
			ApplyValues();
	}


	private void ApplyValues()
	{
		this.dirty = false;

		int minimum = (int)this.minimumUpDown.Value;
		int maximum = (int)this.maximumUpDown.Value;
		int value = (int)this.valueUpDown.Value;

		// Repairs the range before writing: with minimum 10, maximum 5 and value 20, maximum
		// becomes 10 and then value is clamped down to 10.
		if (maximum < minimum)
			maximum = minimum;
		if (value < minimum)
			value = minimum;
		if (value > maximum)
			value = maximum;

		try
		{
			// Written in the order Minimum, Maximum, Value. If any write throws, the writes after
			// it are skipped and the exception goes to the host's error service.
			this.host.GetProperty(this.item, "Minimum").SetValue(this.item, minimum);
			this.host.GetProperty(this.item, "Maximum").SetValue(this.item, maximum);
			this.host.GetProperty(this.item, "Value").SetValue(this.item, value);
			this.host.GetProperty(this.item, "StepFrequency").SetValue(this.item, (int)this.stepUpDown.Value);
			this.host.GetProperty(this.item, "TickFrequency").SetValue(this.item, (int)this.tickUpDown.Value);
			this.host.GetProperty(this.item, "Width").SetValue(this.item, (int)this.widthUpDown.Value);
			this.host.GetProperty(this.item, "ButtonPressDelay").SetValue(this.item, (int)this.delayUpDown.Value);
			this.host.GetProperty(this.item, "ButtonPressInterval").SetValue(this.item, (int)this.intervalUpDown.Value);
		}
		catch (Exception ex)
		{
			this.host.ErrorService.ShowError(ex);
		}

		// Reloads the controls from the item so they show the clamped or rejected values; the
		// loading flag keeps this reload from marking the form dirty again.
		LoadPropertyValues();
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
		this.widthUpDown = new System.Windows.Forms.NumericUpDown();
		this.label8 = new System.Windows.Forms.Label();
		this.intervalUpDown = new System.Windows.Forms.NumericUpDown();
		this.label7 = new System.Windows.Forms.Label();
		this.delayUpDown = new System.Windows.Forms.NumericUpDown();
		this.label6 = new System.Windows.Forms.Label();
		this.tickUpDown = new System.Windows.Forms.NumericUpDown();
		this.label5 = new System.Windows.Forms.Label();
		this.stepUpDown = new System.Windows.Forms.NumericUpDown();
		this.label4 = new System.Windows.Forms.Label();
		this.valueUpDown = new System.Windows.Forms.NumericUpDown();
		this.label3 = new System.Windows.Forms.Label();
		this.maximumUpDown = new System.Windows.Forms.NumericUpDown();
		this.label2 = new System.Windows.Forms.Label();
		this.minimumUpDown = new System.Windows.Forms.NumericUpDown();
		this.label1 = new System.Windows.Forms.Label();
		this.chkEnabled = new System.Windows.Forms.CheckBox();
		this.captionPanel.SuspendLayout();
		this.contentPanel.SuspendLayout();
		this.groupBox1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.delayUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.tickUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.stepUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.maximumUpDown)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.minimumUpDown)).BeginInit();
		this.SuspendLayout();
		this.captionPanel.Size = new System.Drawing.Size(346, 19);
		this.contentPanel.Controls.Add(this.groupBox1);
		this.contentPanel.Size = new System.Drawing.Size(346, 191);
		this.contentPanel.TabIndex = 0;
		this.contentPanel.Controls.SetChildIndex(this.resetLink, 0);
		this.contentPanel.Controls.SetChildIndex(this.groupBox1, 0);
		this.resetLink.Visible = false;
		this.captionLabel.Size = new System.Drawing.Size(328, 15);
		this.captionLabel.TabIndex = 0;
		this.groupBox1.Controls.Add(this.widthUpDown);
		this.groupBox1.Controls.Add(this.label8);
		this.groupBox1.Controls.Add(this.intervalUpDown);
		this.groupBox1.Controls.Add(this.label7);
		this.groupBox1.Controls.Add(this.delayUpDown);
		this.groupBox1.Controls.Add(this.label6);
		this.groupBox1.Controls.Add(this.tickUpDown);
		this.groupBox1.Controls.Add(this.label5);
		this.groupBox1.Controls.Add(this.stepUpDown);
		this.groupBox1.Controls.Add(this.label4);
		this.groupBox1.Controls.Add(this.valueUpDown);
		this.groupBox1.Controls.Add(this.label3);
		this.groupBox1.Controls.Add(this.maximumUpDown);
		this.groupBox1.Controls.Add(this.label2);
		this.groupBox1.Controls.Add(this.minimumUpDown);
		this.groupBox1.Controls.Add(this.label1);
		this.groupBox1.Controls.Add(this.chkEnabled);
		this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.groupBox1.Location = new System.Drawing.Point(12, 6);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(321, 174);
		this.groupBox1.TabIndex = 0;
		this.groupBox1.TabStop = false;
		this.widthUpDown.Location = new System.Drawing.Point(227, 84);
		this.widthUpDown.Maximum = new decimal(new int[] {
        1000,
        0,
        0,
        0});
		this.widthUpDown.Name = "widthUpDown";
		this.widthUpDown.Size = new System.Drawing.Size(80, 21);
		this.widthUpDown.TabIndex = 11;
		this.widthUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.widthUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.widthUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label8.AutoSize = true;
		this.label8.Location = new System.Drawing.Point(224, 68);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size(39, 13);
		this.label8.TabIndex = 10;
		this.label8.Text = "Width:";
		this.intervalUpDown.Location = new System.Drawing.Point(119, 139);
		this.intervalUpDown.Maximum = new decimal(new int[] {
        10000,
        0,
        0,
        0});
		this.intervalUpDown.Name = "intervalUpDown";
		this.intervalUpDown.Size = new System.Drawing.Size(80, 21);
		this.intervalUpDown.TabIndex = 15;
		this.intervalUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.intervalUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.intervalUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label7.AutoSize = true;
		this.label7.Location = new System.Drawing.Point(116, 123);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(107, 13);
		this.label7.TabIndex = 14;
		this.label7.Text = "ButtonPressInterval:";
		this.delayUpDown.Location = new System.Drawing.Point(11, 139);
		this.delayUpDown.Maximum = new decimal(new int[] {
        10000,
        0,
        0,
        0});
		this.delayUpDown.Name = "delayUpDown";
		this.delayUpDown.Size = new System.Drawing.Size(80, 21);
		this.delayUpDown.TabIndex = 13;
		this.delayUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.delayUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.delayUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label6.AutoSize = true;
		this.label6.Location = new System.Drawing.Point(8, 123);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(96, 13);
		this.label6.TabIndex = 12;
		this.label6.Text = "ButtonPressDelay:";
		this.tickUpDown.Location = new System.Drawing.Point(119, 84);
		this.tickUpDown.Maximum = new decimal(new int[] {
        1000000000,
        0,
        0,
        0});
		this.tickUpDown.Minimum = new decimal(new int[] {
        1000000000,
        0,
        0,
        -2147483648});
		this.tickUpDown.Name = "tickUpDown";
		this.tickUpDown.Size = new System.Drawing.Size(80, 21);
		this.tickUpDown.TabIndex = 9;
		this.tickUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.tickUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.tickUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label5.AutoSize = true;
		this.label5.Location = new System.Drawing.Point(116, 68);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(80, 13);
		this.label5.TabIndex = 8;
		this.label5.Text = "TickFrequency:";
		this.stepUpDown.Location = new System.Drawing.Point(11, 84);
		this.stepUpDown.Maximum = new decimal(new int[] {
        1000000000,
        0,
        0,
        0});
		this.stepUpDown.Minimum = new decimal(new int[] {
        1000000000,
        0,
        0,
        -2147483648});
		this.stepUpDown.Name = "stepUpDown";
		this.stepUpDown.Size = new System.Drawing.Size(80, 21);
		this.stepUpDown.TabIndex = 7;
		this.stepUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.stepUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.stepUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(8, 68);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(84, 13);
		this.label4.TabIndex = 6;
		this.label4.Text = "StepFrequency:";
		this.valueUpDown.Location = new System.Drawing.Point(227, 29);
		this.valueUpDown.Maximum = new decimal(new int[] {
        1000000000,
        0,
        0,
        0});
		this.valueUpDown.Minimum = new decimal(new int[] {
        1000000000,
        0,
        0,
        -2147483648});
		this.valueUpDown.Name = "valueUpDown";
		this.valueUpDown.Size = new System.Drawing.Size(80, 21);
		this.valueUpDown.TabIndex = 5;
		this.valueUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.valueUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.valueUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(224, 13);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(37, 13);
		this.label3.TabIndex = 4;
		this.label3.Text = "Value:";
		this.maximumUpDown.Location = new System.Drawing.Point(119, 29);
		this.maximumUpDown.Maximum = new decimal(new int[] {
        1000000000,
        0,
        0,
        0});
		this.maximumUpDown.Minimum = new decimal(new int[] {
        1000000000,
        0,
        0,
        -2147483648});
		this.maximumUpDown.Name = "maximumUpDown";
		this.maximumUpDown.Size = new System.Drawing.Size(80, 21);
		this.maximumUpDown.TabIndex = 3;
		this.maximumUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.maximumUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.maximumUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(116, 13);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(55, 13);
		this.label2.TabIndex = 2;
		this.label2.Text = "Maximum:";
		this.minimumUpDown.Location = new System.Drawing.Point(11, 29);
		this.minimumUpDown.Maximum = new decimal(new int[] {
        1000000000,
        0,
        0,
        0});
		this.minimumUpDown.Minimum = new decimal(new int[] {
        1000000000,
        0,
        0,
        -2147483648});
		this.minimumUpDown.Name = "minimumUpDown";
		this.minimumUpDown.Size = new System.Drawing.Size(80, 21);
		this.minimumUpDown.TabIndex = 1;
		this.minimumUpDown.ValueChanged += new System.EventHandler(this.ValuesChanged);
		this.minimumUpDown.Validated += new System.EventHandler(this.TextBox_Validated);
		this.minimumUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TextBox_KeyPress);
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(8, 13);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(51, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Minimum:";
		this.chkEnabled.AutoSize = true;
		this.chkEnabled.Location = new System.Drawing.Point(237, 143);
		this.chkEnabled.Name = "chkEnabled";
		this.chkEnabled.Size = new System.Drawing.Size(64, 17);
		this.chkEnabled.TabIndex = 16;
		this.chkEnabled.Text = "Enabled";
		this.chkEnabled.UseVisualStyleBackColor = true;
		this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(346, 210);
		this.Name = "TrackBarFloatieForm";
		this.captionPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.delayUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.tickUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.stepUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.maximumUpDown)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.minimumUpDown)).EndInit();
		this.ResumeLayout(false);
	}
	#endregion
}
