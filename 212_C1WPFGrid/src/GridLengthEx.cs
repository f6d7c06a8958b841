/*
 * Extension helpers for WPF GridLength that combine two lengths, compare them by unit and value
 * (nullable or not), and treat a pixel length of double.MaxValue as an "unset" sentinel, which
 * Cascade skips to pick the first real length.
 */
using System;
using System.Windows;

namespace C1.WPF.Grid
{
  internal static class GridLengthEx
  {
    /// <summary>
    /// Star beats Auto and Auto beats pixels: 10 px + 20 px gives 30 px, 10 px + Auto gives Auto,
    /// and any star input yields a plain 1*.
    /// </summary>
    public static GridLength Sum(this GridLength l1, GridLength l2)
    {
      if (l1.IsStar || l2.IsStar)
        return Star;

      if (l1.IsAuto || l2.IsAuto)
        return GridLength.Auto;

      return new GridLength(l1.Value + l2.Value);
    }

    public static bool IsSame(this GridLength length1, GridLength length2)
    {
      return length1.GridUnitType == length2.GridUnitType && length1.Value == length2.Value;
    }

    public static bool IsSame(this GridLength? length1, GridLength? length2)
    {
      if (length1 == null && length2 == null)
        return true;

      if (length1 == null || length2 == null)
        return false;

      return length1.Value.IsSame(length2.Value);
    }

    public static GridLength Star => new GridLength(1, GridUnitType.Star);

    public static bool IsDefault(this GridLength length)
    {
      return length.GridUnitType == GridUnitType.Pixel && length.Value == double.MaxValue;
    }

    public static GridLength Default => new GridLength(double.MaxValue);

    /// <summary>
    /// Returns the first length that's not the default value.
    /// </summary>
    /// <param name="lenghts"></param>
    /// <returns></returns>
    internal static GridLength Cascade(params Func<GridLength>[] lenghts)
    {
      // Factories run in order and stop at the first non-sentinel result; an empty list returns
      // Default.
      foreach (var lengthFactory in lenghts)
      {
        var length = lengthFactory.Invoke();
        if (!length.IsDefault())
          return length;
      }

      return GridLengthEx.Default;
    }
  }
}
