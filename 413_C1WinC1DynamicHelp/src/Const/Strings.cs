/*
 * Supplies the user-facing messages, captions and designer descriptions as static read-only
 * fields. Each value is the English text passed once through LocalizedText.GetText when the class
 * is first used, so other code reads whatever text that call returns. Some entries are format
 * strings that the caller completes with an argument.
 */
namespace C1.Win.C1DynamicHelp.Const
{
    using C1.Util.Localization;

    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class Strings
    {
        internal static readonly string DifferentReferences = LocalizedText.GetText("uiElement and info.UIElement must be the same object");
        internal static readonly string NoSuchContextID = LocalizedText.GetText("Specified context id does not exist");
        /// <summary>
        /// A format string with one {0} placeholder, so callers must pass one argument when
        /// formatting it.
        /// </summary>
        internal static readonly string HelpSourcePropertyEmpty = LocalizedText.GetText("HelpSource property of the control {0} is empty.");
        internal static readonly string C1DynamicHelp = LocalizedText.GetText("C1DynamicHelp");
        internal static readonly string PropertyCanBeAssignedOnce = LocalizedText.GetText("Control property can be assigned only once");

        /// <summary>
        /// Filter-style text made of alternating label and pattern parts split by '|', three pairs
        /// here; a translation that drops or adds a '|' breaks the pairing.
        /// </summary>
        internal static readonly string HelpFilesMask = LocalizedText.GetText("HTML Help files (*.chm)|*.chm|NetHelp files (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*");
        internal static readonly string HelpSourceDesc = LocalizedText.GetText("Sets the location of the help source, such as the name of a .chm file.");
        internal static readonly string DefaultTriggerDesc = LocalizedText.GetText("Sets the default HelpTopicTrigger value for the C1DynamicHelp control.");

        internal static readonly string NoMatchingProperty = LocalizedText.GetText("Matching property not found.");
        /// <summary>
        /// This and the next entry each hold one {0} placeholder, for an event name and a property
        /// name.
        /// </summary>
        internal static readonly string EventNotSupported = LocalizedText.GetText("Event {0} is not valid for this control.");
        internal static readonly string PropertyNotSupported = LocalizedText.GetText("The C1DynamicHelp control does not support the {0} property.");
        internal static readonly string AboutBox = LocalizedText.GetText("About C1DynamicHelp");
    }
}
