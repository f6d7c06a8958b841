/*
 * Provides a small design-time editor for one RibbonToggleButton, with a text box for
 * ToggleGroupName and check boxes for CanDepress, Pressed and Enabled. RefreshControlsValues
 * copies the button's values into the controls while _internalChange is set, so the change
 * handlers ignore those updates. Each check box change is written at once through a property
 * descriptor from _sh. Group name edits only set _changed and are committed later, on Enter, on
 * validation or when the form deactivates. The name box and CanDepress are disabled while the
 * button is hosted in a toggle group.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.Ribbon.Design
{
    /// <summary>
    /// Represents floatie form with properties relevant for RibbonToggleButton.
    /// </summary>
    internal class ToggleButtonFloatieForm : BaseFloatieForm
    {
        private RibbonToggleButton _toggleButton;
        /// <summary>
        /// Set while RefreshControlsValues fills the controls, so their change events do not write
        /// values back to the button.
        /// </summary>
        private bool _internalChange;

        /// <summary>
        /// True when the group name text has been edited but not yet written to the button;
        /// UpdateToggleGroupName clears it.
        /// </summary>
        private bool _changed;

        private IContainer components;
        private GroupBox groupBox1;
        private CheckBox chkEnabled;
        private CheckBox chkPressed;
        private CheckBox chkCanDepress;
        private Label label1;
        private TextBox txtToggleGroupName;

        public ToggleButtonFloatieForm()
        {
            InitializeComponent();
            labFormCaption.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.Miscellaneous;
            groupBox1.Text = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings.Properties;
        }

        public ToggleButtonFloatieForm(RibbonToggleButton toggleButton)
            : this()
        {
            // RefreshControlsValues reads this button, so the parameterless constructor alone
            // leaves the form without a target.
            _toggleButton = toggleButton;
        }

        protected override void RefreshControlsValues()
        {
            _internalChange = true;
            txtToggleGroupName.Text = _toggleButton.ToggleGroupName;
            chkCanDepress.Checked = _toggleButton.CanDepress;
            chkPressed.Checked = _toggleButton.Pressed;
            chkEnabled.Checked = _toggleButton.Enabled;
            if (_toggleButton.HostedInToggleGroup)
            {
                txtToggleGroupName.Enabled = false;
                chkCanDepress.Enabled = false;
            }
            else
            {
                txtToggleGroupName.Enabled = true;
                chkCanDepress.Enabled = true;
            }
            _internalChange = false;
        }

        private void txtToggleGroupName_TextChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
                _changed = true;
        }

        private void chkCanDepress_CheckedChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
                _sh.GetDescriptor(_toggleButton, "CanDepress").SetValue(_toggleButton, chkCanDepress.Checked);
        }

        private void chkPressed_CheckedChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
                _sh.GetDescriptor(_toggleButton, "Pressed").SetValue(_toggleButton, chkPressed.Checked);
        }

        private void chkEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
                _sh.GetDescriptor(_toggleButton, "Enabled").SetValue(_toggleButton, chkEnabled.Checked);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            if (_changed)
                UpdateToggleGroupName();
            base.OnDeactivate(e);
        }

        private void txtToggleGroupName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter commits a pending name and is marked handled; with no pending change the key
            // passes through untouched.
            if (_changed && e.KeyChar == '\r')
            {
                UpdateToggleGroupName();
                e.Handled = true;
            }
        }

        private void txtToggleGroupName_Validated(object sender, EventArgs e)
        {
            if (_changed)
                UpdateToggleGroupName();
        }

        private void UpdateToggleGroupName()
        {
            // Cleared before writing, so a following Validated or OnDeactivate call does not write
            // the same text again.
            _changed = false;
            _sh.GetDescriptor(_toggleButton, "ToggleGroupName").SetValue(_toggleButton, txtToggleGroupName.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new GroupBox();
            this.txtToggleGroupName = new TextBox();
            this.label1 = new Label();
            this.chkCanDepress = new CheckBox();
            this.chkPressed = new CheckBox();
            this.chkEnabled = new CheckBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new Size(224, 19);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Size = new Size(224, 139);
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Visible = false;
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new Size(206, 15);
            this.labFormCaption.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtToggleGroupName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.chkCanDepress);
            this.groupBox1.Controls.Add(this.chkPressed);
            this.groupBox1.Controls.Add(this.chkEnabled);
            this.groupBox1.FlatStyle = FlatStyle.System;
            this.groupBox1.Location = new Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(200, 121);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // txtToggleGroupName
            // 
            this.txtToggleGroupName.Location = new Point(13, 33);
            this.txtToggleGroupName.Name = "txtToggleGroupName";
            this.txtToggleGroupName.Size = new Size(172, 21);
            this.txtToggleGroupName.TabIndex = 1;
            this.txtToggleGroupName.TextChanged += new EventHandler(this.txtToggleGroupName_TextChanged);
            this.txtToggleGroupName.Validated += new EventHandler(this.txtToggleGroupName_Validated);
            this.txtToggleGroupName.KeyPress += new KeyPressEventHandler(this.txtToggleGroupName_KeyPress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 17);
            this.label1.Name = "label1";
            this.label1.Size = new Size(99, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "ToggleGroupName:";
            // 
            // chkCanDepress
            // 
            this.chkCanDepress.AutoSize = true;
            this.chkCanDepress.Location = new Point(13, 71);
            this.chkCanDepress.Name = "chkCanDepress";
            this.chkCanDepress.Size = new Size(84, 17);
            this.chkCanDepress.TabIndex = 2;
            this.chkCanDepress.Text = "CanDepress";
            this.chkCanDepress.UseVisualStyleBackColor = true;
            this.chkCanDepress.CheckedChanged += new EventHandler(this.chkCanDepress_CheckedChanged);
            // 
            // chkPressed
            // 
            this.chkPressed.AutoSize = true;
            this.chkPressed.Location = new Point(13, 94);
            this.chkPressed.Name = "chkPressed";
            this.chkPressed.Size = new Size(64, 17);
            this.chkPressed.TabIndex = 3;
            this.chkPressed.Text = "Pressed";
            this.chkPressed.UseVisualStyleBackColor = true;
            this.chkPressed.CheckedChanged += new EventHandler(this.chkPressed_CheckedChanged);
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new Point(121, 71);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new Size(64, 17);
            this.chkEnabled.TabIndex = 4;
            this.chkEnabled.Text = "Enabled";
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.CheckedChanged += new EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // ToggleButtonFloatieForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(224, 158);
            this.Name = "ToggleButtonFloatieForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
