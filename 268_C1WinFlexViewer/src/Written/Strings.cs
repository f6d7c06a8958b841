// Written from its callers (no part holds it): C1.Win.FlexViewer.Localization.Strings, the viewer's localizable texts,
// read through 266's StringsManager the way 443's C1.Win.BeldaTor.Strings is (the key is the nested class path and the
// property name, e.g. "Parameter.AllLabel"). The default texts stand in no part: the design-time ones are 323's
// DesignStrings; the others are taken from the descriptions of the properties that reset to them (ParameterStrings,
// ZoomDialogStrings, MiscStrings) and are guesses.
using System.Globalization;
using System.Reflection;
using System.Resources;
using C1.Win.Localization;

namespace C1.Win.FlexViewer.Localization
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class Strings
    {
        public static ResourceManager ResourceManager { get; set; }

        public static CultureInfo UICulture
        {
            get { return CultureInfo.CurrentUICulture; }
        }

        public static class Parameter
        {
            public static string AllLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(All)"); } }
            public static string ApplyParameters { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Apply Parameters"); } }
            public static string FalseLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No"); } }
            public static string InvalidValueFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value \"{0}\" is not a valid {1} value."); } }
            public static string NullLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Null"); } }
            public static string NoneLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(None)"); } }
            public static string ParametersHeader { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Parameters"); } }
            public static string SelectAllLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(Select All)"); } }
            public static string SelectValue { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "<Select a Value>"); } }
            public static string TrueLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Yes"); } }
            public static string ValueNotSpecified { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The value is not specified."); } }
        }

        public static class ZoomDialog
        {
            public static string DialogCaption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom"); } }
            public static string AutoZoomGroupBox { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Auto Zoom"); } }
            public static string ActualSizeOption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "100%"); } }
            public static string PageWidthOption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Width"); } }
            public static string WholePageOption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Whole Page"); } }
            public static string CustomZoomOption { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Custom"); } }
            public static string ZoomLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Zoom %"); } }
            public static string WideLayoutCheck { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Wide Layout"); } }
            public static string FacingPagesCheck { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Facing Pages"); } }
            public static string ContinuousCheck { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Continuous"); } }
            public static string PageColumnsLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Columns"); } }
            public static string PageRowsLabel { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Page Rows"); } }
            public static string NoRotationItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No Rotation"); } }
            public static string Rotate90ClockwiseItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate 90° Clockwise"); } }
            public static string Rotate90CounterClockwiseItem { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate 90° Counter-Clockwise"); } }
            public static string Rotate180Item { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Rotate 180°"); } }
            public static string CloseButton { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Close"); } }
        }

        public static class Misc
        {
            public static string Export { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Export"); } }
            public static string ExportingFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Exporting {0}..."); } }
            public static string ExportedFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "The document was saved to {0}."); } }
            public static string ErrorFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error: {0}"); } }
            public static string ErrorMessageTitle { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Error"); } }
            public static string NoMatchesFound { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "No matches found."); } }
            public static string PageLoadingFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Loading page {0}..."); } }
            public static string PrintJobNameFmt { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "{0}"); } }
            public static string PrintingRequiresDirect2D11 { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Printing requires Direct2D 1.1."); } }
            public static string ReadyStatus { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Ready"); } }
            public static string RequiresWindows7PlatformUpdate { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Direct2D 1.1 is not available: the Platform Update for Windows 7 is required."); } }
            public static string Searching { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Searching..."); } }
        }

        public static class DesignTime
        {
            public static string AboutC1FlexViewer { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "About C1FlexViewer"); } }
            public static string Localize { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Localize..."); } }
            public static string None { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(none)"); } }
            public static string Unknown { get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "(unknown)"); } }
        }
    }
}
