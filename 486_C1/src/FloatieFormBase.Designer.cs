using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;

partial class FloatieFormBase
{
	private void InitializeComponent()
	{
		this.captionPanel = new System.Windows.Forms.Panel();
		this.captionLabel = new System.Windows.Forms.Label();
		this.btnClose = new System.Windows.Forms.Button();
		this.contentPanel = new System.Windows.Forms.Panel();
		this.resetLink = new System.Windows.Forms.LinkLabel();
		this.captionPanel.SuspendLayout();
		this.contentPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// panelCaption
		// 
		this.captionPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
		this.captionPanel.Controls.Add(this.captionLabel);
		this.captionPanel.Controls.Add(this.btnClose);
		this.captionPanel.Dock = System.Windows.Forms.DockStyle.Top;
		this.captionPanel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
		this.captionPanel.Location = new System.Drawing.Point(0, 0);
		this.captionPanel.Name = "panelCaption";
		this.captionPanel.Padding = new System.Windows.Forms.Padding(2);
		this.captionPanel.Size = new System.Drawing.Size(279, 19);
		this.captionPanel.TabIndex = 0;
		this.captionPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
		this.captionPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
		this.captionPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
		// 
		// labelFormCaption
		// 
		this.captionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.captionLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.captionLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
		this.captionLabel.Location = new System.Drawing.Point(2, 2);
		this.captionLabel.Name = "labFormCaption";
		this.captionLabel.Size = new System.Drawing.Size(261, 15);
		this.captionLabel.TabIndex = 2;
		this.captionLabel.Text = "FormCaption";
		this.captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.captionLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
		this.captionLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
		this.captionLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
		// 
		// btnClose
		// 
		this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
		this.btnClose.FlatAppearance.BorderSize = 0;
		this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.btnClose.Location = new System.Drawing.Point(263, 2);
		this.btnClose.Name = "btnClose";
		this.btnClose.Size = new System.Drawing.Size(14, 15);
		this.btnClose.TabIndex = 0;
		this.btnClose.TabStop = false;
		this.btnClose.UseVisualStyleBackColor = false;
		this.btnClose.MouseLeave += new System.EventHandler(this.OnCloseBtnMouseLeave);
		this.btnClose.Click += new System.EventHandler(this.OnBtnClickClick);
		this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnCloseBtnMouseDown);
		this.btnClose.MouseEnter += new System.EventHandler(this.OnCloseBtnMouseEnter);
		this.btnClose.Paint += new System.Windows.Forms.PaintEventHandler(this.OnCloseBtnPaint);
		this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnCloseBtnMouseUp);
		// 
		// panelContent
		// 
		this.contentPanel.Controls.Add(this.resetLink);
		this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.contentPanel.Location = new System.Drawing.Point(0, 19);
		this.contentPanel.Name = "panelContent";
		this.contentPanel.Size = new System.Drawing.Size(279, 239);
		this.contentPanel.TabIndex = 1;
		// 
		// linkResetToDefault
		// 
		this.resetLink.AutoSize = true;
		this.resetLink.Location = new System.Drawing.Point(3, 222);
		this.resetLink.Name = "linkResetToDefault";
		this.resetLink.Size = new System.Drawing.Size(137, 13);
		this.resetLink.TabIndex = 2;
		this.resetLink.TabStop = true;
		this.resetLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnResetLinkClicked);
		// 
		// FloatieFormBase
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(279, 258);
		this.Controls.Add(this.contentPanel);
		this.Controls.Add(this.captionPanel);
		this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "BaseFloatieForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		this.Text = "BaseFloatieForm";
		this.captionPanel.ResumeLayout(false);
		this.contentPanel.ResumeLayout(false);
		this.contentPanel.PerformLayout();
		this.ResumeLayout(false);

	}
}
