using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
	// Themed glyph.
	internal class ThemedGlyph : IDisposable
	{
		// Glyph image.
		private Image _glyph;

		// Default color.
		private Color _color = Color.Black;

		// Collection.
		private Dictionary<Color, Image> _glyphCollection = new Dictionary<Color, Image>();

		// Initializes an instance of glyph.
		public ThemedGlyph(Image img)
		{
			// The image is cloned so the caller may dispose its own copy; this instance owns and
			// disposes the clone.
			_glyph = (Image)img.Clone();
		}

		// Implements IDisposable.
		public void Dispose()
		{
			// Every tinted copy made by AddGlyph is owned here and is disposed along with the
			// source.
			foreach ( var d in _glyphCollection )
			{
				d.Value.Dispose();
			}
			
			if ( _glyph != null )
			{
				_glyph.Dispose();
			}
		}

		// Draw image with specified color.
		public void Draw(Graphics g, Color c, Rectangle r)
		{
			if ( _glyph != null )
			{
				// Tinted copies are cached by color, so each color is built once and later draws
				// reuse it.
				if ( !_glyphCollection.ContainsKey( c ) )
				{
					AddGlyph( c );
				}
				
				g.DrawImage( _glyphCollection[c], CenterRect( r ), 0, 0, Width, Height, 
                    System.Drawing.GraphicsUnit.Pixel );
			}
		}

		// Gets the image width.
		public int Width
		{
			get
			{
				return _glyph.Width;
			}
		}

		// Gets the image height.
		public int Height
		{
			get
			{
				return _glyph.Height;
			}
		}

		// Gets the image size.
		public Size Size
		{
			get
			{
				return _glyph.Size;
			}
		}

		// Creates themed glyph with specified color and stores in collection.
		private void AddGlyph( Color c )
		{
			// Create an image with opaque pixels in the rectangle [0, 0, w, h].
			int[] ptr = PrepareScan( _glyph, Width, Height );

			// Generate an image with the select color.
			int rgb = c.ToArgb() & 0xFFFFFF;
            Image img = GenerateColoredGlyph(ptr, rgb, Size);

			// Add to collection.
			_glyphCollection.Add( c, img );
		}

		// Return a rectangle centered in r with thew same aspect ratio as the image.
		private Rectangle CenterRect( Rectangle r)
		{
			// resize image proportionally
			double scale = Math.Min( r.Width / (double)Width, r.Height / (double)Height);
			// Images are only ever shrunk to fit, never enlarged. For example, a 16x16 glyph in a
			// 40x20 rectangle keeps scale 1 and is drawn at 16x16, offset by 12 and 2.
			if ( scale > 1.0 )
			{
				scale = 1.0;
			}
			int w = (int)Math.Min( r.Width, scale * Width);
			int h = (int)Math.Min( r.Height, scale * Height);

			// center object in rectangle
			r.Offset( ( r.Width - w ) / 2, ( r.Height - h ) / 2 );
			r.Width = w;
			r.Height = h;
			return r;
		}

		// Prepare a scan of the glyph. Creates an array of integers (one per pixel)
		// with opaque pixels passed as 0, and all others as 0xFFFFFF with a
		// level of opacity stored in the upper 8 bits.
		static private int[] PrepareScan(Image srcImage, int w, int h)
		{
			// get bitmap header
			int len = w * h;
			Int32[] ptr = new Int32[len];
			Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);

			// convert source image to 32-bpp bitmap
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.DrawImage(srcImage, 0, 0, w, h);
			}

			// extract pixel data into this instance
			BitmapData bits = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly,
				PixelFormat.Format32bppArgb);
			// Copies w*h pixels as one block, which assumes the locked stride is exactly w*4
			// bytes; 32bpp rows meet this.
			Marshal.Copy(bits.Scan0, ptr, 0, len);
			bmp.UnlockBits(bits);
			bmp.Dispose();

			// Convert pixel to white or transparent depending on their opacity.
			// Sets all pixels to WHITE but keeps as much of their original
			// opacity as it can (works surprisingly well!)
			for (int i = 0; i < len; i++)
			{
				// Fully transparent black pixels (value 0) stay 0. Any other pixel is inverted and
				// shifted left 8 bits, so its old low byte, inverted, becomes the new top byte,
				// which GenerateColoredGlyph keeps as alpha.
				ptr[i] = (ptr[i] == 0) ? ptr[i] : ~ptr[i] << 8;
			}

			return ptr;
		}

		// Generate an Image with the specified color, based on the scan.
		static private Image GenerateColoredGlyph(Int32[] scan, int c, Size sz)
		{
			// The scan array is overwritten in place; each call in AddGlyph builds a fresh scan,
			// so this is never seen by another color.
			int len = sz.Width * sz.Height;
			for (int i = 0; i < len; i++)
			{
				// Keeps the top byte from the scan as alpha and replaces the RGB bits with the
				// requested color.
				scan[i] = (scan[i] & unchecked((int)0xFF000000)) | c;
			}

			Bitmap bmp = new Bitmap(sz.Width, sz.Height, PixelFormat.Format32bppArgb);
			BitmapData bits = bmp.LockBits(new Rectangle(0, 0, sz.Width, sz.Height),
				ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(scan, 0, bits.Scan0, len);
			bmp.UnlockBits(bits);

            return (Image)bmp;
		}
	}
}
