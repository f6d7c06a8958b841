/*
 * Helpers that turn chart data into numbers and bounds: checks on doubles, OLE Automation date
 * conversion, a bounding rectangle for a series' two value arrays, property lookup by name, and a
 * loose conversion of any object to double in which anything that cannot be converted becomes NaN.
 */
using System;

namespace C1.Android.Chart
{
  class DataUtils
  {
    /// <summary>
    /// A value counts as valid only when it is neither NaN nor positive or negative infinity.
    /// </summary>
    public static bool IsValid(double value)
    {
      return !double.IsNaN(value) && !double.IsInfinity(value);
    }

    public static bool IsValid(double value1, double value2)
    {
      return !double.IsNaN(value1) && !double.IsInfinity(value1) && !double.IsNaN(value2) && !double.IsInfinity(value2);
    }

    public static double ToOADate(DateTime date)
    {
      return date.ToOADate();
    }

    public static DateTime FromOADate(double val)
    {
      return DateTime.FromOADate(val);
    }

    /// <summary>
    /// Builds the data bounds in one pass. The range of the values from GetValues(0) becomes Top
    /// and Height, and the range from GetValues(1) becomes Left and Width. Without a second array
    /// the horizontal span is the point index range, Left 0 and Width n-1. Example: first values 5,
    /// NaN, 2, 9 and no second array give Left 0, Top 2, Width 3, Height 7. Returns Empty when the
    /// first array is null or holds no valid value.
    /// </summary>
    public static _Rect GetDataRect(IChartSeries ser)
    {
      double[] xs = ser.GetValues(0), ys = ser.GetValues(1);
      
      if (xs != null)
      {
        double xmin = double.NaN, ymin = double.NaN, xmax = double.NaN, ymax = double.NaN;
        int n = xs.Length;
        for (int i = 0; i < n; i++)
        {
          double xval = xs[i];
          if (IsValid(xval))
          {
            // The first valid value sets both ends; a NaN in ymin means no valid value has been
            // seen yet.
            if (double.IsNaN(ymin))
              ymin = ymax = xval;
            else if (xval < ymin)
              ymin = xval;
            else if (xval > ymax)
              ymax = xval;
          }

          if (ys != null)
          {
            var yval = ys[i];
            if (IsValid(yval))
            {
              if (double.IsNaN(xmin))
                xmin = xmax = yval;
              else if (yval < xmin)
                xmin = yval;
              else if (yval > xmax)
                xmax = yval;
            }
          }
        }
        if (ys == null)
        {
          xmin = 0;
          xmax = n - 1;
        }
        if (!double.IsNaN(ymin))
          return new _Rect(xmin, ymin, xmax - xmin, ymax - ymin);
      }
      return _Rect.Empty;
    }

    /// <summary>
    /// Reads a named property through the object's type descriptor when it supplies one, and
    /// through reflection otherwise. A null object or name, an unknown property, or a getter that
    /// throws all yield null.
    /// </summary>
    public static object GetValue(object obj, string propertyName)
    {
      object val = null;
      if (obj != null && propertyName != null)
      {
        try
        {
          var typeDescriptor = obj as System.ComponentModel.ICustomTypeDescriptor;
          if (typeDescriptor != null)
          {
            var property = typeDescriptor.GetProperties()[propertyName];
            if (property != null)
            {
              val = property.GetValue(obj);
            }
          }
          else
          {
            var pi = obj.GetType().GetProperty(propertyName);
            if (pi != null)
            {
              val = pi.GetValue(obj, null);
            }
          }
        }
        catch { }
      }
      return val;
    }

    /// <summary>
    /// DateTime becomes its OLE Automation date and strings are parsed with the current culture.
    /// Doubles and other convertible values go through Convert. Null, or anything that cannot be
    /// parsed or converted, gives NaN.
    /// </summary>
    public static double ToDouble(object obj)
    {
      double de = double.NaN;
      if (obj is double)
        de = (double)obj;
      if (obj is DateTime)
      {
        de = ToOADate((DateTime)obj);
      }
      else if (obj is string)
      {
        double d;
        if (double.TryParse((string)obj, out d))
          de = d;
      }
      else if (obj == null)
        de = double.NaN;
      else
      {
        try
        {
          de = Convert.ToDouble(obj);
        }
        catch
        {
          de = double.NaN;
        }
      }
      return de;
    }
  }
}
