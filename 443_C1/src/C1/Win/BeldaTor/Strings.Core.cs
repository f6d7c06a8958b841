// Written from the callers (443's LineDef, Attributes' Borders and the serialization readers, Unit.cs, 078's
// DictionaryItem, C1PageSettings.cs): the messages of the library's core that Strings.cs lacks, looked up through
// the localization's StringsManager as Strings.cs does.
using System.Reflection;
using C1.Win.Localization;

namespace C1.Win.BeldaTor
{
	internal static partial class Strings
	{
		/// <summary>{0} is the input string, {1} the target type name.</summary>
		public static string InvalidString
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "String [{0}] does not represent an instance of type [{1}]."); }
		}

		/// <summary>{0} is the type of the item.</summary>
		public static string NameCantBeNullOrEmpty
		{
			get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Name of [{0}] can't be null or empty."); }
		}

		public static class LineDef
		{
			public static class Errors
			{
				/// <summary>{0} is the width given.</summary>
				public static string WidthNotAbs
				{
					get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Line width is specified as [{0}] while it must be specified in absolute units."); }
				}
			}
		}

		public static class C1PageSettings
		{
			public static class Errors
			{
				/// <summary>{0} is the paper.</summary>
				public static string InvalidPaperSize
				{
					get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid paper size with code {0}."); }
				}

				/// <summary>{0} is the size given.</summary>
				public static string InvalidSize
				{
					get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Size in C1PageSettings can't be specified as [{0}], it should be specified in absolute units."); }
				}

				/// <summary>{0} is the margin given.</summary>
				public static string InvalidMarginSize
				{
					get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Size of margin in C1PageSettings can't be specified as [{0}], it should be specified in absolute units."); }
				}
			}
		}

		public static class Style
		{
			public static class Errors
			{
				/// <summary>{0} is the radius given.</summary>
				public static string RadiusNotAbs
				{
					get { return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RadiusX or RadiusY is specified as [{0}] while it must be specified in absolute units."); }
				}
			}
		}
	}
}
