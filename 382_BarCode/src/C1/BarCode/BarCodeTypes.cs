// In no part: the enumerations of the bar code engine C1.BarCode that its callers name (019's BarcodeDrawer and
// BarCodeTypeMap, 018's Field, 519's BarcodeOptions, the option classes of 044/552, 044's control, 443's
// barcode render object). CodeType follows the symbologies' order the engine's users save;
// BarStyle is the engine's own style: a CodeType's value, the add-ons (1000, 1001, as 044's control casts them) and
// the composite components.
using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>The symbologies of the bar code engine.</summary>
    public enum CodeType
    {
        None,
        Ansi39,
        Ansi39x,
        Code_2_of_5,
        Code25intlv,
        Matrix_2_of_5,
        Code39,
        Code39x,
        Code_128_A,
        Code_128_B,
        Code_128_C,
        Code_128auto,
        Code_93,
        Code93x,
        MSI,
        PostNet,
        Codabar,
        EAN_8,
        EAN_13,
        UPC_A,
        UPC_E0,
        UPC_E1,
        RM4SCC,
        UCCEAN128,
        QRCode,
        Code49,
        JapanesePostal,
        Pdf417,
        EAN128FNC1,
        RSS14,
        RSS14Truncated,
        RSS14Stacked,
        RSS14StackedOmnidirectional,
        RSSExpanded,
        RSSExpandedStacked,
        RSSLimited,
        DataMatrix,
        MicroPDF417,
        IntelligentMail,
    }

    /// <summary>What BarEngine draws: a symbology (a CodeType's value), an EAN/UPC add-on or a composite component.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum BarStyle
    {
        None = CodeType.None,
        Supplement_2_Digits = 1000,
        Supplement_5_Digits = 1001,
        /// <summary>The 2D component CC-A of a GS1 composite symbol.</summary>
        cbsCCA = 1002,
        /// <summary>The 2D component CC-B of a GS1 composite symbol.</summary>
        cbsCCB = 1003,
        /// <summary>The 2D component CC-C of a GS1 composite symbol (with GS1-128).</summary>
        cbsCCC = 1004,
    }

    /// <summary>The 2D component stacked over a linear GS1 symbol.</summary>
    public enum GS1CompositeType
    {
        None,
        CCA,
        CCB,
        CCC,
    }

    /// <summary>Where the caption (the encoded text) is drawn.</summary>
    public enum BarCodeCaptionPosition
    {
        None,
        Above,
        Below,
    }

    /// <summary>The caption's horizontal alignment.</summary>
    public enum TextAlignment
    {
        Left,
        Center,
        Right,
    }

    public enum QRCodeModel
    {
        Model1,
        Model2,
    }

    /// <summary>The QR code's error correction level (L 7%, M 15%, Q 25%, H 30%).</summary>
    public enum QRCodeErrorLevel
    {
        Low,
        Medium,
        Quality,
        High,
    }

    /// <summary>The QR code's mask pattern; Auto picks the one with the lowest penalty.</summary>
    public enum QRCodeMask
    {
        Auto = -1,
        Mask000,
        Mask001,
        Mask010,
        Mask011,
        Mask100,
        Mask101,
        Mask110,
        Mask111,
    }

    /// <summary>A PDF417 symbol with its stop pattern and right row indicator, or the truncated one without.</summary>
    public enum PDF417Type
    {
        Normal,
        Simple,
    }
}
