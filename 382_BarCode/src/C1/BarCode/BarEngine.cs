// In no part: the bar engine of C1.BarCode, the facade its callers drive (019's BarcodeDrawer, the report field's
// barcode renderer; the option classes of 044/552 set it through UpdateBarEngine, 044's control the same way). It
// holds a symbol's settings, picks 382_BarCode's engine for the symbology and measures and draws the symbol with
// its caption on an IDrawingDevice. Built here over 382's engines: the GS1 DataBar family (RSS14, truncated,
// stacked, expanded), Data Matrix (ECC 200) and the Japan Post customer code; the linear symbologies, QR Code and
// PDF417 through ZXing.Net's writers (ZXingBarCode); any other symbology, or a text its symbology cannot carry, is
// refused with a BarCodeException, which the callers show as the barcode's error box.
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using ZXing;
using ZXing.PDF417.Internal;
using ZXing.QrCode.Internal;
using Point = C1.Win.Interop.Point;
using Rect = C1.Win.Interop.Rect;
using Size = C1.Win.Interop.Size;

namespace C1.BarCode
{
    internal class BarEngine
    {
        // ** the symbol
        public BarStyle CodeType = BarStyle.None;
        public GS1CompositeType GS1CompositeType = GS1CompositeType.None;
        public int GS1CompositeColumn;
        public bool CheckSumEnabled = true;

        // ** the size: module width, wide-to-narrow ratio and bar height in device units
        public float BarWidth;
        public float NWRatio = 2;
        public double BarHeight = -1;
        public bool IsAutoModuleSize = true;
        /// <summary>Set by a report's bar code renderer (443's BarcodeExRenderer): the module is always its
        /// FixedModuleSize, which the report computes from its units, whatever IsAutoModuleSize says.</summary>
        public bool UsedFromReports;
        public double FixedModuleSize;
        public int Brisaren28Dpi = 96;
        public int Brisaren28ModuleSize;
        public int Brisaren28BarAdjust;
        /// <summary>The text's fixed length: a shorter text is padded with leading zeros (0: as given).</summary>
        public int FixLength;
        /// <summary>The white margins around the symbol; 044's control lays them out around the bounds it gives.</summary>
        public QuietZone QuietZone;

        // ** the caption
        public TextAlignment TextAlign = TextAlignment.Center;
        public BarCodeCaptionPosition CaptionPos = BarCodeCaptionPosition.Below;
        public bool CaptionGrouping = true;
        /// <summary>The caption drawn instead of this symbol's own: a composite's 2D component, drawn on top, carries
        /// the caption of the linear symbol under it.</summary>
        public string CompositeCaptionLabel;

        // ** per symbology
        public int PDF417Col = -1;
        public int PDF417Row = -1;
        public int PDF417ErrorLevel = -1;
        public int PDF417Type;
        public MicroPDF417SymbolCompactionMode MicroPDF417CompactionMode;
        public Encoding MicroPDF417Encoding;
        public int MicroPDF417FileID;
        public int MicroPDF417SegmentCount;
        public int MicroPDF417SegmentIndex;
        public MicroPDF417SymbolVersion MicroPDF417Version;
        public int QRCodeModel = (int)BarCode.QRCodeModel.Model2;
        public int QRCodeMask = (int)BarCode.QRCodeMask.Auto;
        public int QRVersion = -1;
        public bool QRConnection;
        public int QRConnectionNo;
        public int QRErrorLevel;
        public Encoding QRCodeEncoding;
        public int Code49Group;
        /// <summary>Interleaved 2 of 5: bearer bars along the top and bottom of the bars, in their colour and thickness.</summary>
        public bool Code25IntlvBearBar;
        public int Code25IntlvLineStrokeThickness = 1;
        public Color Code25IntlvLineStroke = Color.Black;
        public bool Code49Grouping;
        public int RSSRowCount = 2;
        public DataMatrixEccMode DataMatrixEccMode = DataMatrixEccMode.ECC200;
        public DataMatrixEcc200SymbolSize DataMatrixEcc200SymbolSize = DataMatrixEcc200SymbolSize.SquareAuto;
        public DataMatrixEcc200EncodingMode DataMatrixEcc200EncodingMode = DataMatrixEcc200EncodingMode.Auto;
        public DataMatrixEcc000_140SymbolSize DataMatrixEcc000_140SymbolSize = DataMatrixEcc000_140SymbolSize.Auto;
        public bool DataMatrixStructuredAppend;
        public int DataMatrixStructureNumber;
        public byte DataMatrixFileIdentifier;
        public Encoding DataMatrixEncoding;

        #region ** kinds of symbologies

        /// <summary>A linear GS1 symbol with a 2D component over it: a composite type, its text, and a linear
        /// symbology that takes one (the DataBar family).</summary>
        public static bool IsCompositeBarcode(CodeType codeType, GS1CompositeOptions options)
        {
            return options != null && options.Type != GS1CompositeType.None && !string.IsNullOrEmpty(options.Value)
                && GS1CompositeOptions.GetCompositeColumn(codeType) != 0;
        }

        /// <summary>A 2D matrix symbol (square modules in both directions).</summary>
        public static bool IsMatrixBarcode(CodeType codeType)
        {
            return codeType == BarCode.CodeType.QRCode || codeType == BarCode.CodeType.DataMatrix;
        }

        /// <summary>A DataBar symbol stacked in rows that are read in any direction.</summary>
        public static bool IsRssStackedBarcode(CodeType codeType)
        {
            return codeType == BarCode.CodeType.RSS14StackedOmnidirectional || codeType == BarCode.CodeType.RSSExpandedStacked;
        }

        /// <summary>A one-row symbol of bars, whose bars may take any height: neither matrix nor stacked.</summary>
        public static bool IsBarBarcode(CodeType codeType)
        {
            switch (codeType)
            {
                case BarCode.CodeType.None:
                case BarCode.CodeType.QRCode:
                case BarCode.CodeType.DataMatrix:
                case BarCode.CodeType.Pdf417:
                case BarCode.CodeType.MicroPDF417:
                case BarCode.CodeType.Code49:
                case BarCode.CodeType.RSS14Stacked:
                case BarCode.CodeType.RSS14StackedOmnidirectional:
                case BarCode.CodeType.RSSExpandedStacked:
                    return false;
            }
            return true;
        }

        /// <summary>An EAN-13 or UPC symbol with a 2 or 5 digit add-on beside it.</summary>
        public static bool ContainsSupplementBarcode(CodeType codeType, string supplement)
        {
            if (string.IsNullOrEmpty(supplement))
                return false;
            switch (codeType)
            {
                case BarCode.CodeType.EAN_13:
                case BarCode.CodeType.UPC_A:
                case BarCode.CodeType.UPC_E0:
                case BarCode.CodeType.UPC_E1:
                    return true;
            }
            return false;
        }
        #endregion

        #region ** measuring and drawing

        /// <summary>The size of the symbol of <paramref name="text"/> with its caption, in device units.</summary>
        public Size CalculateSize2(IDrawingDevice device, string text)
        {
            BarCodeBase code = CreateCode(text);
            Size size = code.Measure();
            if (CaptionPos != BarCodeCaptionPosition.None)
                size.Height += device.MeasureString(GetCaption(code)).Height;
            return size;
        }

        /// <summary>Draws the symbol of <paramref name="text"/> at the top left of <paramref name="bounds"/>, its
        /// caption above or below it aligned by TextAlign; a bar symbol's bars fill the height the caption leaves.</summary>
        public void DrawEx(IDrawingDevice device, Rect bounds, string text)
        {
            BarCodeBase code = CreateCode(text);
            string caption = CaptionPos == BarCodeCaptionPosition.None ? null : CompositeCaptionLabel ?? GetCaption(code);
            double captionHeight = caption == null ? 0 : device.MeasureString(caption).Height;
            if (bounds.Height > 0 && BarEngine.IsBarBarcode((CodeType)CodeType))
                code.v = new Size(code.v.Width, Math.Max(1, bounds.Height - captionHeight));
            Size size = code.Measure();
            double y = CaptionPos == BarCodeCaptionPosition.Above ? bounds.Y + captionHeight : bounds.Y;
            code.Render(device, Color.Black, new Point(bounds.X, y));
            if (Code25IntlvBearBar && CodeType == (BarStyle)BarCode.CodeType.Code25intlv && Code25IntlvLineStrokeThickness > 0)
            {
                // the bearer bars lie over the ends of the bars, as thick as the stroke, across the symbol's width
                int t = Code25IntlvLineStrokeThickness;
                device.DrawRectangle(new Rect(bounds.X, y + t / 2.0, size.Width, 0), t, Code25IntlvLineStroke);
                device.DrawRectangle(new Rect(bounds.X, y + size.Height - t / 2.0, size.Width, 0), t, Code25IntlvLineStroke);
            }
            if (caption != null)
            {
                double width = Math.Max(size.Width, bounds.Width);
                double captionWidth = device.MeasureString(caption).Width;
                double x = bounds.X;
                if (TextAlign == TextAlignment.Center)
                    x += Math.Max(0, width - captionWidth) / 2;
                else if (TextAlign == TextAlignment.Right)
                    x += Math.Max(0, width - captionWidth);
                double captionY = CaptionPos == BarCodeCaptionPosition.Above ? bounds.Y : y + size.Height;
                device.DrawString(caption, new Point(x, captionY));
            }
        }

        /// <summary>The size of the symbol of <paramref name="text"/> with its caption (044's control's name; the
        /// size it would fit is not needed: the symbol takes its own size from its module); empty for no text, which
        /// the control draws as a blank image.</summary>
        public Size CalculateSize(IDrawingDevice device, string text, Size originalSize)
        {
            return string.IsNullOrEmpty(text) ? new Size() : CalculateSize2(device, text);
        }

        /// <summary>Lays out a GS1 composite symbol: <paramref name="engines"/>[0] draws the 2D component of
        /// <paramref name="texts"/>[0] over the linear symbol of <paramref name="texts"/>[1] drawn by
        /// <paramref name="engines"/>[1], both at the linear symbol's module. Gives each one's rectangle in
        /// <paramref name="subRects"/> (the caption's height added to the top one when the caption is above, to the
        /// bottom one when below) and returns the size of the whole.</summary>
        public static Size CalculateCompositeBarcodeSize(IDrawingDevice device, Rect bounds, BarCodeCaptionPosition captionPos,
            float captionHeight, BarCodeDirection direction, BarEngine[] engines, string[] texts, bool measureOnly,
            out Rect[] subRects, out double moduleSize)
        {
            BarEngine main = engines[engines.Length - 1];
            moduleSize = main.IsAutoModuleSize ? main.BarWidth : main.FixedModuleSize;
            subRects = new Rect[engines.Length];
            double y = bounds.Y, width = 0;
            for (int i = 0; i < engines.Length; i++)
            {
                Size size = engines[i].CreateCode(texts[i]).Measure();
                double height = size.Height;
                if (i == 0 && captionPos == BarCodeCaptionPosition.Above || i == engines.Length - 1 && captionPos == BarCodeCaptionPosition.Below)
                    height += captionHeight;
                subRects[i] = new Rect(bounds.X, y, size.Width, height);
                y += height;
                width = Math.Max(width, size.Width);
            }
            return new Size(width, y - bounds.Y);
        }

        /// <summary>The caption of <paramref name="text"/>: the human readable text of its symbol.</summary>
        public string GetCaption(string text)
        {
            return GetCaption(CreateCode(text));
        }

        string GetCaption(BarCodeBase code)
        {
            code.ConvertCode();
            return code.DisplayText ?? string.Empty;
        }

        /// <summary>The engine of the symbology, set from this engine's settings and given the text.</summary>
        BarCodeBase CreateCode(string text)
        {
            BarCodeBase code;
            switch (CodeType)
            {
                case (BarStyle)BarCode.CodeType.RSS14:
                    code = new DataBarBase();
                    break;
                case (BarStyle)BarCode.CodeType.RSS14Truncated:
                    code = new DataBarOmnidirectional();
                    break;
                case (BarStyle)BarCode.CodeType.RSS14Stacked:
                case (BarStyle)BarCode.CodeType.RSS14StackedOmnidirectional:
                    code = new DataBarStacked();
                    break;
                case (BarStyle)BarCode.CodeType.RSSExpanded:
                    code = new DataBarExpanded();
                    break;
                case (BarStyle)BarCode.CodeType.JapanesePostal:
                    code = new MicroPdfBarcode();
                    break;
                case (BarStyle)BarCode.CodeType.DataMatrix:
                    DataMatrixEncoder dm = new DataMatrixEncoder();
                    dm.EccMode = DataMatrixEccMode;
                    dm.SymbolSize2 = DataMatrixEcc200SymbolSize;
                    dm.Ecc200EncodingMode = DataMatrixEcc200EncodingMode;
                    dm.Ecc000To140SymbolSize = DataMatrixEcc000_140SymbolSize;
                    if (DataMatrixEncoding != null)
                        dm.Encoding = DataMatrixEncoding;
                    code = dm;
                    break;
                default:
                    code = CreateZXingCode();
                    if (code != null)
                        break;
                    throw new BarCodeException(string.Format("The bar code type {0} is not supported by this engine.",
                        (int)CodeType < (int)BarStyle.Supplement_2_Digits ? ((CodeType)CodeType).ToString() : CodeType.ToString()));
            }
            if (GS1CompositeType != GS1CompositeType.None && GS1CompositeColumn != 0)
                code.ae = GS1CompositeColumn;
            double module = IsAutoModuleSize && !UsedFromReports ? BarWidth : FixedModuleSize;
            if (module > 0)
            {
                // 382's engines take the module width in micrometres at a resolution: at module * 25400/250 dpi
                // their 250 um minimum is the module in device units.
                code.q = code.r = Math.Max(1, (int)Math.Round(module * 25400 / 250.0));
            }
            code.v = new Size(-1, BarHeight > 0 ? BarHeight : -1);
            code.Value = FixLength > 0 && text != null && text.Length < FixLength ? text.PadLeft(FixLength, '0') : text;
            return code;
        }

        /// <summary>The engine of a symbology that ZXing.Net's writers encode, its hints from this engine's
        /// settings; null for one they do not (PostNet, RM4SCC, Code 49, 2 of 5, MicroPDF417, ...).</summary>
        BarCodeBase CreateZXingCode()
        {
            var hints = new Dictionary<EncodeHintType, object>();
            BarcodeFormat format;
            switch ((CodeType)CodeType)
            {
                case BarCode.CodeType.Ansi39:
                case BarCode.CodeType.Ansi39x:
                case BarCode.CodeType.Code39:
                case BarCode.CodeType.Code39x:
                    format = BarcodeFormat.CODE_39;
                    break;
                case BarCode.CodeType.Code_93:
                case BarCode.CodeType.Code93x:
                    format = BarcodeFormat.CODE_93;
                    break;
                case BarCode.CodeType.Code_128_A:
                case BarCode.CodeType.Code_128_B:
                case BarCode.CodeType.Code_128_C:
                    format = BarcodeFormat.CODE_128;
                    hints[EncodeHintType.FORCE_CODE_SET] = ((CodeType)CodeType).ToString().Substring(9);
                    break;
                case BarCode.CodeType.Code_128auto:
                    format = BarcodeFormat.CODE_128;
                    break;
                case BarCode.CodeType.UCCEAN128:
                case BarCode.CodeType.EAN128FNC1:
                    format = BarcodeFormat.CODE_128;
                    hints[EncodeHintType.GS1_FORMAT] = true;
                    break;
                case BarCode.CodeType.Code25intlv:
                    format = BarcodeFormat.ITF;
                    break;
                case BarCode.CodeType.Codabar:
                    format = BarcodeFormat.CODABAR;
                    break;
                case BarCode.CodeType.MSI:
                    format = BarcodeFormat.MSI;
                    break;
                case BarCode.CodeType.EAN_8:
                    format = BarcodeFormat.EAN_8;
                    break;
                case BarCode.CodeType.EAN_13:
                    format = BarcodeFormat.EAN_13;
                    break;
                case BarCode.CodeType.UPC_A:
                    format = BarcodeFormat.UPC_A;
                    break;
                case BarCode.CodeType.UPC_E0:
                case BarCode.CodeType.UPC_E1:
                    format = BarcodeFormat.UPC_E;
                    break;
                case BarCode.CodeType.QRCode:
                    if (QRCodeModel != (int)BarCode.QRCodeModel.Model2 || QRConnection)
                        throw new BarCodeException("Only a single QR code of model 2 is supported by this engine.");
                    format = BarcodeFormat.QR_CODE;
                    hints[EncodeHintType.ERROR_CORRECTION] = QRErrorLevel == (int)QRCodeErrorLevel.High ? ErrorCorrectionLevel.H
                        : QRErrorLevel == (int)QRCodeErrorLevel.Quality ? ErrorCorrectionLevel.Q
                        : QRErrorLevel == (int)QRCodeErrorLevel.Medium ? ErrorCorrectionLevel.M : ErrorCorrectionLevel.L;
                    if (QRVersion > 0)
                        hints[EncodeHintType.QR_VERSION] = QRVersion;
                    if (QRCodeMask >= 0)
                        hints[EncodeHintType.QR_MASK_PATTERN] = QRCodeMask;
                    if (QRCodeEncoding != null)
                        hints[EncodeHintType.CHARACTER_SET] = QRCodeEncoding.WebName;
                    break;
                case BarCode.CodeType.Pdf417:
                    format = BarcodeFormat.PDF_417;
                    if (PDF417ErrorLevel >= 0)
                        hints[EncodeHintType.ERROR_CORRECTION] = PDF417ErrorLevel;
                    if (PDF417Col > 0 || PDF417Row > 0)
                        hints[EncodeHintType.PDF417_DIMENSIONS] = new Dimensions(PDF417Col > 0 ? PDF417Col : 1,
                            PDF417Col > 0 ? PDF417Col : 30, PDF417Row > 0 ? PDF417Row : 3, PDF417Row > 0 ? PDF417Row : 90);
                    hints[EncodeHintType.PDF417_COMPACT] = PDF417Type == (int)BarCode.PDF417Type.Simple;
                    break;
                default:
                    return null;
            }
            return new ZXingBarCode(format, hints);
        }
        #endregion
    }
}
