/*
 * Floating design-time editor with a single Enabled check box for a ribbon item, tab or group.
 * LoadValues copies the component's Enabled value into the box with _editing set, so the resulting
 * CheckedChanged event does not write it back. Later toggles by the user are written through the
 * Enabled property descriptor.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Ribbon.Design
{
	internal class MiscFloatieEditor: FloatieFormBase
	{
		private System.ComponentModel.IContainer components;

		private Component _component;
		private bool _editing;

		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.CheckBox chkEnabled;

		public MiscFloatieEditor()
		{
			InitializeComponent();

			this.miscLabel.Text = C1.Win.C1Ribbon.Localization.Strings.MiscStrings.Miscellaneous;
			this.groupBox.Text = C1.Win.C1Ribbon.Localization.Strings.MiscStrings.Properties;
		}

		public MiscFloatieEditor(Component comp)
			: this()
		{
			this._component = comp;
		}

		protected override void LoadValues()
		{
			this._editing = true;
			if (this._component is RibbonItem)
			{
				this.chkEnabled.Checked = ((RibbonItem)this._component).Enabled;
			}
			else if (this._component is RibbonTab)
			{
				this.chkEnabled.Checked = ((RibbonTab)this._component).Enabled;
			}
			else if (this._component is RibbonGroup)
			{
				this.chkEnabled.Checked = ((RibbonGroup)this._component).Enabled;
			}
			this._editing = false;
		}

		/// <summary>
		/// Only InvalidOperationException from the write is caught and shown through the accessor's
		/// service; any other exception propagates.
		/// </summary>
		private void HandleEnabled(object sender, EventArgs e)
		{
			if (!this._editing)
			{
				PropertyDescriptor property = ComponentPropertyAccessor.GetProperty(this._component, "Enabled");
				try
				{
					property.SetValue(this._component, this.chkEnabled.Checked);
				}
				catch (InvalidOperationException ex)
				{
					ComponentPropertyAccessor.GetService().ShowError(ex);
				}
			}
		}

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
		/// The check box caption is set here rather than in the constructor with the other
		/// localized texts.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.miscPanel.SuspendLayout();
			this.miscGroupBox.SuspendLayout();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// miscPanel
			// 
			this.miscPanel.Size = new System.Drawing.Size(204, 19);
			// 
			// miscGroupBox
			// 
			this.miscGroupBox.Controls.Add(this.groupBox);
			this.miscGroupBox.Size = new System.Drawing.Size(204, 77);
			this.miscGroupBox.Controls.SetChildIndex(this.miscCloseButton, 0);
			this.miscGroupBox.Controls.SetChildIndex(this.groupBox, 0);
			// 
			// miscCloseButton
			// 
			this.miscCloseButton.Visible = false;
			// 
			// miscLabel
			// 
			this.miscLabel.Size = new System.Drawing.Size(186, 15);
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.chkEnabled);
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox.Location = new System.Drawing.Point(12, 6);
			this.groupBox.Name = "groupBox1";
			this.groupBox.Size = new System.Drawing.Size(178, 55);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkEnabled.Location = new System.Drawing.Point(26, 25);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(70, 18);
			this.chkEnabled.TabIndex = 1;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.HandleEnabled);
			// 
			// MiscFloatieEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(204, 96);
			this.Name = "MiscsFloatieForm";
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
