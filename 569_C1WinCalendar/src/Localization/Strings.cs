/*
 * Supplies the calendar's localized message and UI strings. Each getter passes its own accessor,
 * obtained with MethodInfo.GetCurrentMethod, to StringsManager.GetString together with the English
 * text, so the lookup is keyed on the getter and renaming a property changes its key. Strings are
 * grouped into nested classes for error messages and calendar UI captions.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace C1.Win.Calendar.Localization
{
	using C1.Win.Localization;

    
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	public static class Strings
	{
		/// <summary>
		/// Static and settable from outside; nothing in this class assigns an initial value.
		/// </summary>
		private static ResourceManager s_ResourceManager;
		public static ResourceManager ResourceManager
		{
			get
			{
				return s_ResourceManager;
			}
			set
			{
				s_ResourceManager = value;
			}
		}

		/// <summary>
		/// Reads CultureInfo.CurrentUICulture on each access instead of caching it, so it follows
		/// thread culture changes.
		/// </summary>
		public static System.Globalization.CultureInfo UICulture
		{
			get
			{
				return CultureInfo.CurrentUICulture;
			}
		}

		public static class Errors
		{
			public static string NoCalendarViewInXml
			{
				get
				{
					// Inside a property getter, GetCurrentMethod returns the get accessor, which
					// becomes the lookup key for this text.
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Cannot find 'C1CalendarView' node in Xml document.");
				}
			}

			public static string NoEra
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "There is no such era in the array or it is empty!");
				}
			}

			public static string InvalidYearValue
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Invalid year value!");
				}
			}


			public static string UnsupportedDate
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unsupported date!");
				}
			}

			public static string IncorrectDayOfWeekValue
			{
				get
				{
					// The text begins with " - " because it is appended after the offending value.
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), " - incorrect DayOfWeek value!");
				}
			}

			public static string CaptionValidationError
			{
				get
				{
					// CaptionValidationException places this text before its own message with no
					// separator.
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Validation error in CaptionFormat!");
				}
			}

			public static string DuplicateMonthFormat
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Duplicate entry of month format in string!");
				}
			}

			public static string DuplicateGunnemFormat
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Duplicate entry of gunnem format('E') in string!");
				}
			}

			public static string DuplicateYearFormat
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Duplicate entry of year format in string!");
				}
			}

			public static string DuplicateEraFormat
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Duplicate entry of era format in string!");
				}
			}

			public static string UnknownDayState
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unknown day state!");
				}
			}

			public static string UnknownStyleName
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "Unknown day style name!");
				}
			}
		}

		public static class CalendarUIStrings
		{
			public static string Today
			{
				get
				{
					// The ampersand marks T as the keyboard mnemonic when the text is shown on a
					// button or menu item.
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Today");
				}
			}

			public static string Clear
			{
				get
				{
					return StringsManager.GetString(MethodInfo.GetCurrentMethod(), "&Clear");
				}
			}
		}
	}

}
