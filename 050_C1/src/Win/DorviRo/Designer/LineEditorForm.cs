/*
 * Edits a line's color, dash pattern and width through three picker buttons, with a preview button
 * on top. Each picker's Click handler invalidates the preview, and its Paint handler redraws a
 * horizontal line from the current settings. Clicking the preview closes the form, which may close
 * only while no picker has its own dialog open.
 */
using C1.Win.DorviRo;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	internal class LineEditorForm : PanelForm
	{
		private const int ButtonPenClipping = 6;

		private LinePatternButton btnLinePattern;
		private ColorPicker btnLineColor;
		private LineWidthButton btnLineWidth;
		private System.Windows.Forms.Button button1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		internal LineEditorForm(Control owner) : base(owner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The height is trimmed by one font height before the form is placed next to its
			// owner.
			Size = new Size(Size.Width, Size.Height - FontHeight);
			if (owner != null) Utils.PlaceForm(owner, this);
			AdjustDropDownControls();
			C1.Util.Localization.C1Localizer.LocalizeForm(this, components);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.btnLinePattern = new LinePatternButton();
			this.btnLineColor = new ColorPicker();
			this.btnLineWidth = new LineWidthButton();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnLinePattern
			// 
			this.btnLinePattern.Location = new System.Drawing.Point(8, 88);
			this.btnLinePattern.Name = "btnLinePattern";
			this.btnLinePattern.Size = new System.Drawing.Size(104, 23);
			this.btnLinePattern.TabIndex = 5;
			this.btnLinePattern.Text = "Pattern";
			this.btnLinePattern.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLinePattern.Value = null;
			this.btnLinePattern.Click += new System.EventHandler(this.btnLineColor_Click);
			// 
			// btnLineColor
			// 
			this.btnLineColor.Color = System.Drawing.Color.Red;
			this.btnLineColor.Location = new System.Drawing.Point(8, 56);
			this.btnLineColor.Name = "btnLineColor";
			this.btnLineColor.Size = new System.Drawing.Size(104, 23);
			this.btnLineColor.TabIndex = 3;
			this.btnLineColor.Text = "Color";
			this.btnLineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLineColor.Click += new System.EventHandler(this.btnLineColor_Click);
			// 
			// btnLineWidth
			// 
			this.btnLineWidth.Location = new System.Drawing.Point(8, 120);
			this.btnLineWidth.Name = "btnLineWidth";
			this.btnLineWidth.Size = new System.Drawing.Size(104, 23);
			this.btnLineWidth.TabIndex = 4;
			this.btnLineWidth.Text = "Width";
			this.btnLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLineWidth.Value = null;
			this.btnLineWidth.Click += new System.EventHandler(this.btnLineColor_Click);
			// 
			// button1
			// 
			this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.button1.Location = new System.Drawing.Point(8, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(104, 40);
			this.button1.TabIndex = 8;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button1.Paint += new System.Windows.Forms.PaintEventHandler(this.button1_Paint);
			// 
			// LineEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(120, 150);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.button1,
																																	this.btnLinePattern,
																																	this.btnLineColor,
																																	this.btnLineWidth});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(122, 152);
			this.Name = "LineEditorForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Clamps a pen width to the control's client height minus ButtonPenClipping; e.g. height
		/// 40 turns a width of 50 into 34, while 3 stays 3.
		/// </summary>
		internal static int LimitPen(Control ctrl, int width)
		{
			if (width > ctrl.ClientSize.Height - ButtonPenClipping)
				width = ctrl.ClientSize.Height - ButtonPenClipping;
			return width;
		}

		protected override bool CanClose
		{
			// Returns false while any of the three pickers is showing its own dialog.
			get { return !btnLineColor.IsDialog && !btnLinePattern.IsDialog && !btnLineWidth.IsDialog; }
		}

		private void btnLineColor_Click(object sender, System.EventArgs e)
		{
			button1.Invalidate();
		}
		public DialogResult ShowDialog()
		{
			return ShowDialogInternal();
		}
		private void button1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// A None pattern draws nothing, leaving the preview blank.
			if (LinePattern != LinePatternEnum.None)
			{
				int width = LimitPen(sender as Control, LineWidth);
				Pen pen = new Pen(LineColor, width);
				// The cast maps by numeric value, so LinePatternEnum members must share numbers
				// with their DashStyle.
				pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)LinePattern;
				int y = button1.ClientRectangle.Y + button1.ClientRectangle.Height / 2;
				e.Graphics.DrawLine(pen, button1.ClientRectangle.Left + 5, y, button1.ClientRectangle.Right - 5, y);
				pen.Dispose();

			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public System.Drawing.Color LineColor
		{
			get { return btnLineColor.Color; }
			set { btnLineColor.Color = value; }
		}

		public int LineWidth
		{
			// Unboxes Value as int, so a value must be set before reading.
			get { return (int)btnLineWidth.Value; }
			set { btnLineWidth.Value = value; }
		}

		public LinePatternEnum LinePattern
		{
			// A null picker value reads as None.
			get { return btnLinePattern.Value != null ? (LinePatternEnum)btnLinePattern.Value : LinePatternEnum.None; }
			set { btnLinePattern.Value = value; }
		}
	}
}
