/*
 * Panel that paints a Style over its client area. When the style is radial, it also draws a marker
 * image at the gradient center and lets the user drag that center with the left mouse button. The
 * center is kept as percentages (0 to 100) of the client size. Mouse handlers convert pixels to
 * percent, and painting converts back to pixels.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace C1.Win.C1Sizer.Design
{
	/// <summary>
	/// A preview panel for style editing.
	/// </summary>
	internal class GradientPreview : Panel
	{
		/// <summary>
		/// Initializes a new instance of the GradientPreview class.
		/// </summary>
		public GradientPreview()
		{
			// Double buffering with all painting in WM_PAINT avoids flicker, since every drag step
			// repaints the whole panel.
			SetStyle(ControlStyles.OptimizedDoubleBuffer 
				| ControlStyles.AllPaintingInWmPaint, true);
		}

		private Style _style;

		/// <summary>
		/// Gets the style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),Browsable(false)]
		internal Style Style
		{
			get { return _style; }
			set 
			{ 
				// Stores the reference, not a copy, so changes the owner makes to the same Style
				// later only appear after the owner calls Invalidate.
				_style = value; 
				Invalidate();
	        }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_style != null)
			{
				_style.Render(e.Graphics, ClientRectangle);
				if (_style.GradientMode == GradientMode.Radial)
				{
					ShowGradientCenter(e);
				}
			}
			// Called after the style is rendered so Paint handlers draw on top of the gradient.
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			SetGradientCenter(e);
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Runs on every move, but SetGradientCenter ignores moves unless the left button is
			// held, so this only drags.
			SetGradientCenter(e);
			base.OnMouseMove(e);
		}

		private void SetGradientCenter(MouseEventArgs e)
		{
			if (_style != null && _style.GradientMode == GradientMode.Radial 
				&& (e.Button & MouseButtons.Left) != 0)
			{
				Point p = Point.Empty;
				// Clamps the mouse to the client area. With a width of 130, x = -10 becomes 0 and
				// x = 200 becomes 130.
				p.X = Math.Max(0, Math.Min(ClientSize.Width, e.X));
				p.Y = Math.Max(0, Math.Min(ClientSize.Height, e.Y));

				// Integer percent, truncated: x = 65 on width 130 gives 50, and x = 130 gives 100.
				p.X = p.X * 100 / ClientSize.Width;
				p.Y = p.Y * 100 / ClientSize.Height;

				// Writes straight into the shared Style, so the owning dialog's copy changes as
				// the user drags.
				_style.GradientCenter = p;

				Invalidate();
			}
		}

		private void ShowGradientCenter(PaintEventArgs e)
		{
			if (_style != null && _style.GradientMode == GradientMode.Radial)
			{
				Image img = ImgCenter;
				Point center = _style.GradientCenter;
				// Percent back to pixels, shifted by half the image so the marker is centered. A
				// center of 50 on width 130 puts the image's middle at 65.
				center.X = (int)(ClientSize.Width * center.X / 100F) - img.Width / 2;
				center.Y = (int)(ClientSize.Height * center.Y / 100F) - img.Height / 2;
				e.Graphics.DrawImage(img, center);
			}
		}

		/// <summary>
		/// Shared by all instances and loaded once, on first paint of a radial style.
		/// </summary>
		private static Image _imgCenter;
		private static Image ImgCenter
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
