/*
 * Keeps a fill description (two colors, a gradient style, a hatch style and an opaque flag) on a
 * drop-down button and paints a small swatch of it. CopyFromStyle loads these values from a Style
 * and CopyToStyle writes them back. Clicking the button seeds a FillPickerForm with the current
 * values, blocks until the picker closes, and then reads every value back. While the picker is
 * open, it can also push values into this editor through the public setters so the swatch updates
 * live. A FillStyle can be attached, and it changes how the picker is set up.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data;
using C1.Win.DorviRoBase;
using C1.Util.Styles;
using C1.Util.Localization;
using System.Drawing.Design;
using System.Drawing.Imaging;

namespace C1.Win.DorviRo.Designer
{
	internal class AxisEditor : DropDownButton
	{
		/// <summary>
		/// foreColor is the fill's first color, read from Style.BackColor; backColor is the second
		/// color from Style.BackColor2, used as the gradient end and as the hatch foreground.
		/// </summary>
		private Color foreColor = Color.Red;
		private Color backColor = Color.Red;
		private GradientStyleEnum gradientStyle = GradientStyleEnum.None;
		private HatchStyleEnum hatchStyle = HatchStyleEnum.None;
		private bool opaque = true;
        private FillStyle fillStyle = null;

		public AxisEditor()
		{
		}
		
		public Color GetColor1()
		{
			return foreColor;
		}

		public void SetColor1(Color value)
		{
			foreColor = value;
		}

		public Color GetColor2()
		{
			return backColor;
		}

		public void SetColor2(Color value)
		{
			backColor = value;
		}

		public GradientStyleEnum GetGradientStyle()
		{
			return gradientStyle;
		}

		public void SetGradientStyle(GradientStyleEnum value)
		{
			gradientStyle = value;
		}

		public HatchStyleEnum GetHatchStyle()
		{
			return hatchStyle;
		}

		public void SetHatchStyle(HatchStyleEnum value)
		{
			hatchStyle = value;
		}

		public bool GetFilled()
		{
			return opaque;
		}

		/// <summary>
		/// Besides storing the flag, this switches the button caption between the localized "Fill"
		/// and "No fill" strings, so the caption always follows the flag.
		/// </summary>
		public void SetFilled(bool value)
		{ 
			opaque = value; 

			if (opaque)
			{
				Text = C1.Util.Localization.LocalizationManager.GetString("Fill");
			}
			else
			{
				Text = C1.Util.Localization.LocalizationManager.GetString("No fill");
			}
		}

        public void SetFillStyle(FillStyle fillStyle)
        {
            this.fillStyle = fillStyle;
        }

        public FillStyle GetFillStyle()
        {
            return fillStyle;
        }

		public void CopyFromStyle(Style style)
		{
			foreColor = style.BackColor;
			backColor = style.BackColor2;
			hatchStyle = style.HatchStyle;
			gradientStyle = style.GradientStyle;
			// Going through SetFilled rather than assigning the field keeps the caption in step
			// with the style's Opaque value.
			SetFilled(style.Opaque);

			Invalidate();
		}

		public void CopyToStyle(Style style)
		{
		    // Each property is assigned only when it differs, so properties that did not change
		    // are never written to the Style.
		    if (style.BackColor != foreColor)
		    {
		        style.BackColor = foreColor;
		    }

		    if (style.BackColor2 != backColor)
		    {
		        style.BackColor2 = backColor;
		    }

		    if (style.HatchStyle != hatchStyle)
		    {
		        style.HatchStyle = hatchStyle;
		    }

		    if (style.GradientStyle != gradientStyle)
		    {
		        style.GradientStyle = gradientStyle;
		    }

		    if (style.Opaque != opaque)
		    {
		        style.Opaque = opaque;
		    }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (opaque)
			{
				// The swatch is 30 pixels wide, ends 23 pixels before the right edge and has a
				// 5-pixel margin above and below; for a 120x24 client area it is at x=67, y=5,
				// size 30x14.
				Rectangle rect = new Rectangle(ClientRectangle.Right - 53, ClientRectangle.Top + 5, 30, ClientRectangle.Height - 10);
				Brush brush = null;

				// Gradient takes precedence over hatch, and a solid fill in Color1 is used only
				// when both styles are None.
				if (this.gradientStyle != GradientStyleEnum.None)
				{
					brush = C1.Win.DorviRoBase.ChartDrawing.CreateBrush(GetColor1(), GetColor2(), rect, (C1.Util.Styles.GradientStyleEnum)this.gradientStyle);
				}
				else if (hatchStyle != HatchStyleEnum.None)
				{
					// The second color is the hatch foreground and the first color is the
					// background, matching the preview brushes in FillPickerForm.
					brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)hatchStyle, GetColor2(), GetColor1());
				}
				else
				{
					brush = new SolidBrush(GetColor1());
				}

				e.Graphics.FillRectangle(brush, rect);

				if (brush != null)
				{
					brush.Dispose();
				}
			}
		}

        protected override void OnClick(EventArgs e)
		{
		    // isOpen stays true for the whole time the modal picker is up and is cleared after the
		    // results are applied.
		    isOpen = true;

			FillPickerForm picker = new FillPickerForm(this);

			picker.Color1 = this.foreColor;
			picker.Color2 = this.backColor;
			picker.HathcStyle = this.hatchStyle;
			picker.GradientStyle = this.gradientStyle;
			picker.Opaque = this.opaque;

            if (fillStyle != null)
            {
                // With a FillStyle attached, the picker's opaque checkbox is hidden; for a texture
                // fill, all three fill-kind radios also start unchecked.
                picker.OpaqueCheck.Visible = false;

                if (fillStyle.FillType == FillTypeEnum.Texture)
                {
                    picker.GradientRadio.Checked = false;
                    picker.PatternRadio.Checked = false;
                    picker.SimpleRadio.Checked = false;
                }
            }

		    // ShowPicker blocks until the picker closes, and the values are copied back whatever
		    // DialogResult it returns.
		    picker.ShowPicker();
			this.foreColor = picker.Color1;
			this.backColor = picker.Color2;
			this.hatchStyle = picker.HathcStyle;
			this.gradientStyle = picker.GradientStyle;
			SetFilled(picker.Opaque);

		    base.OnClick(e);
			Invalidate();

		    isOpen = false;
		}
	}
}
