/*
 * Draws vector shapes, text and images with Direct2D into a XAML SurfaceImageSource, which an
 * Image placed on a Canvas displays. SetCanvas attaches the Image, and UpdateSize sizes the
 * surface in physical pixels; BeginDraw calls UpdateSize itself when the size is stale. BeginDraw
 * then opens the surface, makes it the device context target, creates the stroke and fill brushes,
 * applies the DPI transform and clears. The Set* calls change pen, brush and font state, and the
 * Draw* calls render with that state. EndDraw disposes the per-frame resources and presents, so
 * brush setters and drawing calls only work between BeginDraw and EndDraw.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.DXGI;
using C1.Util.DX.Storage;
using C1.Util.DX.WIC;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.Graphics.Display;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.UWP.Core
{
  internal class RenderEngine : RenderHelper, IRenderEngine
  {
    private float _fontSize = 15F;
    private float _strokeThickness = 1.0F;
    private FontStyle _fontStyle;
    private string _fontName = "Segoe UI";
    private C1.Util.DX.DirectWrite.FontWeight _fontWeight = C1.Util.DX.DirectWrite.FontWeight.Normal;
    private C1.Util.DX.DirectWrite.FontStretch _fontStretch = C1.Util.DX.DirectWrite.FontStretch.Normal;
    /// <summary>
    /// Created lazily by MeasureString and the DrawString methods from the current font fields. It
    /// is disposed whenever the font changes or a frame ends, so it never outlives the settings it
    /// was built from.
    /// </summary>
    private TextFormat _textFormat;
    /// <summary>
    /// Exists only between BeginDraw and EndDraw; SetStroke recolours this one brush rather than
    /// making new ones.
    /// </summary>
    private Util.DX.Direct2D.SolidColorBrush _stroke;
    /// <summary>
    /// Null means a plain solid line, except in DrawPieSegment, which substitutes a round-join
    /// style.
    /// </summary>
    private StrokeStyle _strokeStyle;
    private Util.DX.Direct2D.SolidColorBrush _fill;
    private Canvas _canvas;
    private Windows.UI.Xaml.Controls.Image _image;
    private ISurfaceImageSourceNative _sisNative;
    private ResourceManager _resourceManager;
    private int _pixelWidth;
    private int _pixelHeight;
    /// <summary>
    /// Physical pixels per view pixel, used both to size the surface and as the drawing scale
    /// transform.
    /// </summary>
    private float _scale;
    /// <summary>
    /// Compared with the resource manager's ResourceVersion in BeginDraw to detect a recreated
    /// device that the surface must be rebound to. The value -1 forces a rebind.
    /// </summary>
    private int _resourceVersion;
    private bool _ownResourceManager;
    private bool _sizeUpdated;
    private bool _dirtyImage;
    private bool _subscribedToSuspending;
    /// <summary>
    /// Cleared at the start of SetStroke and on every frame end, so strokes are skipped until a
    /// usable brush is set.
    /// </summary>
    private bool _hasStroke;
    private bool _hasFill;
    private static Util.DX.Direct2D.BitmapProperties1 _bmpPropsOutput;
    private static Util.DX.Direct2D.BitmapProperties1 _imgProps;

    /// <summary>
    /// Shared pixel formats: premultiplied BGRA at 96 DPI. The output properties mark a bitmap as a
    /// render target that cannot itself be drawn; the image properties are for bitmaps drawn as
    /// images.
    /// </summary>
    static RenderEngine()
    {
      var pf = new Util.DX.Direct2D.PixelFormat(Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied);
      _bmpPropsOutput = new Util.DX.Direct2D.BitmapProperties1(pf, 96.0F, 96.0F, BitmapOptions.Target | BitmapOptions.CannotDraw);
      _imgProps = new Util.DX.Direct2D.BitmapProperties1(pf, 96.0F, 96.0F);
    }

    /// <summary>
    /// Replacing a manager this engine created disposes the old one, while a supplied manager is
    /// never disposed here. The version is reset so the next BeginDraw binds the surface to the new
    /// device.
    /// </summary>
    public void SetResourceManager(ResourceManager rm)
    {
      if (rm == null)
        throw new ArgumentNullException("rm");
      if (_ownResourceManager)
      {
        _ownResourceManager = false;
        _resourceManager.Dispose();
      }
      _resourceVersion = -1;
      _resourceManager = rm;
    }

    /// <summary>
    /// A XAML SolidColorBrush folds its Opacity into the colour alpha: alpha 1.0 with opacity 0.5
    /// gives 0.5. An int is read as packed ARGB. Any other value, null included, leaves stroking
    /// off.
    /// </summary>
    public void SetStroke(object brush)
    {
      _hasStroke = false;
      var sb = brush as Windows.UI.Xaml.Media.SolidColorBrush;
      if (sb != null)
      {
        var c = new ColorF(sb.Color);
        _stroke.SetColor(new ColorF(c, (float)sb.Opacity * c.A));
        _hasStroke = true;
      }
      else if (brush is int)
      {
        _stroke.SetColor(ColorF.FromArgb((int)brush));
        _hasStroke = true;
      }
    }

    public void SetStrokeThickness(double thickness)
    {
      _strokeThickness = (float)thickness;
    }

    /// <summary>
    /// Any previous style is released first, so a null pattern returns to solid lines.
    /// </summary>
    public void SetStrokePattern(double[] pattern)
    {
      DXUtil.Dispose(ref _strokeStyle);
      if (pattern != null)
      {
        int len = pattern.Length;
        float[] pat = new float[len];
        for (int i = 0; i < len; i++)
        {
          // Each entry is divided by 5, so a pattern of {10, 5} becomes {2, 1} in Direct2D's dash
          // units.
          pat[i] = (float)pattern[i] / 5.0F;
        }
        var ssp = new StrokeStyleProperties
        {
          DashStyle = DashStyle.Custom,
          LineJoin = LineJoin.Round
        };
        _strokeStyle = StrokeStyle.Create(_resourceManager.D2dFactory, ref ssp, pat);
      }
    }

    public void SetFill(object brush)
    {
      _hasFill = false;
      var sb = brush as Windows.UI.Xaml.Media.SolidColorBrush;
      if (sb != null)
      {
        var c = new ColorF(sb.Color);
        _fill.SetColor(new ColorF(c, (float)sb.Opacity * c.A));
        _hasFill = true;
      }
      else if (brush is int)
      {
        _fill.SetColor(ColorF.FromArgb((int)brush));
        _hasFill = true;
      }
    }

    /// <summary>
    /// Returns a new value and leaves the input unchanged. A SolidColorBrush copy gets its Opacity
    /// replaced, not multiplied. For an int the alpha is scaled, so alpha 200 at opacity 0.5
    /// becomes 100. Any other type is returned unchanged.
    /// </summary>
    public object SetOpacity(object brush, double opacity)
    {
      var sb = brush as Windows.UI.Xaml.Media.SolidColorBrush;
      if (sb != null)
      {
        var sb1 = new Windows.UI.Xaml.Media.SolidColorBrush();
        sb1.Color = sb.Color;
        sb1.Opacity = opacity;
        brush = sb1;
      }

      if (brush is int)
      {
        var c = ColorEx.FromArgb((int)brush);
        c.A = (byte)(c.A * opacity);
        brush = ColorEx.ToArgb(c);
      }
      
      return brush;
    }

    /// <summary>
    /// A null font is ignored. An empty family or a size of zero or less keeps the previous value,
    /// while style and weight are always taken. Stretch is never changed here.
    /// </summary>
    public void SetFont(C1Font font)
    {
      var c1f = font;
      if (c1f != null)
      {
        string family = c1f.FontFamily;
        if (!string.IsNullOrEmpty(family))
        {
          _fontName = family;
        }
        float size = (float)c1f.FontSize;
        if (size > 0.0F)
        {
          _fontSize = size;
        }
        _fontStyle = c1f.FontStyle;
        _fontWeight = (C1.Util.DX.DirectWrite.FontWeight)c1f.FontWeight.Weight;
        // Dropping the cached format makes the next text call rebuild it with the new settings.
        DXUtil.Dispose(ref _textFormat);
      }
    }

    public void DrawLine(double x1, double y1, double x2, double y2)
    {
      if (_hasStroke)
      {
        _resourceManager.D2dContext.DrawLine(new Point2F((float)x1, (float)y1), new Point2F((float)x2, (float)y2), _stroke, _strokeThickness, _strokeStyle);
      }
    }

    public void DrawLines(double[] xs, double[] ys)
    {
      if (_hasStroke)
      {
        // The path stays open, so the last point is not joined back to the first.
        using (var geo = GetPathGeometry(xs, ys, false))
        {
          _resourceManager.D2dContext.DrawGeometry(geo, _stroke, _strokeThickness, _strokeStyle);
        }
      }
    }

    public void DrawRect(double x, double y, double w, double h)
    {
      var r = new RectF((float)x, (float)y, (float)w, (float)h);
      // Zero or negative sizes draw nothing. The fill goes first so the outline sits on top of it.
      if (r.Width > 0 && r.Height > 0)
      {
        if (_hasFill)
        {
          _resourceManager.D2dContext.FillRectangle(r, _fill);
        }
        if (_hasStroke)
        {
          _resourceManager.D2dContext.DrawRectangle(r, _stroke, _strokeThickness, _strokeStyle);
        }
      }
    }

    public void DrawPolygon(double[] xs, double[] ys)
    {
      // The geometry is closed, so the outline returns to the first point.
      using (var geo = GetPathGeometry(xs, ys, true))
      {
        if (_hasFill)
        {
          _resourceManager.D2dContext.FillGeometry(geo, _fill);
        }
        if (_hasStroke)
        {
          _resourceManager.D2dContext.DrawGeometry(geo, _stroke, _strokeThickness, _strokeStyle);
        }
      }
    }

    public void DrawEllipse(double cx, double cy, double rx, double ry)
    {
      var el = new Util.DX.Direct2D.Ellipse(new Point2F((float)cx, (float)cy), (float)rx, (float)ry);
      if (_hasFill)
      {
        _resourceManager.D2dContext.FillEllipse(el, _fill);
      }
      if (_hasStroke)
      {
        _resourceManager.D2dContext.DrawEllipse(el, _stroke, _strokeThickness, _strokeStyle);
      }
    }
    
    public void DrawImage(object source, double x, double y, double w, double h)
    {
      var bmp = source as BitmapImage;
      if (bmp != null)
      {
        // Only URI-backed bitmaps can be drawn, and a bitmap without a UriSource is skipped.
        Uri uri = bmp.UriSource;
        if (uri == null)
          return;

        // The file is loaded through the app-URI storage API on a worker task, and this call
        // blocks until it is opened.
        Stream stream = Task.Run(async () =>
        {
          var file = await StorageFile.GetFileFromApplicationUriAsync(uri);
          var sourceStream = await file.OpenReadAsync();
          return sourceStream.AsStream();
        }).GetAwaiter().GetResult();

        try
        {
          DrawImageWithStream(stream, (float)x, (float)y, (float)w, (float)h);
        }
        finally
        {
          // The stream opened here is disposed here.
          stream?.Dispose();
        }
      }
      else if (source is WriteableBitmap)
      {       
        WriteableBitmap writeableBitmap = (WriteableBitmap)source;
        drawWriteableBitmap(writeableBitmap, (float)x, (float)y, (float)w, (float)h);
      }
      else if (source is C1BitmapSource)
      {
        C1BitmapSource c1BitmapSource = (C1BitmapSource)source;
        var stream = c1BitmapSource.BitmapStream;
        // The stream belongs to the source, so it is rewound for decoding but not disposed.
        stream.Position = 0;
        DrawImageWithStream(stream, (float)x, (float)y, (float)w, (float)h);
      }
    }

    /// <summary>
    /// Copies the bitmap's bytes into a MemoryStream and passes them through the same WIC decode
    /// path as files, then returns null.
    /// </summary>
    private async Task<WriteableBitmap> drawWriteableBitmap(WriteableBitmap wb, float x, float y, float w, float h)
    {
      Stream streamSource = new MemoryStream(await wb.ToArray());

      DrawImageWithStream(streamSource, x, y, w, h);
      return null;
    }

    public Size MeasureString(string s)
    {
      if (string.IsNullOrEmpty(s))
        return new Size(0, 0);
      TextMetrics tm;
      if (_textFormat == null)
      {
        CultureInfo ci = CultureInfo.CurrentUICulture;
        _textFormat = TextFormat.Create(_resourceManager.DwFactory, _fontName, null, _fontWeight, _fontStyle, _fontStretch, _fontSize, ci.Name);
      }
      // Metrics come from a layout limited to a 1000 by 1000 box, the same box the DrawString
      // methods draw into.
      using (var layout = TextLayout.Create(_resourceManager.DwFactory, s, _textFormat, 1000.0F, 1000.0F))
      {
        layout.GetMetrics(out tm);
      }
      return new Size(tm.Width, tm.Height);
    }

    public void DrawString(string s, Point pos)
    {
      // Text is painted with the fill brush, so it needs a fill and nothing is drawn for empty
      // text. The position is the top-left corner of the layout box.
      if (_hasFill && !string.IsNullOrEmpty(s))
      {
        if (_textFormat == null)
        {
          CultureInfo ci = CultureInfo.CurrentUICulture;
          _textFormat = TextFormat.Create(_resourceManager.DwFactory, _fontName, null, _fontWeight, _fontStyle, _fontStretch, _fontSize, ci.Name);
        }
        _resourceManager.D2dContext.DrawText(s, s.Length, _textFormat, new RectF((float)pos.X, (float)pos.Y, 1000.0F, 1000.0F), _fill);
      }
    }

    public void DrawStringRotated(string s, Point pos, Point center, double angle)
    {
      if (!_hasFill || string.IsNullOrEmpty(s))
        return;
      if (_textFormat == null)
      {
        CultureInfo ci = CultureInfo.CurrentUICulture;
        _textFormat = TextFormat.Create(_resourceManager.DwFactory, _fontName, null, _fontWeight, _fontStyle, _fontStretch, _fontSize, ci.Name);
      }
      var rt = _resourceManager.D2dContext;
      if (angle == 0)
      {
        rt.DrawText(s, s.Length, _textFormat, new RectF((float)pos.X, (float)pos.Y, 1000.0F, 1000.0F), _fill);
      }
      else
      {
        C1.Util.DX.Matrix3x2 tr;
        rt.GetTransform(out tr);
        // The pivot is made relative to pos because the text is drawn at the origin. With pos
        // (100,50) and center (110,60), the pivot (10,10) maps back to (110,60) after the
        // translation.
        var rot = C1.Util.DX.Matrix3x2.Rotation((float)angle, new Point2F((float)(center.X - pos.X), (float)(center.Y - pos.Y)));
        var trans = C1.Util.DX.Matrix3x2.Translation((float)pos.X, (float)pos.Y);
        // The text point is rotated first, then translated to pos, then carried through the
        // transform already in place.
        var ttr = C1.Util.DX.Matrix3x2.Multiply(ref trans, ref tr);
        rt.Transform = C1.Util.DX.Matrix3x2.Multiply(ref rot, ref ttr);
        rt.DrawText(s, s.Length, _textFormat, new RectF(1000.0F, 1000.0F), _fill);
        // Restores the saved transform so later drawing is not rotated.
        rt.SetTransform(ref tr);
      }
    }

    /// <summary>
    /// A single slot, so a second RotateCanvas before ResetRotateCanvas overwrites the transform
    /// saved by the first.
    /// </summary>
    C1.Util.DX.Matrix3x2 previousTransform;

    public void RotateCanvas(float centerX, float centerY, float angle)
    {
      var rt = _resourceManager.D2dContext;
      rt.GetTransform(out previousTransform);

      var rot = C1.Util.DX.Matrix3x2.Rotation((float)angle, new Point2F(centerX, centerY));
      var newMat = C1.Util.DX.Matrix3x2.Multiply(ref rot, ref previousTransform);
      rt.SetTransform(ref newMat);
    }

    public void ResetRotateCanvas()
    {
      _resourceManager.D2dContext.SetTransform(ref previousTransform);
    }

    /// <summary>
    /// A value pushes a clip and null pops one, so calls must pair up in push/pop order.
    /// </summary>
    public void SetClipRect(Rect? rect)
    {
      if (rect.HasValue)
      {
        _resourceManager.D2dContext.PushAxisAlignedClip(new RectF(rect.Value), AntialiasMode.Aliased);
      }
      else
      {
        _resourceManager.D2dContext.PopAxisAlignedClip();
      }
    }

    public void ClearClipRect()
    {
      SetClipRect(null);
    }

    public void DrawPieSegment(double cx, double cy, double radius, double angle, double sweep)
    {
      double rx = radius, ry = radius;
      Point2F c = new Point2F((float)cx, (float)cy);
      // An arc whose end point equals its start would be degenerate, so a full circle is drawn
      // with a sweep just short of 2π.
      if (sweep == Math.PI * 2.0) // Full circle? Graph this as 99.99% circle using arc.
      {
        sweep = Math.PI * 2.0 - 0.001;
      }
      double angle1 = angle;
      double angle2 = angle + sweep;
      double cos1 = Math.Cos(angle1);
      double sin1 = Math.Sin(angle1);
      double cos2 = Math.Cos(angle2);
      double sin2 = Math.Sin(angle2);
      // Angles are in radians. With y growing downward, a positive sweep turns clockwise on
      // screen. With centre (50,50), radius 10, angle 0 and sweep π/2, p1 is (60,50) and p2 is
      // (50,60).
      Point2F p1 = new Point2F((float)(c.X + rx * cos1), (float)(c.Y + ry * sin1)); // Note: In d2d, y increases going down
      Point2F p2 = new Point2F((float)(c.X + rx * cos2), (float)(c.Y + ry * sin2));
      var pg = Util.DX.Direct2D.PathGeometry.Create(_resourceManager.D2dFactory);
      var sink = pg.Open();
      sink.BeginFigure(c, FigureBegin.Filled);
      sink.AddLine(p1);

      var arc = new Util.DX.Direct2D.ArcSegment();
      arc.Size = new Size2F((float)rx, (float)ry);
      // Sweeps over π need the large arc, or Direct2D would take the short way between the same
      // two points.
      arc.ArcSize = sweep > Math.PI ? ArcSize.Large : ArcSize.Small;
      arc.Point = p2;
      arc.SweepDirection = Util.DX.Direct2D.SweepDirection.Clockwise;
      sink.AddArc(arc);

      sink.AddLine(c);
      sink.EndFigure(FigureEnd.Closed);
      sink.Close();
      DXUtil.Dispose(ref sink);
      var rt = _resourceManager.D2dContext;
      if (_hasFill)
      {
        rt.FillGeometry(pg, _fill);
      }
      if (_hasStroke)
      {
        // Without a dash pattern, a round-join style is built and disposed for this call alone.
        if (_strokeStyle == null)
        {
          var ssp = new StrokeStyleProperties
          {
            LineJoin = LineJoin.Round
          };
          using (var _defaultStrokeStyle = StrokeStyle.Create(_resourceManager.D2dFactory, ref ssp))
          {
            rt.DrawGeometry(pg, _stroke, _strokeThickness, _defaultStrokeStyle);
          }
        }
        else
        {
          rt.DrawGeometry(pg, _stroke, _strokeThickness, _strokeStyle);
        }
      }
      DXUtil.Dispose(ref pg);
    }

    public void DrawDonutSegment(double cx, double cy, double radius, double innerRadius, double angle, double sweep)
    {
      var p = new Point(cx, cy);
      double rx = radius, ry = radius;
      double irx = innerRadius, iry = innerRadius;
      if (sweep == Math.PI * 2.0) // Full circle? Graph this as 99.99% circle using arc.
      {
        sweep = Math.PI * 2.0 - 0.001;
      }
      double angle1 = angle;
      double angle2 = angle + sweep;
      double cos1 = Math.Cos(angle1);
      double sin1 = Math.Sin(angle1);
      double cos2 = Math.Cos(angle2);
      double sin2 = Math.Sin(angle2);
      var p1 = new Point2F((float)(p.X + rx * cos1), (float)(p.Y + ry * sin1));
      var p2 = new Point2F((float)(p.X + rx * cos2), (float)(p.Y + ry * sin2));
      var p3 = new Point2F((float)(p.X + irx * cos2), (float)(p.Y + iry * sin2));
      var p4 = new Point2F((float)(p.X + irx * cos1), (float)(p.Y + iry * sin1));
      var pg = Util.DX.Direct2D.PathGeometry.Create(_resourceManager.D2dFactory);
      var sink = pg.Open();
      // The figure runs out along the start radius, clockwise round the outer arc, in to the inner
      // radius, then counter-clockwise back along the inner arc. This traces the ring segment as
      // one closed outline.
      sink.SetFillMode(FillMode.Alternate);

      sink.BeginFigure(p4, FigureBegin.Filled);
      sink.AddLine(p1);

      var arcSeg1 = new Util.DX.Direct2D.ArcSegment();
      arcSeg1.Point = p2;
      arcSeg1.Size = new Size2F((float)rx, (float)ry);
      arcSeg1.SweepDirection = Util.DX.Direct2D.SweepDirection.Clockwise;
      arcSeg1.ArcSize = sweep > Math.PI ? ArcSize.Large : ArcSize.Small;
      sink.AddArc(arcSeg1);

      sink.AddLine(p3);

      var arcSeg2 = new Util.DX.Direct2D.ArcSegment();
      arcSeg2.Point = p4;
      arcSeg2.Size = new Size2F((float)irx, (float)iry);
      arcSeg2.SweepDirection = Util.DX.Direct2D.SweepDirection.CounterClockwise;
      arcSeg2.ArcSize = sweep > Math.PI ? ArcSize.Large : ArcSize.Small;
      sink.AddArc(arcSeg2);

      sink.EndFigure(FigureEnd.Closed);
      sink.Close();
      DXUtil.Dispose(ref sink);
      var rt = _resourceManager.D2dContext;
      if (_hasFill)
      {
        rt.FillGeometry(pg, _fill);
      }
      if (_hasStroke)
      {
        rt.DrawGeometry(pg, _stroke, _strokeThickness, _strokeStyle);
      }
      DXUtil.Dispose(ref pg);
    }

    #region Internal

    internal object GetFill()
    {
      // Returns the current fill as packed ARGB, or null when no fill is set.
      return _hasFill ? (object)_fill.GetColor().ToArgb() : null;
    }

    internal Canvas GetCanvas()
    {
      return _canvas;
    }

    #endregion

    #region Implementation

    private void CreateTempResources(DeviceContext1 rt)
    {
      // The red and blue colours only hold a place, because the has-flags stay false until
      // SetStroke or SetFill recolour the brushes.
      _stroke = Util.DX.Direct2D.SolidColorBrush.Create(rt, ColorF.Red);
      _fill = Util.DX.Direct2D.SolidColorBrush.Create(rt, ColorF.Blue);
    }

    private void DiscardTempResources()
    {
      DXUtil.Dispose(ref _stroke);
      // The dash style and text format are dropped with the brushes, so a pattern must be set
      // again for each frame.
      DXUtil.Dispose(ref _strokeStyle);
      DXUtil.Dispose(ref _fill);
      DXUtil.Dispose(ref _textFormat);
      _hasStroke = false;
      _hasFill = false;
    }

    /// <summary>
    /// xs[0] and ys[0] start the figure and each later point adds a line, so ys must be at least as
    /// long as xs. A single point gives a figure with no lines. An empty xs makes segments -1, and
    /// the array allocation throws.
    /// </summary>
    private Util.DX.Direct2D.PathGeometry GetPathGeometry(double[] xs, double[] ys, bool close)
    {
      var pg = Util.DX.Direct2D.PathGeometry.Create(_resourceManager.D2dFactory);
      var sink = pg.Open();
      int segments = xs.Length - 1;
      Point2F[] pts = new Point2F[segments];
      for (int i = 0; i < segments; i++)
      {
        pts[i] = new Point2F((float)xs[i + 1], (float)ys[i + 1]);
      }
      sink.BeginFigure(new Point2F((float)xs[0], (float)ys[0]), FigureBegin.Filled);
      if (segments > 0)
      {
        sink.AddLines(pts);
      }
      if (close)
      {
        sink.EndFigure(FigureEnd.Closed);
      }
      else
      {
        sink.EndFigure(FigureEnd.Open);
      }
      sink.Close();
      DXUtil.Dispose(ref sink);
      return pg;
    }

    /// <summary>
    /// Only the first frame is decoded. It is converted to 32bpp premultiplied BGRA to match the
    /// image properties, copied into a second bitmap and stretched into the target rectangle with
    /// linear filtering at full opacity.
    /// </summary>
    private void DrawImageWithStream(Stream stream, float x, float y, float w, float h)
    {
      var wicFactory = _resourceManager.WicFactory;
      var dc = _resourceManager.D2dContext;
      using (var wicStream = WicStream.Create(wicFactory, stream))
      using (var decoder = BitmapDecoder.Create(wicFactory, wicStream, DecodeOptions.CacheOnDemand))
      using (var frame = decoder.GetFrame(0))
      using (var converter = FormatConverter.Create(wicFactory))
      {
        converter.Initialize(frame, Util.DX.WIC.PixelFormat.Format32bppPBGRA, BitmapDitherType.None, null, 0.0F, BitmapPaletteType.Custom);
        using (var draw = dc.CreateBitmap1FromWicBitmap(converter, _imgProps))
        using (var res = Util.DX.Direct2D.Bitmap1.Create(dc, draw.GetPixelSize(), _imgProps))
        {
          res.CopyFromBitmap(draw);
          dc.DrawBitmap(res, new RectF(x, y, w, h), 1.0F, InterpolationMode.Linear, null, null);
        }
      }
    }

    private void OnSuspending(object sender, SuspendingEventArgs e)
    {
      if (_resourceManager != null)
      {
        // Trims the DXGI device on app suspension, the usual way to release a UWP app's graphics
        // memory.
        _resourceManager.TrimDxgiDevice();
      }
    }

    #endregion
    #region RenderHelper impl

    internal override void SetCanvas(Canvas canvas)
    {
      // Clearing this makes the next BeginDraw re-run UpdateSize for the new host.
      SizeUpdated = false;
      if (_image == null)
      {
        // One Image is created once and moved between canvases, so the surface it shows stays with
        // the engine.
        _image = new Windows.UI.Xaml.Controls.Image();
      }
      else if (_canvas != null && _canvas != canvas)
      {
        _canvas.Children.Remove(_image);
      }
      if (!canvas.Children.Contains(_image))
      {
        canvas.Children.Add(_image);
      }
      _canvas = canvas;
    }

    internal bool SizeUpdated
    {
      get
      {
        return _sizeUpdated;
      }
      set
      {
        _sizeUpdated = value;
      }
    }

    internal bool DirtyImage
    {
      get
      {
        return _dirtyImage;
      }
      set
      {
        _dirtyImage = value;
      }
    }

    internal void UpdateSize(Size arrangeSize)
    {
      // If no res manager was explicitly set, create our own one.
      if (_resourceManager == null)
      {
        _resourceManager = new ResourceManager(true);
        _ownResourceManager = true;
      }
      // The suspension handler is attached at most once and never in the designer.
      if (!_subscribedToSuspending)
      {
        _subscribedToSuspending = true;
        if (!DesignMode.DesignModeEnabled)
        {
          Application.Current.Suspending += OnSuspending;
        }
      }
      // Each dimension is kept at one view pixel or more, so the surface is never empty.
      double w = Math.Max(1, arrangeSize.Width), h = Math.Max(1, arrangeSize.Height);
      _image.Width = w;
      _image.Height = h;
      _scale = (float)(DisplayInformation.GetForCurrentView().RawPixelsPerViewPixel);
      _resourceManager.EnsureResourcesCreated();
      // Physical size rounds to nearest. For example, 100.4 view pixels at scale 1.5 gives 150.6,
      // plus 0.5 is 151.1, which truncates to 151.
      int pw = (int)(w * _scale + 0.5), ph = (int)(h * _scale + 0.5);
      // The surface is rebuilt only when the pixel size changes. The new one is bound to the
      // current device, its version is recorded, and the image is flagged dirty.
      if ((_pixelWidth != pw) || (_pixelHeight != ph))
      {
        _pixelWidth = pw;
        _pixelHeight = ph;
        DXUtil.Dispose(ref _sisNative);
        var sis = new SurfaceImageSource(pw, ph, false);
        _sisNative = ComObject.QueryInterface<ISurfaceImageSourceNative>(sis);
        _sisNative.SetDevice(_resourceManager.DxgiDevice);
        _resourceVersion = _resourceManager.ResourceVersion;
        _image.Source = sis;
        DirtyImage = true;
      }
      SizeUpdated = true;
    }

    internal override void BeginDraw(bool redrawAll, Windows.UI.Xaml.Media.Brush brush, Size arrangeSize)
    {
      if (!SizeUpdated)
      {
        UpdateSize(arrangeSize);
      }
      // A device recreated elsewhere bumps the version, so the surface is rebound before drawing.
      if (_resourceVersion != _resourceManager.ResourceVersion)
      {
        _sisNative.SetDevice(_resourceManager.DxgiDevice);
        _resourceVersion = _resourceManager.ResourceVersion;
      }
      Point2L pt = Point2L.Empty;
      Surface surface = null;
      var rect = new RectL(_pixelWidth, _pixelHeight);
      HResult hr = _sisNative.BeginDraw(rect, ref pt, out surface);
      // A lost device is recreated and the draw retried once; a second failure is thrown by
      // CheckError.
      if ((hr == (HResult)ResultCode.DeviceRemoved) || (hr == (HResult)ResultCode.DeviceReset))
      {
        // If the device has been removed or reset, attempt to recreate it and continue drawing.
        _resourceManager.RecreateDeviceResources();
        _sisNative.SetDevice(_resourceManager.DxgiDevice);
        _resourceVersion = _resourceManager.ResourceVersion;
        hr = _sisNative.BeginDraw(rect, ref pt, out surface);
      }
      hr.CheckError();
      var rt = _resourceManager.D2dContext;
      // Create target image
      var target = Util.DX.Direct2D.Bitmap1.Create(rt, surface, _bmpPropsOutput);
      // The local surface and target wrappers are released once the context holds the target.
      surface.Dispose();
      // make it the target of our device context and start drawing
      rt.SetTarget(target);
      target.Dispose();
      rt.BeginDraw();
      CreateTempResources(rt);
      // apply appropriate transform
      var scale = C1.Util.DX.Matrix3x2.Scale(_scale);
      var trans = C1.Util.DX.Matrix3x2.Translation(rect.Left + pt.X, rect.Top + pt.Y);
      // Scaling comes first and translation second. Drawing in view pixels therefore lands in
      // physical pixels at the offset the surface returned.
      rt.Transform = C1.Util.DX.Matrix3x2.Multiply(ref scale, ref trans);
      // clear to the desired color
      var sb = brush as Windows.UI.Xaml.Media.SolidColorBrush;
      // Only a SolidColorBrush background is honoured, with its opacity folded into alpha;
      // anything else clears to transparent.
      if (sb == null)
      {
        rt.Clear(ColorF.Transparent);
      }
      else
      {
        var c = new ColorF(sb.Color);
        rt.Clear(new ColorF(c, (float)sb.Opacity * c.A));
      }
    }

    internal override void EndDraw()
    {
      // The per-frame brushes, style and format are released before the context ends drawing. The
      // target is then detached before the surface is told drawing is finished.
      DiscardTempResources();
      var rt = _resourceManager.D2dContext;
      rt.EndDraw();
      rt.SetTarget(null);
      _sisNative.EndDraw();
      DXUtil.FreeDisposedShadowPointers();
      DirtyImage = false;
    }

    public override void Dispose()
    {
      Unload();
    }

    #endregion
  }
}
