using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.Design.Client.Editors.InputPanel
{
	partial class ImageAlignmentEditorUI
	{
		private global::System.ComponentModel.IContainer components;
		private AlignmentRadioButton BottomRight;
		private AlignmentRadioButton BottomCenter;
		private AlignmentRadioButton BottomLeft;
		private AlignmentRadioButton MiddleRight;
		private AlignmentRadioButton MiddleCenter;
		private AlignmentRadioButton MiddleLeft;
		private AlignmentRadioButton TopRight;
		private AlignmentRadioButton TopCenter;
		private AlignmentRadioButton TopLeft;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			BottomRight = new AlignmentRadioButton(this);
			BottomCenter = new AlignmentRadioButton(this);
			BottomLeft = new AlignmentRadioButton(this);
			MiddleRight = new AlignmentRadioButton(this);
			MiddleCenter = new AlignmentRadioButton(this);
			MiddleLeft = new AlignmentRadioButton(this);
			TopRight = new AlignmentRadioButton(this);
			TopCenter = new AlignmentRadioButton(this);
			TopLeft = new AlignmentRadioButton(this);
			SuspendLayout();
			// 
			// BottomRight
			// 
			BottomRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			BottomRight.Appearance = Appearance.Button;
			BottomRight.Location = new Point(82, 86);
			BottomRight.Name = "BottomRight";
			BottomRight.Size = new Size(30, 30);
			BottomRight.TabIndex = 8;
			BottomRight.TabStop = true;
			BottomRight.Tag = 8;
			BottomRight.UseVisualStyleBackColor = true;
			// 
			// BottomCenter
			// 
			BottomCenter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			BottomCenter.Appearance = Appearance.Button;
			BottomCenter.Location = new Point(45, 86);
			BottomCenter.Name = "BottomCenter";
			BottomCenter.Size = new Size(30, 30);
			BottomCenter.TabIndex = 7;
			BottomCenter.TabStop = true;
			BottomCenter.Tag = 7;
			BottomCenter.UseVisualStyleBackColor = true;
			// 
			// BottomLeft
			// 
			BottomLeft.Appearance = Appearance.Button;
			BottomLeft.Location = new Point(7, 86);
			BottomLeft.Name = "BottomLeft";
			BottomLeft.Size = new Size(30, 30);
			BottomLeft.TabIndex = 6;
			BottomLeft.TabStop = true;
			BottomLeft.Tag = 6;
			BottomLeft.UseVisualStyleBackColor = true;
			// 
			// MiddleRight
			// 
			MiddleRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			MiddleRight.Appearance = Appearance.Button;
			MiddleRight.Location = new Point(82, 49);
			MiddleRight.Name = "MiddleRight";
			MiddleRight.Size = new Size(30, 30);
			MiddleRight.TabIndex = 5;
			MiddleRight.TabStop = true;
			MiddleRight.Tag = 5;
			MiddleRight.UseVisualStyleBackColor = true;
			// 
			// MiddleCenter
			// 
			MiddleCenter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			MiddleCenter.Appearance = Appearance.Button;
			MiddleCenter.Location = new Point(45, 49);
			MiddleCenter.Name = "MiddleCenter";
			MiddleCenter.Size = new Size(30, 30);
			MiddleCenter.TabIndex = 4;
			MiddleCenter.TabStop = true;
			MiddleCenter.Tag = 4;
			MiddleCenter.UseVisualStyleBackColor = true;
			// 
			// MiddleLeft
			// 
			MiddleLeft.Appearance = Appearance.Button;
			MiddleLeft.Location = new Point(7, 49);
			MiddleLeft.Name = "MiddleLeft";
			MiddleLeft.Size = new Size(30, 30);
			MiddleLeft.TabIndex = 3;
			MiddleLeft.TabStop = true;
			MiddleLeft.Tag = 3;
			MiddleLeft.UseVisualStyleBackColor = true;
			// 
			// TopRight
			// 
			TopRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			TopRight.Appearance = Appearance.Button;
			TopRight.Location = new Point(82, 11);
			TopRight.Name = "TopRight";
			TopRight.Size = new Size(30, 30);
			TopRight.TabIndex = 2;
			TopRight.TabStop = true;
			TopRight.Tag = 2;
			TopRight.UseVisualStyleBackColor = true;
			// 
			// TopCenter
			// 
			TopCenter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			TopCenter.Appearance = Appearance.Button;
			TopCenter.Location = new Point(45, 11);
			TopCenter.Name = "TopCenter";
			TopCenter.Size = new Size(30, 30);
			TopCenter.TabIndex = 1;
			TopCenter.TabStop = true;
			TopCenter.Tag = 1;
			TopCenter.UseVisualStyleBackColor = true;
			// 
			// TopLeft
			// 
			TopLeft.Appearance = Appearance.Button;
			TopLeft.Location = new Point(7, 11);
			TopLeft.Name = "TopLeft";
			TopLeft.Size = new Size(30, 30);
			TopLeft.TabIndex = 0;
			TopLeft.TabStop = true;
			TopLeft.Tag = 0;
			TopLeft.UseVisualStyleBackColor = true;
			// 
			// ImageAlignmentEditorUI
			// 
			Controls.Add(BottomRight);
			Controls.Add(BottomCenter);
			Controls.Add(BottomLeft);
			Controls.Add(MiddleRight);
			Controls.Add(MiddleCenter);
			Controls.Add(MiddleLeft);
			Controls.Add(TopRight);
			Controls.Add(TopCenter);
			Controls.Add(TopLeft);
			Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point);
			Name = "ImageAlignmentEditorUI";
			Size = new Size(120, 125);
			ResumeLayout(false);
		}
	}
}
