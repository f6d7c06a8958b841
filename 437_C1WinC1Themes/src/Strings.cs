// Written for this build from its callers (C1Theme, ThemeItem, C1ThemeController, the serializer, Utils,
// ThemeBlend and the localized attributes, which take typeof(Strings)): the library's messages, in English.
namespace C1.Win.C1Themes
{
	internal static class Strings
	{
		public static string InvalidReference { get { return "Can't set 'ref' of {0} to {1}"; } }
		public static string ItemNameCanNotBeChanged { get { return "Unable to change the name of the item '{0}' because it is fixed."; } }
		public static string ItemAlreadyExists { get { return "An item named '{0}' already exists in '{1}'."; } }
		public static string ValueNotExists { get { return "No value: {0}"; } }
		public static string InvalidThemeVersion { get { return "Invalid theme version: '{0}'."; } }
		public static string CanNotLoadBuiltinTheme { get { return "Can not load the built-in theme '{0}': {1} ({2})"; } }
		public static string Null { get { return "null"; } }
		public static string Error { get { return "Error"; } }

		internal static class C1Theme
		{
			public static string InvalidBlend { get { return "The blend is invalid."; } }
		}

		internal static class C1ThemeController
		{
			public static string ApplicationThemeInvalid { get { return "The application theme '{0}' can not be used: {1}"; } }
			public static string ApplicationThemeCanNotBeDefault { get { return "The application theme can not be '(default)'."; } }
			public static string ThemeNotFound { get { return "Theme '{0}' is not found."; } }
			public static string ThemeNameIsEmpty { get { return "The theme has no name."; } }
			public static string ThemeAlreadyRegistered { get { return "Theme '{0}' is already registered."; } }
			public static string ThemeIsUsed { get { return "Theme '{0}' is in use."; } }
			public static string NewerC1ThemesVersionRequired { get { return "{0} requires a newer version of the themes library than {1} (built for {2})."; } }
			public static string OldestC1ThemesVersionRequired { get { return "{0} is built for an older version of the themes library than {1}: update {2} (version {3})."; } }
		}

		internal static class Utils
		{
			public static string XmlPositionMask1 { get { return "(line {0}, position {1}, element '{2}')"; } }
			public static string XmlPositionMask2 { get { return "(element '{0}')"; } }
		}
	}
}
