using System;
using System.ComponentModel;
using System.Windows.Forms;
namespace C1.Win.CalviNix.Design
{
	partial class NavBarMiscForm
	{
		private IContainer components;

		private GroupBox grpBehavior;
		private C1.Util.Design.ExternalEditorWrapper exwAnchor;
		private Label label1;
		private CheckBox chkVisible;
		private CheckBox chkEnabled;
		private Label label3;
		private NumericUpDown nudMinimumSize_Height;
		private Label label5;
		private NumericUpDown nudMaximumSize_Width;
		private Label label4;
		private NumericUpDown nudMinimumSize_Width;
		private Label label6;
		private Label label7;
		private NumericUpDown nudMaximumSize_Height;
		private Label label8;
		private Label label9;
		private GroupBox groupBox1;
		private CheckBox chkLocked;
		private CheckBox chkGenerateMember;
		private C1.Util.Design.ExternalEditorWrapper exwDock;
		private NumericUpDown nudDefaultButtonIndex;
		private NumericUpDown nudMaxStackButtons;
		private NumericUpDown nudStackButtonCount;
		private Label label2;
		private Label label11;
		private Label label14;

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.grpBehavior = new System.Windows.Forms.GroupBox();
			this.nudDefaultButtonIndex = new System.Windows.Forms.NumericUpDown();
			this.exwDock = new C1.Util.Design.ExternalEditorWrapper();
			this.nudMaxStackButtons = new System.Windows.Forms.NumericUpDown();
			this.exwAnchor = new C1.Util.Design.ExternalEditorWrapper();
			this.nudStackButtonCount = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.chkVisible = new System.Windows.Forms.CheckBox();
			this.label14 = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.nudMinimumSize_Height = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.nudMaximumSize_Width = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.nudMinimumSize_Width = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.nudMaximumSize_Height = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkLocked = new System.Windows.Forms.CheckBox();
			this.chkGenerateMember = new System.Windows.Forms.CheckBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.grpBehavior.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDefaultButtonIndex)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxStackButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudStackButtonCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Height)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Width)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Height)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(478, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.grpBehavior);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(478, 252);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.grpBehavior, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 235);
			this.toolTip1.SetToolTip(this.linkResetToDefault, "Reset all properties shown in this window to their default values");
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(460, 15);
			this.labFormCaption.Text = "Miscellaneous";
			this.labFormCaption.TabIndex = 0;
			// 
			// grpBehavior
			// 
			this.grpBehavior.Controls.Add(this.nudDefaultButtonIndex);
			this.grpBehavior.Controls.Add(this.exwDock);
			this.grpBehavior.Controls.Add(this.nudMaxStackButtons);
			this.grpBehavior.Controls.Add(this.exwAnchor);
			this.grpBehavior.Controls.Add(this.nudStackButtonCount);
			this.grpBehavior.Controls.Add(this.label2);
			this.grpBehavior.Controls.Add(this.label1);
			this.grpBehavior.Controls.Add(this.label11);
			this.grpBehavior.Controls.Add(this.chkVisible);
			this.grpBehavior.Controls.Add(this.label14);
			this.grpBehavior.Controls.Add(this.chkEnabled);
			this.grpBehavior.Controls.Add(this.label3);
			this.grpBehavior.Controls.Add(this.nudMinimumSize_Height);
			this.grpBehavior.Controls.Add(this.label5);
			this.grpBehavior.Controls.Add(this.nudMaximumSize_Width);
			this.grpBehavior.Controls.Add(this.label4);
			this.grpBehavior.Controls.Add(this.nudMinimumSize_Width);
			this.grpBehavior.Controls.Add(this.label6);
			this.grpBehavior.Controls.Add(this.label7);
			this.grpBehavior.Controls.Add(this.nudMaximumSize_Height);
			this.grpBehavior.Controls.Add(this.label8);
			this.grpBehavior.Controls.Add(this.label9);
			this.grpBehavior.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpBehavior.Location = new System.Drawing.Point(12, 6);
			this.grpBehavior.Name = "grpBehavior";
			this.grpBehavior.Size = new System.Drawing.Size(454, 176);
			this.grpBehavior.TabIndex = 0;
			this.grpBehavior.TabStop = false;
			this.grpBehavior.Text = "Behavior";
			// 
			// nudDefaultButtonIndex
			// 
			this.nudDefaultButtonIndex.Location = new System.Drawing.Point(399, 20);
			this.nudDefaultButtonIndex.Name = "nudDefaultButtonIndex";
			this.nudDefaultButtonIndex.Size = new System.Drawing.Size(49, 21);
			this.nudDefaultButtonIndex.TabIndex = 3;
			this.nudDefaultButtonIndex.ValueChanged += new System.EventHandler(this.nudDefaultButtonIndex_ValueChanged);
			// 
			// exwDock
			// 
			this.exwDock.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.exwDock.FormattingEnabled = true;
			this.exwDock.Location = new System.Drawing.Point(65, 128);
			this.exwDock.Name = "m_exwDock";
			this.exwDock.Size = new System.Drawing.Size(121, 22);
			this.exwDock.TabIndex = 17;
			this.exwDock.ValueChanged += new System.EventHandler(this.exwDock_ValueChanged);
			// 
			// nudMaxStackButtons
			// 
			this.nudMaxStackButtons.Location = new System.Drawing.Point(149, 47);
			this.nudMaxStackButtons.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.nudMaxStackButtons.Name = "nudMaxStackButtons";
			this.nudMaxStackButtons.Size = new System.Drawing.Size(60, 21);
			this.nudMaxStackButtons.TabIndex = 5;
			this.nudMaxStackButtons.ValueChanged += new System.EventHandler(this.nudMaxStackButtons_ValueChanged);
			// 
			// exwAnchor
			// 
			this.exwAnchor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.exwAnchor.FormattingEnabled = true;
			this.exwAnchor.Location = new System.Drawing.Point(272, 128);
			this.exwAnchor.Name = "m_exwAnchor";
			this.exwAnchor.Size = new System.Drawing.Size(176, 22);
			this.exwAnchor.TabIndex = 19;
			this.exwAnchor.ValueChanged += new System.EventHandler(this.exwAnchor_ValueChanged);
			// 
			// nudStackButtonCount
			// 
			this.nudStackButtonCount.Location = new System.Drawing.Point(149, 20);
			this.nudStackButtonCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
			this.nudStackButtonCount.Name = "nudStackButtonCount";
			this.nudStackButtonCount.Size = new System.Drawing.Size(60, 21);
			this.nudStackButtonCount.TabIndex = 1;
			this.nudStackButtonCount.ValueChanged += new System.EventHandler(this.nudStackButtonCount_ValueChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(218, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(175, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Default button index:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(192, 131);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 13);
			this.label1.TabIndex = 18;
			this.label1.Text = "Anchor:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(6, 49);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(123, 13);
			this.label11.TabIndex = 4;
			this.label11.Text = "Maximum stack buttons:";
			// 
			// chkVisible
			// 
			this.chkVisible.AutoSize = true;
			this.chkVisible.Location = new System.Drawing.Point(149, 156);
			this.chkVisible.Name = "m_chkVisible";
			this.chkVisible.Size = new System.Drawing.Size(55, 17);
			this.chkVisible.TabIndex = 21;
			this.chkVisible.Text = "Visible";
			this.chkVisible.UseVisualStyleBackColor = true;
			this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(6, 22);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(102, 13);
			this.label14.TabIndex = 0;
			this.label14.Text = "Stack button count:";
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(9, 156);
			this.chkEnabled.Name = "m_chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(64, 17);
			this.chkEnabled.TabIndex = 20;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 131);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(34, 13);
			this.label3.TabIndex = 16;
			this.label3.Text = "Dock:";
			// 
			// nudMinimumSize_Height
			// 
			this.nudMinimumSize_Height.Location = new System.Drawing.Point(272, 74);
			this.nudMinimumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMinimumSize_Height.Name = "m_nudMinimumSize_Height";
			this.nudMinimumSize_Height.Size = new System.Drawing.Size(60, 21);
			this.nudMinimumSize_Height.TabIndex = 10;
			this.nudMinimumSize_Height.ValueChanged += new System.EventHandler(this.nudMinimumSize_Height_ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(215, 76);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(51, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Height:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudMaximumSize_Width
			// 
			this.nudMaximumSize_Width.Location = new System.Drawing.Point(149, 101);
			this.nudMaximumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMaximumSize_Width.Name = "m_nudMaximumSize_Width";
			this.nudMaximumSize_Width.Size = new System.Drawing.Size(60, 21);
			this.nudMaximumSize_Width.TabIndex = 13;
			this.nudMaximumSize_Width.ValueChanged += new System.EventHandler(this.nudMaximumSize_Width_ValueChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(104, 76);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(39, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "Width:";
			// 
			// nudMinimumSize_Width
			// 
			this.nudMinimumSize_Width.Location = new System.Drawing.Point(149, 74);
			this.nudMinimumSize_Width.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMinimumSize_Width.Name = "m_nudMinimumSize_Width";
			this.nudMinimumSize_Width.Size = new System.Drawing.Size(60, 21);
			this.nudMinimumSize_Width.TabIndex = 8;
			this.nudMinimumSize_Width.ValueChanged += new System.EventHandler(this.nudMinimumSize_Width_ValueChanged);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(104, 103);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(39, 13);
			this.label6.TabIndex = 12;
			this.label6.Text = "Width:";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(6, 76);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 13);
			this.label7.TabIndex = 6;
			this.label7.Text = "Minimum size:";
			// 
			// nudMaximumSize_Height
			// 
			this.nudMaximumSize_Height.Location = new System.Drawing.Point(272, 101);
			this.nudMaximumSize_Height.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudMaximumSize_Height.Name = "m_nudMaximumSize_Height";
			this.nudMaximumSize_Height.Size = new System.Drawing.Size(60, 21);
			this.nudMaximumSize_Height.TabIndex = 15;
			this.nudMaximumSize_Height.ValueChanged += new System.EventHandler(this.nudMaximumSize_Height_ValueChanged);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(215, 103);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(51, 13);
			this.label8.TabIndex = 14;
			this.label8.Text = "Height:";
			this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(6, 103);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(76, 13);
			this.label9.TabIndex = 11;
			this.label9.Text = "Maximum size:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkLocked);
			this.groupBox1.Controls.Add(this.chkGenerateMember);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 188);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(454, 44);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Design";
			// 
			// chkLocked
			// 
			this.chkLocked.AutoSize = true;
			this.chkLocked.Location = new System.Drawing.Point(149, 20);
			this.chkLocked.Name = "m_chkLocked";
			this.chkLocked.Size = new System.Drawing.Size(59, 17);
			this.chkLocked.TabIndex = 1;
			this.chkLocked.Text = "Locked";
			this.chkLocked.UseVisualStyleBackColor = true;
			this.chkLocked.CheckedChanged += new System.EventHandler(this.chkLocked_CheckedChanged);
			// 
			// chkGenerateMember
			// 
			this.chkGenerateMember.AutoSize = true;
			this.chkGenerateMember.Location = new System.Drawing.Point(9, 20);
			this.chkGenerateMember.Name = "m_chkGenerateMember";
			this.chkGenerateMember.Size = new System.Drawing.Size(112, 17);
			this.chkGenerateMember.TabIndex = 0;
			this.chkGenerateMember.Text = "Generate member";
			this.chkGenerateMember.UseVisualStyleBackColor = true;
			this.chkGenerateMember.CheckedChanged += new System.EventHandler(this.chkGenerateMember_CheckedChanged);
			// 
			// NavBarMiscForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(478, 271);
			this.Name = "NavBarMiscForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.grpBehavior.ResumeLayout(false);
			this.grpBehavior.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudDefaultButtonIndex)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxStackButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudStackButtonCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Height)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Width)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinimumSize_Width)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaximumSize_Height)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
