namespace C1.Win.Ribbon.Design
{
    partial class ButtonImageFloatieForm
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.smallPresetImageCombo = new System.Windows.Forms.ComboBox();
            this.largePresetImageCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnLarge = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnSmall = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(400, 19);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.groupBox2);
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Size = new System.Drawing.Size(400, 183);
            this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
            this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
            // 
            // linkResetToDefault
            // 
            this.linkResetToDefault.Visible = false;
            // 
            // labFormCaption
            // 
            this.labFormCaption.Size = new System.Drawing.Size(382, 15);
            this.labFormCaption.TabIndex = 0;
            // 
            // smallPresetImageCombo
            // 
            this.smallPresetImageCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.smallPresetImageCombo.DropDownHeight = 266;
            this.smallPresetImageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.smallPresetImageCombo.IntegralHeight = false;
            this.smallPresetImageCombo.ItemHeight = 22;
            this.smallPresetImageCombo.Location = new System.Drawing.Point(112, 26);
            this.smallPresetImageCombo.Name = "smallPresetImageCombo";
            this.smallPresetImageCombo.Size = new System.Drawing.Size(172, 28);
            this.smallPresetImageCombo.TabIndex = 3;
            this.smallPresetImageCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.smallPresetImageCombo_DrawItem);
            this.smallPresetImageCombo.SelectedIndexChanged += new System.EventHandler(this.smallPresetImageCombo_SelectedIndexChanged);
            // 
            // largePresetImageCombo
            // 
            this.largePresetImageCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.largePresetImageCombo.DropDownHeight = 266;
            this.largePresetImageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.largePresetImageCombo.IntegralHeight = false;
            this.largePresetImageCombo.ItemHeight = 22;
            this.largePresetImageCombo.Location = new System.Drawing.Point(112, 37);
            this.largePresetImageCombo.Name = "largePresetImageCombo";
            this.largePresetImageCombo.Size = new System.Drawing.Size(172, 28);
            this.largePresetImageCombo.TabIndex = 5;
            this.largePresetImageCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.largePresetImageCombo_DrawItem);
            this.largePresetImageCombo.SelectedIndexChanged += new System.EventHandler(this.largePresetImageCombo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(109, 17);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 13);
            this.label3.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(30, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 13);
            this.label1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnLarge);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.largePresetImageCombo);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(10, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(379, 87);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // btnLarge
            // 
            this.btnLarge.AutoSize = true;
            this.btnLarge.Location = new System.Drawing.Point(299, 37);
            this.btnLarge.Name = "btnLarge";
            this.btnLarge.Size = new System.Drawing.Size(61, 23);
            this.btnLarge.TabIndex = 11;
            this.btnLarge.UseVisualStyleBackColor = true;
            this.btnLarge.Click += new System.EventHandler(this.btnLarge_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(36, 37);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 34);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnSmall);
            this.groupBox2.Controls.Add(this.pictureBox2);
            this.groupBox2.Controls.Add(this.smallPresetImageCombo);
            this.groupBox2.Location = new System.Drawing.Point(10, 99);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(379, 74);
            this.groupBox2.TabIndex = 10;
            this.groupBox2.TabStop = false;
            // 
            // btnSmall
            // 
            this.btnSmall.AutoSize = true;
            this.btnSmall.Location = new System.Drawing.Point(299, 26);
            this.btnSmall.Name = "btnSmall";
            this.btnSmall.Size = new System.Drawing.Size(61, 23);
            this.btnSmall.TabIndex = 5;
            this.btnSmall.UseVisualStyleBackColor = true;
            this.btnSmall.Click += new System.EventHandler(this.btnSmall_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.White;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Location = new System.Drawing.Point(42, 33);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(18, 18);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            // 
            // ButtonImageFloatieForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 202);
            this.Name = "ButtonImageFloatieForm";
            this.Text = "HostPaddingFloatieForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox largePresetImageCombo;
        private System.Windows.Forms.ComboBox smallPresetImageCombo;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Button btnLarge;
        private System.Windows.Forms.Button btnSmall;
    }
}
