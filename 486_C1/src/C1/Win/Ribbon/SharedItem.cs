/*
 * Keeps one cached copy of an item's display settings and pushes every change to all
 * XRibbonElement instances registered in SyncElements, so several on-screen copies of the same
 * item stay alike. Elements join through ApplySettings, which first copies the cached values onto
 * them, and leave through RemoveElement. The first element to join hooks the shared icon set's
 * change event, and the last one to leave unhooks it. Icon changes then drive UpdateControls,
 * which chooses a local or a full ribbon relayout. The ribbon control is found through whichever
 * element is attached to one.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.Ribbon
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class SharedItem
    {
    private SupportedGroupSizing _groupSizing;
    private TextImageRelation _imageRelation;
    private bool _showText;
    private string _caption = string.Empty;
    private string _keyTip = string.Empty;
    private string _toolTip = string.Empty;
    private bool _visible = true;
    private bool _enabled = true;
    private bool _showCaption = true;
    private readonly IconSet _icons = new IconSet();
    /// <summary>
    /// Every element currently mirroring this item. Setters loop over this list, so while it is
    /// empty a change is only cached until an element joins.
    /// </summary>
    public List<XRibbonElement> SyncElements { get; } = new List<XRibbonElement>();

    internal SharedItem(XRibbonElement item)
      {
      ApplySettings(item);
      }

    internal event EventHandler MouseEntered;
    internal event EventHandler MouseLeft;

    /// <summary>
    /// Hands out the subscribed delegate, or null when nothing is subscribed, so other code can
    /// invoke the handlers of the shared item.
    /// </summary>
    internal EventHandler GetMouseEntered()
      {
      return MouseEntered;
      }

    internal EventHandler GetMouseLeft()
      {
      return MouseLeft;
      }

    internal bool IsRemovingFromQat { get; set; }
    internal object Data { get; set; }
    internal int Position { get; set; }
    internal bool AllowCollapse { get; set; } = true;
    /// <summary>
    /// Holds the last value passed to SetParentVisible. ApplySettings copies it onto newly joined
    /// elements.
    /// </summary>
    internal bool ParentVisibleState { get; private set; } = true;
    internal bool IsOptional { get; set; } = true;

    /// <summary>
    /// Null is stored as an empty string. Unlike the other setters, the caption is only cached and
    /// is not pushed to the elements.
    /// </summary>
    internal string Caption
      {
      get { return _caption; }
      set { _caption = value == null ? string.Empty : value; }
      }

    internal string KeyTip
      {
      get { return _keyTip; }
      set
        {
        // Null becomes empty, and the loop runs only on a real change, so assigning the same text
        // again touches no element.
        if (value == null) value = string.Empty;
        if (_keyTip != value)
          {
          _keyTip = value;
          foreach (XRibbonElement item in SyncElements)
            {
            item.KeyTip = value;
            }
          }
        }
      }

    internal string ToolTipText
      {
      get { return _toolTip; }
      set
        {
        if (value == null) value = string.Empty;
        if (_toolTip != value)
          {
          _toolTip = value;
          foreach (XRibbonElement item in SyncElements)
            {
            // An explicit tooltip turns off each element's default tooltip before the text is
            // applied.
            item.UseDefaultToolTip = false;
            item.ToolTip = value;
            }
          }
        }
      }

    internal bool ShowText
      {
      get { return _showText; }
      set
        {
        if (_showText != value)
          {
          _showText = value;
          foreach (XRibbonElement item in SyncElements)
            {
            item.ShowText = value;
            }
          }
        }
      }

    internal bool ShowCaption
      {
      get { return _showCaption; }
      set
        {
        if (_showCaption != value)
          {
          _showCaption = value;
          foreach (XRibbonElement item in SyncElements)
            {
            item.ShowCaption = value;
            }
          }
        }
      }

    internal TextImageRelation ImageRelation
      {
      get { return _imageRelation; }
      set
        {
        if (_imageRelation != value)
          {
          _imageRelation = value;
          foreach (XRibbonElement item in SyncElements)
            {
            item.TextImageRelation = value;
            }
          }
        }
      }

    internal SupportedGroupSizing GroupSizing
      {
      get { return _groupSizing; }
      set
        {
        if (_groupSizing != value)
          {
          _groupSizing = value;
          foreach (XRibbonElement item in SyncElements)
            {
            item.SupportedGroupSizing = value;
            }
          }
        }
      }

    internal bool IsEnabled
      {
      get { return _enabled; }
      set
        {
        if (_enabled != value)
          {
          _enabled = value;
          foreach (XRibbonElement item in SyncElements)
            {
            item.Enabled = value;
            }
          }
        }
      }

    internal bool IsVisible
      {
      get { return _visible; }
      set
        {
        if (_visible != value)
          {
          _visible = value;
          foreach (XRibbonElement item in SyncElements)
            {
            item.SetVisible(value, true);
            }
          }
        }
      }

    /// <summary>
    /// Only elements whose owner chain does not reach a RibbonQat are counted. The first such
    /// element with a visible parent returns true; otherwise the last one checked decides, and with
    /// no such element the result stays true. Example: a QAT copy plus a tab copy whose parent is
    /// visible gives true, while a lone tab copy whose parent is hidden gives false.
    /// </summary>
    internal bool ParentVisible
      {
      get
        {
        bool visible = true;
        foreach (XRibbonElement item in SyncElements)
          {
          IRibbonItem obj = item.RibbonItem.Owner;
          if (obj != null)
            {
            // This is read before the walk, because obj is then reused to climb to the root.
            bool parentVisible = obj.ParentVisible;

            while (obj != null && !(obj is RibbonQat))
              obj = obj.Owner;

            if (obj == null)
              {
              visible = parentVisible;
              if (parentVisible) break;
              }
            }
          }
        return visible;
        }
      }

    internal IconSet Icons
      {
      get { return _icons; }
      }

    private void Icons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
      UpdateControls();
      }

    /// <summary>
    /// While the ribbon control suppresses updates, one forced update is requested instead of a
    /// relayout. Otherwise each visible element that is not being reset relayouts its owning group,
    /// and an element inside a drop-down relayouts only that gallery. The first element outside a
    /// drop-down asks for a whole-ribbon update and ends the method, so later elements are skipped.
    /// </summary>
    protected void UpdateControls()
      {
      IRibbonControl ic = GetRibbonControl();
      // No element is attached to a ribbon control yet, so there is nothing to redraw.
      if (ic == null) return;
      if (ic.UpdatingSuppressed)
        {
        ic.Update(true, true);
        return;
        }

      foreach (XRibbonElement item in SyncElements)
        {
        if (item.IsVisible && !item.IsResetting)
          {
          RibbonGroup ownerGroup = item.RibbonItem.Owner as RibbonGroup;
          if (ownerGroup != null)
            {
            if (ownerGroup.XRibbonGroup != null)
              ownerGroup.XRibbonGroup.UpdateLayout();
            }

          DropDownContainer container = item.DropDownContainer;
          if (container != null)
            container.DropDownPane.DropDownGallery.UpdateLayout();
          else
            {
            // update entire Ribbon
            ic.Update(true, item.NeedUpdate);
            return;
            }
          }
        }
      }

    /// <summary>
    /// Subclasses set their own fields on the element and then call this method, so the element
    /// receives every cached value before it is added. Subscribing only when the count reaches one
    /// keeps a single icon handler while any element is attached.
    /// </summary>
    internal virtual void ApplySettings(XRibbonElement item)
      {
      item.SupportedGroupSizing = _groupSizing;
      item.KeyTip = _keyTip;
      item.ToolTip = _toolTip;
      item.TextImageRelation = _imageRelation;
      item.Enabled = _enabled;
      item.ParentVisibleState = ParentVisibleState;
      item.ShowText = _showText;
      item.ShowCaption = _showCaption;

      SyncElements.Add(item);

      if (SyncElements.Count == 1)
        _icons.CollectionChanged += new NotifyCollectionChangedEventHandler(Icons_CollectionChanged);
      }

    internal virtual void RemoveElement(XRibbonElement item)
      {
      // The element must be registered. If it is not, the index stays -1 and RemoveAt throws
      // ArgumentOutOfRangeException.
      int itemIndex = -1;
      for (int i = 0; i < SyncElements.Count; i++)
        {
        if (SyncElements[i] == item)
          {
          itemIndex = i;
          break;
          }
        }

      // when removing item from qat we can have collection change events.
      // need to ignore them.

      bool removingItemFromQat = false;
      // Climbs the owner chain. Reaching a RibbonQat while the element is itself flagged as in the
      // QAT leaves the flag false; reaching a RibbonQat otherwise, or a RibbonQatGroupButton,
      // marks this as a removal from the QAT.
      for (IRibbonItem iRibbonItem = item.RibbonItem.Owner; iRibbonItem != null; iRibbonItem = iRibbonItem.Owner)
        {
        if ((iRibbonItem is RibbonQat) && item.IsInQat)
          break;

        if ((iRibbonItem is RibbonQat) || (iRibbonItem is RibbonQatGroupButton))
          {
          removingItemFromQat = true;
          break;
          }
        }

      if (removingItemFromQat)
        {
        // The flag is raised only while the Site is cleared.
        IsRemovingFromQat = true;
        ((RibbonItem)item.RibbonItem).Site = null;
        IsRemovingFromQat = false;
        }

      SyncElements.RemoveAt(itemIndex);

      // The last element to leave unhooks the icon handler that ApplySettings hooked.
      if (SyncElements.Count == 0)
        _icons.CollectionChanged -= new NotifyCollectionChangedEventHandler(Icons_CollectionChanged);
      }

    /// <summary>
    /// Caches the state for future elements, pushes it to each element, and lets each QAT owner
    /// recompute its items' visibility. A full ribbon update is requested only when at least one
    /// QAT reports a change.
    /// </summary>
    internal void SetParentVisible(bool isVisible)
      {
      ParentVisibleState = isVisible;

      bool update = false;
      foreach (XRibbonElement item in SyncElements)
        {
        item.ParentVisibleState = isVisible;
        if (item.RibbonItem.Owner is RibbonQat)
          update |= ((RibbonQat)item.RibbonItem.Owner).UpdateQatItemsVisibility(false);
        }

      if (update)
        {
        IRibbonControl ircontrol = GetRibbonControl();
        if (ircontrol != null)
          ircontrol.Update(true);
        }
      }

    /// <summary>
    /// Returns the first non-null ribbon control among the elements in list order, or null when the
    /// list is empty or no element is attached.
    /// </summary>
    private IRibbonControl GetRibbonControl()
      {
      IRibbonControl result = null;

      for (int i = 0; i < SyncElements.Count; i++)
        {
        result = SyncElements[i].RibbonItem.RibbonControl;
        if (result != null) break;
        }

      return result;
      }
    }
}
