using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents an element that is visually covered by other elements.
  /// </summary>
  public class CoveredElement : DependencyObject
  {
    private FrameworkElement _owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1.Xaml.Schedule.CoveredElement"/> class.
    /// </summary>
    /// <param name="owner">The element that is visually covered by other elements.</param>
    public CoveredElement(FrameworkElement owner)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");

      _owner = owner;
    }

    /// <summary>
    /// Gets the element that is visually covered by other elements.
    /// </summary>
    public FrameworkElement Owner { get { return _owner; } }

    /// <summary>
    /// Maps a lane index to 1 when the lane is taken and 0 when it is free. Keys are meant to run
    /// from 0 up without gaps.
    /// </summary>
    private Dictionary<int, int> _lanes = new Dictionary<int, int>();

    internal void ClearLanes()
    {
      _lanes.Clear();
    }

    internal virtual bool IsBusyLane(int laneNumber, CoverElement el, CoverElementCollection coverElementCollection)
    {
      // Asking about a lane grows the map to include it, so a query also has a side effect.
      if (!_lanes.ContainsKey(laneNumber)) AddLane(laneNumber);
      return _lanes[laneNumber] == 1;
    }

    internal void SetBusyLane(int number)
    {
      if (_lanes.ContainsKey(number))
      {
        _lanes[number] = 1;
      }
      else
      {
        // Starts from Count - 1 and skips keys that already exist, so the gaps below number are
        // filled with free lanes.
        for (int i = _lanes.Count - 1; i < number; i++)
        {
          if (!_lanes.ContainsKey(i)) _lanes.Add(i, 0);
        }
        _lanes.Add(number, 1);
      }
    }

    internal void AddLane()
    {
      _lanes.Add(_lanes.Count, 0);
    }

    internal void AddLane(int number)
    {
      // Adds free lanes until index number exists. Does nothing if the map is already that large.
      for (int i = _lanes.Count; i <= number; i++)
      {
        _lanes.Add(i, 0);
      }
    }

    internal int TotalLanes
    {
      get { return _lanes.Count; }
    }

  }
}
