/*
 * Draws a bar code for the control's Text. Every property that changes the picture marks the
 * cached image dirty through InvalidateImage and repaints. The image itself is rebuilt lazily the
 * next time RenderedImage is read: that builds a fresh renderer for CodeType, then asks it for a
 * metafile. OnPaint and both GetImage overloads read RenderedImage, so painting and export share
 * one cached image. SizeMode only changes where that image is placed on screen, so changing it
 * repaints without rebuilding.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.C1BarCode
{
	internal class BarCodeControl : Control
	{
		private const int DefaultBarHeight = 40;

		private const int DefaultBarNarrow = 1;

		private const int DefaultBarWide = 2;

		private BarCodeType codeType;

		private BarCodeRenderer renderer;

		private Image image;

		private int barHeight;

		private int barNarrow;

		private int barWide;

		private BarCodeChecksum rotation;

		private PictureBoxSizeMode sizeMode;

		private bool showText;

		/// <summary>
		/// Set by InvalidateImage and cleared only by RenderedImage after a rebuild; while it is
		/// true, image is stale.
		/// </summary>
		private bool imageDirty;

		public BarCodeControl()
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.rotation = BarCodeChecksum.Option0;
			this.barHeight = 40;
			this.barNarrow = 1;
			this.barWide = 2;
			this.sizeMode = PictureBoxSizeMode.Normal;
			// These go through the property setters rather than the fields, so any value that
			// differs from the current one marks the image dirty.
			this.CodeType = BarCodeType.Default;
			this.Text = string.Empty;
			this.BackColor = Color.White;
			this.ForeColor = Color.Black;
			this.Font = new Font("Courier New", 8f);
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				if (base.BackColor != value)
				{
					base.BackColor = value;
					this.InvalidateImage();
				}
			}
		}

		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				if (base.ForeColor != value)
				{
					base.ForeColor = value;
					this.InvalidateImage();
				}
			}
		}

		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				// Fonts are compared by reference, so an equal but distinct Font object still
				// forces a rebuild.
				if ((object)base.Font != (object)value)
				{
					base.Font = value;
					this.InvalidateImage();
				}
			}
		}

		public bool ShowText
		{
			get
			{
				return this.showText;
			}
			set
			{
				if (this.showText != value)
				{
					this.showText = value;
					this.InvalidateImage();
				}
			}
		}

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				if (base.Text != value)
				{
					base.Text = value;
					this.InvalidateImage();
				}
			}
		}

		public BarCodeType CodeType
		{
			get
			{
				return this.codeType;
			}
			set
			{
				if (this.codeType != value)
				{
					this.codeType = value;
					this.InvalidateImage();
				}
			}
		}

		public int BarNarrow
		{
			get
			{
				return this.barNarrow;
			}
			set
			{
				if (this.barNarrow != value)
				{
					// Zero or negative values are rejected before anything is stored; assigning
					// the current value again returns early without reaching this check.
					if (value <= 0)
					{
						throw new ArgumentException("BarNarrow must be > 0.");
					}
					this.barNarrow = value;
					this.InvalidateImage();
				}
			}
		}

		public int BarWide
		{
			get
			{
				return this.barWide;
			}
			set
			{
				if (this.barWide != value)
				{
					if (value <= 0)
					{
						throw new ArgumentException("BarWide must be > 0.");
					}
					this.barWide = value;
					this.InvalidateImage();
				}
			}
		}

		public int BarHeight
		{
			get
			{
				return this.barHeight;
			}
			set
			{
				if (this.barHeight != value)
				{
					if (value <= 0)
					{
						throw new ArgumentException("BarHeight must be > 0.");
					}
					this.barHeight = value;
					this.InvalidateImage();
				}
			}
		}

		public PictureBoxSizeMode SizeMode
		{
			get
			{
				return this.sizeMode;
			}
			set
			{
				if (this.sizeMode != value)
				{
					this.sizeMode = value;
					// This affects placement only and the cached image stays valid, so a plain
					// Invalidate is enough.
					this.Invalidate();
				}
			}
		}

		public BarCodeChecksum Rotation
		{
			get
			{
				return this.rotation;
			}
			set
			{
				if (this.rotation != value)
				{
					this.rotation = value;
					this.InvalidateImage();
				}
			}
		}

		public Image RenderedImage
		{
			get
			{
				// A new renderer is built on every rebuild because its constructor copies
				// BarNarrow, BarWide, BarHeight and Rotation; reusing an older renderer would draw
				// with the sizes it copied earlier.
				if (this.imageDirty)
				{
					this.CreateRenderer();
					this.UpdateImage();
					this.imageDirty = false;
				}
				return this.image;
			}
		}

		public Image GetImage(ImageFormat format)
		{
			Image source = this.RenderedImage;
			if (source != null)
			{
				return this.GetImage(format, source.Width, source.Height);
			}
			return null;
		}

		public Image GetImage(ImageFormat format, int width, int height)
		{
			Image source = this.RenderedImage;
			// Metafile formats return the cached vector image as it is, ignoring width and height.
			// Any other format is rasterized into a new Bitmap of the requested size, with the
			// image stretched to fill it.
			if (source == null || format.Equals(ImageFormat.Emf) || format.Equals(ImageFormat.Wmf))
			{
				return source;
			}
			Bitmap bitmap = new Bitmap(width, height);
			Rectangle bounds = new Rectangle(0, 0, width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				using (Brush brush = new SolidBrush(this.BackColor))
				{
					// The background is filled first, so areas the metafile leaves unpainted show
					// BackColor in the bitmap.
					graphics.FillRectangle(brush, bounds);
					graphics.DrawImage(source, bounds);
				}
			}
			return bitmap;
		}

		private void InvalidateImage()
		{
			this.imageDirty = true;
			this.Invalidate();
		}

		private void CreateRenderer()
		{
			switch (this.codeType)
			{
				case BarCodeType.Default:
					this.renderer = new DefaultRenderer(this);
					break;
				case BarCodeType.Code39:
					this.renderer = new Code39Renderer(this);
					break;
				case BarCodeType.Alternate1:
					this.renderer = new Alternate1Renderer(this);
					break;
				case BarCodeType.Alternate2:
					this.renderer = new Alternate2Renderer(this);
					break;
				case BarCodeType.Alternate3:
					this.renderer = new Alternate3Renderer(this);
					break;
				case BarCodeType.PostNet:
					this.renderer = new PostNetBarCode(this);
					break;
				case BarCodeType.Ean13:
					this.renderer = new EanEncoderBase(this);
					break;
				case BarCodeType.Ean8:
					this.renderer = new Ean8Encoder(this);
					break;
				case BarCodeType.UpcA:
					this.renderer = new UpcAEncoder(this);
					break;
			}
		}

		private void UpdateImage()
		{
			this.image = null;
			// Null or empty text, or no renderer, leaves image null, and OnPaint then draws
			// nothing.
			if (this.Text != null && this.Text.Length > 0 && this.renderer != null)
			{
				// The font is passed only when ShowText is on; the renderer skips the label when
				// it gets a null font.
				this.image = this.renderer.RenderImage(this.Text, this.ForeColor, this.showText ? this.Font : null);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Image source = this.RenderedImage;
			// This returns before base.OnPaint, so Paint handlers are not raised when there is no
			// image or the client area is empty.
			if (source == null || source.Width < 1 || source.Height < 1)
			{
				return;
			}
			Rectangle client = this.ClientRectangle;
			if (client.Width < 1 || client.Height < 1)
			{
				return;
			}
			Graphics graphics = e.Graphics;
			switch (this.sizeMode)
			{
				case PictureBoxSizeMode.AutoSize:
					// Resizing the client area causes another paint through ResizeRedraw; this
					// size check stops the resize from repeating on every paint.
					if (this.ClientSize != source.Size)
					{
						this.ClientSize = source.Size;
					}
					graphics.DrawImageUnscaled(source, 0, 0);
					break;
				case PictureBoxSizeMode.Normal:
					graphics.DrawImageUnscaled(source, 0, 0);
					break;
				case PictureBoxSizeMode.StretchImage:
					graphics.DrawImage(source, client);
					break;
				case PictureBoxSizeMode.CenterImage:
					// The spare space is halved on each side: a client 200 wide and an image 120
					// wide give x = 40. An image larger than the client gives a negative offset
					// and is cropped on both sides.
					int x = (client.Width - source.Width) / 2;
					int y = (client.Height - source.Height) / 2;
					graphics.DrawImageUnscaled(source, x, y);
					break;
			}
			base.OnPaint(e);
		}
	}
}
