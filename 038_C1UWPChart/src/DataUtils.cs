using System;
using System.Reflection;

namespace C1.UWP.Chart
{
    internal class DataUtils
    {
        #region validation

        public static bool IsValid(double value)
        {
            return !double.IsNaN(value) && !double.IsInfinity(value);
        }

        public static bool IsValid(double value1, double value2)
        {
            return IsValid(value1) && IsValid(value2);
        }
        #endregion

        #region double <=> date conversions

        public static double ToOADate(DateTime date)
        {
            return TicksToOADate(date.Ticks);
        }

        public static DateTime FromOADate(double val)
        {
            long ticks = DoubleDateToTicks(val);
            return new DateTime(ticks);
        }

        // code from ReferenceSource DateTime class
        // http://referencesource.microsoft.com/#mscorlib/system/datetime.cs,75c2b01e6a0c09be

        private static double TicksToOADate(long value)
        {
            // A tick count of zero, DateTime.MinValue, maps straight to 0.0.
            if (value == 0L)
            {
                return 0.0;
            }
            // Tick counts below one day (864000000000 ticks, which is 86,400,000 ms times 10,000)
            // are taken as a bare time of day and moved onto OA day zero. For example, 6 hours is
            // 216000000000 ticks and ends as 0.25.
            if (value < 864000000000L)
            {
                value += 599264352000000000L;
            }
            if (value < 31241376000000000L)
            {
                throw new OverflowException("Arg_OleAutDateInvalid");
            }
            long milliseconds = (value - 599264352000000000L) / 10000L;
            // Before OA day zero the time of day is kept positive. For example, -0.75 day
            // (-64,800,000 ms) has msIntoDay -64,800,000, so 43,200,000 is subtracted. That gives
            // -108,000,000 ms, which returns -1.25, meaning day -1 plus a quarter day.
            if (milliseconds < 0L)
            {
                long msIntoDay = milliseconds % 86400000L;
                if (msIntoDay != 0L)
                {
                    milliseconds -= (86400000L + msIntoDay) * 2L;
                }
            }
            return (double)milliseconds / 86400000.0;
        }

        internal static long DoubleDateToTicks(double value)
        {
            if (value >= 2958466.0 || value <= -657435.0)
            {
                throw new ArgumentException("Arg_OleAutDateInvalid");
            }
            // Adding 0.5, or subtracting it for negative values, before the cast rounds to the
            // nearest millisecond away from zero instead of truncating.
            long milliseconds = (long)(value * 86400000.0 + ((value >= 0.0) ? 0.5 : -0.5));
            // Reverses the negative-date encoding of TicksToOADate. For -1.25, the -108,000,000 ms
            // has remainder -21,600,000, so 43,200,000 is added back, leaving -64,800,000 ms.
            if (milliseconds < 0L)
            {
                milliseconds -= milliseconds % 86400000L * 2L;
            }
            milliseconds += 59926435200000L;
            // The shifted count must lie in [0, 315537897600000) or an ArgumentException is
            // thrown, so FromOADate never receives a negative tick count.
            if (milliseconds < 0L || milliseconds >= 315537897600000L)
            {
                throw new ArgumentException("Arg_OleAutDateScale");
            }
            return milliseconds * 10000L;
        }

        #endregion

        /// <summary>
        /// Returns the bounding box of a series' finite values, with GetValues(0) as Y and
        /// GetValues(1) as X. Each coordinate is checked on its own, so an X can count even when
        /// its Y is NaN. Without X values the X range is the index range, so 5 points give X from 0
        /// to 4. If Y values are null or none are finite, _Rect.Empty is returned.
        /// </summary>
        public static _Rect GetDataRect(IChartSeries ser)
        {
            var yVal = ser.GetValues(0);
            var xVal = ser.GetValues(1);
            if (yVal != null)
            {
                double xmin = double.NaN, xmax = double.NaN;
                double ymin = double.NaN, ymax = double.NaN;
                int cnt = yVal.Length;
                for (int i = 0; i < cnt; i++)
                {
                    double y = yVal[i];
                    if (IsValid(y))
                    {
                        if (double.IsNaN(ymin))
                            ymin = ymax = y;
                        else if (y < ymin)
                            ymin = y;
                        else if (y > ymax)
                            ymax = y;
                    }
                    if (xVal != null)
                    {
                        // xVal is read at every Y index, so the X array must be at least as long
                        // as the Y array.
                        double x = xVal[i];
                        if (IsValid(x))
                        {
                            if (double.IsNaN(xmin))
                                xmin = xmax = x;
                            else if (x < xmin)
                                xmin = x;
                            else if (x > xmax)
                                xmax = x;
                        }
                    }
                }
                if (xVal == null)
                {
                    xmin = 0;
                    xmax = cnt - 1;
                }
                if (!double.IsNaN(ymin))
                    return new _Rect(xmin, ymin, xmax - xmin, ymax - ymin);
            }
            return _Rect.Empty;
        }

        /// <summary>
        /// Looks up a property declared directly on the object's runtime type, so properties that
        /// are only inherited are not found. Returns null when no such property exists.
        /// </summary>
        public static object GetValue(object obj, string propertyName)
        {
            object ret = null;
            var prop = obj.GetType().GetTypeInfo().GetDeclaredProperty(propertyName);
            if (prop != null)
            {
                ret = prop.GetValue(obj, null);
            }
            return ret;
        }

        /// <summary>
        /// Converts object value to double type.
        /// </summary>
        /// <remarks>If <param name="obj"></param> cannot be converted, the Double.NaN value is returned.</remarks>
        /// <param name="obj">Object to convert to double</param>
        /// <returns>Value of double type.</returns>
        public static double ToDouble(object obj)
        {
            double val = double.NaN;
            if (obj is double)
            {
                val = (double)obj;
            }
            if (obj is DateTime)
            {
                val = ToOADate((DateTime)obj);
            }
            else if (obj is string)
            {
                double d;
                // Parses with the current culture; text that fails to parse leaves val as NaN.
                if (double.TryParse((string)obj, out d))
                {
                    val = d;
                }
            }
            else if (obj == null)
            {
                val = double.NaN;
            }
            else
            {
                try
                {

                    val = Convert.ToDouble(obj);
                }
                catch
                {
                    val = double.NaN;
                }
            }
            return val;
        }
    }
}
