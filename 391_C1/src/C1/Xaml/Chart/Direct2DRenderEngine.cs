/*
 * Draws chart primitives (lines, polygons, rectangles, ellipses, pie and donut segments, text and
 * images) with Direct2D and DirectWrite. Output goes either to a SwapChainPanel placed in the
 * chart's canvas or, in export mode, to an offscreen WIC bitmap that SaveImage encodes to a
 * stream. Callers first set state in fields (fill, stroke, thickness, dash pattern, font, clip),
 * and each draw call reads that state. Polygon, line-series, pie, donut and text calls build and
 * dispose their own geometry or layout per call. A frame runs BeginDraw, which sizes the panel,
 * creates the resource manager on first use and clears the target, then the draw calls, then
 * EndDraw, which presents the swap chain when drawing succeeded.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

using DorviRo;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.WIC;
using C1.Util.DX.DirectWrite;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Controls;
using C1.Util.DX.DXGI;

namespace C1.Xaml.Chart
{
    internal class Direct2DRenderEngine : RenderHelper, IRenderEngine, IRenderEngine2
    {
        /// <summary>
        /// Default text size used until SetFont supplies a non-zero size.
        /// </summary>
        float _fontSize = 15;
        /// <summary>
        /// Width passed to every stroke call; it changes only through SetStrokeThickness and needs
        /// no brush or style to be recreated.
        /// </summary>
        float _strokeThickness = 1f;
        string _fontName = "Segoe UI";

        // FontStyle type is conflict.
        C1.Util.DX.DirectWrite.FontStyle _fontStyle;
        FontWeight _fontWeight = C1.Util.DX.DirectWrite.FontWeight.Normal;
        FontStretch _fontStretch = C1.Util.DX.DirectWrite.FontStretch.Normal;

        /// <summary>
        /// Null until SetFont receives a XamlFont, so SetFont must run before any DrawString,
        /// DrawStringRotated or MeasureString call, since those hand this format to
        /// TextLayout.Create.
        /// </summary>
        TextFormat _textFormat;

        /// <summary>
        /// Current Direct2D brushes. A null brush skips that half of a shape: no fill, no outline,
        /// and no text, since text is drawn with the fill.
        /// </summary>
        C1.Util.DX.Direct2D.Brush _stroke, _fill;
        /// <summary>
        /// Dash style built by SetStrokePattern; null means solid strokes.
        /// </summary>
        StrokeStyle _strokeStyle;

        /// <summary>
        /// Offscreen target and its backing bitmap, created only in export mode; SaveImage encodes
        /// _wicBitmap.
        /// </summary>
        WicRenderTarget _wicRenderTarget;
        C1.Util.DX.WIC.Bitmap _wicBitmap;
        /// <summary>
        /// Created lazily in both modes, because image decoding in DrawImageWithStream and encoding
        /// in SaveImage both need it.
        /// </summary>
        ImagingFactory2 _wicFactory;

        /// <summary>
        /// Host surface placed into the chart canvas. The resource manager is built on it in the
        /// first BeginDraw.
        /// </summary>
        SwapChainPanel _panel;
        ResourceManager _resourceManager;

        bool _export = false;
        /// <summary>
        /// True when the current BeginDraw found the panel size differing from the arrange size.
        /// </summary>
        bool _isResize = false;

        /// <summary>
        /// Remembers whether a clip is pushed, so that SetClipRect(null) pops only when one exists.
        /// </summary>
        _Rect? clipRect;

        /// <summary>
        /// Export mode is fixed for the lifetime of the engine and decides which target
        /// RenderTarget returns.
        /// </summary>
        public Direct2DRenderEngine(bool export = false)
        {
            _export = export;
        }

        internal bool IsExport
        {
            get { return _export; }
        }

        /// <summary>
        /// Target all drawing goes to: the WIC render target over _wicBitmap in export mode,
        /// otherwise the resource manager's device context that renders to the panel's swap chain.
        /// </summary>
        internal RenderTarget RenderTarget
        {
            get
            {
                if (_export)
                    return _wicRenderTarget;

                return _resourceManager.D2dContext;
            }
        }

        /// <summary>
        /// Runs on every BeginDraw. The factory is made once. In export mode a new bitmap and WIC
        /// render target of w by h pixels are created each time, in the premultiplied BGRA format
        /// that both WIC and Direct2D accept.
        /// </summary>
        private void CreateDeviceResources(int w, int h)
        {
            _wicFactory ??= ImagingFactory2.Create();

            if (!_export)
                return;

            _wicBitmap = C1.Util.DX.WIC.Bitmap.Create(_wicFactory, w, h, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA, BitmapCreateCacheOption.CacheOnLoad);
            var wicRenderTargetProperties = new RenderTargetProperties
            {
                PixelFormat = new C1.Util.DX.Direct2D.PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied),
            };

            _wicRenderTarget = WicRenderTarget.Create(_resourceManager.D2dFactory, _wicBitmap, wicRenderTargetProperties);
        }

        private void DiscardDeviceResource()
        {
            DXUtil.Dispose(ref _wicRenderTarget);
            DXUtil.Dispose(ref _wicBitmap);
            DXUtil.Dispose(ref _wicFactory);
        }

        /// <summary>
        /// Builds one figure starting at (xs[0], ys[0]) with a line to each following point; xs
        /// sets the count, so ys must be at least as long and xs must hold at least one point.
        /// Example: xs {0,10,20}, ys {0,5,0} starts at (0,0) and adds lines to (10,5) and (20,0). A
        /// closed figure is filled and joined back to the start; an open one is hollow.
        /// </summary>
        private C1.Util.DX.Direct2D.PathGeometry GetPathGeometry(double[] xs, double[] ys, bool close)
        {
            C1.Util.DX.Direct2D.PathGeometry pathGeometry = C1.Util.DX.Direct2D.PathGeometry.Create(_resourceManager.D2dFactory);
            GeometrySinkNative sink = pathGeometry.Open();

            int n = xs.Length - 1;
            Point2F[] points = new Point2F[n];

            for (int i = 0; i < n; i++)
            {
                points[i] = new Point2F((float)xs[i + 1], (float)ys[i + 1]);
            }

            sink.BeginFigure(new Point2F((float)xs[0], (float)ys[0]), close ? 
                FigureBegin.Filled : FigureBegin.Hollow);
            sink.AddLines(points);

            if (close)
            {
                sink.EndFigure(FigureEnd.Closed);
            }
            else
            {
                sink.EndFigure(FigureEnd.Open);
            }

            // The sink must be closed before the geometry can be drawn; the sink is then released
            // and the caller disposes the returned geometry.
            sink.Close();
            DXUtil.Dispose(ref sink);

            return pathGeometry;
        }

        /// <summary>
        /// Takes ownership of the stream and disposes it at the end. The first frame is decoded and
        /// converted to 32bpp premultiplied BGRA, because Direct2D bitmaps need that format. It is
        /// then drawn into the rectangle x, y, w, h using the DPI of the resource manager.
        /// </summary>
        private void DrawImageWithStream(Stream stream, double x, double y, double w, double h)
        {
            if (stream == null) return;

            RenderTarget d2dContext = this.RenderTarget;
            var decoder = BitmapDecoder.Create(_wicFactory, stream: stream, options: DecodeOptions.CacheOnDemand);
            var frame = decoder.GetFrame(0);
            var converter = FormatConverter.Create(_wicFactory);
            var dpi = _resourceManager.DPI;

            converter.Initialize(frame, C1.Util.DX.WIC.PixelFormat.Format32bppPBGRA, BitmapDitherType.None);
            var d2dBmp = d2dContext.CreateBitmapFromWicBitmap(converter, new BitmapProperties
            {
                DpiX = dpi,
                DpiY = dpi
            });

            d2dContext.DrawBitmap(d2dBmp, new RectF((float)x, (float)y, (float)w, (float)h), 1, BitmapInterpolationMode.Linear, new RectF(0, 0, (float)w, (float)h));

            // Intermediates are released in reverse order of creation, so nothing created during
            // the call outlives it.
            DXUtil.Dispose(ref d2dBmp);
            DXUtil.Dispose(ref converter);
            DXUtil.Dispose(ref frame);
            DXUtil.Dispose(ref decoder);
            stream.Dispose();
        }

        /// <summary>
        /// Get encoder id used in the bitmap encoder create function.
        /// </summary>
        private System.Guid GetEncoderGuid(ImageFormat fmt)
        {
            // Any format other than Png or Bmp is encoded as JPEG.
            switch (fmt)
            {
                case ImageFormat.Png:
                    return ContainerFormatGuids.Png;
                case ImageFormat.Bmp:
                    return ContainerFormatGuids.Bmp;
                default:
                    return ContainerFormatGuids.Jpeg;
            }
        }

        /// <summary>
        /// Only brushes with exactly two stops are converted; their colors go to positions 0 and 1
        /// whatever offsets the XAML stops had. Any other brush returns null, which leaves the
        /// caller's fill or stroke empty. The start and end points are copied as given.
        /// </summary>
        private C1.Util.DX.Direct2D.LinearGradientBrush Convert(Windows.UI.Xaml.Media.LinearGradientBrush lb)
        {
            if (lb.GradientStops != null && lb.GradientStops.Count == 2)
            {
                // The stop collection is disposed when this block ends, after the brush has been
                // created from it.
                using var stopCollection = C1.Util.DX.Direct2D.GradientStopCollection.Create(this.RenderTarget, new C1.Util.DX.Direct2D.GradientStop[]
                {
                            new C1.Util.DX.Direct2D.GradientStop()
                            {
                                Color = ColorF.FromArgb(lb.GradientStops[0].Color.ToArgb()),
                                Position = 0,
                            },
                            new C1.Util.DX.Direct2D.GradientStop()
                            {
                                Color = ColorF.FromArgb(lb.GradientStops[1].Color.ToArgb()),
                                Position = 1,
                            }
                });
                var gbp = new LinearGradientBrushProperties { StartPoint = new Point2F((float)lb.StartPoint.X, (float)lb.StartPoint.Y), EndPoint = new Point2F((float)lb.EndPoint.X, (float)lb.EndPoint.Y) };
                return this.RenderTarget.CreateLinearGradientBrush(gbp, null, stopCollection);
            }
            return null;
        }

        /// <summary>
        /// The panel is created once and added to the canvas only if it is not already a child, so
        /// repeated calls do not add a second panel. Outside the designer, app suspension trims the
        /// resource manager's GPU resources.
        /// </summary>
        public override void SetCanvas(Windows.UI.Xaml.Controls.Canvas canvas)
        {
            _panel ??= new SwapChainPanel();
            if (!canvas.Children.Contains(_panel))
                canvas.Children.Add(_panel);
            if (!Windows.ApplicationModel.DesignMode.DesignModeEnabled)
                Windows.UI.Xaml.Application.Current.Suspending += OnSuspending;
        }

        private void OnSuspending(object sender, Windows.ApplicationModel.SuspendingEventArgs e)
        {
            if (_resourceManager != null)
            {
                _resourceManager.Trim();
            }
        }

        /// <summary>
        /// Sizes the panel to the arrange size, with each side clamped to at least 1, so a 0 by 300
        /// arrange gives a 1 by 300 panel. It creates or resizes the device resources, opens
        /// drawing, and optionally clears the background.
        /// </summary>
        public override void BeginDraw(bool redrawAll, Windows.UI.Xaml.Media.Brush brush, Size arrangeSize)
        {
            _isResize = _panel.Width != arrangeSize.Width || _panel.Height != arrangeSize.Height;
            if (_isResize)
            {
                _panel.Width = System.Math.Max(1, arrangeSize.Width);
                _panel.Height = System.Math.Max(1, arrangeSize.Height);
            }
            if (_resourceManager == null)
            {
                _resourceManager = new ResourceManager(_panel);
            }
            else if (_isResize)
            {
                // On resize the stroke style is dropped and the context's target released before
                // the swap chain is resized. A later SetStrokePattern must then rebuild any dash
                // pattern.
                SetStrokePattern(null);
                _resourceManager.D2dContext.SetTarget(null);
                _resourceManager.ResizeContent(System.Math.Max(1, arrangeSize.Width), System.Math.Max(1, arrangeSize.Height), false);
            }

            // Sizes are truncated to whole pixels for the export bitmap, so 300.7 becomes 300.
            CreateDeviceResources((int)arrangeSize.Width, (int)arrangeSize.Height);

            RenderTarget.BeginDraw();
            RenderTarget.SetAntialiasMode(AntialiasMode.PerPrimitive);

            // A full redraw clears to the color of a solid brush; any other brush type, or null,
            // clears to transparent.
            if (redrawAll)
            {
                var bg = Windows.UI.Colors.Transparent;
                var bb = brush as Windows.UI.Xaml.Media.SolidColorBrush;
                if (bb != null)
                {
                    bg = bb.Color;
                }
                RenderTarget.Clear(new ColorF(bg));
            }
            // Resets the fill to opaque black at the start of every frame, so a frame starts with
            // a known fill.
            SetFill(Colors.Black.ToArgb());
        }

        /// <summary>
        /// Closes drawing on the active target, frees disposed native pointers, then presents with
        /// a sync interval of 1 only when EndDraw reports success.
        /// </summary>
        public override void EndDraw()
        {
            var result = RenderTarget.EndDraw(true);

            DXUtil.FreeDisposedShadowPointers();

            if (result)
            {
                var ps = new PresentParameters();
                _resourceManager.SwapChain.Present1(1, PresentFlags.None, ref ps);
            }
        }

        /// <summary>
        /// The fill is painted before the outline, so the outline stays fully visible on top.
        /// </summary>
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            var ellipse = new Ellipse(new Point2F((float)cx, (float)cy), (float)rx, (float)ry);

            if (_fill != null)
                RenderTarget.FillEllipse(ellipse, _fill);

            if (_stroke != null)
                RenderTarget.DrawEllipse(ellipse, _stroke, _strokeThickness);
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            if (_stroke == null) return;

            var point1 = new Point2F((float)x1, (float)y1);
            var point2 = new Point2F((float)x2, (float)y2);  

            RenderTarget.DrawLine(point1, point2, _stroke, _strokeThickness, _strokeStyle);
        }

        /// <summary>
        /// Needs at least two points in each array; shorter input, or no stroke, draws nothing.
        /// </summary>
        public void DrawLines(double[] xs, double[] ys)
        {
            if (_stroke == null || xs.Length < 2 || ys.Length < 2) return;

            C1.Util.DX.Direct2D.PathGeometry pathGeometry = GetPathGeometry(xs, ys, false);

            RenderTarget.DrawGeometry(pathGeometry, _stroke, _strokeThickness, _strokeStyle);
            DXUtil.Dispose(ref pathGeometry);
        }

        /// <summary>
        /// The outline is drawn before the fill, so the fill covers the inner half of the stroke
        /// width.
        /// </summary>
        public void DrawPolygon(double[] xs, double[] ys)
        {
            //Get PathGeometry
            C1.Util.DX.Direct2D.PathGeometry pathGeometry = GetPathGeometry(xs, ys, true);

            //Draw PathGeometry
            if (_stroke != null)
                RenderTarget.DrawGeometry(pathGeometry, _stroke, _strokeThickness, _strokeStyle);
            if (_fill != null)
                RenderTarget.FillGeometry(pathGeometry, _fill);

            DXUtil.Dispose(ref pathGeometry);
        }

        /// <summary>
        /// Only a BitmapImage is resolved: its UriSource is opened as an application file, and the
        /// call blocks on a background task until the stream is ready. Any other source leaves the
        /// stream null and nothing is drawn.
        /// </summary>
        public void DrawImage(object source, double x, double y, double w, double h)
        {
            if (source == null) return;

            Stream stream = null;

            if (source is BitmapImage)
            {
                var bmpImg = source as BitmapImage;
                var uri = bmpImg.UriSource;

                Task.Run(async () =>
                {
                    var file = await Windows.Storage.StorageFile.GetFileFromApplicationUriAsync(uri);
                    var rstream = await file.OpenReadAsync();
                    stream = rstream.AsStream();
                }).Wait();
            }

            DrawImageWithStream(stream, x, y, w, h);
        }

        /// <summary>
        /// Rectangles with a zero width or height are skipped before any brush is used.
        /// </summary>
        public void DrawRect(double x, double y, double w, double h)
        {
            var rect = new RectF((float)x, (float)y, (float)w, (float)h);

            if (rect.Width == 0 || rect.Height == 0)
                return;

            if (_fill != null)
                RenderTarget.FillRectangle(rect, _fill);
            if (_stroke != null)
                RenderTarget.DrawRectangle(rect, _stroke, _strokeThickness, _strokeStyle);
        }

        /// <summary>
        /// Text is laid out in a fixed 1000 by 1000 box, and pos is its top-left corner.
        /// </summary>
        public void DrawString(string s, _Point pos)
        {
            var layout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, 1000, 1000);

            if (_fill != null)
                this.RenderTarget.DrawTextLayout(new Point2F((float)pos.X, (float)pos.Y), layout, _fill);

            DXUtil.Dispose(ref layout);
        }

        /// <summary>
        /// Text is laid out within the area's size. With Truncate, glyphs outside the layout box
        /// are clipped; other wrapping values draw without clipping.
        /// </summary>
        public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None)
        {
            if (_fill == null)
                return;
            var layout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, (float)area.Width, (float)area.Height);
            if (textWrapping == TextWrapping.Truncate)
                RenderTarget.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), layout, _fill, DrawTextOptions.Clip);
            else
                RenderTarget.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), layout, _fill);

            DXUtil.Dispose(ref layout);
        }

        /// <summary>
        /// pos is treated as the bottom-left of the text: the layout is drawn one measured height
        /// above it. Example: height 20 at pos (100, 50) draws from (100, 30). A non-zero angle
        /// rotates by its negation around center, and the previous transform is restored
        /// afterwards.
        /// </summary>
        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            var savedTransform = RenderTarget.Transform;
            var size = MeasureString(s);

            if (angle != 0.0)
            {
                var matrix = Matrix3x2.Rotation((float)-angle, new Point2F((float)center.X, (float)center.Y));
                RenderTarget.SetTransform(ref matrix);
            }

            var layout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, 1000, 1000);

            if (_fill != null)
            {
                this.RenderTarget.DrawTextLayout(new Point2F((float)pos.X, (float)(pos.Y - size.Height)), layout, _fill);
            }

            if (angle != 0.0)
            {
                RenderTarget.SetTransform(ref savedTransform);
            }

            DXUtil.Dispose(ref layout);
        }

        /// <summary>
        /// Measures using the same fixed 1000 by 1000 box as DrawString with a point, so the
        /// returned size matches what that call draws.
        /// </summary>
        public _Size MeasureString(string s)
        {
            var layout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, 1000, 1000);

            layout.GetMetrics(out TextMetrics textMetrics);

            var size = new _Size(textMetrics.Width, textMetrics.Height);

            DXUtil.Dispose(ref layout);

            return size;
        }

        /// <summary>
        /// Measures within the given box, matching DrawString with an area of the same size.
        /// </summary>
        public _Size MeasureString(string s, _Size layoutSize)
        {
            var layout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, (float)layoutSize.Width, (float)layoutSize.Height);

            layout.GetMetrics(out TextMetrics textMetrics);

            var size = new _Size(textMetrics.Width, textMetrics.Height);

            DXUtil.Dispose(ref layout);

            return size;
        }

        /// <summary>
        /// A non-null rectangle pushes an aliased axis-aligned clip; null pops it only if one is
        /// recorded. Direct2D needs pushes and pops balanced before EndDraw, so each non-null call
        /// should be followed by a null call.
        /// </summary>
        public void SetClipRect(_Rect? clipRect)
        {
            if (clipRect != null)
            {
                this.clipRect = clipRect;
                var cr = clipRect.Value;

                this.RenderTarget.PushAxisAlignedClip(new RectF((float)cr.Left, (float)cr.Top, (float)cr.Width, (float)cr.Height), AntialiasMode.Aliased);
            }
            else if (this.clipRect != null)
            {
                this.RenderTarget.PopAxisAlignedClip();
                this.clipRect = null;
            }
        }

        public void SetFill(object brush)
        {
            // The previous brush is disposed first. An unrecognized brush type leaves the fill
            // null, so shapes are then only stroked and text is not drawn.
            DXUtil.Dispose(ref this._fill);

            // An int is a packed ARGB color.
            if (brush is int)
            {
                var color = ((int)brush).FromArgb();
                _fill = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, new ColorF(color));
            }
            else if (brush is Windows.UI.Xaml.Media.SolidColorBrush)
            {
                var obrush = brush as Windows.UI.Xaml.Media.SolidColorBrush;
                var color = obrush.Color;
                // The XAML opacity is folded into alpha. Example: A = 200 with opacity 0.5 gives A
                // = 100.
                var opacity = obrush.Opacity;

                this._fill = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, ColorF.FromArgb((int)(color.A * opacity), color.R, color.G, color.B));
            }
            else if (brush is Windows.UI.Xaml.Media.LinearGradientBrush)
            {
                this._fill = Convert(brush as Windows.UI.Xaml.Media.LinearGradientBrush);
            }
        }

        /// <summary>
        /// Only a XamlFont has any effect. An empty family name or a zero size keeps the previous
        /// value, while stretch and style are always taken. The text format is rebuilt using the
        /// current UI culture's name as its locale.
        /// </summary>
        public void SetFont(object font)
        {
            if (font is XamlFont plotFont)
            {
                if (plotFont.FontFamily?.Source?.Length > 0)
                    _fontName = plotFont.FontFamily.Source;

                if (plotFont.FontSize != 0)
                    _fontSize = (float)plotFont.FontSize;

                _fontStretch = plotFont.FontStretch;
                _fontStyle = plotFont.FontStyle;

                var culture = System.Globalization.CultureInfo.CurrentUICulture;
                // The old format is disposed before it is replaced, so each call leaves exactly
                // one live format.
                DXUtil.Dispose(ref _textFormat);
                _textFormat = TextFormat.Create(_resourceManager.DwFactory, _fontName, null, _fontWeight, _fontStyle, _fontStretch, _fontSize, culture.Name);
            }
        }

        /// <summary>
        /// Returns a new value and leaves the current fill and stroke untouched. A XAML brush gets
        /// a copy whose Opacity is replaced, not multiplied. An int has its alpha scaled and
        /// truncated, so 255 at 0.5 becomes 127. Other types come back unchanged.
        /// </summary>
        public object SetOpacity(object brush, double opacity)
        {
            if (brush is Windows.UI.Xaml.Media.SolidColorBrush)
            {
                var oldBrush = brush as Windows.UI.Xaml.Media.SolidColorBrush;
                var newBrush = new Windows.UI.Xaml.Media.SolidColorBrush();
                newBrush.Color = oldBrush.Color;
                newBrush.Opacity = opacity;
                brush = newBrush;
            }
            else if (brush is int)
            {
                var color = ((int)brush).FromArgb();
                color.A = (byte)(color.A * opacity);
                brush = color.ToArgb();
            }

            return brush;
        }

        /// <summary>
        /// Same conversions as SetFill, applied to the outline brush. An unrecognized type leaves
        /// the stroke null, so later lines and outlines are not drawn.
        /// </summary>
        public void SetStroke(object brush)
        {
            DXUtil.Dispose(ref _stroke);

            if (brush is int)
            {
                var color = ((int)brush).FromArgb();
                _stroke = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, new ColorF(color));
            }
            else if (brush is Windows.UI.Xaml.Media.SolidColorBrush)
            {
                var obrush = brush as Windows.UI.Xaml.Media.SolidColorBrush;
                var color = obrush.Color;
                var opacity = obrush.Opacity;

                _stroke = C1.Util.DX.Direct2D.SolidColorBrush.Create(RenderTarget, ColorF.FromArgb((int)(color.A * opacity), color.R, color.G, color.B));
            }
            else if (brush is Windows.UI.Xaml.Media.LinearGradientBrush)
            {
                _stroke = Convert(brush as Windows.UI.Xaml.Media.LinearGradientBrush);
            }
        }

        /// <summary>
        /// Null leaves solid strokes. Otherwise the values become a custom Direct2D dash array,
        /// whose lengths Direct2D scales by the stroke width, so {2, 1} draws a dash of two widths
        /// and a gap of one.
        /// </summary>
        public void SetStrokePattern(double[] pattern)
        {
            DXUtil.Dispose(ref _strokeStyle);

            if (pattern != null)
            {
                var length = pattern.Length;
                var dashes = new float[length];
                for (int i = 0; i < length; i++)
                {
                    dashes[i] = (float)pattern[i];
                }
                var strokeStyleProperties = new StrokeStyleProperties() { DashStyle = C1.Util.DX.Direct2D.DashStyle.Custom };
                _strokeStyle = StrokeStyle.Create(_resourceManager.D2dFactory, ref strokeStyleProperties, dashes);
            }
        }

        public void SetStrokeThickness(double thickness)
        {
            _strokeThickness = (float)thickness;
        }

        /// <summary>
        /// angle and sweep are in radians. Edge points use cos for X and sin for Y, so with Y
        /// pointing down a growing angle moves clockwise on screen, matching the clockwise arc.
        /// Example: center (100, 100), radius 50, angle 0, sweep π/2 gives p0 (150, 100) and p3
        /// (100, 150).
        /// </summary>
        public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
        {
            if (radius <= 0) return;

            double radiusX = radius, radiusY = radius;

            var cp = new Point2F((float)cx, (float)cy);
            // A full-circle sweep is shortened slightly, because an arc whose start and end points
            // coincide would draw nothing.
            if (sweep == 2.0 * System.Math.PI) sweep -= 0.001;
            double start = angle;
            double end = angle + sweep;
            double sinStart = System.Math.Cos(start), cosStart = System.Math.Sin(start);
            double sinEnd = System.Math.Cos(end), cosEnd = System.Math.Sin(end);

            var p0 = new Point2F((float)(cp.X + radiusX * sinStart), (float)(cp.Y + radiusY * cosStart));
            var p3 = new Point2F((float)(cp.X + radiusX * sinEnd), (float)(cp.Y + radiusY * cosEnd));

            //Pie
            C1.Util.DX.Direct2D.PathGeometry geometry = C1.Util.DX.Direct2D.PathGeometry.Create(_resourceManager.D2dFactory);
            GeometrySinkNative gsn = geometry.Open();
            gsn.BeginFigure(cp, FigureBegin.Filled);
            gsn.AddLine(p0);
            gsn.AddArc(new C1.Util.DX.Direct2D.ArcSegment()
            {
                Size = new Size2F((float)radiusX, (float)radiusY),
                ArcSize = sweep > System.Math.PI ? C1.Util.DX.Direct2D.ArcSize.Large : C1.Util.DX.Direct2D.ArcSize.Small,
                Point = p3,
                SweepDirection = C1.Util.DX.Direct2D.SweepDirection.Clockwise,
            });
            gsn.AddLine(cp);
            gsn.EndFigure(FigureEnd.Closed);
            gsn.Close();
            DXUtil.Dispose(ref gsn);

            // The stroke is drawn before the fill, so the fill covers the inner half of the
            // outline.
            if (_stroke != null)
                RenderTarget.DrawGeometry(geometry, _stroke, _strokeThickness, _strokeStyle);
            if (_fill != null)
                RenderTarget.FillGeometry(geometry, _fill);

            DXUtil.Dispose(ref geometry);
        }

        /// <summary>
        /// Draw donut segment chart.
        /// </summary>
        public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
        {
            // A negative inner radius is clamped to 0; the inner points then collapse onto the
            // center and the segment takes the shape of a pie slice.
            if (radius <= 0) return;

            if (innerRadius < 0) innerRadius = 0;
            var cp = new Point(cx, cy);
            double rx = radius, ry = radius;
            double rixScaled = innerRadius, riyScaled = innerRadius;
            if (sweep == 2.0 * System.Math.PI) sweep = 2.0 * System.Math.PI - 0.001;
            double start = angle;
            double end = angle + sweep;
            double sinStart = System.Math.Cos(start), cosStart = System.Math.Sin(start);
            double sinEnd = System.Math.Cos(end), cosEnd = System.Math.Sin(end);
            Point2F startPoint = new Point2F((float)(cp.X + rx * sinStart), (float)(cp.Y + ry * cosStart));
            Point2F endPoint = new Point2F((float)(cp.X + rx * sinEnd), (float)(cp.Y + ry * cosEnd));
            // The inner points are named by the order the path visits them: the inner end-angle
            // point first, and the start-angle point last.
            Point2F innerStartPoint = new Point2F((float)(cp.X + rixScaled * sinEnd), (float)(cp.Y + riyScaled * cosEnd));
            Point2F innerEndPoint = new Point2F((float)(cp.X + rixScaled * sinStart), (float)(cp.Y + riyScaled * cosStart));

            // Donut
            C1.Util.DX.Direct2D.PathGeometry pathGeometry = C1.Util.DX.Direct2D.PathGeometry.Create(_resourceManager.D2dFactory);

            GeometrySinkNative gsn = pathGeometry.Open();
            gsn.SetFillMode(FillMode.Alternate);
            // Path: from the inner start-angle point out to the outer start point, clockwise along
            // the outer arc, in to the inner end-angle point, then counterclockwise back along the
            // inner arc, closing a ring segment.
            gsn.BeginFigure(innerEndPoint, FigureBegin.Filled);
            gsn.AddLine(startPoint);
            gsn.AddArc(new C1.Util.DX.Direct2D.ArcSegment
            {
                Point = endPoint,
                Size = new Size2F((float)rx, (float)ry),
                SweepDirection = C1.Util.DX.Direct2D.SweepDirection.Clockwise,
                ArcSize = sweep > System.Math.PI ? C1.Util.DX.Direct2D.ArcSize.Large : C1.Util.DX.Direct2D.ArcSize.Small        
            });
            gsn.AddLine(innerStartPoint);
            gsn.AddArc(new C1.Util.DX.Direct2D.ArcSegment
            {
                Point = innerEndPoint,
                Size = new Size2F((float)rixScaled, (float)riyScaled),
                SweepDirection = C1.Util.DX.Direct2D.SweepDirection.CounterClockwise,
                ArcSize = sweep > System.Math.PI ? C1.Util.DX.Direct2D.ArcSize.Large : C1.Util.DX.Direct2D.ArcSize.Small
            });

            gsn.EndFigure(FigureEnd.Closed);
            gsn.Close();
            DXUtil.Dispose(ref gsn);

            if (_stroke != null)
                RenderTarget.DrawGeometry(pathGeometry, _stroke, _strokeThickness, _strokeStyle);
            if (_fill != null)
                RenderTarget.FillGeometry(pathGeometry, _fill);

            DXUtil.Dispose(ref pathGeometry);
        }

        /// <summary>
        /// This method is required when you want to export your chart.
        /// </summary>
        public void SaveImage(Stream stream, ImageFormat fmt, int w, int h, int dpiX = 0, int dpiY = 0)
        {
            RenderTarget.DrawBitmap(_resourceManager.Bitmap, 1, BitmapInterpolationMode.Linear);

            var encoderId = GetEncoderGuid(fmt);
            var encoder = BitmapEncoder.Create(_wicFactory, encoderId);

            encoder.Initialize(stream);

            var frameEncoder = BitmapFrameEncode.Create(encoder);
            frameEncoder.Initialize();
            frameEncoder.SetSize(w, h);
            // Resolution is written only when both values are positive; otherwise the encoder
            // keeps its default.
            if (dpiX > 0 && dpiY > 0)
            {
                frameEncoder.SetResolution(dpiX, dpiY);
            }

            frameEncoder.WriteSource(_wicBitmap);
            // The frame must be committed before the encoder, or the stream is not finalized.
            frameEncoder.Commit();

            encoder.Commit();
        }
    }
}
