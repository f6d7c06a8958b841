using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using System.Linq;
using C1.Util;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.System;

namespace C1.Xaml.FlexGrid
{
  internal class DropDownProvider
  {
    private TextBox _tb;
    private Popup _popup;
    private ListBox _lb;
    private bool _keyDown;
    private bool _updatingText;
    private bool _updatingSelection;

    #region ** ctors

    public DropDownProvider(TextBox tb)
    {
      // Starts as true so the first text change is treated as typing and gets auto-completed.
      _keyDown = true;
      IsEditable = true;
      IsDropDownEnabled = true;
      MaxDropDownHeight = 150;

      _tb = tb;
      tb.TextChanged += _tbTextChanged;
      tb.LostFocus += _tbLostFocus;
      tb.KeyDown += _tbKeyDown;
    }
    #endregion

    #region ** object model

    /// <summary>
    /// Gets or sets items to display in the drop down list.
    /// </summary>
    public ICollection<object> DropDownItems
    {
      get { return ListBox.Items; }
      set { ListBox.ItemsSource = value; }
    }
    /// <summary>
    /// Gets or sets the index of the selected item in the drop down list.
    /// </summary>
    public int SelectedIndex
    {
      get { return ListBox.SelectedIndex; }
      set { Select(value); }
    }
    /// <summary>
    /// Gets or sets a value indicating whether the drop down list is visible.
    /// </summary>
    public bool IsDroppedDown
    {
      get { return _popup != null && _popup.IsOpen; }
      set
      {
        var wasDroppedDown = IsDroppedDown;
        // Only a real open-to-closed change selects the text and closes; exceptions from closing
        // are swallowed.
        if (IsDroppedDown && !value)
        {
          try
          {
            _tb.SelectAll();
            CloseDropDown();
          }
          catch { }
        }
        else if (value)
        {
          ShowDropDown();
        }
        // The event fires only when the open state actually changed, not on every assignment.
        if (wasDroppedDown != IsDroppedDown)
        {
          OnIsDroppedDownChanged(EventArgs.Empty);
        }
    }
    }

    /// <summary>
    /// Fires before the drop down list is shown or hidden.
    /// </summary>
    public event EventHandler IsDroppedDownChanged;

    /// <summary>
    /// Raises the <see cref="IsDroppedDownChanged"/> event.
    /// </summary>
    /// <param name="e">Not used.</param>
    protected virtual void OnIsDroppedDownChanged(EventArgs e)
    {
      if (IsDroppedDownChanged != null)
      {
        IsDroppedDownChanged(this, e);
      }
    }
    /// <summary>
    /// Gets or sets the maximum height of the drop down list.
    /// </summary>
    public double MaxDropDownHeight { get; set; }
    /// <summary>
    /// Gets or sets a value inicating whether the user can type into the TextBox.
    /// </summary>
    public bool IsEditable { get; set; }
    /// <summary>
    /// Gets or sets a vlue inicating whether the drop down list can be shown.
    /// </summary>
    public bool IsDropDownEnabled { get; set; }
    /// <summary>
    /// Gets a reference to the <see cref="ListBox"/> used as the drop down.
    /// </summary>
    public ListBox ListBox
    {
      get
      {
        if (_lb == null)
        {
          _lb = new ListBox();
          _lb.BorderBrush = _ddBrush;
          _lb.IsTabStop = false;
          _lb.SelectionChanged += _lbSelChanged;
          _lb.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
        }
        return _lb;
      }
    }
    private static Brush _ddBrush = new SolidColorBrush(Colors.Silver);
    #endregion

    #region ** implementation
    // check whether there's an items source
    internal bool HasItems()
    {
      return _lb != null && _lb.Items != null && _lb.Items.Count > 0;
    }
    private void _lbSelChanged(object sender, SelectionChangedEventArgs e)
    {
      // scroll currently selected item into view
      if (ListBox.SelectedItem != null)
      {
        ListBox.ScrollIntoView(ListBox.SelectedItem);
      }

      // update text when the user chooses an item from the drop down
      if (_updatingSelection)
      {
        // A selection set by Select must not echo back into the text box or close the drop down.
        _updatingSelection = false;
        return;
      }

      // close drop down and update combo if this wasn't a silent change
      if (ListBox.SelectedItem != null)
        {
        SetText(ListBox.SelectedItem.ToString());
        _tb.SelectAll();
        }
      IsDroppedDown = false;
    }

    private void _tbTextChanged(object sender, TextChangedEventArgs e)
    {
      // handle silent changes (done in Select)
      if (_updatingText)
      {
        // SetText sets this flag just before changing the text, so that one TextChanged is
        // skipped.
        _updatingText = false;
        return;
      }

      // make sure we're not calling this when we have no items
      if (!HasItems())
      {
        return;
      }

      // if user is typing, look for an item that starts with the given text
      var fromTyping = _keyDown;
      _keyDown = false;
      // When editable, only changes that follow a key press drive auto-complete; programmatic text
      // changes are left alone.
      if (IsEditable && !fromTyping)
      {
        return;
      }

      // search for an item that starts with the typed string
      var selectionStart = _tb.Text.Length;
      var index = SearchItem();

      // not found
      if (index < 0 && !IsEditable)
      {
        // let the value be null on purpose
        selectionStart = 0;
        if (ListBox.Items.Count > 0)
        {
          index = Math.Max(0, SelectedIndex);
        }
        else
        {
          SetText(string.Empty);
        }
      }

      // select the item and select the text after the cursor
      Select(index);
      if (index > -1)
      {
        // preserve any additional typed text
        var selectionLength = _tb.Text.Length - selectionStart;
        _tb.Select(selectionStart, selectionLength);
      }
    }

    private void _tbKeyDown(object sender, KeyRoutedEventArgs e)
    {
      // remember whether the user is typing
      var preventKeyDown = e.Key == VirtualKey.Delete || e.Key == VirtualKey.Back;
      if (!preventKeyDown)
      {
        _keyDown = true;
      }

      // handle keys when the dropDown is visible and has items
      if (!IsDropDownEnabled || _lb == null || _lb.Items == null || _lb.Items.Count == 0)
      {
        return;
      }
      var index = SelectedIndex;
      switch (e.Key)
      {
        // up arrow: move up
        case VirtualKey.Up:
          // Up from the first item wraps to the last; with no selection it goes to the first.
          Select(index < 0 ? 0 : index > 0 ? index - 1 : ListBox.Items.Count - 1);
          e.Handled = true;
          break;

        // down arrow: move down
        case VirtualKey.Down:
          if (!IsDroppedDown && (Kbd.IsControlPressed() || Kbd.IsShiftPressed()))
          {
            IsDroppedDown = true;
          }
          else
          {
            // Down past the last item wraps to the first.
            Select(index < ListBox.Items.Count - 1 ? index + 1 : 0);
          }
          e.Handled = true;
          break;
        case VirtualKey.Escape:
        case VirtualKey.Enter:
          // Moves the caret to the end and drops any auto-completed selection.
          _tb.Select(int.MaxValue, 0);
          if (IsDroppedDown)
          {
            IsDroppedDown = false;
            e.Handled = true;
          }
          break;

        // tab: close, maybe change text
        case VirtualKey.Tab:
          IsDroppedDown = false;
          break;
      }
    }

    private void _tbLostFocus(object sender, RoutedEventArgs e)
    {
      // hide drop down when control loses focus
      if (IsDroppedDown && !Util.Util.ContainsFocus(_tb))
      {
        IsDroppedDown = false;
      }
    }

    private void DropDownProvider_SizeChanged(object sender, SizeChangedEventArgs e)
    {
      CloseDropDown();
    }

    // open the drop down
    private void ShowDropDown()
    {
      // bail out if no items
      if (ListBox.Items.Count == 0)
      {
        return;
      }

      // create/resize the popup
      var dtc = _tb.GetParents(true, false).LastOrDefault() as FrameworkElement;
      if (dtc != null)
      {
        // if we don't have one already, create popup
        if (_popup == null)
        {
          _popup = new Popup();
          _popup.Child = ListBox;
          // Subscribed once, together with creating the popup.
          dtc.SizeChanged += DropDownProvider_SizeChanged;
        }

        // adjust dropdown element
        var tb = _tb;
        ListBox.SelectedItem = _tb.Text;
        ListBox.FontFamily = _tb.FontFamily;
        ListBox.FontSize = _tb.FontSize;
        ListBox.MinWidth = tb.ActualWidth;
        ListBox.MaxHeight = MaxDropDownHeight;
        ListBox.Width = double.NaN;
        ListBox.Foreground = _tb.Foreground;
        if (_tb.Background != null)
        {
          ListBox.Background = _tb.Background;
        }

        try
        {
          // position the popup
          Util.Util.PositionPopup(_popup, tb);
        }
        catch
        {
          // If positioning fails the popup stays closed.
          return;
        }

        // show popup
        _popup.IsOpen = true;

        // make drop-down wider if needed
        ListBox.UpdateLayout();
        ListBox.Width = Math.Max(_tb.ActualWidth, ListBox.ActualWidth);

        // position popup over text box
        Util.Util.PositionPopup(_popup, tb);

        // scroll selected item into view
        if (ListBox.SelectedItem != null)
        {
          ListBox.ScrollIntoView(ListBox.SelectedItem);
        }
      }
    }

    // close the drop down
    private void CloseDropDown()
    {
      // close the dropdown
      if (_popup != null && _popup.IsOpen)
      {
        _popup.IsOpen = false;
        // Focus goes back to the text box so typing can continue after the list closes.
        Util.Util.SetFocus(_tb);
      }
    }

    // finds an item that starts with the current text
    private int SearchItem()
    {
      // search starts at the currently selected item
      // if none is selected, search starts at the first item
      var start = Math.Max(0, SelectedIndex);

      // find the first item that matches at least a prefix of the TextBox text
      for (int i = 0; i < ListBox.Items.Count; i++)
      {
        var index = (start + i) % ListBox.Items.Count;
        var item = ListBox.Items[index].ToString();
        // An empty text matches every item, so the start item is returned.
        if (item.StartsWith(_tb.Text, StringComparison.OrdinalIgnoreCase))
        {
          return index;
        }
      }

      // no match found
      return -1;
    }

    // select an item in the list
    private void Select(int index)
    {
      // select the matching item (silently)
      if (ListBox.Items.Count > 0)
      {
        _updatingSelection = true;
        ListBox.SelectedIndex = index;
        _updatingSelection = false;
      }

      // update TextBox based on selection
      if (ListBox.SelectedItem != null)
      {
        SetText(ListBox.SelectedItem.ToString());
        _tb.SelectAll();
      }
    }

    // set the text on the text box silently
    private void SetText(string text)
    {
      // No change means no TextChanged event, so the skip flag must not be set or it would swallow
      // the next real change.
      if (_tb.Text != text)
      {
        _updatingText = true;
        _tb.Text = text;
      }
    }
    #endregion
  }
}
