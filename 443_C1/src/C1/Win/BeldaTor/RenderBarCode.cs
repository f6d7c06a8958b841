// Written from the callers (371's FieldBase.GetBarcodeAutoSize, 476's BarCodeField and BarCodeBrick, which the report
// engine lays on its pages) after the XAML library's RenderBarCode, RenderBarCodeFragment and Utils.BarCodeEnumToCodeType
// (446): the bar code render object of the Windows Forms document library, its fragment drawing the symbol through
// BarcodeExRenderer (Rendering.BarcodeEx.cs) over 382's engine, and the symbologies a document's bar code names.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.BarCode;
using C1.Win.BeldaTor.Util;
using C1.Win.Interop;

namespace C1.Win.BeldaTor
{
    /// <summary>The symbologies a document's bar code can draw.</summary>
    public enum BarCodeEnum
    {
        None, Ansi39, Ansi39x, Codabar, Code_128_A, Code_128_B, Code_128_C, Code_128auto, Code_2_of_5, Code25intlv,
        Code39, Code39x, Code49, Code93, Code93x, DataMatrix, EAN_13, EAN_8, EAN128FNC1, IntelligentMail, JapanesePostal,
        MicroPDF417, MSI, Pdf417, PostNet, QRCode, RM4SCC, RSS14, RSS14Stacked, RSS14StackedOmnidirectional, RSS14Truncated,
        RSSExpanded, RSSExpandedStacked, RSSLimited, UCCEAN128, UPC_A, UPC_E0, UPC_E1, Matrix_2_of_5
    }

    internal static partial class Utils
    {
        // each symbology by its engine name; Code93 is the engine's Code_93
        static readonly Dictionary<BarCodeEnum, CodeType> s_BarCodeEnumToCodeType = CreateBarCodeMap();

        static Dictionary<BarCodeEnum, CodeType> CreateBarCodeMap()
        {
            var map = new Dictionary<BarCodeEnum, CodeType>();
            foreach (BarCodeEnum bc in Enum.GetValues(typeof(BarCodeEnum)))
                map[bc] = bc == BarCodeEnum.Code93 ? CodeType.Code_93 : (CodeType)Enum.Parse(typeof(CodeType), bc.ToString());
            return map;
        }

        public static CodeType BarCodeEnumToCodeType(BarCodeEnum bc)
        {
            return s_BarCodeEnumToCodeType[bc];
        }
    }

    /// <summary>A bar code: its text drawn as a symbol of its symbology with its options.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class RenderBarCode : RenderObject
    {
        BarcodeOptions _options = new BarcodeOptions();

        public override object CreateSame() { return new RenderBarCode(); }

        public string Text { get; set; }

        public BarCodeEnum BarCodeType { get; set; }

        public BarcodeOptions Options
        {
            get { return _options; }
            set { _options = value ?? new BarcodeOptions(); }
        }

        public override void AssignFrom(object source)
        {
            base.AssignFrom(source);
            var rb = source as RenderBarCode;
            if (rb != null)
            {
                Text = rb.Text;
                BarCodeType = rb.BarCodeType;
                Options = (BarcodeOptions)rb.Options.Clone();
            }
        }
    }

    /// <summary>
    /// A bar code's fragment: the symbol drawn in the content area, placed by the style's image alignment, its caption in
    /// the style's font; clipped to the content area. Drawn on a surface that measures text (GDI+).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class RenderBarCodeFragment : RenderFragment
    {
        public RenderBarCodeFragment(RenderBarCode renderObject) : base(renderObject) { }

        public override RenderFragment CreateSame() { return new RenderBarCodeFragment(RenderObject); }

        public new RenderBarCode RenderObject { get { return (RenderBarCode)base.RenderObject; } }

        protected override void DrawContent(C1Graphics graphics, Rect boundsPx, UnitTypeEnum units, IC1HighlightingManager highlightingManager)
        {
            var context = graphics as IC1TextMeasurementContext;
            var c = graphics.ToPixels(GetContentBounds(), units);
            var r = new Rect(boundsPx.X + c.X, boundsPx.Y + c.Y, c.Width, c.Height);
            if (context == null || r.Width <= 0 || r.Height <= 0)
                return;
            var style = RenderObject.Style;
            var format = new C1TextFormat
            {
                FontName = style.FontName,
                FontSize = style.FontSize,
                FontWeight = style.FontWeight,
                FontStyle = style.FontStyle,
                Culture = style.Culture,
                ForeColor = C1Colors.IsTransparent(style.ForeColor) ? System.Drawing.Color.Black : style.ForeColor,
            };
            var highlight = highlightingManager == null ? null : highlightingManager.GetFragmentHighlight(this);
            // the renderer reads a highlight's range as the ranges of its text blocks
            if (highlight != null)
                foreach (var h in highlight)
                    if (!(h.Range is BarcodeExRenderer.TextRanges))
                    {
                        highlight = null;
                        break;
                    }
            var ia = style.ImageAlign;
            using (var region = graphics.CreateClipRegion(r))
            using (graphics.SetClip(region))
            {
                var renderer = new BarcodeExRenderer(context, RenderObject.Options, format, units, false, style.RightToLeft);
                renderer.Draw(r, RenderObject.Text, Utils.BarCodeEnumToCodeType(RenderObject.BarCodeType),
                    ToBarcodeAlign(ia.AlignHorz == ImageAlignHorzEnum.Center, ia.AlignHorz == ImageAlignHorzEnum.Right),
                    ToBarcodeAlign(ia.AlignVert == ImageAlignVertEnum.Center, ia.AlignVert == ImageAlignVertEnum.Bottom),
                    highlight);
            }
        }

        static BarcodeAlign ToBarcodeAlign(bool center, bool far)
        {
            return center ? BarcodeAlign.Center : far ? BarcodeAlign.Far : BarcodeAlign.Near;
        }
    }
}
