// Written from its callers: the combo box that the ribbon's select tool (C1SelectTool) finds in its template and
// that C1.WPF.Input's converter bridge (464's C1ComboBoxItemConverterBridge.cs, linked) reads. Its namespace is
// C1.WPF.Input's, where it stands; C1.WPF.Input (464) leaves its own combo box files out (they need a newer list
// view than any part holds), so this plain one, on WPF's ComboBox, is internal to the ribbon with only the members
// these callers use.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    /// <summary>
    /// An editable drop-down list whose items are turned into text and back by its <see cref="ItemConverter"/>.
    /// </summary>
    internal class C1ComboBox : ComboBox, IDisposable
    {
        /// <summary>
        /// Identifies the <see cref="ItemConverter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemConverterProperty = DependencyPropertyEx.Register<C1ComboBox, TypeConverter>(nameof(ItemConverter), null);

        /// <summary>
        /// Identifies the <see cref="AutoComplete"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProperty = DependencyPropertyEx.Register<C1ComboBox, bool>(nameof(AutoComplete), false, (c, o, n) => c.IsTextSearchEnabled = n);

        /// <summary>
        /// True while the combo box turns its typed text into an item (the converter then keeps text it can't match).
        /// </summary>
        internal bool _isSettingText;

        /// <summary>
        /// Gets or sets the converter that turns items into text and text into items.
        /// </summary>
        public TypeConverter ItemConverter
        {
            get => (TypeConverter)GetValue(ItemConverterProperty);
            set => SetValue(ItemConverterProperty, value);
        }

        /// <summary>
        /// Gets or sets whether typed text is completed from the items.
        /// </summary>
        public bool AutoComplete
        {
            get => (bool)GetValue(AutoCompleteProperty);
            set => SetValue(AutoCompleteProperty, value);
        }

        /// <summary>
        /// Gets or sets how many items may be selected.
        /// </summary>
        public C1ComboBoxSelectionMode SelectionMode { get; set; } = C1ComboBoxSelectionMode.Single;

        /// <summary>
        /// Gets or sets the separators between the items of a text that selects several items.
        /// </summary>
        public string[] MultipleSelectionSeparator { get; set; } = { "," };

        /// <summary>
        /// Occurs when the selected item changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> SelectedValueChanged;

        /// <summary>
        /// Occurs when typed text is committed (Enter, or the focus leaves the combo box).
        /// </summary>
        public event EventHandler EditCompleted;

        /// <summary>
        /// Gets whether the combo box is disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public C1ComboBox()
        {
            IsTextSearchEnabled = false;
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
                var item = Items[index].GetActualItem();
                var text = ItemConverter != null ? ItemConverter.ConvertToString(item) : item?.ToString();
                if (match(text ?? ""))
                    return index;
            }
            return -1;
        }

        protected override DependencyObject GetContainerForItemOverride() => new C1ComboBoxItem();

        protected override bool IsItemItsOwnContainerOverride(object item) => item is C1ComboBoxItem;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var oldValue = e.RemovedItems.Count > 0 ? e.RemovedItems[0].GetActualItem() : null;
            SelectedValueChanged?.Invoke(this, new PropertyChangedEventArgs<object> { OldValue = oldValue, NewValue = SelectedItem.GetActualItem() });
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter && IsEditable)
                CompleteEdit();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (IsEditable && !IsKeyboardFocusWithin)
                CompleteEdit();
        }

        /// <summary>
        /// Turns the typed text into an item through the converter and selects the item when the list holds it.
        /// </summary>
        private void CompleteEdit()
        {
            if (ItemConverter != null && !string.IsNullOrEmpty(Text))
            {
                _isSettingText = true;
                try
                {
                    var item = ItemConverter.ConvertFromString(Text);
                    if (item != null && Items.Contains(item))
                        SelectedItem = item;
                }
                catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException)
                {
                    // text that names no item leaves the selection as it was
                }
                finally
                {
                    _isSettingText = false;
                }
            }
            EditCompleted?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Disposes of the combo box.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    /// <summary>
    /// The container of an item of a <see cref="C1ComboBox"/>.
    /// </summary>
    internal class C1ComboBoxItem : ComboBoxItem
    {
    }

    /// <summary>
    /// How many items a <see cref="C1ComboBox"/> selects.
    /// </summary>
    internal enum C1ComboBoxSelectionMode
    {
        Single,
        Multiple
    }

    internal static class C1ComboBoxItemEx
    {
        /// <summary>
        /// The data item an entry of the combo box's items shows: a container's content, else the entry itself.
        /// </summary>
        internal static object GetActualItem(this object item) => item is C1ComboBoxItem container ? container.Content : item;
    }
}
