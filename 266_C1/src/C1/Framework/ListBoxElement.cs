/*
 * A checked list box built from elements: a "(Select all)" check box docked on top and a
 * vertically scrolling stack of CheckBoxButtonElement items below it. Check state is kept in a
 * dictionary keyed by each item's text. SetItemCheckState updates that dictionary and the check
 * box and raises ItemChecked for each change, and the select-all box reports with index -1. The
 * UpdateCheckList flag keeps the select-all click handler and UpdateSelectAllCheckState from
 * re-entering while a bulk change runs. Keyboard handling moves SelectedIndex among enabled items,
 * wraps through the select-all box, jumps between checked items with Ctrl+arrow, and runs a
 * one-second type-ahead search.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Framework
{
    public class ListBoxElement : DockPanel
    {
        private CheckBoxButtonElement m_pCheckAll = null;
        private ListBoxScrollPanel m_pList = null;
        private StackPanel m_pPanel = null;
        /// <summary>
        /// Created on first use by GetObjectCheckState or SetObjectCheckState, and reset to null by
        /// ClearItems. Only Checked and Indeterminate entries are stored, so a missing key reads as
        /// Unchecked.
        /// </summary>
        private Dictionary<object, CheckState> itemCheckState = null;
        private Padding m_listPadding = new Padding(3, 0, 3, 0);
        /// <summary>
        /// Parts of NullEmptyString after splitting on ';'. Starts as an empty array.
        /// </summary>
        private string[] itemEmpty;
        int m_pListHeight = 200;
        private Style m_pStyle;
        /// <summary>
        /// Select-all state before the latest change, passed as OldValue in the index -1
        /// ItemChecked event.
        /// </summary>
        CheckState checkAllPrevState;
        /// <summary>
        /// Type-ahead buffer. TypeAheadSearch clears it when more than m_pKeyTimeOut passes between
        /// keys.
        /// </summary>
        string m_pKeyString = string.Empty;
        DateTime m_pKeyDateTime = DateTime.MinValue;
        readonly TimeSpan m_pKeyTimeOut = TimeSpan.FromSeconds(1);
        /// <summary>
        /// True after a key press that went into type-ahead search. While it is set, OnKeyUp does
        /// not forward the key-up to the selected item.
        /// </summary>
        private bool m_pIsKeySelect;
        /// <summary>
        /// -1 means no item is selected. The setter keeps the value within 0..Count-1, or -1.
        /// </summary>
        private int m_pSelectedIndex = -1;

        public ListBoxElement() : base()
        {
            itemEmpty = new string[0];
            m_pStyle = new Style();
            m_pStyle.Padding = m_listPadding;
            m_pCheckAll = new CheckBoxButtonElement();
            m_pCheckAll.Text = "(Select all)";
            m_pCheckAll.Focusable = true;
            m_pCheckAll.ShowFocusRectangle = true;
            m_pCheckAll.ShowIndeterminate = true;
            // Every item check box shares m_pStyle, so the 3-pixel left and right padding applies
            // to all rows alike.
            m_pCheckAll.GetTextElement().Style = m_pStyle;
            this.checkAllPrevState = m_pCheckAll.CheckState;

            m_pList = new ListBoxScrollPanel();
            m_pPanel = new StackPanel();
            m_pPanel.Style = new Style()
            {
                HorizontalAlignment = Alignment.Spread
            };
            m_pPanel.AutoWidth = true;

            m_pList.ContentElement = m_pPanel;
            m_pList.AutoWidth = true;
            m_pList.Height = this.m_pListHeight;
            m_pList.ScrollBars = ScrollBars.Vertical;

            m_pCheckAll.Click += CheckAllList_Click;
            m_pCheckAll.GotFocus += Me_GotFocus;

            // The select-all box is docked Top first, so the list docked Fill takes the remaining
            // space below it.
            AddChild(m_pCheckAll, DockStyle.Top);
            AddChild(m_pList, DockStyle.Fill);

            m_pList.ContentElement.HitTestable = true;

            this.Focusable = true;
        }

        public ScrollBarPanel ScrollableCheckList
        {
            get { return this.m_pList; }
        }

        /// <summary>
        /// Ignored while UpdateCheckList is set. An Indeterminate result on the select-all box is
        /// applied to the items as Unchecked. Each item that actually changes raises its own
        /// ItemChecked after the index -1 event.
        /// </summary>
        void CheckAllList_Click(object sender, EventArgs e)
        {
            if (!UpdateCheckList)
            {
                OnItemChecked(new C1ItemCheckEventArgs(-1, this.checkAllPrevState, CheckAll.CheckState));
                this.checkAllPrevState = CheckAll.CheckState;
                CheckState cs = CheckAll.CheckState == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked;
                // The guard stays set for the whole loop, so UpdateSelectAllCheckState returns at
                // once if it is reached meanwhile.
                UpdateCheckList = true;
                for (int i = 0; i < this.m_pPanel.Children.Count; i++)
                {
                    if (this.m_pPanel.Children[i] is CheckButtonElement)
                    {
                        SetItemCheckState(i, cs);
                    }
                }
                SelectedIndex = -1;

                UpdateCheckList = false;
            }
        }

        /// <summary>
        /// Focus landing on the select-all box clears the item selection.
        /// </summary>
        void Me_GotFocus(object sender, EventArgs e)
        {
            SelectedIndex = -1;
        }

        public bool UpdateCheckList { get; set; }

        public CheckBoxButtonElement CheckAll
        {
            get
            {
                return this.m_pCheckAll;
            }
        }

        /// <summary>
        /// Also drops the check-state dictionary, so items added again with the same text start
        /// unchecked.
        /// </summary>
        public void ClearItems()
        {
            this.m_pPanel.Children.Clear();
            itemCheckState = null;
        }

        public ElementList Items
        {
            get
            {
                return this.m_pPanel.Children;
            }
        }

        /// <summary>
        /// Semicolon-separated pair: the first part is NullString and the second is EmptyString.
        /// Example: "A;B" gives NullString "A" and EmptyString "B", while "A" alone gives "A" for
        /// both. Setting null is ignored and keeps the previous value.
        /// </summary>
        public string NullEmptyString
        {
            get
            {
                return string.Join(";", itemEmpty);
            }
            set
            {
                if (value != null)
                {
                    itemEmpty = value.Split(new char[] { ';' });
                }
            }
        }

        public string NullString
        {
            get
            {
                if (string.IsNullOrEmpty(NullEmptyString))
                {
                    return string.Empty;
                }
                return itemEmpty[0];
            }
        }

        /// <summary>
        /// Falls back to the first part when only one part is given.
        /// </summary>
        public string EmptyString
        {
            get
            {
                if (string.IsNullOrEmpty(NullEmptyString))
                {
                    return string.Empty;
                }
                if (itemEmpty.Length > 1)
                {
                    return itemEmpty[1];
                }
                return itemEmpty[0];
            }
        }

        /// <summary>
        /// The select-all box handles the key first when focused. A key it leaves unhandled goes to
        /// type-ahead search, and a search miss clears m_pIsKeySelect.
        /// </summary>
        public override void OnKeyPress(KeyPressEventArgs e)
        {
            if (CheckAll.Focused)
            {
                CheckAll.OnKeyPress(e);
            }
            if (e.Handled)
            {
                return;
            }
            if (TypeAheadSearch(e.KeyChar))
            {
                e.Handled = true;
            }
            else
            {
                m_pIsKeySelect = false;
            }
        }

        public override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+Up and Ctrl+Down jump to the nearest checked item before or after the
            // selection. The key is marked handled even when no checked item is found. With no
            // selection (-1), Ctrl+Down starts at item 0 and Ctrl+Up finds nothing.
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        for (int index = SelectedIndex - 1; index >= 0; index--)
                        {
                            if (GetItemChecked(index))
                            {
                                SelectedIndex = index;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        for (int index = SelectedIndex + 1; index < this.m_pPanel.Children.Count; index++)
                        {
                            if (GetItemChecked(index))
                            {
                                SelectedIndex = index;
                                break;
                            }
                        }
                       
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
                return;
            }

            // True when Shift is not held. As a result, plain Tab counts as Down and Shift+Tab as
            // Up, alongside the arrow keys.
            bool shiftPressed = (e.Modifiers & Keys.Shift) == 0;
            bool tabPressed = e.KeyCode == Keys.Tab;
            bool Up = e.KeyCode == Keys.Up || e.KeyCode == Keys.Left || (tabPressed && !shiftPressed);
            bool Down = e.KeyCode == Keys.Down || e.KeyCode == Keys.Right || (tabPressed && shiftPressed);

            if (Up)
            {
                // Moving up from the first item returns focus to the select-all box.
                if (SelectedIndex == 0)
                {
                    CheckAll.Focus();
                    e.Handled = true;
                    return;
                }
                else
                {
                    // With no selection, Up starts at the last item, and disabled items are
                    // skipped. If no enabled item is found, e stays unhandled and falls through to
                    // the later steps.
                    for (int i = (SelectedIndex == -1 ? this.m_pPanel.Children.Count - 1 : SelectedIndex - 1); i >= 0; i--)
                    {
                        if (this.m_pPanel.Children[i].Enabled)
                        {
                            SelectedIndex = i;
                            e.Handled = true;
                            break;
                        }
                    }
                }
                if (e.Handled == true)
                {
                    return;
                }
            }

            if (Down)
            {
                // Also true on an empty list with no selection, because Count - 1 is then -1. Tab
                // at the last item goes to the base handler, while an arrow key wraps to the
                // select-all box.
                if (SelectedIndex == this.m_pPanel.Children.Count - 1)
                {
                    if (tabPressed)
                    {
                        base.OnKeyDown(e);
                        return;
                    }
                    CheckAll.Focus();
                    e.Handled = true;
                    return;
                }
                else
                {
                    // With no selection, Down starts at item 0 and skips disabled items.
                    for (int i = (SelectedIndex == -1 ? 0 : SelectedIndex + 1); i < this.m_pPanel.Children.Count; i++)
                    {
                        if (this.m_pPanel.Children[i].Enabled)
                        {
                            SelectedIndex = i;
                            e.Handled = true;
                            break;
                        }
                    }
                }
                if (e.Handled == true)
                {
                    return;
                }
            }

            if (!e.Handled && CheckAll.Focused)
            {
                CheckAll.OnKeyDown(e);
            }

            if (e.Handled)
            {
                return;
            }

            // Keys not used for navigation go to the selected item after it is scrolled into view.
            // The base handler gets only what the item leaves unhandled.
            if ((SelectedIndex > -1) && (SelectedIndex < this.m_pPanel.Children.Count))
            {
                this.m_pList.ScrollablePanel.ScrollIntoView(this.m_pPanel.Children[SelectedIndex]);
                this.m_pPanel.Children[SelectedIndex].OnKeyDown(e);
            }
            if (e.Handled)
            {
                return;
            }
            base.OnKeyDown(e);
        }

        public override void OnKeyUp(KeyEventArgs e)
        {
            if (CheckAll.Focused)
            {
                CheckAll.OnKeyUp(e);
            }

            if (e.Handled || CheckAll.Focused)
            {
                return;
            }

            // Skipped when the selection came from type-ahead, so the item just reached by typing
            // does not receive that key's key-up.
            if ((SelectedIndex > -1) && (SelectedIndex < this.m_pPanel.Children.Count) && !m_pIsKeySelect)
            {
                this.m_pPanel.Children[SelectedIndex].OnKeyUp(e);
            }
        }

        /// <summary>
        /// Returns true when an item was selected by its text. A pause longer than one second
        /// restarts the buffer, and a space with an empty buffer is not a search and returns false.
        /// The scan starts at the current item, includes it, wraps once around the list, and
        /// matches anywhere in the text ignoring case. Example: with items Apple, Banana and
        /// Cherry, index 1 selected and "a" typed, Banana contains "a", so the selection stays at
        /// 1.
        /// </summary>
        internal bool TypeAheadSearch(char keyChar)
        {
            if (m_pKeyDateTime != DateTime.MinValue)
            {
                if (DateTime.Now - m_pKeyDateTime > m_pKeyTimeOut)
                {
                    m_pKeyString = string.Empty;
                }
            }
            /* If keystring is empty and space is pressed then return */
            if ((m_pKeyString == string.Empty) && (keyChar == ' '))
            {
                m_pIsKeySelect = false;
                return false;
            }
            this.m_pKeyString = this.m_pKeyString + keyChar.ToString();
            this.m_pKeyDateTime = DateTime.Now;
            this.m_pIsKeySelect = true;

            int i = this.m_pPanel.Children.Count;
            for (int count = 0; count < i; count++)
            {
                // The modulo wraps the scan: with 3 items and a start of 2, indexes 2, 0 and 1 are
                // tried in that order.
                int newIndex = ((SelectedIndex >= 0 ? SelectedIndex : 0) + count) % i;
                CheckBoxButtonElement checkBox = this.m_pPanel.Children[newIndex] as CheckBoxButtonElement;
                if (checkBox != null)
                {
                    var text = checkBox.Text ?? string.Empty;
                    if (text.IndexOf(this.m_pKeyString, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        SelectedIndex = newIndex;
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool IsInputKey(Keys keyData)
        {
            // Arrow keys are reported as input keys so that OnKeyDown receives them.
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    return true;
                default:
                    break;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Focus entering the list moves to the select-all box, which in turn clears the selection
        /// through Me_GotFocus.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            CheckAll.Focus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            SelectedIndex = -1;
        }

        public int SelectedIndex
        {
            get
            {
                return this.m_pSelectedIndex;
            }
            // Setting the current value again does nothing. An out-of-range value, including any
            // index on an empty list, becomes -1 and only clears the selection. A valid index
            // scrolls that item into view and focuses it.
            set
            {
                if (m_pSelectedIndex == value)
                {
                    return;
                }
                if ((value < 0) || (value >= this.m_pPanel.Children.Count))
                {
                    this.m_pSelectedIndex = -1;
                }
                else
                {
                    this.m_pSelectedIndex = value;
                }

                if (m_pSelectedIndex == -1)
                {
                    return;
                }
                Element element = this.m_pPanel.Children[SelectedIndex];
                this.m_pList.ScrollablePanel.ScrollIntoView(element);
                element.Focus();
            }
        }

        /// <summary>
        /// Adds a row that shares m_pStyle and is wired to CheckBox_Click, then sets its state
        /// through SetItemChecked. That call raises ItemChecked only when the state stored for this
        /// text differs from the requested one.
        /// </summary>
        public void AddItem(string text, bool isChecked)
        {
            CheckBoxButtonElement checkBox = new CheckBoxButtonElement();
            checkBox.Text = text;
            checkBox.Focusable = true;
            checkBox.ShowFocusRectangle = true;
            checkBox.AutoHeight = true;
            checkBox.AutoWidth = true;
            checkBox.GetTextElement().Style = m_pStyle;
            checkBox.Click += CheckBox_Click;
            this.m_pPanel.Children.Add(checkBox);
            SetItemChecked(this.m_pPanel.Children.Count - 1, isChecked);
            this.Invalidate(true);
        }

        /// <summary>
        /// Selects the clicked box, stores its new state, then recomputes the select-all state.
        /// </summary>
        void CheckBox_Click(object sender, EventArgs e)
        {
            CheckBoxButtonElement checkBox = sender as CheckBoxButtonElement;
            if (checkBox != null)
            {
                int index = this.m_pPanel.Children.IndexOf(checkBox);
                SelectedIndex = index;
                SetItemChecked(index, checkBox.Checked);
            }
            UpdateSelectAllCheckState();
        }

        /// <summary>
        /// Sets Checked when every item is checked, Unchecked when every item is unchecked, and
        /// Indeterminate otherwise; an empty list counts as all checked. Raises an index -1
        /// ItemChecked only when the select-all state changed.
        /// </summary>
        public virtual void UpdateSelectAllCheckState()
        {
            if (UpdateCheckList)
            {
                return;
            }
            UpdateCheckList = true;
            CheckState cs = CheckState.Indeterminate;
            this.checkAllPrevState = CheckAll.CheckState;
            if (AreAllItemsChecked(true))
            {
                cs = CheckState.Checked;
            }
            else if (AreAllItemsChecked(false))
            {
                cs = CheckState.Unchecked;
            }
            CheckAll.CheckState = cs;
            if (this.checkAllPrevState != cs)
            {
                OnItemChecked(new C1ItemCheckEventArgs(-1, this.checkAllPrevState, cs));
            }

            UpdateCheckList = false;
        }

        /// <summary>
        /// Children that are not CheckBoxButtonElement are skipped. With no such children at all,
        /// the result is true for either argument.
        /// </summary>
        public bool AreAllItemsChecked(bool isChecked)
        {
            for (int i = 0; i < this.m_pPanel.Children.Count; i++)
            {
                CheckBoxButtonElement checkBox = this.m_pPanel.Children[i] as CheckBoxButtonElement;
                if (checkBox == null)
                {
                    continue;
                }
                if (checkBox.Checked != isChecked)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns true if the given item is currently checked, false otherwise.
        /// </summary>
        /// <param name="item">The item to examine.</param>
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
        /// Reads the dictionary by the item's text, not by the box's own CheckState, so items with
        /// equal text share one stored state.
        /// </summary>
        public CheckState GetItemCheckState(int index)
        {
            return GetObjectCheckState((this.m_pPanel.Children[index] as CheckBoxButtonElement).Text);
        }

        /// <summary>
        /// Does nothing when the stored state already matches. Otherwise it updates the dictionary,
        /// then the check box, then raises ItemChecked, in that order.
        /// </summary>
        public void SetItemCheckState(int index, CheckState state)
        {
            CheckState oldState = GetItemCheckState(index);
            if (state != oldState)
            {
                SetObjectCheckState((this.m_pPanel.Children[index] as CheckBoxButtonElement).Text, state);
                (this.m_pPanel.Children[index] as CheckBoxButtonElement).CheckState = state;
                C1ItemCheckEventArgs evArgs = new C1ItemCheckEventArgs(index, oldState, state);
                OnItemChecked(evArgs);
            }
        }

        /// <summary>
        /// Returns the CheckedState of the given object.
        /// </summary>
        /// <param name="item">The object for which to get the state.</param>
        /// <returns>
        /// CheckState of the given object if in the check list; otherwise CheckState.Unchecked.
        /// </returns>
        protected virtual CheckState GetObjectCheckState(object item)
        {
            if (itemCheckState == null)
            {
                itemCheckState = new Dictionary<object, CheckState>();
            }
            CheckState state = CheckState.Unchecked;
            // When the key is missing, TryGetValue writes default(CheckState), which is Unchecked.
            itemCheckState.TryGetValue(item, out state);
            return state;
        }

        /// <summary>
        /// Sets the CheckState for the given item.
        /// </summary>
        /// <param name="item">The item for which to set the state.</param>
        /// <param name="state">The new CheckState.</param>
        protected virtual void SetObjectCheckState(object item, CheckState state)
        {
            if (itemCheckState == null)
            {
                itemCheckState = new Dictionary<object, CheckState>();
            }
            // Unchecked is stored as the absence of a key, so the dictionary holds only checked
            // and indeterminate items.
            if (state != CheckState.Unchecked)
            {
                itemCheckState[item] = state;
            }
            else
            {
                if (itemCheckState.ContainsKey(item))
                {
                    itemCheckState.Remove(item);
                }
            }
        }

        #region ** events

        /// <summary>
        /// Raises the ItemChecked event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
        {
            if (ItemChecked != null)
            {
                ItemChecked(this, e);
            }
        }

        /// <summary>
        /// Occurs when the checked state of an item changes.
        /// </summary>
        protected event EventHandler<C1ItemCheckEventArgs> ItemChecked;

        /// <summary>
        /// Index is -1 for the select-all box and the item position otherwise.
        /// </summary>
        protected class C1ItemCheckEventArgs : EventArgs
        {
            public readonly CheckState OldValue, NewValue;
            public readonly int Index;
            public C1ItemCheckEventArgs(int index, CheckState oldValue, CheckState newValue)
            {
                Index = index;
                OldValue = oldValue;
                NewValue = newValue;
            }
        }
        #endregion

        /// <summary>
        /// Scroll panel that sets its content width to the space available and sets scroll steps
        /// from the scroll range.
        /// </summary>
        internal class ListBoxScrollPanel : ScrollBarPanel
        {
            public override void Layout(Graphics g)
            {
                if (IsDirty && this.ContentElement != null)
                {
                    if (this.ContentElement.Height > 0)
                    {
                        // Example: a Maximum of 400 gives a small change of 20 and a large change
                        // of 40.
                        ScrollBarVertical.SmallChange = ScrollBarVertical.Maximum / 20;
                        ScrollBarVertical.LargeChange = ScrollBarVertical.Maximum / 10;
                    }
                    // Content width is the panel width minus the content padding, and also minus
                    // Children[1]'s width when it is visible.
                    int contentWidth = Width - this.ContentElement.RenderStyle.Padding.Width;
                    if (Children[1].Visible)
                    {
                        contentWidth -= Children[1].Width;
                    }
                    this.ContentElement.Width = contentWidth;
                }
                base.Layout(g);
            }
        }
    }
}
