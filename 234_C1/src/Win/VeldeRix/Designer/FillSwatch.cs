/*
 * Holds a fill description (two colors, a gradient or hatch style, and an opaque flag) and copies
 * it from and to a Style. It paints a preview of the fill beside its own base painting. Clicking
 * it opens FillPickerForm with its values, then copies the form's values back whatever the
 * dialog's result. The Opaque setter also replaces the caption with a localized "Fill" or "No
 * fill".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using C1.Util.Localization;

namespace C1.Win.VeldeRix.Designer
{
	class FillSwatch : SwatchBase
	{
		public Color Color1
		{
			get { return backColor; }
			set { backColor = value; }
		}
		public Color Color2
		{
			get { return backColor2; }
			set { backColor2 = value; }
		}
		public GradientStyleEnum GradientStyle
		{
			get { return gradientStyle; }
			set { gradientStyle = value; }
		}
		public HatchStyleEnum HatchStyle
		{
			get { return hatchStyle; }
			set { hatchStyle = value; }
		}
		public bool Opaque
		{
			get { return opaque; }
			set
			{
				opaque = value;
				if (opaque)
					Text = LocalizationManager.GetString("Fill");
				else
					Text = LocalizationManager.GetString("No fill");
			}
		}

		public void LoadFromStyle(Style style)
		{
			backColor = style.BackColor;
			backColor2 = style.BackColor2;
			hatchStyle = style.HatchStyle;
			gradientStyle = style.GradientStyle;
			Opaque = style.Opaque;
			this.Invalidate();
		}

		public void SaveToStyle(Style style)
		{
			// Each property is written only when it differs, so unchanged Style values are never
			// reassigned.
			if (style.BackColor != backColor)
				style.BackColor = backColor;
			if (style.BackColor2 != backColor2)
				style.BackColor2 = backColor2;
			if (style.HatchStyle != hatchStyle)
				style.HatchStyle = hatchStyle;
			if (style.GradientStyle != gradientStyle)
				style.GradientStyle = gradientStyle;
			if (style.Opaque != opaque)
				style.Opaque = opaque;
		}

		// private state
		Color backColor = Color.Red, backColor2 = Color.Red;
		GradientStyleEnum gradientStyle = GradientStyleEnum.None;
		HatchStyleEnum hatchStyle = HatchStyleEnum.None;
		bool opaque = true;

		public FillSwatch()
		{
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// A non-opaque fill paints nothing beyond the base drawing.
			if (opaque)
			{
				// The preview is 30 pixels wide, ends 23 pixels inside the right edge and is inset
				// 5 pixels vertically. For a 120x24 client area it covers x=67, y=5, 30x14.
				Rectangle bounds = new Rectangle(this.ClientRectangle.Right - 53, this.ClientRectangle.Top + 5, 30, this.ClientRectangle.Height - 10);

				Brush brush = null;
				// Gradient wins over hatch. With neither, or a null brush from CreateBrush, the
				// fill is solid Color1.
				if (gradientStyle != GradientStyleEnum.None)
					brush = C1.Win.DorviRoBase.ChartDrawing.CreateBrush(this.Color1, this.Color2, bounds, (C1.Util.Styles.GradientStyleEnum)gradientStyle);
				else if (this.HatchStyle != HatchStyleEnum.None)
					brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)this.HatchStyle, 
						this.Color2, this.Color1);
				if (brush == null)
					brush = new SolidBrush(Color1);
				e.Graphics.FillRectangle(brush, bounds);
				if (brush != null)
					brush.Dispose();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// isActive is true only while the editor dialog is being run.
			this.isActive = true;

			FillPickerForm editor = new FillPickerForm(this);
			editor.Color1 = backColor;
			editor.Color2 = backColor2;
			editor.HatchStyle = hatchStyle;
			editor.GradientStyle = gradientStyle;
			editor.Opaque = opaque;
			editor.RunDialog();

			backColor = editor.Color1;
			backColor2 = editor.Color2;
			hatchStyle = editor.HatchStyle;
			gradientStyle = editor.GradientStyle;
			// Opaque is assigned through the property so the caption text follows the new value.
			Opaque = editor.Opaque;

			base.OnClick(e);
			this.Invalidate();

			this.isActive = false;
		}
	}
}
