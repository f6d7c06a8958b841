// The design-time strings of the calendar's smart tag and designer verbs, which no part holds: written
// from their callers (C1CalendarViewActionList, C1CalendarViewDesigner) as Strings.cs beside it reads
// its strings: each by the property it sits in, with its English text.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.Calendar.Localization
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	internal static class DesignStrings
	{
		public static string Behavior => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Behavior");
		public static string Appearance => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Appearance");
		public static string Information => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Information");
		public static string MaxSelectionCount => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Max Selection Count");
		public static string MaxSelectionCountDescription => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The maximum number of days that can be selected.");
		public static string CalendarDimensions => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Calendar Dimensions");
		public static string CalendarDimensionsDescription => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The number of months shown.");
		public static string MaxColumns => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Max Columns");
		public static string MaxColumnsDescription => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "The maximum number of months in a row.");
		public static string StrAboutVerbCaption => StringsManager.GetString(MethodInfo.GetCurrentMethod(), "About {0}");
	}
}
