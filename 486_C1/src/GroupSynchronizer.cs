/*
 * Mirrors one ribbon group's settings across every XRibbonGroup copy held in groups, such as
 * copies hosted by a tab, a QAT group button or a group-button drop-down. The constructor
 * registers the first copy as it is, while Attach copies the cached values onto each later copy
 * before adding it, and Detach removes a copy. Most setters cache the value and push it to every
 * copy only on a real change. Tag, Order, AllowCollapse, ShowOnQat and Description are only
 * cached. Icon changes and SetGroupsVisible find the ribbon control through the copies and request
 * an update when group buttons or the QAT are affected.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using C1.Framework;
using C1.Win.Ribbon;

internal class GroupSynchronizer
{
    private object _tag;
    private int _order;
    private bool _isLocked;
    private bool _isHidden;
    private int _priority;
    private string _description = string.Empty;
    private string _text = string.Empty;
    private string _keyTip = string.Empty;
    private string _shortcutKeyTip = string.Empty;
    private string _dataKey = string.Empty;
    private string _imageKey = string.Empty;
    private IconSet _icons = new IconSet();
    private bool _showDialogLauncher = true;
    private bool _enabled = true;
    private bool _visible = true;
    private bool _showOnQat = true;
    private bool _allowCollapse = true;
    private bool _allowResize = true;

    internal event EventHandler DialogLauncherClicked;
    internal event EventHandler MouseEntered;
    internal event EventHandler MouseLeft;

    /// <summary>
    /// Every group copy kept in sync. GetRibbonControl and the visibility logic scan this list in
    /// order.
    /// </summary>
    internal List<XRibbonGroup> groups = new List<XRibbonGroup>();

    /// <summary>
    /// The first group is added without copying cached values onto it, and the icon handler is
    /// hooked here unconditionally.
    /// </summary>
    internal GroupSynchronizer(XRibbonGroup group)
      {
      groups.Add(group);
      _icons.CollectionChanged += new NotifyCollectionChangedEventHandler(Icons_CollectionChanged);
      }

    /// <summary>
    /// Copies the cached text, key tips, keys, lock, launcher, hidden, enabled and visible values
    /// onto the new copy before adding it. The icon handler is hooked again only when the list was
    /// empty, which happens after every earlier copy was detached.
    /// </summary>
    internal void Attach(XRibbonGroup newItem)
      {
      newItem.Text = _text;
      newItem.KeyTip = _keyTip;
      newItem.ShortcutKeyTip = _shortcutKeyTip;
      newItem.DataKey = _dataKey;
      newItem.ImageKey = _imageKey;
      newItem.IsLocked = _isLocked;
      newItem.ShowDialogLauncher = _showDialogLauncher;
      newItem.IsHidden = _isHidden;

      newItem.Enabled = _enabled;
      newItem.Visible = _visible;

      groups.Add(newItem);

      if (groups.Count == 1)
        _icons.CollectionChanged += new NotifyCollectionChangedEventHandler(Icons_CollectionChanged);
      }

    internal void Detach(XRibbonGroup group)
      {
      // The group must be in the list. Otherwise itemIndex stays -1 and RemoveAt throws
      // ArgumentOutOfRangeException.
      int itemIndex = -1;
      for (int i = 0; i < groups.Count; i++)
        {
        if (groups[i] == group)
          {
          itemIndex = i;
          break;
          }
        }

      IRibbonItem iRibbonItem = group.RibbonItem;
      // SuppressQatSync is true only while the Site is cleared for a copy hosted by a QAT group
      // button.
      if (iRibbonItem.Owner is RibbonQatGroupButton)
        {
        SuppressQatSync = true;
        ((RibbonGroup)iRibbonItem).Site = null;
        SuppressQatSync = false;
        }

      groups.RemoveAt(itemIndex);

      // When the last copy leaves, the icon handler is unhooked.
      if (groups.Count == 0)
        _icons.CollectionChanged -= new NotifyCollectionChangedEventHandler(Icons_CollectionChanged);
      }

    #region Properties
    internal bool SuppressQatSync { get; set; }

    internal string Description
      {
      get { return _description; }
      set { _description = value == null ? string.Empty : value; }
      }
    #endregion

    internal bool AllowResize
      {
      get { return _allowResize; }
      set
        {
        if (_allowResize != value)
          {
          _allowResize = value;
          foreach (XRibbonGroup item in groups)
            {
            item.AllowResize = value;
            }
          }
        }
      }

    internal int Priority
      {
      get { return _priority; }
      set
        {
        if (_priority != value)
          {
          _priority = value;
          foreach (XRibbonGroup item in groups)
            {
            item.Priority = value;
            }
          }
        }
      }

    internal string Text
      {
      get { return _text; }
      set
        {
        if (_text != value)
          {
          _text = value;
          foreach (XRibbonGroup item in groups)
            {
            item.Text = value;
            // New text can change a copy's size, so each copy's cached size is invalidated.
            item.InvalidateSize();
            }
          }
        }
      }

    internal string KeyTip
      {
      get { return _keyTip; }
      set
        {
        // Null becomes empty and other text is upper-cased with the current culture; for example,
        // "hx" is stored and pushed as "HX". Because the comparison happens after conversion,
        // setting "hx" when "HX" is already cached changes nothing.
        if (value != null)
          value = value.ToUpper(CultureInfo.CurrentCulture);
        else
          value = string.Empty;
        if (_keyTip != value)
          {
          _keyTip = value;
          foreach (XRibbonGroup item in groups)
            {
            item.KeyTip = value;
            }
          }
        }
      }

    internal string ShortcutKeyTip
      {
      get { return _shortcutKeyTip; }
      set
        {
        // The value is normalized the same way as KeyTip before it is compared.
        if (value != null)
          value = value.ToUpper(CultureInfo.CurrentCulture);
        else
          value = string.Empty;
        if (_shortcutKeyTip != value)
          {
          _shortcutKeyTip = value;
          foreach (XRibbonGroup item in groups)
            {
            item.ShortcutKeyTip = value;
            }
          }
        }
      }

    internal string DataKey
      {
      get { return _dataKey; }
      set
        {
        if (_dataKey != value)
          {
          _dataKey = value;
          foreach (XRibbonGroup item in groups)
            {
            item.DataKey = value;
            }
          }
        }
      }

    internal string ImageKey
      {
      get { return _imageKey; }
      set
        {
        if (_imageKey != value)
          {
          _imageKey = value;
          foreach (XRibbonGroup item in groups)
            {
            item.ImageKey = value;
            // A new image can alter a copy's size, so it is invalidated in the same way as for
            // Text.
            item.InvalidateSize();
            }
          }
        }
      }

    internal object Tag
      {
      get { return _tag; }
      set { _tag = value; }
      }

    internal int Order
      {
      get { return _order; }
      set { _order = value; }
      }

    internal bool AllowCollapse
      {
      get { return _allowCollapse; }
      set { _allowCollapse = value; }
      }

    internal IconSet Icons
      {
      get { return _icons; }
      }

    private void Icons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
      UpdateGroupButtons();
      }

    /// <summary>
    /// Icons matter here only for copies drawn as group buttons. A ribbon update is requested only
    /// when at least one copy is hosted by a QAT group button or sits in a drop-down pane owned by
    /// an XRibbonGroupButton.
    /// </summary>
    private void UpdateGroupButtons()
      {
      bool needUpdate = false;
      foreach (XRibbonGroup item in groups)
        {
        needUpdate |= IsShownAsGroupButton(item);
        }
      if (needUpdate)
        {
        IRibbonControl ircontrol = GetRibbonControl();
        if (ircontrol != null)
          ircontrol.Update(true);
        }
      }

    /// <summary>
    /// Example: a copy whose owner is a RibbonQatGroupButton returns true at the first test, while
    /// a copy owned directly by a tab returns false.
    /// </summary>
    private static bool IsShownAsGroupButton(XRibbonGroup group)
      {
      if (group.RibbonItem.Owner is RibbonQatGroupButton)
        return true;
      if (group.Parent is XRibbonDropDownPane && ((XRibbonDropDownPane)group.Parent).OwnerDropDown is XRibbonGroupButton)
        return true;
      return false;
      }

    internal bool IsLocked
      {
      get { return _isLocked; }
      set
        {
        if (_isLocked != value)
          {
          _isLocked = value;
          foreach (XRibbonGroup item in groups)
            {
            item.IsLocked = value;
            }
          }
        }
      }

    internal bool ShowDialogLauncher
      {
      get { return _showDialogLauncher; }
      set
        {
        if (_showDialogLauncher != value)
          {
          _showDialogLauncher = value;
          foreach (XRibbonGroup item in groups)
            {
            item.ShowDialogLauncher = value;
            }
          }
        }
      }

    internal bool IsHidden
      {
      get { return _isHidden; }
      set
        {
        if (_isHidden != value)
          {
          _isHidden = value;
          foreach (XRibbonGroup item in groups)
            {
            item.IsHidden = value;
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
          foreach (XRibbonGroup item in groups)
            {
            item.Enabled = value;
            }
          }
        }
      }

    /// <summary>
    /// This is read-only; the cached value changes only through SetGroupsVisible.
    /// </summary>
    internal bool IsVisible
      {
      get { return _visible; }
      }

    /// <summary>
    /// Each copy is traced up its owner chain to a RibbonTab, and that tab's ParentVisible is
    /// taken. The first true ends the scan; otherwise the last tab found decides. Copies with no
    /// tab ancestor are skipped, so an empty list, or one whose copies have no tab ancestor, yields
    /// true.
    /// </summary>
    internal bool ParentVisible
      {
      get
        {
        bool result = true;
        foreach (XRibbonGroup group in groups)
          {
          IRibbonItem iRibbonItem = group.RibbonItem;
          while (iRibbonItem != null && !(iRibbonItem is RibbonTab))
            iRibbonItem = iRibbonItem.Owner;
          if (iRibbonItem != null)
            {
            result = iRibbonItem.ParentVisible;
            if (result)
              break;
            }
          }
        return result;
        }
      }

    internal bool ShowOnQat
      {
      get { return _showOnQat; }
      set { _showOnQat = value; }
      }

    /// <summary>
    /// Applies visibility to each copy and to the button hosting it. That button is either a QAT
    /// group button, whose QAT then recomputes item visibility, or the XRibbonGroupButton owning
    /// the drop-down pane. Ribbon state is refreshed only when a C1Ribbon is found and it is not
    /// initializing.
    /// </summary>
    internal void SetGroupsVisible(bool visible)
      {
      _visible = visible;
      bool updateQat = false;
      foreach (XRibbonGroup group in groups)
        {
        group.Visible = visible;
        RibbonQatGroupButton qatButton = group.RibbonItem.Owner as RibbonQatGroupButton;
        if (qatButton != null)
          {
          qatButton.XRibbonQatGroupButton.Visible = visible;
          if (qatButton.Parent is RibbonQat)
            updateQat |= ((RibbonQat)qatButton.Parent).UpdateQatItemsVisibility(false);
          }
        else if (group.Parent is XRibbonDropDownPane)
          {
          XRibbonGroupButton groupButton = ((XRibbonDropDownPane)group.Parent).OwnerDropDown as XRibbonGroupButton;
          if (groupButton != null)
            groupButton.Visible = visible;
          }
        }

      C1Ribbon ribbon = GetRibbonControl() as C1Ribbon;
      if (ribbon != null && !ribbon.Initializing)
        {
        // A QAT visibility change is refreshed first with UpdateState(true).
        if (updateQat)
          ribbon.UpdateState(true);
        // Only the first copy owned directly by a RibbonTab is checked. If that tab is the
        // selected one, the ribbon state is updated and the method returns; otherwise the loop
        // stops without a further update.
        foreach (XRibbonGroup group in groups)
          {
          RibbonTab tab = group.RibbonItem.Owner as RibbonTab;
          if (tab != null)
            {
            if (tab != ribbon.SelectedTab)
              break;
            ribbon.UpdateState(false, true);
            return;
            }
          }
        }
      }

    /// <summary>
    /// Returns the subscribed handlers, or null when there are none, so other code can raise the
    /// event.
    /// </summary>
    internal EventHandler GetDialogLauncherClicked()
      {
      return DialogLauncherClicked;
      }

    internal EventHandler GetMouseEntered()
      {
      return MouseEntered;
      }

    internal EventHandler GetMouseLeft()
      {
      return MouseLeft;
      }

    /// <summary>
    /// Returns the first non-null ribbon control among the copies in list order, or null if no copy
    /// is attached.
    /// </summary>
    private IRibbonControl GetRibbonControl()
      {
      IRibbonControl result = null;
      for (int i = 0; i < groups.Count; i++)
        {
        result = groups[i].RibbonItem.RibbonControl;
        if (result != null) break;
        }

      return result;
      }
}
