// Written for 044_C1: the request of the Web API bar code service, in no part; its members are those that
// BarCodeGenerator reads, bound from the query string ([FromUri]: "Text=...&CodeType=QRCode&QuietZone.Left=5").
// The enumerations are C1.BarCode's own (public); the options are the service's plain option classes, which
// BarCodeConversions turns into the engine's. The defaults are C1BarCode's, whose setters refuse a bar height or
// module size that is not positive.
using System.Drawing;

namespace C1.Web.Api.BarCode
{
    /// <summary>What bar code to draw, and how.</summary>
    public class BarCodeRequest
    {
        public BarCodeRequest()
        {
            Text = string.Empty;
            CodeType = C1.BarCode.CodeType.Code39;
            BarHeight = 40;
            ModuleSize = 1;
            BackColor = Color.White;
            ForeColor = Color.Black;
            CaptionAlignment = C1.BarCode.TextAlignment.Center;
            BarDirection = C1.BarCode.BarCodeDirection.LeftToRight;
            CaptionGrouping = true;
            CheckSumEnabled = true;
            QuietZone = new QuietZone();
            Font = new Font();
            QRCodeOptions = new QRCodeOptions();
            PDF417Options = new PDF417Options();
            Code49Options = new Code49Options();
            RssExpandedStackedOptions = new RssExpandedStackedOptions();
            MicroPDF417Options = new MicroPDF417Options();
            Code25intlvOptions = new Code25intlvOptions();
            GS1CompositeOptions = new GS1CompositeOptions();
            Ean128Fnc1Options = new Ean128Fnc1Options();
            DataMatrixOptions = new DataMatrixOptions();
        }

        /// <summary>The value to encode.</summary>
        public string Text { get; set; }
        public C1.BarCode.CodeType CodeType { get; set; }
        /// <summary>The symbol's width in pixels; 0 takes the width the symbol needs.</summary>
        public int BarWidth { get; set; }
        public int BarHeight { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>The 2 or 5 digit add-on of an EAN/UPC symbol.</summary>
        public string AdditionalNumber { get; set; }
        public C1.BarCode.TextAlignment CaptionAlignment { get; set; }
        public C1.BarCode.BarCodeCaptionPosition CaptionPosition { get; set; }
        public C1.BarCode.BarCodeDirection BarDirection { get; set; }
        public QuietZone QuietZone { get; set; }
        public int ModuleSize { get; set; }
        public int TextFixedLength { get; set; }
        public bool CaptionGrouping { get; set; }
        public bool CheckSumEnabled { get; set; }
        public Font Font { get; set; }
        public QRCodeOptions QRCodeOptions { get; set; }
        public PDF417Options PDF417Options { get; set; }
        public Code49Options Code49Options { get; set; }
        public RssExpandedStackedOptions RssExpandedStackedOptions { get; set; }
        public MicroPDF417Options MicroPDF417Options { get; set; }
        public Code25intlvOptions Code25intlvOptions { get; set; }
        public GS1CompositeOptions GS1CompositeOptions { get; set; }
        public Ean128Fnc1Options Ean128Fnc1Options { get; set; }
        public DataMatrixOptions DataMatrixOptions { get; set; }
    }

    /// <summary>The caption's font: family, size in points and style flags.</summary>
    public class Font
    {
        public Font()
        {
            Family = FontFamily.GenericSansSerif.Name;
            Size = 12;
        }

        public string Family { get; set; }
        public float Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool Strikeout { get; set; }
    }

    /// <summary>The white margins around the symbol, in pixels.</summary>
    public class QuietZone
    {
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}
