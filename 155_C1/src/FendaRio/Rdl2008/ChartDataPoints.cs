using System;
using C1.FenleVel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
  /// <summary>
  /// Represents a collection of ChartDataPoint objects.
  /// </summary>
  [C1ClassSerialization(true)]
  public class ChartDataPoints : OwnedCollection
  {
    /// <summary>
    /// Creates an instance of ChartDataPoints.
    /// </summary>
    public ChartDataPoints(ICollectionOwner owner) : base(owner)
    {
    }

    internal bool ShouldSerialize()
    {
      // An empty collection writes no element at all.
      return Count > 0;
    }

    /// <summary>
    /// Gets the type of the contained objects, ChartDataPoint.
    /// </summary>
    /// <returns>
    /// Returns a Type object representing the ChartDataPoint type.
    /// </returns>
    protected internal override Type GetItemType()
    {
      // The base collection uses this type to create and check items, so only ChartDataPoint
      // objects belong here.
      return typeof(ChartDataPoint);
    }

    /// <summary>
    /// Gets the ChartSeries instance that this ChartDataPoints instance belongs to.
    /// </summary>
    public ChartSeries Owner { get { return (ChartSeries)base.Owner; } }

    /// <summary>
    /// Gets or sets the specified ChartDataPoint object.
    /// </summary>
    public ChartDataPoint this[int index]
    {
      // The cast assumes every stored item is a ChartDataPoint, which GetItemType enforces.
      get { return (ChartDataPoint)GetByIndex(index); }
      set { SetByIndex(index, value); }
    }
  }
}
