// Joined into C1.WPF from 392_C1Xaml/src/C1RangeSelectionManager.cs (namespace C1.Xaml): no C1.WPF part holds it.
using System;
using System.Collections.Generic;
using System.Linq;
#if WINDOWS_UWP
using Windows.System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
#else
using System.Windows;
using System.Windows.Controls;
#endif
namespace C1.WPF
{
    internal class C1RangeSelectionManager
    {
        private bool _isProcessing;
        private int _rangeSelectedItem;

        public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanged;
        public event EventHandler<SelectionChangedEventArgs<int>> SelectionChanging;

        #region Public Properties

        public C1SelectionMode SelectionMode { get; set; }
        public C1OrderedSet SelectedItems { get; private set; }
        public int? SelectedItem { get; private set; }

        #endregion // Public Properties

        #region Public Methods

        public C1RangeSelectionManager()
        {
            SelectionMode = C1SelectionMode.Single;
            SelectedItems = new C1OrderedSet();
        }

        public void SetSelection(C1OrderedSet items, int rangeSelectedItem, int? selectedItem)
        {
            SelectedItems = items;
            _rangeSelectedItem = rangeSelectedItem;
            SelectedItem = selectedItem;
        }

        public void HandleSelectionChange(int index, bool isSelected)
        {
            HandleSelectionChange(index, isSelected, KeyboardUtil.Ctrl, KeyboardUtil.Shift);
        }

        /// <summary>
        /// As above, with the modifier keys given by the caller (a tap or a key handler that read them).
        /// </summary>
        public void HandleSelectionChange(int index, bool isSelected, bool ctrl, bool shift)
        {
            if (_isProcessing)
            {
                return;
            }

            _isProcessing = true;

            switch (SelectionMode)
            {
                case C1SelectionMode.Single:
                    HandleSingleSelection(index, isSelected);
                    break;

                case C1SelectionMode.Multiple:
                    HandleNonConsecutiveSelection(index, isSelected);
                    break;

                case C1SelectionMode.Extended:
                    HandleExtendedSelection(index, isSelected, ctrl, shift);
                    break;
            }

            _isProcessing = false;
        }

        public void ClearSelection()
        {
            var oldSelection = new C1OrderedSet(SelectedItems);
            var newSelection = new C1OrderedSet();

            _rangeSelectedItem = 0;
            SelectedItem = null;

            OnSelectionChanging(newSelection, oldSelection);
            PerformSelection(newSelection, oldSelection);
        }

        #endregion //Public Methods

        #region Private Methods

        private void HandleExtendedSelection(int index, bool isSelected, bool ctrl, bool shift)
        {
            if (ctrl && shift)
            {
                HandleMultipleRangeSelection(index);
            }
            else if (ctrl)
            {
                HandleNonConsecutiveSelection(index, isSelected);
            }
            else if (shift)
            {
                HandleConsecutiveSelection(index);
            }
            else
            {
                HandleSingleSelection(index, isSelected);
            }
        }

        private void HandleMultipleRangeSelection(int index)
        {
            var removedItems = new C1OrderedSet();
            var addedItems = new C1OrderedSet();

            var selectedRange = new Range<int>(index, index);

            if (SelectedItem != null)
            {
                selectedRange = SelectedItem < index ? new Range<int>(SelectedItem.Value, index) : new Range<int>(index, SelectedItem.Value);
            }

            if (SelectedItem != null && SelectedItem.Value != index)
            {
                addedItems.Add(selectedRange);
                _rangeSelectedItem = index;
            }

            OnSelectionChanging(addedItems, removedItems);
            PerformSelection(addedItems, removedItems);
        }

        private void HandleNonConsecutiveSelection(int index, bool isSelected)
        {
            var removedItems = new C1OrderedSet();
            var addedItems = new C1OrderedSet();

            var selectedRange = new Range<int>(index, index);

            if (SelectedItems.Contains(index) && !isSelected)
            {
                // unselect an already selected item
                removedItems.Add(selectedRange);

                OnSelectionChanging(addedItems, removedItems);
                PerformSelection(addedItems, removedItems);
                return;
            }

            if (!SelectedItems.Contains(index) && isSelected)
            {
                // select an item as it was unselected before
                addedItems.Add(selectedRange);
                SelectedItem = index;
                _rangeSelectedItem = SelectedItem.Value;

                OnSelectionChanging(addedItems, removedItems);
                PerformSelection(addedItems, removedItems);
            }
        }

        private void HandleConsecutiveSelection(int index)
        {
            var selectedRange = _rangeSelectedItem < index ? new Range<int>(_rangeSelectedItem, index) : new Range<int>(index, _rangeSelectedItem);

            // Do not deselect if single selection is present and deselection is desired
            if (SelectedItems.Count == 1 && SelectedItems[0].Equals(index))
            {
                return;
            }

            var removedItems = new C1OrderedSet(SelectedItems);
            var addedItems = new C1OrderedSet { selectedRange };

            SelectedItem = index;

            OnSelectionChanging(addedItems, removedItems);
            PerformSelection(addedItems, removedItems);
        }

        private void HandleMultipleSelection(int index, bool isSelected)
        {
            // item is selected
            if (isSelected)
            {
                if (SelectedItems.Contains(index)) return; // item is already there, do nothing

                var removedRanges = new C1OrderedSet();
                var addedRanges = new C1OrderedSet { new Range<int>(index, index) };

                SelectedItem = _rangeSelectedItem = index;

                OnSelectionChanging(addedRanges, removedRanges);
                PerformSelection(addedRanges, removedRanges);
            }
            else // item is unselected
            {
                if (!SelectedItems.Contains(index)) return; // item is already not here

                var removedRanges = new C1OrderedSet { new Range<int>(index, index) };
                var addedRanges = new C1OrderedSet();

                SelectedItem = null;

                OnSelectionChanging(addedRanges, removedRanges);
                PerformSelection(addedRanges, removedRanges);
            }
        }

        private void HandleSingleSelection(int index, bool isSelected)
        {
            if (isSelected)
            {
                if (SelectedItems.Count == 1 && SelectedItems[0].Equals(index))
                {
                    return;
                }

                var removedItems = new C1OrderedSet(SelectedItems);
                var addedItems = new C1OrderedSet { new Range<int>(index, index) };

                SelectedItem = _rangeSelectedItem = index;

                OnSelectionChanging(addedItems, removedItems);
                PerformSelection(addedItems, removedItems);
            }
            else if (SelectedItems.Count <= 0 || !SelectedItems[0].Equals(index))
            {
                return;
            }
            else
            {
                var removedItems = new C1OrderedSet(SelectedItems);
                var addedItems = new C1OrderedSet();

                SelectedItem = null;

                OnSelectionChanging(addedItems, removedItems);
                PerformSelection(addedItems, removedItems);
            }
        }


        private void PerformSelection(C1OrderedSet addedItems, C1OrderedSet removedItems)
        {
            if (addedItems.Count <= 0 && removedItems.Count <= 0) return;
            SelectedItems.Remove(removedItems);
            SelectedItems.Add(addedItems);

            if (SelectedItems.Count == 0)
            {
                SelectedItem = null;
            }

            OnSelectionChanged(addedItems, removedItems);
            addedItems.Clear();
            addedItems = null;
            removedItems.Clear();
            removedItems = null;
        }

        private void OnSelectionChanging(C1OrderedSet addedItems, C1OrderedSet removedItems)
        {
            if (!(addedItems.Count > 0 || removedItems.Count > 0)) return;
            if (SelectionChanging == null) return;

            var selectionEventArgs = new SelectionChangedEventArgs<int>(addedItems, removedItems);
            SelectionChanging(this, selectionEventArgs);
        }

        private void OnSelectionChanged(C1OrderedSet addedItems, C1OrderedSet removedItems)
        {
            if (!(addedItems.Count > 0 || removedItems.Count > 0)) return;

            if (SelectionChanged == null) return;
            var selectionEventArgs = new SelectionChangedEventArgs<int>(addedItems, removedItems);
            SelectionChanged(this, selectionEventArgs);
        }

        #endregion //Private Methods

        // deliberately placed here because can't latch onto SelectedItems.CollectionChanged event which is obtained through cloning

        internal void Shift(int index)
        {
            SelectedItems.Shift(index, index);
        }

        internal void Shrink(int index)
        {
            SelectedItems.Shrink(index, index);
        }

        internal void HandleSelectionChangeTest(int index, bool ctl, bool shift)
        {
            if (_isProcessing)
            {
                return;
            }

            _isProcessing = true;

            if (SelectionMode == C1SelectionMode.Multiple)
            {
                HandleMultipleSelectionTest(index, ctl, shift);
            }

            _isProcessing = false;
        }

        private void HandleMultipleSelectionTest(int index, bool ctl, bool shift)
        {
            if (ctl & shift)
            {
                HandleMultipleRangeSelection(index);
            }
            else if (ctl)
            {
                HandleNonConsecutiveSelection(index, true);
            }
            else if (shift)
            {
                HandleConsecutiveSelection(index);
            }
        }

        internal bool Contains(int index)
        {
            return SelectedItems.Contains(index);
        }
    }
}
