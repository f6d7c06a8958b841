/*
 * Builds a checked list box: a "(Select all)" check box docked on top and a vertically scrolling
 * stack of check box items below it, with each item's state kept in a dictionary keyed by the
 * item's text. Clicking an item copies its state into that dictionary and recomputes the
 * select-all box as checked, unchecked or indeterminate. Clicking the select-all box pushes its
 * state to every item. UpdateCheckList is the shared re-entry guard that keeps these two paths
 * from running inside each other. Keyboard handling moves a single selected index between the
 * items and the select-all box, typed characters run a timed incremental text search, and state
 * changes are reported through ItemChecked, with index -1 for the select-all box.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

#pragma warning disable 1591 // ignore missing doc comments

namespace C1.Framework
{
    // base class of list box
    public class ListBoxElement : DockPanel
    {
        #region C1ItemCheckEventArgs Class

        /// <summary>
        /// Carries one check state change; Index is the item position in the list, or -1 when the
        /// change belongs to the select-all box.
        /// </summary>
        protected class C1ItemCheckEventArgs : EventArgs
        {
            /// <summary>
            /// check state before modify.
            /// </summary>
            public readonly CheckState OldValue;
            /// <summary>
            /// new check state.
            /// </summary>
            public readonly CheckState NewValue;
            /// <summary>
            /// Index of item was checked.
            /// </summary>
            public readonly int Index;

            public C1ItemCheckEventArgs(int index, CheckState oldValue, CheckState newValue)
            {
                this.Index = index;
                this.OldValue = oldValue;
                this.NewValue = newValue;
            }
        }
        #endregion


        #region Fields

        /// <summary>
        /// Scroll panel that, on each dirty layout, sizes the scroll steps from the vertical
        /// maximum and stretches the item stack to the width left over.
        /// </summary>
        internal class ListScrollBarPanel : ScrollBarPanel
        {
            public override void Layout(Graphics g)
            {
                if (IsDirty)
                {
                    if (ContentElement != null)
                    {

                        if (ContentElement.Height > 0)
                        {
                            // Steps are fractions of the scroll range: with a Maximum of 400,
                            // SmallChange is 20 and LargeChange is 40. Integer division makes them
                            // 0 when Maximum is under 20 or 10.
                            ScrollBarVertical.SmallChange = ScrollBarVertical.Maximum / 20;
                            ScrollBarVertical.LargeChange = ScrollBarVertical.Maximum / 10;
                        }

                        // Content width is the panel width less the content padding, and less the
                        // second child's width when that child is visible, so the items never sit
                        // under it.
                        var actualContentWidth = Width - ContentElement.RenderStyle.Padding.Width;
                        if (Children[1].Visible)
                            actualContentWidth -= Children[1].Width;
                        ContentElement.Width = actualContentWidth;
                    }
                }
                // Runs after the adjustments so the base layout sees the updated step sizes and
                // content width.
                base.Layout(g);
            }
        }
        #endregion

        #region ctor

        public ListBoxElement()
        {
            // Starts with no parts, so NullString and EmptyString both return an empty string
            // until NullEmptyString is set.
            _setItems = new string[0];
            // One style object is shared by the select-all text and every item text added later,
            // so changing its padding changes them all.
            _textStyle = new Style()
            {
                Padding = ListPadding
            };

            _checkAll = new CheckBoxButtonElement
            {
                Text = "(Select all)",
                Focusable = true,
                ShowFocusRectangle = true,
                ShowIndeterminate = true
            };
            _checkAll.GetTextElement().Style = _textStyle;
            // Caches the select-all state last reported, used as OldValue for the next select-all
            // event.
            _caCheckState = _checkAll.CheckState;

            _scrollBarPanel = new ListScrollBarPanel();
            _panel = new StackPanel() { Style = new Style() { HorizontalAlignment = Alignment.Spread } };
            _panel.AutoWidth = true;
            // The stack is the scrolled content; the panel shows only a vertical bar and starts at
            // ListHeight.
            _scrollBarPanel.ContentElement = _panel;
            _scrollBarPanel.AutoWidth = true;
            _scrollBarPanel.Height = ListHeight;
            _scrollBarPanel.ScrollBars = ScrollBars.Vertical;

            _checkAll.Click += new EventHandler(HandlerCheckAllClick);
            _checkAll.GotFocus += new EventHandler(HandlerCheckAllGotFocus);

            // Docking order puts the select-all box at the top and lets the scrolled list fill the
            // rest.
            AddChild(_checkAll, DockStyle.Top);
            AddChild(_scrollBarPanel, DockStyle.Fill);
            _scrollBarPanel.ContentElement.HitTestable = true;
            Focusable = true;
        }

        public ScrollBarPanel ScrollableCheckList
        {
            get
            {
                return this._scrollBarPanel;
            }
        }

        /// <summary>
        /// Reports the select-all change first, then copies it into every check box item, with
        /// Indeterminate applied to items as Unchecked. UpdateCheckList is raised for the loop, so
        /// a nested UpdateSelectAllCheckState or select-all click during it returns at once.
        /// </summary>
        void HandlerCheckAllClick(object sender, EventArgs e)
        {
            if (!UpdateCheckList)
            {
                OnItemChecked(new C1ItemCheckEventArgs(-1, _caCheckState, CheckAll.CheckState));
                _caCheckState = CheckAll.CheckState;

                CheckState check = (CheckAll.CheckState == CheckState.Checked) ? CheckState.Checked : CheckState.Unchecked;
                UpdateCheckList = true;
                for (int i = 0; i < _panel.Children.Count; i++)
                {
                    // Skips children that are not check buttons; each item still raises its own
                    // ItemChecked when its state actually changes.
                    if (_panel.Children[i] is CheckButtonElement)
                        SetItemCheckState(i, check);
                }
                // Clears the item selection; the setter moves no focus for -1.
                SelectedIndex = -1;
                UpdateCheckList = false;
            }
        }

        /// <summary>
        /// Focus on the select-all box means no item is selected.
        /// </summary>
        void HandlerCheckAllGotFocus(object sender, EventArgs e)
        {
            SelectedIndex = -1;
        }

        #endregion

        #region public properties
        /// <summary>
        /// Re-entry guard shared by the select-all handler and UpdateSelectAllCheckState; while it
        /// is true, both return without doing anything.
        /// </summary>
        public bool UpdateCheckList { get; set; }

        public CheckBoxButtonElement CheckAll
        {
            get
            {
                return this._checkAll;
            }
        }

        /// <summary>
        /// Dropping the dictionary clears all stored states too; it is recreated on the next
        /// lookup.
        /// </summary>
        public void ClearItems()
        {
            _panel.Children.Clear();
            _checkStates = null;
        }

        /// <summary>
        /// Returns the live child list of the item stack, so its positions match the indexes used
        /// by the check state methods.
        /// </summary>
        public ElementList Items
        {
            get
            {
                return _panel.Children;
            }
        }

        /// <summary>
        /// Semicolon-separated list: setting "a;b" stores two parts and reading joins them back.
        /// Null is ignored and keeps the previous parts.
        /// </summary>
        public string NullEmptyString
        {
            get
            {
                return String.Join(";", _setItems);
            }
            set
            {
                if (value != null)
                    _setItems = value.Split(';');
            }
        }

        /// <summary>
        /// First stored part, or an empty string when the joined text is empty.
        /// </summary>
        public string NullString
        {
            get
            {
                if (string.IsNullOrEmpty(this.NullEmptyString))
                    return string.Empty;
                else
                    return _setItems[0];
            }
        }
        /// <summary>
        /// Second stored part, falling back to the first when there is only one: "a;b" gives "b",
        /// and "a" gives "a".
        /// </summary>
        public string EmptyString
        {
            get
            {
                if (string.IsNullOrEmpty(this.NullEmptyString))
                    return String.Empty;
                else
                    if (_setItems.Length > 1)
                        return _setItems[1];
                    else
                        return _setItems[0];
            }
        }
        #endregion

        #region Keydown

        /// <summary>
        /// Gap after which a new key press starts a fresh search instead of extending the typed
        /// text.
        /// </summary>
        private readonly TimeSpan _key_interval = TimeSpan.FromSeconds(1);

        /// <summary>
        /// The select-all box gets the key first when it has focus; otherwise the character feeds
        /// the incremental search, and _handled records whether the search consumed it for OnKeyUp.
        /// </summary>
        public override void OnKeyPress(KeyPressEventArgs e)
        {

            if (_checkAll.Focused)
            {
                _checkAll.OnKeyPress(e);
            }
            if (e.Handled)
                return;

            if (HandleKeyPress(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            _handled = false;
        }

        public override void OnKeyDown(KeyEventArgs e)
        {

            // Ctrl+Up and Ctrl+Down jump to the nearest checked item above or below the selection
            // and mark the key handled even when none is found.
            if (e.Modifiers == Keys.Control)
            {
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.Up:
                        for (int i = SelectedIndex - 1; i > 0; i--)
                        {
                            if (GetItemChecked(i))
                            {
                                SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        for (int i = SelectedIndex + 1; i < _panel.Children.Count - 1; i++)
                        {
                            if (GetItemChecked(i))
                            {
                                SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                }
                return;
            }

            // hasShift is true when Shift is not held, so Shift+Tab counts as moving up and plain
            // Tab as moving down, alongside the arrow keys.
            bool hasShift = ((e.Modifiers & Keys.Shift) == 0);
            bool isTab = (e.KeyCode == Keys.Tab);
            bool isUp = (e.KeyCode == Keys.Up || e.KeyCode == Keys.Left || (isTab && !hasShift));
            bool isDown = (e.KeyCode == Keys.Down || e.KeyCode == Keys.Right || (isTab && hasShift));

            if (isUp)
            {
                // Moving up from the first item returns focus to the select-all box.
                if (SelectedIndex == 0)
                {
                    _checkAll.Focus();
                    e.Handled = true;
                    return;
                }
                else
                {
                    // With no selection the upward search starts at the last item, and disabled
                    // items are skipped: with selection 3 and item 2 disabled, item 1 is selected.
                    for (int i = (SelectedIndex == -1 ? _panel.Children.Count - 1 : SelectedIndex - 1); i >= 0; i--)
                    {
                        if (_panel.Children[i].Enabled)
                        {
                            SelectedIndex = i;
                            e.Handled = true;
                            break;
                        }
                    }
                }
                if (e.Handled)
                    return;
            }
            if (isDown)
            {
                // With an empty list and no selection this also holds (-1 equals Count - 1). At
                // this point Tab is passed to the base handling, while Down or Right wraps to the
                // select-all box.
                if (SelectedIndex == _panel.Children.Count - 1)
                {
                    if (isTab)
                    {
                        base.OnKeyDown(e);
                        return;
                    }
                    else
                    {
                        _checkAll.Focus();
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    // With no selection the downward search starts at item 0, skipping disabled
                    // items.
                    for (int i = (SelectedIndex == -1 ? 0 : SelectedIndex + 1); i < _panel.Children.Count; i++)
                    {
                        if (_panel.Children[i].Enabled)
                        {
                            SelectedIndex = i;
                            e.Handled = true;
                            break;
                        }
                    }
                }
                if (e.Handled)
                    return;
            }


            // Keys that did not move the selection, such as Space, go to the select-all box when
            // it is focused, else to the selected item after it is scrolled into view.
            if (!e.Handled && _checkAll.Focused)
            {
                _checkAll.OnKeyDown(e);
            }
            if (e.Handled)
                return;

            if (SelectedIndex > -1 && SelectedIndex < _panel.Children.Count)
            {
                this._scrollBarPanel.ScrollablePanel.ScrollIntoView(_panel.Children[SelectedIndex]);
                _panel.Children[SelectedIndex].OnKeyDown(e);
            }

            if (e.Handled)
                return;

            // Only keys that nothing above handled reach the base element.
            base.OnKeyDown(e);
        }

        public override void OnKeyUp(KeyEventArgs e)
        {

            if (_checkAll.Focused)
            {
                _checkAll.OnKeyUp(e);
            }

            // Keys that belong to the select-all box stop here.
            if (e.Handled || _checkAll.Focused)
                return;

            // KeyUp skips the selected item when the search consumed the matching key press, so a
            // typed search character does not also act on the item.
            if (SelectedIndex > -1 && SelectedIndex < _panel.Children.Count && !_handled)
            {
                _panel.Children[SelectedIndex].OnKeyUp(e);
            }
        }

        /// <summary>
        /// Appends the character to the search text, restarting the text when more than
        /// _key_interval has passed, and selects the first check box item whose text contains it,
        /// ignoring case. The scan starts at the current selection (or 0) and wraps: with selection
        /// 3 of 5 items it tries 3, 4, 0, 1, 2. Returns true only when a match is selected.
        /// </summary>
        internal bool HandleKeyPress(char keyChar)
        {
            if (_lastKeyPressTime != DateTime.MinValue && (DateTime.Now - _lastKeyPressTime) > this._key_interval)
            {
                _searchText = string.Empty;
            }
            //skip first whitespace 
            if (_searchText == string.Empty && keyChar == ' ')
            {
                // A leading space is not searched and reports unhandled, so OnKeyUp forwards it to
                // the selected item.
                _handled = false;
                return false;
            }

            // A space after other characters becomes part of the search text, so labels with
            // several words can be matched.
            _searchText += keyChar;
            _lastKeyPressTime = DateTime.Now;
            _handled = true;

            int count = this._panel.Children.Count;
            for (int i = 0; i < count; i++)
            {
                // if we did not select an item, we use the first one
                int index = (SelectedIndex >= 0 ? SelectedIndex : 0) + i;
                // Modulo wraps the scan past the end back to the first item.
                index = index % count;

                CheckBoxButtonElement element = this._panel.Children[index] as CheckBoxButtonElement;
                if (element == null) // not CheckBoxButtonElement
                    continue;

                if ((element.Text ?? string.Empty).IndexOf(this._searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    SelectedIndex = index;
                    return true;
                }
            }
            // No match returns false, and OnKeyPress then clears _handled, but the typed text is
            // kept for the next press within the interval.
            return false;
        }

        /// <summary>
        /// Arrow keys are claimed as input so they are delivered to OnKeyDown.
        /// </summary>
        public override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down)
                return true;
            return base.IsInputKey(keyData);
        }
        /// <summary>
        /// Focus entering the list lands on the select-all box, not on an item.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            _checkAll.Focus();
        }

        /// <summary>
        /// Leaving the list drops the item selection.
        /// </summary>
        public override void OnLostFocus(EventArgs e)
        {
            SelectedIndex = -1;
        }

        private int _selectedIndex = -1;
        /// <summary>
        /// An out-of-range value stores -1. A valid new index is scrolled into view and given
        /// focus; -1 or an unchanged value moves neither the scroll position nor the focus.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                if (_selectedIndex == value)
                    return;

                if (value < 0 || value >= this._panel.Children.Count)
                {
                    _selectedIndex = -1;
                }
                else
                    _selectedIndex = value;

                if (_selectedIndex == -1)
                    return;

                Element ele = _panel.Children[SelectedIndex];
                this._scrollBarPanel.ScrollablePanel.ScrollIntoView(ele);
                ele.Focus();
            }
        }
        #endregion

        #region Items CheckState

        /// <summary>
        /// Adds a check box item at the end of the stack with the shared text style and applies the
        /// initial state through SetItemChecked, which raises ItemChecked only when that state
        /// differs from the one stored for this text.
        /// </summary>
        public void AddItem(string text, bool isChecked)
        {
            CheckBoxButtonElement items = new CheckBoxButtonElement
            {
                Text = text,

                Focusable = true,
                ShowFocusRectangle = true,
                AutoHeight = true, AutoWidth = true
            };
            items.GetTextElement().Style = _textStyle;
            items.Click += new EventHandler(_items_Click);
            this._panel.Children.Add(items);
            SetItemChecked(_panel.Children.Count - 1, isChecked);
            Invalidate(true);
        }

        /// <summary>
        /// Selects the clicked item, copies the check box's current Checked value into the stored
        /// state (raising ItemChecked if it differs), then recomputes the select-all box.
        /// </summary>
        void _items_Click(object sender, EventArgs e)
        {
            CheckBoxButtonElement cb = sender as CheckBoxButtonElement;
            if (cb != null)
            {
                int index = _panel.Children.IndexOf(cb);
                SelectedIndex = index;
                SetItemChecked(index, cb.Checked);
            }
            UpdateSelectAllCheckState();
        }
        /// <summary>
        /// Computes the select-all state from the items: Checked when every item is checked,
        /// Unchecked when every item is unchecked, Indeterminate otherwise, and Checked for an
        /// empty list. ItemChecked with index -1 is raised only when the state changes. Does
        /// nothing while UpdateCheckList is set.
        /// </summary>
        public virtual void UpdateSelectAllCheckState()
        {
            if (UpdateCheckList == true) return;

            UpdateCheckList = true;

            CheckState state = CheckState.Indeterminate;

            _caCheckState = CheckAll.CheckState;
            if (AreAllItemsChecked(true))
                state = CheckState.Checked;
            else if (AreAllItemsChecked(false))
                state = CheckState.Unchecked;

            CheckAll.CheckState = state;

            if (_caCheckState != state)
                OnItemChecked(new C1ItemCheckEventArgs(-1, _caCheckState, state));
            UpdateCheckList = false;
        }

        /// <summary>
        /// Children that are not check boxes are ignored, so a list without check boxes returns
        /// true for either argument.
        /// </summary>
        public bool AreAllItemsChecked(bool isChecked)
        {
            for (int i = 0; i < _panel.Children.Count; i++)
            {
                CheckBoxButtonElement item = _panel.Children[i] as CheckBoxButtonElement;
                if (item != null && item.Checked != isChecked)
                    return false;
            }
            return true;
        }

        public bool IsItemChecked(string item)
        {
            return GetObjectCheckState(item) == CheckState.Checked;
        }

        public bool GetItemChecked(int index)
        {
            return GetItemCheckState(index) == CheckState.Checked;
        }

        public void SetItemChecked(int index, bool check)
        {
            SetItemCheckState(index, check ? CheckState.Checked : CheckState.Unchecked);
        }

        /// <summary>
        /// Reads the stored state by the item's text, not from the check box itself, so two items
        /// with the same text report the same state.
        /// </summary>
        public CheckState GetItemCheckState(int index)
        {
            return GetObjectCheckState((_panel.Children[index] as CheckBoxButtonElement).Text);
        }


        /// <summary>
        /// Updates the dictionary first and the check box second, then raises ItemChecked with the
        /// old and new values. A state equal to the stored one changes nothing and raises no event.
        /// </summary>
        public void SetItemCheckState(int index, CheckState state)
        {
            CheckState currState = GetItemCheckState(index);
            if (state != currState)
            {
                SetObjectCheckState((_panel.Children[index] as CheckBoxButtonElement).Text, state);

                (_panel.Children[index] as CheckBoxButtonElement).CheckState = state;
                C1ItemCheckEventArgs ice = new C1ItemCheckEventArgs(index, currState, state);
                OnItemChecked(ice);
            }
        }

        /// <summary>
        /// Creates the dictionary on first use; a text with no entry reads as Unchecked.
        /// </summary>
        protected virtual CheckState GetObjectCheckState(object item)
        {

            if (this._checkStates == null)
            {
                this._checkStates = new Dictionary<object, CheckState> { };
            }

            CheckState state = CheckState.Unchecked;
            this._checkStates.TryGetValue(item, out state);
            return state;
        }

        /// <summary>
        /// Only states other than Unchecked are stored, and Unchecked removes the entry, so the
        /// dictionary holds just checked and indeterminate items.
        /// </summary>
        protected virtual void SetObjectCheckState(object item, CheckState state)
        {
            if (this._checkStates == null)
            {
                this._checkStates = new Dictionary<object, CheckState> { };
            }
            if (state != CheckState.Unchecked)
            {
                this._checkStates[item] = state;
            }
            else
            {
                if (this._checkStates.ContainsKey(item))
                    this._checkStates.Remove(item);

            }

        }

        #endregion

        #region Event ItemCheck
        /// <summary>
        /// Raised for item changes with the item index, and for select-all changes with -1.
        /// </summary>
        protected event EventHandler<C1ItemCheckEventArgs> ItemChecked;

        protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
        {
            if (ItemChecked != null)
                ItemChecked(this, e);
        }

        #endregion

        #region Field

        /// <summary>
        /// Incremental search text and the time of its last key press.
        /// </summary>
        private string _searchText = string.Empty;
        private DateTime _lastKeyPressTime = DateTime.MinValue;
        /// <summary>
        /// True when the last key press was consumed by the search; OnKeyUp then skips the selected
        /// item.
        /// </summary>
        private bool _handled;

        private CheckBoxButtonElement _checkAll;
        private ListScrollBarPanel _scrollBarPanel;
        private StackPanel _panel;
        /// <summary>
        /// Check states keyed by item text; null until the first lookup and again after ClearItems.
        /// </summary>
        private Dictionary<object, CheckState> _checkStates;
        private string[] _setItems;
        private Style _textStyle;
        private CheckState _caCheckState;

        #endregion
        /// <summary>
        /// Horizontal padding applied through the shared text style; ListHeight is the scroll
        /// panel's height.
        /// </summary>
        private Padding ListPadding = new Padding(3, 0, 3, 0);
        private int ListHeight = 200;


    }

}
