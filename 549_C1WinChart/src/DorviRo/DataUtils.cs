using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DorviRo
{
    /// <summary>
    /// Value helpers of the chart engine: which numbers can be plotted, reading a named property of a data item,
    /// turning values into doubles and dates into OLE automation dates, the data extent of a series. Written from
    /// its callers.
    /// </summary>
    internal static class DataUtils
    {
        public static bool IsValid(double v)
        {
            return !double.IsNaN(v) && !double.IsInfinity(v);
        }

        public static bool IsValid(double x, double y)
        {
            return IsValid(x) && IsValid(y);
        }

        /// <summary>
        /// The value of the item's property (or data row column) of that name; null for none.
        /// </summary>
        public static object GetValue(object item, string name)
        {
            if (item == null || string.IsNullOrEmpty(name))
                return null;
            var pd = TypeDescriptor.GetProperties(item).Find(name, true);
            return pd != null ? pd.GetValue(item) : null;
        }

        /// <summary>
        /// A number, a date (as an OLE automation date) or a numeric text as a double; NaN otherwise.
        /// </summary>
        public static double ToDouble(object value)
        {
            if (value == null || value is DBNull)
                return double.NaN;
            if (value is DateTime)
                return ToOADate((DateTime)value);
            if (value is IConvertible && !(value is string))
            {
                try
                {
                    return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (InvalidCastException)
                {
                    return double.NaN;
                }
            }
            double d;
            return double.TryParse(value.ToString(), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.CurrentCulture, out d) ? d : double.NaN;
        }

        /// <summary>
        /// The property names of a binding list ("Y,X" or "High,Low,Open,Close"), trimmed, empty names kept in
        /// their places.
        /// </summary>
        public static string[] SplitBindings(string bindings)
        {
            var names = (bindings ?? "").Split(',');
            for (int i = 0; i < names.Length; i++)
                names[i] = names[i].Trim();
            return names;
        }

        public static double ToOADate(DateTime date)
        {
            return date.ToOADate();
        }

        /// <summary>
        /// The extent of a series' values (X from GetValues(1), else the point indexes; Y from GetValues(0)) as the
        /// series reports it (it may widen it, as error bars do); _Rect.Empty when it has no values.
        /// </summary>
        public static _Rect GetDataRect(ISeries series)
        {
            var ys = series.GetValues(0);
            if (ys == null || ys.Length == 0)
                return _Rect.Empty;
            var xs = series.GetValues(1);
            double xmin = double.NaN, xmax = double.NaN, ymin = double.NaN, ymax = double.NaN;
            for (int i = 0; i < ys.Length; i++)
            {
                double x = xs != null && i < xs.Length ? xs[i] : i, y = ys[i];
                if (!IsValid(x, y))
                    continue;
                if (double.IsNaN(xmin) || x < xmin) xmin = x;
                if (double.IsNaN(xmax) || x > xmax) xmax = x;
                if (double.IsNaN(ymin) || y < ymin) ymin = y;
                if (double.IsNaN(ymax) || y > ymax) ymax = y;
            }
            if (double.IsNaN(xmin))
                return _Rect.Empty;
            var rect = new _Rect(xmin, ymin, xmax - xmin, ymax - ymin);
            var r = series.GetDataRect(rect);
            return r.HasValue ? r.Value : rect;
        }
    }
}
