/*
 * Measures and draws a fragment's image. The natural size comes from GraphicsUtils.GetImageSize in
 * the document's resolved unit at its creation DPI. Width then adds DrawInner.Left minus
 * DrawInner.Right, and height adds DrawInner.Top minus DrawInner.Bottom. A null image gives zero
 * sizes and draws nothing.
 */
using System.Drawing;

namespace C1.FenleVel
{
	internal static partial class BarCodeUtils
	{
		public static double GetContentAutoWidth(RenderFragment rf, Image image, double height)
		{
			if (image == null)
			{
				return 0;
			}

			SizeF size = GraphicsUtils.GetImageSize(image, rf.Document.ResolvedUnit, rf.Document.CreationDpi, rf.Document.CreationDpi);

			// With aspect ratio kept and an auto width, the width is scaled by height over natural
			// height; for example, a 40 by 20 image at height 30 becomes 60 wide.
			if (rf.RenderObject.Style.ImageAlign.KeepAspectRatio &&
				rf.RenderObject.Width.IsAuto)
			{
				size.Width *= (float)(height / size.Height);
			}

			return size.Width + rf.DrawInner.Left - rf.DrawInner.Right;
		}

		public static double GetContentAutoHeight(RenderFragment rf, Image image, double width)
		{
			if (image == null) return 0;

			SizeF size = GraphicsUtils.GetImageSize(image, rf.Document.ResolvedUnit, rf.Document.CreationDpi, rf.Document.CreationDpi);

			if (rf.RenderObject.Style.ImageAlign.KeepAspectRatio &&
				rf.RenderObject.Height.IsAuto)
			{
				size.Height *= (float)(width / size.Width);
			}

			return size.Height + rf.DrawInner.Top - rf.DrawInner.Bottom;
		}

		public static void GetContentAutoSize(RenderFragment rf, Image image, ref double width, ref double height)
		{
			if (image == null)
			{
				width = 0;
				height = 0;
				return;
			}

			// Unlike the single-dimension methods, no aspect-ratio scaling is applied here.
			SizeF size = GraphicsUtils.GetImageSize(image, rf.Document.ResolvedUnit, rf.Document.CreationDpi, rf.Document.CreationDpi);

			width = size.Width;
			height = size.Height;

			width = width + (rf.DrawInner.Left - rf.DrawInner.Right);
			height = height + (rf.DrawInner.Top - rf.DrawInner.Bottom);
		}

		public static void Draw(RenderFragment rf, Image image, Graphics graphics, Rectangle boundsRect, Rectangle drawingBoundsRect)
		{
			if (image == null)
				return;

			IImageAlign imgAlign = rf.RenderObject.Style.ImageAlign;
			GraphicsUtils.DrawImage(graphics, image, drawingBoundsRect, imgAlign, null, true);
		}
	}
}
