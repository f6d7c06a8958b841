/*
 * Maps a property to a concrete filter by kind. While virtualizing, checklist, date-range and
 * numeric-range choices become full-text, date and numeric filters without bounds. Otherwise range
 * filters take their bounds from RangeAttribute.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using C1.WPF.Core;

namespace C1.WPF.DataFilter
{
  /// <summary>
  /// Picks a filter editor per property. When virtualizing, the list and range editors become text,
  /// numeric and date filters that are built without the property's declared limits.
  /// </summary>
  internal class FilterInitilizer : FilterInitializerBase
  {
    public FilterInitilizer(PropertyDescriptor property, bool isVirtualizing)
      : base(property, isVirtualizing)
    { }

    protected override Filter GetBoolFilter(PropertyDescriptor property)
    {
      // Three states are offered only when IsNullableType reports the property type as nullable.
      return new ThreeStateFilter(property.Name, true)
      {
        IsThreeState = property.PropertyType.IsNullableType()
      };
    }

    protected override Filter GetChecklistFilter(PropertyDescriptor property)
    {
      return IsVirtualizing ? new FullTextFilter { PropertyName = property.Name } : new ChecklistFilter(property.Name, true);
    }

    protected override Filter GetDateRangeFilter(PropertyDescriptor property)
    {
      if (IsVirtualizing)
        return new DateFilter { PropertyName = property.Name };
      var filter = new DateRangeFilter(property.Name, true);
      // Bounds are converted with the invariant culture, so the result does not depend on the
      // user's locale; with several RangeAttributes the last one wins, and an unconvertible bound
      // throws.
      foreach (var attr in property.Attributes)
      {
        if (attr is RangeAttribute range)
        {
          filter.Maximum = Convert.ToDateTime(range.Maximum, CultureInfo.InvariantCulture);
          filter.Minimum = Convert.ToDateTime(range.Minimum, CultureInfo.InvariantCulture);
        }
      }
      return filter;
    }

    protected override Filter GetRangeFilter(PropertyDescriptor property)
    {
      if (IsVirtualizing)
        return new NumericFilter { PropertyName = property.Name };

      var filter = new RangeFilter(property.Name, true);
      // For example, Range(0, 100) yields Minimum 0 and Maximum 100; without a RangeAttribute the
      // filter keeps its default bounds.
      foreach (var attr in property.Attributes)
      {
        if (attr is RangeAttribute range)
        {
          filter.Maximum = Convert.ToDouble(range.Maximum, CultureInfo.InvariantCulture);
          filter.Minimum = Convert.ToDouble(range.Minimum, CultureInfo.InvariantCulture);
        }
      }
      return filter;
    }
  }
}
