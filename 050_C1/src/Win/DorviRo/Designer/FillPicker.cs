/*
 * A designer drop-down button that previews a fill (two colors, hatch or gradient style, opacity)
 * and edits it in a modal FillPickerForm. A Style's values are copied in through the Style setter,
 * changed by clicking, and written back with UpdateStyle. OnPaint draws a 30-pixel swatch near the
 * right edge from the same fields the dialog reads and writes. Opaque also drives the button text,
 * so it is the one property here with a side effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using Drawing2D = System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.DorviRo.Designer
{
	internal class FillPicker : DropDownButton
	{
		private Color _clr1 = Color.Red;
		private Color _clr2 = Color.Red;
		private HatchStyleEnum _hs = HatchStyleEnum.None;
		private GradientStyleEnum _gs = GradientStyleEnum.None;
		/// <summary>
		/// Defaults to true, but Text is only set when the Opaque property is assigned, not by this
		/// initializer.
		/// </summary>
		private bool _opaque = true;
		private FillStyle _fillStyle;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color1
		{
			get { return _clr1; }
			set { _clr1 = value; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color2
		{
			get { return _clr2; }
			set { _clr2 = value; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GradientStyleEnum GradientStyle
		{
			get { return _gs; }
			set { _gs = value; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HatchStyleEnum HatchStyle
		{
			get { return _hs; }
			set { _hs = value; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Opaque 
		{
			get { return _opaque; }
			set 
			{ 
				_opaque = value; 
				if (_opaque)	
					Text = C1Localizer.GetString("Fill");
				else
					Text = C1Localizer.GetString("No fill");
			}
		}

		public FillStyle FillStyle
		{
			get { return _fillStyle; }
			set { _fillStyle = value; }
		}

		public FillPicker()
		{

		}

		/// <summary>
		/// Write-only setter. Opaque is assigned through its property, not the field, so the button
		/// caption switches between "Fill" and "No fill".
		/// </summary>
		public Style Style
		{
			set
			{
				_clr1 = value.BackColor;
				_clr2 = value.BackColor2;
				_hs = value.HatchStyle;
				_gs = value.GradientStyle;
				Opaque = value.Opaque;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Assigns each property only when it differs from the picker's value, so properties the
		/// user did not change are never reassigned on the Style.
		/// </summary>
		public void UpdateStyle(Style s)
		{
			if (s.BackColor != _clr1)
			{
				s.BackColor = _clr1;
			}
			if (s.BackColor2 != _clr2)
			{
				s.BackColor2 = _clr2;
			}
			if (s.HatchStyle != _hs)
			{
				s.HatchStyle = _hs;
			}
			if (s.GradientStyle != _gs)
			{
				s.GradientStyle = _gs;
			}
			if (s.Opaque != _opaque)
			{
				s.Opaque = _opaque;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			if (this.Opaque)
			{
				// The swatch is 30 pixels wide, starts 53 pixels left of the right edge and is
				// inset 5 pixels top and bottom; for a 120x24 client area it is (67, 5, 30, 14).
				Rectangle r = new Rectangle(this.ClientRectangle.Right - 53, 
					this.ClientRectangle.Top + 5, 
					30, 
					this.ClientRectangle.Height - 10);
				Brush b = null;
                // A gradient wins over a hatch, and a solid Color1 brush is the fallback. The
                // hatch uses Color2 as foreground and Color1 as background. Both casts assume the
                // enum values match those of the target enums.
                if (_gs != GradientStyleEnum.None)
                    b = baseChartUtils.CreateGradientBrush(this.Color1, this.Color2, r, (C1.Util.Styles.GradientStyleEnum)_gs);
				else if (this.HatchStyle != HatchStyleEnum.None)
					b = new HatchBrush((Drawing2D.HatchStyle)this.HatchStyle, Color2, Color1);
				if(b == null) b = new SolidBrush(Color1);
				e.Graphics.FillRectangle(b, r);
				if (b != null) b.Dispose();
			}
		}

        protected override void OnClick(System.EventArgs e)
		{
			_isDialog = true;

			FillPickerForm fillForm = new FillPickerForm(this);

			fillForm.Color1 = _clr1;
			fillForm.Color2 = _clr2;
			fillForm.HathcStyle = _hs;
			fillForm.GradientStyle = _gs;
			fillForm.Opaque = _opaque;
			// When a FillStyle is set, the opaque checkbox is hidden. For a texture fill, all
			// three radio buttons are cleared so no simple, pattern or gradient choice starts
			// selected.
			if (_fillStyle != null)
			{
				fillForm.cbOpaque.Visible = false;
				if (_fillStyle.FillType == FillTypeEnum.Texture)
				{
					fillForm.rbGradient.Checked = false;
					fillForm.rbPattern.Checked = false;
					fillForm.rbSimple.Checked = false;
				}
			}
			// The result of ShowDialog is not checked; the form's values are copied back whatever
			// the dialog returns.
			fillForm.ShowDialog();
			_clr1 = fillForm.Color1;
			_clr2 = fillForm.Color2;
			_hs = fillForm.HathcStyle;
			_gs = fillForm.GradientStyle;
			this.Opaque = fillForm.Opaque;

			base.OnClick(e);
			Invalidate();

			_isDialog = false;
		}
	}
}
