namespace C1.Xaml.Ssrs
{
	using System.Reflection;

	/// <summary>
	///   A strongly-typed class, for looking up localized strings.
	/// </summary>
	internal static class Strings
	{
		private class MethodBase
		{
			public static MethodBase GetCurrentMethod()
			{
				return null;
			}
		}

		private static class StringsManager
		{
			public static string GetString(MethodBase method, string defaultValue)
			{
				return defaultValue;
			}
		}

		public static class ReportConnection
		{
			public static string InvalidValue
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid value.");
				}
			}
		}

		public static class RplReader
		{
			public static string UnsupportedRPLVersion
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unsupported RPL version {0}.");
				}
			}
			public static string InvalidRplRecord
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid {0} record.");
				}
			}
			public static string InvalidRplSize
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Invalid RplSize: [{0}].");
				}
			}
			public static string InvalidChildRecord
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unsupported child record [0x{0:X2}].");
				}
			}
			public static string UnexpectedRecord
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Unexpected record [0x{0:X2}], one of following records expected: [{1}].");
				}
			}
			public static string InvalidStreamPrefix
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RPL stream should start with \"{0}\" prefix.");
				}
			}
			public static string ReportRecNotFound
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "Report record not found.");
				}
			}
			public static string ReportPropertiesRecNotFound
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "ReportProperties record not found.");
				}
			}
			public static string ValueNotExists
			{
				get
				{
					return StringsManager.GetString(MethodBase.GetCurrentMethod(), "RPL record [{0}] has no value with code [0x{1:X2}].");
				}
			}
		}
	}
}
