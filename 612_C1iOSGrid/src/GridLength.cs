/*
 * Describes a grid size as an absolute number, an Auto size or a Star share; the Auto and Star
 * presets both carry the value 1.0. Equality and IsSame compare both unit and value, and a double
 * converts implicitly to an absolute length. GridLengthEx supplies the sum used by the + operator,
 * plus IsSame comparisons for plain and nullable lengths.
 */
using System;
using System.Diagnostics;

namespace C1.iOS.Grid
{
   [DebuggerDisplay("{Value}.{GridUnitType}")]
   public struct GridLength
   {
      static GridLength()
      {
         Auto = new GridLength(1.0, GridUnitType.Auto);
         Star = new GridLength(1.0, GridUnitType.Star);
      }

      public GridLength(double value) : this(value, GridUnitType.Absolute)
      {
      }

      public GridLength(double value, GridUnitType type)
      {
         Value = value;
         GridUnitType = type;
      }

      public static GridLength Auto { get; }

      public static GridLength Star { get; }

      public GridUnitType GridUnitType { get; private set; }

      public bool IsAbsolute
      {
         get { return GridUnitType == GridUnitType.Absolute; }
      }

      public bool IsAuto
      {
         get { return GridUnitType == GridUnitType.Auto; }
      }

      public bool IsStar
      {
         get { return GridUnitType == GridUnitType.Star; }
      }

      public double Value { get; private set; }

      public override bool Equals(object obj)
      {
         if (!(obj is GridLength))
            return false;
         var gl = (GridLength)obj;
         // Auto with value 1 and Auto with value 2 are not equal, since Value is compared as well
         // as the unit.
         return gl.GridUnitType == this.GridUnitType && gl.Value == this.Value;
      }

      public override int GetHashCode()
      {
         return (this.Value.GetHashCode() ^ this.GridUnitType.GetHashCode());
      }

      public override string ToString()
      {
         return string.Format((IFormatProvider)null, "{0}.{1}", (object)this.Value, (object)this.GridUnitType);
      }
      /// <summary>
      /// Lets a plain number serve as a length, e.g. assigning 80 gives an absolute length of 80.
      /// </summary>
      public static implicit operator GridLength(double absoluteValue)
      {
         return new GridLength(absoluteValue);
      }

      public static GridLength operator +(GridLength l1, GridLength l2)
      {
         return GridLengthEx.Sum(l1, l2);
      }
   }

   internal static class GridLengthEx
   {
      public static GridLength Sum(GridLength l1, GridLength l2)
      {
         // Star outranks Auto, which outranks absolute: Star plus Auto gives Star, Auto plus 40
         // gives Auto, and 30 plus 50 gives absolute 80. The values of Star or Auto operands are
         // dropped.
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
         // Two null lengths count as the same; exactly one null does not.
         if (length1 == null && length2 == null)
            return true;
         if (length1 == null || length2 == null)
            return false;

         return IsSame(length1.Value, length2.Value);
      }

      public static GridLength Star
      {
         get { return GridLength.Star; }
      }
   }
}
