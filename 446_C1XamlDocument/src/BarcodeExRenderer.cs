/*
 * Sizes and draws barcodes into a target rectangle by copying BarcodeOptions onto cached BarEngine
 * instances and running them against drawing devices. GetMetrics sizes the barcode through a
 * MeasureDevice, which only measures text, and builds a BarcodeMetrics with the positions of the
 * main barcode, the GS1 composite sub-barcode, the caption and any supplement, all in pixels and
 * in unrotated space. Draw calls GetMetrics, checks or scales the result against the rectangle,
 * aligns it, and then draws through a DrawDevice that rotates the graphics about the barcode
 * centre and turns off smoothing until it is disposed. The two engines are shared state that is
 * changed during measuring and drawing, so each use first calls GetBarEngine or
 * GetBarEngineDependent to reset them. Any exception while drawing is turned into an error message
 * painted over the rectangle. A small extension also reports progress of long operations and
 * throws when they are cancelled.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using C1.Xaml.Document.Util;
using C1.Util;
using C1.Util.Drawing;
using C1.BarCode;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Extension helpers for IExecutionContext that turn a progress report into a cancellation
    /// check.
    /// </summary>
    internal static class IExecutionContextExt
    {
        /// <summary>
        /// Notifies the execution context about long operation and 
        /// throws an exception if the operation has been cancelled.
        /// </summary>
        /// <param name="executionContext">
        /// Execution context.
        /// </param>
        /// <param name="complete">
        /// Complete part of the operation (01).
        /// </param>
        public static void LongOperationThrowIfCancelled(this IExecutionContext executionContext, double complete)
        {
            // A false return from OnLongOperation is taken as a request to cancel, which is
            // reported by throwing instead of returning.
            if (!executionContext.OnLongOperation(complete, true))
            {
                throw new OperationCanceledException();
            }
        }
    }
    /// <summary>
    /// Measures and renders one barcode configuration; the measurement context must also be a
    /// C1Graphics for Draw, DrawDevice and DrawErrorMessage, which cast it.
    /// </summary>
    internal class BarcodeExRenderer
    {
        /// <summary>
        /// Static field initializers run before this body, so the font, size, colour and alignment
        /// values used here are already set when the shared style is built.
        /// </summary>
        static BarcodeExRenderer()
        {
            s_ErrorMessageStyle = new Style()
                                      {
                                          FontName = c_ErrorMessageFontName,
                                          FontSize = c_ErrorMessageFontSize, ForeColor = c_ErrorMessageForeColor,
                                          TextAlignHorz = c_ErrorMessageHorzAlign, TextAlignVert = c_ErrorMessageVertAlign
                                      };
        }

        private const string c_ErrorMessageFontName = "Arial";
        private const float c_ErrorMessageFontSize = 12f;
        private static readonly Windows.UI.Color c_ErrorMessageForeColor = C1Colors.Red;
        private static AlignHorzEnum c_ErrorMessageHorzAlign = AlignHorzEnum.Center;
        private static AlignVertEnum c_ErrorMessageVertAlign = AlignVertEnum.Center;
        /// <summary>
        /// Shared by every instance and used only by DrawErrorMessage to centre red text in the
        /// failed rectangle.
        /// </summary>
        private static Style s_ErrorMessageStyle;

        private BarcodeOptions _options;
        private IC1TextFormat _format;
        private IC1TextMeasurementContext _measurementContext;
        private UnitTypeEnum _units;
        /// <summary>
        /// Created on first use and then reconfigured from the options on every GetBarEngine call;
        /// supplement handling changes its CodeType in between.
        /// </summary>
        private BarEngine _barEngine;
        /// <summary>
        /// Engine for the GS1 composite sub-barcode, likewise created once and reconfigured by
        /// GetBarEngineDependent.
        /// </summary>
        private BarEngine _barEngineDependent;
        private bool _useGdiCompatibleTextLayout;

        /// <summary>
        /// Only stores the arguments; no engine is created until a size or draw request arrives.
        /// </summary>
        public BarcodeExRenderer(IC1TextMeasurementContext measurementContext, BarcodeOptions options, IC1TextFormat format, UnitTypeEnum units, bool useGdiCompatibleTextLayout)
        {
            _options = options;
            _format = format;
            _measurementContext = measurementContext;
            _units = units;
            _useGdiCompatibleTextLayout = useGdiCompatibleTextLayout;
        }

        /// <summary>
        /// An explicit ModuleSize above zero is taken as already in the renderer's units; otherwise
        /// a default in twips is picked by barcode category and converted to those units. The
        /// checks run in order, so a matrix code takes 75 even if a later test would also match. At
        /// 96 pixels per inch the linear default of 15 twips is one pixel and the matrix default of
        /// 75 twips is five.
        /// </summary>
        private double GetModuleSize(CodeType codeType)
        {
            double moduleSize;
            if (_options.SizeOptions.ModuleSize > 0)
            {
                moduleSize = _options.SizeOptions.ModuleSize;
            }
            else
            {
                if (BarEngine.IsMatrixBarcode(codeType))
                {
                    moduleSize = 75;
                }
                else if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
                {
                    moduleSize = 45;
                }
                else if (BarEngine.IsRssStackedBarcode(codeType))
                {
                    moduleSize = 60;
                }
                else if (codeType == CodeType.Code49) // Bar_Code49
                {
                    moduleSize = 45;
                }
                else if (codeType == CodeType.MicroPDF417 || codeType == CodeType.MaxiCode) // Bar_MicroPDF417/Bar_MaxiCode
                {
                    moduleSize = 30;
                }
                else
                {
                    moduleSize = 15;
                }
                moduleSize = Unit.Convert(moduleSize, UnitTypeEnum.Twip, _units);
            }
            // The result is rounded to whole pixels so every bar has an integral width.
            return (float)Math.Round(ToPixels(moduleSize));
        }

        /// <summary>
        /// Configures the engine that draws the composite data above the main barcode; for
        /// composite types other than CCA and CCC its CodeType is left as it was.
        /// </summary>
        private BarEngine GetBarEngineDependent(CodeType codeType)
        {
            var engine = _barEngineDependent ?? (_barEngineDependent = new BarEngine());
            switch (_options.GS1Composite.Type)
            {
                case GS1CompositeType.CompositeCCA: engine.CodeType = BarStyle.Bar_GS1DataBarComposite; break;
                case GS1CompositeType.CompositeCCC: engine.CodeType = BarStyle.Bar_GS1DataBarExpandedComposite; break;
            }
            // The column layout of the sub-barcode is derived from the main code type so both
            // parts line up.
            engine.GS1CompositeColumn = GS1CompositeOptions.GetCompositeColumn(codeType);
            engine.IsAutoModuleSize = false;
            // Reassigned on every call, which lets Draw multiply it by the scale factor without
            // the scaling piling up across calls.
            engine.FixedModuleSize = (float)GetModuleSize(codeType);
            return engine;
        }

        /// <summary>
        /// Copies every relevant option onto the engine each time, so changes made by earlier
        /// calls, such as switching CodeType to a supplement style, are undone before the next
        /// measure or draw.
        /// </summary>
        private BarEngine GetBarEngine(CodeType codeType)
        {
            var engine = _barEngine ?? (_barEngine = new BarEngine());

            engine.BarWidth = (float)GetModuleSize(codeType);
            engine.NWRatio = (float)_options.SizeOptions.NarrowWideRatio;
            // Bar height comes from the options in the renderer's units and is rounded to whole
            // pixels.
            engine.BarHeight = Math.Round(ToPixels(_options.SizeOptions.BarHeight));
            // Brisaren28 module size is given in whole pixels at a fixed 96 dpi, so it is truncated
            // from the rounded FixedModuleSize.
            engine.Brisaren28Dpi = 96;
            engine.IsAutoModuleSize = false;
            engine.FixedModuleSize = (float)GetModuleSize(codeType);
            engine.Brisaren28ModuleSize = (int)engine.FixedModuleSize;

            // The engine is told it draws the main part of a composite only when the code type and
            // GS1Composite options together call for one.
            engine.GS1CompositeType = BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite) ? GS1CompositeType.Composite : GS1CompositeType.None;
            engine.CodeType = codeType;
            engine.TextAlign = _options.TextAlign;
            engine.CaptionPos = _options.CaptionPosition;
            engine.CaptionGrouping = _options.CaptionGrouping;
            engine.CheckSumEnabled = _options.CheckSumEnabled;
            engine.PDF417Col = _options.PDF417.Column;
            engine.PDF417Row = _options.PDF417.Row;
            engine.PDF417ErrorLevel = _options.PDF417.ErrorLevel;
            engine.PDF417Type = (int)_options.PDF417.Type;
            engine.MicroPDF417CompactionMode = _options.MicroPDF417.CompactionMode;
            engine.MicroPDF417FileID = _options.MicroPDF417.FileID;
            engine.MicroPDF417SegmentCount = _options.MicroPDF417.SegmentCount;
            engine.MicroPDF417SegmentIndex = _options.MicroPDF417.SegmentIndex;
            engine.MicroPDF417Version = _options.MicroPDF417.Version;
            engine.QRCodeModel = (int)_options.QRCode.Model;
            engine.QRCodeMask = (int)_options.QRCode.Mask;
            engine.QRVersion = _options.QRCode.Version;
            engine.QRConnection = _options.QRCode.Connection;
            engine.QRConnectionNo = _options.QRCode.ConnectionNumber;
            engine.QRErrorLevel = (int)_options.QRCode.ErrorLevel;
            engine.QRCodeEncoding = _options.QRCode.Encoding;
            engine.Code49Group = _options.Code49.Group;
            engine.Code49Grouping = _options.Code49.Grouping;
            engine.RSSRowCount = _options.RssExpandedStacked.RowCount;
            engine.DataMatrixEcc000_140SymbolSize = _options.DataMatrix.Ecc000_140SymbolSize;
            engine.DataMatrixEcc200EncodingMode = _options.DataMatrix.Ecc200EncodingMode;
            engine.DataMatrixEcc200SymbolSize = _options.DataMatrix.Ecc200SymbolSize;
            engine.DataMatrixEccMode = _options.DataMatrix.EccMode;
            engine.DataMatrixFileIdentifier = _options.DataMatrix.FileIdentifier;
            engine.DataMatrixStructureNumber = _options.DataMatrix.StructureNumber;
            engine.DataMatrixStructuredAppend = _options.DataMatrix.StructuredAppend;

            return engine;
        }


        /// <summary>
        /// Returns the start coordinate of an extent sizeDir inside the span starting at coord with
        /// length size. For coord 10, size 100 and sizeDir 40: Center gives 40, Far gives 70, and
        /// any other value gives 10. When sizeDir exceeds size the Center and Far results fall
        /// before coord.
        /// </summary>
        private double AlignDir(double coord, double size, double sizeDir, BarcodeAlign align)
        {
            switch (align)
            {
                case BarcodeAlign.Center:
                    return coord + (size - sizeDir) / 2;
                case BarcodeAlign.Far:
                    return coord + (size - sizeDir);
                default:
                    return coord;
            }
        }

        /// <summary>
        /// Aligns the barcode's on-screen footprint, which has width and height swapped when
        /// vertical, and then places the unrotated barcode so it has the same centre, because
        /// DrawDevice rotates about that centre. For rect (0,0,200,100), metrics 40x120, vertical
        /// and centred: the footprint 120x40 starts at (40,30) with centre (100,50), and offs
        /// becomes (80,-10).
        /// </summary>
        private void AlignBarcode(Rect rect, BarcodeMetrics metrics,
            BarcodeAlign horzAlign, BarcodeAlign vertAlign, bool isVertical,
            out Point offs, out Point center)
        {
            double width;
            double height;
            if (isVertical)
            {
                width = metrics.Height;
                height = metrics.Width;
            }
            else
            {
                width = metrics.Width;
                height = metrics.Height;
            }
            // Offset
            // Center
            offs = new Point(AlignDir(rect.X, rect.Width, width, horzAlign), AlignDir(rect.Y, rect.Height, height, vertAlign));
            // The centre is taken from the footprint, not the unrotated box, so it is the same
            // point before and after rotation.
            center = new Point(offs.X + width / 2, offs.Y + height / 2);

            // Offset
            offs.X = center.X - metrics.Width / 2;
            offs.Y = center.Y - metrics.Height / 2;
       }

        /// <summary>
        /// All lengths, heights included, go through the horizontal conversion.
        /// </summary>
        private double ToPixels(double value)
        {
            return _measurementContext.ToPixelsX(value, _units);
        }

        /// <summary>
        /// Reports the space the barcode takes on the page, so width and height are swapped for a
        /// vertical barcode.
        /// </summary>
        public void GetSize(string text, CodeType codeType, out double width, out double height)
        {
            BarcodeMetrics metrics = GetMetrics(text, codeType);
            if (_options.IsVertical)
            {
                width = metrics.Height;
                height = metrics.Width;
            }
            else
            {
                width = metrics.Width;
                height = metrics.Height;
            }
        }

        public Size GetSize(string text, CodeType codeType)
        {
            double width;
            double height;
            GetSize(text, codeType, out width, out height);
            return new Size(width, height);
        }

        /// <summary>
        /// For a composite, the sub-barcode sits at the top and the main barcode below it, with a
        /// caption either above both or below the main barcode. For a main barcode 100x50, a
        /// sub-barcode 20 high and a caption 12 high: with the caption on top the sub-barcode Y is
        /// 12, the main Y is 32 and the caption Y is 0; otherwise the main Y is 20 and the caption
        /// Y is 70. Height is 82 either way.
        /// </summary>
        public BarcodeMetrics GetMetrics(string text, CodeType codeType)
        {
            BarcodeMetrics metrics = new BarcodeMetrics();
            if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
            {
                // Calculate size of the main barcode.
                var engine = GetBarEngine(codeType);
                // The main engine draws no text of its own here; a single composite caption is
                // placed and drawn separately.
                engine.CaptionPos = BarCodeCaptionPosition.Disable; // The text is present in the bottom subbarcode.

                // The measuring device draws nothing, so the engines can run their full layout
                // just to report a size.
                var device = new MeasureDevice(this);
                Size mainSize = engine.CalculateSize2(device, text);
                metrics.Width = mainSize.Width;
                metrics.Height = mainSize.Height;

                metrics.MainBarcodeWidth = metrics.Width;
                metrics.MainBarcodeHeight = metrics.Height;

                // Calculate the size of the subbarcode.
                var dependentEngine = GetBarEngineDependent(codeType);
                // The sub-barcode encodes the GS1 composite value, not the main text.
                Size dependentSize = dependentEngine.CalculateSize2(device, _options.GS1Composite.Value);

                // Compose resulting size.
                metrics.DependentBarcodeY = 0;
                metrics.MainBarcodeY = dependentSize.Height;
                metrics.DependentBarcodeHeight = dependentSize.Height;

                // Height now covers both barcodes; width stays that of the main barcode.
                metrics.Height += dependentSize.Height;

                // Calculate composite caption.
                if (_options.CaptionPosition != BarCodeCaptionPosition.Disable)
                {
                    // The caption height comes from measuring the text as passed, in the
                    // renderer's text format.
                    Size captionSize = device.MeasureString(text);
                    metrics.CompositeCaptionHeight = captionSize.Height;

                    switch (_options.CaptionPosition)
                    {
                        case BarCodeCaptionPosition.Top    : metrics.CompositeCaptionY = 0;
                                                             metrics.DependentBarcodeY += metrics.CompositeCaptionHeight;
                                                             metrics.MainBarcodeY += metrics.CompositeCaptionHeight;
                            break;
                        default : metrics.CompositeCaptionY = metrics.MainBarcodeY + metrics.MainBarcodeHeight;

                            break;
                    }

                    // Only this branch sets CompositeCaptionHeight, so it stays zero when captions
                    // are disabled and Scale then treats Height as fully scalable.
                    metrics.Height += metrics.CompositeCaptionHeight;
                }
            }
            else
            {
                var engine = GetBarEngine(codeType);
                var device = new MeasureDevice(this);
                Size mainSize = engine.CalculateSize2(device, text);
                metrics.Width = mainSize.Width;
                metrics.Height = mainSize.Height;

                metrics.MainBarcodeWidth = metrics.Width;

                // A supplement is measured with the same engine by switching its CodeType: a
                // two-character number uses the two-digit style and any other length the
                // five-digit style. This branch leaves MainBarcodeHeight at zero; Draw uses Height
                // instead.
                if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
                {
                    engine.CodeType = _options.SupplementNumber.Length != 2 ? BarStyle.Bar_EAN13_5 : BarStyle.Bar_EAN13_2;
                    Size supplSize = engine.CalculateSize2(device, _options.SupplementNumber);
                    // The gap is rounded up to whole pixels. With a main width of 95, a supplement
                    // width of 47 and a gap of 7, Width becomes 149 and the supplement starts at X
                    // 102.
                    double supplSpacing = Math.Ceiling(ToPixels(_options.SizeOptions.SupplementSpacing));
                    metrics.Width += (supplSize.Width + supplSpacing);

                    metrics.SupplementBarcodeX = metrics.MainBarcodeWidth + supplSpacing;
                    metrics.SupplementBarcodeWidth = supplSize.Width;
                }
            }

            return metrics;
        }

        /// <summary>
        /// Base for the devices handed to BarEngine; measuring text is the same for both, and only
        /// drawing differs.
        /// </summary>
        private abstract class DeviceBase : IDrawingDevice
        {
            protected BarcodeExRenderer m_Owner;

            public DeviceBase(BarcodeExRenderer owner)
            {
                m_Owner = owner;
            }

            public virtual Size MeasureString(string text)
            {
                // Unbounded width and height keep the text on one line, so the size is that of the
                // text itself.
                using (var layout = m_Owner._measurementContext.CreateTextLayout(text, m_Owner._format, double.PositiveInfinity, double.PositiveInfinity, m_Owner._useGdiCompatibleTextLayout))
                {
                    C1TextLayout.Metrics metrics = layout.Measure();
                    return new Size(metrics.Width, metrics.Height);
                }
            }

            public abstract void FillRectangle(Rect bounds);

            public abstract void DrawRectangle(Rect bounds, int strokeThickness, Windows.UI.Color stroke);

            public abstract void DrawString(string text, Point point);
        }

        /// <summary>
        /// Drawing calls do nothing; only MeasureString does real work, which is all the engines
        /// need when computing sizes.
        /// </summary>
        private class MeasureDevice : DeviceBase
        {
            public MeasureDevice(BarcodeExRenderer owner) : base(owner)
            {
            }

            public override void DrawString(string text, Point point)
            {
            }

            public override void FillRectangle(Rect bounds)
            {
            }

            public override void DrawRectangle(Rect bounds, int strokeThickness, Windows.UI.Color stroke)
            {
            }
        }

        /// <summary>
        /// Changes the shared graphics state in its constructor and restores it in Dispose, so it
        /// must be used inside a using block around the drawing calls.
        /// </summary>
        private class DrawDevice : DeviceBase, IDisposable
        {
            private Windows.UI.Color _foreColor;
            private Util.Matrix _oldTransform;
            private Util.Matrix _transform;
            private bool _transformApplied;
            private C1.Xaml.Document.Util.SmoothingMode _oldSmoothingMode;

            public DrawDevice(BarcodeExRenderer owner, Point center)
                : base(owner)
            {
                // The measurement context is the graphics surface being drawn on; the cast throws
                // if it is not a C1Graphics.
                var graphics = (C1Graphics)m_Owner._measurementContext;
                _foreColor = m_Owner._format.ForeColor;
                _transformApplied = false;

                // With the default direction the transform is left alone and Dispose will not
                // restore it.
                if (m_Owner._options.BarCodeDirection != BarCodeDirection.Default)
                {
                    // A direction not listed below keeps the identity, so the composed transform
                    // equals the current one.
                    var xTransform = Util.Matrix.Identity;
                    switch (m_Owner._options.BarCodeDirection)
                    {
                        case BarCodeDirection.Rotate180  :  xTransform = graphics.CreateRotatedMatrix(180, center);    break;
                        case BarCodeDirection.Rotate90   :  xTransform = graphics.CreateRotatedMatrix(90, center);     break;
                        case BarCodeDirection.Rotate270  :  xTransform = graphics.CreateRotatedMatrix(270, center);    break;
                    }
                    
                    _oldTransform = graphics.Transform;
                    // The rotation is combined with the current transform rather than replacing
                    // it, so any transform the caller set up still applies.
                    Util.Matrix.Multiply(ref _oldTransform, ref xTransform, out _transform);
                    graphics.Transform = _transform;
                    _transformApplied = true;
                }

                _oldSmoothingMode = graphics.GetSmoothingMode();
                // Smoothing is turned off while bars are drawn so their edges are filled without
                // antialiasing.
                graphics.SetSmoothingMode(Util.SmoothingMode.None);
            }

            /// <summary>
            /// Restores the transform only if the constructor replaced it; the smoothing mode was
            /// always changed and is always restored.
            /// </summary>
            public void Dispose()
            {
                var graphics = (C1Graphics)m_Owner._measurementContext;
                if (_transformApplied)
                {
                    graphics.Transform = _oldTransform;
                }
                graphics.SetSmoothingMode(_oldSmoothingMode);
            }

            /// <summary>
            /// For right-to-left text the string is measured first and then laid out again in a box
            /// exactly as wide as itself, so it stays anchored at point instead of aligning against
            /// an unbounded width.
            /// </summary>
            public override void DrawString(string text, Point point)
            {
                var graphics = (C1Graphics)m_Owner._measurementContext;

                if (m_Owner._format.RightToLeft)
                {
                    C1TextLayout.Metrics metrics;
                    using (var layout = graphics.CreateTextLayout(text, m_Owner._format, double.PositiveInfinity, double.PositiveInfinity, m_Owner._useGdiCompatibleTextLayout))
                    {
                        metrics = layout.Measure();
                    }
                    using (var layout = graphics.CreateTextLayout(text, m_Owner._format, metrics.Width, double.PositiveInfinity, m_Owner._useGdiCompatibleTextLayout))
                    {
                        layout.Draw(graphics, point.X, point.Y);
                    }
                }
                else
                {
                    using (var layout = graphics.CreateTextLayout(text, m_Owner._format, double.PositiveInfinity, double.PositiveInfinity, m_Owner._useGdiCompatibleTextLayout))
                    {
                        layout.Draw(graphics, point.X, point.Y);
                    }
                }
            }

            /// <summary>
            /// Bars are filled in the text format's foreground colour, read once in the
            /// constructor.
            /// </summary>
            public override void FillRectangle(Rect bounds)
            {
                var graphics = (C1Graphics)m_Owner._measurementContext;
                graphics.FillRectangle(_foreColor, bounds);
            }

            /// <summary>
            /// Outlines use the caller's colour and thickness with a solid line.
            /// </summary>
            public override void DrawRectangle(Rect bounds, int strokeThickness, Windows.UI.Color stroke)
            {
                var graphics = (C1Graphics)m_Owner._measurementContext;
                graphics.DrawRectangle(bounds, stroke, strokeThickness, DashStyle.Solid);
            }
        }

        /// <summary>
        /// Draws text as a barcode inside rect, or an error message in its place. Sizes are
        /// compared in the barcode's unrotated space, which is why rect's sides are swapped when
        /// vertical. In Normal mode a barcode that does not fit is reported as too small; in Scale
        /// mode it is resized as described below. Any failure, including invalid data from the
        /// engines, ends in DrawErrorMessage.
        /// </summary>
        public void Draw(Rect rect, string text, CodeType codeType, BarcodeAlign horzAlign, BarcodeAlign vertAlign)
        {
            var graphics = (C1Graphics)_measurementContext;
            try
            {
                Size rectSize;
                if (_options.IsVertical)
                {
                    rectSize = new Size(rect.Height, rect.Width);
                }
                else
                {
                    rectSize = new Size(rect.Width, rect.Height);
                }
                BarcodeMetrics metrics = GetMetrics(text, codeType);
                if (BarEngine.IsCompositeBarcode(codeType, _options.GS1Composite))
                {
                    double barScale = 1;
                    switch (_options.SizeOptions.SizeMode)
                    {
                        case BarcodeSizeMode.Normal:
                            {
                                if (metrics.Width > rectSize.Width ||
                                    metrics.Height > rectSize.Height)
                                {
                                    DrawErrorMessage(graphics, rect, string.Format(Strings.BarCode.AreaTooSmall, text));
                                    return;
                                }
                                break;
                            }
                        case BarcodeSizeMode.Scale:
                            {
                                // The caption keeps its size, so the factor is taken from the
                                // barcode height without the caption. For rectSize 300x150, Width
                                // 100, Height 82 and caption 12 this is min(3, 138/70), about
                                // 1.97, and the scaled Height becomes 150.
                                barScale = Math.Min(rectSize.Width / metrics.Width, (rectSize.Height - metrics.CompositeCaptionHeight) / (metrics.Height - metrics.CompositeCaptionHeight));
                                metrics.Scale(barScale);
                                if (metrics.Width > rectSize.Width)
                                {
                                    DrawErrorMessage(graphics, rect, string.Format(Strings.BarCode.AreaTooSmall, text));
                                    return;
                                }
                                break;
                            }
                   }
                    Point offs;
                    Point center;
                    AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);
                 
                    var mainEngine = GetBarEngine(codeType);
                    // As in GetMetrics, the caption is drawn once for the whole composite, not by
                    // the main engine.
                    mainEngine.CaptionPos = BarCodeCaptionPosition.Disable; // The text is present in the bottom subbarcode.

                    // A fresh call resets the sub-engine's module size, so the multiplication
                    // below starts from the unscaled value.
                    var substrEngine = GetBarEngineDependent(codeType);

                    using (var device = new DrawDevice(this, center))
                    {
                        // The main barcode is drawn into its scaled box below the sub-barcode and
                        // any top caption.
                        mainEngine.DrawEx(device, new Rect(offs.X, offs.Y + metrics.MainBarcodeY, metrics.MainBarcodeWidth, metrics.MainBarcodeHeight), text);

                        // The sub-barcode is sized by a fixed module size rather than by the box
                        // it is given, so that size is multiplied by the same factor as the
                        // metrics.
                        substrEngine.FixedModuleSize *= (float)barScale;
                        substrEngine.DrawEx(device, new Rect(offs.X, offs.Y + metrics.DependentBarcodeY, metrics.MainBarcodeWidth, metrics.DependentBarcodeHeight), _options.GS1Composite.Value);

                        if (metrics.CompositeCaptionHeight > 0)
                        {
                            // The engine's caption text replaces the raw text for display, so the
                            // drawn string may differ from the one measured in GetMetrics.
                            text = mainEngine.GetCaption(text);

                            Size captionSize = device.MeasureString(text);
                            // Centre and right alignment are measured against the full composite
                            // width; Math.Max keeps a caption wider than the barcode from starting
                            // left of offs. Any other alignment starts at offs.X.
                            switch (_options.TextAlign)
                            {
                                case TextAlignment.Center:
                                    device.DrawString(text, new Point( offs.X + Math.Max(0, metrics.Width - captionSize.Width) / 2, offs.Y + metrics.CompositeCaptionY));
                                    break;
                                default:
                                    device.DrawString(text, new Point(offs.X, offs.Y + metrics.CompositeCaptionY));
                                    break;
                                case TextAlignment.Right:
                                    device.DrawString(text, new Point(offs.X + Math.Max(0, metrics.Width - captionSize.Width), offs.Y + metrics.CompositeCaptionY));
                                    break;
                            }
                        }
                   }
                }
                else
                {
                    switch (_options.SizeOptions.SizeMode)
                    {
                        case BarcodeSizeMode.Normal:
                            {
                                if (metrics.Width > rectSize.Width ||
                                    metrics.Height > rectSize.Height)
                                {
                                    DrawErrorMessage(graphics, rect, string.Format(Strings.BarCode.AreaTooSmall, text));
                                    return;
                                }
                                break;
                            }
                        case BarcodeSizeMode.Scale:
                            {
                                // Bar barcodes are not scaled: the width must fit as is, and only
                                // the bar height is stretched to fill the rectangle.
                                if (BarEngine.IsBarBarcode(codeType))
                                {
                                    if (metrics.Width > rectSize.Width)
                                    {
                                        DrawErrorMessage(graphics, rect, string.Format(Strings.BarCode.AreaTooSmall, text));
                                        return;
                                    }
                                    // rectSize.Height is the unrotated extent, so it also holds
                                    // when the barcode is vertical.
                                    metrics.Height = rectSize.Height;
                                }
                                else
                                {
                                    // Other barcodes scale uniformly by the tighter of the two
                                    // ratios; for 80x40 in 200x60 the factor is 1.5 and the result
                                    // 120x60.
                                    double scale = Math.Min(rectSize.Width / metrics.Width, rectSize.Height / metrics.Height);
                                    metrics.Scale(scale);
                                    // Matrix barcodes skip the width check after scaling.
                                    if (!BarEngine.IsMatrixBarcode(codeType) &&
                                        metrics.Width > rectSize.Width)
                                    {
                                        DrawErrorMessage(graphics, rect, string.Format(Strings.BarCode.AreaTooSmall, text));
                                        return;
                                    }
                                }
                                break;
                            }
                    }

                    Point offs;
                    Point center;
                    AlignBarcode(rect, metrics, horzAlign, vertAlign, _options.IsVertical, out offs, out center);

                    var mainEngine = GetBarEngine(codeType);
              
                    using (var device = new DrawDevice(this, center))
                    {
                        // The main barcode gets its own width and the whole height; the
                        // supplement, if any, is drawn to its right.
                        mainEngine.DrawEx(device, new Rect(offs.X, offs.Y, metrics.MainBarcodeWidth, metrics.Height), text);

                        if (BarEngine.ContainsSupplementBarcode(codeType, _options.SupplementNumber))
                        {
                            // The shared engine is switched to the supplement style here; the next
                            // GetBarEngine call switches it back.
                            mainEngine.CodeType = _options.SupplementNumber.Length != 2 ? BarStyle.Bar_EAN13_5 : BarStyle.Bar_EAN13_2;
                            mainEngine.DrawEx(device, new Rect(offs.X + metrics.SupplementBarcodeX, offs.Y, metrics.SupplementBarcodeWidth, metrics.Height),  _options.SupplementNumber);
                        }
                    }
               }
            }
            catch (Exception e)
            {
                // A BarCodeException carries a message meant for display; any other exception is
                // shown as a generic invalid-data text.
                string errMsg = (e is BarCodeException) ? e.Message : Strings.BarCode.BarCodeErrorInvalidData;
                DrawErrorMessage(graphics, rect, errMsg);
            }
        }

        /// <summary>
        /// Paints the rectangle white and lays the message out inside it with the shared centred
        /// style. When reached from the catch in Draw, any DrawDevice has already been disposed by
        /// its using block, so the message is drawn without the barcode rotation.
        /// </summary>
        public void DrawErrorMessage(C1Graphics graphics, Rect rect, string errorMessage)
        {
            graphics.FillRectangle(C1Colors.White, rect);
            using (var layout = graphics.CreateTextLayout(errorMessage,
                s_ErrorMessageStyle, rect.Width, rect.Height, _useGdiCompatibleTextLayout))
            {
                layout.Measure();
                layout.Draw(graphics, rect.X, rect.Y);
            }
        }

        /// <summary>
        /// Sizes and offsets in pixels, in unrotated space; every Y and X offset is relative to the
        /// barcode's top-left corner as placed by AlignBarcode.
        /// </summary>
        public struct BarcodeMetrics
        {
            public double Width;             // Total  
            public double Height;            // Total

            // MainBarcode
            public double MainBarcodeWidth;
            /// <summary>
            /// X offset of the supplement, set only when a supplement is present.
            /// </summary>
            public double SupplementBarcodeX;
            public double SupplementBarcodeWidth;
            public double MainBarcodeY;
            public double MainBarcodeHeight;
            /// <summary>
            /// Either zero or the height of a caption above it, which is why Scale leaves it
            /// unchanged.
            /// </summary>
            public double DependentBarcodeY;
            public double DependentBarcodeHeight;
            public double CompositeCaptionY;
            public double CompositeCaptionHeight;

            /// <summary>
            /// Scales everything except the composite caption, whose height stays fixed.
            /// MainBarcodeY is scaled directly when the caption lies below the main barcode; when
            /// it lies above, the caption height is kept and only the part below it is scaled. With
            /// a top caption 12 high, MainBarcodeY 32 and k 2, it becomes 52; with the caption
            /// below at 70, CompositeCaptionY becomes 140, matching the doubled main barcode's
            /// bottom edge.
            /// </summary>
            public void Scale(double k)
            {
                Width                   = Width                  * k;
                Height                  = (Height                - CompositeCaptionHeight) * k + CompositeCaptionHeight;
                MainBarcodeWidth        = MainBarcodeWidth       * k;
                SupplementBarcodeX      = SupplementBarcodeX     * k;
                SupplementBarcodeWidth  = SupplementBarcodeWidth * k;
                MainBarcodeHeight       = MainBarcodeHeight      * k;
                DependentBarcodeHeight  = DependentBarcodeHeight * k;

                if (CompositeCaptionY > MainBarcodeY)
                {
                    MainBarcodeY            = MainBarcodeY           * k;
                }
                else
                {
                    MainBarcodeY            = (MainBarcodeY          - CompositeCaptionHeight) * k + CompositeCaptionHeight;
                }
                CompositeCaptionY       = CompositeCaptionY      * k;
            }
        }
    }
}
