using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using C1.BarCode;
using Windows.Foundation;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.BarCode
{
    /// <summary>
    /// Displays a barcode of the type specified by the <see cref="CodeType"/> property.
    /// </summary>
    [TemplatePart(Name = LayoutRootElementName, Type = typeof(Grid))]
    public partial class C1BarCode : Control, INotify
    {
        private IDrawingDevice _context;
        private BarEngine _engine;
        private BarEngine _barEngineDependent;
        private Canvas _elementCanvas;
        private const double STANDARD_BARWIDTH = 0.012;
        private const double DefaultBarHeight = 40.0;
        private float _wholeWidth;
        private float _wholeHeight;
        private IDrawingDevice _measureDevice;
        internal bool _isLoaded;
        internal Grid _elementLayoutRoot;
        internal const string LayoutRootElementName = "LayoutRoot";

        /// <summary>
        /// Text handed to the engines and to caption measuring. It is Text with at most one leading
        /// "0" added so the encoded digit count comes out even. For Code25intlv the appended check
        /// digit counts toward that total, so "123" with CheckSumEnabled stays "123" (3+1=4), while
        /// "1234" with it becomes "01234". For Code_128_C only the text length counts, so "123"
        /// becomes "0123". Null or empty text is returned unchanged.
        /// </summary>
        internal string AlignedText
        {
            get
            {
                var result = this.Text;
                if (!string.IsNullOrEmpty(result))
                {
                    if (CodeType == CodeType.Code25intlv)
                    {
                        // The check digit is counted here because, once it is appended, the total
                        // must be even. Padding on the text length alone would leave an odd total
                        // whenever the checksum is on.
                        if ((result.Length + (this.CheckSumEnabled ? 1 : 0)) % 2 != 0)
                        {
                            result = "0" + result;
                        }
                    }
                    else if (CodeType == CodeType.Code_128_C)
                    {
                        if (result.Length % 2 != 0)
                        {
                            result = "0" + result;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// True only for the two rotated directions. Bounds, quiet-zone sides and supplement
        /// placement all swap width and height when this is true.
        /// </summary>
        private bool IsVertical
        {
            get
            {
                return (this.BarDirection == BarCodeDirection.BottomToTop || this.BarDirection == BarCodeDirection.TopToBottom);
            }
        }

        #region event handlers

        private BarCodeException _encodingException;

        private const float DefaultDpi = 96;

        /// <summary>
        /// The cached auto-size bounds are dropped first. Otherwise CalculateOutBounds would return
        /// the size from before the resize while AutoSize is on.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _autoBounds = null;
            ApplyClip();
            Refresh();
        }

        private void OnAfterApplyTemplate()
        {
            ApplyClip();
            Refresh();
        }

        /// <summary>
        /// Reuses the drawing canvas when it already exists and only empties it, so one canvas
        /// stays attached to the layout root across template reapplications. The drawing context is
        /// created once here, with the current BarDirection. Later direction or font changes
        /// replace it elsewhere.
        /// </summary>
        private void InitializeLayoutRootPart()
        {
            if (_elementCanvas != null)
            {
                _elementCanvas.Children.Clear();
            }
            else
            {
                _elementCanvas = new Canvas();

                // The Contains check keeps the same canvas from being added to the layout root
                // twice.
                if (_elementLayoutRoot != null && !_elementLayoutRoot.Children.Contains(_elementCanvas))
                {
                    _elementLayoutRoot.Children.Add(_elementCanvas);
                }
            }

            if (_context == null)
            {
                var font = new C1Font();
                // Only a SolidColorBrush gives a usable single colour. Any other brush, including
                // null, falls back to black.
                Color foreColor = Foreground is SolidColorBrush ? (Foreground as SolidColorBrush).Color : Colors.Black;
                _context = new DrawingDevice(_elementCanvas, font, foreColor, foreColor, this.BarDirection, CalculateOutBounds());
            }
        }

        /// <summary>
        /// Fills every options property that is still null with a fresh instance. Each assignment
        /// raises that property's changed callback, which subscribes the control for notifications
        /// and pushes the options into the engine. OnOptionsChanged later dereferences these
        /// instances without checking them.
        /// </summary>
        private void InitializeOptions()
        {
            if (QRCodeOptions == null)
            {
                QRCodeOptions = new QRCodeOptions();
            }

            if (PDF417Options == null)
            {
                PDF417Options = new PDF417Options();
            }

            if (MicroPDF417Options == null)
            {
                MicroPDF417Options = new MicroPDF417Options();
            }

            if (Code49Options == null)
            {
                Code49Options = new Code49Options();
            }

            if (RssExpandedStackedOptions == null)
            {
                RssExpandedStackedOptions = new RssExpandedStackedOptions();
            }

            if (Code25intlvOptions == null)
            {
                Code25intlvOptions = new Code25intlvOptions();
            }

            if (GS1CompositeOptions == null)
            {
                GS1CompositeOptions = new GS1CompositeOptions();
            }

            if (DataMatrixOptions == null)
            {
                DataMatrixOptions = new DataMatrixOptions();
            }

            if (Ean128Fnc1Options == null)
            {
                Ean128Fnc1Options = new Ean128Fnc1Options();
            }

            if (MicroQRCodeOptions == null)
            {
                MicroQRCodeOptions = new MicroQRCodeOptions();
            }
        }

        /// <summary>
        /// Recomputes the bounds, which also writes Width and Height, before clipping. The clip
        /// therefore uses the updated size, and drawing outside the control is cut off.
        /// </summary>
        private void ApplyClip()
        {
            CalculateOutBounds();

            if (_elementLayoutRoot != null)
            {
                _elementLayoutRoot.Clip = new RectangleGeometry { Rect = new Rect(0, 0, this.Width, this.Height) };
            }
        }

        /// <summary>
        /// Redraws the whole barcode on the canvas from scratch. Nothing is drawn until both the
        /// engine and the drawing context exist. Empty aligned text clears the canvas and leaves it
        /// blank.
        /// </summary>
        private void Refresh()
        {
            if (_engine == null || _context == null)
            {
                return;
            }

            if (_elementCanvas != null)
            {
                _elementCanvas.Children.Clear();
            }

            if (string.IsNullOrEmpty(this.AlignedText))
            {
                return;
            }

            // ApplyClip already calls CalculateOutBounds. The second call on the next line returns
            // the cached _autoBounds when AutoSize is on, so both calls agree.
            ApplyClip();
            var bounds = this.CalculateOutBounds();
            if (IsCompositeBarcode())
            {
                // A composite barcode is made of two engines. The dependent one (CCA/CCB) is at
                // index 0 and the main one at index 1. The engines array, the datas array and the
                // bounds_out result all use that order.
                var de = GetBarEngineDependent();
                var en = GetBarEngine();
                var engines = new BarEngine[] { de, en };
                var datas = new string[] { this.GS1CompositeOptions.Value, this.AlignedText };
                
                // The composite size calculation works on bounds that are already rotated. That is
                // why RenderBarEngine is called with isComposite = true below, so the bounds are
                // not rotated a second time.
                bounds = Rotate(bounds);
                var captionHeight = _context.MeasureString(this.AlignedText).Height;
                Rect[] bounds_out;
                double actualModuleSize;

                try
                {
                    // Both symbols are given the single module size computed here, so the
                    // component part and the linear part line up bar for bar.
                    BarEngine.CalculateCompositeBarcodeSize(_measureDevice, bounds, this.CaptionPosition, (float)captionHeight, this.BarDirection, engines, datas, false,
                                                            out bounds_out, out actualModuleSize);

                    de.FixedModuleSize = actualModuleSize;
                    en.FixedModuleSize = actualModuleSize;

                    // The caption belongs to the main text but must sit on the outside edge of the
                    // pair. For Above, the dependent symbol on top takes the main caption and its
                    // alignment, and the main symbol draws none. For Below, only the main symbol
                    // draws a caption.
                    switch(CaptionPosition)
                    {
                        case BarCodeCaptionPosition.None:
                            break;
                        case BarCodeCaptionPosition.Above:
                            de.CaptionPos = BarCodeCaptionPosition.Above;
                            de.TextAlign = en.TextAlign;
                            de.CompositeCaptionLabel = en.GetCaption(AlignedText);
                            en.CaptionPos = BarCodeCaptionPosition.None;
                            break;
                        case BarCodeCaptionPosition.Below:
                            de.CaptionPos = BarCodeCaptionPosition.None;
                            en.CaptionPos = BarCodeCaptionPosition.Below;
                            break;
                    }

                    var mainBarcodeBounds = bounds_out[1];
                    var dependBarcodeBounds = bounds_out[0];

                    RenderBarEngine(en, mainBarcodeBounds, AlignedText, true);
                    if (_encodingException != null)
                    {
                        return;
                    }

                    RenderBarEngine(de, dependBarcodeBounds, this.GS1CompositeOptions.Value, true);
                    if (_encodingException != null)
                    {
                        return;
                    }

                    if (_elementCanvas != null)
                    {
                        // When the canvas uses a transform group, its rotation and scale are reset
                        // for the current direction. The rotation is centred on the rotated
                        // bounds. The scale is stretched by scaleX on one axis and shrunk by
                        // 1/scaleX on the other, which keeps the area the same. For example,
                        // bounds 200 wide and 100 high give scaleX 0.5 and ScaleY 2.
                        var tg = _elementCanvas.RenderTransform as TransformGroup;
                        if (tg != null)
                        {
                            foreach (var transform in tg.Children)
                            {
                                var rt = transform as RotateTransform;
                                double angle = 0, scaleX = 0;
                                GetAngleAndScaleX(Rotate(CalculateOutBounds()), out angle, out scaleX);

                                if (rt != null)
                                {
                                    var bound = Rotate(CalculateOutBounds());
                                    var center = new Point(bound.X + bound.Width / 2, bound.Y + bound.Height / 2);
                                    rt.Angle = angle;
                                    rt.CenterX = center.X;
                                    rt.CenterY = center.Y;
                                }
                                else
                                {
                                    var st = transform as ScaleTransform;
                                    if (st != null)
                                    {
                                        st.ScaleX = scaleX;
                                        st.ScaleY = 1 / scaleX;
                                    }
                                }
                            }
                        }
                    }

                    _encodingException = null;
                }
                catch (Exception ex)
                {
                    // Only BarCodeException is shown through the error template. Any other
                    // exception is swallowed here and leaves EncodingException null.
                    _encodingException = ex as BarCodeException;
                    if (_encodingException != null)
                    {
                        RenderException(_encodingException);
                    }
                }
            }
            else
            {
                var barEngine = GetBarEngine();
                RenderBarEngine(barEngine, bounds, AlignedText, false);
            }
        }

        /// <summary>
        /// Draws one engine's symbol into the given bounds. When the code type allows it and
        /// AddNumber is set, the supplement symbol is drawn first into its own share of the space.
        /// The engine's CodeType is temporarily switched for that, then restored before the main
        /// symbol is drawn.
        /// </summary>
        private void RenderBarEngine(BarEngine barEngine, Rect bounds, string barcodeData, bool isComposite)
        {
            Rect mainBounds, supplementBounds;
            var isSupplementBarcodeAvailable = AllowsSupplementBarcode(CodeType) && !string.IsNullOrEmpty(AddNumber);
            try
            {
                if (isSupplementBarcodeAvailable)
                {
                    // The split always uses AlignedText to size the main part, even when
                    // barcodeData holds other data.
                    this.SplitBarcodesBounds(this.AlignedText, this.AddNumber, bounds, out mainBounds, out supplementBounds);

                    barEngine.CaptionPos = CaptionPosition;
                    // The supplement type is chosen by length: exactly 2 characters gives the
                    // 2-digit add-on, and any other length gives the 5-digit add-on. Input of the
                    // wrong length is left for the engine to reject.
                    barEngine.CodeType = (this.AddNumber.Length == 2 ? BarStyle.cbsUPCAdd2 : BarStyle.cbsUPCAdd5);
                    // In vertical directions the supplement bounds are turned a quarter turn
                    // around the main bounds' centre, using the same edge offset as Rotate, so the
                    // supplement ends up on the correct side after rotation.
                    if (IsVertical)
                    {
                        var mb = mainBounds;
                        var edge = (mb.Width - mb.Height) / 2;
                        if (this.BarDirection == BarCodeDirection.TopToBottom)
                        {
                            supplementBounds = new Rect(supplementBounds.Y + edge, -edge, supplementBounds.Height, supplementBounds.Width);
                        }

                        if (this.BarDirection == BarCodeDirection.BottomToTop)
                        {
                            supplementBounds = new Rect(edge + mb.Height, mb.Y - edge, supplementBounds.Height, supplementBounds.Width);
                        }
                    }

                    var measureDevice = CreateDrawingDevice(supplementBounds);
                    barEngine.DrawEx(measureDevice, supplementBounds, this.AddNumber);

                    // Restores the main code type. It must run before the main DrawEx below, or
                    // the main text would be encoded as an add-on.
                    barEngine.CaptionPos = CaptionPosition;
                    barEngine.CodeType = (BarStyle)this.CodeType;
                }
                else
                {
                    mainBounds = bounds;
                }

                // Composite bounds arrive already rotated from Refresh. Only the non-composite
                // path rotates them here.
                if (!isComposite)
                {
                    mainBounds = Rotate(mainBounds);
                }

                var barcodeMeasureDevice = CreateDrawingDevice(mainBounds);
                barEngine.DrawEx(barcodeMeasureDevice, mainBounds, barcodeData);

                _encodingException = null;
            }
            catch (Exception ex)
            {
                _encodingException = ex as BarCodeException;
                if (_encodingException != null)
                {
                    RenderException(_encodingException);
                }
            }
        }

        /// <summary>
        /// Replaces the drawn barcode with the user's error template and binds the exception as its
        /// DataContext. Without a template the canvas is simply left empty.
        /// </summary>
        private void RenderException(BarCodeException ex)
        {
            _elementCanvas.Children.Clear();
            // The cached size is dropped so that the next successful render measures the barcode
            // again instead of reusing the error layout's size.
            _autoBounds = null;

            if (this.EncodingExceptionTemplate != null)
            {
                var exRenderer = this.EncodingExceptionTemplate.LoadContent() as FrameworkElement;
                if (exRenderer != null)
                {
                    exRenderer.DataContext = ex;

                    // resolve the size of exRenderer
                    exRenderer.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                    // The canvas transform is cleared so that the error content is not rotated or
                    // scaled along with a vertical barcode.
                    _elementCanvas.RenderTransform = null;
                    _elementCanvas.Children.Add(exRenderer);

                    // The control only grows to fit the error content, never below the 150x150
                    // default. This happens when AutoSize is on or no explicit size is set.
                    if (this.AutoSize || double.IsNaN(base.Width))
                    {
                        base.Width = Math.Max(_defaultSizeValue.Width, exRenderer.DesiredSize.Width);
                    }

                    if (this.AutoSize || double.IsNaN(base.Height))
                    {
                        base.Height = Math.Max(_defaultSizeValue.Height, exRenderer.DesiredSize.Height);
                    }

                    _elementLayoutRoot.Clip = new RectangleGeometry { Rect = new Rect(0, 0, this.Width, this.Height) };
                }
            }
        }

        /// <summary>
        /// Creates a drawing device for the given bounds that uses the control's current font and
        /// foreground colour. A brush that is not a SolidColorBrush draws in black.
        /// </summary>
        private IDrawingDevice CreateDrawingDevice(Rect bounds)
        {
            var font = new C1Font(this.FontFamily.Source, (float)this.FontSize, this.FontStyle);
            SolidColorBrush solidColorBrush = this.Foreground as SolidColorBrush;
            Color foreColor = Colors.Black;
            if (solidColorBrush != null)
            {
                foreColor = solidColorBrush.Color;
            }

            return new DrawingDevice(_elementCanvas, font, foreColor, foreColor, this.BarDirection, bounds);
        }

        /// <summary>
        /// The area counts as too small only when an explicit bar width is set (BarWidth &gt; 0)
        /// and the measured width is wider than the rectangle.
        /// </summary>
        internal static bool IsAreaTooSmall(IDrawingDevice dc, BarEngine barEngine, string text, Rect rect)
        {
            var size = barEngine.MeasureBarWidth(dc, rect, text);
            return barEngine.BarWidth > 0 && size > rect.Width;
        }

        /// <summary>
        /// Maps BarDirection to a canvas rotation in degrees. For vertical directions it also
        /// returns the height-to-width ratio used to compensate for the swapped axes. LeftToRight
        /// stays at 0 degrees with scale 1.
        /// </summary>
        private void GetAngleAndScaleX(Rect bounds, out double angle, out double scaleX)
        {
            angle = 0d;
            scaleX = 1d;
            switch (this.BarDirection)
            {
                case BarCodeDirection.TopToBottom:
                    angle = 90d;
                    // A zero-width bounds gives an infinite or NaN scale here.
                    scaleX = bounds.Height / bounds.Width;
                    break;
                case BarCodeDirection.BottomToTop:
                    angle = 270d;
                    scaleX = bounds.Height / bounds.Width;
                    break;
                case BarCodeDirection.RightToLeft:
                    angle = 180.0;
                    break;
            }
        }

        /// <summary>
        /// Swaps width and height while keeping the rectangle's centre, so that a vertical barcode
        /// drawn horizontally fits once it is turned 90 degrees. For example, (0,0,200,100) gives
        /// an edge of 50 and becomes (50,-50,100,200). Horizontal bounds come back unchanged.
        /// </summary>
        private Rect Rotate(Rect bounds)
        {
            if (this.IsVertical)
            {
                double edge = (bounds.Width - bounds.Height) / 2.0;
                return new Rect(bounds.X + edge, bounds.Y - edge, bounds.Height, bounds.Width);
            }

            return bounds;
        }

        /// <summary>
        /// Splits the bar length between the main and supplement symbols in proportion to their
        /// character counts, leaving a 1-unit gap. For example, 13 main characters and 5 supplement
        /// characters across 181 units leave 180 free units, shared as 130 and 50. If the available
        /// length is below the gap, both rectangles come back empty.
        /// </summary>
        private void SplitBarcodesBounds(string barcodeData, string supplementBarcodeData, Rect barcodeBounds, out Rect mainBounds, out Rect supplementBounds)
        {
            mainBounds = barcodeBounds;
            supplementBounds = barcodeBounds;

            int padding = 1;
            double freeTotalBarWidth = (this.IsVertical ? barcodeBounds.Height : barcodeBounds.Width) - padding;
            if (freeTotalBarWidth < 0)
            {
                mainBounds = new Rect(0, 0, 0, 0);
                supplementBounds = new Rect(0, 0, 0, 0);
                return;
            }

            // The float division keeps the ratio between 0 and 1. If both strings were empty it
            // would be 0/0, but callers only split when AddNumber is non-empty.
            float ratio = (float)barcodeData.Length / (barcodeData.Length + supplementBarcodeData.Length);
            double mainBarcodeSize = freeTotalBarWidth * ratio;
            double supplementBarcodeSize = freeTotalBarWidth - mainBarcodeSize;

            if (IsVertical)
            {
                mainBounds.Height = mainBarcodeSize;
                supplementBounds.Height = supplementBarcodeSize;
                if (this.BarDirection == BarCodeDirection.TopToBottom)
                {
                    supplementBounds.Y = mainBounds.Bottom + padding;
                }
                else
                {
                    mainBounds.Y = supplementBounds.Bottom + padding;
                    supplementBounds.X += mainBounds.Width - supplementBounds.Width;
                }
            }
            else
            {
                mainBounds.Width = mainBarcodeSize;
                supplementBounds.Width = supplementBarcodeSize;
                if (this.BarDirection == BarCodeDirection.LeftToRight)
                {
                    supplementBounds.X = mainBounds.Right + padding;
                    // The supplement is bottom-aligned to the main symbol.
                    supplementBounds.Y += mainBounds.Height - supplementBounds.Height;
                }
                else
                {
                    mainBounds.X = supplementBounds.Right + padding;
                    supplementBounds.X = mainBounds.Right;
                }
            }
        }

        #region Temporary methods

        /// <summary>
        /// Returns the explicit Width, or 150 when it is unset (NaN), clamped to
        /// MinWidth..MaxWidth. If Min is larger than Max, Max wins.
        /// </summary>
        private double GetWidth()
        {
            double width = _defaultSizeValue.Width;
            if (!double.IsNaN(this.Width))
            {
                width = this.Width;
            }

            return Math.Min(Math.Max(width, this.MinWidth), this.MaxWidth);
        }

        /// <summary>
        /// Returns the explicit Height, or 150 when it is unset (NaN), clamped to
        /// MinHeight..MaxHeight.
        /// </summary>
        private double GetHeight()
        {
            double height = _defaultSizeValue.Height;
            if (!double.IsNaN(this.Height))
            {
                height = this.Height;
            }

            return Math.Min(Math.Max(height, this.MinHeight), this.MaxHeight);
        }

        /// <summary>
        /// Bounds cached by the last CalculateOutBounds call. Every change that alters size or
        /// layout clears this, so the next call computes them again.
        /// </summary>
        Rect? _autoBounds;

        /// <summary>
        /// Computes the rectangle the barcode is drawn into: the control size minus the quiet zone,
        /// offset by the quiet-zone side that comes first for the current direction. It also writes
        /// Width and Height back to the control as a side effect. While AutoSize is on, the cached
        /// value is returned until it is cleared.
        /// </summary>
        private Rect CalculateOutBounds()
        {
            double w, h;

            if(this.AutoSize && _autoBounds.HasValue)
            {
                return _autoBounds.Value;
            }

            var width = this.GetWidth();
            var height = this.GetHeight();
            w = width;
            h = height;

            // the height is calculated by BarHeight.
            if (this.BarHeight != 0)
            {
                // A zero BarHeight means no limit. Otherwise the bar is no taller than BarHeight,
                // even in a larger control.
                height = Math.Min(this.BarHeight, height);
            }

            var left = this.QuietZone.Left;
            var top = this.QuietZone.Top;
            if (IsVertical)
            {
                // Quiet-zone sides follow the barcode's own orientation. For a rotated barcode,
                // the logical left and top map onto different physical sides for each direction.
                if (this.BarDirection == BarCodeDirection.TopToBottom)
                {
                    top = this.QuietZone.Left;
                    left = this.QuietZone.Bottom;
                }
                else
                {
                    left = this.QuietZone.Top;
                    top = this.QuietZone.Right;
                }

                // Unlike the horizontal branch, these vertical subtractions are not clamped at 0
                // and can go negative.
                width -= QuietZone.Top + QuietZone.Bottom;
                height -= QuietZone.Left + QuietZone.Right;
            }
            else
            {
                if (this.BarDirection == BarCodeDirection.LeftToRight)
                {
                    left = this.QuietZone.Left;
                    top = this.QuietZone.Top;
                }
                else
                {
                    left = this.QuietZone.Right;
                    top = this.QuietZone.Bottom;
                }

                width = Math.Max(0, width - QuietZone.Left - QuietZone.Right);
                height = Math.Max(0, height - QuietZone.Top - QuietZone.Bottom);
            }

            // get the height of caption
            var captionSize = new Size(0, 0);
            if (this.CaptionPosition != BarCodeCaptionPosition.None)
            {
                if (!string.IsNullOrEmpty(this.AlignedText))
                {
                    // Prepare the DrawingDevice for caption measurement.
                    var device = new DrawingDevice(new C1Font(this.FontFamily, (float)FontSize, FontStyle));
                    captionSize = device.MeasureString(this.AlignedText);
                }
            }

            // With AutoSize on and text present, the size comes from measuring the barcode. It is
            // then cached until something clears it. With empty text the current size is kept and
            // nothing is cached.
            if (AutoSize)
            {
                if (string.IsNullOrEmpty(this.AlignedText))
                {
                    Width = w;
                    Height = h;
                    return new Rect(left, top, width, height);
                }
                else
                {
                    var tempBar = this.GetAdjustBounds(new Rect(left, top, width, height), captionSize);
                    _autoBounds = tempBar;
                    return tempBar;
                }
            }
            
            // The caption height is added to the bar area, except for KIX, which draws no caption
            // row here. The border thickness is taken off the result and clamped at zero.
            _autoBounds = new Rect(
                    left - this.BorderThickness.Left,
                    top - this.BorderThickness.Top,
                    Math.Max(0, width - this.BorderThickness.Left - this.BorderThickness.Right),
                    Math.Max(0, height + ((CodeType == CodeType.KIX) ? 0 : captionSize.Height) - this.BorderThickness.Top - this.BorderThickness.Bottom));
            
            Width = w;
            Height = h;
            // WholeSize keeps the unreduced width and the height including the caption, without
            // the quiet zone in the height.
            _wholeWidth = (float)(w);
            _wholeHeight = (float)(height + ((CodeType == CodeType.KIX) ? 0 : captionSize.Height));

            return _autoBounds.Value;
        }

        /// <summary>
        /// Measures the barcode at its natural size and then makes it the control's size. If
        /// measuring throws, the original bounds are returned and the control is not resized.
        /// </summary>
        private Rect GetAdjustBounds(Rect originalBounds, Size captionSize)
        {
            var size = new Size();
            double arrangedWidth = 0, arrangedHeight = 0, resultWidth = 0, resultHeight = 0;
            if (!IsCompositeBarcode())
            {
                try
                {
                    var barEngine = GetBarEngine();
                    // A supplement adds its measured size plus a 1-unit gap to the main width. Its
                    // height is added to the main height as well.
                    int padding = 0;
                    if (AllowsSupplementBarcode(CodeType) && !string.IsNullOrEmpty(AddNumber))
                    {
                        barEngine.CaptionPos = CaptionPosition;
                        barEngine.CodeType = (this.AddNumber.Length == 2 ? BarStyle.cbsUPCAdd2 : BarStyle.cbsUPCAdd5);
                        size = barEngine.CalculateSize(_measureDevice, AddNumber, _defaultSizeValue);
                        barEngine.CaptionPos = this.CaptionPosition;
                        barEngine.CodeType = (BarStyle)this.CodeType;
                        padding = 1;
                    }

                    // KIX is not measured and always takes the 150x150 default.
                    var barcodeSize = ((CodeType == CodeType.KIX) ? _defaultSizeValue : barEngine.CalculateSize(_measureDevice, AlignedText, this._defaultSizeValue));

                    size = new Size(barcodeSize.Width + size.Width + padding, barcodeSize.Height + size.Height);
                }
                catch
                {
                    return originalBounds;
                }
            }
            else
            {
                var de = GetBarEngineDependent();
                var en = GetBarEngine();
                var engines = new BarEngine[] { de, en };
                var datas = new string[] { this.GS1CompositeOptions.Value, this.AlignedText };
                try
                {
                    Rect[] compositeBounds;
                    double moduleSize;
                    // The composite is measured with no caption and at the default size. The
                    // caption height is added afterwards, outside this call.
                    size = BarEngine.CalculateCompositeBarcodeSize(_measureDevice,
                                                       new Rect(0, 0, _defaultSizeValue.Width, _defaultSizeValue.Height),
                                                       BarCodeCaptionPosition.None, 0, this.BarDirection, engines, datas, true,
                                                       out compositeBounds, out moduleSize);
                }
                catch
                {
                    return originalBounds;
                }
            }

            // An infinite measurement means the engine gave no size on that axis, so the original
            // bounds are kept for it.
            if (!double.IsPositiveInfinity(size.Width) && !double.IsNegativeInfinity(size.Width))
            {
                resultWidth = size.Width;
                arrangedWidth = size.Width;
            }
            else
            {
                resultWidth = originalBounds.Width;
                arrangedWidth = originalBounds.Width;
            }

            if (!double.IsPositiveInfinity(size.Height) && !double.IsNegativeInfinity(size.Height))
            {
                // For KIX, resultHeight includes the caption but arrangedHeight does not.
                // resultHeight is replaced just below, though, so only arrangedHeight is used.
                resultHeight = size.Height + captionSize.Height;
                arrangedHeight = size.Height + ((CodeType == CodeType.KIX)? 0 : captionSize.Height);
            }
            else
            {
                resultHeight = originalBounds.Height;
                arrangedHeight = originalBounds.Height;
            }

            if (IsVertical)
            {
                resultWidth = arrangedWidth + QuietZone.Top + QuietZone.Bottom;
                resultHeight = arrangedHeight + QuietZone.Left + QuietZone.Right;
            }
            else
            {
                resultWidth = arrangedWidth + QuietZone.Left + QuietZone.Right;
                resultHeight = arrangedHeight + QuietZone.Top + QuietZone.Bottom;
            }

            // Setting Width and Height here raises SizeChanged, and that clears _autoBounds again.
            this.Width = resultWidth;
            this.Height = resultHeight;
            _wholeWidth = (float)resultWidth;
            _wholeHeight = (float)resultHeight;

            // adjust min and max width of the control
            if (base.MinWidth > resultWidth)
            {
                base.MinWidth = resultWidth;
            }
            if (base.MaxWidth < resultWidth)
            {
                base.MaxWidth = resultWidth;
            }

            // adjust min and max height of the control
            if (base.MinHeight > resultHeight)
            {
                base.MinHeight = resultHeight;
            }
            if (base.MaxHeight < resultHeight)
            {
                base.MaxHeight = resultHeight;
            }

            return new Rect(originalBounds.X, originalBounds.Y, arrangedWidth, arrangedHeight);
        }

        #endregion

        /// <summary>
        /// Saves the bar code as an image.
        /// </summary>
        /// <param name="stream">The stream into which the bar code is to be saved.</param>
        /// <param name="imgFormat">The image format used to save the image.</param>
        public async Task SaveAsync(Stream stream, ImageFormat imgFormat)
        {
            // A control that has not been measured, or one that is fully transparent, is skipped
            // and the stream is left unwritten. RenderTargetBitmap needs a visible element that
            // has been laid out.
            if ((this.DesiredSize.Width != 0 || this.DesiredSize.Height != 0) && this.Opacity != 0)
            {
                RenderTargetBitmap bitmap = new RenderTargetBitmap();
                await bitmap.RenderAsync(this);
                using(var inStream = new InMemoryRandomAccessStream())
                {
                    await SaveAsync(bitmap, inStream, imgFormat);
                    inStream.Seek(0);
                    inStream.AsStream().CopyTo(stream);
                    // The caller's stream is rewound to the start so it can be read back at once.
                    // It must therefore be both writable and seekable.
                    stream.Seek(0, SeekOrigin.Begin);
                }
            }
        }

        /// <summary>
        /// Encodes the rendered pixels as BGRA8 at 96 DPI in the requested format. An ImageFormat
        /// value that does not match a case falls back to PNG.
        /// </summary>
        private async Task SaveAsync(RenderTargetBitmap img, IRandomAccessStream destinationStream, ImageFormat imgFormat)
        {
            var rawImage = await img.GetPixelsAsync();
            using (var imageBufferStream = rawImage.AsStream())
            {
                var rawData = new byte[imageBufferStream.Length];
                // A single ReadAsync call is assumed to fill the whole buffer.
                await imageBufferStream.ReadAsync(rawData, 0, rawData.Length);
                var encoderID = BitmapEncoder.PngEncoderId;
                switch (imgFormat)
                {
                    case ImageFormat.Bmp:
                        encoderID = BitmapEncoder.BmpEncoderId;
                        break;
                    case ImageFormat.Jpeg:
                        encoderID = BitmapEncoder.JpegEncoderId;
                        break;
                    case ImageFormat.Png:
                        encoderID = BitmapEncoder.PngEncoderId;
                        break;
                }

                var encoder = await BitmapEncoder.CreateAsync(encoderID, destinationStream);
                encoder.SetPixelData(
                    BitmapPixelFormat.Bgra8,
                    BitmapAlphaMode.Straight,
                    (uint)img.PixelWidth,
                    (uint)img.PixelHeight,
                    96,
                    96,
                    rawData);

                await encoder.FlushAsync();
            }
        }

        /// <summary>
        /// Called when an options object or the QuietZone changes one of its own values. The engine
        /// is updated first and the cached bounds are cleared before redrawing.
        /// </summary>
        void INotify.ChangeValue(object sender)
        {
            OnOptionsChanged();
            UpdateQuietZone();
            Refresh();
        }

#endregion

        #region helper methods

        /// <summary>
        /// A barcode is composite only when a composite type is chosen, a composite value is given,
        /// and the code type is RSS14Stacked or RSSLimited. Any other symbology ignores the
        /// composite options.
        /// </summary>
        private bool IsCompositeBarcode()
        {
            if (this.GS1CompositeOptions == null ||
                this.GS1CompositeOptions.Type == GS1CompositeType.None ||
                string.IsNullOrEmpty(this.GS1CompositeOptions.Value))
            {
                return false;
            }

            var symbology = this.CodeType;
            return symbology == CodeType.RSS14Stacked || symbology == CodeType.RSSLimited;
        }

        /// <summary>
        /// Wide-to-narrow bar ratio per symbology. Any type not listed uses 2.0.
        /// </summary>
        private float GetNWRatio(CodeType codeType)
        {
            switch (codeType)
            {
                case CodeType.Code_3_of_9:
                case CodeType.Code_3_of_9x:
                    return 3f;
                case CodeType.Matrix_2_of_5:
                    return 2.5f;
                default:
                    return 2.0f;
            }
        }

        /// <summary>
        /// Configures the engine for the composite component, which is created once and reused. Any
        /// composite type other than CCA or CCB keeps the previous CodeType. The 200.0 fixed module
        /// size is a starting value that Refresh overwrites with the computed shared size.
        /// </summary>
        private BarEngine GetBarEngineDependent()
        {
            _barEngineDependent = _barEngineDependent ?? new BarEngine();
            var engine = _barEngineDependent;
            switch (GS1CompositeOptions.Type)
            {
                case GS1CompositeType.CCA:
                    engine.CodeType = BarStyle.cbsCCA;
                    break;
                case GS1CompositeType.CCB:
                    engine.CodeType = BarStyle.cbsCCB;
                    break;
            }

            engine.GS1CompositeColumn = GetCompositeColumn();
            engine.IsAutoModuleSize = false;
            engine.FixedModuleSize = 200.0;
            return engine;
        }

        /// <summary>
        /// Returns the single main engine after applying the control's current settings. The first
        /// call also makes sure every options object exists. Auto module size is turned off exactly
        /// when a composite is present, so that the module size can be fixed to match the component
        /// part.
        /// </summary>
        private BarEngine GetBarEngine()
        {
            if (_engine == null)
            {
                InitializeOptions();
            }

            _engine = _engine ?? new BarEngine();
            // These two are overwritten for the composite case just below, and both have to stay
            // before the IsAutoModuleSize assignment.
            _engine.IsAutoModuleSize = false;
            _engine.FixedModuleSize = 200.0;
            _engine.QuietZone = this.QuietZone;
            _engine.FixLength = this.FixLength;

            var engine = _engine;
            var compositeExist = IsCompositeBarcode();
            engine.GS1CompositeType = compositeExist ? GS1CompositeType.GS1Basic : GS1CompositeType.None;
            engine.IsAutoModuleSize = !compositeExist;
            engine.BarWidth = this.ModuleSize;
            engine.NWRatio = GetNWRatio(this.CodeType);
            
            return engine;
        }

        /// <summary>
        /// Number of composite columns for each RSS type. 0 is returned for types that cannot be
        /// the linear part of a composite.
        /// </summary>
        private int GetCompositeColumn()
        {
            switch (CodeType)
            {
                case CodeType.RSS14Stacked:
                case CodeType.RSS14StackedOmnidirectional:
                    return 2;
                case CodeType.RSSLimited:
                    return 3;
                case CodeType.RSS14:
                case CodeType.RSS14Truncated:
                case CodeType.RSSExpanded:
                case CodeType.RSSExpandedStacked:
                    return 4;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Only UPC and EAN-13 variants accept a 2- or 5-digit supplement. For all other types
        /// AddNumber is ignored.
        /// </summary>
        private bool AllowsSupplementBarcode(CodeType symbology)
        {
            switch (symbology)
            {
                case CodeType.UPCA:
                case CodeType.UPCE:
                case CodeType.UPCSC:
                case CodeType.UPCSSC:
                case CodeType.EAN13:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Update bounds and barcode value
        /// </summary>
        /// <remarks>
        /// This method is called when an option or the QuietZone value is changed.
        /// The bounds are recalculated on the next refresh.
        /// </remarks>
        private void UpdateQuietZone()
        {
            // The engine is dereferenced without a null check.
            this._engine.QuietZone = this.QuietZone;
            _autoBounds = null;
        }

        /// <summary>
        /// Unbind notify receiver from option instance
        /// </summary>
        /// <param name="oldOptions">Previous options instance</param>
        private void ClearNotification(BarCodeOptionsBase oldOptions)
        {
            if (oldOptions != null)
            {
                oldOptions.SetNotify(null); // cancell notify for old instance
            }
        }

        /// <summary>
        /// Apply all Barcode options to Barcode engine.
        /// </summary>
        private void OnOptionsChanged()
        {
            switch (this.CodeType)
            {
                case CodeType.QRCode:
                    QRCodeOptions.UpdateBarEngine(_engine);
                    break;
                case CodeType.Pdf417:
                    PDF417Options.UpdateBarEngine(_engine);
                    break;
                case CodeType.Code49:
                    Code49Options.UpdateBarEngine(_engine);
                    break;
                case CodeType.RSSExpandedStacked:
                    RssExpandedStackedOptions.UpdateBarEngine(_engine);
                    break;
                case CodeType.MicroPDF417:
                    MicroPDF417Options.UpdateBarEngine(_engine);
                    break;
                case CodeType.Code25intlv:
                    Code25intlvOptions.UpdateBarEngine(_engine);
                    break;
                case CodeType.RSS14Stacked:
                case CodeType.RSSLimited:
                    GS1CompositeOptions.UpdateBarEngine(_engine);
                    break;
                case CodeType.DataMatrix:
                    DataMatrixOptions.UpdateBarEngine(_engine);
                    break;
                case CodeType.EAN128FNC1:
                    Ean128Fnc1Options.UpdateBarEngine(_engine);
                    break;
                case CodeType.MicroQRCode:
                    MicroQRCodeOptions.UpdateBarEngine(_engine);
                    break;
            }
        }

        /// <summary>
        /// All On...Changed handlers return early before the engine exists. Property values set
        /// before that point are picked up when GetBarEngine copies them or when InitializeOptions
        /// pushes the options.
        /// </summary>
        private void OnAutoSizeChanged(bool oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _autoBounds = null;
            Refresh();
        }

        private void OnBarHeightChanged(double oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _autoBounds = null;
            _engine.BarHeight = this.BarHeight;
            Refresh();
        }

        private void OnTextChanged(string oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _autoBounds = null;
            Refresh();
        }

        private void OnAddNumberChanged(string oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _autoBounds = null;
            Refresh();
        }

        private void OnMessageValueChanged(string oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _engine.MessageValue = this.MessageValue;
            Refresh();
        }

        private void OnTextAlignChanged(TextAlignment oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _engine.TextAlign = TextAlign;
            Refresh();
        }

        private void OnCaptionPositionChanged(BarCodeCaptionPosition oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _autoBounds = null;
            _engine.CaptionPos = CaptionPosition;
            Refresh();
        }

        private void OnCaptionGroupingChanged(bool oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _engine.CaptionGrouping = this.CaptionGrouping;
            Refresh();
        }

        /// <summary>
        /// The subscription moves from the old QuietZone instance to the new one, so edits to a
        /// replaced instance no longer trigger redraws. A null value is replaced with a default
        /// instance. That assignment runs this handler again.
        /// </summary>
        private void OnQuietZoneChanged(C1.BarCode.QuietZone oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            if (oldValue != null)
            {
                oldValue.SetNotify(null); // cancel notify to old instance.
            }

            if (this.QuietZone == null)
            {
                this.QuietZone = new C1.BarCode.QuietZone();
            }

            this.QuietZone.SetNotify(this);

            _engine.QuietZone = this.QuietZone;
            _autoBounds = null;
            Refresh();
        }

        private void OnModuleSizeChanged(int oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            // Zero or negative sizes are rejected after the property has already been stored, so
            // the invalid value stays in ModuleSize.
            if (ModuleSize <= 0)
            {
                throw new ArgumentException(C1.Silverlight.BarCode.Resources.C1_Silverlight_BarCode.ModuleSizeMustBePositive.ToString());
            }

            _autoBounds = null;
            _engine.BarWidth = ModuleSize;
            Refresh();
        }

        private void OnFixLengthChanged(int oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _engine.FixLength = FixLength;
            Refresh();
        }

        /// <summary>
        /// The options are created before the redraw. OnOptionsChanged for the new type would fail
        /// on a null options object.
        /// </summary>
        private void OnCodeTypeChanged(CodeType oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            _autoBounds = null;
            _engine.CodeType = (BarStyle)this.CodeType;
            InitializeOptions();
            Refresh();
        }

        private void OnCheckSumEnabledChanged(bool oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            this._engine.CheckSumEnabled = CheckSumEnabled;
            Refresh();
        }

        /// <summary>
        /// The drawing device is rebuilt for the new direction. The cached bounds are cleared first
        /// so the device receives bounds computed for the new orientation.
        /// </summary>
        private void OnBarDirectionChanged(BarCodeDirection oldValue)
        {
            if (_engine == null)
            {
                return;
            }

            if (_elementCanvas == null)
            {
                return;
            }

            _context = null;

            _autoBounds = null;
            _context = new DrawingDevice(_elementCanvas, BarDirection, CalculateOutBounds());
            Refresh();
        }

        /// <summary>
        /// Each options handler moves the notification subscription from the old instance to the
        /// new one. It replaces null with a default instance, which runs this handler again, and
        /// pushes the options into the engine. Unlike the other handlers, these run even before the
        /// engine exists.
        /// </summary>
        private void OnQRCodeOptionsChanged(QRCodeOptions oldValue)
        {
            ClearNotification(oldValue);

            if (QRCodeOptions == null)
            {
                QRCodeOptions = new QRCodeOptions();
            }

            QRCodeOptions.SetNotify(this);
            QRCodeOptions.UpdateBarEngine(_engine);
            Refresh();
        }
        
        private void OnPDF417OptionsChanged(PDF417Options oldValue)
        {
            ClearNotification(oldValue);

            if (PDF417Options == null)
            {
                PDF417Options = new PDF417Options();
            }

            PDF417Options.SetNotify(this);
            PDF417Options.UpdateBarEngine(_engine);
            Refresh();
        }

        private void OnCode49OptionsChanged(Code49Options oldValue)
        {
            ClearNotification(oldValue);

            if (Code49Options == null)
            {
                Code49Options = new Code49Options();
            }

            Code49Options.SetNotify(this);
            Code49Options.UpdateBarEngine(_engine);
            Refresh();
        }

        private void OnRssExpandedStackedOptionsChanged(RssExpandedStackedOptions oldValue)
        {
            ClearNotification(oldValue);

            if (RssExpandedStackedOptions == null)
            {
                RssExpandedStackedOptions = new RssExpandedStackedOptions();
            }

            RssExpandedStackedOptions.SetNotify(this);
            RssExpandedStackedOptions.UpdateBarEngine(_engine);
            Refresh();
        }

        private void OnMicroPDF417OptionsChanged(MicroPDF417Options oldValue)
        {
            ClearNotification(oldValue);

            if (MicroPDF417Options == null)
            {
                MicroPDF417Options = new MicroPDF417Options();
            }

            MicroPDF417Options.SetNotify(this);
            MicroPDF417Options.UpdateBarEngine(_engine);
            Refresh();
        }

        private void OnCode25intlvOptionsChanged(Code25intlvOptions oldValue)
        {
            ClearNotification(oldValue);

            if (Code25intlvOptions == null)
            {
                Code25intlvOptions = new Code25intlvOptions();
            }

            Code25intlvOptions.SetNotify(this);
            Code25intlvOptions.UpdateBarEngine(_engine);
            Refresh();
        }

        private void OnGS1CompositeOptionsChanged(GS1CompositeOptions oldValue)
        {
            ClearNotification(oldValue);

            if (GS1CompositeOptions == null)
            {
                GS1CompositeOptions = new GS1CompositeOptions();
            }

            GS1CompositeOptions.SetNotify(this);
            GS1CompositeOptions.UpdateBarEngine(_engine);
            Refresh();
        }

        private void OnEan128Fnc1OptionsChanged(Ean128Fnc1Options oldValue)
        {
            ClearNotification(oldValue);

            if (Ean128Fnc1Options == null)
            {
                Ean128Fnc1Options = new Ean128Fnc1Options();
            }

            Ean128Fnc1Options.SetNotify(this);
            Ean128Fnc1Options.UpdateBarEngine(_engine);
            Refresh();
        }

        private void OnDataMatrixOptionsChanged(DataMatrixOptions oldValue)
        {
            ClearNotification(oldValue);

            if (DataMatrixOptions == null)
            {
                DataMatrixOptions = new DataMatrixOptions();
            }

            DataMatrixOptions.SetNotify(this);
            DataMatrixOptions.UpdateBarEngine(_engine);
            Refresh();
        }
        
        private void OnMicroQRCodeOptionsChanged(MicroQRCodeOptions oldValue)
        {
            ClearNotification(oldValue);

            if (MicroQRCodeOptions == null)
            {
                MicroQRCodeOptions = new MicroQRCodeOptions();
            }

            MicroQRCodeOptions.SetNotify(this);
            MicroQRCodeOptions.UpdateBarEngine(_engine);
            Refresh();
        }

        /// <summary>
        /// Shared by font and foreground changes. The drawing device is rebuilt because it holds a
        /// copy of the font and colour. The caption size can change, so the cached bounds are
        /// cleared first.
        /// </summary>
        private void OnFontPropertyChanged(object oldValue)
        {
            _autoBounds = null;
            _context = CreateDrawingDevice(CalculateOutBounds());
            Refresh();
        }

        #endregion
        #region DependencyProperty

        /// <summary>
        /// Identifies the C1BarCode.FontSize dependency property.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register(
                "FontSize", typeof(double), typeof(C1BarCode),
                new PropertyMetadata(12.0, OnFontSizePropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="double"/> value specifying font size to use for text rendering.
        /// The default value is 12.
        /// </summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        private static void OnFontSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (double)e.OldValue;
            o.OnFontPropertyChanged(oldValue);
        }

        /// <summary>
        /// Identifies the C1BarCode.Foreground dependency property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register(
                "Foreground", typeof(Brush), typeof(C1BarCode),
                new PropertyMetadata(null, OnForegroundPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="Brush"/> value that specifies Foreground Brush to use for 
        /// drawing the bar code element. The default value is black SolidColorBrush.
        /// </summary>
        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        private static void OnForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (Brush)e.OldValue;
            o.OnFontPropertyChanged(oldValue);
        }

        /// <summary>
        /// Gets a <see cref="WholeSize"/> value, which indicates width and height size
        /// including the quiet zone area.
        /// </summary>
        public WholeSize WholeSize
        {
            // Reports the last computed values, which are updated only when the bounds are
            // computed.
            get
            {
                return new WholeSize(this._wholeWidth, this._wholeHeight);
            }
        }

        /// <summary>
        /// Gets a <see cref="Exception"/> value if something goes wrong 
        /// when barcode image creation. If no exception has occurred,
        /// the null is returend. 
        /// </summary>
        public BarCodeException EncodingException
        {
            get
            {
                return this._encodingException;
            }
        }

        /// <summary>
        /// Gets a <see cref="Image"/> value of the drawn bar code.
        /// </summary>
        public Image Image
        {
            // RenderAsync is not awaited, so the returned image may be empty until rendering
            // finishes. A new bitmap is taken on every get.
            get
            {
                var img = new Image();
                var bitmap = new RenderTargetBitmap();
                bitmap.RenderAsync(this);
                img.Source = bitmap;
                return img;
            }
        }

        /// <summary>
        /// Identifies the QuietZone dependency property.
        /// </summary>
        public static readonly DependencyProperty QuietZoneProperty =
            DependencyProperty.Register(
                "QuietZone", typeof(C1.BarCode.QuietZone), typeof(C1BarCode),
                new PropertyMetadata(null, OnQuietZonePropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="QuietZone"/> value that specifies a space that is free of any printed characters or images, 
        /// and which exists at either or both ends of a barcode. 
        /// </summary>
        /// <remarks>
        /// The default is 9 dots (= 3 times the value of the NarrowBarWidth property, which is 3 dots default).
        /// </remarks>
        public C1.BarCode.QuietZone QuietZone
        {
            get { return (C1.BarCode.QuietZone)GetValue(QuietZoneProperty); }
            set { SetValue(QuietZoneProperty, value); }
        }

        private static void OnQuietZonePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.QuietZone)e.OldValue;
            o.OnQuietZoneChanged(oldValue);
        }

        /// <summary>
        /// Identifies the QRCodeOptions dependency property.
        /// </summary>
        public static readonly DependencyProperty QRCodeOptionsProperty =
               DependencyProperty.Register(
                   "QRCodeOptions", typeof(C1.BarCode.QRCodeOptions), typeof(C1BarCode),
                   new PropertyMetadata(null, OnQRCodeOptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="QRCodeOptions"/> value that specifies Barcode options for QRCode.
        /// </summary>
        public C1.BarCode.QRCodeOptions QRCodeOptions
        {
            get { return (C1.BarCode.QRCodeOptions)GetValue(QRCodeOptionsProperty); }
            set { SetValue(QRCodeOptionsProperty, value); }
        }

        private static void OnQRCodeOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.QRCodeOptions)e.OldValue;
            o.OnQRCodeOptionsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the PDF417Options dependency property.
        /// </summary>
        public static readonly DependencyProperty PDF417OptionsProperty =
               DependencyProperty.Register(
                   "PDF417Options", typeof(C1.BarCode.PDF417Options), typeof(C1BarCode),
                   new PropertyMetadata(null, OnPDF417OptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="PDF417Options"/> value that specifies Barcode options for PDF417.
        /// </summary>
        public C1.BarCode.PDF417Options PDF417Options
        {
            get { return (C1.BarCode.PDF417Options)GetValue(PDF417OptionsProperty); }
            set { SetValue(PDF417OptionsProperty, value); }
        }

        private static void OnPDF417OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.PDF417Options)e.OldValue;
            o.OnPDF417OptionsChanged(oldValue);
        }
        
        /// <summary>
        /// Identifies the Code49Options dependency property.
        /// </summary>
        public static readonly DependencyProperty Code49OptionsProperty =
               DependencyProperty.Register(
                   "Code49Options", typeof(C1.BarCode.Code49Options), typeof(C1BarCode),
                   new PropertyMetadata(null, OnCode49OptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="Code49Options"/> value that specifies Barcode options for Code49.
        /// </summary>
        public C1.BarCode.Code49Options Code49Options
        {
            get { return (C1.BarCode.Code49Options)GetValue(Code49OptionsProperty); }
            set { SetValue(Code49OptionsProperty, value); }
        }

        private static void OnCode49OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.Code49Options)e.OldValue;
            o.OnCode49OptionsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the RssExpandedStackedOptions dependency property.
        /// </summary>
        public static readonly DependencyProperty RssExpandedStackedOptionsProperty =
               DependencyProperty.Register(
                   "RssExpandedStackedOptions", typeof(C1.BarCode.RssExpandedStackedOptions), typeof(C1BarCode),
                   new PropertyMetadata(null, OnRssExpandedStackedOptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="RssExpandedStackedOptions"/> value that specifies Barcode options for RSSExpandedStacked.
        /// </summary>
        public C1.BarCode.RssExpandedStackedOptions RssExpandedStackedOptions
        {
            get { return (C1.BarCode.RssExpandedStackedOptions)GetValue(RssExpandedStackedOptionsProperty); }
            set { SetValue(RssExpandedStackedOptionsProperty, value); }
        }

        private static void OnRssExpandedStackedOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.RssExpandedStackedOptions)e.OldValue;
            o.OnRssExpandedStackedOptionsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the Code25intlvOptions dependency property.
        /// </summary>
        public static readonly DependencyProperty Code25intlvOptionsProperty =
               DependencyProperty.Register(
                   "Code25intlvOptions", typeof(C1.BarCode.Code25intlvOptions), typeof(C1BarCode),
                   new PropertyMetadata(null, OnCode25intlvOptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="Code25intlvOptions"/> value that specifies Barcode options for Code25intlv.
        /// </summary>
        public C1.BarCode.Code25intlvOptions Code25intlvOptions
        {
            get { return (C1.BarCode.Code25intlvOptions)GetValue(Code25intlvOptionsProperty); }
            set { SetValue(Code25intlvOptionsProperty, value); }
        }

        private static void OnCode25intlvOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.Code25intlvOptions)e.OldValue;
            o.OnCode25intlvOptionsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the MicroPDF417Options dependency property.
        /// </summary>
        public static readonly DependencyProperty MicroPDF417OptionsProperty =
               DependencyProperty.Register(
                   "MicroPDF417Options", typeof(C1.BarCode.MicroPDF417Options), typeof(C1BarCode),
                   new PropertyMetadata(null, OnMicroPDF417OptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="MicroPDF417Options"/> value that specifies Barcode options for MicroPDF417.
        /// </summary>
        public C1.BarCode.MicroPDF417Options MicroPDF417Options
        {
            get { return (C1.BarCode.MicroPDF417Options)GetValue(MicroPDF417OptionsProperty); }
            set { SetValue(MicroPDF417OptionsProperty, value); }
        }

        private static void OnMicroPDF417OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.MicroPDF417Options)e.OldValue;
            o.OnMicroPDF417OptionsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the GS1CompositeOptions dependency property.
        /// </summary>
        public static readonly DependencyProperty GS1CompositeOptionsProperty =
               DependencyProperty.Register(
                   "GS1CompositeOptions", typeof(C1.BarCode.GS1CompositeOptions), typeof(C1BarCode),
                   new PropertyMetadata(null, OnGS1CompositeOptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="GS1CompositeOptions"/> value that specifies composite Barcode options.
        /// </summary>
        public C1.BarCode.GS1CompositeOptions GS1CompositeOptions
        {
            get { return (C1.BarCode.GS1CompositeOptions)GetValue(GS1CompositeOptionsProperty); }
            set { SetValue(GS1CompositeOptionsProperty, value); }
        }

        private static void OnGS1CompositeOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.GS1CompositeOptions)e.OldValue;
            o.OnGS1CompositeOptionsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the DataMatrixOptions dependency property.
        /// </summary>
        public static readonly DependencyProperty DataMatrixOptionsProperty =
               DependencyProperty.Register(
                   "DataMatrixOptions", typeof(C1.BarCode.DataMatrixOptions), typeof(C1BarCode),
                   new PropertyMetadata(null, OnDataMatrixOptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="DataMatrixOptions"/> value that specifies Barcode options for DataMatrix.
        /// </summary>
        public C1.BarCode.DataMatrixOptions DataMatrixOptions
        {
            get { return (C1.BarCode.DataMatrixOptions)GetValue(DataMatrixOptionsProperty); }
            set { SetValue(DataMatrixOptionsProperty, value); }
        }

        private static void OnDataMatrixOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.DataMatrixOptions)e.OldValue;
            o.OnDataMatrixOptionsChanged(oldValue);
        }

        /// <summary>
        /// Identifies the Ean128Fnc1Options dependency property.
        /// </summary>
        public static readonly DependencyProperty Ean128Fnc1OptionsProperty = DependencyProperty.Register(
         "Ean128Fnc1Options", typeof(C1.BarCode.Ean128Fnc1Options), typeof(C1BarCode),
         new PropertyMetadata(null, OnEan128Fnc1OptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="Ean128Fnc1Options"/> value that specifies Barcode options for EAN128Fnc1.
        /// </summary>
        public C1.BarCode.Ean128Fnc1Options Ean128Fnc1Options
        {
            get { return (C1.BarCode.Ean128Fnc1Options)GetValue(Ean128Fnc1OptionsProperty); }
            set { SetValue(Ean128Fnc1OptionsProperty, value); }
        }

        private static void OnEan128Fnc1OptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.Ean128Fnc1Options)e.OldValue;
            o.OnEan128Fnc1OptionsChanged(oldValue);
        }
        
        /// <summary>
        /// Identifies the MicroQRCodeOptions dependency property.
        /// </summary>
        public static readonly DependencyProperty MicroQRCodeOptionsProperty = DependencyProperty.Register(
            "MicroQRCodeOptions", typeof(C1.BarCode.MicroQRCodeOptions), typeof(C1BarCode),
            new PropertyMetadata(null, OnMicroQRCodeOptionsPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="MicroQRCodeOptions"/> value that specifies Barcode options for MicroQRCode.
        /// </summary>
        public C1.BarCode.MicroQRCodeOptions MicroQRCodeOptions
        {
            get { return (C1.BarCode.MicroQRCodeOptions)GetValue(MicroQRCodeOptionsProperty); }
            set { SetValue(MicroQRCodeOptionsProperty, value); }
        }

        private static void OnMicroQRCodeOptionsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (C1.BarCode.MicroQRCodeOptions)e.OldValue;
            o.OnMicroQRCodeOptionsChanged(oldValue);
        }
        
        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                "Text", typeof(string), typeof(C1BarCode),
                new PropertyMetadata(null, OnTextPropertyChanged));

        /// <summary>
        /// Gets or sets text to encode to barcode. The text must strictly observe the rule of the barcode type represented.
        /// Also, regarding input characters allowed and the maximum number of characters that can be input, 
        /// it must be observed the specifications of each barcode type.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (string)e.OldValue;
            o.OnTextChanged(oldValue);
        }
        
        /// <summary>
        /// Identifies the MessageValue dependency property.
        /// </summary>
        public static readonly DependencyProperty MessageValueProperty =
            DependencyProperty.Register(
                "MessageValue", typeof(string), typeof(C1BarCode),
                new PropertyMetadata(null, OnMessageValuePropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="string"/> value indicating encoded message text. 
        /// When return null, the MessaveValue property is equal to the Barcode.Text property.
        /// </summary>
        /// <remarks>
        /// The return value varies depending on the BarcodeType and the input state of the barcode. 
        /// UCC / EAN-128 barcode included the parentheses for the message text. It removes a parenthesis and a hyphen 
        /// from the return value when the input state of barcode is invalid. If the barcode is valid, it returns a message 
        /// without the leading FNC1 character and the preceding parantheses / hyphen.
        /// </remarks>
        public string MessageValue
        {
            get { return (string)GetValue(MessageValueProperty); }
            set { SetValue(MessageValueProperty, value); }
        }

        private static void OnMessageValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (string)e.OldValue;
            o.OnMessageValueChanged(oldValue);
        }
        
        /// <summary>
        /// Identifies the AddNumber dependency property.
        /// </summary>
        public static readonly DependencyProperty AddNumberProperty =
            DependencyProperty.Register(
                "AddNumber", typeof(string), typeof(C1BarCode),
                new PropertyMetadata(null, OnAddNumberPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="string"/> value specifying a supplement barcode number. With a double or 
        /// quintuple supplement barcode number that may be added to UPC and EAN Standard / Short, o the LQ number of MaxiCode.
        /// </summary>
        /// <remarks>
        /// The supplement number can be added to UPC-A, UPC-E0, UPC-E1 and EAN-13 barcode numbers. This is used by journal and periodical publishers.
        /// The first digit of the supplement number indicates the publishing cycle. This can be:
        /// 0: Weekly
        /// 1: Monthly
        /// 2: Bimonthly
        /// 3: Quarterly
        /// 4: Semiannual
        /// 5: Annual
        ///
        /// When the input value does not match the barcode type, a <see cref="BarCodeException"/> occurrs.
        /// </remarks>
        public string AddNumber
        {
            get { return (string)GetValue(AddNumberProperty); }
            set { SetValue(AddNumberProperty, value); }
        }

        private static void OnAddNumberPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (string)e.OldValue;
            o.OnAddNumberChanged(oldValue);
        }
        
        /// <summary>
        /// Identifies the CodeType dependency property.
        /// </summary>
        public static readonly DependencyProperty CodeTypeProperty =
            DependencyProperty.Register(
                "CodeType", typeof(CodeType), typeof(C1BarCode),
                new PropertyMetadata(CodeType.Ansi39, OnCodeTypePropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="CodeType"/> value specifying the type of barcode to use. The default value is Code39.
        /// </summary>
        public CodeType CodeType
        {
            get { return (CodeType)GetValue(CodeTypeProperty); }
            set { SetValue(CodeTypeProperty, value); }
        }

        private static void OnCodeTypePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (CodeType)e.OldValue;
            o.OnCodeTypeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the CaptionPosition dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionPositionProperty =
            DependencyProperty.Register(
                "CaptionPosition", typeof(BarCodeCaptionPosition), typeof(C1BarCode),
                new PropertyMetadata(BarCodeCaptionPosition.None, OnCaptionPositionPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="BarCodeCaptionPosition"/> value specifying the display position of numbers that represent the input numeric value 
        /// under and over the barcode. Default value is None.
        /// </summary>
        public BarCodeCaptionPosition CaptionPosition
        {
            get { return (BarCodeCaptionPosition)GetValue(CaptionPositionProperty); }
            set { SetValue(CaptionPositionProperty, value); }
        }

        private static void OnCaptionPositionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (BarCodeCaptionPosition)e.OldValue;
            o.OnCaptionPositionChanged(oldValue);
        }

        /// <summary>
        /// Identifies the TextAlign dependency property.
        /// </summary>
        public static readonly DependencyProperty TextAlignProperty =
            DependencyProperty.Register(
                "TextAlign", typeof(TextAlignment), typeof(C1BarCode),
                new PropertyMetadata(TextAlignment.Center, OnTextAlignPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="TextAlignment"/> value specifying the alignment of the barcode
        /// and caption. The default value is <see cref="TextAlignment.Center"/>.
        /// </summary>
        public TextAlignment TextAlign
        {
            get { return (TextAlignment)GetValue(TextAlignProperty); }
            set { SetValue(TextAlignProperty, value); }
        }

        private static void OnTextAlignPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (TextAlignment)e.OldValue;
            o.OnTextAlignChanged(oldValue);
        }

        /// <summary>
        /// Identifies the CaptionGrouping dependency property.
        /// </summary>
        public static readonly DependencyProperty CaptionGroupingProperty =
            DependencyProperty.Register(
                "CaptionGrouping", typeof(bool), typeof(C1BarCode),
                new PropertyMetadata(true, OnCaptionGroupingPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="bool"/> value specifying whether a space is placed after every fourth digit or not. 
        /// The default value is true.
        /// </summary>
        public bool CaptionGrouping
        {
            get { return (bool)GetValue(CaptionGroupingProperty); }
            set { SetValue(CaptionGroupingProperty, value); }
        }

        private static void OnCaptionGroupingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (bool)e.OldValue;
            o.OnCaptionGroupingChanged(oldValue);
        }

        /// <summary>
        /// Identifies the BarDirection dependency property.
        /// </summary>
        public static readonly DependencyProperty BarDirectionProperty =
            DependencyProperty.Register(
                "BarDirection", typeof(BarCodeDirection), typeof(C1BarCode),
                new PropertyMetadata(BarCodeDirection.LeftToRight, OnBarDirectionPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="BarCodeDirection"/> value specifying how to generate barcode. The default value is LeftToRight.
        /// </summary>
        public BarCodeDirection BarDirection
        {
            get { return (BarCodeDirection)GetValue(BarDirectionProperty); }
            set { SetValue(BarDirectionProperty, value); }
        }

        private static void OnBarDirectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (BarCodeDirection)e.OldValue;
            o.OnBarDirectionChanged(oldValue);
        }

        /// <summary>
        /// Identifies the FixLength dependency property.
        /// </summary>
        public static readonly DependencyProperty FixLengthProperty =
            DependencyProperty.Register(
                "FixLength", typeof(int), typeof(C1BarCode),
                new PropertyMetadata(-1, OnFixLengthPropertyChanged));

        /// <summary>
        /// Gets or sets an <see cref="int"/> value indicating whether start and stop codes are automatically added 
        /// or not and setting a fixed length. The default value is -1.
        /// </summary>
        /// <remarks>
        /// The input character is determined before encoding and cannot be changed after determination.
        /// The following is an example of a valid character string.
        ///
        /// [Example]
        /// 0 (Zero or more Alphanumeric characters)
        /// 1{±±}2 (1 String is added at the start of the input character string. 
        ///         2 strings are added at the end of the input character string.
        /// 
        ///		  An error occurs when more strings are added than are required.)
        ///
        /// 2 6 (2 digits are entered.
        ///
        ///    When set to 6 to indicate the total number of digits including start and stop codes, the number is changed to 4 
        ///    fill in with zero for the insufficient digit numbers and start and stop codes are added. 
        ///    When set to 4 the number of digits (start and stop codes not included) becomes equal 
        ///    to the number of entered characters, the start and stop codes are added and encoding is possible.)
        ///
        /// 3(or higher)    (An error occurs when 3 digits are added and the number of input digits.
        ///
        ///  When it is set equal or shorter than the number of input characters, an error occurs.)
        ///
        /// Valid values are indicated below. (*: denotes zero or more.)
        /// -1: start and stop codes are not automatically added.
        ///  0: Automatically adds start and stop codes.
        /// *1: Checks whether the specified number are digits are entered, automatically adds start and stop codes.
        /// 
        /// Note: 
        /// Only EAN8, EAN13, ITF and ITF14 can specify 0.
        /// Reporters (View as Report) adopts the value specified for this property. It is necessary to set it considering the 
        /// aspect outside the control when this is used.
        /// </remarks>
        public int FixLength
        {
            get { return (int)GetValue(FixLengthProperty); }
            set { SetValue(FixLengthProperty, value); }
        }

        private static void OnFixLengthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (int)e.OldValue;
            o.OnFixLengthChanged(oldValue);
        }

        /// <summary>
        /// Identifies the CheckSumEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty CheckSumEnabledProperty =
            DependencyProperty.Register(
                "CheckSumEnabled", typeof(bool), typeof(C1BarCode),
                new PropertyMetadata(true, OnCheckSumEnabledPropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="bool"/> value indicating whether to add the check digits. Default value is true.
        /// </summary>
        public bool CheckSumEnabled
        {
            get { return (bool)GetValue(CheckSumEnabledProperty); }
            set { SetValue(CheckSumEnabledProperty, value); }
        }

        private static void OnCheckSumEnabledPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (bool)e.OldValue;
            o.OnCheckSumEnabledChanged(oldValue);
        }

        /// <summary>
        /// Identifies the EncodingExceptionTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty EncodingExceptionTemplateProperty =
            DependencyProperty.Register(
                "EncodingExceptionTemplate", typeof(DataTemplate), typeof(C1BarCode),
                null);

        /// <summary>
        /// Gets or sets a <see cref="DataTemplate"/> value indicating the template instance to display when 
        /// <see cref="BarCodeException"/> is thrown. 
        /// </summary>
        public DataTemplate EncodingExceptionTemplate
        {
            get { return (DataTemplate)GetValue(EncodingExceptionTemplateProperty); }
            set { SetValue(EncodingExceptionTemplateProperty, value); }
        }

        /// <summary>
        /// Identifies the AutoSize dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoSizeProperty =
            DependencyProperty.Register(
                "AutoSize", typeof(bool), typeof(C1BarCode),
                new PropertyMetadata(true, OnAutoSizePropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="bool"/> value indicating whether width and height size are automatically corrected or not so that 
        /// the barcode is drawn optimally. The default is True.
        /// </summary>
        public bool AutoSize
        {
            get { return (bool)GetValue(AutoSizeProperty); }
            set { SetValue(AutoSizeProperty, value); }
        }

        private static void OnAutoSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (bool)e.OldValue;
            o.OnAutoSizeChanged(oldValue);
        }

        /// <summary>
        /// Identifies the BarHeight dependency property.
        /// </summary>
        public static readonly DependencyProperty BarHeightProperty =
            DependencyProperty.Register(
                "BarHeight", typeof(double), typeof(C1BarCode),
                new PropertyMetadata(51.2, OnBarHeightPropertyChanged));
        
        /// <summary>
        /// Gets or sets a <see cref="double"/> value specifying the height of the bar, excluding caption and QuietZone areas.
        /// </summary>
        public double BarHeight
        {
            get { return (double)GetValue(BarHeightProperty); }
            set { SetValue(BarHeightProperty, value); }
        }

        private static void OnBarHeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (double)e.OldValue;
            o.OnBarHeightChanged(oldValue);
        }

        #region ModuleSizeProperty
        /// <summary>
        /// Identifies the ModuleSize dependency property.
        /// </summary>
        public static readonly DependencyProperty ModuleSizeProperty =
            DependencyProperty.Register(
                "ModuleSize", typeof(int), typeof(C1BarCode),
                new PropertyMetadata(1, OnModuleSizePropertyChanged));

        /// <summary>
        /// Gets or sets a <see cref="int"/> value indicating the module size.
        /// </summary>
        /// <remarks>
        /// The value is an absolute value that cannot be dynamically set in accordance with the width allowed for the barcode. 
        /// Specify a measurement that is larger than necessary providing an area for the barcode image.
        ///
        /// Additionally, the actual width fluctuates depending on the barcode standard size or character input. Normally, 
        /// the barcode width is set in the code with the min. module size adjusted to the initial drawing size 
        /// (bitmap = optimum initial image size with horizontal sides of 150 dots) of the barcode.
        /// Therefore, even if specification of the module size is omitted, the proper width is secured in the initial drawing
        /// since the module size is set to be of the upper limit with regard to the initial drawing size at the point when the
        /// ModuleSize is specified. Omission of specification of the module size is recommended for this reason.
        ///
        /// When specifying a module size larger than the initial drawing size, the width of the barcode drawn beyond the image area allowed does not fit and
        /// the barcode is not read. Even when the module size is specified, drawing may not be implemented 
        /// in accordance with the specified module size due to various restricting conditions except for the case of the QRCode.
        /// </remarks>
        public int ModuleSize
        {
            get { return (int)GetValue(ModuleSizeProperty); }
            set { SetValue(ModuleSizeProperty, value); }
        }

        private static void OnModuleSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var o = d as C1BarCode;
            var oldValue = (int)e.OldValue;
            o.OnModuleSizeChanged(oldValue);
        }
#endregion
        #endregion

        #region ctor and overrides

        /// <summary>
        /// Fallback size used when Width or Height is unset. It is also the measuring area for
        /// auto-size and the minimum size of the error template.
        /// </summary>
        private Size _defaultSizeValue = new Size(150, 150);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1BarCode"/> class.
        /// </summary>
        public C1BarCode()
        {
            this.DefaultStyleKey = typeof(C1BarCode);
            this.SetCustomDefaultValues();
        }

        /// <summary>
        /// Initial setup processing
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string errorMsg = string.Empty;
            base.OnApplyTemplate();
            this._isLoaded = true;
            this._elementLayoutRoot = GetTemplateChild<Grid>(LayoutRootElementName, true, ref errorMsg);
            if (this._elementLayoutRoot != null)
            {
                this.InitializeLayoutRootPart();
            }

            if (!string.IsNullOrEmpty(errorMsg))
            {
                this._isLoaded = false;
                if (Template == null)
                {
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1BarCode.\nDetails: {0}", errorMsg));
                }
            }
            else
            {
                this.OnAfterApplyTemplate();
            }
        }
                
        /// <summary>
        /// Looks up a named template part, checks it against the expected type, and appends any
        /// problem to errors. The result is null when the part is missing or has the wrong type.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }
        
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }

        #endregion
    }
}
