/*
 * Collects the messages, captions and property descriptions shown to users as static read-only
 * strings, each run through LocalizedText.GetText once when the class is first touched, so readers
 * get text that is already translated.
 */
using C1.Util.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.C1DynamicHelp.Const
{
	// Localized UI strings for C1DynamicHelp

	[DoNotObfuscateType]
	static class UiStrings
	{
		internal static readonly string UIElementMismatchMessage = LocalizedText.GetText("uiElement and info.UIElement must be the same object");

		internal static readonly string ContextIdNotFoundMessage = LocalizedText.GetText("Specified context id does not exist");

		/// <summary>
		/// Composite format string: {0} takes the control's name, which the topic selector fills in
		/// with string.Format before showing it in an error box.
		/// </summary>
		internal static readonly string HelpSourceEmptyMessage = LocalizedText.GetText("HelpSource property of the control {0} is empty.");

		internal static readonly string AppTitle = LocalizedText.GetText("C1DynamicHelp");

		internal static readonly string ControlAssignedOnceMessage = LocalizedText.GetText("Control property can be assigned only once");
		
		/// <summary>
		/// Pipe-separated pairs of description and pattern, in the form a file dialog Filter
		/// expects: help files, web pages, then all files.
		/// </summary>
		internal static readonly string HelpFileFilter = LocalizedText.GetText("HTML Help files (*.chm)|*.chm|NetHelp files (*.htm;*.html)|*.htm;*.html|All files(*.*)|*.*");

	    internal static readonly string HelpSourceDescription = LocalizedText.GetText("Sets the location of the help source, such as the name of a .chm file.");

		internal static readonly string HelpTopicTriggerDescription = LocalizedText.GetText("Sets the default HelpTopicTrigger value for the C1DynamicHelp control.");
		
		internal static readonly string MatchingPropertyNotFoundMessage = LocalizedText.GetText("Matching property not found.");

		internal static readonly string EventNotValidMessage = LocalizedText.GetText("Event {0} is not valid for this control.");

		internal static readonly string PropertyNotSupportedMessage = LocalizedText.GetText("The C1DynamicHelp control does not support the {0} property.");
        
        internal static readonly string AboutTitle = LocalizedText.GetText("About C1DynamicHelp");
	}

}
