/*
 * Converts a GcBitmap's raw 32-bit BGRA pixels into display objects: either a Direct2D bitmap made
 * by a device context, or an image helper loaded from a PNG encoding of the pixels. Both paths
 * choose a pixel format from the bitmap's Opaque and Premultiplied flags. The Direct2D path
 * premultiplies a non-opaque, non-premultiplied bitmap in place for the call and then reverts it.
 */
namespace GrapeCity.Documents.Imaging
{
    internal static class GcBitmapExt
    {
        internal static C1.Util.DX.Direct2D.PixelFormat OpaquePixelFormat = new C1.Util.DX.Direct2D.PixelFormat(
            C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm,
            C1.Util.DX.Direct2D.AlphaMode.Ignore);

        internal static C1.Util.DX.Direct2D.PixelFormat PremultipliedPixelFormat = new C1.Util.DX.Direct2D.PixelFormat(
            C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm,
            C1.Util.DX.Direct2D.AlphaMode.Premultiplied);

        public static C1.Util.DX.Direct2D.Bitmap ToD2DBitmap(this GcBitmap image, C1.Util.DX.Direct2D.DeviceContext context)
        {
            C1.Util.DX.Direct2D.BitmapProperties createProps;
            // Becomes false only when this method converted the pixels itself, so it knows to
            // convert them back.
            bool forward = true;
            if (image.Opaque)
            {
                createProps = new C1.Util.DX.Direct2D.BitmapProperties(OpaquePixelFormat, image.DpiX, image.DpiY);
            }
            else
            {
                if (!image.Premultiplied)
                {
                    image.ConvertToPremultipliedAlpha();
                    forward = false;
                }

                createProps = new C1.Util.DX.Direct2D.BitmapProperties(PremultipliedPixelFormat, image.DpiX, image.DpiY);
            }

            // Row stride is four bytes per pixel, so a 100-pixel-wide image gives 400-byte rows.
            var d2dImage = context.CreateBitmap(
                new C1.Util.DX.Size2L(image.PixelWidth, image.PixelHeight),
                image.RawData, image.PixelWidth * 4, createProps);
            // Reverts the caller's bitmap to straight alpha after the Direct2D bitmap has been
            // created.
            if (!forward)
                image.ConvertFromPremultipliedAlpha();
            return d2dImage;
        }

        public static C1.Xaml.Document.C1ImageHelper ToImage(this GcBitmap bmp,
            C1.Util.DX.Direct2D.DeviceContext context)
        {
            using (var b = new C1.Xaml.Bitmap.C1Bitmap())
            {
                if (bmp.Opaque)
                    b.Import(bmp.RawData, bmp.PixelWidth, bmp.PixelHeight, C1.Xaml.Bitmap.PixelFormat.Format32bppBgr);
                else if (bmp.Premultiplied)
                    b.Import(bmp.RawData, bmp.PixelWidth, bmp.PixelHeight,
                        C1.Xaml.Bitmap.PixelFormat.Format32bppPBgra);
                else
                    b.Import(bmp.RawData, bmp.PixelWidth, bmp.PixelHeight, C1.Xaml.Bitmap.PixelFormat.Format32bppBgra);
                var s = new System.IO.MemoryStream();
                b.SaveAsPng(s, null);
                // Rewinds the stream so FromStream reads the PNG from its first byte rather than
                // from the end.
                s.Seek(0, System.IO.SeekOrigin.Begin);
                return C1.Xaml.Document.C1ImageHelper.FromStream(s);
            }
        }
    }
}
