// Written from its callers: the combo box of C1.WPF.Input, whose items (C1ComboBoxItem, C1ComboBoxGroupItem), item
// collections (ComboBoxItemsCollection and the bound/grouped data collections), selected-items collection and text
// converter bridge stand in 464 while the control itself stands in no WPF part. Also used by 177's select tool,
// 619's enum, font, grid-length and palette editors and 414's operation filter node. A drop-down whose header shows
// the selection's text and whose drop-down holds a C1ListView of the items; only the members its callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.DataCollection;
using C1.WPF.Core;
using C1.WPF.ListView;

namespace C1.WPF.Input
{
    /// <summary>
    /// How many items a <see cref="C1ComboBox"/> selects.
    /// </summary>
    public enum C1ComboBoxSelectionMode
    {
        Single,
        Multiple
    }

    /// <summary>
    /// A drop-down list of items, one (or, in <see cref="C1ComboBoxSelectionMode.Multiple"/> mode, several) of them
    /// selected; its text is the selection turned into text by <see cref="ItemConverter"/>, and typed text is turned
    /// back into the selection.
    /// </summary>
    public class C1ComboBox : C1DropDown
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyPropertyEx.Register<C1ComboBox, IEnumerable>(nameof(ItemsSource), null, (c, o, n) => c.OnItemsSourceChanged(n));
        public static readonly DependencyProperty SelectedIndexProperty = DependencyPropertyEx.Register<C1ComboBox, int>(nameof(SelectedIndex), -1, (c, o, n) => c.OnSelectedIndexChanged(n));
        public static readonly DependencyProperty SelectedItemProperty = DependencyPropertyEx.Register<C1ComboBox, object>(nameof(SelectedItem), null, (c, o, n) => c.OnSelectedItemChanged(o, n));
        public static readonly DependencyProperty SelectedValueProperty = DependencyPropertyEx.Register<C1ComboBox, object>(nameof(SelectedValue), null, (c, o, n) => c.OnSelectedValueChanged(o, n));
        public static readonly DependencyProperty SelectedValuePathProperty = DependencyPropertyEx.Register<C1ComboBox, string>(nameof(SelectedValuePath), null);
        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyPropertyEx.Register<C1ComboBox, string>(nameof(DisplayMemberPath), null, (c, o, n) => c.UpdateText());
        public static readonly DependencyProperty ItemTemplateProperty = DependencyPropertyEx.Register<C1ComboBox, DataTemplate>(nameof(ItemTemplate), null, (c, o, n) => c._listView.ItemTemplate = n);
        public static readonly DependencyProperty ItemStringFormatProperty = DependencyPropertyEx.Register<C1ComboBox, string>(nameof(ItemStringFormat), null);
        public static readonly DependencyProperty TextProperty = DependencyPropertyEx.Register<C1ComboBox, string>(nameof(Text), "", (c, o, n) => c.OnTextChanged(n));
        public static readonly DependencyProperty IsEditableProperty = DependencyPropertyEx.Register<C1ComboBox, bool>(nameof(IsEditable), true, (c, o, n) => c._textBox.IsReadOnly = !n);
        public static readonly DependencyProperty IsTextSearchCaseSensitiveProperty = DependencyPropertyEx.Register<C1ComboBox, bool>(nameof(IsTextSearchCaseSensitive), false);
        public static readonly DependencyProperty AutoCompleteProperty = DependencyPropertyEx.Register<C1ComboBox, bool>(nameof(AutoComplete), true);
        public static readonly DependencyProperty ItemConverterProperty = DependencyPropertyEx.Register<C1ComboBox, TypeConverter>(nameof(ItemConverter), null, (c, o, n) => c.UpdateText());
        public static readonly DependencyProperty SelectionModeProperty = DependencyPropertyEx.Register<C1ComboBox, C1ComboBoxSelectionMode>(nameof(SelectionMode), C1ComboBoxSelectionMode.Single,
            (c, o, n) => c._listView.SelectionMode = n == C1ComboBoxSelectionMode.Multiple ? C1SelectionMode.Multiple : C1SelectionMode.Single);

        readonly C1ListView _listView = new C1ListView();
        readonly TextBox _textBox = new TextBox { BorderThickness = new Thickness(0) };
        readonly C1ComboBoxItemConverterBridge _bridge;
        bool _syncing;

        /// <summary>
        /// True while text set by the combo box itself is turned into items (the bridge then keeps text it can't match).
        /// </summary>
        internal bool _isSettingText;

        /// <summary>
        /// Set by the items collection when items were added while no list view mirrors them.
        /// </summary>
        internal bool _isUnbound;

        /// <summary>
        /// True while the combo box moves the selection itself (keys, or its own sync of the items' IsSelected):
        /// the items then don't push their IsSelected back.
        /// </summary>
        internal bool ProcessingKeyboard { get; private set; }

        public C1ComboBox()
        {
            _bridge = new C1ComboBoxItemConverterBridge(this);
            Items = new ComboBoxItemsCollection(this) { ListView = _listView };
            SelectedItems = new C1ComboBoxCollection(this);
            SelectedItems.CollectionChanged += OnSelectedItemsChanged;
            _listView.SelectionChanged += OnListViewSelectionChanged;
            _textBox.KeyDown += (s, e) => OnTextBoxKeyDown(e);
            _textBox.LostKeyboardFocus += (s, e) => { if (IsEditable) CommitText(); };
            _textBox.TextChanged += (s, e) => OnTextBoxTextChanged();
            Header = _textBox;
            Content = _listView;
        }

        /// <summary>
        /// Gets the combo box's items (wrappers of the bound data when <see cref="ItemsSource"/> is set).
        /// </summary>
        public ComboBoxItemsCollection Items { get; }

        /// <summary>
        /// Gets the selected items (data items, each once).
        /// </summary>
        public ObservableCollection<object> SelectedItems { get; }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public string SelectedValuePath { get => (string)GetValue(SelectedValuePathProperty); set => SetValue(SelectedValuePathProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public string ItemStringFormat { get => (string)GetValue(ItemStringFormatProperty); set => SetValue(ItemStringFormatProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsEditable { get => (bool)GetValue(IsEditableProperty); set => SetValue(IsEditableProperty, value); }
        public bool IsTextSearchCaseSensitive { get => (bool)GetValue(IsTextSearchCaseSensitiveProperty); set => SetValue(IsTextSearchCaseSensitiveProperty, value); }
        public bool AutoComplete { get => (bool)GetValue(AutoCompleteProperty); set => SetValue(AutoCompleteProperty, value); }

        /// <summary>
        /// Gets or sets the converter between items and text; by default items show through
        /// <see cref="DisplayMemberPath"/> and text is matched against the items.
        /// </summary>
        public TypeConverter ItemConverter { get => (TypeConverter)GetValue(ItemConverterProperty); set => SetValue(ItemConverterProperty, value); }

        public C1ComboBoxSelectionMode SelectionMode { get => (C1ComboBoxSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

        /// <summary>
        /// Gets or sets the separators between the items of a text that selects several items.
        /// </summary>
        public string[] MultipleSelectionSeparator { get; set; } = { ", " };

        /// <summary>
        /// Occurs when the selected item changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> SelectedItemChanged;

        /// <summary>
        /// Occurs when the selected value (the selected item read through <see cref="SelectedValuePath"/>) changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> SelectedValueChanged;

        /// <summary>
        /// Occurs when typed text is committed (Enter, or the focus leaves the text).
        /// </summary>
        public event EventHandler EditCompleted;

        TypeConverter Converter => ItemConverter ?? _bridge;

        void OnItemsSourceChanged(IEnumerable source)
        {
            OnItemsCleared();
            _listView.ItemsSource = source;
            if (source == null)
            {
                Items.Clear();
                return;
            }
            _isUnbound = false;
            Items.BuildItems(_listView.DataCollection);
        }

        /// <summary>
        /// Called by the items collection before it is emptied: nothing stays selected.
        /// </summary>
        internal void OnItemsCleared()
        {
            SelectedItems.Clear();
            SelectedIndex = -1;
            SelectedItem = null;
        }

        void OnSelectedIndexChanged(int index)
        {
            if (_syncing)
                return;
            SelectedItem = index >= 0 && index < Items.Count ? Items[index].GetActualItem() : null;
        }

        void OnSelectedItemChanged(object oldItem, object newItem)
        {
            if (!_syncing)
            {
                _syncing = true;
                try
                {
                    SelectedIndex = IndexOfItem(newItem);
                    if (SelectionMode == C1ComboBoxSelectionMode.Single)
                    {
                        SelectedItems.Clear();
                        if (newItem != null)
                            SelectedItems.Add(newItem);
                        // the list view shows the selected row (it ignores -1)
                        _listView.SelectedIndex = SelectedIndex;
                    }
                    SyncItems();
                }
                finally
                {
                    _syncing = false;
                }
            }
            SelectedValue = GetValueOf(newItem);
            UpdateText();
            SelectedItemChanged?.Invoke(this, new PropertyChangedEventArgs<object> { OldValue = oldItem, NewValue = newItem });
        }

        void OnSelectedValueChanged(object oldValue, object newValue)
        {
            if (!_syncing && !Equals(GetValueOf(SelectedItem), newValue))
            {
                // a value set from outside selects the first item that holds it
                object found = null;
                for (var i = 0; i < Items.Count && found == null; i++)
                    if (!(Items[i] is C1ComboBoxGroupItem) && Equals(GetValueOf(Items[i].GetActualItem()), newValue))
                        found = Items[i].GetActualItem();
                SelectedItem = found;
            }
            SelectedValueChanged?.Invoke(this, new PropertyChangedEventArgs<object> { OldValue = oldValue, NewValue = newValue });
        }

        void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_syncing)
                return;
            if (SelectionMode == C1ComboBoxSelectionMode.Single)
            {
                // in single mode the collection holds the one selected item: the last one added wins
                SelectedItem = SelectedItems.LastOrDefault();
                if (SelectedItems.Count > 1)
                {
                    _syncing = true;
                    while (SelectedItems.Count > 1)
                        SelectedItems.RemoveAt(0);
                    _syncing = false;
                }
            }
            else
            {
                _syncing = true;
                try
                {
                    SyncItems();
                }
                finally
                {
                    _syncing = false;
                }
                if (!SelectedItems.Contains(SelectedItem))
                    SelectedItem = SelectedItems.FirstOrDefault();
                UpdateText();
            }
        }

        /// <summary>
        /// Marks the loaded items selected as the selection says.
        /// </summary>
        void SyncItems()
        {
            ProcessingKeyboard = true;
            try
            {
                for (var i = 0; i < Items.Count; i++)
                {
                    var item = Items[i];
                    if (!(item is C1ComboBoxGroupItem))
                        item.IsSelected = SelectedItems.Contains(item.GetActualItem());
                }
            }
            finally
            {
                ProcessingKeyboard = false;
            }
        }

        void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs<int> e)
        {
            if (_syncing)
                return;
            if (SelectionMode == C1ComboBoxSelectionMode.Single)
            {
                var index = _listView.SelectedIndex;
                if (index >= 0 && index < Items.Count && !(Items[index] is C1ComboBoxGroupItem))
                    SelectedIndex = index;
                IsDropDownOpen = false;
            }
            else
            {
                var picked = (_listView.SelectedItems ?? Enumerable.Empty<object>()).Select(o => o is ListView.ListViewItem item ? item.GetActualItem() : o).ToList();
                foreach (var item in SelectedItems.Except(picked).ToList())
                    SelectedItems.Remove(item);
                foreach (var item in picked.Except(SelectedItems).ToList())
                    SelectedItems.Add(item);
            }
        }

        int IndexOfItem(object item)
        {
            if (item == null)
                return -1;
            for (var i = 0; i < Items.Count; i++)
                if (!(Items[i] is C1ComboBoxGroupItem) && Equals(Items[i].GetActualItem(), item))
                    return i;
            return -1;
        }

        object GetValueOf(object item)
        {
            if (item == null || string.IsNullOrEmpty(SelectedValuePath))
                return item;
            return ObjectEx.GetPropertyValue<object>(item, SelectedValuePath);
        }

        /// <summary>
        /// Shows the selection as text: the selected item, or in multiple mode the selected items joined by the
        /// first separator.
        /// </summary>
        void UpdateText()
        {
            if (_isSettingText)
                return;
            var items = SelectionMode == C1ComboBoxSelectionMode.Multiple ? SelectedItems.ToList() : new List<object> { SelectedItem };
            _isSettingText = true;
            try
            {
                Text = string.Join(MultipleSelectionSeparator.FirstOrDefault() ?? "", items.Where(i => i != null).Select(i => Converter.ConvertToString(i)));
            }
            finally
            {
                _isSettingText = false;
            }
        }

        void OnTextChanged(string text)
        {
            if (_textBox.Text != text)
                _textBox.Text = text;
        }

        void OnTextBoxTextChanged()
        {
            var typed = _textBox.Text;
            if (Text == typed)
                return;
            _isSettingText = true;
            Text = typed;
            _isSettingText = false;
            // completes the typed text from the first item that starts with it, the completion left selected
            if (AutoComplete && IsEditable && SelectionMode == C1ComboBoxSelectionMode.Single && typed.Length > 0 && _textBox.CaretIndex == typed.Length)
            {
                var comparison = IsTextSearchCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                var index = DoCircularSearch(t => t.StartsWith(typed, comparison));
                if (index >= 0)
                {
                    var completed = Converter.ConvertToString(Items[index].GetActualItem());
                    if (completed.Length > typed.Length)
                    {
                        _textBox.Text = typed + completed.Substring(typed.Length);
                        _textBox.Select(typed.Length, completed.Length - typed.Length);
                    }
                }
            }
        }

        void OnTextBoxKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    CommitText();
                    IsDropDownOpen = false;
                    e.Handled = true;
                    break;
                case Key.Escape:
                    UpdateText();
                    IsDropDownOpen = false;
                    break;
                case Key.Up:
                case Key.Down:
                    if (SelectionMode == C1ComboBoxSelectionMode.Single)
                    {
                        var step = e.Key == Key.Down ? 1 : -1;
                        var index = SelectedIndex + step;
                        while (index >= 0 && index < Items.Count && Items[index] is C1ComboBoxGroupItem)
                            index += step;
                        if (index >= 0 && index < Items.Count)
                            SelectedIndex = index;
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Turns the text into the selection (through <see cref="ItemConverter"/>) and raises <see cref="EditCompleted"/>.
        /// </summary>
        void CommitText()
        {
            var text = _textBox.Text ?? "";
            _isSettingText = true;
            try
            {
                if (SelectionMode == C1ComboBoxSelectionMode.Single)
                {
                    SelectedItem = ItemConverter != null ? ItemConverter.ConvertFromString(text) : _bridge.ConvertFromStringToItem(text);
                }
                else
                {
                    var items = text.Length == 0 ? new List<object>() : _bridge.GetItemsFromString(text).Where(i => i != null).ToList();
                    SelectedItems.Clear();
                    foreach (var item in items)
                        SelectedItems.Add(item);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException)
            {
                // text that names no item leaves the selection as it was
            }
            finally
            {
                _isSettingText = false;
            }
            UpdateText();
            EditCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Finds the first item, from the one after the selected one round to it, whose text matches.
        /// </summary>
        /// <returns>The item's index, or -1.</returns>
        internal int DoCircularSearch(Func<string, bool> match)
        {
            var count = Items.Count;
            for (var i = 1; i <= count; i++)
            {
                var index = (Math.Max(SelectedIndex, -1) + i) % count;
                var item = Items[index];
                if (item is C1ComboBoxGroupItem)
                    continue;
                if (match(Converter.ConvertToString(item.GetActualItem()) ?? ""))
                    return index;
            }
            return -1;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                _listView.SelectionChanged -= OnListViewSelectionChanged;
                Items.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    internal static class C1ComboBoxItemEx
    {
        /// <summary>
        /// The data item an entry of a list view stands for: a combo box item's own answer, else its content.
        /// </summary>
        internal static object GetActualItem(this ListView.ListViewItem item) => item is C1ComboBoxItem comboItem ? comboItem.GetActualItem() : item?.Content;
    }
}
