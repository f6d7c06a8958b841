/*
 * Paints a Style across its client area. When the style's GradientMode is Center, it draws a
 * center image and lets a left-button click or drag place GradientCenter, stored as percentages of
 * the client size. OnMouseDown and OnMouseMove both go through SetGradientCenter, and
 * ShowGradientCenter converts the percentages back to pixels during OnPaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.C1Sizer.Design
{
	internal class GradientPreview : Panel
	{
		private Style _style;
		/// <summary>
		/// Loaded lazily by ImgCenter and shared by all instances.
		/// </summary>
		private static Image _imgCenter;

		public GradientPreview()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal Style Style
		{
			get
			{
				return _style;
			}
			set
			{
				_style = value;
				this.Invalidate();
			}
		}

		// render style into back buffer
		protected override void OnPaint(PaintEventArgs e)
		{
			// draw style
			if (_style != null)
			{
				_style.Render(e.Graphics, this.ClientRectangle);

				// draw center cross if user wants it
				if (_style.GradientMode == GradientMode.Center)
				{
					ShowGradientCenter(e);
				}
			}

			// base does its own painting (text/image, etc)
			base.OnPaint(e);
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			SetGradientCenter(e);
			base.OnMouseDown(e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			SetGradientCenter(e);
			base.OnMouseMove(e);
		}
		void SetGradientCenter(MouseEventArgs e)
		{
			if (_style != null && _style.GradientMode == GradientMode.Center && (e.Button & MouseButtons.Left) != 0)
			{
				var pt = Point.Empty;
				// Clamping to the client size keeps the result in 0..100; with a width of 200,
				// x=50 stores 25.
				pt.X = Math.Max(0, Math.Min(this.ClientSize.Width, e.X));
				pt.Y = Math.Max(0, Math.Min(this.ClientSize.Height, e.Y));
				pt.X = (pt.X * 100) / this.ClientSize.Width;
				pt.Y = (pt.Y * 100) / this.ClientSize.Height;
				_style.GradientCenter = pt;
				this.Invalidate();
			}
		}
		void ShowGradientCenter(PaintEventArgs e)
		{
			// mark the center of the gradient
			if (_style != null && _style.GradientMode == GradientMode.Center)
			{
				var img = ImgCenter;

				// calculate center from percentages
				var pt = _style.GradientCenter;
				var sz = this.ClientSize;
				// The reverse mapping centers the image on the point; 25% of 200 is 50, minus half
				// the image width.
				pt.X = (int)(sz.Width * pt.X / 100.0f) - img.Width / 2;
				pt.Y = (int)(this.ClientSize.Height * pt.Y / 100.0f) - img.Height / 2;

				// draw bitmap
				e.Graphics.DrawImage(img, pt);
			}
		}

		// shared resources
		static Image ImgCenter
		{
			get
			{
				if (_imgCenter == null)
				{
					_imgCenter = ResourceLoader.GetBitmap("center.bmp");
				}
				return _imgCenter;
			}
		}
	}
}
