/*
 * Paints the area around a child ZoomPanel with a background image or color, cached as a bitmap. A
 * hidden Control held in owner carries the color, image and layout. ClearGaps renders that control
 * with DrawToBitmap at the form's client size, and OnPaint copies only the strips the ZoomPanel
 * does not cover. Property changes, and resizes made while no preview is shown, re-render the
 * bitmap; a visible PreviewPanel is handed the same bitmap. ZoomPanel moves only invalidate, so
 * the cached bitmap is reused.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	internal class BackgroundPanel : Panel
	{
		/// <summary>
		/// Never added to the visible control tree; it only stores the background settings and
		/// serves as the source for DrawToBitmap.
		/// </summary>
		private Control owner = new Control();
		private Bitmap bitmap;
		private ZoomPanel zoomPanel;
		private PreviewPanel previewPanel;
		private Form form;

		/// <summary>
		/// 获得或设置背景图片
		/// </summary>
		public Image BCImage
		{
			get
			{
				return this.owner.BackgroundImage;
			}
			set
			{
				this.owner.BackgroundImage = value;
				ClearGaps();
			}
		}

		/// <summary>
		/// 获得或设置背景颜色
		/// </summary>
		public Color BCColor
		{
			get
			{
				return this.owner.BackColor;
			}
			set
			{
				this.owner.BackColor = value;
				ClearGaps();
			}
		}

		/// <summary>
		/// 获得或设置背景图片的布局方式
		/// </summary>
		public ImageLayout BCImageLayout
		{
			get { return this.owner.BackgroundImageLayout; }
			set
			{
				this.owner.BackgroundImageLayout = value;
				ClearGaps();
			}
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Cached so that OnSizeChanged can size the render surface to the form's client area
			// rather than this panel's.
			form = FindForm();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// While the preview is shown the bitmap is left untouched, so the preview keeps the
			// image it was given.
			if (previewPanel == null || !previewPanel.Visible)
			{
				if (form == null)
				{
					this.owner.ClientSize = this.ClientSize;
				}
				else
				{
					this.owner.ClientSize = form.ClientSize;
				}
				ClearGaps();
			}
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// The old bitmap is taken off the preview before it is disposed. With no image, or a zero
		/// width or height, bitmap stays null and OnPaint falls back to a solid BCColor fill.
		/// </summary>
		private void ClearGaps()
		{
			if (bitmap != null)
			{
				if (previewPanel != null && previewPanel.BackgroundImage == bitmap)
				{
					previewPanel.BackgroundImage = null;
				}
				bitmap.Dispose();
				bitmap = null;
			}
			if (this.owner.BackgroundImage != null)
			{
				if (this.owner.ClientSize.Width > 0)
				{
					if (this.owner.ClientSize.Height > 0)
					{
						bitmap = new Bitmap(this.owner.ClientSize.Width, this.owner.ClientSize.Height);
						this.owner.DrawToBitmap(bitmap, this.owner.ClientRectangle);
					}
				}
			}
			if (previewPanel != null && previewPanel.Visible)
			{
				previewPanel.BackColor = BCColor;
				previewPanel.BackgroundImage = bitmap;
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);  
			if (e.Control is ZoomPanel)
			{
				zoomPanel = e.Control as ZoomPanel;
				// The strips depend on where the ZoomPanel sits, so each move repaints them from
				// the cached bitmap.
				zoomPanel.LocationChanged += new EventHandler(ZoomPanelLocationChanged);
			}
			if (e.Control is PreviewPanel)
			{
				previewPanel = e.Control as PreviewPanel;
				previewPanel.VisibleChanged += new EventHandler(previewPanelVisibleChanged);
			}
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			if (e.Control is ZoomPanel)
			{
				zoomPanel.LocationChanged -= new EventHandler(ZoomPanelLocationChanged);
				zoomPanel = null;
			}
			if (e.Control is PreviewPanel)
			{
				previewPanel.VisibleChanged -= new EventHandler(previewPanelVisibleChanged);
				previewPanel = null;
			}
		}

		private void ZoomPanelLocationChanged(object sender, EventArgs e)
		{
			this.Invalidate();
		}

		private void previewPanelVisibleChanged(object sender,EventArgs e)
		{
			if (previewPanel.Visible)
			{
				previewPanel.BackColor = BCColor;
				previewPanel.BackgroundImage = bitmap;
				previewPanel.BackgroundImageLayout = ImageLayout.None;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Nothing is painted until a ZoomPanel has been added.
			if (zoomPanel != null)
			{
				PaintBackground(bitmap, zoomPanel.Location, zoomPanel.Size, e.Graphics, this.ClientSize, BCColor);
			}
		}

		/// <summary>
		/// Left empty so the default background erase does not run; all drawing happens in OnPaint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (owner != null)
				{
					owner.Dispose();
					owner = null;
				}
				if (bitmap != null)
				{
					bitmap.Dispose();
					bitmap = null;
				}
				if (zoomPanel != null)
				{
					zoomPanel.LocationChanged -= new EventHandler(ZoomPanelLocationChanged);
					zoomPanel = null;
				}
				if (previewPanel != null)
				{
					previewPanel.VisibleChanged -= new EventHandler(previewPanelVisibleChanged);
					previewPanel = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Source and destination rectangles are the same, so each strip shows the bitmap pixels at
		/// the same panel coordinates. Example: a client area of 800x600 and a ZoomPanel at
		/// (100,-50) sized 500x900 give a left strip (0,0,100,600) and a right strip
		/// (600,0,200,600). The top and bottom strips are skipped because the panel covers them.
		/// Corners may be drawn twice. An ArgumentException from DrawImage leaves the strips
		/// unpainted for that pass.
		/// </summary>
		internal void PaintBackground(Bitmap bitmap, Point location, Size size, Graphics g, Size clientSize, Color color)
		{
			if (bitmap != null)
			{
				try
				{
					// 绘制左边的gap
					if (location.X > 0)
					{
						Rectangle gapLeft = new Rectangle(0, 0, location.X, clientSize.Height);
						g.DrawImage(bitmap, gapLeft, gapLeft, GraphicsUnit.Pixel);
					}
					// 绘制上边的gap
					if (location.Y > 0)
					{
						Rectangle gapTop = new Rectangle(0, 0, clientSize.Width, location.Y);
						g.DrawImage(bitmap, gapTop, gapTop, GraphicsUnit.Pixel);
					}
					// 绘制右边的gap
					if (location.X + size.Width < clientSize.Width)
					{
						Rectangle gapRight = new Rectangle(location.X + size.Width, 0, clientSize.Width - (location.X + size.Width), clientSize.Height);
						g.DrawImage(bitmap, gapRight, gapRight, GraphicsUnit.Pixel);
					}
					// 绘制下边的gap
					if (location.Y + size.Height < clientSize.Height)
					{
						Rectangle gapBottom = new Rectangle(0, location.Y + size.Height, clientSize.Width, clientSize.Height - (location.Y + size.Height));
						g.DrawImage(bitmap, gapBottom, gapBottom, GraphicsUnit.Pixel);
					}
				}
				catch (ArgumentException)
				{
				}
			}
			else
			{
				Brush brush = new SolidBrush(color);
				g.FillRectangle(brush, new Rectangle(0, 0, clientSize.Width, clientSize.Height));
				brush.Dispose();
			}
		}
	}
}
