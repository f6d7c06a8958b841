/*
 * Draws chart primitives (lines, polylines, polygons, rectangles, ellipses, images, and
 * horizontal, rotated and vertical text) onto a Windows Forms control through Direct2D and
 * DirectWrite wrappers. The constructor creates the Direct2D factory and, when it is supported,
 * the device-independent factories and a default text format. It also hooks the control's handle
 * and size events so device resources follow the window handle and a resize is applied at the next
 * BeginDraw. Drawing calls run between BeginDraw and EndDraw and use the stroke brush, thickness,
 * dash style, fill brush and font held in fields by the Set* methods. A static extension class
 * maps WinForms ImageLayout modes onto DrawImage and DrawTiledImage calls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DorviRo;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;

namespace C1.Win.Chart
{
    internal partial class DxRenderEngine : IRenderEngine, IDisposable, IValueProvider, IDrawTiledImage, IDrawVerticalString
    {
        /// <summary>
        /// Viewport size last applied to the swap-chain buffers; ResizeContent compares it with the
        /// control size to decide whether the buffers must change.
        /// </summary>
        private int _vpWidth;
        private int _vpHeight;
        private C1.Util.DX.Direct2D.Factory1 _d2dFactory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private C1.Util.DX.DXGI.Factory2 _dxgiFactory;
        private BitmapProperties1 _bmpPropsOutput;
        private SwapChain1 _swapChain;
        private C1.Util.DX.Direct2D.Device _d2dDevice;
        private DeviceContext _d2dContext;
        private SolidColorBrush _stroke;
        private StrokeStyle _strokeStyle;
        private C1.Util.DX.Direct2D.Brush _fill;
        private TextFormat _textFormat;
        /// <summary>
        /// When false, BeginDraw calls CreateDeviceResources and forces a full redraw;
        /// DiscardDeviceResources sets it back to false.
        /// </summary>
        private bool _deviceResourcesCreated;
        /// <summary>
        /// Set by SizeChanged and consumed by the next BeginDraw, so buffers are resized only at
        /// the start of a frame, not inside the event.
        /// </summary>
        private bool _contentResized;
        private Control _ctrl;
        /// <summary>
        /// Remembers the last clip given to SetClipRect, so clearing pops an axis-aligned clip only
        /// when one was recorded.
        /// </summary>
        private _Rect? clipRect;
        /// <summary>
        /// Converts point font sizes to device-independent units in SetFont; stays 96 until the
        /// desktop DPI is read.
        /// </summary>
        private float _dpi = 96;
        private float _strokeThickness = 1;
        /// <summary>
        /// Becomes false only when SetStrokePattern receives an empty array; every stroking call
        /// checks it together with a non-null stroke brush.
        /// </summary>
        private bool _hasStroke = true; // hdl0251 <- 任意ライン型の時はストロークを行わない

        public DxRenderEngine(Control ctrl)
        {
            _d2dFactory = C1.Util.DX.Direct2D.Factory1.Create(C1.Util.DX.Direct2D.FactoryType.MultiThreaded);
            if (_d2dFactory.IsSupported)
            {
                CreateDeviceIndependentResources();
            }
            _ctrl = ctrl;
            // Device resources depend on the window handle, so they are dropped when the handle is
            // destroyed and rebuilt for a new one.
            _ctrl.HandleCreated += _ctrl_HandleCreated;
            _ctrl.HandleDestroyed += _ctrl_HandleDestroyed;
            _ctrl.SizeChanged += _ctrl_SizeChanged;
        }
        private void _ctrl_SizeChanged(object sender, EventArgs e)
        {
            // Only records the change; the actual buffer resize waits for BeginDraw, when no
            // drawing is in progress.
            _contentResized = true;
        }
        private void _ctrl_HandleDestroyed(object sender, EventArgs e)
        {
            if (_d2dFactory.IsSupported)
            {
                DiscardDeviceResources();
            }
        }
        private void _ctrl_HandleCreated(object sender, EventArgs e)
        {
            if (_d2dFactory.IsSupported)
            {
                CreateDeviceResources(_ctrl.Handle);
            }
        }
        public void Dispose()
        {
            // Device-dependent objects are released before the factories and text format they were
            // created from.
            if (_d2dFactory.IsSupported)
            {
                DiscardDeviceResources();
                DiscardDeviceIndependentResource();
            }
        }

        private void CreateDeviceIndependentResources()
        {
            float x, y;
            // For example, 96 and 120 give a _dpi of 108.
            _d2dFactory.GetDesktopDpi(out x, out y);
            // The desktop DPI is stored as the mean of the two axes and is used for font sizes.
            _dpi = (x + y) / 2;
            _dwFactory = C1.Util.DX.DirectWrite.Factory.Create(C1.Util.DX.DirectWrite.FactoryType.Shared);
            _dxgiFactory = C1.Util.DX.DXGI.Factory2.Create();

            // The target bitmap uses BGRA with alpha ignored and 96 DPI, so one DIP equals one
            // pixel; CannotDraw plus Target marks it as a render target only, matching the
            // swap-chain buffer wrapped in ResizeContent.
            PixelFormat pixf = new PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Ignore);
            _bmpPropsOutput = new BitmapProperties1(pixf, 96, 96, BitmapOptions.CannotDraw | BitmapOptions.Target);


            var ci = System.Globalization.CultureInfo.CurrentUICulture;

            // Default format until SetFont replaces it: Segoe UI at 16 DIPs, with the locale taken
            // from the current UI culture.
            _textFormat = TextFormat.Create(_dwFactory,
                 "Segoe UI",
                 null,
                 C1.Util.DX.DirectWrite.FontWeight.Regular,
                 C1.Util.DX.DirectWrite.FontStyle.Normal,
                 FontStretch.Normal,
                 16,
                 ci.Name);
        }
        private void DiscardDeviceIndependentResource()
        {
            C1.Util.DX.DXUtil.Dispose(ref _dwFactory);
            C1.Util.DX.DXUtil.Dispose(ref _dxgiFactory);
            C1.Util.DX.DXUtil.Dispose(ref _textFormat);
            _d2dFactory.Dispose();
        }

        private void DiscardDeviceResources()
        {
            // The flag makes a second call do nothing, so a HandleDestroyed followed by Dispose
            // does not release the same objects twice.
            if (_deviceResourcesCreated)
            {
                // Brushes and the stroke style go first, then the device, context and swap chain
                // they were created on.
                C1.Util.DX.DXUtil.Dispose(ref _stroke);
                C1.Util.DX.DXUtil.Dispose(ref _strokeStyle);
                C1.Util.DX.DXUtil.Dispose(ref _fill);

                C1.Util.DX.DXUtil.Dispose(ref _d2dDevice);
                C1.Util.DX.DXUtil.Dispose(ref _d2dContext);
                C1.Util.DX.DXUtil.Dispose(ref _swapChain);
                _deviceResourcesCreated = false;
            }
        }

        /// <summary>
        /// コンテンツのリサイズを処理する。
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <returns>リサイズが起こされていた場合に true を返す。</returns>
        private bool ResizeContent(int w, int h)
        {
            // resize when the size is changed
            if (_vpWidth != w)
            {
                // The width changed. Height is assigned below in every resizing path, so a change
                // in both dimensions is still fully applied.
                _vpWidth = w;
            }
            else if (_vpHeight != h)
            {
                _vpHeight = h;
            }
            else
            {
                // Same size: the buffers and target are left untouched, and the caller does not
                // force a clear.
                return false;
            }

            // For example, 800x600 to 1024x600 takes the width branch and this keeps the height at
            // 600 before resizing.
            _vpHeight = h;

            // The target bitmap refers to the current back buffer, which must no longer be
            // referenced while DXGI resizes the buffers.
            _d2dContext.SetTarget(null);
            // A buffer count and flags of 0 keep the existing values; only the size changes, with
            // the same pixel format as the target properties.
            _swapChain.ResizeBuffers(0, w, h, C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, 0);

            // Wraps back buffer 0 as a DXGI surface and builds a target bitmap on it with
            // _bmpPropsOutput; the using blocks release only these local wrappers after SetTarget.
            using (var surface = new Surface2(_swapChain.GetBuffer(0, DXUtil.GetGuidFromType(typeof(Surface2)))))
            {
                using (var bmp = _d2dContext.CreateBitmap1FromDxgiSurface(surface, _bmpPropsOutput))
                {
                    _d2dContext.SetTarget(bmp);
                }
            }
            // Tells BeginDraw that the new buffers must be cleared and redrawn in full.
            return true;
        }

        public void BeginDraw(bool redrawAll, System.Drawing.Color color)
        {
            if (!_deviceResourcesCreated)
            {
                // Fresh buffers hold no earlier content, so a full clear is forced whatever the
                // caller asked.
                CreateDeviceResources(_ctrl.Handle);
                redrawAll = true;
            }
            else if (_contentResized)
            {
                // A real resize forces a full redraw; an event that leaves the size unchanged
                // keeps the caller's choice.
                redrawAll |= ResizeContent(_ctrl.Width, _ctrl.Height);
                _contentResized = false;
            }

            var context = _d2dContext;
            context.BeginDraw();
            // Every frame starts aliased; SetAAMode can switch to per-primitive antialiasing
            // afterwards.
            context.SetAntialiasMode(AntialiasMode.Aliased);
            if (redrawAll)
            {
                // Without a full redraw, the previous contents stay and new drawing goes on top of
                // them.
                context.Clear(ColorF.FromArgb(color.A, color.R, color.G, color.B));
            }
        }

        public void EndDraw()
        {
            bool ok = _d2dContext.EndDraw(true);
            if (ok)
            {
                RectL[] dirties = null;
                // A null dirty-rectangle list is passed, so no partial region is given for the
                // present.
                ok = _swapChain.Present1(0, 0, dirties);
            }
            if (!ok)
            {
                // A failed draw or present drops the device resources and clears the flag, so the
                // next BeginDraw recreates them and redraws everything.
                DiscardDeviceResources();
            }
        }

        public void SetStroke(int color)
        {
            C1.Util.DX.DXUtil.Dispose(ref _stroke);
            // An ARGB value of 0 means no stroke. Any other value, such as 0xFFFF0000 for opaque
            // red, creates a new brush on the device context, so this needs device resources.
            _stroke = (color == 0) ? null : SolidColorBrush.Create(_d2dContext, ColorF.FromArgb(color));
        }

        public void SetStrokeThickness(double thickness)
        {
            // Stored as a float and applied to every later DrawLine, DrawLines, DrawPolygon,
            // DrawRect and DrawEllipse.
            _strokeThickness = (float)thickness;
        }

        public void SetStrokePattern(double[] pattern)
        {
            // A null pattern leaves no style, which gives solid lines. An empty one turns stroking
            // off. A non-empty one becomes a custom dash array.
            C1.Util.DX.DXUtil.Dispose(ref _strokeStyle);
            _hasStroke = true; // hdl0251
            if (pattern != null)
            {
                int n = pattern.Length;
                if (n > 0)
                {
                    var dashes = new float[n];
                    for (int i = 0; i < n; ++i)
                    {
                        dashes[i] = (float)pattern[i];
                    }
                    // Only the dash style is set; the other stroke properties keep their defaults.
                    // Direct2D scales custom dashes by stroke width, so {4, 2} at thickness 2
                    // gives 8-unit dashes and 4-unit gaps.
                    StrokeStyleProperties props = new StrokeStyleProperties { DashStyle = DashStyle.Custom };
                    _strokeStyle = _d2dFactory.CreateStrokeStyle(ref props, dashes);
                }
                else
                {
                    // hdl0251
                    _hasStroke = false;
                }
            }
        }

        public void SetFill(int color)
        {
            C1.Util.DX.DXUtil.Dispose(ref _fill);
            // As with the stroke, 0 clears the fill and any other ARGB value creates a solid brush
            // on the context.
            _fill = (color == 0) ? null : SolidColorBrush.Create(_d2dContext, ColorF.FromArgb(color));
        }

        public object SetOpacity(object brush, double opacity)
        {
            return RenderUtils.SetOpacity(brush, opacity);
        }

        public void SetFont(object font)
        {
            // Anything that is not a System.Drawing.Font is ignored and the current format stays
            // in use.
            var f = font as System.Drawing.Font;
            if (f != null)
            {
                C1.Util.DX.DXUtil.Dispose(ref _textFormat);
                // Only family, bold and italic carry over. The point size becomes DIPs as points
                // times DPI over 72; for example, 9 pt at 96 DPI gives 12 and at 120 DPI gives 15.
                _textFormat = TextFormat.Create(_dwFactory,
                     f.FontFamily.Name,
                     null,
                     f.Bold ? C1.Util.DX.DirectWrite.FontWeight.Bold : C1.Util.DX.DirectWrite.FontWeight.Regular,
                     f.Italic ? C1.Util.DX.DirectWrite.FontStyle.Italic : C1.Util.DX.DirectWrite.FontStyle.Normal,
                     FontStretch.Normal,
                     f.SizeInPoints * _dpi / 72,
                     System.Globalization.CultureInfo.CurrentUICulture.Name);
            }
        }

        public void DrawLine(double x1, double y1, double x2, double y2)
        {
            if (_stroke != null && _hasStroke) // hdl0251
            {
                _d2dContext.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), _stroke, _strokeThickness, _strokeStyle);
            }
        }

        public void DrawLines(double[] xs, double[] ys)
        {
            // n is the number of segments. Two or more points are needed, and ys must hold at
            // least as many entries as xs.
            int n = xs.Length - 1;
            if (n > 0 && _stroke != null && _hasStroke) // hdl0251
            {
                // drawing line segments from the 2nd point
                var points = new Point2F[n];
                for (int i = 0; i < n; ++i)
                {
                    points[i] = new Point2F((float)xs[i + 1], (float)ys[i + 1]);
                }
                var geo = _d2dFactory.CreatePathGeometry();
                var sink = geo.Open();
                // The first point opens a hollow, open figure and the rest are added as lines, so
                // only the outline is stroked. The geometry is built and disposed on each call.
                sink.BeginFigure(new Point2F((float)xs[0], (float)ys[0]), FigureBegin.Hollow);
                sink.AddLines(points);
                sink.EndFigure(FigureEnd.Open);
                sink.Close();
                DXUtil.Dispose(ref sink);
                _d2dContext.DrawGeometry(geo, _stroke, _strokeThickness, _strokeStyle);
                DXUtil.Dispose(ref geo);
            }
        }

        public void DrawPolygon(double[] xs, double[] ys)
        {
            // The figure starts at point 0 and closes back to it. xs must not be empty, because n
            // would then be -1 and the array allocation would throw.
            int n = xs.Length - 1;
            var points = new Point2F[n];
            for (int i = 0; i < n; ++i)
            {
                points[i] = new Point2F((float)xs[i + 1], (float)ys[i + 1]);
            }
            var geo = _d2dFactory.CreatePathGeometry();
            var sink = geo.Open();
            sink.BeginFigure(new Point2F((float)xs[0], (float)ys[0]), FigureBegin.Filled);
            sink.AddLines(points);
            sink.EndFigure(FigureEnd.Closed);
            sink.Close();
            DXUtil.Dispose(ref sink);

            // hdl0251 任意ライン型の時はストロークを行わない
            if (_stroke != null && _hasStroke)
            {
                // The stroke is drawn before the fill, so the fill is painted over the inner half
                // of the outline.
                _d2dContext.DrawGeometry(geo, _stroke, _strokeThickness, _strokeStyle);
            }

            if (_fill != null)
            {
                _d2dContext.FillGeometry(geo, _fill);
            }
            DXUtil.Dispose(ref geo);
        }
        public void DrawRect(double x, double y, double w, double h)
        {
            RectF r = new RectF((float)x, (float)y, (float)w, (float)h);
            if (_fill != null)
            {
                _d2dContext.FillRectangle(r, _fill);
                var sb = _fill as SolidColorBrush;
                // After filling, the outline is drawn unless the fill is a solid brush of exactly
                // the stroke's color. Gradient fills, where sb is null, always get the outline.
                if (_stroke != null && ((sb == null) || _stroke.GetColor() != sb.GetColor()) && _hasStroke) // hdl0251
                {
                    _d2dContext.DrawRectangle(r, _stroke, _strokeThickness, _strokeStyle);
                }
            }
            else if (_stroke != null && _hasStroke) // hdl0251
            {
                _d2dContext.DrawRectangle(r, _stroke, _strokeThickness, _strokeStyle);
            }
        }
        public void DrawEllipse(double cx, double cy, double rx, double ry)
        {
            Ellipse ellipse = new Ellipse(new Point2F((float)cx, (float)cy), (float)rx, (float)ry);
            if (_fill != null)
            {
                // Fill first, then the outline on top of it, each only when its brush is set.
                _d2dContext.FillEllipse(ellipse, _fill);
            }
            if (_stroke != null && _hasStroke) // hdl0251
            {
                _d2dContext.DrawEllipse(ellipse, _stroke, _strokeThickness, _strokeStyle);
            }
        }

        public void DrawImage(object source, double x, double y, double w, double h)
        {
            // Only System.Drawing.Bitmap sources are drawn; other types are ignored. The bitmap is
            // converted and disposed on every call and stretched into the given rectangle at full
            // opacity.
            var img = source as System.Drawing.Bitmap;
            if (img != null)
            {
                using (var bmp = CreateBitmap(img))
                {
                    _d2dContext.DrawBitmap(bmp, new RectF((float)x, (float)y, (float)w, (float)h), 1, BitmapInterpolationMode.Linear);
                }
            }
        }

        public void DrawTiledImage(object source, double x, double y, double w, double h)
        {
            var img = source as System.Drawing.Bitmap;
            if (img != null)
            {
                using (var bmp = CreateBitmap(img))
                using (var effect = _d2dContext.CreateEffect(Effect.Tile))
                {
                    effect.SetInput(0, bmp, true);
                    // The tile rectangle covers the whole source image, so the image repeats at
                    // its natural pixel size from the origin.
                    effect.SetValue((int)TileProperties.Rectangle, new RectF(0, 0, img.Width, img.Height));
                    _d2dContext.DrawImage(effect, InterpolationMode.Linear, CompositeMode.SourceOver);
                }
            }
        }

        private C1.Util.DX.Direct2D.Bitmap CreateBitmap(System.Drawing.Bitmap bmp)
        {
            var prop = new BitmapProperties(new PixelFormat(C1.Util.DX.DXGI.Format.B8G8R8A8_UNorm, C1.Util.DX.Direct2D.AlphaMode.Premultiplied));
            // GDI+ converts the pixels to 32-bit premultiplied ARGB, whose byte order matches
            // premultiplied B8G8R8A8. Each pixel is 4 bytes, so the row stride is 4 times the
            // width.
            var imgData = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            var bmpDx = _d2dContext.CreateBitmap(new Size2L(bmp.Width, bmp.Height), imgData.Scan0, 4 * bmp.Width, prop);
            // The pixels are unlocked once Direct2D has built its bitmap; the caller owns and
            // disposes the returned bitmap.
            bmp.UnlockBits(imgData);
            return bmpDx;
        }

        public _Size MeasureString(string s)
        {
            // The text is laid out in a 1000 by 1000 DIP box with the current format, and the
            // metrics give the extent of the laid-out text.
            var layout = TextLayout.Create(_dwFactory, s, _textFormat, 1000, 1000);
            var size = new _Size(layout.Metrics.Width, layout.Metrics.Height);
            DXUtil.Dispose(ref layout);
            return size;
        }

        public _Size MeasureString(string s, _Size layoutSize)
        {
            // Same as the overload above, but the caller's box bounds the layout.
            var layout = TextLayout.Create(_dwFactory, s, _textFormat, (float)layoutSize.Width, (float)layoutSize.Height);
            var size = new _Size(layout.Metrics.Width, layout.Metrics.Height);
            DXUtil.Dispose(ref layout);
            return size;
        }

        public void DrawString(string s, _Point pos)
        {
            // Text uses the fill brush if set, or else the stroke brush; nothing is drawn when
            // both are null.
            var br = _fill ?? _stroke;
            if (br != null)
            {
                // 一行に収まるように、真ん中揃えしてない
                var layout = TextLayout.Create(_dwFactory, s, _textFormat, 1000, 1000);
                var size = new _Size(layout.Metrics.Width, layout.Metrics.Height);
                // pos is the top-left corner of the layout box.
                _d2dContext.DrawTextLayout(new Point2F((float)pos.X, (float)pos.Y), layout, br);
                DXUtil.Dispose(ref layout);
            }
        }

        public void DrawString(string s, _Rect area, TextWrapping textWrapping = TextWrapping.None)
        {
            var br = _fill ?? _stroke;
            if (br != null)
            {
                // 一行に収まるように、真ん中揃えしてない
                var layout = TextLayout.Create(_dwFactory, s, _textFormat, (float)area.Width, (float)area.Height);
                var size = new _Size(layout.Metrics.Width, layout.Metrics.Height);
                // Truncate clips glyphs to the area; every other wrapping value draws without
                // clipping.
                if (textWrapping == TextWrapping.Truncate)
                {
                    _d2dContext.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), layout, br, DrawTextOptions.Clip);
                }
                else
                {
                    _d2dContext.DrawTextLayout(new Point2F((float)area.Left, (float)area.Top), layout, br);
                }
                DXUtil.Dispose(ref layout);
            }
        }

        public void DrawStringRotated(string s, _Point pos, _Point center, double angle)
        {
            Matrix3x2 m; // 今の行列を保存する
            _d2dContext.GetTransform(out m);
            var layout = TextLayout.Create(_dwFactory, s, _textFormat, 1000, 1000);
            var size = new _Size(layout.Metrics.Width, layout.Metrics.Height);
            // The rotation is about center and replaces the current transform rather than
            // combining with it. The angle is negated, so a positive angle turns text
            // counter-clockwise on screen; 90 makes it read bottom to top.
            var mx = Matrix3x2.Rotation(-(float)angle, new Point2F((float)center.X, (float)center.Y));
            _d2dContext.SetTransform(ref mx);
            // pos is the baseline-bottom corner, so the layout is moved up by its height. Like
            // DrawString, this uses the fill brush if set, or else the stroke brush.
            var br = _fill ?? _stroke;
            if (br != null)
            {
                _d2dContext.DrawTextLayout(new Point2F((float)pos.X, (float)(pos.Y - size.Height)), layout, br);
            }
            _d2dContext.SetTransform(ref m);    // 行列を元に戻す
            DXUtil.Dispose(ref layout);
        }
        public void SetStroke(object brush)
        {
            // An int is taken as ARGB and a SolidBrush as its color. Null clears the stroke. Any
            // other type is ignored and the current stroke stays.
            if (brush is int)
            {
                this.SetStroke((int)brush);
            }
            else if (brush is System.Drawing.SolidBrush)
            {
                this.SetStroke(((System.Drawing.SolidBrush)brush).Color.ToArgb());
            }
            else if (brush == null) // hdl0251
            {
                DXUtil.Dispose(ref _stroke);
                _stroke = null;
            }
        }
        public void SetFill(object brush)
        {
            if (brush is int)
            {
                this.SetFill((int)brush);
            }
            else if (brush is System.Drawing.SolidBrush)
            {
                this.SetFill(((System.Drawing.SolidBrush)brush).Color.ToArgb());
            }
            else if (brush is System.Drawing.Drawing2D.LinearGradientBrush)
            {
                // Only two-color gradients convert; for any other count Convert returns null, so
                // the shape is left without a fill.
                _fill = Convert((System.Drawing.Drawing2D.LinearGradientBrush)brush);
            }
            else if (brush == null) // hdl0251
            {
                DXUtil.Dispose(ref _fill);
                _fill = null;
            }
        }

        public void SetClipRect(_Rect? clipRect)
        {
            if (clipRect.HasValue)
            {
                this.clipRect = clipRect;
                var r = clipRect.Value;
                // Direct2D expects every pushed clip to be popped before EndDraw, so callers pair
                // a rectangle with a later null.
                _d2dContext.PushAxisAlignedClip(new RectF((float)r.Left, (float)r.Top, (float)r.Width, (float)r.Height), AntialiasMode.Aliased);
            }
            else
            {
                // clear the current cliping
                if (this.clipRect.HasValue)
                {
                    _d2dContext.PopAxisAlignedClip();
                }
                this.clipRect = null;
            }
        }

        private LinearGradientBrush Convert(System.Drawing.Drawing2D.LinearGradientBrush lb)
        {
            if (lb.LinearColors != null && lb.LinearColors.Length == 2)
            {
                // The gradient runs from the top-left to the bottom-right of the brush rectangle,
                // with stops at 0 and 1. For example, a rectangle of (0, 0, 100, 50) gives an axis
                // from (0, 0) to (100, 50).
                return LinearGradientBrush.Create(_d2dContext,
                    new LinearGradientBrushProperties {
                        StartPoint = new Point2F(lb.Rectangle.Left, lb.Rectangle.Top ),
                        EndPoint = new Point2F(lb.Rectangle.Right, lb.Rectangle.Bottom),
                    },
                        GradientStopCollection.Create(_d2dContext, new GradientStop[] { 
                            new GradientStop { Color = ColorF.FromArgb(lb.LinearColors[0].ToArgb()), Position = 0 },
                            new GradientStop  { Color = ColorF.FromArgb(lb.LinearColors[1].ToArgb()), Position = 1 },
                        })
                        );
            }
            return null;
        }
        public object GetValue(string name)
        {
            // This is the only name answered; every other name returns null.
            if (name == "DrawPolygonBufferLength")
            {
                return 1000;
            }
            return null;
        }

        public void SetAAMode(bool enable)
        {
            if (_d2dContext != null) // 未作成時がある
            {
                // true selects per-primitive antialiasing and false aliased. The setting lasts
                // only until the next BeginDraw resets it.
                _d2dContext.SetAntialiasMode(enable ? AntialiasMode.PerPrimitive : AntialiasMode.Aliased);
            }
        }

        public _Size MeasureVerticalString(string s)
        {
            // The shared format is switched to top-to-bottom reading for the measurement, then set
            // back to horizontal directions, which later horizontal calls rely on.
            _textFormat.SetReadingDirection(ReadingDirection.TopToBottom);
            _textFormat.SetFlowDirection(C1.Util.DX.DirectWrite.FlowDirection.LeftToRight);
            var layout = TextLayout.Create(_dwFactory, s, _textFormat, 1000, 1000);
            var size = new _Size(layout.Metrics.Width, layout.Metrics.Height);
            DXUtil.Dispose(ref layout);
            _textFormat.SetFlowDirection(C1.Util.DX.DirectWrite.FlowDirection.TopToBottom);
            _textFormat.SetReadingDirection(ReadingDirection.LeftToRight);
            return size;
        }

        public void DrawVerticalString(string s, _Point pos)
        {
            var br = _fill ?? _stroke;
            if (br != null)
            {
                // The directions change only when a brush exists, and they are set back after
                // drawing so the shared format stays horizontal for other calls.
                _textFormat.SetReadingDirection(ReadingDirection.TopToBottom);
                _textFormat.SetFlowDirection(C1.Util.DX.DirectWrite.FlowDirection.LeftToRight);
                var layout = TextLayout.Create(_dwFactory, s, _textFormat, 1000, 1000);
                var size = new _Size(layout.Metrics.Width, layout.Metrics.Height);
                _d2dContext.DrawTextLayout(new Point2F((float)pos.X, (float)pos.Y), layout, br);
                DXUtil.Dispose(ref layout);
                _textFormat.SetFlowDirection(C1.Util.DX.DirectWrite.FlowDirection.TopToBottom);
                _textFormat.SetReadingDirection(ReadingDirection.LeftToRight);
            }
        }
    }
   
    internal static class RenderEngineExtension
    {
        public static void DrawImage(this IRenderEngine e, System.Drawing.Image image, double w, double h, ImageLayout layout)
        {
            switch (layout)
            {
                case ImageLayout.None:
                    // Draws at natural size from the top-left corner; the w and h arguments are
                    // not used in this case.
                    e.DrawImage(image, 0, 0, image.Width, image.Height);
                    break;
                case ImageLayout.Center:
                    {
                        // Offsets are clamped to 0, so an image larger than the area is pinned at
                        // the top-left. For example, w 300 and image width 100 give x 100.
                        var x = Math.Max(0, 0.5 * (w - image.Width));
                        var y = Math.Max(0, 0.5 * (h - image.Height));
                        e.DrawImage(image, x, y, image.Width, image.Height);
                        break;
                    }
                case ImageLayout.Tile:
                    {
                        // Only engines that implement IDrawTiledImage tile the image; others draw
                        // nothing for this layout.
                        var renderTiledImage = e as IDrawTiledImage;
                        if (renderTiledImage != null)
                        {
                            renderTiledImage.DrawTiledImage(image, 0, 0, w, h);
                        }
                        break;
                    }
                case ImageLayout.Stretch:
                    e.DrawImage(image, 0, 0, w, h);
                    break;
                case ImageLayout.Zoom:
                    {
                        // The smaller ratio keeps the aspect ratio. For example, a 400x200 area
                        // and a 100x100 image give scale 2, drawn 200x200 at x 100, y 0.
                        var scale = Math.Min(w / image.Width, h / image.Height);
                        var x = Math.Max(0, 0.5 * (w - scale * image.Width));
                        var y = Math.Max(0, 0.5 * (h - scale * image.Height));
                        e.DrawImage(image, x, y, scale * image.Width, scale * image.Height);
                    }
                    break;
                // Any other layout value draws nothing.
                default:
                    break;
            }
        }
    }
}
