/*
 * Floating editor for the foreground and background colors of one built-in preview toolbar item.
 * Both color pickers write through _setPropertyValue as soon as their value changes. Each Reset
 * link clears its own property, and the reset-to-default link clears both. RefreshControlsValues
 * loads the pickers from the item, and RefreshControlsState enables each reset control only while
 * _shouldSerializeProperty reports a non-default value. All property access goes through helpers
 * of ToolBarItemBaseForm, using the _itemInfo set by the second constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design;
using C1.Util.Design.Floaties;
using C1.FenleVel;
using System.Reflection;
using C1PrintPreviewControl = C1.Win.FenleVel.C1PrintPreviewControl;

namespace C1.Win.FenleVel.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class ToolBarItemColorForm : ToolBarItemBaseForm
	{
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private Label label2;
		private Label label1;
        private ColorPicker m_cpikForeColor;
        private ColorPicker m_cpikBackColor;
		private LinkLabel m_lnkResetBackColor;
		private LinkLabel m_lnkResetForeColor;

        public ToolBarItemColorForm()
        {
            InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imageColor;
			// Localization runs here, before the itemInfo constructor formats the caption. A
			// localized caption must therefore keep its {0} placeholder.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, this.GetType());
        }

		public ToolBarItemColorForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo) : this()
		{
			_itemInfo = itemInfo;
			// Fills the "{0} - Color" caption with the item's preview action name.
			m_lblFormCaption.Text = string.Format(m_lblFormCaption.Text, _itemInfo.PreviewAction.ToString());
		}

		protected override void ResetToDefault()
        {
			_resetProperty("ForeColor");
			_resetProperty("BackColor");
        }

        protected override void RefreshControlsState()
        {
			base.RefreshControlsState();
			// The general reset link is enabled when either color is non-default. Each per-color
			// link only looks at its own property.
			m_lblResetToDefault.Enabled = _shouldSerializeProperty("ForeColor") || _shouldSerializeProperty("BackColor");
			m_lnkResetForeColor.Enabled = _shouldSerializeProperty("ForeColor");
			m_lnkResetBackColor.Enabled = _shouldSerializeProperty("BackColor");
        }

        protected override void RefreshControlsValues()
        {
			base.RefreshControlsValues();
			m_cpikForeColor.Value = _itemInfo.Item.ForeColor;
			m_cpikBackColor.Value = _itemInfo.Item.BackColor;
        }



        private void m_cpikForeColor_ValueChanged(object sender, EventArgs e)
        {
			_setPropertyValue("ForeColor", m_cpikForeColor.Value);
        }

        private void m_cpikBackColor_ValueChanged(object sender, EventArgs e)
        {
			_setPropertyValue("BackColor", m_cpikBackColor.Value);
        }

        private void m_lnkResetForeColor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
			_resetProperty("ForeColor");
        }

        private void m_lnkResetBackColor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
			_resetProperty("BackColor");
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_lnkResetBackColor = new System.Windows.Forms.LinkLabel();
			this.m_lnkResetForeColor = new System.Windows.Forms.LinkLabel();
			this.m_cpikBackColor = new C1.Util.Design.ColorPicker();
			this.m_cpikForeColor = new C1.Util.Design.ColorPicker();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.Location = new System.Drawing.Point(3, 112);
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(318, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.groupBox1);
			this.m_pnlContent.Size = new System.Drawing.Size(318, 133);
			this.m_pnlContent.TabIndex = 0;
			this.m_pnlContent.Controls.SetChildIndex(this.m_lblResetToDefault, 0);
			this.m_pnlContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(278, 17);
			this.m_lblFormCaption.Text = "{0} - Color";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_lnkResetBackColor);
			this.groupBox1.Controls.Add(this.m_lnkResetForeColor);
			this.groupBox1.Controls.Add(this.m_cpikBackColor);
			this.groupBox1.Controls.Add(this.m_cpikForeColor);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(11, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(295, 103);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Color";
			// 
			// m_lnkResetBackColor
			// 
			this.m_lnkResetBackColor.AutoSize = true;
			this.m_lnkResetBackColor.Location = new System.Drawing.Point(123, 83);
			this.m_lnkResetBackColor.Name = "m_lnkResetBackColor";
			this.m_lnkResetBackColor.Size = new System.Drawing.Size(35, 13);
			this.m_lnkResetBackColor.TabIndex = 5;
			this.m_lnkResetBackColor.TabStop = true;
			this.m_lnkResetBackColor.Text = "Reset";
			this.m_lnkResetBackColor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkResetBackColor_LinkClicked);
			// 
			// m_lnkResetForeColor
			// 
			this.m_lnkResetForeColor.AutoSize = true;
			this.m_lnkResetForeColor.Location = new System.Drawing.Point(123, 43);
			this.m_lnkResetForeColor.Name = "m_lnkResetForeColor";
			this.m_lnkResetForeColor.Size = new System.Drawing.Size(35, 13);
			this.m_lnkResetForeColor.TabIndex = 2;
			this.m_lnkResetForeColor.TabStop = true;
			this.m_lnkResetForeColor.Text = "Reset";
			this.m_lnkResetForeColor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkResetForeColor_LinkClicked);
			// 
			// m_cpikBackColor
			// 
			this.m_cpikBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpikBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpikBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpikBackColor.FormattingEnabled = true;
			this.m_cpikBackColor.Location = new System.Drawing.Point(126, 59);
			this.m_cpikBackColor.Name = "m_cpikBackColor";
			this.m_cpikBackColor.Size = new System.Drawing.Size(163, 21);
			this.m_cpikBackColor.TabIndex = 4;
			this.m_cpikBackColor.ValueChanged += new System.EventHandler(this.m_cpikBackColor_ValueChanged);
			// 
			// m_cpikForeColor
			// 
			this.m_cpikForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpikForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpikForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpikForeColor.FormattingEnabled = true;
			this.m_cpikForeColor.Location = new System.Drawing.Point(126, 19);
			this.m_cpikForeColor.Name = "m_cpikForeColor";
			this.m_cpikForeColor.Size = new System.Drawing.Size(163, 21);
			this.m_cpikForeColor.TabIndex = 1;
			this.m_cpikForeColor.ValueChanged += new System.EventHandler(this.m_cpikForeColor_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(94, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Background color:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 22);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Foreground color:";
			// 
			// ToolBarItemColorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(318, 156);
			this.Name = "ToolBarItemColorForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

        }
        #endregion
	}
}
