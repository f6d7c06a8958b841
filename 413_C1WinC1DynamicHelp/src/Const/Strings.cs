namespace C1.Win.C1DynamicHelp.Const
{
    using C1.Util.Localization;

    [System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal static class Strings
    {
        /// <summary>
        /// Each lookup runs once, when the class is first used, so a later change of UI culture
        /// does not alter these values.
        /// </summary>
        internal static readonly string DifferentReferences = C1Localizer.GetString("uiElement and info.UIElement must be the same object");
        internal static readonly string NoSuchContextID = C1Localizer.GetString("Specified context id does not exist");
        /// <summary>
        /// Contains a {0} placeholder, so it must be formatted with one argument before display.
        /// </summary>
        internal static readonly string HelpSourcePropertyEmpty = C1Localizer.GetString("HelpSource property of the control {0} is empty.");
        internal static readonly string C1DynamicHelp = C1Localizer.GetString("C1DynamicHelp");
        internal static readonly string PropertyCanBeAssignedOnce = C1Localizer.GetString("Control property can be assigned only once");

        /// <summary>
        /// File dialog filter: description|pattern pairs separated by '|', with ';' between
        /// patterns in one entry; translations must keep the separators and patterns.
        /// </summary>
        internal static readonly string HelpFilesMask = C1Localizer.GetString("HTML Help files (*.chm)|*.chm|NetHelp files (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*");
        internal static readonly string HelpSourceDesc = C1Localizer.GetString("Sets the location of the help source, such as the name of a .chm file.");
        internal static readonly string DefaultTriggerDesc = C1Localizer.GetString("Sets the default HelpTopicTrigger value for the C1DynamicHelp control.");

        internal static readonly string NoMatchingProperty = C1Localizer.GetString("Matching property not found.");
        internal static readonly string EventNotSupported = C1Localizer.GetString("Event {0} is not valid for this control.");
        internal static readonly string PropertyNotSupported = C1Localizer.GetString("The C1DynamicHelp control does not support the {0} property.");
        internal static readonly string AboutBox = C1Localizer.GetString("About C1DynamicHelp");
    }
}
