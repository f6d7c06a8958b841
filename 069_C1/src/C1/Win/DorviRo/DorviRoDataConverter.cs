// Written from its callers (ChartDataArray, ChartData, ChartDataSeries, ChartAxis, ValueLabel, the data editors), in
// no part: converts the chart's data values between the double the series store and the external types (numbers,
// dates, strings, arrays of them). The hole (a missing point) is stored as (double)float.MaxValue.
using System;
using System.Globalization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Converts one data value, or an array of them, to and from the double form the chart stores.
	/// </summary>
	internal class DorviRoDataConverter
	{
		private object value;

		internal DorviRoDataConverter(object value)
		{
			this.value = value;
		}

		internal void SetValue(object value)
		{
			this.value = value;
		}

		/// <summary>The value as a double (dates as OLE automation dates).</summary>
		internal double DoubleVal
		{
			get { return ToDouble(value, true, true); }
		}

		/// <summary>The value as an array of doubles (a single value gives one element).</summary>
		internal double[] DoubleValArray
		{
			get
			{
				Array arr = value as Array;
				if (arr == null)
					return new double[] { DoubleVal };
				double[] result = new double[arr.Length];
				int i = 0;
				foreach (object o in arr)
					result[i++] = ToDouble(o, true, true);
				return result;
			}
		}

		// The value in the data editor's column types; numbers beyond a type's range (the hole among them) saturate
		// to its limits.
		internal float FloatVal
		{
			get { return ToSingle(DoubleVal, true, false); }
		}

		internal int IntVal
		{
			get { return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, DoubleVal)); }
		}

		internal short Int16Val
		{
			get { return (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, DoubleVal)); }
		}

		internal long Int64Val
		{
			get
			{
				double d = DoubleVal;
				return d >= long.MaxValue ? long.MaxValue : d <= long.MinValue ? long.MinValue : (long)d;
			}
		}

		internal decimal DecimalVal
		{
			get
			{
				double d = DoubleVal;
				return d >= (double)decimal.MaxValue ? decimal.MaxValue : d <= (double)decimal.MinValue ? decimal.MinValue : (decimal)d;
			}
		}

		internal DateTime DateVal
		{
			get
			{
				if (value is DateTime)
					return (DateTime)value;
				double d = DoubleVal;
				if (d < -657435.0 || d > 2958465.99999999)
					return DateTime.MaxValue;
				return DateTime.FromOADate(d);
			}
		}

		/// <summary>
		/// The value (or each element of an array value) converted to the type t, or to the element type of an
		/// array type t.
		/// </summary>
		internal object ConvertTo(Type t)
		{
			Array arr = value as Array;
			if (arr != null)
			{
				Type et = t.IsArray ? t.GetElementType() : t;
				Array result = Array.CreateInstance(et, arr.Length);
				int i = 0;
				foreach (object o in arr)
					result.SetValue(FromDouble(ToDouble(o, true, true), et), i++);
				return result;
			}
			return FromDouble(DoubleVal, t.IsArray ? t.GetElementType() : t);
		}

		private static object FromDouble(double d, Type t)
		{
			if (t == typeof(double) || t == typeof(object))
				return d;
			if (t == typeof(DateTime))
			{
				if (d < -657435.0 || d > 2958465.99999999)
					return DateTime.MaxValue;
				return DateTime.FromOADate(d);
			}
			if (t == typeof(float))
				return ToSingle(d, true, false);
			if (t == typeof(string))
				return d.ToString(CultureInfo.CurrentCulture);
			if (t == typeof(System.Drawing.PointF))
				return new System.Drawing.PointF(ToSingle(d, true, false), 0f);
			return Convert.ChangeType(d, t, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// A value as a double: numbers as they are, dates as OLE automation dates, strings parsed when parseStrings;
		/// null, DBNull and what does not convert give the hole when holeIfInvalid, else 0.
		/// </summary>
		internal static double ToDouble(object o, bool holeIfInvalid, bool parseStrings)
		{
			double invalid = holeIfInvalid ? (double)float.MaxValue : 0.0;
			if (o == null || o is DBNull)
				return invalid;
			if (o is double)
				return (double)o;
			if (o is float)
				return ToDouble((float)o, holeIfInvalid, parseStrings);
			if (o is DateTime)
				return ((DateTime)o).ToOADate();
			if (o is TimeSpan)
				return ((TimeSpan)o).TotalDays;
			string s = o as string;
			if (s != null)
			{
				double d;
				if (parseStrings && double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out d))
					return d;
				DateTime dt;
				if (parseStrings && DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
					return dt.ToOADate();
				return invalid;
			}
			if (o is IConvertible)
			{
				try { return Convert.ToDouble(o, CultureInfo.CurrentCulture); }
				catch (InvalidCastException) { return invalid; }
				catch (FormatException) { return invalid; }
			}
			return invalid;
		}

		/// <summary>A float as a double; the float hole (float.MaxValue) stays the hole.</summary>
		internal static double ToDouble(float f, bool keepHole, bool unused)
		{
			if (keepHole && f == float.MaxValue)
				return (double)float.MaxValue;
			return (double)f;
		}

		/// <summary>A double as a float, saturated to the float range when saturate (the hole stays the hole).</summary>
		internal static float ToSingle(double d, bool saturate, bool unused)
		{
			if (saturate)
			{
				if (d >= float.MaxValue)
					return float.MaxValue;
				if (d <= -float.MaxValue)
					return -float.MaxValue;
			}
			return (float)d;
		}

		internal static float ToFloat(double d, bool saturate, bool unused)
		{
			return ToSingle(d, saturate, unused);
		}
	}
}
