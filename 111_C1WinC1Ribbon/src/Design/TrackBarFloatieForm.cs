/*
 * A floating design-time editor for a RibbonTrackBar. LoadValues copies the bar's range, value,
 * step and tick frequencies, width, button-press timing and Enabled state into the controls. Edits
 * in the spin boxes only mark the form dirty. ApplyValues then writes them all back through
 * ComponentPropertyAccessor when Enter is pressed, a spin box is validated, or the form
 * deactivates. Enabled is the exception and is written as soon as the checkbox changes.
 */
using System;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
  internal class TrackBarFloatieForm : FloatieFormBase
	{
		private RibbonTrackBar trackBar;
		/// <summary>
		/// True only while LoadValues fills the controls, so the change handlers ignore those
		/// programmatic updates.
		/// </summary>
		private bool loading;
		/// <summary>
		/// Set by any spin-box change made by the user; ApplyValues clears it.
		/// </summary>
		private bool isDirty;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.CheckBox enabledCheckBox;
		private System.Windows.Forms.Label minimumLabel;
		private System.Windows.Forms.NumericUpDown valueUpDown;
		private System.Windows.Forms.Label valueLabel;
		private System.Windows.Forms.NumericUpDown maximumUpDown;
		private System.Windows.Forms.Label maximumLabel;
		private System.Windows.Forms.NumericUpDown minimumUpDown;
		private System.Windows.Forms.NumericUpDown tickUpDown;
		private System.Windows.Forms.Label tickLabel;
		private System.Windows.Forms.NumericUpDown stepUpDown;
		private System.Windows.Forms.Label stepLabel;
		private System.Windows.Forms.NumericUpDown intervalUpDown;
		private System.Windows.Forms.Label intervalLabel;
		private System.Windows.Forms.NumericUpDown delayUpDown;
		private System.Windows.Forms.Label delayLabel;
		private System.Windows.Forms.NumericUpDown widthUpDown;
		private System.Windows.Forms.Label widthLabel;

		public TrackBarFloatieForm()
		{
			this.InitializeComponent();
			this.miscLabel.Text = Strings.MiscStrings.Miscellaneous;
		}

		/// <summary>
		/// The stored bar is what LoadValues reads and ApplyValues writes.
		/// </summary>
		public TrackBarFloatieForm(RibbonTrackBar trackBar)
			: this()
		{
			this.trackBar = trackBar;
		}

		protected override void LoadValues()
		{
			this.loading = true;
			this.minimumUpDown.Value = (decimal) this.trackBar.Minimum;
			this.maximumUpDown.Value = (decimal) this.trackBar.Maximum;
			this.valueUpDown.Value = (decimal) this.trackBar.Value;
			this.stepUpDown.Value = (decimal) this.trackBar.StepFrequency;
			this.tickUpDown.Value = (decimal) this.trackBar.TickFrequency;
			this.widthUpDown.Value = (decimal) this.trackBar.Width;
			this.delayUpDown.Value = (decimal) this.trackBar.ButtonPressDelay;
			this.intervalUpDown.Value = (decimal) this.trackBar.ButtonPressInterval;
			this.enabledCheckBox.Checked = this.trackBar.Enabled;
			this.loading = false;
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			if (!this.loading)
			{
				this.isDirty = true;
			}
		}

		/// <summary>
		/// Enabled bypasses isDirty and is applied to the bar immediately.
		/// </summary>
		private void OnEnabledCheckedChanged(object sender, EventArgs e)
		{
			if (!this.loading)
			{
				ComponentPropertyAccessor.GetProperty(this.trackBar, "Enabled").SetValue(this.trackBar, this.enabledCheckBox.Checked);
			}
		}

		/// <summary>
		/// Pending edits are committed when focus leaves the floatie, even without Enter or
		/// validation.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if (this.isDirty)
			{
				this.ApplyValues();
			}
			base.OnDeactivate(e);
		}

		private void OnUpDownKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only Enter with pending edits applies them; Handled stops further processing of that
			// key.
			if (this.isDirty && e.KeyChar == '\r')
			{
				this.ApplyValues();
				e.Handled = true;
			}
		}

		private void OnUpDownValidated(object sender, EventArgs e)
		{
			if (this.isDirty)
			{
				this.ApplyValues();
			}
		}

		private void ApplyValues()
		{
			// Cleared first, so a write that throws is not retried on the next Validated or
			// deactivation.
			this.isDirty = false;
			int minimum = (int)this.minimumUpDown.Value;
			int maximum = (int)this.maximumUpDown.Value;
			int current = (int)this.valueUpDown.Value;
			// Clamps so that minimum <= current <= maximum before writing. For example, minimum
			// 10, maximum 5 and value 20 become maximum 10 and value 10.
			if (maximum < minimum)
			{
				maximum = minimum;
			}
			if (current < minimum)
			{
				current = minimum;
			}
			if (current > maximum)
			{
				current = maximum;
			}
			try
			{
				// The writes run in a fixed order. If one throws, the remaining writes are skipped
				// and the error is shown instead.
				ComponentPropertyAccessor.GetProperty(this.trackBar, "Minimum").SetValue(this.trackBar, minimum);
				ComponentPropertyAccessor.GetProperty(this.trackBar, "Maximum").SetValue(this.trackBar, maximum);
				ComponentPropertyAccessor.GetProperty(this.trackBar, "Value").SetValue(this.trackBar, current);
				ComponentPropertyAccessor.GetProperty(this.trackBar, "StepFrequency").SetValue(this.trackBar, (int)this.stepUpDown.Value);
				ComponentPropertyAccessor.GetProperty(this.trackBar, "TickFrequency").SetValue(this.trackBar, (int)this.tickUpDown.Value);
				ComponentPropertyAccessor.GetProperty(this.trackBar, "Width").SetValue(this.trackBar, (int)this.widthUpDown.Value);
				ComponentPropertyAccessor.GetProperty(this.trackBar, "ButtonPressDelay").SetValue(this.trackBar, (int)this.delayUpDown.Value);
				ComponentPropertyAccessor.GetProperty(this.trackBar, "ButtonPressInterval").SetValue(this.trackBar, (int)this.intervalUpDown.Value);
			}
			catch (Exception ex)
			{
				ComponentPropertyAccessor.GetService().ShowError(ex);
			}
			// Reloads so the controls show what the bar actually holds after clamping or a failed
			// write.
			this.LoadValues();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Minimum, maximum, value, step and tick accept ±1,000,000,000. Width accepts 0–1000, and
		/// delay and interval accept 0–10000. Every spin box routes ValueChanged, Validated and
		/// KeyPress to the shared handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.widthUpDown = new System.Windows.Forms.NumericUpDown();
			this.widthLabel = new System.Windows.Forms.Label();
			this.intervalUpDown = new System.Windows.Forms.NumericUpDown();
			this.intervalLabel = new System.Windows.Forms.Label();
			this.delayUpDown = new System.Windows.Forms.NumericUpDown();
			this.delayLabel = new System.Windows.Forms.Label();
			this.tickUpDown = new System.Windows.Forms.NumericUpDown();
			this.tickLabel = new System.Windows.Forms.Label();
			this.stepUpDown = new System.Windows.Forms.NumericUpDown();
			this.stepLabel = new System.Windows.Forms.Label();
			this.valueUpDown = new System.Windows.Forms.NumericUpDown();
			this.valueLabel = new System.Windows.Forms.Label();
			this.maximumUpDown = new System.Windows.Forms.NumericUpDown();
			this.maximumLabel = new System.Windows.Forms.Label();
			this.minimumUpDown = new System.Windows.Forms.NumericUpDown();
			this.minimumLabel = new System.Windows.Forms.Label();
			this.enabledCheckBox = new System.Windows.Forms.CheckBox();
			this.miscPanel.SuspendLayout();
			this.miscGroupBox.SuspendLayout();
			this.groupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.widthUpDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.intervalUpDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.delayUpDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.tickUpDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.stepUpDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.valueUpDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.maximumUpDown).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.minimumUpDown).BeginInit();
			this.SuspendLayout();
			base.miscPanel.Size = new System.Drawing.Size(346, 19);
			base.miscGroupBox.Controls.Add(this.groupBox);
			base.miscGroupBox.Size = new System.Drawing.Size(346, 191);
			base.miscGroupBox.TabIndex = 0;
			base.miscGroupBox.Controls.SetChildIndex(base.miscCloseButton, 0);
			base.miscGroupBox.Controls.SetChildIndex(this.groupBox, 0);
			base.miscCloseButton.Visible = false;
			base.miscLabel.Size = new System.Drawing.Size(328, 15);
			base.miscLabel.TabIndex = 0;
			this.groupBox.Controls.Add(this.widthUpDown);
			this.groupBox.Controls.Add(this.widthLabel);
			this.groupBox.Controls.Add(this.intervalUpDown);
			this.groupBox.Controls.Add(this.intervalLabel);
			this.groupBox.Controls.Add(this.delayUpDown);
			this.groupBox.Controls.Add(this.delayLabel);
			this.groupBox.Controls.Add(this.tickUpDown);
			this.groupBox.Controls.Add(this.tickLabel);
			this.groupBox.Controls.Add(this.stepUpDown);
			this.groupBox.Controls.Add(this.stepLabel);
			this.groupBox.Controls.Add(this.valueUpDown);
			this.groupBox.Controls.Add(this.valueLabel);
			this.groupBox.Controls.Add(this.maximumUpDown);
			this.groupBox.Controls.Add(this.maximumLabel);
			this.groupBox.Controls.Add(this.minimumUpDown);
			this.groupBox.Controls.Add(this.minimumLabel);
			this.groupBox.Controls.Add(this.enabledCheckBox);
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox.Location = new System.Drawing.Point(12, 6);
			this.groupBox.Name = "groupBox1";
			this.groupBox.Size = new System.Drawing.Size(321, 174);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.widthUpDown.Location = new System.Drawing.Point(227, 84);
			this.widthUpDown.Maximum = new decimal(new int[]
			{
				1000,
				0,
				0,
				0
			});
			this.widthUpDown.Name = "widthUpDown";
			this.widthUpDown.Size = new System.Drawing.Size(80, 21);
			this.widthUpDown.TabIndex = 11;
			this.widthUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.widthUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.widthUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.widthLabel.AutoSize = true;
			this.widthLabel.Location = new System.Drawing.Point(224, 68);
			this.widthLabel.Name = "label8";
			this.widthLabel.Size = new System.Drawing.Size(39, 13);
			this.widthLabel.TabIndex = 10;
			this.widthLabel.Text = "Width:";
			this.intervalUpDown.Location = new System.Drawing.Point(119, 139);
			this.intervalUpDown.Maximum = new decimal(new int[]
			{
				10000,
				0,
				0,
				0
			});
			this.intervalUpDown.Name = "intervalUpDown";
			this.intervalUpDown.Size = new System.Drawing.Size(80, 21);
			this.intervalUpDown.TabIndex = 15;
			this.intervalUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.intervalUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.intervalUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.intervalLabel.AutoSize = true;
			this.intervalLabel.Location = new System.Drawing.Point(116, 123);
			this.intervalLabel.Name = "label7";
			this.intervalLabel.Size = new System.Drawing.Size(107, 13);
			this.intervalLabel.TabIndex = 14;
			this.intervalLabel.Text = "ButtonPressInterval:";
			this.delayUpDown.Location = new System.Drawing.Point(11, 139);
			this.delayUpDown.Maximum = new decimal(new int[]
			{
				10000,
				0,
				0,
				0
			});
			this.delayUpDown.Name = "delayUpDown";
			this.delayUpDown.Size = new System.Drawing.Size(80, 21);
			this.delayUpDown.TabIndex = 13;
			this.delayUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.delayUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.delayUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.delayLabel.AutoSize = true;
			this.delayLabel.Location = new System.Drawing.Point(8, 123);
			this.delayLabel.Name = "label6";
			this.delayLabel.Size = new System.Drawing.Size(96, 13);
			this.delayLabel.TabIndex = 12;
			this.delayLabel.Text = "ButtonPressDelay:";
			this.tickUpDown.Location = new System.Drawing.Point(119, 84);
			this.tickUpDown.Maximum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				0
			});
			this.tickUpDown.Minimum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				-2147483648
			});
			this.tickUpDown.Name = "tickUpDown";
			this.tickUpDown.Size = new System.Drawing.Size(80, 21);
			this.tickUpDown.TabIndex = 9;
			this.tickUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.tickUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.tickUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.tickLabel.AutoSize = true;
			this.tickLabel.Location = new System.Drawing.Point(116, 68);
			this.tickLabel.Name = "label5";
			this.tickLabel.Size = new System.Drawing.Size(80, 13);
			this.tickLabel.TabIndex = 8;
			this.tickLabel.Text = "TickFrequency:";
			this.stepUpDown.Location = new System.Drawing.Point(11, 84);
			this.stepUpDown.Maximum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				0
			});
			this.stepUpDown.Minimum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				-2147483648
			});
			this.stepUpDown.Name = "stepUpDown";
			this.stepUpDown.Size = new System.Drawing.Size(80, 21);
			this.stepUpDown.TabIndex = 7;
			this.stepUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.stepUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.stepUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.stepLabel.AutoSize = true;
			this.stepLabel.Location = new System.Drawing.Point(8, 68);
			this.stepLabel.Name = "label4";
			this.stepLabel.Size = new System.Drawing.Size(84, 13);
			this.stepLabel.TabIndex = 6;
			this.stepLabel.Text = "StepFrequency:";
			this.valueUpDown.Location = new System.Drawing.Point(227, 29);
			this.valueUpDown.Maximum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				0
			});
			this.valueUpDown.Minimum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				-2147483648
			});
			this.valueUpDown.Name = "valueUpDown";
			this.valueUpDown.Size = new System.Drawing.Size(80, 21);
			this.valueUpDown.TabIndex = 5;
			this.valueUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.valueUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.valueUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.valueLabel.AutoSize = true;
			this.valueLabel.Location = new System.Drawing.Point(224, 13);
			this.valueLabel.Name = "label3";
			this.valueLabel.Size = new System.Drawing.Size(37, 13);
			this.valueLabel.TabIndex = 4;
			this.valueLabel.Text = "Value:";
			this.maximumUpDown.Location = new System.Drawing.Point(119, 29);
			this.maximumUpDown.Maximum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				0
			});
			this.maximumUpDown.Minimum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				-2147483648
			});
			this.maximumUpDown.Name = "maximumUpDown";
			this.maximumUpDown.Size = new System.Drawing.Size(80, 21);
			this.maximumUpDown.TabIndex = 3;
			this.maximumUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.maximumUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.maximumUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.maximumLabel.AutoSize = true;
			this.maximumLabel.Location = new System.Drawing.Point(116, 13);
			this.maximumLabel.Name = "label2";
			this.maximumLabel.Size = new System.Drawing.Size(55, 13);
			this.maximumLabel.TabIndex = 2;
			this.maximumLabel.Text = "Maximum:";
			this.minimumUpDown.Location = new System.Drawing.Point(11, 29);
			this.minimumUpDown.Maximum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				0
			});
			this.minimumUpDown.Minimum = new decimal(new int[]
			{
				1000000000,
				0,
				0,
				-2147483648
			});
			this.minimumUpDown.Name = "minimumUpDown";
			this.minimumUpDown.Size = new System.Drawing.Size(80, 21);
			this.minimumUpDown.TabIndex = 1;
			this.minimumUpDown.ValueChanged += new System.EventHandler(this.OnValueChanged);
			this.minimumUpDown.Validated += new System.EventHandler(this.OnUpDownValidated);
			this.minimumUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnUpDownKeyPress);
			this.minimumLabel.AutoSize = true;
			this.minimumLabel.Location = new System.Drawing.Point(8, 13);
			this.minimumLabel.Name = "label1";
			this.minimumLabel.Size = new System.Drawing.Size(51, 13);
			this.minimumLabel.TabIndex = 0;
			this.minimumLabel.Text = "Minimum:";
			this.enabledCheckBox.AutoSize = true;
			this.enabledCheckBox.Location = new System.Drawing.Point(237, 143);
			this.enabledCheckBox.Name = "chkEnabled";
			this.enabledCheckBox.Size = new System.Drawing.Size(64, 17);
			this.enabledCheckBox.TabIndex = 16;
			this.enabledCheckBox.Text = "Enabled";
			this.enabledCheckBox.UseVisualStyleBackColor = true;
			this.enabledCheckBox.CheckedChanged += new System.EventHandler(this.OnEnabledCheckedChanged);
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(346, 210);
			this.Name = "TrackBarFloatieForm";
			base.miscPanel.ResumeLayout(false);
			base.miscGroupBox.ResumeLayout(false);
			base.miscGroupBox.PerformLayout();
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.widthUpDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.intervalUpDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.delayUpDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.tickUpDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.stepUpDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.valueUpDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.maximumUpDown).EndInit();
			((System.ComponentModel.ISupportInitialize)this.minimumUpDown).EndInit();
			this.ResumeLayout(false);
		}
	}
}
