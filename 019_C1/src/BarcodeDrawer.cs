/*
 * Renders a barcode into a Graphics by setting up BarEngine objects from the owner's options and
 * letting them lay out and paint through a device interface. MeasureBarcode runs the engines
 * against a MeasureDevice that only measures text, which produces a BarcodeMetrics layout in
 * unrotated device units. Draw then fits that layout to the target rectangle according to
 * SizeMode, works out a rotation center with CalcPoint, and paints through a DrawDevice that
 * rotates the Graphics for any direction other than LeftToRight. GS1 composite symbols stack a
 * composite component over a linear symbol, while other symbols may get a supplement placed to
 * their right. Failures are painted as a red message on a white box instead of being thrown to the
 * caller.
 */
using C1.BarCode;
using C1.FenleVel;
using C1.FenleVel.BarCode;
using C1.FenleVel.Localization;
using C1.Util.Win;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

class BarcodeExRenderer
{
    static readonly Font DefaultBarcodeErrorFont = new Font(FontFamily.GenericSerif, 12);
    static readonly Brush s_inkBrush = Brushes.Red;
    static readonly Brush s_paperBrush = Brushes.White;
    /// <summary>
    /// Text layout for error messages: typographic spacing, left aligned, vertically centered, and
    /// trimmed with an ellipsis when the text does not fit; it is built once in the static
    /// constructor.
    /// </summary>
    static readonly StringFormat s_sf;
    /// <summary>
    /// Initializes the <see cref="BarcodeExRenderer"/> class.
    /// </summary>
    static BarcodeExRenderer()
    {
        // The copy constructor is used so that changing alignment and trimming does not alter the
        // shared GenericTypographic instance.
        s_sf = new StringFormat(StringFormat.GenericTypographic);
        s_sf.Alignment = StringAlignment.Near;
        s_sf.LineAlignment = StringAlignment.Center;
        s_sf.Trimming = StringTrimming.EllipsisCharacter;
    }

    //--------------------------------------------------------------------
    #region ** fields

    IBarcodeExRendererOwner CreateArgs;
    /// <summary>
    /// Target surface; its DpiX and DpiY drive every twip-to-device conversion here, and DrawDevice
    /// changes its transform temporarily while drawing.
    /// </summary>
    Graphics _graph;

    /// <summary>
    /// Cached linear engine reused across calls. CreateEngine overwrites its settings on every
    /// call, so per-call changes such as a supplement CodeType or CaptionPos None last only until
    /// the next CreateEngine.
    /// </summary>
    BarEngine _engine;
    /// <summary>
    /// Cached engine for the composite component, reconfigured by each CreateEngineComposite call.
    /// </summary>
    BarEngine _engineGS1Composite;
    #endregion

    //--------------------------------------------------------------------
    #region ** properties

    public BarcodeOptions Options
    {
        // Read through the owner on each access, so option changes take effect at the next measure
        // or draw without rebuilding the renderer.
        get { return CreateArgs.Options; }
    }

    public C1.BarCode.CodeType Symbology
    {
        get { return CreateArgs.CodeStyle; }
    }
    #endregion

    //--------------------------------------------------------------------
    #region ** ctor

    public BarcodeExRenderer(IBarcodeExRendererOwner args, Graphics graph)
    {
        CreateArgs = args;
        _graph = graph;
    }
    #endregion

    //--------------------------------------------------------------------
    #region ** implementations
    public C1.Win.Interop.Size GetSize(string data)
    {
        // The measurement is in unrotated layout, so vertical directions swap the sides; a 200×80
        // measurement becomes 80×200.
        C1.Win.Interop.Size sz = MeasureBarcode(data).Extent;
        if (Options.BarDirection == BarCodeDirection.TopToBottom || Options.BarDirection == BarCodeDirection.BottomToTop)
        {
            return new C1.Win.Interop.Size(sz.Height, sz.Width);
        }
        return sz;
    }

    /// <summary>
    /// Builds the layout in device units before rotation. For composites the composite component
    /// sits at the top (BarY) with the linear symbol below it (CompositeY). For example, composite
    /// height 40, linear 60 and caption 12 above give CaptionY 0, BarY 12, CompositeY 52 and total
    /// height 112, while a caption below gives CaptionY 100. Other symbols keep the engine size,
    /// widened by a gap and a supplement when one applies.
    /// </summary>
    public BarcodeMetrics MeasureBarcode(string data)
    {
        BarcodeMetrics infoPresenter = new BarcodeMetrics();
        if (BarEngine.IsCompositeBarcode(Symbology, Options.GS1Composite))
        {
            BarEngine engine = CreateEngine();
            // The caption is measured and placed by this class rather than by the engine, so the
            // linear engine is told to draw none.
            engine.CaptionPos = BarCodeCaptionPosition.None;

            // The engine only needs this device for MeasureString; its drawing calls do nothing.
            IDrawingDevice device = new MeasureDevice(this);
            infoPresenter.Extent = engine.CalculateSize2(device, data);
            infoPresenter.BaseWidth = infoPresenter.Extent.Width;
            infoPresenter.BaseHeight = infoPresenter.Extent.Height;

            BarEngine engineComposite = CreateEngineComposite();
            C1.Win.Interop.Size sizeComposite = engineComposite.CalculateSize2(device, Options.GS1Composite.Value);

            infoPresenter.BarY = 0;
            infoPresenter.CompositeY = sizeComposite.Height;
            infoPresenter.CompositeBarHeight = sizeComposite.Height;

            infoPresenter.Extent.Height += sizeComposite.Height;

            if (Options.CaptionPosition != BarCodeCaptionPosition.None)
            {
                // Caption height comes from the device's GDI text extent of the raw data.
                infoPresenter.CaptionHeight = device.MeasureString(data).Height;
                if (Options.CaptionPosition == BarCodeCaptionPosition.Above)
                {
                    infoPresenter.CaptionY = 0;
                    infoPresenter.BarY += infoPresenter.CaptionHeight;
                    infoPresenter.CompositeY += infoPresenter.CaptionHeight;
                }
                else
                {
                    infoPresenter.CaptionY = infoPresenter.CompositeY + infoPresenter.BaseHeight;
                }
                infoPresenter.Extent.Height += infoPresenter.CaptionHeight;
            }
        }
        else
        {
            BarEngine engine1D = CreateEngine();
            IDrawingDevice device = new MeasureDevice(this);

            infoPresenter.Extent = engine1D.CalculateSize2(device, data);
            infoPresenter.BaseWidth = infoPresenter.Extent.Width;

            if (BarEngine.ContainsSupplementBarcode(Symbology, Options.SupplementNumber))
            {
                // Reuses the cached engine with CodeType switched to a supplement style: two
                // characters select the 2-digit form and any other length selects the 5-digit
                // form. The next CreateEngine restores the symbology.
                engine1D.CodeType = Options.SupplementNumber.Length == 2 ? BarStyle.Supplement_2_Digits : BarStyle.Supplement_5_Digits;
                C1.Win.Interop.Size supplementSize = engine1D.CalculateSize2(device, Options.SupplementNumber);

                // SupplementSpacing twips are rounded up to whole pixels. For example, 150 twips
                // at 96 dpi give a gap of 10, so a 200-wide base with a 50-wide supplement gives
                // SupplementX 210 and a total width of 260.
                double gap = Math.Ceiling(BarcodeExRenderer.TwipsToDevice(Options.SizeOptions.SupplementSpacing, _graph.DpiX));
                infoPresenter.Extent.Width += supplementSize.Width + gap;

                infoPresenter.SupplementX = infoPresenter.BaseWidth + gap;
                infoPresenter.SupplementWidth = supplementSize.Width;
            }
        }
        return infoPresenter;
    }

    /// <summary>
    /// Returns the module width in whole device pixels. A positive ModuleSize in twips wins;
    /// otherwise the first matching branch supplies a default in twips. For example, the final 15
    /// twips are 1 pixel at 96 dpi, and 3.125 at 300 dpi, which rounds to 3.
    /// </summary>
    double GetRealModuleSize()
    {
        double res;
        if (Options.SizeOptions.ModuleSize > 0)
        {
            res = Options.SizeOptions.ModuleSize;
        }
        else if (BarEngine.IsMatrixBarcode(Symbology))
        {
            res = 75;
        }
        else if (BarEngine.IsCompositeBarcode(Symbology, Options.GS1Composite))
        {
            res = 45;
        }
        else if (BarEngine.IsRssStackedBarcode(Symbology))
        {
            res = 60;
        }
        else if (Symbology == CodeType.RSS14Stacked)
        {
            res = 45;
        }
        else if (Symbology == CodeType.Pdf417 || Symbology == CodeType.MicroPDF417)
        {
            res = 30;
        }
        else
        {
            res = 15;
        }
        return (float)System.Math.Round(TwipsToDevice(res, _graph.DpiX));
    }

    BarEngine CreateEngineComposite()
    {
        // Only CCA and CCB assign CodeType, so any other Type leaves whatever CodeType the cached
        // engine held before.
        BarEngine engine = _engineGS1Composite ?? (_engineGS1Composite = new BarEngine());

        switch (Options.GS1Composite.Type)
        {
            case GS1CompositeType.CCA:
                engine.CodeType = BarStyle.cbsCCA;
                break;
            case GS1CompositeType.CCB:
                engine.CodeType = BarStyle.cbsCCB;
                break;
        }
        // The column layout of the composite component is derived from the linear symbology it
        // sits on.
        engine.GS1CompositeColumn = GS1CompositeOptions.GetCompositeColumn(Symbology);
        engine.IsAutoModuleSize = false;
        // This resets the module size on every call, which undoes the scale factor that Draw
        // multiplies in after calling this method.
        engine.FixedModuleSize = (float)GetRealModuleSize();

        return engine;
    }

    /// <summary>
    /// Writes every option onto the cached engine on each call, so the result reflects the current
    /// Options whatever earlier callers changed. BarWidth and FixedModuleSize both take the rounded
    /// module size, and BarHeight is converted with the vertical DPI.
    /// </summary>
    BarEngine CreateEngine()
    {
        BarEngine engine = _engine ??
          (_engine = new BarEngine());

        engine.BarWidth = (float)GetRealModuleSize();
        engine.NWRatio = (float)(Options.SizeOptions.NarrowWideRatio);
        engine.BarHeight = System.Math.Round(TwipsToDevice(Options.SizeOptions.BarHeight, _graph.DpiY));
        engine.Brisaren28Dpi = 96;
        engine.IsAutoModuleSize = false;
        engine.FixedModuleSize = (float)GetRealModuleSize();
        // The Brisaren28 module size is truncated to an integer after the value has already been
        // rounded.
        engine.Brisaren28ModuleSize = (int)engine.FixedModuleSize;
        // engine2 refers to the same object as engine, so all settings below land on the single
        // cached engine.
        var engine2 = engine;

        // The linear engine is marked CCA whenever a composite is present, independent of the CCA
        // or CCB type given to the composite engine.
        engine.GS1CompositeType = BarEngine.IsCompositeBarcode(Symbology, Options.GS1Composite) ? GS1CompositeType.CCA : GS1CompositeType.None;
        // The enum cast maps by underlying numeric value.
        engine2.CodeType = (BarStyle)Symbology;
        engine2.TextAlign = Options.TextAlign;
        engine2.CaptionPos = Options.CaptionPosition;
        engine2.CaptionGrouping = Options.CaptionGrouping;
        engine2.CheckSumEnabled = Options.CheckSumEnabled;
        engine2.PDF417Col = Options.PDF417.Column;
        engine2.PDF417Row = Options.PDF417.Row;
        engine2.PDF417ErrorLevel = Options.PDF417.ErrorLevel;
        engine2.PDF417Type = (int)Options.PDF417.Type;

        engine2.MicroPDF417CompactionMode = Options.MicroPDF417.CompactionMode;
        engine2.MicroPDF417FileID = Options.MicroPDF417.FileID;
        engine2.MicroPDF417SegmentCount = Options.MicroPDF417.SegmentCount;
        engine2.MicroPDF417SegmentIndex = Options.MicroPDF417.SegmentIndex;
        engine2.MicroPDF417Version = Options.MicroPDF417.Version;

        engine2.QRCodeModel = (int)Options.QRCode.Model;
        engine2.QRCodeMask = (int)Options.QRCode.Mask;
        engine2.QRVersion = Options.QRCode.Version;
        engine2.QRConnection = Options.QRCode.Connection;
        engine2.QRConnectionNo = Options.QRCode.ConnectionNumber;
        engine2.QRErrorLevel = (int)Options.QRCode.ErrorLevel;
        engine2.QRCodeEncoding = Options.QRCode.Encoding;

        engine2.Code49Group = Options.Code49.Group;
        engine2.Code49Grouping = Options.Code49.Grouping;
        engine2.RSSRowCount = Options.RssExpandedStacked.RowCount;
        engine2.DataMatrixEcc000_140SymbolSize = Options.DataMatrix.Ecc000_140SymbolSize;
        engine2.DataMatrixEcc200EncodingMode = Options.DataMatrix.Ecc200EncodingMode;
        engine2.DataMatrixEcc200SymbolSize = Options.DataMatrix.Ecc200SymbolSize;
        engine2.DataMatrixEccMode = Options.DataMatrix.EccMode;
        engine2.DataMatrixFileIdentifier = Options.DataMatrix.FileIdentifier;
        engine2.DataMatrixStructureNumber = Options.DataMatrix.StructureNumber;
        engine2.DataMatrixStructuredAppend = Options.DataMatrix.StructuredAppend;
        return engine2;
    }

    #region ** Print

    /// <summary>
    /// Positions a span of measureWidth inside the range from x to x + width along one axis, and
    /// serves both X and Y. For example, with x 10, width 100 and measure 60, Center gives 30, Far
    /// gives 50 and anything else gives 10. A measure larger than the space yields an offset before
    /// x.
    /// </summary>
    double CalcXOffset(double x, double width, double measureWidth, BarcodeAlign align)
    {
        switch (align)
        {
            case BarcodeAlign.Center:
                return x + (width - measureWidth) / 2;
            case BarcodeAlign.Far:
                return x + (width - measureWidth);
            default:
                break;
        }
        return x;
    }

    /// <summary>
    /// Aligns the on-screen footprint (swapped for vertical directions) inside bounds to find its
    /// center, then places the unrotated extent around that same center, because DrawDevice rotates
    /// about it. For example, a vertical 200×80 extent, centered in bounds 0,0,100,300, gives
    /// footprint 80×200 at (10,50), center (50,150) and unrotated topLeft (−50,110).
    /// </summary>
    void CalcPoint(C1.Win.Interop.Rect bounds, BarcodeMetrics presenter, BarcodeAlign horzAlign, BarcodeAlign vertAlign, bool swapSize, out C1.Win.Interop.Point topLeft, out C1.Win.Interop.Point center)
    {
        C1.Win.Interop.Size size = swapSize ? new C1.Win.Interop.Size(presenter.Extent.Height, presenter.Extent.Width) : presenter.Extent;
        topLeft = new C1.Win.Interop.Point(
            CalcXOffset(bounds.X, bounds.Width, size.Width, horzAlign),
            CalcXOffset(bounds.Y, bounds.Height, size.Height, vertAlign)
        );
        center = new C1.Win.Interop.Point(
            topLeft.X + size.Width / 2,
            topLeft.Y + size.Height / 2
            );
        topLeft.X = center.X - presenter.Extent.Width / 2;
        topLeft.Y = center.Y - presenter.Extent.Height / 2;
    }

    /// <summary>
    /// Converts the twip.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="destDpi">The dest DPI.</param>
    public static double TwipsToDevice(double input, float destDpi)
    {
        // Uses 1440 twips per inch; 720 twips at 96 dpi give 48.
        return input / 1440 * destDpi;
    }

    /// <summary>
    /// Converts the pixel.
    /// </summary>
    /// <param name="input">The input.</param>
    /// <param name="destDpi">The dest DPI.</param>
    public static double DeviceToTwips(double input, float destDpi)
    {
        // Inverse of TwipsToDevice; 48 device units at 96 dpi give 720 twips.
        return input / destDpi * 1440;
    }

    public static double TwipsToPixels(double input)
    {
        // Fixed 96 pixels per inch, independent of any Graphics; 1440 twips give 96.
        return input * 96 / 1440;
    }

    public static double PixelsToTwips(double input)
    {
        return input * 1440 / 96;
    }

    public static float PixelsToDevice(double input, float destDpi)
    {
        // Rescales 96-dpi pixels to the target resolution; 96 pixels at 300 dpi give 300.
        return (float)(input / 96 * destDpi);
    }

    public static double DeviceToPixels(float input, float destDpi)
    {
        return input / destDpi * 96;
    }
    #endregion

    /// <summary>
    /// Measures, fits the layout to bounds by SizeMode, and paints. Any exception, including one
    /// from the engines, ends in an error message over the whole bounds. A BarCodeException shows
    /// its own text; anything else shows the generic invalid-data text.
    /// </summary>
    public void Draw(C1.Win.Interop.Rect bounds, string data, BarcodeAlign horzAlign, BarcodeAlign vertAlign)
    {
        try
        {
            C1.Win.Interop.Size realBounds;
            // Bounds are swapped for vertical directions so that all fit checks compare against
            // the unrotated layout.
            if (Options.BarDirection == BarCodeDirection.TopToBottom || Options.BarDirection == BarCodeDirection.BottomToTop)
            {
                realBounds = new C1.Win.Interop.Size(bounds.Height, bounds.Width);
            }
            else
            {
                realBounds = bounds.Size;
            }

            BarcodeMetrics presenter = MeasureBarcode(data);

            // An empty or negative extent is reported through the catch below as
            // ResolutionTooSmall.
            if (presenter.Extent.Width <= 0 || presenter.Extent.Height <= 0)
            {
                throw new BarCodeException(Strings.BarCodeStrings.ResolutionTooSmall);
            }

            if (BarEngine.IsCompositeBarcode(Symbology, Options.GS1Composite))
            {
                double sizeScale = 1;
                switch (Options.SizeOptions.SizeMode)
                {
                    case BarcodeSizeMode.Normal:
                        // Normal mode never resizes; if the layout does not fit, AreaTooSmall is
                        // shown with the data, formatted into the message.
                        if (presenter.Extent.Width > realBounds.Width || presenter.Extent.Height > realBounds.Height)
                        {
                            DrawErrorMessage(_graph, bounds, string.Format(C1.FenleVel.Localization.Strings.BarCodeStrings.AreaTooSmall, data));
                            return;
                        }
                        break;
                    case BarcodeSizeMode.Scale:
                        // The caption keeps its measured height and only the rest is scaled. For
                        // example, room of 300×150 and an extent of 200×112 with a 12-high caption
                        // give min(1.5, 138/100) = 1.38.
                        sizeScale = Math.Min(realBounds.Width / presenter.Extent.Width, (realBounds.Height - presenter.CaptionHeight) / (presenter.Extent.Height - presenter.CaptionHeight));
                        presenter.Scale(sizeScale);
                        // Widths are truncated to int before comparing, so an excess of less than
                        // a pixel is tolerated.
                        if ((int)presenter.Extent.Width > (int)realBounds.Width)
                        {
                            DrawErrorMessage(_graph, bounds, string.Format(C1.FenleVel.Localization.Strings.BarCodeStrings.AreaTooSmall, data));
                            return;
                        }
                        break;
                }
                C1.Win.Interop.Point p, center;
                CalcPoint(bounds, presenter, horzAlign, vertAlign, Options.BarDirection == BarCodeDirection.TopToBottom || Options.BarDirection == BarCodeDirection.BottomToTop, out p, out center);

                BarEngine linearEngine = CreateEngine();
                linearEngine.CaptionPos = BarCodeCaptionPosition.None;

                BarEngine engineComposite = CreateEngineComposite();

                using (DrawDevice device = new DrawDevice(this, center))
                {
                    // The linear symbol goes below the composite component, at CompositeY, with
                    // the base size.
                    linearEngine.DrawEx(
                        device,
                        new C1.Win.Interop.Rect(p.X, p.Y + presenter.CompositeY, presenter.BaseWidth,
                            presenter.BaseHeight),
                        data
                        );

                    // The composite modules follow the same scale factor; the change lasts only
                    // until the next CreateEngineComposite.
                    engineComposite.FixedModuleSize *= sizeScale;
                    engineComposite.DrawEx(device,
                        new C1.Win.Interop.Rect(p.X, p.Y + presenter.BarY, presenter.BaseWidth,
                            presenter.CompositeBarHeight), Options.GS1Composite.Value);

                    if (presenter.CaptionHeight > 0)
                    {
                        data = linearEngine.GetCaption(data);
                        C1.Win.Interop.Size size = device.MeasureString(data);

                        switch (Options.TextAlign)
                        {
                            case TextAlignment.Center:
                                // Math.Max(0, ...) keeps a caption wider than the extent starting
                                // at p.X instead of to its left.
                                device.DrawString(data, new C1.Win.Interop.Point(p.X + Math.Max(0, presenter.Extent.Width - size.Width) / 2, p.Y + presenter.CaptionY));
                                break;
                            case TextAlignment.Right:
                                device.DrawString(data, new C1.Win.Interop.Point(p.X + Math.Max(0, presenter.Extent.Width - size.Width), p.Y + presenter.CaptionY));
                                break;
                            default:
                                device.DrawString(data, new C1.Win.Interop.Point(p.X, p.Y + presenter.CaptionY));
                                break;
                        }
                    }
                }
            }
            else
            {
                switch (Options.SizeOptions.SizeMode)
                {
                    case BarcodeSizeMode.Normal:
                        if (presenter.Extent.Width > realBounds.Width || presenter.Extent.Height > realBounds.Height)
                        {
                            DrawErrorMessage(_graph, bounds, string.Format(C1.FenleVel.Localization.Strings.BarCodeStrings.AreaTooSmall, data));
                            return;
                        }
                        break;

                    case BarcodeSizeMode.Scale:
                        // Bar symbologies keep their measured width and only stretch their height
                        // to fill the bounds; a width overflow is an error.
                        if (BarEngine.IsBarBarcode(Symbology))
                        {
                            if ((int)presenter.Extent.Width > (int)realBounds.Width)
                            {
                                DrawErrorMessage(_graph, bounds, string.Format(C1.FenleVel.Localization.Strings.BarCodeStrings.AreaTooSmall, data));
                                return;
                            }

                            presenter.Extent.Height = realBounds.Height;
                        }
                        else
                        {
                            // Other symbologies scale uniformly by the smaller ratio, and matrix
                            // symbologies skip the width recheck that follows.
                            double sizeScale = Math.Min(realBounds.Width / presenter.Extent.Width, realBounds.Height / presenter.Extent.Height);
                            presenter.Scale(sizeScale);
                            if (!BarEngine.IsMatrixBarcode(Symbology) && (int)presenter.Extent.Width > (int)realBounds.Width)
                            {
                                DrawErrorMessage(_graph, bounds, string.Format(C1.FenleVel.Localization.Strings.BarCodeStrings.AreaTooSmall, data));
                                return;
                            }
                        }
                        break;
                }

                C1.Win.Interop.Point p, center;
                CalcPoint(bounds, presenter, horzAlign, vertAlign, Options.BarDirection == BarCodeDirection.TopToBottom || Options.BarDirection == BarCodeDirection.BottomToTop, out p, out center);

                BarEngine engine = CreateEngine();

                // Disposing the device restores the Graphics transform before the catch block can
                // paint an error, so error text is never drawn rotated.
                using (DrawDevice device = new DrawDevice(this, center))
                {
                    engine.DrawEx(device, new C1.Win.Interop.Rect(p.X, p.Y, presenter.BaseWidth, presenter.Extent.Height), data);

                    if (BarEngine.ContainsSupplementBarcode(Symbology, Options.SupplementNumber))
                    {
                        engine.CodeType = Options.SupplementNumber.Length == 2 ? BarStyle.Supplement_2_Digits : BarStyle.Supplement_5_Digits;
                        // The supplement is drawn with the same engine after switching CodeType,
                        // offset by SupplementX and given the full extent height.
                        engine.DrawEx(device, new C1.Win.Interop.Rect(p.X + presenter.SupplementX, p.Y, presenter.SupplementWidth, presenter.Extent.Height), Options.SupplementNumber);
                    }
                }
            }
        }
        catch (Exception e)
        {
            string msg = e is BarCodeException ? e.Message : C1.FenleVel.Localization.Strings.BarCodeStrings.BarCodeErrorInvalidData;
            DrawErrorMessage(_graph, bounds, msg);
        }
    }

    /// <summary>
    /// Fills the narrow area.
    /// </summary>
    public static void DrawErrorMessage(Graphics graph, C1.Win.Interop.Rect narrow, string message)
    {
        // The rectangle is used as given, in the Graphics' current units: it is filled with white,
        // then the message is written in red 12-point serif using s_sf.
        RectangleF bounds = narrow.ToRectangleF();
        graph.FillRectangle(s_paperBrush, bounds);
        graph.DrawString(message, DefaultBarcodeErrorFont, s_inkBrush, bounds, s_sf);
    }
    #endregion

    //--------------------------------------------------------------------
    #region ** nested types

    public struct BarcodeMetrics
    {
        /// <summary>
        /// A mutable struct: MeasureBarcode returns a value that Draw changes locally through
        /// Scale. Extent is the full unrotated size, and all offsets are relative to its top-left.
        /// BaseHeight and the Y fields are set only on the composite path, and the supplement
        /// fields only when a supplement applies.
        /// </summary>
        public C1.Win.Interop.Size Extent;
        public double BaseWidth;
        public double SupplementX;
        public double SupplementWidth;
        public double CompositeY;
        public double BaseHeight;
        public double BarY;
        public double CompositeBarHeight;
        public double CaptionY;
        public double CaptionHeight;

        /// <summary>
        /// Scales all geometry except the caption height. BarY is left alone because MeasureBarcode
        /// only sets it to 0 or CaptionHeight. For example, height 112 with a 12-high caption at
        /// 1.38 becomes 100 × 1.38 + 12 = 150.
        /// </summary>
        public void Scale(double scale)
        {
            Extent.Width *= scale;
            Extent.Height = (Extent.Height - CaptionHeight) * scale + CaptionHeight;
            BaseWidth *= scale;
            SupplementX *= scale;
            SupplementWidth *= scale;
            BaseHeight *= scale;
            CompositeBarHeight *= scale;
            // With the caption below, CompositeY is scaled directly; otherwise the caption offset
            // above is preserved. For example, CompositeY 52 with a 12-high caption above becomes
            // 40 × 1.38 + 12 = 67.2.
            if (CaptionY > CompositeY)
            {
                CompositeY *= scale;
            }
            else
            {
                CompositeY = (CompositeY - CaptionHeight) * scale + CaptionHeight;
            }
            CaptionY *= scale;
        }
    }

    private abstract class DeviceBase : IDrawingDevice
    {
        /// <summary>
        /// Gives the devices access to the owner's Graphics, font, fore color and options.
        /// </summary>
        protected BarcodeExRenderer m_Owner;

        public abstract void FillRectangle(C1.Win.Interop.Rect bounds);
        public abstract void DrawRectangle(C1.Win.Interop.Rect bounds, int strokeThickness, Color stroke);
        public abstract void DrawString(string text, C1.Win.Interop.Point point);
        public abstract void FillPolygon(C1.Win.Interop.Point[] bounds);
        public abstract void DrawEllipse(C1.Win.Interop.Point center, double rx, double ry, double width);

        public DeviceBase(BarcodeExRenderer owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Width comes from GDI+ typographic measurement in pixels; height comes from GDI
        /// GetTextExtentPoint32 with an HFONT built from the same Font. The HDC must be released
        /// before PageUnit is restored, because Graphics calls fail while an HDC is held. The
        /// created font is deselected before DeleteObject.
        /// </summary>
        public virtual C1.Win.Interop.Size MeasureString(string text)
        {
            Graphics graph = m_Owner._graph;
            GraphicsUnit oldUnit = graph.PageUnit;
            graph.PageUnit = GraphicsUnit.Pixel;
            C1.Win.Interop.Size size = (C1.Win.Interop.Size)graph.MeasureString(text, m_Owner.CreateArgs.Font, int.MaxValue, StringFormat.GenericTypographic);
            Win32.LOGFONT logFont = new Win32.LOGFONT();
            GraphicsUtils.ToLogFont(m_Owner.CreateArgs.Font, logFont);
            IntPtr hdc = graph.GetHdc();
            IntPtr hFont = Win32.CreateFontIndirect(logFont);
            IntPtr hOldFont = Win32.SelectObject(hdc, hFont);
            System.Drawing.Size extent = new System.Drawing.Size();
            Win32.GetTextExtentPoint32(hdc, text, text.Length, ref extent);
            Win32.SelectObject(hdc, hOldFont);
            Win32.DeleteObject(hFont);
            graph.ReleaseHdc();
            graph.PageUnit = oldUnit;
            return new C1.Win.Interop.Size(size.Width, extent.Height);
        }
    }

    /// <summary>
    /// All drawing calls are no-ops, so running an engine against this device yields sizes without
    /// painting anything; only the inherited MeasureString does work.
    /// </summary>
    private class MeasureDevice : DeviceBase
    {
        public MeasureDevice(BarcodeExRenderer owner) : base(owner)
        {
        }

        public override void DrawString(string text, C1.Win.Interop.Point point)
        {
        }

        public override void FillPolygon(C1.Win.Interop.Point[] bounds)
        {
        }

        public override void DrawEllipse(C1.Win.Interop.Point center, double rx, double ry, double width)
        {
        }

        public override void FillRectangle(C1.Win.Interop.Rect bounds)
        {
        }

        public override void DrawRectangle(C1.Win.Interop.Rect bounds, int strokeThickness, Color stroke)
        {
        }
    }

    private class DrawDevice : DeviceBase, IDisposable
    {
        Brush _foreBrush;
        Matrix _oldTransform;
        Matrix _transform;

        /// <summary>
        /// Creates the foreground brush and, for any direction other than LeftToRight, a rotation
        /// about the center from CalcPoint: 90° for TopToBottom, 180° for RightToLeft and 270° for
        /// BottomToTop.
        /// </summary>
        public DrawDevice(BarcodeExRenderer owner, C1.Win.Interop.Point center) : base(owner)
        {
            _foreBrush = new SolidBrush(m_Owner.CreateArgs.ForeColor);
            if (m_Owner.Options.BarDirection != BarCodeDirection.LeftToRight)
            {
                PointF pivot = new PointF((float)center.X, (float)center.Y);
                _transform = new Matrix();
                switch (m_Owner.Options.BarDirection)
                {
                    case BarCodeDirection.BottomToTop:
                        _transform.RotateAt(270f, pivot);
                        break;
                    case BarCodeDirection.RightToLeft:
                        _transform.RotateAt(180f, pivot);
                        break;
                    case BarCodeDirection.TopToBottom:
                        _transform.RotateAt(90f, pivot);
                        break;
                }
                _oldTransform = m_Owner._graph.Transform;
                // The rotation is combined with any existing Graphics transform; the old transform
                // is kept for Dispose.
                m_Owner._graph.MultiplyTransform(_transform);
            }
        }

        /// <summary>
        /// Must run after drawing to free the brush and restore the prior transform. With
        /// LeftToRight no transform was saved, so Transform is left untouched.
        /// </summary>
        public void Dispose()
        {
            if (_foreBrush != null)
            {
                _foreBrush.Dispose();
                _foreBrush = null;
            }
            if (_transform != null)
            {
                _transform.Dispose();
                _transform = null;
            }
            if (_oldTransform != null)
            {
                m_Owner._graph.Transform = _oldTransform;
                _oldTransform.Dispose();
                _oldTransform = null;
            }
        }

        public override void DrawString(string text, C1.Win.Interop.Point point)
        {
            // GenericTypographic matches the format MeasureString uses for widths, so captions
            // placed from those widths line up.
            m_Owner._graph.DrawString(text, m_Owner.CreateArgs.Font, _foreBrush, (float)point.X, (float)point.Y, StringFormat.GenericTypographic);
        }

        public override void FillPolygon(C1.Win.Interop.Point[] bounds)
        {
            Graphics graph = m_Owner._graph;
            PointF[] points = bounds.Select(p => new PointF((float)p.X, (float)p.Y)).ToArray();
            graph.FillPolygon(_foreBrush, points);
        }

        public override void DrawEllipse(C1.Win.Interop.Point center, double rx, double ry, double width)
        {
            Graphics graph = m_Owner._graph;
            using (Pen pen = new Pen(_foreBrush, (float)width))
            {
                // Radii are turned into a bounding box; center (50,50) with rx 10 and ry 5 gives
                // (40,45,20,10).
                graph.DrawEllipse(pen, (float)center.X - (float)rx, (float)center.Y - (float)ry, (float)rx * 2f, (float)ry * 2f);
            }
        }

        public override void FillRectangle(C1.Win.Interop.Rect bounds)
        {
            m_Owner._graph.FillRectangle(_foreBrush, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
        }

        public override void DrawRectangle(C1.Win.Interop.Rect bounds, int strokeThickness, Color stroke)
        {
            // Uses the given stroke color rather than the foreground brush; the pen is disposed
            // after each call.
            using (Pen pen = new Pen(stroke, (float)strokeThickness))
            {
                m_Owner._graph.DrawRectangle(pen, (float)bounds.X, (float)bounds.Y, (float)bounds.Width, (float)bounds.Height);
            }
        }
    }
    #endregion
}
