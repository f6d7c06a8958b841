/*
 * Drop-down form that edits a line's color, dash pattern and width through three picker controls,
 * and previews the result on a sample button. The public properties read and write the pickers
 * directly rather than fields. Each picker's Click handler invalidates the sample, so OnPaint
 * redraws it from the current values. Clicking the sample closes the form. Callers set the three
 * properties, call ShowEditor, then read them back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.DorviRo.Designer
{
	internal class LineEditorForm : DropDownForm
	{
		private LinePatternComboBox btnLinePattern;
		private ValueEditor btnLineColor;
		private LineWidthComboBox btnLineWidth;
		private System.Windows.Forms.Button btnSample;
		private System.ComponentModel.Container components = null;

		// joined from 050_C1's copy: the line button's preview stroke is kept inside the button
		private const int ButtonPenClipping = 6;

		/// <summary>
		/// Caps a pen width so the stroke fits inside the control's client height less
		/// ButtonPenClipping: for a 23-pixel-high client, 20 becomes 17 while 10 stays 10.
		/// </summary>
		internal static int LimitPen(Control ctrl, int width)
		{
			if (width > ctrl.ClientSize.Height - ButtonPenClipping)
				width = ctrl.ClientSize.Height - ButtonPenClipping;
			return width;
		}

		internal LineEditorForm(Control c) : base(c)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// The height is cut by one font height before positioning, so the placement below c
			// uses the final size.
			Size = new Size(Size.Width, Size.Height-FontHeight);
			if(c!=null)
				ChartDesignerUtilities.PositionFormBelowControl(c,this);
			ApplyCaptionLayout();
			C1.Util.Localization.LocalizationManager.ApplyLocalization(this, this.components);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.btnLinePattern = new LinePatternComboBox();
			this.btnLineColor = new ValueEditor();
			this.btnLineWidth = new LineWidthComboBox();
			this.btnSample = new System.Windows.Forms.Button();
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
			this.btnLinePattern.SetSelectedValue(null);
			this.btnLinePattern.Click += new System.EventHandler(this.OnChange);
			// 
			// btnLineColor
			// 
			this.btnLineColor.Color1 = System.Drawing.Color.Red;
			this.btnLineColor.Location = new System.Drawing.Point(8, 56);
			this.btnLineColor.Name = "btnLineColor";
			this.btnLineColor.Size = new System.Drawing.Size(104, 23);
			this.btnLineColor.TabIndex = 3;
			this.btnLineColor.Text = "Color";
			this.btnLineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLineColor.Click += new System.EventHandler(this.OnChange);
			// 
			// btnLineWidth
			// 
			this.btnLineWidth.Location = new System.Drawing.Point(8, 120);
			this.btnLineWidth.Name = "btnLineWidth";
			this.btnLineWidth.Size = new System.Drawing.Size(104, 23);
			this.btnLineWidth.TabIndex = 4;
			this.btnLineWidth.Text = "Width";
			this.btnLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLineWidth.SetSelectedValue(null);
			this.btnLineWidth.Click += new System.EventHandler(this.OnChange);
			// 
			// btnSample
			// 
			this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSample.Location = new System.Drawing.Point(8, 8);
			this.btnSample.Name = "button1";
			this.btnSample.Size = new System.Drawing.Size(104, 40);
			this.btnSample.TabIndex = 8;
			this.btnSample.Click += new System.EventHandler(this.OnClose);
			this.btnSample.Paint += new PaintEventHandler(this.OnPaint);
			// 
			// LineEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(120, 150);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnSample,
																		  this.btnLinePattern,
																		  this.btnLineColor,
																		  this.btnLineWidth});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(122, 152);
			this.Name = "LineEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);

		}
		#endregion

		protected override bool CanClose
		{
			// Reports false while any of the three pickers has its own drop-down open, so the base
			// form is told not to close under it.
			get {return !btnLineColor.IsOpen() && !btnLinePattern.IsOpen() && !btnLineWidth.IsOpen();}
		}


		private void OnChange(object sender, System.EventArgs e)
		{
			btnSample.Invalidate();
		}

		/// <summary>
		/// Displays the line editor.
		/// </summary>
		/// <returns>The dialog result of the editor.</returns>
		public DialogResult ShowEditor()
		{
			return ShowAndWait();
		}


		private void OnPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(LinePattern!=LinePatternEnum.None)
			{
				Pen p = new Pen(this.LineColor, this.LineWidth);
				// The cast relies on LinePatternEnum values matching DashStyle numerically; the
				// pattern None skips drawing entirely.
				p.DashStyle = (DashStyle)this.LinePattern;
				// The sample line runs across the button at its vertical middle, inset 5 pixels
				// from each side.
				int midY = btnSample.ClientRectangle.Y+btnSample.ClientRectangle.Height/2;
				e.Graphics.DrawLine(p,
					btnSample.ClientRectangle.Left+5,
					midY,
					btnSample.ClientRectangle.Right-5,
					midY
					);
				p.Dispose();
			}

		}

		private void OnClose(object sender, System.EventArgs e)
		{
			this.Close();		
		}
		/// <summary>
		/// Line color.
		/// </summary>
		public Color LineColor
		{
			get{return btnLineColor.Color1;}
			set{btnLineColor.Color1 = value;}
		}
		/// <summary>
		/// Line width.
		/// </summary>
		public int LineWidth
		{
			get{return (int)(btnLineWidth.GetSelectedValue());}
			set{btnLineWidth.SetSelectedValue(value);}
		}
		/// <summary>
		/// Pattern of the line.
		/// </summary>
		public LinePatternEnum LinePattern
		{
			get
			{
				// An empty selection reads as None, which OnPaint treats as no line.
				if (btnLinePattern.GetSelectedValue() != null)
					return (LinePatternEnum)btnLinePattern.GetSelectedValue();
				else
					return LinePatternEnum.None;
			}
			set{btnLinePattern.SetSelectedValue(value);}
		}
	}
}
