/*
 * Turns a source image into a per-pixel alpha mask and draws that shape filled with any requested
 * color. The constructor keeps a private clone of the image. On the first Draw with a given Color,
 * AddTintedImage builds the mask from that clone, fills it with the color's RGB and caches the
 * bitmap; later draws with that color reuse it. Dispose releases every cached bitmap and the
 * clone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

/// <summary>
/// Keeps an image as an alpha mask and draws it filled with a given color,
/// caching one tinted copy per color.
/// </summary>
internal class ImageTintCache2 : IDisposable
{
	private Image _image;
	private Dictionary<Color, Image> _tintedImages = new Dictionary<Color, Image>();

	public ImageTintCache2( Image image )
	{
		_image = (Image)image.Clone();
	}

	public void Dispose()
	{
		foreach( KeyValuePair<Color, Image> entry in _tintedImages )
			entry.Value.Dispose();

		if( _image != null )
			_image.Dispose();
	}

	public void Draw( Graphics g, Color color, Rectangle r )
	{
		if( _image == null )
			return;

		if( !_tintedImages.ContainsKey( color ) )
			AddTintedImage( color );

		// The whole tinted bitmap is the source rectangle, scaled into the centred rectangle that
		// FitToRectangle computes.
		g.DrawImage( _tintedImages[color], FitToRectangle( r ), 0, 0, ImageWidth, ImageHeight, GraphicsUnit.Pixel );
	}

	public int ImageWidth
	{
		get { return _image.Width; }
	}

	public int ImageHeight
	{
		get { return _image.Height; }
	}

	public Size ImageSize
	{
		get { return _image.Size; }
	}

	private void AddTintedImage( Color color )
	{
		int[] mask = GetAlphaMask( _image, ImageWidth, ImageHeight );
		// Only the color's RGB is kept and its own alpha is dropped. FromArgb(128, 255, 0, 0)
		// therefore tints like opaque red, and transparency comes only from the mask.
		int rgb = color.ToArgb() & 0xFFFFFF;
		Image tinted = ApplyColor( mask, rgb, ImageSize );
		_tintedImages.Add( color, tinted );
	}

	private Rectangle FitToRectangle( Rectangle r )
	{
		// The scale is capped at 1, so the image shrinks but never grows, and it is then centred.
		// A 16x16 image in r 32x20 stays 16x16, offset by (8, 2). In r 8x12 it becomes 8x8, offset
		// by (0, 2).
		double scale = Math.Min( (double)r.Width / ImageWidth, (double)r.Height / ImageHeight );
		if( scale > 1d )
			scale = 1d;

		int width = (int)Math.Min( r.Width, scale * ImageWidth );
		int height = (int)Math.Min( r.Height, scale * ImageHeight );
		r.Offset( ( r.Width - width ) / 2, ( r.Height - height ) / 2 );
		r.Width = width;
		r.Height = height;
		return r;
	}

	private static int[] GetAlphaMask( Image image, int width, int height )
	{
		int count = width * height;
		int[] pixels = new int[count];
		Bitmap bitmap = new Bitmap( width, height, PixelFormat.Format32bppArgb );

		using( Graphics g = Graphics.FromImage( bitmap ) )
			g.DrawImage( image, 0, 0, width, height );

		BitmapData data = bitmap.LockBits( new Rectangle( 0, 0, width, height ), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb );
		Marshal.Copy( data.Scan0, pixels, 0, count );
		bitmap.UnlockBits( data );
		bitmap.Dispose();

		// the inverted red channel of each non-empty pixel becomes its alpha
		for( int i = 0; i < count; i++ )
			pixels[i] = pixels[i] == 0 ? pixels[i] : ~pixels[i] << 8;

		// Worked values: opaque black 0xFF000000 inverts to 0x00FFFFFF and shifts to 0xFFFFFF00,
		// which is fully opaque. Opaque white inverts to 0, which is fully transparent.
		return pixels;
	}

	private static Image ApplyColor( int[] pixels, int rgb, Size size )
	{
		int count = size.Width * size.Height;

		for( int i = 0; i < count; i++ )
			pixels[i] = pixels[i] & unchecked( (int)0xFF000000 ) | rgb;

		Bitmap bitmap = new Bitmap( size.Width, size.Height, PixelFormat.Format32bppArgb );
		BitmapData data = bitmap.LockBits( new Rectangle( 0, 0, size.Width, size.Height ), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb );
		Marshal.Copy( pixels, 0, data.Scan0, count );
		bitmap.UnlockBits( data );
		return bitmap;
	}
}
