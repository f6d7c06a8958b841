/*
 * Produces derived images: a gray or faded copy of an image, made by redrawing it through a color
 * matrix, and a screen capture of a control's client area. GrayImage and LightImage each build
 * ImageAttributes from a matrix, pass them to ChangeImage, and dispose them once the new bitmap is
 * drawn. The caller owns every returned bitmap.
 */
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// Image helper.
	/// </summary>
	internal class ImageHelper
	{
		public static Image GrayImage(Image image)
		{
			using (ImageAttributes imageAttribute = GetImageAttribute(GetGrayColorMatrix()))
			{
				return ChangeImage(image, imageAttribute);
			}
		}
		public static Image LightImage(Image image)
		{
			using (ImageAttributes imageAttribute = GetImageAttribute(GetLightColorMatrix()))
			{
				return ChangeImage(image, imageAttribute);
			}
		}
		static Image ChangeImage(Image image, ImageAttributes imageAttribute)
		{
			Bitmap drawingImg = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
			Graphics newGraphics = Graphics.FromImage(drawingImg);
			// Fills with white first, so transparent or partly transparent source pixels end up
			// blended over white rather than left transparent.
			newGraphics.FillRectangle(Brushes.White, new Rectangle(Point.Empty, image.Size));
			newGraphics.DrawImage(
				image,
				new Rectangle(Point.Empty, image.Size),
				0,
				0,
				image.Width,
				image.Height,
				GraphicsUnit.Pixel,
				imageAttribute);
			newGraphics.Dispose();
			return drawingImg;
		}

		public static Image GetSnapShort(Control control)
		{
			using (Graphics g = control.CreateGraphics())
			{
				// Both the client size and the screen position are multiplied by the DPI scale
				// before copying; at a scale of 1.5, a 200x100 client area becomes a 300x150
				// bitmap.
				PointF scalePoint = User32.GetDPIScale(control);
				Size size = control.ClientSize;
				size.Width = (int)(size.Width * scalePoint.X);
				size.Height = (int)(size.Height * scalePoint.Y);
				Bitmap img = new Bitmap(size.Width, size.Height, g);
				using (Graphics g1 = Graphics.FromImage(img))
				{
					Point clientLocation = control.PointToScreen(Point.Empty);
					clientLocation.X = (int)(clientLocation.X * scalePoint.X);
					clientLocation.Y = (int)(clientLocation.Y * scalePoint.Y);
					g1.CopyFromScreen(clientLocation.X, clientLocation.Y, 0, 0, size);
					// The bitmap leaves both using blocks and must be disposed by the caller; only
					// the Graphics objects are released here.
					return img;
				}
			}
		}

		static ImageAttributes GetImageAttribute(ColorMatrix colorMatrix)
		{
			ImageAttributes imageAttribute = new ImageAttributes();
			imageAttribute.ClearColorKey();
			imageAttribute.SetColorMatrix(colorMatrix);
			return imageAttribute;
		}
		static ColorMatrix GetGrayColorMatrix()
		{
			// Each input channel adds the same weight to all three color outputs, so every output
			// pixel has equal R, G and B and comes out gray. The last row adds 0.38 to each
			// channel, which lightens the result.
			float[][] colorMatrixElements ={
													 new float[]{0.2125f,  0.2125f,  0.2125f, 0,  0},
													 new float[]{0.2577f,  0.2577f,  0.2577f, 0,  0},
													 new float[]{0.0361f,  0.0361f,  0.0361f, 0,  0},
													 new float[]{     0,        0,        0,    1,  0},
													 new float[]{  0.38f,     0.38f,       0.38f,    0,  1}
												  };
			return new ColorMatrix(colorMatrixElements);
		}
		static ColorMatrix GetLightColorMatrix()
		{
			// Only alpha changes, scaled by 0.2: an opaque pixel with alpha 255 becomes alpha 51,
			// so after ChangeImage's white fill the image looks faded.
			return new ColorMatrix(new float[][]{
														new float[]{1,0,0,0,0},
														new float[]{0,1,0,0,0},
														new float[]{0,0,1,0,0},
														new float[]{0,0,0,0.2f,0},
														new float[]{0,0,0,0,1},});
		}
	}
}
