using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.Foundation;
using C1.Util;
using Windows.UI;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using System.Collections;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Provides a drop-down like user interface for the <see cref="TextBox"/> control.
    /// </summary>
    internal class DropDownProvider
    {
        // ** fields
        TextBox _tb;
        /// <summary>
        /// Created on first ShowDropDown and then reused; it hosts the shared ListBox.
        /// </summary>
        Popup _popup;
        ListBox _lb;
        static Color _ddColor = Colors.Silver;
        /// <summary>
        /// Set by any key except Back and Delete; tells the text handler that the last edit came
        /// from typing, so autocomplete runs on it.
        /// </summary>
        bool _keyDown;
        /// <summary>
        /// Flags that mark the next text or selection event as caused by this class, so the
        /// handlers skip it and do not loop.
        /// </summary>
        bool _updatingText, _updatingSelection;

        // ** ctors

        // ctor given a text box
        public DropDownProvider(TextBox tb)
        {
            // Starts as true so the first text change is treated as typed.
            _keyDown = true;
            IsEditable = true;
            IsDropDownEnabled = true;
            // Default list height in pixels; applied as MaxHeight each time the list is shown.
            MaxDropDownHeight = 150;

            _tb = tb;
            tb.TextChanged += _tbTextChanged;
            tb.LostFocus += _tbLostFocus;
            tb.KeyDown += _tbKeyDown;
        }

        // ** object models

        /// <summary>
        /// Gets or sets the collection of items shown in the drop-down list.
        /// </summary>
        public ICollection<Object> DropDownItems
        {
            get { return ListBox.Items; }
            set { ListBox.ItemsSource = value; }
        }

        /// <summary>
        /// Gets or sets the zero-based index of the selected item in the drop-down list.
        /// </summary>
        public int SelectedIndex
        {
            get { return ListBox.SelectedIndex; }
            set { Select(value); }
        }

        /// <summary>
        /// Gets a value indicating whether the drop-down list is displayed.
        /// </summary>
        public bool IsDroppedDown
        {
            get { return _popup != null && _popup.IsOpen; }
            set
            {
                var old = IsDroppedDown;
                // Closing also selects all the text; any failure while closing is swallowed.
                if (IsDroppedDown && !value)
                {
                    try
                    {
                        _tb.SelectAll();
                        CloseDropDown();
                    }
                    catch
                    {
                    }
                }
                else if (value)
                {
                    ShowDropDown();
                }
                // The event is raised only on a real change, so ShowDropDown returning early
                // without opening does not raise it.
                if (old != IsDroppedDown)
                {
                    OnIsDroppedDownChanged(EventArgs.Empty);
                }
            }
        }

        public event EventHandler IsDroppedDownChanged;
        protected virtual void OnIsDroppedDownChanged(EventArgs e)
        {
            if (IsDroppedDownChanged != null)
            {
                IsDroppedDownChanged(this, e);
            }
        }
        /// <summary>
        /// Gets or sets the height of the drop-down list.
        /// </summary>
        public double MaxDropDownHeight
        {
            get;
            set;
        }
        /// <summary>
        /// Gets a value indicating whether the text portion of a <see cref="DropDown"/>
        /// can be edited.
        /// </summary>
        public bool IsEditable
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a value indicating whether the drop-down list does
        /// not respond to key and mouse events.
        /// </summary>
        public bool IsDropDownEnabled
        {
            get;
            set;
        }
        /// <summary>
        /// Gets a reference to the drop-down list.
        /// </summary>
        public ListBox ListBox
        {
            get
            {
                if (_lb == null)
                {
                    _lb = new ListBox();
                    _lb.BorderBrush = new SolidColorBrush(_ddColor);
                    _lb.IsTabStop = false;
                    _lb.SelectionChanged += _lbSelChanged;
                    // Horizontal scrolling is off, so long items widen the list through the width
                    // fix in ShowDropDown instead of scrolling.
                    _lb.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
                }
                return _lb;
            }
        }

        internal bool HasItems()
        {
            return _lb != null && _lb.Items != null && _lb.Items.Count > 0;
        }
        // ** event handlers

        // a selection was made using the the list
        void _lbSelChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListBox.SelectedItem != null)
            {
                // Scrolling runs even for selections made by this class, so arrow keys keep the
                // item visible.
                ListBox.ScrollIntoView(ListBox.SelectedItem);
            }

            if (_updatingSelection)
            {
                // One selection event is eaten when the flag is set. Select also clears the flag
                // right after setting the index, so this catches only events raised while it is
                // still set.
                _updatingSelection = false;
                return;
            }

            // do the select and highlight
            if (ListBox.SelectedItem != null)
            {
                // A click in the list copies the item text, selects it all and closes the list.
                SetText(ListBox.SelectedItem.ToString());
                _tb.SelectAll();
            }

            // hide list
            IsDroppedDown = false;
        }

        // use typed a letter in the "activation key" textbox
        void _tbTextChanged(object sender, TextChangedEventArgs e)
        {
            // no endless loops
            if (_updatingText)
            {
                // Skips the one TextChanged event caused by SetText.
                _updatingText = false;
                return;
            }

            // no key pressed, don't mess with text/selection
            if (!HasItems())
            {
                return;
            }
            var hasKey = _keyDown;
            _keyDown = false;
            // In editable mode, changes not caused by a keystroke (including Back and Delete)
            // leave the text alone, so deleting does not complete the text again.
            if (IsEditable && !hasKey)
            {
                return;
            }

            // selection start
            var selStart = _tb.Text.Length;

            // search as the user types
            var index = SearchItem();

            // can't select anything? use the first item
            if (index < 0 && !IsEditable)
            {
                selStart = 0;
                if (ListBox.Items.Count > 0)
                {
                    // In non-editable mode an unmatched entry falls back to the current item, or
                    // the first one, and all the text gets selected.
                    index = Math.Max(0, SelectedIndex);
                }
                else
                {
                    SetText(string.Empty);
                }
            }

            // select and maintain selection in textbox
            Select(index);
            if (index > -1)
            {
                // If nothing matched in editable mode, index is -1 and the typed text stays
                // unselected.
                _tb.Select(selStart, _tb.Text.Length - selStart);
            }
        }

        void _tbKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key != Windows.System.VirtualKey.Back && e.Key != Windows.System.VirtualKey.Delete)
                _keyDown = true;

            // ignore keys if drop down is empty
            if (!IsDropDownEnabled || _lb == null || _lb.Items == null || _lb.Items.Count == 0)
                return;

            // respond to keys
            var index = SelectedIndex;
            switch (e.Key)
            {
                // up arrow
                case Windows.System.VirtualKey.Up:
                    // Up wraps from the first item to the last; with no selection it goes to the
                    // first.
                    Select(index < 0 ? 0 : index > 0 ? index - 1 : ListBox.Items.Count - 1);
                    e.Handled = true;
                    break;

                // down arrow
                case Windows.System.VirtualKey.Down:
                    // Ctrl or Shift with Down opens a closed list; otherwise Down moves on,
                    // wrapping from the last item to the first.
                    if (IsDroppedDown || (!Kbd.IsControlPressed() && !Kbd.IsShiftPressed()))
                        Select(index < ListBox.Items.Count - 1 ? index + 1 : 0);
                    else
                        IsDroppedDown = true;
                    e.Handled = true;
                    break;

                // enter: clear selection, return value and exit
                case Windows.System.VirtualKey.Enter:
                case Windows.System.VirtualKey.Escape:
                    // Moves the caret to the end. The key is marked handled only when it closed
                    // the list, so the grid still gets Enter or Escape to end the edit.
                    _tb.Select(int.MaxValue, 0);
                    if (IsDroppedDown)
                    {
                        IsDroppedDown = false;
                        e.Handled = true;
                    }
                    break;

                // tab key: return value and exit
                case Windows.System.VirtualKey.Tab:
                    IsDroppedDown = false;
                    // Tab is not handled, so normal focus movement goes on after the list closes.
                    break;
            }
        }

        // ** implementation

        // tbLostFocus: 
        // if the focus moves outside of both the drop-down list and the
        // textbox, then close the dd
        void _tbLostFocus(object sender, RoutedEventArgs e)
        {
            // Focus that moves into the popup list does not close it; only focus leaving both
            // elements does.
            if (IsDroppedDown && !Util.Util.ContainsFocus(_tb))
            { 
                IsDroppedDown = false;
            }
        }
        
        private void DropDownProvider_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Any resize of the host closes the list, because its position would no longer match
            // the text box.
            CloseDropDown();
        }

        // show the drop-down list
        void ShowDropDown()
        {
            if (ListBox.Items.Count == 0)
                return;

            // get the root element (the one with the toolbar)
            var host = (UIElementEx.GetParents(_tb, true, false)).LastOrDefault() as FrameworkElement;
            if (host != null)
            {
                // create the popup if necessary
                if (_popup == null)
                {
                    _popup = new Popup();
                    _popup.Child = ListBox;
                    // Hooked once, when the popup is created; the handler is never removed.
                    host.SizeChanged += DropDownProvider_SizeChanged;
                }

                // get reference to base element
                var refElement = _tb;

                // update properties from base control
                ListBox.SelectedItem = _tb.Text;
                ListBox.FontFamily = _tb.FontFamily;
                ListBox.FontSize = _tb.FontSize;
                ListBox.MinWidth = refElement.ActualWidth;
                ListBox.MaxHeight = MaxDropDownHeight;
                // NaN lets the list size itself for the measure step below.
                ListBox.Width = Double.NaN;
                ListBox.Foreground = _tb.Foreground;
                if (_tb.Background != null)
                    ListBox.Background = _tb.Background;

                // position popup
                try
                {
                    Util.Util.PositionPopup(_popup, refElement);
                }
                catch
                {
                    // If positioning fails the list is not opened.
                    return;
                }

                // show list
                _popup.IsOpen = true;

                // adjust list width
                ListBox.UpdateLayout();
                // The list is first shown to measure it, then widened to at least the text box
                // width and positioned again at that size.
                ListBox.Width = Math.Max(_tb.ActualWidth, ListBox.ActualWidth);

                // reposition popup
                Util.Util.PositionPopup(_popup, refElement);

                // scroll into view
                if (ListBox.SelectedItem != null)
                {
                    ListBox.ScrollIntoView(ListBox.SelectedItem);
                }
            }
        }

        // close the drop-down list
        void CloseDropDown()
        {
            if (_popup != null && _popup.IsOpen)
            {
                _popup.IsOpen = false;
                // Focus returns to the text box so that typing goes on after the list closes.
                Util.Util.SetFocus(_tb);
            }
        }

        // search for the first item in the list that matches the control's text
        int SearchItem()
        {
            // The search starts at the current item and wraps, so the current match stays chosen
            // while it still fits. For example, with 5 items and item 3 selected it checks
            // 3,4,0,1,2.
            int i0 = Math.Max(0, SelectedIndex);
            for (int i = 0; i < ListBox.Items.Count; i++)
            {
                int i1 = (i0 + i) % ListBox.Items.Count;
                string s = ListBox.Items[i1].ToString();
                // This is a prefix match without case; empty text matches the starting item.
                if (s.StartsWith(_tb.Text, StringComparison.OrdinalIgnoreCase))
                {
                    return i1;
                }
            }
            return -1;
        }

        // select an item and update baed control
        void Select(int index)
        {
            if (ListBox.Items.Count > 0)
            {
                _updatingSelection = true;
                // Index -1 clears the selection; the flag stops the list handler from closing the
                // list.
                ListBox.SelectedIndex = index;
                _updatingSelection = false;
            }
            if (ListBox.SelectedItem != null)
            {
                SetText(ListBox.SelectedItem.ToString());
                _tb.SelectAll();
            }
        }

        // update the text box text
        void SetText(string text)
        {
            if (_tb.Text != text)
            {
                // Set only when the text really changes, since an unchanged assignment raises no
                // event to clear the flag.
                _updatingText = true;
                _tb.Text = text;
            }
        }
    }
}
