/*
 * Static WinForms drawing helpers: stretching a skin image into a rectangle by slices, drawing an
 * image in a disabled style, measuring border styles, loading embedded images and painting a
 * colour swatch background. DrawNineSlice compares the image size with the target size to choose
 * between a plain draw, horizontal slices, vertical slices or a full nine-slice draw. Each slice
 * is at most a third of both the image and the target on its axis, and is the same size in source
 * and target. As a result, edges and corners map pixel for pixel while only the middle parts
 * stretch.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

internal static class ImageRenderer {
  /// <summary>
  /// Example: an image 30 wide in a target 100 wide gives slice 10, so source columns 10..19
  /// stretch over target columns 10..89 and the 10-pixel ends copy 1:1. A target or image under 3
  /// pixels wide gives slice 0, so only the whole image is stretched.
  /// </summary>
  internal static void DrawHorizontalSlices(global::System.Drawing.Graphics graphics, global::System.Drawing.Image image, int x, int y, int width, int height) {
    int imageWidth = image.Width;
    int imageHeight = image.Height;
    int slice = Math.Min(imageWidth / 3, width / 3);
    Rectangle destRect = new Rectangle(x + slice, y, width - slice - slice, height);
    graphics.DrawImage(image, destRect, slice, 0, imageWidth - slice - slice, imageHeight, GraphicsUnit.Pixel);
    if (slice <= 0)
      return;
    destRect.X = x;
    destRect.Width = slice;
    graphics.DrawImage(image, destRect, 0, 0, slice, imageHeight, GraphicsUnit.Pixel);
    destRect.X = x + width - slice;
    graphics.DrawImage(image, destRect, imageWidth - slice, 0, slice, imageHeight, GraphicsUnit.Pixel);
  }

  /// <summary>
  /// Same scheme as DrawHorizontalSlices, applied to the vertical axis.
  /// </summary>
  internal static void DrawVerticalSlices(global::System.Drawing.Graphics graphics, global::System.Drawing.Image image, int x, int y, int width, int height) {
    int imageWidth = image.Width;
    int imageHeight = image.Height;
    int slice = Math.Min(imageHeight / 3, height / 3);
    Rectangle destRect = new Rectangle(x, y + slice, width, height - slice - slice);
    graphics.DrawImage(image, destRect, 0, slice, imageWidth, imageHeight - slice - slice, GraphicsUnit.Pixel);
    if (slice <= 0)
      return;
    destRect.Y = y;
    destRect.Height = slice;
    graphics.DrawImage(image, destRect, 0, 0, imageWidth, slice, GraphicsUnit.Pixel);
    destRect.Y = y + height - slice;
    graphics.DrawImage(image, destRect, 0, imageHeight - slice, imageWidth, slice, GraphicsUnit.Pixel);
  }

  /// <summary>
  /// If only the height matches, draws horizontal slices; if both sizes match, draws the image at
  /// its position. If only the width matches, draws vertical slices. Otherwise it draws the centre
  /// first, then all edges and corners when both slice sizes are positive, or only the side strips
  /// or the top and bottom strips when just one is.
  /// </summary>
  internal static void DrawNineSlice(global::System.Drawing.Graphics graphics, global::System.Drawing.Image image, int x, int y, int width, int height) {
    int imageWidth = image.Width;
    int imageHeight = image.Height;
    if (imageHeight == height) {
      if (imageWidth != width) {
        ImageRenderer.DrawHorizontalSlices(graphics, image, x, y, width, height);
        return;
      }
      graphics.DrawImage(image, x, y);
      return;
    }
    if (imageWidth == width) {
      ImageRenderer.DrawVerticalSlices(graphics, image, x, y, width, height);
    } else {
      int sliceWidth = Math.Min(imageWidth / 3, width / 3);
      int sliceHeight = Math.Min(imageHeight / 3, height / 3);
      int doubleWidth = sliceWidth + sliceWidth;
      int doubleHeight = sliceHeight + sliceHeight;
      Rectangle destRect = new Rectangle(x + sliceWidth, y + sliceHeight, width - doubleWidth, height - doubleHeight);
      graphics.DrawImage(image, destRect, sliceWidth, sliceHeight, imageWidth - doubleWidth, imageHeight - doubleHeight, GraphicsUnit.Pixel);
      bool hasSideSlices = sliceWidth > 0;
      bool hasEdgeSlices = sliceHeight > 0;
      if (hasSideSlices & hasEdgeSlices) {
        destRect.X = x;
        destRect.Width = sliceWidth;
        graphics.DrawImage(image, destRect, 0, sliceHeight, sliceWidth, imageHeight - doubleHeight, GraphicsUnit.Pixel);
        destRect.X = x + width - sliceWidth;
        graphics.DrawImage(image, destRect, imageWidth - sliceWidth, sliceHeight, sliceWidth, imageHeight - doubleHeight, GraphicsUnit.Pixel);
        destRect.X = x + sliceWidth;
        destRect.Width = width - doubleWidth;
        destRect.Y = y;
        destRect.Height = sliceHeight;
        graphics.DrawImage(image, destRect, sliceWidth, 0, imageWidth - doubleWidth, sliceHeight, GraphicsUnit.Pixel);
        destRect.Y = y + height - sliceHeight;
        graphics.DrawImage(image, destRect, sliceWidth, imageHeight - sliceHeight, imageWidth - doubleWidth, sliceHeight, GraphicsUnit.Pixel);
        destRect.X = x;
        destRect.Width = sliceWidth;
        graphics.DrawImage(image, destRect, 0, imageHeight - sliceHeight, sliceWidth, sliceHeight, GraphicsUnit.Pixel);
        destRect.X = x + width - sliceWidth;
        graphics.DrawImage(image, destRect, imageWidth - sliceWidth, imageHeight - sliceHeight, sliceWidth, sliceHeight, GraphicsUnit.Pixel);
        destRect.Y = y;
        graphics.DrawImage(image, destRect, imageWidth - sliceWidth, 0, sliceWidth, sliceHeight, GraphicsUnit.Pixel);
        destRect.X = x;
        graphics.DrawImage(image, destRect, 0, 0, sliceWidth, sliceHeight, GraphicsUnit.Pixel);
      } else {
        if (hasSideSlices) {
          destRect.X = x;
          destRect.Width = sliceWidth;
          graphics.DrawImage(image, destRect, 0, 0, sliceWidth, imageHeight, GraphicsUnit.Pixel);
          destRect.X = x + width - sliceWidth;
          graphics.DrawImage(image, destRect, imageWidth - sliceWidth, 0, sliceWidth, imageHeight, GraphicsUnit.Pixel);
        } else {
          if (!hasEdgeSlices)
            return;
          destRect.Y = y;
          destRect.Height = sliceHeight;
          graphics.DrawImage(image, destRect, 0, 0, imageWidth, sliceHeight, GraphicsUnit.Pixel);
          destRect.Y = y + height - sliceHeight;
          graphics.DrawImage(image, destRect, 0, imageHeight - sliceHeight, imageWidth, sliceHeight, GraphicsUnit.Pixel);
        }
      }
    }
  }

  /// <summary>
  /// Draws the image centred in bounds with black remapped to a system colour, after optionally
  /// making one colour of a bitmap transparent.
  /// </summary>
  public static void DrawDisabledImage(
    global::System.Drawing.Graphics graphics,
    global::System.Drawing.Image imageObj,
    Rectangle bounds,
    Color color,
    bool forceControlTextForBlackPixels,
    bool free) {
    if (imageObj == null || bounds.IsEmpty)
      return;
    ColorMap colorMap = new ColorMap();
    colorMap.OldColor = Color.Black;
    colorMap.NewColor = forceControlTextForBlackPixels ? SystemColors.ControlText : SystemColors.ControlDark;
    ColorMap[] map = new ColorMap[] { colorMap };
    ImageAttributes imageAttr = new ImageAttributes();
    imageAttr.SetRemapTable(map, ColorAdjustType.Bitmap);
    Rectangle rectangle = bounds;
    // Shrinking keeps the fractional factor, but enlarging is truncated to a whole factor. For
    // example, a 16x16 image in 40x40 bounds gets 2.5, truncated to 2, and is drawn 32x32 at
    // offset 4,4.
    double scale = Math.Min((double) rectangle.Width / (double) imageObj.Width, (double) rectangle.Height / (double) imageObj.Height);
    if (scale > 1.0)
      scale = (double) (int) scale;
    int scaledWidth = (int) Math.Min((double) bounds.Width, scale * (double) imageObj.Width);
    int scaledHeight = (int) Math.Min((double) bounds.Height, scale * (double) imageObj.Height);
    rectangle.Offset((rectangle.Width - scaledWidth) / 2, (rectangle.Height - scaledHeight) / 2);
    rectangle.Width = scaledWidth;
    rectangle.Height = scaledHeight;
    if (free)
      rectangle.Offset(1, 1);
    if (imageObj is Bitmap) {
      // With no colour given, the bottom-left pixel is taken as the colour to make transparent.
      if (color.Equals((object) Color.Empty))
        color = ((Bitmap) imageObj).GetPixel(0, imageObj.Height - 1);
      // MakeTransparent changes the passed bitmap itself; icons and empty, all-zero or Transparent
      // colours are skipped.
      if (!imageObj.RawFormat.Equals((object) ImageFormat.Icon) && !color.Equals((object) Color.Empty) && (!color.Equals((object) Color.FromArgb(0)) && !color.Equals((object) Color.Transparent)))
        ((Bitmap) imageObj).MakeTransparent(color);
    }
    graphics.DrawImage(imageObj, rectangle, 0, 0, imageObj.Width, imageObj.Height, GraphicsUnit.Pixel, imageAttr, (Graphics.DrawImageAbort) null, IntPtr.Zero);
    imageAttr.Dispose();
  }

  /// <summary>
  /// FixedSingle and Fixed3D map to the system border sizes; any other style gives an empty size.
  /// </summary>
  public static Size GetBorderSize(BorderStyle borderstyle) {
    switch (borderstyle) {
      case BorderStyle.FixedSingle:
        return SystemInformation.BorderSize;
      case BorderStyle.Fixed3D:
        return SystemInformation.Border3DSize;
      default:
        return Size.Empty;
    }
  }

  /// <summary>
  /// Looks up a manifest resource in this class's assembly by appending the name to a fixed prefix,
  /// so x.png becomes C1.Win.GaldaZo.Resources.x.png; returns null when it is absent.
  /// </summary>
  public static global::System.Drawing.Image LoadEmbeddedImage(string name) {
    Assembly assembly = Assembly.GetAssembly(typeof (ImageRenderer));
    if (assembly == (Assembly) null)
      throw new InvalidOperationException();
    string str = string.Format("C1.Win.GaldaZo.Resources.{0}", (object) name);
    global::System.IO.Stream manifestResourceStream = assembly.GetManifestResourceStream(str);
    if (manifestResourceStream != null)
      return Image.FromStream(manifestResourceStream);
    return (global::System.Drawing.Image) null;
  }
  
  /// <summary>
  /// With free set, draws a dark gray frame and a white frame inside it, then fills a 2-pixel
  /// inset. An empty colour fills with a hatch, Transparent with white and a red diagonal, and any
  /// other colour with itself.
  /// </summary>
  internal static void DrawBackdrop(global::System.Drawing.Graphics graphics, Color color, bool free, Rectangle rect) {
    Rectangle r;
    if (free) {
      graphics.DrawRectangle(Pens.DarkGray, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
      graphics.DrawRectangle(Pens.White, rect.X + 1, rect.Y + 1, rect.Width - 3, rect.Height - 3);
      r = Rectangle.Inflate(rect, -2, -2);
    } else
      r = rect;
    if (color.IsEmpty) {
      HatchBrush hatchBrush = new HatchBrush(HatchStyle.WideDownwardDiagonal, Color.Gray, Color.White);
      // Anchors the hatch at the rectangle's corner so the pattern does not depend on where the
      // swatch sits.
      graphics.RenderingOrigin = new Point(rect.X, rect.Y);
      graphics.FillRectangle((Brush) hatchBrush, r);
      hatchBrush.Dispose();
    } else if (color == Color.Transparent) {
      Pen pen = new Pen(Color.Red, 3f);
      graphics.FillRectangle(Brushes.White, r);
      // The line runs corner to corner of rect but is clipped to the inner area, and the previous
      // clip is restored afterwards.
      Region clip = graphics.Clip;
      graphics.IntersectClip(r);
      graphics.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Top);
      graphics.Clip = clip;
      clip.Dispose();
      pen.Dispose();
    } else {
      // Partly transparent colours get a white base, so the result does not depend on what was
      // painted underneath.
      if (color.A < byte.MaxValue)
        graphics.FillRectangle(Brushes.White, r);
      SolidBrush solidBrush = new SolidBrush(color);
      graphics.FillRectangle((Brush) solidBrush, r);
      solidBrush.Dispose();
    }
  }
}
