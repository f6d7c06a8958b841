/*
 * Holds the graphics state for one render pass and the list of item trackers registered while
 * drawing. Entries are kept in drawing order, and hit testing and mouse dispatch walk them in
 * reverse, so the item drawn last is asked first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Sty = C1.Win.Map.Style;
using System.Linq;

namespace C1.Win.Map.Rendering
{
  internal class RenderingContext
  {
    internal class SubItemEntry
    {
      public SubItemEntry(MapVisualItem item, MapItemTracker tracker)
      {
        this.Item = item;
        this.Tracker = tracker;
      }

      public MapVisualItem Item { get; private set; }

      public MapItemTracker Tracker { get; private set; }
    }

    private readonly MapDeviceBase _device;
    /// <summary>
    /// Cleared at the start of each render and refilled in drawing order, so every query runs on
    /// the last render's entries.
    /// </summary>
    private readonly IList<SubItemEntry> _subItems = new List<SubItemEntry>();


    public RenderingContext(MapDeviceBase device)
    {
      _device = device;
    }

    /// <summary>
    /// Graphics and RightToLeft are stored on the device, not here.
    /// </summary>
    public Graphics Graphics
    {
      get { return _device.Graphics; }
      set { _device.Graphics = value; }
    }

    public MapDeviceBase Device
    {
      get { return _device; }
    }

    public RectangleF ViewportBounds { get; set; }

    public bool RightToLeft
    {
      get { return _device.RightToLeft; }
      set { _device.RightToLeft = value; }
    }

    public void ClearItemTrackers()
    {
      _subItems.Clear();
    }

    public void AddItemTracker(MapVisualItem subItem, MapItemTracker tracker)
    {
      _subItems.Add(new SubItemEntry(subItem, tracker));
    }

    /// <summary>
    /// Returns the topmost entry whose tracker accepts pt, or null.
    /// </summary>
    public SubItemEntry HitTestMapItems(Point pt)
    {
      foreach (var subItem in _subItems.Reverse())
      {
        if (subItem.Tracker.TryHitTest(pt))
          return subItem;          
      }
      return null;
    }

    /// <summary>
    /// Stops at the first tracker that sets Handled, and the trackers after it get no call. The
    /// other Do methods follow the same rule.
    /// </summary>
    public void DoMouseDown(MapMouseEventArgs eArgs)
    {
      foreach (var subItem in _subItems.Reverse())
      {
        subItem.Tracker.DoMouseDown(eArgs);
        if (eArgs.Handled)
        {
          break;
        }
      }
    }

    public void DoMouseUp(MapMouseEventArgs eArgs)
    {
      foreach (var subItem in _subItems.Reverse())
      {
        subItem.Tracker.DoMouseUp(eArgs);
        if (eArgs.Handled)
        {
          break;
        }
      }
    }

    public void DoMouseMove(MapMouseEventArgs eArgs)
    {
      foreach (var subItem in _subItems.Reverse())
      {
        subItem.Tracker.DoMouseMove(eArgs);
        if (eArgs.Handled)
        {
          break;
        }
      }
    }

    public void DoLostFocus(MapEventArgs eArgs)
    {
      foreach (var subItem in _subItems.Reverse())
      {
        subItem.Tracker.DoLostFocus(eArgs);
        if (eArgs.Handled)
        {
          break;
        }
      }
    }

    public void DoMouseClick(MapEventArgs eArgs)
    {
      foreach (var subItem in _subItems.Reverse())
      {
        subItem.Tracker.DoMouseClick(eArgs);
        if (eArgs.Handled)
        {
          break;
        }
      }
    }
  }
}
