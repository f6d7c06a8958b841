namespace C1.Xaml.FlexViewer.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class C1_UWP_FlexViewer : C1.Silverlight.Resources.Common<C1_UWP_FlexViewer> {
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string CopyMenuItem {
            get {
                return ResourceManager.GetString("CopyMenuItem", resourceCulture);
            }
        }
        
        public static string CustomRangeError {
            get {
                return ResourceManager.GetString("CustomRangeError", resourceCulture);
            }
        }
        
        public static string PageLoadingFormat {
            get {
                return ResourceManager.GetString("PageLoadingFormat", resourceCulture);
            }
        }
        
        public static string PagesOptionLabel {
            get {
                return ResourceManager.GetString("PagesOptionLabel", resourceCulture);
            }
        }
        
        public static string PrintAllPages {
            get {
                return ResourceManager.GetString("PrintAllPages", resourceCulture);
            }
        }
        
        public static string PrintCustomRange {
            get {
                return ResourceManager.GetString("PrintCustomRange", resourceCulture);
            }
        }
        
        public static string RangeOptionLabel {
            get {
                return ResourceManager.GetString("RangeOptionLabel", resourceCulture);
            }
        }
        
        public static string ToolsMenuButtonToolTip {
            get {
                return ResourceManager.GetString("ToolsMenuButtonToolTip", resourceCulture);
            }
        }
        
        public static string OutlinesToolLabel {
            get {
                return ResourceManager.GetString("OutlinesToolLabel", resourceCulture);
            }
        }
        
        public static string ThumbnailsToolLabel {
            get {
                return ResourceManager.GetString("ThumbnailsToolLabel", resourceCulture);
            }
        }
        
        public static string ParametersToolLabel {
            get {
                return ResourceManager.GetString("ParametersToolLabel", resourceCulture);
            }
        }
        
        public static string PrintToolLabel {
            get {
                return ResourceManager.GetString("PrintToolLabel", resourceCulture);
            }
        }
        
        public static string PageSettingsToolLabel {
            get {
                return ResourceManager.GetString("PageSettingsToolLabel", resourceCulture);
            }
        }
        
        public static string ExportToolLabel {
            get {
                return ResourceManager.GetString("ExportToolLabel", resourceCulture);
            }
        }
        
        public static string PageNumFormat {
            get {
                return ResourceManager.GetString("PageNumFormat", resourceCulture);
            }
        }
        
        public static string EmptyDocumentPageNum {
            get {
                return ResourceManager.GetString("EmptyDocumentPageNum", resourceCulture);
            }
        }
        
        public static string GoButtonToolTip {
            get {
                return ResourceManager.GetString("GoButtonToolTip", resourceCulture);
            }
        }
        
        public static string PageNumLabel {
            get {
                return ResourceManager.GetString("PageNumLabel", resourceCulture);
            }
        }
        
        public static string ZoomFormat {
            get {
                return ResourceManager.GetString("ZoomFormat", resourceCulture);
            }
        }
        
        public static string ViewButtonText {
            get {
                return ResourceManager.GetString("ViewButtonText", resourceCulture);
            }
        }
        
        public static string ViewButtonToolTip {
            get {
                return ResourceManager.GetString("ViewButtonToolTip", resourceCulture);
            }
        }
        
        public static string SearchButtonToolTip {
            get {
                return ResourceManager.GetString("SearchButtonToolTip", resourceCulture);
            }
        }
        
        public static string PrintLayoutLabel {
            get {
                return ResourceManager.GetString("PrintLayoutLabel", resourceCulture);
            }
        }
        
        public static string ActualSizeLabel {
            get {
                return ResourceManager.GetString("ActualSizeLabel", resourceCulture);
            }
        }
        
        public static string PageWidthLabel {
            get {
                return ResourceManager.GetString("PageWidthLabel", resourceCulture);
            }
        }
        
        public static string WholePageLabel {
            get {
                return ResourceManager.GetString("WholePageLabel", resourceCulture);
            }
        }
        
        public static string RotateClockwiseLabel {
            get {
                return ResourceManager.GetString("RotateClockwiseLabel", resourceCulture);
            }
        }
        
        public static string RotateCounterClockwiseLabel {
            get {
                return ResourceManager.GetString("RotateCounterClockwiseLabel", resourceCulture);
            }
        }
        
        public static string OnePageLabel {
            get {
                return ResourceManager.GetString("OnePageLabel", resourceCulture);
            }
        }
        
        public static string WideLayoutLabel {
            get {
                return ResourceManager.GetString("WideLayoutLabel", resourceCulture);
            }
        }
        
        public static string FacingPagesLabel {
            get {
                return ResourceManager.GetString("FacingPagesLabel", resourceCulture);
            }
        }
        
        public static string TwoPagesLabel {
            get {
                return ResourceManager.GetString("TwoPagesLabel", resourceCulture);
            }
        }
        
        public static string FourPagesLabel {
            get {
                return ResourceManager.GetString("FourPagesLabel", resourceCulture);
            }
        }
        
        public static string EightPagesLabel {
            get {
                return ResourceManager.GetString("EightPagesLabel", resourceCulture);
            }
        }
        
        public static string ContinuousViewLabel {
            get {
                return ResourceManager.GetString("ContinuousViewLabel", resourceCulture);
            }
        }
        
        public static string OneRowViewLabel {
            get {
                return ResourceManager.GetString("OneRowViewLabel", resourceCulture);
            }
        }
        
        public static string TwoRowsViewLabel {
            get {
                return ResourceManager.GetString("TwoRowsViewLabel", resourceCulture);
            }
        }
        
        public static string ThreeRowsViewLabel {
            get {
                return ResourceManager.GetString("ThreeRowsViewLabel", resourceCulture);
            }
        }
        
        public static string ExportFilterLabel {
            get {
                return ResourceManager.GetString("ExportFilterLabel", resourceCulture);
            }
        }
        
        public static string SingleZipLabel {
            get {
                return ResourceManager.GetString("SingleZipLabel", resourceCulture);
            }
        }
        
        public static string ShowPreviewLabel {
            get {
                return ResourceManager.GetString("ShowPreviewLabel", resourceCulture);
            }
        }
        
        public static string ExportToLabel {
            get {
                return ResourceManager.GetString("ExportToLabel", resourceCulture);
            }
        }
        
        public static string DefaultDocumentName {
            get {
                return ResourceManager.GetString("DefaultDocumentName", resourceCulture);
            }
        }
        
        public static string ZipFilesText {
            get {
                return ResourceManager.GetString("ZipFilesText", resourceCulture);
            }
        }
        
        public static string FailedToExportFormat {
            get {
                return ResourceManager.GetString("FailedToExportFormat", resourceCulture);
            }
        }
        
        public static string ErrorText {
            get {
                return ResourceManager.GetString("ErrorText", resourceCulture);
            }
        }
        
        public static string ExportingFmt {
            get {
                return ResourceManager.GetString("ExportingFmt", resourceCulture);
            }
        }
        
        public static string FileSavedFormat {
            get {
                return ResourceManager.GetString("FileSavedFormat", resourceCulture);
            }
        }
        
        public static string EmptyNotValid {
            get {
                return ResourceManager.GetString("EmptyNotValid", resourceCulture);
            }
        }
        
        public static string ErrorParsingBool {
            get {
                return ResourceManager.GetString("ErrorParsingBool", resourceCulture);
            }
        }
        
        public static string ErrorParsingDate {
            get {
                return ResourceManager.GetString("ErrorParsingDate", resourceCulture);
            }
        }
        
        public static string ErrorParsingFloat {
            get {
                return ResourceManager.GetString("ErrorParsingFloat", resourceCulture);
            }
        }
        
        public static string ErrorParsingInt {
            get {
                return ResourceManager.GetString("ErrorParsingInt", resourceCulture);
            }
        }
        
        public static string NoneLabel {
            get {
                return ResourceManager.GetString("NoneLabel", resourceCulture);
            }
        }
        
        public static string SelectorComboSelectText {
            get {
                return ResourceManager.GetString("SelectorComboSelectText", resourceCulture);
            }
        }
        
        public static string ToggleOffContent {
            get {
                return ResourceManager.GetString("ToggleOffContent", resourceCulture);
            }
        }
        
        public static string ToggleOnContent {
            get {
                return ResourceManager.GetString("ToggleOnContent", resourceCulture);
            }
        }
        
        public static string ValueIsNotSelected {
            get {
                return ResourceManager.GetString("ValueIsNotSelected", resourceCulture);
            }
        }
        
        public static string ApplyParameters {
            get {
                return ResourceManager.GetString("ApplyParameters", resourceCulture);
            }
        }
        
        public static string Size10x11 {
            get {
                return ResourceManager.GetString("Size10x11", resourceCulture);
            }
        }
        
        public static string Size10x14 {
            get {
                return ResourceManager.GetString("Size10x14", resourceCulture);
            }
        }
        
        public static string Size11x17 {
            get {
                return ResourceManager.GetString("Size11x17", resourceCulture);
            }
        }
        
        public static string Size9x11 {
            get {
                return ResourceManager.GetString("Size9x11", resourceCulture);
            }
        }
        
        public static string SizeA2 {
            get {
                return ResourceManager.GetString("SizeA2", resourceCulture);
            }
        }
        
        public static string SizeA3 {
            get {
                return ResourceManager.GetString("SizeA3", resourceCulture);
            }
        }
        
        public static string SizeA3Extra {
            get {
                return ResourceManager.GetString("SizeA3Extra", resourceCulture);
            }
        }
        
        public static string SizeA4 {
            get {
                return ResourceManager.GetString("SizeA4", resourceCulture);
            }
        }
        
        public static string SizeA4Extra {
            get {
                return ResourceManager.GetString("SizeA4Extra", resourceCulture);
            }
        }
        
        public static string SizeA4Plus {
            get {
                return ResourceManager.GetString("SizeA4Plus", resourceCulture);
            }
        }
        
        public static string SizeA5 {
            get {
                return ResourceManager.GetString("SizeA5", resourceCulture);
            }
        }
        
        public static string SizeA5Extra {
            get {
                return ResourceManager.GetString("SizeA5Extra", resourceCulture);
            }
        }
        
        public static string SizeA6 {
            get {
                return ResourceManager.GetString("SizeA6", resourceCulture);
            }
        }
        
        public static string SizeB4 {
            get {
                return ResourceManager.GetString("SizeB4", resourceCulture);
            }
        }
        
        public static string SizeB4Envelope {
            get {
                return ResourceManager.GetString("SizeB4Envelope", resourceCulture);
            }
        }
        
        public static string SizeB5Envelope {
            get {
                return ResourceManager.GetString("SizeB5Envelope", resourceCulture);
            }
        }
        
        public static string SizeB5Extra {
            get {
                return ResourceManager.GetString("SizeB5Extra", resourceCulture);
            }
        }

        public static string SizeC {
            get {
                return ResourceManager.GetString("SizeC", resourceCulture);
            }
        }
        
        public static string SizeC3Envelope {
            get {
                return ResourceManager.GetString("SizeC3Envelope", resourceCulture);
            }
        }
        
        public static string SizeC4Envelope {
            get {
                return ResourceManager.GetString("SizeC4Envelope", resourceCulture);
            }
        }
        
        public static string SizeC5Envelope {
            get {
                return ResourceManager.GetString("SizeC5Envelope", resourceCulture);
            }
        }
        
        public static string SizeC6C5Envelope {
            get {
                return ResourceManager.GetString("SizeC6C5Envelope", resourceCulture);
            }
        }
        
        public static string SizeC6Envelope {
            get {
                return ResourceManager.GetString("SizeC6Envelope", resourceCulture);
            }
        }
        
        public static string SizeD {
            get {
                return ResourceManager.GetString("SizeD", resourceCulture);
            }
        }
        
        public static string SizeDefault {
            get {
                return ResourceManager.GetString("SizeDefault", resourceCulture);
            }
        }
        
        public static string SizeDLEnvelope {
            get {
                return ResourceManager.GetString("SizeDLEnvelope", resourceCulture);
            }
        }
        
        public static string SizeE {
            get {
                return ResourceManager.GetString("SizeE", resourceCulture);
            }
        }
        
        public static string SizeEnvelope10 {
            get {
                return ResourceManager.GetString("SizeEnvelope10", resourceCulture);
            }
        }
        
        public static string SizeEnvelope11 {
            get {
                return ResourceManager.GetString("SizeEnvelope11", resourceCulture);
            }
        }
        
        public static string SizeEnvelope12 {
            get {
                return ResourceManager.GetString("SizeEnvelope12", resourceCulture);
            }
        }
        
        public static string SizeEnvelope14 {
            get {
                return ResourceManager.GetString("SizeEnvelope14", resourceCulture);
            }
        }
        
        public static string SizeEnvelope9 {
            get {
                return ResourceManager.GetString("SizeEnvelope9", resourceCulture);
            }
        }
        
        public static string SizeEnvelopeInvite {
            get {
                return ResourceManager.GetString("SizeEnvelopeInvite", resourceCulture);
            }
        }
        
        public static string SizeEnvelopeItalian {
            get {
                return ResourceManager.GetString("SizeEnvelopeItalian", resourceCulture);
            }
        }
        
        public static string SizeEnvelopeMonarch {
            get {
                return ResourceManager.GetString("SizeEnvelopeMonarch", resourceCulture);
            }
        }
        
        public static string SizeEnvelopePersonal {
            get {
                return ResourceManager.GetString("SizeEnvelopePersonal", resourceCulture);
            }
        }
        
        public static string SizeExecutive {
            get {
                return ResourceManager.GetString("SizeExecutive", resourceCulture);
            }
        }
        
        public static string SizeFolio {
            get {
                return ResourceManager.GetString("SizeFolio", resourceCulture);
            }
        }
        
        public static string SizeGermanLegalFanfold {
            get {
                return ResourceManager.GetString("SizeGermanLegalFanfold", resourceCulture);
            }
        }
        
        public static string SizeGermanStandardFanfold {
            get {
                return ResourceManager.GetString("SizeGermanStandardFanfold", resourceCulture);
            }
        }
        
        public static string SizeJapanChou3Envelope {
            get {
                return ResourceManager.GetString("SizeJapanChou3Envelope", resourceCulture);
            }
        }
        
        public static string SizeJapanChou4Envelope {
            get {
                return ResourceManager.GetString("SizeJapanChou4Envelope", resourceCulture);
            }
        }
        
        public static string SizeJapanDoubleHagakiPostcard {
            get {
                return ResourceManager.GetString("SizeJapanDoubleHagakiPostcard", resourceCulture);
            }
        }
        
        public static string SizeJapanHagakiPostcard {
            get {
                return ResourceManager.GetString("SizeJapanHagakiPostcard", resourceCulture);
            }
        }
        
        public static string SizeJapanKaku2Envelope {
            get {
                return ResourceManager.GetString("SizeJapanKaku2Envelope", resourceCulture);
            }
        }
        
        public static string SizeJapanKaku3Envelope {
            get {
                return ResourceManager.GetString("SizeJapanKaku3Envelope", resourceCulture);
            }
        }
        
        public static string SizeJapanYou4Envelope {
            get {
                return ResourceManager.GetString("SizeJapanYou4Envelope", resourceCulture);
            }
        }
        
        public static string SizeJISB4 {
            get {
                return ResourceManager.GetString("SizeJISB4", resourceCulture);
            }
        }
        
        public static string SizeJISB5 {
            get {
                return ResourceManager.GetString("SizeJISB5", resourceCulture);
            }
        }
        
        public static string SizeJISB6 {
            get {
                return ResourceManager.GetString("SizeJISB6", resourceCulture);
            }
        }
        
        public static string SizeLegal {
            get {
                return ResourceManager.GetString("SizeLegal", resourceCulture);
            }
        }
        
        public static string SizeLegalExtra {
            get {
                return ResourceManager.GetString("SizeLegalExtra", resourceCulture);
            }
        }
        
        public static string SizeLetter {
            get {
                return ResourceManager.GetString("SizeLetter", resourceCulture);
            }
        }
        
        public static string SizeLetterExtra {
            get {
                return ResourceManager.GetString("SizeLetterExtra", resourceCulture);
            }
        }

        public static string SizeLetterPlus {
            get {
                return ResourceManager.GetString("SizeLetterPlus", resourceCulture);
            }
        }
        
        public static string SizeNote {
            get {
                return ResourceManager.GetString("SizeNote", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope1 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope1", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope10 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope10", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope3 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope3", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope4 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope4", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope5 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope5", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope6 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope6", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope7 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope7", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope8 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope8", resourceCulture);
            }
        }
        
        public static string SizePRCEnvelope9 {
            get {
                return ResourceManager.GetString("SizePRCEnvelope9", resourceCulture);
            }
        }
        
        public static string SizeQuarto {
            get {
                return ResourceManager.GetString("SizeQuarto", resourceCulture);
            }
        }
        
        public static string SizeStatement {
            get {
                return ResourceManager.GetString("SizeStatement", resourceCulture);
            }
        }
        
        public static string SizeSuperA {
            get {
                return ResourceManager.GetString("SizeSuperA", resourceCulture);
            }
        }

        public static string SizeSuperB {
            get {
                return ResourceManager.GetString("SizeSuperB", resourceCulture);
            }
        }
        
        public static string SizeTabloid {
            get {
                return ResourceManager.GetString("SizeTabloid", resourceCulture);
            }
        }
        
        public static string Portrait {
            get {
                return ResourceManager.GetString("Portrait", resourceCulture);
            }
        }
        
        public static string Landscape {
            get {
                return ResourceManager.GetString("Landscape", resourceCulture);
            }
        }
        
        public static string ErrorParsingNumeric {
            get {
                return ResourceManager.GetString("ErrorParsingNumeric", resourceCulture);
            }
        }
        
        public static string ErrorSpacing {
            get {
                return ResourceManager.GetString("ErrorSpacing", resourceCulture);
            }
        }
        
        public static string OrientationPrompt {
            get {
                return ResourceManager.GetString("OrientationPrompt", resourceCulture);
            }
        }
        
        public static string PaperSizePrompt {
            get {
                return ResourceManager.GetString("PaperSizePrompt", resourceCulture);
            }
        }
        
        public static string TopMarginPrompt {
            get {
                return ResourceManager.GetString("TopMarginPrompt", resourceCulture);
            }
        }
        
        public static string BottomMarginPrompt {
            get {
                return ResourceManager.GetString("BottomMarginPrompt", resourceCulture);
            }
        }
        
        public static string LeftMarginPrompt {
            get {
                return ResourceManager.GetString("LeftMarginPrompt", resourceCulture);
            }
        }
        
        public static string RightMarginPrompt {
            get {
                return ResourceManager.GetString("RightMarginPrompt", resourceCulture);
            }
        }
        
        public static string ApplySettings {
            get {
                return ResourceManager.GetString("ApplySettings", resourceCulture);
            }
        }
        
        public static string SearchOptionsMenuToolTip {
            get {
                return ResourceManager.GetString("SearchOptionsMenuToolTip", resourceCulture);
            }
        }
        
        public static string MatchWholeWordLabel {
            get {
                return ResourceManager.GetString("MatchWholeWordLabel", resourceCulture);
            }
        }
        
        public static string MatchCaseLabel {
            get {
                return ResourceManager.GetString("MatchCaseLabel", resourceCulture);
            }
        }
        
        public static string SearchOnCurrentPageLabel {
            get {
                return ResourceManager.GetString("SearchOnCurrentPageLabel", resourceCulture);
            }
        }
        
        public static string SearchPlaceholderText {
            get {
                return ResourceManager.GetString("SearchPlaceholderText", resourceCulture);
            }
        }
        
        public static string NoResultsFoundLabel {
            get {
                return ResourceManager.GetString("NoResultsFoundLabel", resourceCulture);
            }
        }
        
        public static string SearchPreviousToolTip {
            get {
                return ResourceManager.GetString("SearchPreviousToolTip", resourceCulture);
            }
        }
        
        public static string SearchNextToolTip {
            get {
                return ResourceManager.GetString("SearchNextToolTip", resourceCulture);
            }
        }
        
        public static string CloseButtonToolTip {
            get {
                return ResourceManager.GetString("CloseButtonToolTip", resourceCulture);
            }
        }
        
        public static string ErrorFormat {
            get {
                return ResourceManager.GetString("ErrorFormat", resourceCulture);
            }
        }
    }
}
