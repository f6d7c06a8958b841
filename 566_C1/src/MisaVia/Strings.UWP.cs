// The strings that the data-layer files shared with the Windows Forms scheduler (115_C1's CalendarInfo and
// ICalPattern, 114_C1's Appointment, linked into this project) read from C1.Win.MisaVia.Localization.Strings.
// On UWP the same texts live in the schedule's resources (C1.Silverlight.Schedule.Resources): this class hands
// each name those files use on to them.
using System.Globalization;
using C1.Silverlight.Schedule.Resources;

namespace C1.Win.MisaVia.Localization
{
    internal static class Strings
    {
        internal static class TimeSpanStrings
        {
            public static string OneHour { get { return MisaVia_TimeStrings.OneHour; } }
            public static string NHours { get { return MisaVia_TimeStrings.NHours; } }
            public static string NMinutes { get { return MisaVia_TimeStrings.NMinutes; } }
        }

        internal static class Labels
        {
            public static string Item(string key, CultureInfo culture)
            {
                return MisaVia_Labels.ResourceManager.GetString(key, culture);
            }
        }

        internal static class MisaVia
        {
            internal static class Strings
            {
                public static string Item(string key, CultureInfo culture)
                {
                    return MisaVia_MiscStrings.ResourceManager.GetString(key, culture);
                }
            }

            internal static class Exceptions
            {
                public static string StartEndValidationFailed { get { return MisaVia_Exceptions.StartEndValidationFailed; } }
                // the UWP resources hold no such entry: their lookup gives the key back
                public static string ValueLessThan1 { get { return Item("ValueLessThan1", null); } }

                public static string Item(string key, CultureInfo culture)
                {
                    return MisaVia_Exceptions.ResourceManager.GetString(key, culture);
                }
            }
        }
    }
}

namespace C1.Win.MisaVia.Localization
{
    // The category and description attributes that those files put on their properties, as the UWP
    // schedule's own (C1.Util.Localization) give them.
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1CategoryAttribute : global::C1.Util.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName) : base(categoryName) { }
    }

    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1DescriptionAttribute : global::C1.Util.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description) : base(key, description) { }
    }
}
