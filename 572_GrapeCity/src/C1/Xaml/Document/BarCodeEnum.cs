namespace C1.Xaml.Document
{
    // Written from its callers (RenderBarCode.BarCodeType, Utils.BarCodeEnumToCodeType): the bar code symbologies a
    // document's bar code can draw.
    public enum BarCodeEnum
    {
        None,
        Ansi39,
        Ansi39x,
        Codabar,
        Code_128_A,
        Code_128_B,
        Code_128_C,
        Code_128auto,
        Code_2_of_5,
        Code25intlv,
        Code39,
        Code39x,
        Code49,
        Code93,
        Code93x,
        DataMatrix,
        EAN_13,
        EAN_8,
        EAN128FNC1,
        IntelligentMail,
        JapanesePostal,
        MicroPDF417,
        MSI,
        Pdf417,
        PostNet,
        QRCode,
        RM4SCC,
        RSS14,
        RSS14Stacked,
        RSS14StackedOmnidirectional,
        RSS14Truncated,
        RSSExpanded,
        RSSExpandedStacked,
        RSSLimited,
        UCCEAN128,
        UPC_A,
        UPC_E0,
        UPC_E1,
        Matrix_2_of_5
    }
}
