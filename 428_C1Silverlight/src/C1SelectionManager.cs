using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

namespace C1.Silverlight
{
    /// <summary>
    /// Class for manage selection in collection -
    /// has Three SelectionMode behaviour.
    /// </summary>
    /// <typeparam name="T">type of collection item</typeparam>
    public class C1SelectionManager<T>
    {
        #region Members

        /// <summary>
        /// Method for setting the value for the item.
        /// </summary>
        /// <param name="item">An item that the value will be set.</param>
        /// <param name="value">Whether the item is selected or not.</param>
        public delegate void Select(T item, bool value);

        /// <summary>
        /// Method for the value of the item.
        /// </summary>
        /// <param name="item">An item to get the value of.</param>
        /// <returns>Whether the item is selected or not.</returns>
        public delegate bool IsSelected(T item);

        /// <summary>
        /// Returns the items from startItem to endItem that a range click should select; an empty
        /// list leaves the selection unchanged.
        /// </summary>
        public delegate IList<T> GetSelection(T startItem, T endItem);

        private Select _Select;

        private IsSelected _IsSelected;

        private GetSelection _GetSelection;

        private IList<T> _selectedItems;

        private bool _isProcessing;

        /// <summary>
        /// Anchor for shift+click ranges. It is reset on clear and kept in place by a plain
        /// shift+click, so repeated shift+clicks all extend from the same start.
        /// </summary>
        private T _consecutiveSelectedItem; // consecutive selection point for shift key

        #endregion Members

        /// <summary>
        /// Construct C1SelectionManager
        /// </summary>
        /// <param name="setSelected">called when an item is need to set</param>
        /// <param name="getSelected">called when an item is need to get value</param>
        /// <param name="getSelection">called when items are need to get selected state when shift pressed</param>
        public C1SelectionManager(Select setSelected, IsSelected getSelected, GetSelection getSelection)
        {
            if (setSelected == null)
            {
                throw new ArgumentNullException("setSelected");
            }
            if (getSelected == null)
            {
                throw new ArgumentNullException("getSelected");
            }
            if (getSelection == null)
            {
                throw new ArgumentNullException("getSelection");
            }
            // All three callbacks are checked above, so the handlers below call them without null
            // checks.
            _Select = setSelected;
            _IsSelected = getSelected;
            _GetSelection = getSelection;
            _selectedItems = new List<T>();
            SelectionMode = C1SelectionMode.Single;
        }

        /// <summary>
        /// SelectionMode (next ed)
        /// </summary>
        public C1SelectionMode SelectionMode { get; set; }

        /// <summary>
        /// SelectedItems
        /// </summary>
        public IList<T> SelectedItems
        {
            get
            {
                // This cast holds only while _selectedItems is the List<T> created in the
                // constructor. The wrapper is read-only, but it still shows later changes to the
                // list.
                return ((List<T>)_selectedItems).AsReadOnly();
            }
        }

        /// <summary>
        /// SelectedItem
        /// </summary>
        public T SelectedItem
        {
            get;
            private set;
        }

        /// <summary>
        /// IsMultiRangeSelectionAllowed
        /// </summary>
        public bool AllowMultiRangeSelection
        {
            get;
            set;
        }

        /// <summary>
        /// called after SelectionChange
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;


        public event SelectionChangedEventHandler SelectionChanging;
        /// <summary>
        /// handles selection change
        /// </summary>
        /// <param name="item">item user clicked</param>
        /// <param name="statusChanged">the click yields change of status(IsSelected)</param>
        public void HandleSelectionChange(T item, bool statusChanged)
        {
            HandleSelectionChange(item, statusChanged, false);
        }

        /// <summary>
        /// handles selection change
        /// </summary>
        /// <param name="item">item user clicked</param>
        /// <param name="statusChanged">the click yields change of status(IsSelected)</param>
        /// <param name="ignoreKeyboard">ignore teh state of shift or ctrl key</param>
        public void HandleSelectionChange(T item, bool statusChanged, bool ignoreKeyboard)
        {
            // _Select may raise IsSelected changes that call back in here. This flag drops those
            // nested calls, so one click is processed once.
            if (_isProcessing)
            {
                return;
            }
            _isProcessing = true;
            // A null item does nothing. Multiple mode is not handled here and is only reached
            // through HandleSelectionChangeTest.
            if (item != null)
            {
                switch (SelectionMode)
                {
                    case C1SelectionMode.Single:
                        HandleSingleSelection(item, false, statusChanged);
                        break;
                    case C1SelectionMode.Extended:
                        HandleExtendedSelection(item, statusChanged, ignoreKeyboard);
                        break;
                }
            }

            // This is not in a finally block, so an exception thrown by a callback or a
            // SelectionChanged handler leaves the flag set, and every later call returns early.
            _isProcessing = false;
        }



        /// <summary>
        /// Deselect all, When the last item is selected by ctrl+click, if it deselect ,the SelectedItem is null , SelectedItems hasn't item also.
        /// </summary>
        public void ClearSelection()
        {
            // ClearSelection(IList) reports each item it removes into removeItems, so
            // SelectionChanged fires once with all of them, or not at all if nothing was selected.
            IList addItems = new List<T>();
            IList removeItems = new List<T>();
            this.ClearSelection(removeItems);
            this.CheckSelectionChanged(addItems, removeItems);
        }


        /// <summary>
        /// called SelectionChanging event
        /// </summary>
        /// <param name="addedItems">added item</param>
        /// <param name="removedItems">removed item</param>
        private void OnSelectionChanging(IList addedItems, IList removedItems)
        {
            // An empty change raises no event. Nothing in this class calls this method.
            if (addedItems.Count <= 0 && removedItems.Count <= 0)
            {
                return;
            }

            if (this.SelectionChanging != null)
            {
                SelectionChangedEventArgs args = new SelectionChangedEventArgs(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removedItems, addedItems);
                this.SelectionChanging(this, args);
            }
        }
        /// <summary>
        /// called SelectionChanges event
        /// </summary>
        /// <param name="addedItems">added item</param>
        /// <param name="removedItems">removed item</param>
        private void CheckSelectionChanged(IList addedItems, IList removedItems)
        {
            if (addedItems.Count <= 0 && removedItems.Count <= 0)
            {
                return;
            }

            if (this.SelectionChanged != null)
            {
                SelectionChangedEventArgs args = new SelectionChangedEventArgs(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, removedItems, addedItems);
                this.SelectionChanged(this, args);
            }
        }

        /// <summary>
        /// Sets value of the item, item's IsSelected will be set true
        /// </summary>
        /// <param name="item">An item to set the value to</param>
        /// <param name="clearSelection">clear the selection</param>
        /// <param name="statusChanged">the click yields change of status(IsSelected)</param>
        private void HandleSingleSelection(T item, bool clearSelection, bool statusChanged)
        {
            IList addedItems = new List<T>();
            IList removedItems = new List<T>();
            // With one item or none selected, the replace-the-old-item branch below handles it, so
            // a full clear is needed only when a multi-selection collapses to one item.
            if (clearSelection && _selectedItems.Count > 1)
            {
                this.ClearSelection(removedItems);
            }
            // When the click did not already flip the item's state, it is selected here. When it
            // did, the item's current state is read as it stands.
            if (!statusChanged && !_IsSelected(item))
            {
                _Select(item, true);
            }
            if (_IsSelected(item))
            {
                if (!_selectedItems.Contains(item))
                {
                    T oldSelectedItem = this.SelectedItem;
                    if (oldSelectedItem != null)
                    {
                        removedItems.Add(oldSelectedItem);
                        _selectedItems.Remove(oldSelectedItem);
                    }
                    addedItems.Add(item);
                    _selectedItems.Insert(0, item);
                    this.SelectedItem = item;
                    _consecutiveSelectedItem = this.SelectedItem;
                    if (oldSelectedItem != null)
                    {
                        // The old item is deselected only after the list and SelectedItem are
                        // updated, so a re-entrant IsSelected callback already sees the new
                        // selection.
                        _Select(oldSelectedItem, false);
                    }

                }
            }
            else
            {
                // Only the current SelectedItem is removed when it turns unselected. Another item
                // turning unselected is ignored here.
                if (this.SelectedItem != null && this.SelectedItem.Equals(item))
                {
                    removedItems.Add(item);
                    _selectedItems.Remove(item);
                    _Select(item, false);

                }
            }
            this.CheckSelectionChanged(addedItems, removedItems);
        }

        /// <summary>
        /// Handles the ExtendedSelection
        /// </summary>
        /// <param name="item">selected item</param>
        /// <param name="statusChanged">the click yields change of status(IsSelected)</param>
        /// <param name="ignoreKeyboard">ignore teh state of shift or ctrl key</param>
        private void HandleExtendedSelection(T item, bool statusChanged, bool ignoreKeyboard)
        {
            if (!ignoreKeyboard)
            {
                if (KeyboardUtil.Ctrl && KeyboardUtil.Shift)
                {
                    this.HandleMultipleRangeSelection(item);
                }
                else if (KeyboardUtil.Ctrl)
                {
                    this.HandleNonConsecutiveSelection(item);
                }
                else if (KeyboardUtil.Shift)
                {
                    this.HandleConsecutiveSelection(item);
                }
                else
                {
                    HandleSingleSelection(item, true, statusChanged);
                }
            }
            else
            {
                HandleSingleSelection(item, true, statusChanged);
            }
        }

        /// <summary>
        /// Handles the None Consecutive Range Selection(ctrl+click)
        /// </summary>
        /// <param name="item">selected item</param>
        private void HandleNonConsecutiveSelection(T item)
        {
            IList addedItems = new List<T>();
            IList removedItems = new List<T>();
            if (_selectedItems.Contains(item))
            {
                removedItems.Add(item);
                _selectedItems.Remove(item);
                if (this.SelectedItem != null)
                {
                    T selectedItem = this.SelectedItem;
                    if (selectedItem.Equals(item))
                    {
                        // The newest remaining item, at index 0, becomes current. If the list is
                        // now empty, SelectedItem and the anchor become default(T).
                        this.SelectedItem = _selectedItems.Count > 0 ? _selectedItems[0] : default(T);
                        _consecutiveSelectedItem = this.SelectedItem;
                    }
                }
                _Select(item, false);
            }
            else
            {
                addedItems.Add(item);
                _selectedItems.Insert(0, item);
                this.SelectedItem = item;
                _consecutiveSelectedItem = this.SelectedItem;
                _Select(item, true);
            }
            this.CheckSelectionChanged(addedItems, removedItems);
        }

        /// <summary>
        /// Handles the Consecutive Range Selection(shift+click)
        /// </summary>
        /// <param name="item">selected item</param>
        private void HandleConsecutiveSelection(T item)
        {
            IList addedItems = new List<T>();
            IList removedItems = new List<T>();
            // With no anchor (after a clear), or a shift+click on the anchor itself, nothing
            // changes and no event is raised.
            if (_consecutiveSelectedItem != null && !_consecutiveSelectedItem.Equals(item))
            {
                IList<T> newSelectedItems = _GetSelection(_consecutiveSelectedItem, item);
                if (newSelectedItems.Count > 0)
                {
                    T oldConsecutiveSelectedItem = _consecutiveSelectedItem;
                    // Clearing sets the anchor to default, so it is saved above and restored after
                    // the range is applied.
                    this.ClearSelection(removedItems);
                    foreach (T newItem in newSelectedItems)
                    {
                        addedItems.Add(newItem);
                        // Each item is inserted at index 0, so the list ends up in the reverse of
                        // the order _GetSelection returned.
                        _selectedItems.Insert(0, newItem);
                        _Select(newItem, true);
                    }
                    this.SelectedItem = item;
                    _consecutiveSelectedItem = oldConsecutiveSelectedItem;
                }
            }
            this.CheckSelectionChanged(addedItems, removedItems);
        }

        /// <summary>
        /// Handles the Multiple Consecutive Range Selection(ctrl+shift+click)
        /// </summary>
        /// <param name="item">selected item</param>
        private void HandleMultipleRangeSelection(T item)
        {
            IList addedItems = new List<T>();
            IList removedItems = new List<T>();
            if (this.SelectedItem != null)
            {
                if (!this.SelectedItem.Equals(item))
                {
                    // The range runs from the current SelectedItem rather than the anchor, and it
                    // is added to the existing selection without clearing it.
                    IList<T> newSelectedItems = _GetSelection(this.SelectedItem, item);
                    if (newSelectedItems.Count > 0)
                    {
                        foreach (T newItem in newSelectedItems)
                        {
                            // Removing the item before inserting it keeps already-selected items
                            // from appearing twice and moves them to the front.
                            _selectedItems.Remove(newItem);
                            addedItems.Add(newItem);
                            _selectedItems.Insert(0, newItem);
                            _Select(newItem, true);
                        }
                        this.SelectedItem = item;
                        _consecutiveSelectedItem = this.SelectedItem;
                    }
                }
            }
            this.CheckSelectionChanged(addedItems, removedItems);
        }

        /// <summary>
        /// make items's IsSelected false
        /// </summary>
        /// <param name="removedItems">removed item</param>
        private void ClearSelection(IList removedItems)
        {
            // _Select is called while the list is being enumerated. If it changes _selectedItems
            // through a callback, the enumeration throws.
            this.SelectedItem = default(T);
            foreach (T item in _selectedItems)
            {
                _Select(item, false);
                removedItems.Add(item);
            }
            _selectedItems.Clear();
            _consecutiveSelectedItem = default(T);
        }

        /// <summary>
        /// check the ClearSelection
        /// </summary>
        /// <param name="removedItems">removed item</param>
        private void CheckClearSelection(IList removedItems)
        {
            foreach (T item in _selectedItems)
            {
                removedItems.Add(item);
            }

        }

        /// <summary>
        /// Takes the modifier keys as parameters instead of reading KeyboardUtil. Extended mode
        /// does nothing here.
        /// </summary>
        internal void HandleSelectionChangeTest(T item, bool ctl, bool shift)
        {
            if (_isProcessing)
            {
                return;
            }

            _isProcessing = true;

            if (item != null)
            {
                switch (this.SelectionMode)
                {
                    case C1SelectionMode.Extended:
                        break;
                    case C1SelectionMode.Single:
                        this.HandleSingleSelection(item, false, false);
                        break;
                    case C1SelectionMode.Multiple:
                        this.HandleMultipleSelectionTest(item, ctl, shift);
                        break;
                }
            }

            _isProcessing = false;
        }

        private void HandleMultipleSelectionTest(T item, bool ctl, bool shift)
        {
            // Ctrl takes precedence: ctrl+shift adds a range, ctrl alone toggles one item, shift
            // alone replaces the selection with a range.
            if (ctl)
            {
                if (shift)
                {
                    this.HandleMultipleRangeSelection(item);
                    return;
                }
            }

            if (ctl)
            {
                this.HandleNonConsecutiveSelection(item);
                return;
            }

            if (shift)
            {
                this.HandleConsecutiveSelection(item);
                return;
            }

            this.HandleSingleSelection(item, true, false);
        }


    }
}
