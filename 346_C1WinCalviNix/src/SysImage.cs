using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Util.Win;

namespace C1.Win.CalviNix
{

	// built-in image
	// we found it more convenient to encapsulate these images and make the interface
	// more usable.  

	// NOTE: SysImages is a wrapper that contains 5 SysImage objects.
	// SysImage is really just a handy way to handle the built in Bitmap images 
	// 32739 - Arrow Right
	// 32738 - Arrow Down
	// 32760 - Checkmark

    internal class SysImage
    {
        /// <summary>
        /// The numeric values are only the order of the kinds; they are not Win32 resource IDs.
        /// </summary>
        internal enum Kind
        {
            CheckMark        = 0,
            SubmenuArrow     = 1,
            SubmenuArrowLeft = 2,
            DownArrow        = 3,
            UpArrow          = 4
        }

        private Bitmap _bitmap;
        private Color _color    = Color.Black;

        internal SysImage(Kind sysImage)
        {
            IntPtr bitmapID = IntPtr.Zero;

            switch (sysImage)
            {
                case Kind.CheckMark:
                    bitmapID = (IntPtr)32760;
                    break;
                case Kind.SubmenuArrow:
                case Kind.SubmenuArrowLeft:
                    bitmapID = (IntPtr)32739;
                    break;
                case Kind.DownArrow:
                case Kind.UpArrow:
                    bitmapID = (IntPtr)32738;
                    break;
            }

            // A zero instance handle loads a predefined system bitmap. The GDI handle is released
            // right after being copied into a managed Bitmap.
            IntPtr sysBmp = IntPtr.Zero;
            try { sysBmp = Win32.LoadBitmap(IntPtr.Zero, bitmapID); }
            catch (EntryPointNotFoundException) { }

            // Where the platform has no system bitmaps (Mono), the glyph is a blank placeholder.
            if (sysBmp == IntPtr.Zero)
                _bitmap = new Bitmap(16, 16);
            else
            {
                _bitmap = System.Drawing.Image.FromHbitmap(sysBmp);
                Win32.DeleteObject(sysBmp);
            }

			// findout the transparent color (i.e. c(0,Height-1))
			Color color = _bitmap.GetPixel(0, _bitmap.Height-1);

			// The glyph color is found before the background is made transparent, because GetPixel
			// would then return transparent pixels.
			this._findNonTransparentColor(color);

			// set the transparent color
			_bitmap.MakeTransparent(color);

			// flip the bitmaps for the arrows
			if (sysImage == Kind.UpArrow || sysImage == Kind.SubmenuArrowLeft)
				_bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
        }

        internal void Draw(Graphics g, Color color, Rectangle r)
        {
            using (ImageAttributes attr = new ImageAttributes())
            {
                ColorMap[] map       = new ColorMap[1];

                map[0]          = new ColorMap();
                // Drawing remaps only the one detected glyph color, so antialiased pixels of other
                // colors keep their original color.
                map[0].OldColor = _color;
                map[0].NewColor = color;

                attr.SetRemapTable(map);

                Rectangle imgRect = new Rectangle(0, 0, _bitmap.Width, _bitmap.Height);
                g.DrawImage(_bitmap, this._centerRect(r), 0, 0, _bitmap.Width, _bitmap.Height, GraphicsUnit.Pixel, attr);
            }
        }

		void _findNonTransparentColor(Color transparent)
		{
			for (int x = 0; x < _bitmap.Width; x++)
			{
				for (int y = 0; y < _bitmap.Height; y++)
				{
					// The search runs column by column. If every pixel is the background, _color
					// ends as that background.
					_color = _bitmap.GetPixel(x, y);
					if (_color != transparent)
					{
						return;
					}
				}	
			}
		}

		/// <summary>
		/// Centers the rectangle on the bitmap, scaling it down (never up) so that it fits.
		/// </summary>
		Rectangle _centerRect(Rectangle r)
		{
			double scale = Math.Min((double)r.Width / (double)_bitmap.Width, (double)r.Height / (double)_bitmap.Height);
			// The scale is capped at 1 so that the glyph never grows past its native size. For
			// example, a 16x16 bitmap in a 32x24 rect is drawn at 16x16, offset by (8,4).
			if (scale > 1)
				scale = 1;
			int w = Math.Min(r.Width, (int)(scale * _bitmap.Width));
			int h = Math.Min(r.Height, (int)(scale * _bitmap.Height));

			// center the image in r
			r.Offset((r.Width - w)/2, (r.Height - h)/2);

			r.Width = w;
			r.Height = h;

			return r;
		}

		public int BitmapWidth
		{
			get
			{
				return _bitmap.Width;
			}
		}
	}

    /// <summary>
    /// The five glyphs are loaded once when the object is constructed and reused for every draw
    /// call.
    /// </summary>
    internal class SysImages
    {
        private SysImage _checkImage;
        private SysImage _submenuImage;
        private SysImage _submenuLeftImage;
        private SysImage _downImage;
        private SysImage _upImage;

        public SysImages()
        {
            _checkImage = new SysImage(SysImage.Kind.CheckMark);
            _submenuImage = new SysImage(SysImage.Kind.SubmenuArrow);
			_submenuLeftImage = new SysImage(SysImage.Kind.SubmenuArrowLeft);
            _downImage = new SysImage(SysImage.Kind.DownArrow);
            _upImage = new SysImage(SysImage.Kind.UpArrow);
        }

        public void DrawCheckMark(Graphics g, Color c, Rectangle r)
        {
            _checkImage.Draw(g, c, r);
        }

        public void DrawSubmenuArrow(Graphics g, Color c, Rectangle r)
        {
            _submenuImage.Draw(g, c, r);
        }

		public void DrawSubmenuArrowLeft(Graphics g, Color c, Rectangle r)
		{
			_submenuLeftImage.Draw(g, c, r);
		}

        public void DrawDownArrow(Graphics g, Color c, Rectangle r)
        {
            _downImage.Draw(g, c, r);
        }

        public void DrawUpArrow(Graphics g, Color c, Rectangle r)
        {
            _upImage.Draw(g, c, r);
        }

		public int DownArrowWidth
		{
			get
			{
				return _downImage.BitmapWidth;
			}
		}
    }
}
