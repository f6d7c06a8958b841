/*
 * Draws map content onto a Direct2D device context held by a C1DeviceManager: text, bitmaps
 * decoded from a stream, polygons, polylines and converted XAML geometries. Each draw call first
 * returns silently when the painter is disposed or a device object it needs is null. It then
 * creates its own Direct2D resources (geometry, brushes, text format, stroke style), draws, and
 * disposes them before returning, so nothing is kept between calls. Polygons and lines share
 * GetPolylineGeometry, and their brushes come from C1Util.ConvertTo sized to the shape's bounds.
 * The painter owns the device manager and disposes it in Dispose.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.WIC;
using System;
using System.Collections.Generic;
using System.IO;
using Windows.Foundation;

namespace C1.Xaml.Maps
{
    internal class C1Painter : IDisposable
    {
        /// <summary>
        /// Owned by the painter. Dispose disposes it and sets it to null, which the draw methods'
        /// null checks then catch.
        /// </summary>
        private C1DeviceManager _device;

        /// <summary>
        /// Set by Dispose. Every draw method and GetPolylineGeometry return early once it is true.
        /// </summary>
        private bool _disposed;
        private float _layoutOffset = 1;

        public C1Painter(C1DeviceManager device)
        {
            this._device = device;
        }

        /// <summary>
        /// Each point is shifted by the offsets, so (120, 80) with offsets (100, 50) becomes (20,
        /// 30). The list needs at least one point, because points[0] starts the figure. The caller
        /// owns and disposes the returned path, and null is returned once the painter is disposed.
        /// </summary>
        internal C1.Util.DX.Direct2D.Geometry GetPolylineGeometry(IList<Point> points, float offsetX, float offsetY, bool isLine = false)
        {
            if (this._disposed)
            {
                return null;
            }

            var path = C1.Util.DX.Direct2D.PathGeometry.Create(this._device.D2DFactory);
            var sink = path.Open();
            // Alternate fill mode fills self-intersecting outlines by the even-odd rule.
            sink.SetFillMode(FillMode.Alternate);
            sink.BeginFigure(new Point2F((float)(points[0].X - offsetX), (float)(points[0].Y - offsetY)), FigureBegin.Filled);

            // The loop adds a line to every point, the first included, after the figure has begun
            // at points[0].
            foreach (var point in points)
            {
                Point2F p;
                p = new Point2F((float)(point.X - offsetX), (float)(point.Y - offsetY));
                sink.AddLine(p);
            }

            // An open figure leaves the last point unjoined for polylines; a closed one links it
            // back to the start for polygons.
            if (isLine)
            {
                sink.EndFigure(FigureEnd.Open);
            }
            else
            {
                sink.EndFigure(FigureEnd.Closed);
            }

            // The sink is closed before the geometry is returned, so the path can be used for
            // bounds and drawing.
            sink.Close();
            sink.Dispose();

            return path;
        }

        /// <summary>
        /// DrawText
        /// </summary>
        public void DrawText(string text, string fontFamily, Windows.UI.Text.FontStyle fontStyle, Windows.UI.Text.FontWeight fontWeight, Windows.UI.Text.FontStretch fontStretch, Windows.UI.Color foreground, float fontSize, Rect drawingBound, float offsetX, float offsetY)
        {
            if (this._disposed)
            {
                return;
            }

            if (_device == null)
            {
                return;
            }

            if ((_device.D2DDeviceContext) == null)
            {
                return;
            }

            if ((_device.FactoryDirectWrite) == null)
            {
                return;
            }

            ColorF color = C1Util.GetColor(foreground);
            var fillBrush = C1.Util.DX.Direct2D.SolidColorBrush.Create(this._device.D2DDeviceContext, color);

            C1.Util.DX.DirectWrite.FontStyle fs = C1Util.GetFontStyle(fontStyle);
            C1.Util.DX.DirectWrite.FontWeight fw = C1Util.GetFontWeight(fontWeight);
            C1.Util.DX.DirectWrite.FontStretch fst = C1Util.GetFontStretch(fontStretch);


            // A new text format is built on every call from the converted family, weight, style,
            // stretch and size. Wrapping is turned off so the text stays on one line inside the
            // rectangle. The format and the brush are both disposed right after drawing.
            var textFormat = TextFormat.Create(this._device.FactoryDirectWrite, fontFamily, fw, fs, fst, fontSize);
            textFormat.SetWordWrapping(WordWrapping.NoWrap);

            // The layout rectangle keeps the bound's width and height; only its top-left corner
            // moves by the offsets.
            RectF position = new RectF((float)(drawingBound.Left - offsetX), (float)(drawingBound.Top - offsetY), (float)drawingBound.Width, (float)drawingBound.Height);

            this._device.D2DDeviceContext.DrawText(text, textFormat, position, fillBrush);

            DXUtil.Dispose(ref textFormat);
            DXUtil.Dispose(ref fillBrush);
        }

        /// <summary>
        /// DrawBitmap
        /// </summary>
        public void DrawBitmap(Matrix3x2 transform, Vector2 scale, RectF destinationBounds, System.IO.Stream stream)
        {
            if (this._disposed)
            {
                return;
            }

            if (this._device == null)
            {
                return;
            }

            var device = this._device.D2DDevice;
            var context = this._device.D2DDeviceContext;
            var imgFactory = this._device.WICFactory;

            if (context == null)
            {
                return;
            }

            if (device == null)
            {
                return;
            }

            if (imgFactory == null)
            {
                return;
            }

            FormatConverter formatConverter = FormatConverter.Create(this._device.WICFactory);
            // Only the stream's first frame is decoded. It is converted to premultiplied 32-bit
            // BGRA and then wrapped as a Direct2D bitmap at the device manager's DPI.
            BitmapDecoder bitmapDecoder = BitmapDecoder.Create(this._device.WICFactory, stream, DecodeOptions.MetadataCacheOnDemand);
            BitmapFrameDecode frame = bitmapDecoder.GetFrame(0);

            formatConverter.Initialize(frame, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0, BitmapPaletteType.Custom);

            var bitmap = context.CreateBitmapFromWicBitmap(formatConverter, new BitmapProperties(new C1.Util.DX.Direct2D.PixelFormat(), this._device.Dpi, this._device.Dpi));

            // The transform is set on the shared context only for this bitmap; the previous one is
            // put back after drawing.
            Matrix3x2 previousTransform;
            context.GetTransform(out previousTransform);
            context.SetTransform(ref transform);
            // The source rectangle starts at the bitmap's origin and takes the destination's size.
            // A destination-sized region from the bitmap's top-left corner is drawn without
            // scaling, at full opacity with high-quality cubic sampling.
            context.DrawBitmap(bitmap, destinationBounds, 1f, InterpolationMode.HighQualityCubic, new RectF(0f, 0f, destinationBounds.Width, destinationBounds.Height), null);
            context.SetTransform(ref previousTransform);
            stream.Flush();

            // Every WIC and Direct2D object made for this call is released here; the stream is
            // flushed but not closed.
            DXUtil.Dispose<BitmapDecoder>(ref bitmapDecoder);
            DXUtil.Dispose(ref frame);
            DXUtil.Dispose(ref formatConverter);
            DXUtil.Dispose(ref bitmap);
        }

        /// <summary>
        /// DrawPolygon
        /// </summary>
        public void DrawPolygon(IList<Point> points, C1Brush fill, C1Brush stroke, float strokeThickness, float offsetX, float offsetY)
        {
            if (this._disposed)
            {
                return;
            }

            if (_device == null)
            {
                return;
            }

            if ((_device.D2DDeviceContext) == null)
            {
                return;
            }

            // Polygons use a closed figure. The geometry is null only when the painter is
            // disposed, and then nothing is drawn.
            var geometry = GetPolylineGeometry(points, offsetX, offsetY);

            if (geometry != null)
            {
                var rect = geometry.GetBounds();
                // Both brushes are sized to the geometry bounds, so a gradient stretches across
                // the polygon. A null fill or stroke yields a null brush, and that pass is
                // skipped.
                var fillBrush = C1Util.ConvertTo(fill, this._device.D2DDeviceContext, rect);
                var strokeBrush = C1Util.ConvertTo(stroke, this._device.D2DDeviceContext, rect);

                var useClip = true;

                // Drawing is clipped to the geometry's bounds, so stroke pixels outside them are
                // not drawn. If all points share one x or one y, the bounds have zero width or
                // height and clipping would hide everything, so the clip is skipped.
                var clipRect = geometry.GetBounds();
                if (clipRect.Width == 0f || clipRect.Height == 0f)
                    useClip = false;

                if (useClip)
                    this._device.D2DDeviceContext.PushAxisAlignedClip(clipRect, AntialiasMode.Aliased);

                if (fillBrush != null)
                    this._device.D2DDeviceContext.FillGeometry(geometry, fillBrush);

                if (strokeBrush != null)
                {
                    // A thickness of 0 calls the DrawGeometry overload that takes no width.
                    if (strokeThickness == 0)
                    {
                        this._device.D2DDeviceContext.DrawGeometry(geometry, strokeBrush);
                    }
                    else
                    {
                        this._device.D2DDeviceContext.DrawGeometry(geometry, strokeBrush, strokeThickness);
                    }
                }
                    

                // The pop is guarded by the same flag as the push, so each pushed clip is popped
                // exactly once.
                if (useClip)
                    this._device.D2DDeviceContext.PopAxisAlignedClip();

                DXUtil.Dispose(ref geometry);
                DXUtil.Dispose(ref fillBrush);
                DXUtil.Dispose(ref strokeBrush);

            }
        }

        public void DrawLine(List<Point> points, C1StrokeStyleProperties properties, float offsetX, float offsetY)
        {
            if (this._disposed)
            {
                return;
            }

            if (_device == null)
            {
                return;
            }

            if ((_device.D2DDeviceContext) == null)
            {
                return;
            }

            // An open figure keeps the line's last point from being joined back to the first.
            var geometry = GetPolylineGeometry(points, offsetX, offsetY, true);

            if (geometry != null)
            {
                var rect = geometry.GetBounds();
                var fillBrush = C1Util.ConvertTo(null, this._device.D2DDeviceContext, rect);
                var strokeBrush = C1Util.ConvertTo(properties.Stroke, this._device.D2DDeviceContext, rect);

                var clipRect = geometry.GetBounds();
                var useClip = true;
                if (clipRect.Width == 0f || clipRect.Height == 0f)
                    useClip = false;

                // This uses the same zero-size rule as DrawPolygon, but the clip is antialiased
                // per primitive.
                if (useClip)
                    this._device.D2DDeviceContext.PushAxisAlignedClip(clipRect, AntialiasMode.PerPrimitive);

                if (fillBrush != null)
                    this._device.D2DDeviceContext.FillGeometry(geometry, fillBrush);

                // Caps, join, miter limit and dash offset from properties become a Direct2D stroke
                // style built on the factory. The style and properties.StrokeThickess shape the
                // stroke, and the style is disposed with the other resources. properties must not
                // be null.
                var properties2 = C1Util.ConvertStrokeStyleProperties(properties);
                var strokeStrole = StrokeStyle.Create(this._device.D2DFactory, ref properties2);

                if (strokeBrush != null)
                {
                    this._device.D2DDeviceContext.DrawGeometry(geometry, strokeBrush, (float)properties.StrokeThickess, strokeStrole);
                }

                if (useClip)
                    this._device.D2DDeviceContext.PopAxisAlignedClip();

                DXUtil.Dispose(ref geometry);
                DXUtil.Dispose(ref fillBrush);
                DXUtil.Dispose(ref strokeBrush);
                DXUtil.Dispose(ref strokeStrole);
            }
        }

        public void DrawGeometry(C1Brush fill, C1Brush stroke, C1Geometry geometry, float strokeThickness, Point position, double offsetX, double offsetY)
        {
            if (this._disposed)
            {
                return;
            }

            if (_device == null)
            {
                return;
            }

            if ((_device.D2DDeviceContext) == null)
            {
                return;
            }

            if (geometry != null)
            {
                // The C1 geometry's type picks the conversion, which gets the position and both
                // offsets. The geometry must be one of the four types C1Util.ConvertGeometryTo
                // handles, since a null result would fail at GetBounds.
                var rawGeometry = C1Util.ConvertGeometryTo(this._device.D2DFactory, geometry, position, offsetX, offsetY);
                var rect = rawGeometry.GetBounds();

                // No clip is pushed here. Each brush is sized to the geometry bounds, used, and
                // disposed inside its own block.
                if (fill != null)
                {
                    var fillBrush = C1Util.ConvertTo(fill, this._device.D2DDeviceContext, rect);

                    if (fillBrush != null)
                        this._device.D2DDeviceContext.FillGeometry(rawGeometry, fillBrush);

                    DXUtil.Dispose(ref fillBrush);
                }

                if (stroke != null)
                {
                    var strokeBrush = C1Util.ConvertTo(stroke, this._device.D2DDeviceContext, rect);

                    if (strokeBrush != null)
                    {
                        if (strokeThickness == 0)
                        {
                            this._device.D2DDeviceContext.DrawGeometry(rawGeometry, strokeBrush);
                        }
                        else
                        {
                            this._device.D2DDeviceContext.DrawGeometry(rawGeometry, strokeBrush, strokeThickness);
                        }
                    }
                        

                    DXUtil.Dispose(ref strokeBrush);
                }

                DXUtil.Dispose(ref rawGeometry);
                
            }
        }

        /// <summary>
        /// The painter is marked disposed before the device manager is released. A second call
        /// finds _device null and only sets the flag again.
        /// </summary>
        public void Dispose()
        {
            this._disposed = true;

            if (this._device != null)
            {
                this._device.Dispose();
                this._device = null;
            }
        }
    }    
}
