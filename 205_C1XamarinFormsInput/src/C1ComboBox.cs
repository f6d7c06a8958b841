// Written from its callers: no part holds the Xamarin.Forms combo box (the Android, iOS and UWP ones are the native
// controls its renderers 206/207/208 bind it to). Its items (ItemsSource in a data collection), the selection kept
// in step by index, item, value (SelectedValuePath) and text (DisplayMemberPath), the item views made from
// ItemTemplate through the ItemLoading event, and the events the renderers raise.
using System;
using System.Collections;
using System.Reflection;
using C1.DataCollection;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// A drop-down that lists items and selects one of them.
    /// </summary>
    public class C1ComboBox : C1DropDown
    {
        public C1ComboBox()
        {
            _textFont = new C1Font(() => FontSize, () => FontFamily, () => FontAttributes);
        }

        #region Bindable properties

        public static readonly BindableProperty ItemsSourceProperty = BindablePropertyEx.Register<C1ComboBox, IEnumerable>(nameof(ItemsSource),
            null, propertyChanged: (c, o, n) => c.OnItemsSourceChanged(n));
        public static readonly BindableProperty ItemTemplateProperty = BindablePropertyEx.Register<C1ComboBox, DataTemplate>(nameof(ItemTemplate));
        public static readonly BindableProperty DisplayMemberPathProperty = BindablePropertyEx.Register<C1ComboBox, string>(nameof(DisplayMemberPath),
            null, propertyChanged: (c, o, n) => c.SyncFromIndex());
        public static readonly BindableProperty SelectedValuePathProperty = BindablePropertyEx.Register<C1ComboBox, string>(nameof(SelectedValuePath),
            null, propertyChanged: (c, o, n) => c.SyncFromIndex());

        /// <summary>An index out of the items' range means no selection (-1).</summary>
        public static readonly BindableProperty SelectedIndexProperty = BindablePropertyEx.Register<C1ComboBox, int>(nameof(SelectedIndex),
            -1, propertyChanged: (c, o, n) => c.SyncFromIndex(),
            coerceValue: (c, i) => i >= 0 && i < c.Count ? i : -1);
        public static readonly BindableProperty SelectedItemProperty = BindablePropertyEx.Register<C1ComboBox, object>(nameof(SelectedItem),
            null, propertyChanged: (c, o, n) => c.Select(c.IndexOf(n)));
        public static readonly BindableProperty SelectedValueProperty = BindablePropertyEx.Register<C1ComboBox, object>(nameof(SelectedValue),
            null, propertyChanged: (c, o, n) => c.Select(c.IndexOfValue(n)));
        public static readonly BindableProperty TextProperty = BindablePropertyEx.Register<C1ComboBox, string>(nameof(Text),
            string.Empty, propertyChanged: (c, o, n) => c.OnTextChanged(o, n));

        public static readonly BindableProperty PlaceholderProperty = BindablePropertyEx.Register<C1ComboBox, string>(nameof(Placeholder), string.Empty);
        public static readonly BindableProperty AutoCompleteProperty = BindablePropertyEx.Register<C1ComboBox, bool>(nameof(AutoComplete), true);
        public static readonly BindableProperty TextColorProperty = ColorProperty<C1ComboBox>(nameof(TextColor), ThemeEx.ForegroundColor);
        public static readonly BindableProperty SelectedBackgroundColorProperty = ColorProperty<C1ComboBox>(nameof(SelectedBackgroundColor), ThemeEx.HeaderBackgroundColor);
        public static readonly BindableProperty TextAlignmentProperty = BindablePropertyEx.Register<C1ComboBox, TextAlignment>(nameof(TextAlignment), TextAlignment.Start);
        public static readonly BindableProperty FontSizeProperty = BindablePropertyEx.Register<C1ComboBox, double>(nameof(FontSize), double.NaN,
            propertyChanged: (c, o, n) => c._textFont.OnChanged());
        public static readonly BindableProperty FontFamilyProperty = BindablePropertyEx.Register<C1ComboBox, string>(nameof(FontFamily), null,
            propertyChanged: (c, o, n) => c._textFont.OnChanged());
        public static readonly BindableProperty FontAttributesProperty = BindablePropertyEx.Register<C1ComboBox, FontAttributes>(nameof(FontAttributes), FontAttributes.None,
            propertyChanged: (c, o, n) => c._textFont.OnChanged());

        #endregion

        #region Properties

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

        /// <summary>
        /// The items of <see cref="ItemsSource"/> as a data collection (the source itself when it is one); null
        /// without items.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public string SelectedValuePath { get => (string)GetValue(SelectedValuePathProperty); set => SetValue(SelectedValuePathProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public object SelectedValue { get => GetValue(SelectedValueProperty); set => SetValue(SelectedValueProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public bool AutoComplete { get => (bool)GetValue(AutoCompleteProperty); set => SetValue(AutoCompleteProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color SelectedBackgroundColor { get => (Color)GetValue(SelectedBackgroundColorProperty); set => SetValue(SelectedBackgroundColorProperty, value); }
        public TextAlignment TextAlignment { get => (TextAlignment)GetValue(TextAlignmentProperty); set => SetValue(TextAlignmentProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

        /// <summary>The font of the text, read from FontSize, FontFamily and FontAttributes (the renderers copy it).</summary>
        internal C1Font _textFont { get; }

        #endregion

        #region Events

        public event EventHandler<EventArgs> SelectedIndexChanged;
        public event EventHandler<ComboBoxItemLoadingEventArgs> ItemLoading;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<CompletedEventArgs> Completed;

        protected internal virtual void OnSelectedIndexChanged(EventArgs e) => SelectedIndexChanged?.Invoke(this, e);
        protected internal virtual void OnCompleted(CompletedEventArgs e) => Completed?.Invoke(this, e);
        protected virtual void OnItemLoading(ComboBoxItemLoadingEventArgs e) => ItemLoading?.Invoke(this, e);

        #endregion

        /// <summary>
        /// The view of an item in the drop-down: made from <see cref="ItemTemplate"/> with the item as its binding
        /// context, unless an <see cref="ItemLoading"/> handler gives another; null (the platform's text row) when
        /// neither does.
        /// </summary>
        public View GetItemView(object item)
        {
            var e = new ComboBoxItemLoadingEventArgs(item, () =>
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                if (!(template?.CreateContent() is View view))
                    return null;
                view.BindingContext = item;
                return view;
            });
            OnItemLoading(e);
            return e.ItemView;
        }

        /// <summary>The text an item shows: its DisplayMemberPath value, else the item itself.</summary>
        public string GetDisplayText(object item) => GetPathValue(item, DisplayMemberPath)?.ToString() ?? string.Empty;

        #region Selection

        bool _syncing;

        int Count => DataCollection?.Count ?? 0;

        int IndexOf(object item)
        {
            for (int i = 0; i < Count; i++)
                if (Equals(DataCollection[i], item))
                    return i;
            return -1;
        }

        int IndexOfValue(object value)
        {
            for (int i = 0; i < Count; i++)
                if (Equals(GetPathValue(DataCollection[i], SelectedValuePath), value))
                    return i;
            return -1;
        }

        void Select(int index)
        {
            if (_syncing)
                return;
            if (index == SelectedIndex)
                SyncFromIndex();
            else
                SelectedIndex = index;
        }

        /// <summary>Sets the item, the value and the text of the selected index.</summary>
        void SyncFromIndex()
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                var index = SelectedIndex;
                var item = index >= 0 && index < Count ? DataCollection[index] : null;
                SelectedItem = item;
                SelectedValue = GetPathValue(item, SelectedValuePath);
                if (item != null)
                    Text = GetDisplayText(item);
            }
            finally
            {
                _syncing = false;
            }
        }

        void OnItemsSourceChanged(IEnumerable source)
        {
            var selected = SelectedItem;
            DataCollection = source == null ? null : source as IDataCollection<object> ?? new C1DataCollection<object>(source);
            // the selected item stays selected when the new items hold it
            var index = IndexOf(selected);
            if (index == SelectedIndex)
                SyncFromIndex();
            else
                SelectedIndex = index;
        }

        /// <summary>
        /// Text that names another item (its display text, case aside) selects that item; other text leaves the
        /// selection.
        /// </summary>
        void OnTextChanged(string oldText, string newText)
        {
            if (!_syncing && newText != null && (SelectedItem == null || !string.Equals(GetDisplayText(SelectedItem), newText, StringComparison.OrdinalIgnoreCase)))
            {
                for (int i = 0; i < Count; i++)
                {
                    if (string.Equals(GetDisplayText(DataCollection[i]), newText, StringComparison.OrdinalIgnoreCase))
                    {
                        Select(i);
                        break;
                    }
                }
            }
            TextChanged?.Invoke(this, new TextChangedEventArgs(oldText, newText));
        }

        /// <summary>Reads a dotted property path from the item; the item itself for no path.</summary>
        internal static object GetPathValue(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
                return item;
            foreach (var name in path.Split('.'))
            {
                if (item == null)
                    return null;
                var property = item.GetType().GetRuntimeProperty(name);
                if (property == null)
                    return null;
                item = property.GetValue(item);
            }
            return item;
        }

        #endregion
    }
}
