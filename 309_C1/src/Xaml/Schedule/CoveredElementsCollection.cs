using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents a strongly typed collection of <see cref="CoveredElement"/> objects that are indexed by Owner.
  /// </summary>
  public class CoveredElementsCollection : C1.MisaVia.C1ObservableKeyedCollection<FrameworkElement, CoveredElement>
  {
    internal void ClearLanes()
    {
      for (int i = 0; i < Count; i++)
      {
        this[i].ClearLanes();
      }
    }

    /// <summary>
    /// Returns the lowest lane that is free in every covered element and marks it busy in all of
    /// them. When none is free, a new lane is added at the end.
    /// </summary>
    internal int GetFreeLane(CoverElement el, CoverElementCollection coverElementCollection)
    {
      int totalLanes = TotalLanes;

      int lane = -1;
      for (int i = 0; i < totalLanes; i++)
      {
        bool free = true;
        for (int j = 0; j < Count; j++)
        {
          if (this[j].IsBusyLane(i, el, coverElementCollection))
          {
            free = false;
            break;
          }
        }
        if (free)
        {
          lane = i;
          break;
        }
      }

      if (lane == -1)
      {
        lane = totalLanes;
        for (int j = 0; j < Count; j++)
        {
          this[j].AddLane();
        }
      }

      for (int j = 0; j < Count; j++)
      {
        this[j].SetBusyLane(lane);
      }

      return lane;
    }

    /// <summary>
    /// Returns the owner for the specified covered element.
    /// </summary>
    /// <param name="item">The covered element for which to return the index.</param>
    /// <returns>The covered element owner if the specified covered element exists; otherwise, null.</returns>
    protected override FrameworkElement GetKeyForItem(CoveredElement item)
    {
      return item.Owner;
    }

    internal ICollection<FrameworkElement> Elements
    {
      get
      {
        return Dictionary.Keys;
      }
    }
        
    internal int TotalLanes
    {
      get
      {
        // Returns -1 for an empty collection. GetFreeLane then loops zero times and picks lane -1.
        int totalLanes = -1;
        for (int i = 0; i < Count; i++)
        {
          int lanesLength = this[i].TotalLanes;
          if (lanesLength > totalLanes)
          {
            totalLanes = lanesLength;
          }
        }

        return totalLanes;
      }
    }

    internal bool IsEqualCollection(IList<FrameworkElement> coll)
    {
      // Compares as sets by owner and counts only, so duplicates in coll can produce a match.
      if (Count == coll.Count)
      {
        foreach (CoveredElement element in Items)
        {
          if (!coll.Contains(element.Owner))
            return false;
        }
        return true;
      }
      return false;
    }
  }
}
