/*
 * Builds a bar code bitmap from a set of options by configuring a shared C1.BarCode.BarEngine and
 * drawing through BarCodeDrawingDevice instances. Property setters and the INotify callback store
 * values, push option objects into the engine and set _dirty. The Image getter then calls
 * GetBarCodeImage, which measures the natural size on a scratch Graphics and allocates a bitmap
 * padded by the quiet zone. It draws the main symbol, plus a UPC/EAN supplement or a GS1 composite
 * component, optionally adds an extra text band, and rotates the result for BarDirection. All
 * drawing is done left to right; only the finished bitmap is turned.
 */
using System;
using System.Drawing;

namespace C1.Win.BarCode
{
  /// <summary>
  /// Receives INotify.ChangeValue from every option object it attaches itself to, so edits made
  /// inside those objects also mark the image for rebuilding.
  /// </summary>
  internal class C1BarCode : C1.BarCode.INotify
  {
    private const int DEFAULT_WIDTH = 150;
    private const int DEFAULT_HEIGHT = 150;
    private const int BAR_HEIGHT = 40;
    private const string TEXT = "";
    private const int NARROW = 1;
    private const int SPACING_PIXEL = 1;

    public string Text { get; set; }

    public C1.BarCode.CodeType CodeType
    {
      get => this._codeType;
      // There is no equality check here: assigning even the current code type re-applies the
      // matching options object to the engine and marks the image dirty.
      set
      {
        this._codeType = value;
        this.OnOptionsChanged();
        this.Refresh();
      }
    }

    public int BarWidth
    {
      get => this._barWidth;
      set
      {
        // Zero, negative or unchanged values are ignored silently, while BarHeight and ModuleSize
        // throw instead. The field starts at 0, which makes CalculateOutBounds take the width from
        // the measured symbol.
        if (value <= 0 || value == this._barWidth)
          return;
        this._barWidth = value;
        this.Refresh();
      }
    }

    public int BarHeight
    {
      get => this._barHeight;
      set
      {
        if (this._barHeight == value)
          return;
        // Zero or negative heights raise a BarCodeException carrying the localized
        // BarHeightMustBePositive text.
        if (value <= 0)
          throw new C1.BarCode.BarCodeException(C1.Win.BarCode.Strings.Errors.BarHeightMustBePositive);
        this._barHeight = value;
        this.Refresh();
      }
    }

    public Color BackColor { get; set; }

    public Color ForeColor { get; set; }

    public Font Font { get; set; }

    public string AdditionalNumber { get; set; }

    public C1.BarCode.BarCodeCaptionPosition CaptionPosition
    {
      get => this._textPosition;
      set
      {
        this._textPosition = value;
        this.Refresh();
      }
    }

    public C1.BarCode.TextAlignment CaptionAlignment
    {
      get => this._textAlignment;
      set
      {
        this._textAlignment = value;
        this.Refresh();
      }
    }

    public C1.BarCode.BarCodeDirection BarDirection
    {
      get => this._barDirection;
      set
      {
        this._barDirection = value;
        this.Refresh();
      }
    }

    public C1.BarCode.QuietZone QuietZone
    {
      get
      {
        // The first read creates an all-zero quiet zone through the setter, so the listener is
        // attached and the image is marked dirty.
        if (this._quietZone == null)
          this.QuietZone = new C1.BarCode.QuietZone(0.0, 0.0, 0.0, 0.0);
        return this._quietZone;
      }
      set
      {
        // Assigning the same instance does nothing. Otherwise the old instance is detached first,
        // so its later edits no longer reach this object.
        if (object.ReferenceEquals(this._quietZone, (object) value))
          return;
        if (this._quietZone != null)
          this._quietZone.SetChangeListener((C1.BarCode.INotify) null);
        // Null is replaced by a zero quiet zone, so the getter never returns null once anything
        // has been assigned.
        this._quietZone = value ?? new C1.BarCode.QuietZone(0.0, 0.0, 0.0, 0.0);
        this._quietZone.SetChangeListener((C1.BarCode.INotify) this);
        this.OnOptionsChanged();
        this.Refresh();
      }
    }

    public int ModuleSize
    {
      get => this._moduleSize;
      set
      {
        if (this._moduleSize == value)
          return;
        // Values of zero or less throw with the BarNarrowMustBePositive message. An accepted value
        // becomes the engine's BarWidth in GetBarEngine.
        if (value <= 0)
          throw new C1.BarCode.BarCodeException(C1.Win.BarCode.Strings.Errors.BarNarrowMustBePositive);
        this._moduleSize = value;
        this.Refresh();
      }
    }

    public int TextFixedLength
    {
      get => this._textFixedLength;
      set
      {
        if (this._textFixedLength == value)
          return;
        this._textFixedLength = value;
        this.Refresh();
      }
    }

    public bool CaptionGrouping
    {
      get => this._captionGrouping;
      set
      {
        if (this._captionGrouping == value)
          return;
        this._captionGrouping = value;
        this.Refresh();
      }
    }

    public bool CheckSumEnabled
    {
      get => this._checkSumEnabled;
      set
      {
        if (this._checkSumEnabled == value)
          return;
        this._checkSumEnabled = value;
        this.Refresh();
      }
    }

    public Image Image
    {
      get
      {
        // The cached bitmap is returned only while _dirty is false and a bitmap exists; otherwise
        // GetBarCodeImage builds a new one.
        if (this._dirty || this._barcodeImage == null)
          this._barcodeImage = this.GetBarCodeImage();
        return this._barcodeImage;
      }
    }

    public C1.BarCode.QRCodeOptions QRCodeOptions
    {
      get
      {
        // As with QuietZone, the first read creates a default object through the setter, which
        // registers this instance for notifications.
        if (this._qrCodeOptions == null)
          this.QRCodeOptions = new C1.BarCode.QRCodeOptions();
        return this._qrCodeOptions;
      }
      set
      {
        // Reassigning the same object is a no-op. A replaced object is detached with
        // SetNotify(null), so it stops marking this control dirty.
        if (object.ReferenceEquals(this._qrCodeOptions, (object) value))
          return;
        if (this._qrCodeOptions != null)
          this._qrCodeOptions.SetNotify((C1.BarCode.INotify) null);
        // Null becomes a fresh default options object, which is then attached, applied to the
        // current engine, and the image is marked dirty.
        this._qrCodeOptions = value ?? new C1.BarCode.QRCodeOptions();
        this._qrCodeOptions.SetNotify((C1.BarCode.INotify) this);
        this._qrCodeOptions.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Uses the same detach, attach and apply sequence as QRCodeOptions.
    /// </summary>
    public C1.BarCode.PDF417Options PDF417Options
    {
      get
      {
        if (this._pdf417Options == null)
          this.PDF417Options = new C1.BarCode.PDF417Options();
        return this._pdf417Options;
      }
      set
      {
        if (object.ReferenceEquals(this._pdf417Options, (object) value))
          return;
        if (this._pdf417Options != null)
          this._pdf417Options.SetNotify((C1.BarCode.INotify) null);
        this._pdf417Options = value ?? new C1.BarCode.PDF417Options();
        this._pdf417Options.SetNotify((C1.BarCode.INotify) this);
        this._pdf417Options.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Uses the same detach, attach and apply sequence as QRCodeOptions.
    /// </summary>
    public C1.BarCode.Code49Options Code49Options
    {
      get
      {
        if (this._code49Options == null)
          this.Code49Options = new C1.BarCode.Code49Options();
        return this._code49Options;
      }
      set
      {
        if (object.ReferenceEquals(this._code49Options, (object) value))
          return;
        if (this._code49Options != null)
          this._code49Options.SetNotify((C1.BarCode.INotify) null);
        this._code49Options = value ?? new C1.BarCode.Code49Options();
        this._code49Options.SetNotify((C1.BarCode.INotify) this);
        this._code49Options.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Uses the same detach, attach and apply sequence as QRCodeOptions.
    /// </summary>
    public C1.BarCode.RssExpandedStackedOptions RssExpandedStackedOptions
    {
      get
      {
        if (this._rssExpandedStackedOptions == null)
          this.RssExpandedStackedOptions = new C1.BarCode.RssExpandedStackedOptions();
        return this._rssExpandedStackedOptions;
      }
      set
      {
        if (object.ReferenceEquals(this._rssExpandedStackedOptions, (object) value))
          return;
        if (this._rssExpandedStackedOptions != null)
          this._rssExpandedStackedOptions.SetNotify((C1.BarCode.INotify) null);
        this._rssExpandedStackedOptions = value ?? new C1.BarCode.RssExpandedStackedOptions();
        this._rssExpandedStackedOptions.SetNotify((C1.BarCode.INotify) this);
        this._rssExpandedStackedOptions.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Uses the same detach, attach and apply sequence as QRCodeOptions.
    /// </summary>
    public C1.BarCode.MicroPDF417Options MicroPDF417Options
    {
      get
      {
        if (this._microPDF417Options == null)
          this.MicroPDF417Options = new C1.BarCode.MicroPDF417Options();
        return this._microPDF417Options;
      }
      set
      {
        if (object.ReferenceEquals(this._microPDF417Options, (object) value))
          return;
        if (this._microPDF417Options != null)
          this._microPDF417Options.SetNotify((C1.BarCode.INotify) null);
        this._microPDF417Options = value ?? new C1.BarCode.MicroPDF417Options();
        this._microPDF417Options.SetNotify((C1.BarCode.INotify) this);
        this._microPDF417Options.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Uses the same detach, attach and apply sequence as QRCodeOptions.
    /// </summary>
    public C1.BarCode.Code25intlvOptions Code25intlvOptions
    {
      get
      {
        if (this._code25intlvOptions == null)
          this.Code25intlvOptions = new C1.BarCode.Code25intlvOptions();
        return this._code25intlvOptions;
      }
      set
      {
        if (object.ReferenceEquals(this._code25intlvOptions, (object) value))
          return;
        if (this._code25intlvOptions != null)
          this._code25intlvOptions.SetNotify((C1.BarCode.INotify) null);
        this._code25intlvOptions = value ?? new C1.BarCode.Code25intlvOptions();
        this._code25intlvOptions.SetNotify((C1.BarCode.INotify) this);
        this._code25intlvOptions.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Besides the usual detach, attach and apply sequence, its Type and Value decide in
    /// IsCompositeBarcode whether a second symbol is drawn.
    /// </summary>
    public C1.BarCode.GS1CompositeOptions GS1CompositeOptions
    {
      get
      {
        if (this._gs1CompositeOptions == null)
          this.GS1CompositeOptions = new C1.BarCode.GS1CompositeOptions();
        return this._gs1CompositeOptions;
      }
      set
      {
        if (object.ReferenceEquals(this._gs1CompositeOptions, (object) value))
          return;
        if (this._gs1CompositeOptions != null)
          this._gs1CompositeOptions.SetNotify((C1.BarCode.INotify) null);
        this._gs1CompositeOptions = value ?? new C1.BarCode.GS1CompositeOptions();
        this._gs1CompositeOptions.SetNotify((C1.BarCode.INotify) this);
        this._gs1CompositeOptions.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Uses the same detach, attach and apply sequence as QRCodeOptions.
    /// </summary>
    public C1.BarCode.Ean128Fnc1Options Ean128Fnc1Options
    {
      get
      {
        if (this._ean128Fnc1Options == null)
          this.Ean128Fnc1Options = new C1.BarCode.Ean128Fnc1Options();
        return this._ean128Fnc1Options;
      }
      set
      {
        if (object.ReferenceEquals(this._ean128Fnc1Options, (object) value))
          return;
        if (this._ean128Fnc1Options != null)
          this._ean128Fnc1Options.SetNotify((C1.BarCode.INotify) null);
        this._ean128Fnc1Options = value ?? new C1.BarCode.Ean128Fnc1Options();
        this._ean128Fnc1Options.SetNotify((C1.BarCode.INotify) this);
        this._ean128Fnc1Options.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// Uses the same detach, attach and apply sequence as QRCodeOptions.
    /// </summary>
    public C1.BarCode.DataMatrixOptions DataMatrixOptions
    {
      get
      {
        if (this._dataMatrixOptions == null)
          this.DataMatrixOptions = new C1.BarCode.DataMatrixOptions();
        return this._dataMatrixOptions;
      }
      set
      {
        if (object.ReferenceEquals(this._dataMatrixOptions, (object) value))
          return;
        if (this._dataMatrixOptions != null)
          this._dataMatrixOptions.SetNotify((C1.BarCode.INotify) null);
        this._dataMatrixOptions = value ?? new C1.BarCode.DataMatrixOptions();
        this._dataMatrixOptions.SetNotify((C1.BarCode.INotify) this);
        this._dataMatrixOptions.UpdateBarEngine(this._engine);
        this.Refresh();
      }
    }

    /// <summary>
    /// When true, GetBarCodeImage grows the bitmap by the measured height of EvalInfoText and draws
    /// that text in the added band.
    /// </summary>
    internal bool NeedRenderEvalInfo { get; set; }

    internal string EvalInfoText
    {
      get => this._evalInfoText;
      set => this._evalInfoText = value;
    }

    internal Font EvalInfoFont
    {
      get => this._evalInfoFont;
      set => this._evalInfoFont = value;
    }

    internal Color EvalInfoColor
    {
      get => this._evalInfoColor;
      set => this._evalInfoColor = value;
    }

    /// <summary>
    /// Works in two phases: sizing on the Graphics of a throwaway 1x1 bitmap, then drawing on a
    /// bitmap of the computed size.
    /// </summary>
    private Image GetBarCodeImage()
    {
      C1.Win.Interop.Rect rect1;
      C1.Win.Interop.Size size = new C1.Win.Interop.Size();
      using (Graphics g = Graphics.FromImage((Image) new Bitmap(1, 1)))
      {
        // rect1 already starts at the quiet zone's left and top offsets, and its height includes
        // the caption.
        rect1 = this.CalculateOutBounds(g);
        if (this.NeedRenderEvalInfo)
        {
          size = this.MeasureString(g, this.EvalInfoFont, this.EvalInfoText);
          // With the caption below, the symbol is pushed down so the extra text band sits at the
          // top. For any other position the band goes along the bottom, matching RenderEvalInfo.
          if (this.CaptionPosition == C1.BarCode.BarCodeCaptionPosition.Below)
            rect1.Offset(0.0, size.Height);
        }
      }
      // Example: rect1 of 120 by 55, a quiet zone of 10 on every side and no extra band gives a
      // 140 by 75 bitmap. The origin (10, 10) leaves equal padding on both sides.
      Bitmap image = new Bitmap((int) (rect1.Width + (double) this.QuietZone.Left + (double) this.QuietZone.Right), (int) (rect1.Height + (double) this.QuietZone.Top + (double) this.QuietZone.Bottom + size.Height));
      using (Graphics graphics = Graphics.FromImage((Image) image))
      {
        try
        {
          graphics.Clear(this.BackColor);
          C1.BarCode.BarEngine barEngine1 = this.GetBarEngine();
          // With no engine or empty Text, the cleared bitmap is returned as is, with no extra text
          // band and no rotation.
          if (barEngine1 == null || string.IsNullOrEmpty(this.Text))
            return (Image) image;
          if (this.IsCompositeBarcode())
          {
            C1.BarCode.BarEngine barEngine2 = this.GetBarEngineDependent();
            // Index 0 is the composite component and index 1 the main symbol, matching subRects[0]
            // and subRects[1] used below.
            C1.BarCode.BarEngine[] barEngineArray = new C1.BarCode.BarEngine[2]
            {
              barEngine2,
              barEngine1
            };
            string[] strArray = new string[2]
            {
              this.GS1CompositeOptions.Value,
              this.Text
            };
            C1.BarCode.IDrawingDevice drawingDevice = this.CreateDrawingDevice(graphics, ref rect1);
            // The main text's height is measured so the size calculation can reserve room for its
            // caption.
            double height = (double) drawingDevice.MeasureString(this.Text).Height;
            C1.Win.Interop.Rect[] subRects;
            double moduleSize;
            C1.BarCode.BarEngine.CalculateCompositeBarcodeSize(drawingDevice, rect1, this.CaptionPosition, (float) height, C1.BarCode.BarCodeDirection.LeftToRight, barEngineArray, strArray, false, out subRects, out moduleSize);
            // Both engines are drawn with the single module size computed for the pair.
            barEngine2.FixedModuleSize = moduleSize;
            barEngine1.FixedModuleSize = moduleSize;
            // For Above, the composite component shows the main symbol's caption and the main
            // symbol shows none. For Below, only the main symbol shows it. Other positions leave
            // both engines' caption settings as they are.
            switch (this.CaptionPosition)
            {
              case C1.BarCode.BarCodeCaptionPosition.Above:
                barEngine2.CaptionPos = C1.BarCode.BarCodeCaptionPosition.Above;
                barEngine2.TextAlign = barEngine1.TextAlign;
                barEngine2.CompositeCaptionLabel = barEngine1.GetCaption(this.Text);
                barEngine1.CaptionPos = C1.BarCode.BarCodeCaptionPosition.None;
                break;
              case C1.BarCode.BarCodeCaptionPosition.Below:
                barEngine2.CaptionPos = C1.BarCode.BarCodeCaptionPosition.None;
                barEngine1.CaptionPos = C1.BarCode.BarCodeCaptionPosition.Below;
                break;
            }
            C1.Win.Interop.Rect bounds1 = subRects[1];
            C1.Win.Interop.Rect bounds2 = subRects[0];
            this.RenderBarEngine(barEngine1, bounds1, this.Text, true, graphics);
            this.RenderBarEngine(barEngine2, bounds2, this.GS1CompositeOptions.Value, true, graphics);
          }
          else
            this.RenderBarEngine(barEngine1, rect1, this.Text, false, graphics);
          if (this.NeedRenderEvalInfo)
            this.RenderEvalInfo(graphics, (Image) image, size);
          // Rotation is applied only after a successful draw; the exception path below returns the
          // unrotated bitmap.
          return this.RotateBarcode(image);
        }
        catch (C1.BarCode.BarCodeException ex)
        {
          // A BarCodeException from any engine call is shown as its message in red on white,
          // wrapped inside rect1.
          this.RenderException(graphics, ex.Message, rect1);
        }
        return (Image) image;
      }
    }

    /// <summary>
    /// Draws EvalInfoText at x = 0. It goes at the top when the caption is below and along the
    /// bottom edge otherwise, matching the band reserved in GetBarCodeImage.
    /// </summary>
    private void RenderEvalInfo(
      Graphics g,
      Image image,
      C1.Win.Interop.Size evalInfoSize)
    {
      using (SolidBrush solidBrush = new SolidBrush(this.EvalInfoColor))
        g.DrawString(this.EvalInfoText, this.EvalInfoFont, (Brush) solidBrush, 0.0f, this.CaptionPosition == C1.BarCode.BarCodeCaptionPosition.Below ? 0.0f : (float) ((double) image.Height - evalInfoSize.Height));
    }

    /// <summary>
    /// Returns the input unchanged for LeftToRight. Otherwise it draws the input into a new bitmap,
    /// with width and height swapped for vertical directions.
    /// </summary>
    private Image RotateBarcode(Bitmap image)
    {
      if (this.BarDirection == C1.BarCode.BarCodeDirection.LeftToRight)
        return (Image) image;
      Bitmap image1 = !this.IsVertical ? new Bitmap(image.Width, image.Height) : new Bitmap(image.Height, image.Width);
      using (Graphics graphics = Graphics.FromImage((Image) image1))
      {
        // GDI+ prepends each transform. For the first two cases the translation therefore acts on
        // points before the rotation, and for BottomToTop the rotation acts first. Example for
        // TopToBottom on a 200 by 60 source: the target is 60 by 200, and source point (x, y)
        // lands at (60 - y, x), so the top-left corner goes to the top-right.
        switch (this.BarDirection)
        {
          case C1.BarCode.BarCodeDirection.RightToLeft:
            graphics.RotateTransform(180f);
            graphics.TranslateTransform((float) -image1.Width, (float) -image1.Height);
            break;
          case C1.BarCode.BarCodeDirection.TopToBottom:
            graphics.RotateTransform(90f);
            graphics.TranslateTransform(0.0f, (float) -image1.Width);
            break;
          case C1.BarCode.BarCodeDirection.BottomToTop:
            graphics.TranslateTransform(0.0f, (float) image1.Height);
            graphics.RotateTransform(-90f);
            break;
        }
        graphics.DrawImage((Image) image, 0, 0);
      }
      // The caller receives only the rotated copy; the source bitmap is disposed here.
      image.Dispose();
      return (Image) image1;
    }

    internal Bitmap RenderExceptionImage(string message)
    {
      // The size is BarWidth by BarHeight, falling back to 150 by 40 when either is not positive.
      // BarWidth stays 0 until it is set, so the default width is 150.
      Bitmap image = new Bitmap(this.BarWidth > 0 ? this.BarWidth : 150, this.BarHeight > 0 ? this.BarHeight : 40);
      using (Graphics g = Graphics.FromImage((Image) image))
        this.RenderException(g, message, new C1.Win.Interop.Rect(0.0, 0.0, (double) image.Width, (double) image.Height));
      return image;
    }

    private void RenderException(Graphics g, string message, C1.Win.Interop.Rect bounds)
    {
      // Clears the entire surface, not only bounds, before the message is wrapped inside bounds.
      g.Clear(Color.White);
      using (SolidBrush solidBrush = new SolidBrush(Color.Red))
        g.DrawString(message, new Font(FontFamily.GenericSansSerif, 8f), (Brush) solidBrush, bounds.ToRectangleF());
    }

    private bool IsCompositeBarcode()
    {
      // True only for RSS14Stacked or RSSLimited with a composite type other than None and a
      // non-empty composite value. Reading GS1CompositeOptions here may create the default options
      // object.
      if (this.GS1CompositeOptions == null || this.GS1CompositeOptions.Type == C1.BarCode.GS1CompositeType.None || string.IsNullOrEmpty(this.GS1CompositeOptions.Value))
        return false;
      switch (this.CodeType)
      {
        case C1.BarCode.CodeType.RSS14Stacked:
        case C1.BarCode.CodeType.RSSLimited:
          return true;
        default:
          return false;
      }
    }

    private C1.BarCode.IDrawingDevice CreateDrawingDevice(
      Graphics graphics,
      ref C1.Win.Interop.Rect bounds)
    {
      // Devices are always created left to right; BarDirection is applied later by RotateBarcode
      // on the finished bitmap.
      return (C1.BarCode.IDrawingDevice) new BarCodeDrawingDevice(graphics, C1.BarCode.BarCodeDirection.LeftToRight, bounds, this.BackColor, this.ForeColor, this.Font, this.CaptionAlignment);
    }

    /// <summary>
    /// For UPC and EAN types with an AdditionalNumber, splits the bounds and draws the supplement
    /// in the right part first. It then restores the engine's code type and draws barcodeData in
    /// the left part.
    /// </summary>
    private void RenderBarEngine(
      C1.BarCode.BarEngine barEngine,
      C1.Win.Interop.Rect bounds,
      string barcodeData,
      bool isComposite,
      Graphics graphics)
    {
      C1.Win.Interop.Rect bounds1;
      C1.Win.Interop.Rect bounds2;
      if (this.AllowsSupplementBarcode(this.CodeType) && !string.IsNullOrEmpty(this.AdditionalNumber))
      {
        this.SplitBarcodesBounds(this.Text, this.AdditionalNumber, bounds, out bounds1, out bounds2);
        barEngine.CaptionPos = this.CaptionPosition;
        // A two-character supplement selects style value 1000 and any other length 1001. CodeType
        // is set back right after drawing, so the main symbol uses the configured type.
        barEngine.CodeType = (C1.BarCode.BarStyle) (this.AdditionalNumber.Length == 2 ? 1000 : 1001);
        C1.BarCode.IDrawingDevice drawingDevice = this.CreateDrawingDevice(graphics, ref bounds2);
        barEngine.DrawEx(drawingDevice, bounds2, this.AdditionalNumber);
        barEngine.CaptionPos = this.CaptionPosition;
        barEngine.CodeType = (C1.BarCode.BarStyle) this.CodeType;
      }
      else
        bounds1 = bounds;
      C1.BarCode.IDrawingDevice drawingDevice1 = this.CreateDrawingDevice(graphics, ref bounds1);
      barEngine.DrawEx(drawingDevice1, bounds1, barcodeData);
    }

    private bool AllowsSupplementBarcode(C1.BarCode.CodeType symbology)
    {
      switch (symbology)
      {
        case C1.BarCode.CodeType.UPC_A:
        case C1.BarCode.CodeType.UPC_E0:
        case C1.BarCode.CodeType.UPC_E1:
        case C1.BarCode.CodeType.EAN_13:
        case C1.BarCode.CodeType.EAN_8:
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Widths are shared by character count after reserving a 1 pixel gap. Example: 13 main and 2
    /// supplement characters at width 151 leave 150 available; the main part gets 150 × 13/15 =
    /// 130, and the supplement gets 20, starting 1 pixel right of it. A width below 1 yields two
    /// empty rectangles.
    /// </summary>
    private void SplitBarcodesBounds(
      string barcodeData,
      string supplementBarcodeData,
      C1.Win.Interop.Rect barcodeBounds,
      out C1.Win.Interop.Rect mainBounds,
      out C1.Win.Interop.Rect supplementBounds)
    {
      mainBounds = barcodeBounds;
      supplementBounds = barcodeBounds;
      double availableWidth = barcodeBounds.Width - 1.0;
      if (availableWidth < 0.0)
      {
        mainBounds = new C1.Win.Interop.Rect(0.0, 0.0, 0.0, 0.0);
        supplementBounds = new C1.Win.Interop.Rect(0.0, 0.0, 0.0, 0.0);
      }
      else
      {
        double mainShare = (float) barcodeData.Length / (float) (barcodeData.Length + supplementBarcodeData.Length);
        double width = availableWidth * mainShare;
        double supplementWidth = availableWidth - width;
        mainBounds.Width = width;
        supplementBounds.Width = supplementWidth;
        supplementBounds.X = mainBounds.Right + 1.0;
      }
    }

    /// <summary>
    /// Creates the shared engine once, and on every call overwrites its settings from the fields.
    /// Per-draw changes such as caption position, code type or module size are reset each time.
    /// </summary>
    private C1.BarCode.BarEngine GetBarEngine()
    {
      this._engine = this._engine ?? new C1.BarCode.BarEngine();
      this._engine.IsAutoModuleSize = false;
      // The module size starts fixed at 200 with auto sizing off. Auto sizing is then turned on
      // for plain symbols and left off for composites, whose module size GetBarCodeImage takes
      // from CalculateCompositeBarcodeSize.
      this._engine.FixedModuleSize = 200.0;
      this._engine.QuietZone = this._quietZone;
      this._engine.FixLength = this._textFixedLength;
      this._engine.CodeType = (C1.BarCode.BarStyle) this._codeType;
      this._engine.CaptionPos = this._textPosition;
      this._engine.TextAlign = this._textAlignment;
      this._engine.FixLength = this._textFixedLength;
      this._engine.CheckSumEnabled = this._checkSumEnabled;
      this._engine.CaptionGrouping = this._captionGrouping;
      this._engine.BarHeight = this._barHeight;
      bool isComposite = this.IsCompositeBarcode();
      // The main engine's composite type is CCA whenever IsCompositeBarcode holds and None
      // otherwise; the CCA or CCB choice from the options goes to the dependent engine.
      this._engine.GS1CompositeType = isComposite ? C1.BarCode.GS1CompositeType.CCA : C1.BarCode.GS1CompositeType.None;
      this._engine.IsAutoModuleSize = !isComposite;
      // The engine's BarWidth takes ModuleSize, while the control's own BarWidth is the output
      // width used in CalculateOutBounds.
      this._engine.BarWidth = this.ModuleSize;
      this._engine.NWRatio = this.GetNWRatio(this._codeType);
      return this._engine;
    }

    /// <summary>
    /// Returns the value used as the engine's NWRatio: 3 for Ansi39 and Ansi39x, 2.5 for
    /// Matrix_2_of_5, and 2 for every other type.
    /// </summary>
    private float GetNWRatio(C1.BarCode.CodeType codeType)
    {
      switch (codeType)
      {
        case C1.BarCode.CodeType.Ansi39:
        case C1.BarCode.CodeType.Ansi39x:
          return 3f;
        case C1.BarCode.CodeType.Matrix_2_of_5:
          return 2.5f;
        default:
          return 2f;
      }
    }

    /// <summary>
    /// Second engine for the composite component, reused across calls. Its code type is set only
    /// for CCA and CCB, so any other Type keeps the previous one, and its column setting follows
    /// the main CodeType.
    /// </summary>
    private C1.BarCode.BarEngine GetBarEngineDependent()
    {
      this._barEngineDependent = this._barEngineDependent ?? new C1.BarCode.BarEngine();
      switch (this.GS1CompositeOptions.Type)
      {
        case C1.BarCode.GS1CompositeType.CCA:
          this._barEngineDependent.CodeType = C1.BarCode.BarStyle.cbsCCA;
          break;
        case C1.BarCode.GS1CompositeType.CCB:
          this._barEngineDependent.CodeType = C1.BarCode.BarStyle.cbsCCB;
          break;
      }
      this._barEngineDependent.GS1CompositeColumn = C1.BarCode.GS1CompositeOptions.GetCompositeColumn(this.CodeType);
      this._barEngineDependent.IsAutoModuleSize = false;
      this._barEngineDependent.FixedModuleSize = 200.0;
      return this._barEngineDependent;
    }

    /// <summary>
    /// Only flags the cached image as stale; the bitmap is rebuilt on the next Image read.
    /// </summary>
    private void Refresh() => this._dirty = true;

    private bool IsVertical
    {
      get
      {
        return this.BarDirection == C1.BarCode.BarCodeDirection.BottomToTop || this.BarDirection == C1.BarCode.BarCodeDirection.TopToBottom;
      }
    }

    /// <summary>
    /// Width is BarWidth when positive, else the larger of the natural symbol width and the caption
    /// width. Height equals the width for QRCode, else BarHeight, else the natural height, else 40,
    /// plus the caption height. Example: BarWidth 0, natural width 120, caption 90 by 15 and
    /// BarHeight 40 give (Left, Top, 120, 55).
    /// </summary>
    private C1.Win.Interop.Rect CalculateOutBounds(Graphics g)
    {
      C1.Win.Interop.Size size = new C1.Win.Interop.Size();
      if (this.CaptionPosition != C1.BarCode.BarCodeCaptionPosition.None)
        size = this.MeasureString(g, this.Font, this.Text);
      C1.Win.Interop.Rect adjustBounds = this.GetAdjustBounds(g, new C1.Win.Interop.Rect(0.0, 0.0, 150.0, 40.0));
      double width = this.BarWidth > 0 ? (double) this.BarWidth : Math.Max(adjustBounds.Width, size.Width);
      double height = this.CodeType == C1.BarCode.CodeType.QRCode ? width : (this.BarHeight > 0 ? (double) this.BarHeight : (adjustBounds.Height > 0.0 ? adjustBounds.Height : 40.0));
      return new C1.Win.Interop.Rect((double) this.QuietZone.Left, (double) this.QuietZone.Top, width, height + size.Height);
    }

    /// <summary>
    /// Measures the symbol's natural size against a 150 by 150 reference. originalBounds supplies
    /// only the origin and the fallback size for infinite results.
    /// </summary>
    private C1.Win.Interop.Rect GetAdjustBounds(
      Graphics g,
      C1.Win.Interop.Rect originalBounds)
    {
      C1.Win.Interop.Size originalSize = new C1.Win.Interop.Size(150.0, 150.0);
      C1.Win.Interop.Size adjustSize = new C1.Win.Interop.Size();
      double width1;
      double height1;
      if (!this.IsCompositeBarcode())
      {
        C1.BarCode.BarEngine barEngine = this.GetBarEngine();
        BarCodeDrawingDevice codeDrawingDevice = new BarCodeDrawingDevice(g, this.Font, this.CaptionAlignment);
        // With a supplement, its size is measured first under the supplement style, and the code
        // type is restored before the main text is measured.
        if (this.AllowsSupplementBarcode(this.CodeType) && !string.IsNullOrEmpty(this.AdditionalNumber))
        {
          barEngine.CaptionPos = this.CaptionPosition;
          barEngine.CodeType = (C1.BarCode.BarStyle) (this.AdditionalNumber.Length == 2 ? 1000 : 1001);
          adjustSize = barEngine.CalculateSize((C1.BarCode.IDrawingDevice) codeDrawingDevice, this.AdditionalNumber, originalSize);
          barEngine.CaptionPos = this.CaptionPosition;
          barEngine.CodeType = (C1.BarCode.BarStyle) this.CodeType;
        }
        C1.Win.Interop.Size size;
        if (this.CodeType != C1.BarCode.CodeType.None)
          size = barEngine.CalculateSize((C1.BarCode.IDrawingDevice) codeDrawingDevice, this.Text, originalSize);
        else
          size = new C1.Win.Interop.Size();
        C1.Win.Interop.Size sBar = size;
        int gap = 1;
        // Widths add up with a 1 pixel gap, as in SplitBarcodesBounds, and heights are summed too.
        // Without a supplement adjustSize is still zero here, so the result is the main size plus
        // 1 in width.
        adjustSize = new C1.Win.Interop.Size(sBar.Width + adjustSize.Width + (double) gap, sBar.Height + adjustSize.Height);
      }
      else
      {
        C1.BarCode.BarEngine barEngineDependent = this.GetBarEngineDependent();
        C1.BarCode.BarEngine barEngine = this.GetBarEngine();
        C1.BarCode.BarEngine[] barEngineArray = new C1.BarCode.BarEngine[2]
        {
          barEngineDependent,
          barEngine
        };
        string[] strArray = new string[2]
        {
          this.GS1CompositeOptions.Value,
          this.Text
        };
        BarCodeDrawingDevice codeDrawingDevice = new BarCodeDrawingDevice(g, this.Font, this.CaptionAlignment);
        C1.Win.Interop.Rect[] subRects;
        double moduleSize;
        // The composite pair is measured with no caption and a caption height of zero.
        adjustSize = C1.BarCode.BarEngine.CalculateCompositeBarcodeSize((C1.BarCode.IDrawingDevice) codeDrawingDevice, new C1.Win.Interop.Rect(0.0, 0.0, originalSize.Width, originalSize.Height), C1.BarCode.BarCodeCaptionPosition.None, 0.0f, C1.BarCode.BarCodeDirection.LeftToRight, barEngineArray, strArray, true, out subRects, out moduleSize);
      }
      // An infinite measured width or height falls back to originalBounds, which
      // CalculateOutBounds passes as 150 by 40.
      if (!double.IsPositiveInfinity(adjustSize.Width) && !double.IsNegativeInfinity(adjustSize.Width))
        width1 = adjustSize.Width;
      else
        width1 = originalBounds.Width;
      if (!double.IsPositiveInfinity(adjustSize.Height) && !double.IsNegativeInfinity(adjustSize.Height))
        height1 = adjustSize.Height;
      else
        height1 = originalBounds.Height;
      return new C1.Win.Interop.Rect(originalBounds.X, originalBounds.Y, width1, height1);
    }

    private C1.Win.Interop.Size MeasureString(
      Graphics g,
      Font font,
      string text)
    {
      // Measuring through a BarCodeDrawingDevice keeps caption and extra-text sizes consistent
      // with how the device draws them.
      return ((C1.BarCode.IDrawingDevice) new BarCodeDrawingDevice(g, font, this.CaptionAlignment)).MeasureString(text);
    }

    /// <summary>
    /// Pushes into the engine only the options object that belongs to the current CodeType;
    /// RSSExpanded and every type not listed push nothing. Reading an unset options property here
    /// creates it, which also marks the image dirty.
    /// </summary>
    private void OnOptionsChanged()
    {
      switch (this.CodeType)
      {
        case C1.BarCode.CodeType.QRCode:
          this.QRCodeOptions.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.Pdf417:
          this.PDF417Options.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.Code49:
          this.Code49Options.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.RSSExpanded:
          break;
        case C1.BarCode.CodeType.RSSExpandedStacked:
          this.RssExpandedStackedOptions.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.MicroPDF417:
          this.MicroPDF417Options.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.Code25intlv:
          this.Code25intlvOptions.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.EAN128FNC1:
          this.Ean128Fnc1Options.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.RSS14Stacked:
        case C1.BarCode.CodeType.RSSLimited:
          this.GS1CompositeOptions.UpdateBarEngine(this._engine);
          break;
        case C1.BarCode.CodeType.DataMatrix:
          this.DataMatrixOptions.UpdateBarEngine(this._engine);
          break;
      }
    }

    /// <summary>
    /// Called by the option objects this control attached itself to, whenever one of their values
    /// changes.
    /// </summary>
    void C1.BarCode.INotify.ChangeValue(object sender)
    {
      this.OnOptionsChanged();
      this.Refresh();
    }

    private C1.BarCode.BarCodeCaptionPosition _textPosition;
    private C1.BarCode.TextAlignment _textAlignment = C1.BarCode.TextAlignment.Center;
    private C1.BarCode.CodeType _codeType;
    private C1.BarCode.BarCodeDirection _barDirection;
    private C1.BarCode.QuietZone _quietZone;
    private int _moduleSize;
    private int _barWidth;
    private int _barHeight;
    private int _textFixedLength;
    private bool _checkSumEnabled;
    private bool _captionGrouping;
    private C1.BarCode.BarEngine _engine;
    private C1.BarCode.BarEngine _barEngineDependent;
    private Image _barcodeImage;
    private C1.BarCode.QRCodeOptions _qrCodeOptions;
    private C1.BarCode.PDF417Options _pdf417Options;
    private C1.BarCode.Code49Options _code49Options;
    private C1.BarCode.RssExpandedStackedOptions _rssExpandedStackedOptions;
    private C1.BarCode.MicroPDF417Options _microPDF417Options;
    private C1.BarCode.Code25intlvOptions _code25intlvOptions;
    private C1.BarCode.GS1CompositeOptions _gs1CompositeOptions;
    private C1.BarCode.Ean128Fnc1Options _ean128Fnc1Options;
    private C1.BarCode.DataMatrixOptions _dataMatrixOptions;
    /// <summary>
    /// Starts true so the first Image read builds a bitmap.
    /// </summary>
    private bool _dirty = true;
    private string _evalInfoText = "VelteNor";
    private Font _evalInfoFont = new Font("Calibri", 9f);
    private Color _evalInfoColor = Color.Gray;

    /// <summary>
    /// Fields are set before GetBarEngine so the first engine picks them up. BarWidth stays 0, so
    /// the width comes from the measured symbol, and Text is empty, so Image gives a blank white
    /// bitmap until Text is set.
    /// </summary>
    public C1BarCode()
    {
      this._barHeight = 40;
      this._barDirection = C1.BarCode.BarCodeDirection.LeftToRight;
      this._codeType = C1.BarCode.CodeType.Code39;
      this._textPosition = C1.BarCode.BarCodeCaptionPosition.None;
      this._textAlignment = C1.BarCode.TextAlignment.Center;
      this._moduleSize = 1;
      this._checkSumEnabled = true;
      this._captionGrouping = true;
      this._engine = this.GetBarEngine();
      this.Text = "";
      this.BackColor = Color.White;
      this.ForeColor = Color.Black;
      this.Font = new Font(FontFamily.GenericSansSerif, 12f);
    }
  }
}
