/*
 * Holds the combo box's state as dependency properties: items source, member paths, three linked
 * selection views (index, item, value), styles, item template and editor options, plus lists
 * derived from the items. Setting ItemsSource wraps it in a data collection, flattens any groups
 * into header-plus-items rows, rebuilds DisplayList and ValuesList and resets selection.
 * SelectedIndex, SelectedItem and SelectedValue are tied together by three Synced objects wired in
 * InitializeModel: the one changed first validates its value, then Sync updates the other two,
 * whose own change handlers see IsSyncing and skip validation. Registered change handlers for
 * items source and selection also raise the matching Changed callback for two-way binding.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Blazor.Core;
using C1.Blazor.ListView;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Input
{
    /// <summary>
    /// The ComboBox control is like drop down control that makes it possible to 
    /// select from a list of predefined options while also allowing the user to 
    /// type into or paste into the control. (Support templates)
    /// </summary>
    [C1Control]
    public partial class C1ComboBox<T> : C1DropDown, IDependencyObject
    {
        /// <summary>
        /// Defaults used by the editor header when Style leaves padding, corner radius or border
        /// width unset.
        /// </summary>
        private const double PADDING = 5d;
        private const int BORDER_RADIUS = 2, BORDER_WIDTH = 1;

        /// <summary>
        /// Set when the list opens with a highlighted row; cleared once the list has laid out and
        /// scrolled to it.
        /// </summary>
        private bool _waitListRenderAndScroll;

        #region ** private fields

        /// <summary>
        /// One display string per row of Items, same indexes. It starts empty, and InvalidateText
        /// does nothing until it is filled.
        /// </summary>
        internal IReadOnlyList<string> DisplayList { get; set; } = new List<string>();

        /// <summary>
        /// One value per row of Items, same indexes, used to translate between SelectedIndex and
        /// SelectedValue.
        /// </summary>
        private IReadOnlyList<object?> ValuesList { get; set; } = new List<object?>();

        [C1DependencyProperty(OnChangedEvent = true)]
        private IEnumerable? _itemsSource;
        [C1DependencyProperty(OnChangedCallback = nameof(InvalidateDisplayList))]
        private string _displayMemberPath;
        [C1DependencyProperty(OnChangedCallback = nameof(OnValueMemberPathChanged))]
        private string _valueMemberPath;
        [C1DependencyProperty(OnChangedEvent = true, OnChangedCallback = nameof(OnSelectedItemChanged))]
        private T? _selectedItem;
        [C1DependencyProperty(OnChangedEvent = true)]
        private object? _selectedValue;
        [C1DependencyProperty]
        private C1Style? _editorStyle;
        [C1DependencyProperty]
        private C1Style? _listStyle;
        [C1DependencyProperty]
        private C1Style? _listItemStyle;
        [C1DependencyProperty(OnChangedCallback = nameof(OnItemTemplateChanged))]
        private RenderFragment<T>? _itemTemplate;
        [C1DependencyProperty(OnChangedEvent = true)]
        private int _selectedIndex = -1;
        /// <summary>
        /// Backing store for Text; written only by the Text setter, which triggers matching, or by
        /// SetTextAsync, which does not.
        /// </summary>
        private string _text = string.Empty;
        [C1DependencyProperty]
        private bool _autoComplete = true;
        [C1DependencyProperty(OnChangedCallback = nameof(Invalidate))]
        private string _placeholder = string.Empty;
        [C1DependencyProperty]
        private TimeSpan _delay = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Unique per instance, so several combo boxes on a page each get distinct list ids for
        /// aria-controls.
        /// </summary>
        private readonly string _listId = Guid.NewGuid().ToString();

        #endregion

        #region ** internal / protected properties

        /// <summary>
        /// True from the first completed render until disposal.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }

        /// <summary>
        /// One sync node per selection view; IsSyncing marks changes made by propagation rather
        /// than by a caller.
        /// </summary>
        private readonly Synced _index = new Synced();
        private readonly Synced _item = new Synced();
        private readonly Synced _value = new Synced();

        #endregion

        #region ** public properties


        /// <summary>
        /// Loaded data source
        /// </summary>
        public IDataCollection<object> Items { get; private set; } = IDataCollectionEx.AsDataCollection(Array.Empty<object>());

        /// <summary>
        /// True while text from the editor's AutoComplete callback is being processed.
        /// </summary>
        private protected bool IsEditorSourceInput { get; set; }

        /// <summary>
        /// While true, selection changes do not rewrite Text, so typed text survives an
        /// auto-selection.
        /// </summary>
        private protected bool IsProcessingTextualInput { get; set; }

        /// <summary>
        /// Highlighted row in the drop-down. It follows SelectedIndex on every change but is moved
        /// alone by keys when AutoSelect is off, and shifted alone by inserts.
        /// </summary>
        private protected int ListSelectedIndex { get; set; } = -1;

        /// <summary>
        /// When true, prefix matches and arrow keys commit the selection immediately instead of
        /// only highlighting.
        /// </summary>
        internal bool AutoSelect { get; set; } = true;

        /// <summary>
        /// When false, text matching nothing is cleared once a non-typing update finds no
        /// selection.
        /// </summary>
        private protected bool KeepWrongTextualInput { get; set; } = true;

        /// <summary>
        /// Captured during rendering; null before the first render or while the part is not
        /// rendered.
        /// </summary>
        private C1AutoCompleteTextBox? Editor { get; set; }
        private C1ListView<T>? ListView { get; set; }

        #endregion

        public C1ComboBox()
        {
            RuntimeLicenseManager.Validate();

            InitializeModel();
        }

        #region ** internal/private/protected methods

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender) { IsUIInitialized = true; }
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Example: SelectedIndex = 2 leads _index.Sync to set SelectedItem = Items[2] and
        /// SelectedValue = ValuesList[2]; setting SelectedItem instead looks up its index with
        /// Items.IndexOf and reads the value at that index.
        /// </summary>
        private void InitializeModel()
        {
            Class = "c1-drop-down";

            _index.SyncWith(_item, resolveSelectedItem).SyncWith(_value, resolveSelectedValue);
            _item.SyncWith(_index, () => SelectedIndex = SelectedItem == null ? -1 : Items.IndexOf(SelectedItem))
                 .SyncWith(_value, resolveSelectedValue);
            _value.SyncWith(_index, () => SelectedIndex = SelectedValue == null ? -1 : ValuesList.IndexOf(SelectedValue))
                 .SyncWith(_item, resolveSelectedItem);

            // Index -1 maps to default and null, so clearing any one view clears all three.
            void resolveSelectedItem() => SelectedItem = SelectedIndex == -1 ? default(T?) : (T?)Items[SelectedIndex];

            void resolveSelectedValue() => SelectedValue = SelectedIndex == -1 ? null : ValuesList[SelectedIndex];
        }

        #region ** JS interop

        /// <summary>
        /// The public properties read and write through these helpers and their registered
        /// DependencyProperty objects.
        /// </summary>
        private void SetValue(DependencyProperty dp, object? value)
        {
            dp.SetValue(this, value, true);
        }

        private object? GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        #endregion

        #endregion

        #region ** syncing Theme/ItemSource, Path/Index/Item/Value

        #region ** ItemsSource

        public static readonly DependencyProperty ItemsSourceProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, IEnumerable?>(nameof(ItemsSource), null,
                changed: (c, o, n) =>
                {
                    c.OnItemsSourceChanged();
                    _ = c.ItemsSourceChanged.InvokeAsync(c.ItemsSource);
                }
            );
        [Parameter]
        public IEnumerable? ItemsSource
        {
            get => (IEnumerable?)GetValue(ItemsSourceProperty)!;
            set => SetValue(ItemsSourceProperty, value);
        }

        private void OnItemsSourceChanged()
        {
            // Unhooks the previous collection so its changes no longer move this control's
            // highlight.
            if (DataCollection != null)
            {
                DataCollection.CollectionChanged -= OnSourceCollectionChanged;
            }

            DataCollection = ItemsSource as IDataCollection<object>;
            if (DataCollection == null)
            {
                DataCollection = new C1DataCollection<object>(ItemsSource);
            }
            DataCollection.CollectionChanged += OnSourceCollectionChanged;
            // With groups, each group becomes its header followed by its items: groups A (2 items)
            // and B (1) give 5 rows A, a1, a2, B, b1, and header rows are counted as rows by
            // indexes.
            if (DataCollection.GetGroupDescriptions().Count > 0)
            {
                Items = new C1SelectManyDataCollection<object, object>(DataCollection,
                    (source, index) =>
                    {
                        var group = source[index] as IDataCollectionGroup<object, object>;              
                        var groupCollection = new C1SequenceDataCollection<object>(null);
                        groupCollection.Collections.Add(new C1WrapDataCollection<IDataCollectionGroup<object, object>>(new[] {group}));
                        groupCollection.Collections.Add(group);
                        return groupCollection;
                    }
                );
            }
            else
            {
                Items = DataCollection;
            }
            // The derived lists are rebuilt before the selection reset below, so resolving index
            // -1 sees lists matching the new Items.
            InvalidateDisplayList();
            InvalidateValueList();
            ListView?.ChangeViewAsync(0);
            // Any old selection is dropped, since its index refers to the previous source.
            ListSelectedIndex = SelectedIndex = -1;
            Invalidate();
        }

        [Parameter]
        public EventCallback<IEnumerable?> ItemsSourceChanged{ get; set; }

        #endregion

        #region ** DisplayMemberPath

        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, string?>(nameof(DisplayMemberPath), null,
                changed: (c, o, n) => c.InvalidateDisplayList()
            );
        [Parameter]
        public string? DisplayMemberPath
        {
            get => (string?)GetValue(DisplayMemberPathProperty)!;
            set => SetValue(DisplayMemberPathProperty, value);
        }

        #endregion

        #region ** ValueMemberPath

        public static readonly DependencyProperty ValueMemberPathProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, string?>(nameof(ValueMemberPath), null,
                changed: (c, o, n) => c.OnValueMemberPathChanged()
            );
        [Parameter]
        public string? ValueMemberPath
        {
            get => (string?)GetValue(ValueMemberPathProperty)!;
            set => SetValue(ValueMemberPathProperty, value);
        }

        #endregion

        #region ** SelectedIndex

        public static readonly DependencyProperty SelectedIndexProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, int>(nameof(SelectedIndex), -1,
                changed: (c, o, n) =>
                { 
                    c.OnSelectedIndexChanged();
                    _ = c.SelectedIndexChanged.InvokeAsync(c.SelectedIndex);
                }
            );
        [Parameter]
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty)!;
            set => SetValue(SelectedIndexProperty, value);
        }

        private void OnSelectedIndexChanged()
        {
            // Outside assignments beyond -1..Count-1 reset to -1: with 3 items, index 3 becomes
            // -1. Assignments made by syncing skip the check.
            if (!_index.IsSyncing)
            {
                if (SelectedIndex < -1 || SelectedIndex >= Items.Count)
                {
                    SelectedIndex = -1;
                    return;
                }
            }
            _index.Sync();
            // The highlight follows the committed index, and the text follows unless it is being
            // typed.
            ListSelectedIndex = SelectedIndex;
            if (!IsProcessingTextualInput)
            {
                InvalidateText(SelectedIndex);
            }
            Invalidate();
        }

        [Parameter]
        public EventCallback<int> SelectedIndexChanged{ get; set; }

        #endregion

        #region ** SelectedItem

        public static readonly DependencyProperty SelectedItemProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, T?>(nameof(SelectedItem), default(T),
                changed: (c, o, n) => { c.OnSelectedItemChanged(); _ = c.SelectedItemChanged.InvokeAsync(c.SelectedItem); }
            );
        [Parameter]
        public T? SelectedItem
        {
            get => (T?)GetValue(SelectedItemProperty)!;
            set => SetValue(SelectedItemProperty, value);
        }

        [Parameter]
        public EventCallback<T?> SelectedItemChanged{ get; set; }

        #endregion

        #region ** SelectedValue

        public static readonly DependencyProperty SelectedValueProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, object?>(nameof(SelectedValue), null,
                changed: (c, o, n) => { c.OnSelectedValueChanged(); _ = c.SelectedValueChanged.InvokeAsync(c.SelectedValue); }
            );
        [Parameter]
        public object? SelectedValue
        {
            get => GetValue(SelectedValueProperty)!;
            set => SetValue(SelectedValueProperty, value);
        }

        private void OnSelectedValueChanged()
        {
            // Values absent from ValuesList are rejected and reset to null; null itself passes and
            // syncs the index to -1. Lookup uses IndexOf, so with duplicate values the first row
            // wins.
            if (!_value.IsSyncing && SelectedValue != null && ValuesList.IndexOf(SelectedValue) == -1)
            {
                SelectedValue = null;
                return;
            }
            _value.Sync();
        }

        [Parameter]
        public EventCallback<object?> SelectedValueChanged{ get; set; }

        #endregion

        #endregion

        #region ** editor specific stuff

        #region ** AutoComplete

        public static readonly DependencyProperty AutoCompleteProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, bool>(nameof(AutoComplete), true,
            changed: (c, o, n) => { }
            );
        [Parameter]
        public bool AutoComplete
        {
            get => (bool)GetValue(AutoCompleteProperty)!;
            set => SetValue(AutoCompleteProperty, value);
        }

        #endregion

        #region ** Placeholder

        public static readonly DependencyProperty PlaceholderProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, string>(nameof(Placeholder), string.Empty,
            changed: (c, o, n) => c.Invalidate()
            );
        [Parameter]
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty)!;
            set => SetValue(PlaceholderProperty, value);
        }

        #endregion

        #region ** EditorStyle

        public static readonly DependencyProperty EditorStyleProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, C1Style?>(nameof(EditorStyle), null,
            changed: (c, o, n) => { }
            );
        [Parameter]
        public C1Style? EditorStyle
        {
            get => (C1Style?)GetValue(EditorStyleProperty)!;
            set => SetValue(EditorStyleProperty, value);
        }

        #endregion

        #region ** ListStyle

        public static readonly DependencyProperty ListStyleProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, C1Style?>(nameof(ListStyle), null,
            changed: (c, o, n) => { }
            );
        [Parameter]
        public C1Style? ListStyle
        {
            get => (C1Style?)GetValue(ListStyleProperty)!;
            set => SetValue(ListStyleProperty, value);
        }

        #endregion

        #region ** ListItemStyle

        public static readonly DependencyProperty ListItemStyleProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, C1Style?>(nameof(ListItemStyle), null,
            changed: (c, o, n) => { }
            );
        [Parameter]
        public C1Style? ListItemStyle
        {
            get => (C1Style?)GetValue(ListItemStyleProperty)!;
            set => SetValue(ListItemStyleProperty, value);
        }

        #endregion

        #region ** ItemTemplate

        public static readonly DependencyProperty ItemTemplateProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, RenderFragment<T>?>(nameof(ItemTemplate), null,
            changed: (c, o, n) => c.OnItemTemplateChanged()                
            );
        [Parameter]
        public RenderFragment<T>? ItemTemplate
        {
            get => (RenderFragment<T>?)GetValue(ItemTemplateProperty)!;
            set => SetValue(ItemTemplateProperty, value);
        }

        #endregion

        #region ** Delay

        /// <summary>
        /// Passed to the inline editor with the other editor settings.
        /// </summary>
        [Parameter]
        public TimeSpan Delay
        {
            get => (TimeSpan)GetValue(DelayProperty)!;
            set => SetValue(DelayProperty, value);
        }

        public static readonly DependencyProperty DelayProperty = DependencyPropertyEx.Register
            <C1ComboBox<T>, TimeSpan>(nameof(Delay), TimeSpan.FromMilliseconds(500),
            changed: (d, o, n) => { }
            );
        #endregion

        #endregion
    }
}
