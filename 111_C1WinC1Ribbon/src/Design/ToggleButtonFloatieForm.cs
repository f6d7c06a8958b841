/*
 * Floating design panel for editing a ribbon toggle button. LoadValues copies the button's toggle
 * group name, CanDepress, Pressed and Enabled into the controls. Each checkbox change is written
 * straight back through ComponentPropertyAccessor. The group name is buffered: typing only sets a
 * dirty flag, and the text is applied on Enter, on validation, or when the form deactivates. The
 * updating flag stops write-back while LoadValues fills the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace C1.Win.C1Ribbon.Design
{
    internal class ToggleButtonFloatieForm : FloatieFormBase
    {
        RibbonToggleButton button;
        /// <summary>
        /// updating is true only inside LoadValues, so the change handlers ignore programmatic
        /// assignments; groupNameChanged marks group name text not yet applied.
        /// </summary>
        bool updating, groupNameChanged;

        System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpProperties;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.CheckBox chkPressed;
        private System.Windows.Forms.CheckBox chkCanDepress;
        private System.Windows.Forms.Label lblToggleGroupName;
        private System.Windows.Forms.TextBox txtToggleGroupName;

        public ToggleButtonFloatieForm()
        {
            InitializeComponent();
            miscLabel.Text = C1.Win.C1Ribbon.Localization.Strings.MiscStrings.Miscellaneous;
            grpProperties.Text = C1.Win.C1Ribbon.Localization.Strings.MiscStrings.Properties;
        }
        /// <summary>
        /// LoadValues reads button, so the form must be built through this constructor; with the
        /// parameterless one, button stays null.
        /// </summary>
        public ToggleButtonFloatieForm(RibbonToggleButton button)
            : this()
        {
            this.button = button;
        }
        protected override void LoadValues()
        {
            updating = true;
            txtToggleGroupName.Text = button.ToggleGroupName;
            chkCanDepress.Checked = button.CanDepress;
            chkPressed.Checked = button.Pressed;
            chkEnabled.Checked = button.Enabled;
            // When the button is hosted in a toggle group, the name and CanDepress fields are
            // locked, leaving only Pressed and Enabled editable.
            if (button.HostedInToggleGroup)
            {
                txtToggleGroupName.Enabled = false;
                chkCanDepress.Enabled = false;
            }
            else
            {
                txtToggleGroupName.Enabled = true;
                chkCanDepress.Enabled = true;
            }
            updating = false;
        }

        void txtToggleGroupName_TextChanged(object sender, System.EventArgs e)
        {
            if (!updating)
                groupNameChanged = true;
        }
        void chkCanDepress_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!updating)
            {
                // Checkbox edits apply at once, unlike the group name, which waits for a commit
                // event.
                var p = ComponentPropertyAccessor.GetProperty(button, "CanDepress");
                p.SetValue(button, chkCanDepress.Checked);
            }
        }
        void chkPressed_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!updating)
            {
                var p = ComponentPropertyAccessor.GetProperty(button, "Pressed");
                p.SetValue(button, chkPressed.Checked);
            }
        }
        void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!updating)
            {
                var p = ComponentPropertyAccessor.GetProperty(button, "Enabled");
                p.SetValue(button, chkEnabled.Checked);
            }
        }
        protected override void OnDeactivate(System.EventArgs e)
        {
            // Applies pending text that was never confirmed with Enter or by leaving the box,
            // before the form loses activation.
            if (groupNameChanged)
                ApplyToggleGroupName();

            base.OnDeactivate(e);
        }
        void txtToggleGroupName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (groupNameChanged)
            {
                // Only Enter commits; marking it handled stops further default processing of that
                // key.
                if (e.KeyChar == '\r')
                {
                    ApplyToggleGroupName();
                    e.Handled = true;
                }
            }
        }
        private void txtToggleGroupName_Validated(object sender, System.EventArgs e)
        {
            if (groupNameChanged)
                ApplyToggleGroupName();
        }
        private void ApplyToggleGroupName()
        {
            // The flag is cleared first, so a later Validated or deactivate after an Enter commit
            // does not set the same text again.
            groupNameChanged = false;
            var p = ComponentPropertyAccessor.GetProperty(button, "ToggleGroupName");
            p.SetValue(button, txtToggleGroupName.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls; grpProperties goes into the base form's miscGroupBox, whose close
        /// button is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpProperties = new System.Windows.Forms.GroupBox();
            this.txtToggleGroupName = new System.Windows.Forms.TextBox();
            this.lblToggleGroupName = new System.Windows.Forms.Label();
            this.chkCanDepress = new System.Windows.Forms.CheckBox();
            this.chkPressed = new System.Windows.Forms.CheckBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.miscPanel.SuspendLayout();
            this.miscGroupBox.SuspendLayout();
            this.grpProperties.SuspendLayout();
            this.SuspendLayout();
            // 
            // bxc
            // 
            this.miscPanel.Size = new System.Drawing.Size(224, 19);
            // 
            // bxd
            // 
            this.miscGroupBox.Controls.Add(this.grpProperties);
            this.miscGroupBox.Size = new System.Drawing.Size(224, 139);
            this.miscGroupBox.Controls.SetChildIndex(this.miscCloseButton, 0);
            this.miscGroupBox.Controls.SetChildIndex(this.grpProperties, 0);
            // 
            // bxe
            // 
            this.miscCloseButton.Visible = false;
            // 
            // bxf
            // 
            this.miscLabel.Size = new System.Drawing.Size(206, 15);
            this.miscLabel.TabIndex = 1;
            // 
            // grpProperties
            // 
            this.grpProperties.Controls.Add(this.txtToggleGroupName);
            this.grpProperties.Controls.Add(this.lblToggleGroupName);
            this.grpProperties.Controls.Add(this.chkCanDepress);
            this.grpProperties.Controls.Add(this.chkPressed);
            this.grpProperties.Controls.Add(this.chkEnabled);
            this.grpProperties.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpProperties.Location = new System.Drawing.Point(12, 6);
            this.grpProperties.Name = "groupBox1";
            this.grpProperties.Size = new System.Drawing.Size(200, 121);
            this.grpProperties.TabIndex = 0;
            this.grpProperties.TabStop = false;
            // 
            // txtToggleGroupName
            // 
            this.txtToggleGroupName.Location = new System.Drawing.Point(13, 33);
            this.txtToggleGroupName.Name = "txtToggleGroupName";
            this.txtToggleGroupName.Size = new System.Drawing.Size(172, 21);
            this.txtToggleGroupName.TabIndex = 1;
            this.txtToggleGroupName.TextChanged += new System.EventHandler(this.txtToggleGroupName_TextChanged);
            this.txtToggleGroupName.Validated += new System.EventHandler(this.txtToggleGroupName_Validated);
            this.txtToggleGroupName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToggleGroupName_KeyPress);
            // 
            // lblToggleGroupName
            // 
            this.lblToggleGroupName.AutoSize = true;
            this.lblToggleGroupName.Location = new System.Drawing.Point(10, 17);
            this.lblToggleGroupName.Name = "label1";
            this.lblToggleGroupName.Size = new System.Drawing.Size(99, 13);
            this.lblToggleGroupName.TabIndex = 0;
            this.lblToggleGroupName.Text = "ToggleGroupName:";
            // 
            // chkCanDepress
            // 
            this.chkCanDepress.AutoSize = true;
            this.chkCanDepress.Location = new System.Drawing.Point(13, 71);
            this.chkCanDepress.Name = "chkCanDepress";
            this.chkCanDepress.Size = new System.Drawing.Size(84, 17);
            this.chkCanDepress.TabIndex = 2;
            this.chkCanDepress.Text = "CanDepress";
            this.chkCanDepress.UseVisualStyleBackColor = true;
            this.chkCanDepress.CheckedChanged += new System.EventHandler(this.chkCanDepress_CheckedChanged);
            // 
            // chkPressed
            // 
            this.chkPressed.AutoSize = true;
            this.chkPressed.Location = new System.Drawing.Point(13, 94);
            this.chkPressed.Name = "chkPressed";
            this.chkPressed.Size = new System.Drawing.Size(64, 17);
            this.chkPressed.TabIndex = 3;
            this.chkPressed.Text = "Pressed";
            this.chkPressed.UseVisualStyleBackColor = true;
            this.chkPressed.CheckedChanged += new System.EventHandler(this.chkPressed_CheckedChanged);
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
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // ToggleButtonFloatieForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 158);
            this.Name = "ToggleButtonFloatieForm";
            this.miscPanel.ResumeLayout(false);
            this.miscGroupBox.ResumeLayout(false);
            this.miscGroupBox.PerformLayout();
            this.grpProperties.ResumeLayout(false);
            this.grpProperties.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
