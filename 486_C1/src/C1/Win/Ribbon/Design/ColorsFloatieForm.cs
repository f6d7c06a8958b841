/*
 * A floatie for picking a colour scheme that edits the component's integer "Color" property
 * through a drop-down list whose item index is the stored value. For a C1Ribbon the list stays
 * empty, so no entry can show as selected. The caption is fixed text without the site name, and
 * the reset link is hidden, although reset support is still reported through CanResetValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591 // disable "WARNING CS1591: Missing XML comment"

namespace C1.Win.Ribbon.Design
{
	internal class ColorsFloatieForm : BaseFloatieForm
	{
		private bool _internalChange = false;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbRibbonStyle;

		#region ctor
		public ColorsFloatieForm()
		{
			InitializeComponent();
			label1.Text = Localization.DesignStrings.MiscStrings.ColorScheme;
		}

		/// <summary>
		/// For a C1Ribbon the list is left empty, so RefreshControlsValues can select nothing.
		/// </summary>
		public ColorsFloatieForm(System.ComponentModel.Component component): this()
		{
			_component = component;
			if (component is C1Ribbon)
				return;

			cbRibbonStyle.Items.AddRange(new object[] { "Blue", "Cyan", "Green", "Orange", "Red", "Violet", "Yellow" });
		}

		/// <summary>
		/// Replaces the base caption outright, so no site-name prefix is added.
		/// </summary>
		internal override void InitCaption()
		{
			labFormCaption.Text = Localization.DesignStrings.MiscStrings.ContextualColor;
		}

		#endregion

		#region refresh
		/// <summary>
		/// The flag stops the selection change from writing the same value back; a value outside
		/// the list (a C1Ribbon's list is empty) leaves no item selected.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			_internalChange = true;
			// The property value is unboxed directly as an int.
			int index = (int)GetValue("Color");
			cbRibbonStyle.SelectedIndex = index < cbRibbonStyle.Items.Count ? index : -1;
			_internalChange = false;
		}

		protected override bool RefreshControlsState()
		{
			return CanResetValue("Color");
		}

		protected override void ResetValuesToDefault()
		{
			ResetValue("Color");
		}
		#endregion

		#region event handlers

		private void cbRibbonStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
				SetValue("Color", cbRibbonStyle.SelectedIndex);
		}
		#endregion

		#region misc
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region designer
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbRibbonStyle = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(256, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(256, 76);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 112);
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(238, 15);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbRibbonStyle);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(11, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(231, 57);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// cbRibbonStyle
			// 
			this.cbRibbonStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRibbonStyle.Location = new System.Drawing.Point(90, 20);
			this.cbRibbonStyle.Name = "cbRibbonStyle";
			this.cbRibbonStyle.Size = new System.Drawing.Size(128, 21);
			this.cbRibbonStyle.TabIndex = 4;
			this.cbRibbonStyle.SelectedIndexChanged += new System.EventHandler(this.cbRibbonStyle_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 13);
			this.label1.TabIndex = 3;
			// 
			// ColorsFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(256, 95);
			this.Name = "ColorsFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
