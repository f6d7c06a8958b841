using System;

namespace C1.WPF.DataFilter
{
    internal static class ValueConverter
    {
#if NET6_0_OR_GREATER
        internal static DateOnly? ToDateOnly(DateTime? value)
        {
            if (!value.HasValue)
                return null;

            // The time of day is dropped.
            return DateOnly.FromDateTime(value.Value);
        }
#endif

#if NET6_0_OR_GREATER
        internal static DateTime? ToDateTime(DateOnly? value)
        {
            if (!value.HasValue)
                return null;

            // The result is midnight, with Kind Unspecified.
            return value.Value.ToDateTime(TimeOnly.MinValue);
        }
#endif

#if NET6_0_OR_GREATER
        internal static DateTime? ToDateTime(TimeOnly? value, DateOnly dateOnly)
        {
            if (!value.HasValue)
                return null;

            return dateOnly.ToDateTime(value.Value);
        }
#endif

#if NET6_0_OR_GREATER
        internal static TimeSpan? ToTimeSpan(TimeOnly? value)
        {
            if (!value.HasValue)
                return null;

            return value.Value.ToTimeSpan();
        }
#endif

#if NET6_0_OR_GREATER
        internal static TimeOnly? ToTimeOnly(TimeSpan? value)
        {
            if (!value.HasValue)
                return null;

            // Throws if the span is negative or is one day or longer.
            return TimeOnly.FromTimeSpan(value.Value);
        }
#endif

#if NET6_0_OR_GREATER
        internal static TimeOnly? ToTimeOnly(DateTime? value)
        {
            if (!value.HasValue)
                return null;

            return TimeOnly.FromDateTime(value.Value);
        }
#endif

        internal static DateTimeOffset? ToDateTimeOffset(DateTime? value, TimeSpan offset)
        {
            if (!value.HasValue)
                return null;

            // Using ticks keeps the clock reading and ignores Kind, e.g. 10:00 with +02:00 gives
            // 10:00+02:00. It also avoids the exception the DateTime constructor throws for a UTC
            // value with a nonzero offset. The offset must be whole minutes, within ±14 hours.
            return new DateTimeOffset(value.Value.Ticks, offset);
        }

        internal static DateTime? ToDateTime(object o)
        {
            if (o is DateTime dt)
                return dt;

            // String parsing here and below uses the current culture.
            if (o is string str && DateTime.TryParse(str, out var dtParsed))
                return dtParsed;

            return null;
        }

        internal static DateTimeOffset? ToDateTimeOffset(object o)
        {
            if (o is DateTimeOffset dto)
                return dto;

            if (o is string str && DateTimeOffset.TryParse(str, out var dtoParsed))
                return dtoParsed;

            return null;
        }

#if NET6_0_OR_GREATER
        internal static DateOnly? ToDateOnly(object o)
        {
            if (o is DateOnly dto)
                return dto;

            if (o is string str && DateOnly.TryParse(str, out var dtoParsed))
                return dtoParsed;

            return null;
        }
#endif

        /// <summary>
        /// Only a boxed double or a parsable string converts; a boxed int gives NaN. Callers must
        /// test with double.IsNaN, because NaN compares unequal to everything.
        /// </summary>
        internal static double ToDouble(object o)
        {
            if (o is double d)
                return d;

            if (o is string str && double.TryParse(str, out var dbParsed))
                return dbParsed;

            return double.NaN;
        }

#if NET6_0_OR_GREATER
        internal static TimeOnly? ToTimeOnly(object o)
        {
            if (o is TimeOnly t)
                return t;

            if (o is string str && TimeOnly.TryParse(str, out var targetTime))
                return targetTime;

            return null;
        }
#endif

        internal static TimeSpan? ToTimeSpan(object o)
        {
            if (o is TimeSpan ts)
                return ts;

            if (o is string str && TimeSpan.TryParse(str, out var tsParsed))
                return tsParsed;

            return null;
        }
    }
}
