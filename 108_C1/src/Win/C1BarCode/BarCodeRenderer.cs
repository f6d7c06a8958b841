/*
 * Base for the bar code renderers, which implement DrawBarCode for two uses. Called with a null
 * Graphics it measures and returns the width; otherwise it draws. RenderImage measures first,
 * records a pixel-unit metafile of that width and the bar height, draws the optional label, then
 * draws the bars. If a rotation is set, it re-records the result into a metafile with its sides
 * swapped. Bar sizes and rotation are copied from the owning control when the renderer is
 * constructed.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.Win.C1BarCode
{
	internal abstract class BarCodeRenderer
	{
		protected int barHeight;

		protected int barNarrow;

		protected int barWide;

		protected Point offset;

		protected int textOffset;

		protected BarCodeChecksum rotation;

		/// <summary>
		/// Shared by all renderers: it centers text horizontally, aligns it to the bottom of the
		/// layout rectangle and does not clip it.
		/// </summary>
		protected static StringFormat CenteredFormat;

		protected BarCodeControl owner;

		protected abstract int DrawBarCode(Graphics graphics, Brush brush, string text);

		static BarCodeRenderer()
		{
			CenteredFormat = new StringFormat(StringFormat.GenericTypographic);
			CenteredFormat.Alignment = StringAlignment.Center;
			CenteredFormat.LineAlignment = StringAlignment.Far;
			CenteredFormat.FormatFlags |= StringFormatFlags.NoClip;
		}

		internal BarCodeRenderer(BarCodeControl owner)
		{
			this.owner = owner;
			this.offset = Point.Empty;
			this.textOffset = 0;
			this.barNarrow = owner.BarNarrow;
			this.barWide = owner.BarWide;
			this.barHeight = owner.BarHeight;
			this.rotation = owner.Rotation;
		}

		public Image RenderImage(string text, Color foreColor, Font font)
		{
			// A failed measurement or a zero width yields no image.
			int width = this.MeasureText(text).Width;
			if (width == 0)
			{
				return null;
			}
			Rectangle bounds = new Rectangle(0, 0, width, this.barHeight);
			System.Drawing.Imaging.Metafile metafile = null;
			using (Graphics reference = this.owner.CreateGraphics())
			{
				IntPtr hdc = reference.GetHdc();
				// The owner's device context serves only as the reference for the metafile's
				// resolution.
				metafile = new System.Drawing.Imaging.Metafile(hdc, bounds, MetafileFrameUnit.Pixel);
				reference.ReleaseHdc(hdc);
			}
			using (SolidBrush brush = new SolidBrush(foreColor))
			{
				using (Graphics graphics = Graphics.FromImage(metafile))
				{
					// Any drawing exception is swallowed, so a partly drawn metafile can still be
					// returned.
					try
					{
						if (font != null && font.Height > 1 && text != null && text.Length > 0)
						{
							// The label is drawn before the bars because DrawCenteredText excludes
							// its box from the clip, which keeps the bars from drawing over the
							// label.
							this.DrawText(graphics, text, font, brush, bounds);
						}
						// PageUnit is switched only after the label, so the text is laid out in
						// the Graphics default unit and the bars in pixels.
						graphics.PageUnit = GraphicsUnit.Pixel;
						this.DrawBarCode(graphics, brush, text);
					}
					catch (Exception)
					{
					}
				}
			}
			if (metafile != null && this.rotation != BarCodeChecksum.Option0)
			{
				Image unrotated = metafile;
				// Width and height swap, so a 100 by 40 image becomes 40 by 100.
				bounds = new Rectangle(0, 0, bounds.Height, bounds.Width);
				using (Graphics reference = this.owner.CreateGraphics())
				{
					IntPtr hdc = reference.GetHdc();
					metafile = new System.Drawing.Imaging.Metafile(hdc, bounds, MetafileFrameUnit.Pixel);
					reference.ReleaseHdc(hdc);
				}
				using (Graphics graphics = Graphics.FromImage(metafile))
				{
					using (Matrix matrix = new Matrix())
					{
						// Matrix calls prepend by default, so the translation is applied before
						// the rotation. With Option2 a point (x, y) lands at (h - y, x), and
						// otherwise at (y, w - x), where w and h are the unrotated width and
						// height, keeping the drawing inside the new bounds.
						if (this.rotation == BarCodeChecksum.Option2)
						{
							matrix.Rotate(90f);
							matrix.Translate(0f, -bounds.Width);
						}
						else
						{
							matrix.Rotate(-90f);
							matrix.Translate(-bounds.Height, 0f);
						}
						graphics.Transform = matrix;
						graphics.DrawImageUnscaled(unrotated, 0, 0);
					}
				}
			}
			return metafile;
		}

		protected virtual void DrawText(Graphics graphics, string text, Font font, Brush brush, Rectangle bounds)
		{
			this.DrawCenteredText(graphics, text, font, brush, bounds);
		}

		protected void DrawCenteredText(Graphics graphics, string text, Font font, Brush brush, Rectangle bounds)
		{
			Rectangle textBounds = bounds;
			textBounds.Size = Size.Ceiling(graphics.MeasureString(text, font, PointF.Empty, CenteredFormat));
			// The measured box is widened by 2 pixels per side, then centered and bottom-aligned
			// one pixel low. For example, bounds of 100 by 40 and text of 30 by 12 give a 34 by 12
			// box at (31, 29).
			textBounds.Inflate(2, 0);
			int x = Math.Max(0, (bounds.Width - textBounds.Width) / 2);
			int y = Math.Max(0, bounds.Height - textBounds.Height + 1);
			textBounds.Offset(x, y);
			// The label area is always filled white, regardless of the control's BackColor.
			graphics.FillRectangle(Brushes.White, textBounds);
			graphics.DrawString(text, font, brush, (RectangleF)textBounds, CenteredFormat);
			graphics.ExcludeClip(textBounds);
		}

		protected Size MeasureText(string text)
		{
			try
			{
				// Passing null graphics and brush makes this the measuring pass; if DrawBarCode
				// throws, the result is Size.Empty.
				int width = this.DrawBarCode(null, null, text);
				return new Size(width, this.barHeight);
			}
			catch
			{
				return Size.Empty;
			}
		}
	}
}
