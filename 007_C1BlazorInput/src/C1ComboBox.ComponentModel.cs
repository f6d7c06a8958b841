/*
 * Implements the combo box's rendering and input handling: a plain-text or inline-autocomplete
 * header, a drop-down list view, ARIA attributes, and reactions to typed text, list taps and keys.
 * Typed text arrives from the editor's AutoComplete callback or the Text parameter and goes to
 * ProcessTextualInput, which prefix-matches it against DisplayList to build a completion suffix
 * and, when allowed, calls UpdateSelectedItem. Selection changes write back to Text through
 * InvalidateText, but IsProcessingTextualInput blocks that while text is being typed.
 * ListSelectedIndex tracks the highlighted row apart from SelectedIndex, so arrow keys with
 * AutoSelect off only move the highlight until Enter.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using C1.Blazor.Core;
using C1.Blazor.ListView;
using C1.CodeGeneration;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace C1.Blazor.Input
{
    public partial class C1ComboBox<T> : C1DropDown, IDependencyObject
    {
        /// <summary>
        /// With the inline editor shown the outer padding is zeroed, because
        /// GetEditableHeaderFragment moves Style.Padding onto the editor instead.
        /// </summary>
        internal override C1Style GetStyle()
        {
            var style = new C1Style(Style);
            if (ShowInlineEditor)
            {
                style.Padding = 0;
            }
            return style;
        }

        private protected override string DefaultCssClass => $"c1-combobox {base.DefaultCssClass}";
        /// <summary>
        /// Without the inline editor the toggle button stands in as the element receiving keyboard
        /// input; with it, the editor does.
        /// </summary>
        private protected override bool ShouldToggleButtonActAsInputEventSource => !ShowInlineEditor;
        /// <summary>
        /// -1 takes the button out of the tab order when the editor exists, so tabbing lands only
        /// on the editor.
        /// </summary>
        private protected override int? ToggleButtonTabIndex => ShowInlineEditor ? -1 : base.ToggleButtonTabIndex;

        /// <summary>
        /// Re-declared only to attach attributes: still a Blazor parameter, but hidden from
        /// designers, IntelliSense and the debugger.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Parameter]
        public override bool IsDropDownOpen { get => base.IsDropDownOpen; set => base.IsDropDownOpen = value; }

        [Parameter]
        public string Text
        {
            get => _text;
            set
            {
                // Equal values are ignored, so a parent re-binding the same string does not rerun
                // text matching. SetTextAsync writes _text directly and so never reaches
                // OnTextChanged.
                if (_text != value)
                {
                    _text = value;
                    OnTextChanged();
                }
            }
        }
        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        public override DropDownBehavior DropDownBehavior
        {
            // Editable boxes open from the button; read-only boxes open by tapping the header. The
            // setter always throws.
            get => ShowInlineEditor ? DropDownBehavior.ButtonTap : DropDownBehavior.HeaderTap;
            set
            {
                throw new Exception("DropDownBehavior property is not settable in C1ComboBox. Please use property IsEditable instead.");
            }
        }
        /// <summary>
        /// Holds ItemsSource as an IDataCollection (wrapped if needed); Items is either this or a
        /// flattened grouped view of it.
        /// </summary>
        public IDataCollection<object>? DataCollection { get; private set; }

        public async override Task<bool> FocusAsync()
        {
            // Editor is only captured after rendering, so initialization is awaited before
            // choosing between the editor and the base focus target.
            await AwaitInitialized();
            if (Editor != null)
            {
                return await Editor.FocusAsync();
            }
            return await base.FocusAsync();
        }

        public override Task SetParametersAsync(ParameterView parameters)
        {
            // ItemsSource is applied before the base assigns the rest, so Items is filled before
            // SelectedIndex is validated; otherwise index 2 checked against an empty Items (2 >=
            // 0) would be reset to -1.
            if (parameters.TryGetValue<IEnumerable>(nameof(ItemsSource), out var itemSource))
            {
                ItemsSource = itemSource;
            }
            return base.SetParametersAsync(parameters);
        }

        #region ** headers

        internal override RenderFragment GetHeaderFragment() => b =>
        {
            // Whitespace-only Text counts as empty and shows the placeholder.
            b.AddContent(0, !string.IsNullOrWhiteSpace(Text) ? Text : (Placeholder ?? ""));
        };

        #region ** editable header

        internal override RenderFragment GetEditableHeaderFragment() => b =>
        {
            b.OpenComponent<C1AutoCompleteTextBox>(0);
            // The editor fills the header and is transparent and borderless by default so the
            // combo's own frame shows; explicit EditorStyle values win.
            var editorStyle = new C1Style(EditorStyle) { Width = C1StyleLength.FitParent };            
            if (editorStyle.BackgroundColor == null)
            {
                editorStyle.BackgroundColor = C1Color.Transparent;
            }
            if (editorStyle.BorderWidth == null)
            {
                editorStyle.BorderWidth = 0;
            }
            if (editorStyle.Padding == null)
            {
                editorStyle.Padding = Style.Padding ?? PADDING;
            }
            // The editor's corner radius is the outer radius minus the adjacent border width,
            // floored at 0: radius 4 with border 1 gives 3, radius 1 with border 2 gives 0. Right
            // corners are square when the button sits beside the editor.
            if (Style.BorderRadius != null)
            {
                var borderRadius = Style.BorderRadius ?? BORDER_RADIUS;
                if (borderRadius.IsAbsolute)
                {
                    var left = Style?.BorderWidth?.Left ?? BORDER_WIDTH;
                    var top = Style?.BorderWidth?.Top ?? BORDER_WIDTH;
                    var right = Style?.BorderWidth?.Right ?? BORDER_WIDTH;
                    var bottom = Style?.BorderWidth?.Bottom ?? BORDER_WIDTH;

                    editorStyle.BorderRadius = new C1CornerRadius(
                        new C1CornerValue(Math.Max(0, borderRadius.TopLeft.Horizontal!.Value - left), Math.Max(0, borderRadius.TopLeft.Vertical!.Value - top)),
                        ShowButton ? 0 : new C1CornerValue(Math.Max(0, borderRadius.TopRight.Horizontal!.Value - right), Math.Max(0, borderRadius.TopRight.Vertical!.Value - top)),
                        ShowButton ? 0 : new C1CornerValue(Math.Max(0, borderRadius.BottomRight.Horizontal!.Value - right), Math.Max(0, borderRadius.BottomRight.Vertical!.Value - bottom)),
                        new C1CornerValue(Math.Max(0, borderRadius.BottomLeft.Horizontal!.Value - left), Math.Max(0, borderRadius.BottomLeft.Vertical!.Value - bottom)));
                }
            }
            b.AddAttribute(1, "Style", editorStyle);
            b.AddAttribute(2, "Text", Text);
            b.AddAttribute(3, nameof(Delay), Delay);
            b.AddAttribute(4, nameof(Placeholder), Placeholder);
            // Disables the browser's own suggestions so they do not compete with the component's
            // completion.
            b.AddAttribute(5, "BrowserAutocomplete", false);
            b.AddAttribute(7, nameof(C1AutoCompleteTextBox.AutoComplete), new EventHandler<TextBoxAutoCompleteEventArgs>(OnEditorAutoCompleteCallback));
            foreach (var kv in GetAriaAttributes())
            {
                // Every ARIA attribute shares sequence number 8 since they come from one loop.
                b.AddAttribute(8, kv.Key, kv.Value);
            }
            if (TabIndex != null)
            {
                b.AddAttribute(9, nameof(TabIndex), TabIndex);
            }
            // Routes editor key presses into the same handler as the header, so arrows, paging,
            // Enter and Escape work while typing.
            b.AddAttribute(10, "KeyPressed", EventCallback.Factory.Create<KeyboardEventArgs>(this, OnKeyDown));
            b.AddComponentReferenceCapture(20, c => Editor = c as C1AutoCompleteTextBox);
            b.CloseComponent();
        };

        #endregion

        #endregion headers

        internal override RenderFragment GetContentFragment() => b =>
        {
            // The list binds DataCollection and, for grouped sources, renders the group headers
            // that Items flattens into rows.
            b.OpenComponent<C1ListView<T>>(31);
            // overscroll-behavior none keeps scrolling at the list's ends from scrolling the page.
            b.AddAttribute(32, "Style", new C1Style(ListStyle)
            {
                Width = C1StyleLength.FitParent,
                ["overscroll-behavior"] = "none"
            });
            b.AddAttribute(34, nameof(C1ListView<T>.DisplayMemberPath), DisplayMemberPath);
            b.AddAttribute(35, nameof(C1ListView<T>.SeparatorWidth), 0d);
            b.AddAttribute(36, nameof(C1ListView<T>.ItemsSource), DataCollection);
            // Highlights ListSelectedIndex rather than SelectedIndex; the range (-1, -1) means no
            // row is highlighted.
            b.AddAttribute(37, nameof(C1ListView<T>.Selection), 
                ListSelectedIndex >= 0? new C1OrderedSet(ListSelectedIndex, ListSelectedIndex): new C1OrderedSet(-1, -1));
            b.AddAttribute(38, "ItemTapped", new EventHandler<ListViewInputEventArgs>(OnListItemTapped));
            b.AddAttribute(39, nameof(C1ListView<T>.ItemTemplate), ItemTemplate);
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("aria-label", out var label))
            {
                b.AddAttribute(40, "aria-label", label);
            }
            // Same id as the aria-controls value from GetAriaAttributes.
            b.AddAttribute(41, "id", _listId);
            b.AddAttribute(42, "ViewportUpdated", EventCallback.Factory.Create(this, () => {
                // Scrolling to the highlight waits until the opened list has a measured height;
                // the flag is cleared on first use so later viewport updates do not keep snapping
                // back to it.
                if (_waitListRenderAndScroll && ListView.ViewportHeight > 0d)
                {
                    _waitListRenderAndScroll = false;
                    ListView.ScrollIntoViewAsync(ListSelectedIndex);
                }
            }));
            b.AddComponentReferenceCapture(50, c => {
                ListView = c as C1ListView<T>;
            });
            b.CloseComponent();
        };

        private protected override IEnumerable<KeyValuePair<string, string>> GetToggleButtonAriaAttributes()
        {
            // When the editor is absent the toggle button is the combobox element and carries the
            // full ARIA set; otherwise the editor carries it.
            return ShowInlineEditor ? base.GetToggleButtonAriaAttributes() : GetAriaAttributes();
        }

        private protected virtual IEnumerable<KeyValuePair<string, string>> GetAriaAttributes()
        {
            if (AdditionalAttributes != null && AdditionalAttributes.TryGetValue("aria-label", out var label))
            {
                yield return new KeyValuePair<string, string>("aria-label", label?.ToString()!);
            }
            yield return new KeyValuePair<string, string>("role", "combobox");
            // bool.ToString yields "True" or "False" here.
            yield return new KeyValuePair<string, string>("aria-expanded", IsDropDownOpen.ToString());
            yield return new KeyValuePair<string, string>("aria-controls", _listId);
            if (IsDropDownOpen)
            {
                // aria-activedescendant is only emitted while open, pointing at the list's active
                // row, or empty if the list is not yet captured.
                yield return new KeyValuePair<string, string>("aria-activedescendant", ListView?.ActiveElementId ?? "");
            }
        }

        internal override IEnumerable<ComponentBase> GetChildren(bool includeSelf = true, bool recursive = true)
        {
            if (includeSelf)
            {
                yield return this;
            }
            if (recursive)
            {
                // Editor and ListView are yielded only once captured during rendering.
                if (Editor != null)
                {
                    yield return Editor;
                }
                if (ListView != null)
                {
                    yield return ListView;
                }
            }
        }

        private void OnValueMemberPathChanged()
        {
            // The value list is rebuilt first, then SelectedValue is re-read from it at the
            // unchanged SelectedIndex.
            InvalidateValueList();
            SelectedValue = SelectedIndex == -1 ? null : ValuesList[SelectedIndex];
        }

        private void InvalidateValueList()
        {
            (ValuesList as C1SelectDataCollection<object, object>)?.Dispose();
            ValuesList = new C1SelectDataCollection<object, object>(Items, (index, item) => item is IDataCollectionGroup<object, object> ? (object?)default(T)! : item.GetPropertyValue<object>(ValueMemberPath));
        }
        private void InvalidateDisplayList()
        {
            (DisplayList as C1SelectDataCollection<object, string>)?.Dispose();
            DisplayList = new C1SelectDataCollection<object, string>(Items, (index, item) => item is IDataCollectionGroup<object, object> ? "" : item.GetPropertyValue<string>(DisplayMemberPath) ?? "");
        }

        private void OnSourceCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // An insert at or before the highlight shifts it by the inserted count: highlight 5
            // with two items added at 3 becomes 7. Replace leaves it alone; other actions
            // recompute it from SelectedItem and scroll the list to the top. SelectedIndex itself
            // is not changed here.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                if (e.NewStartingIndex <= ListSelectedIndex && ListSelectedIndex > -1)
                {
                    // Optimization: in case of adding to the list we don't have to fully
                    // invalidate the list, because the range filter does not change
                    ListSelectedIndex = ListSelectedIndex + e.NewItems!.Count;
                }
            }
            else if (e.Action != NotifyCollectionChangedAction.Replace)
            {
                ListSelectedIndex = SelectedItem != null
                    ? Items.IndexOf(SelectedItem)
                    : -1;
                ListView?.ChangeViewAsync(0);                
            }
        }

        private void OnListItemTapped(object? sender, ListViewItemRangeEventArgs e)
        {
            // A tap without a range selects -1, which clears the selection.
            var index = e.Range?.LowerBound ?? -1;
            _ = SelectListItemAsync(index);
        }

        /// <summary>
        /// Adapts the EventHandler signature the editor expects to the awaitable overload below.
        /// </summary>
        private async void OnEditorAutoCompleteCallback(object? sender, TextBoxAutoCompleteEventArgs e) => await OnEditorAutoCompleteCallback(e);
        private protected async Task OnEditorAutoCompleteCallback(TextBoxAutoCompleteEventArgs e)
        {
            // The deferral holds the editor until completion text is written back into e; finally
            // completes it even if processing throws.
            var deferral = e.GetDeferral();
            try
            {
                await SetTextAsync(e.Text);

                // A TextChanged handler may have replaced the text while it was awaited; matching
                // runs only if the typed text is still current.
                if (_text == e.Text)
                {
                    IsEditorSourceInput = true;
                    var inputResult = await ProcessTextualInput(e.Text);
                    if (inputResult != null)
                    {
                        e.Text = inputResult.Value.text;
                        e.AutoComplete = inputResult.Value.autoComplete;
                    }
                    IsEditorSourceInput = false;
                }
            }
            finally
            {
                IsEditorSourceInput = false;
                deferral.Complete();
            }
        }

        /// <summary>
        /// Example: DisplayList ["Apple", "Banana"], text "ap" gives prefix index 0 and result
        /// ("Ap", "ple"), the head taken from the item so its casing wins. Selection updates when
        /// AutoSelect is on or when the first prefix match is also the exact match; when both are
        /// -1 the selection is cleared. Empty text always clears the selection. The flag stops
        /// selection changes from overwriting the typed text via InvalidateText.
        /// </summary>
        private protected async ValueTask<(string text, string autoComplete)?> ProcessTextualInput(string text)
        {
            (string, string)? result = null;
            IsProcessingTextualInput = true;
            var changed = await ApplyTextAsync(text);
            if (string.IsNullOrEmpty(text))
            {
                await UpdateSelectedItem(-1, true);
            }
            else if (changed && AutoComplete)
            {
                var index = string.IsNullOrWhiteSpace(text)
                    ? -1
                    : MatchIndex(text, false);
                if (index > -1)
                {
                    var item = DisplayList[index];
                    result = (item.Substring(0, text.Length), item.Substring(text.Length));
                }
                if (AutoSelect || MatchIndex(text, true) == index)
                {
                    if (await UpdateSelectedItem(index, true) &&
                        IsDropDownOpen && SelectedIndex >= 0)
                    {
                        ListView?.ScrollIntoView(SelectedIndex);
                    }
                }
            }
            IsProcessingTextualInput = false;
            return result;
        }

        /// <summary>
        /// Derived classes can return false to skip matching and selection for this text.
        /// </summary>
        private protected virtual ValueTask<bool> ApplyTextAsync(string text) => new ValueTask<bool>(true);

        /// <summary>
        /// Writes the backing field, not Text, so OnTextChanged is not rerun, then notifies two-way
        /// binding.
        /// </summary>
        private protected async Task SetTextAsync(string text)
        {
            _text = text;
            await TextChanged.InvokeAsync(text);
        }

        internal int MatchIndex(string text, bool fullMatch)
        {
            if (fullMatch)
            {
                // Full match is an exact, case-sensitive IndexOf; the prefix search below is
                // case-insensitive ordinal and returns the first match in list order.
                return DisplayList.IndexOf(text);
            }
            for (var i = 0; i < DisplayList.Count; i++)
            {
                if (DisplayList[i].StartsWith(text, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        internal virtual async ValueTask ProcessKeyboardHandlingAsync(KeyboardEventArgs e)
        {
            var delta = 0;
            var key = e.GetKey();
            if (key == "Enter")
            {
                // Enter commits the highlighted row, which with the list closed only happens under
                // AutoSelect.
                if (AutoSelect || IsDropDownOpen)
                {
                    await SelectListItemAsync(ListSelectedIndex);
                }
            }
            else if (key == "Escape")
            {
                IsDropDownOpen = false;
            }
            else if (key == "PageDown")
            {
                // Paging moves by the number of whole rows visible: viewport 200 with row height
                // 32 gives 6.
                delta = (int)Math.Floor(ListView.ViewportHeight / ListView.ItemHeight);
            }
            else if (key == "PageUp")
            {
                delta = -(int)Math.Floor(ListView.ViewportHeight / ListView.ItemHeight);
            }
            else if (key == "ArrowDown")
            {
                // Alt+Down opens a closed list instead of moving.
                if (e.IsAltPressed() && IsDropDownOpen == false)
                {
                    IsDropDownOpen = true;
                }
                else
                {
                    delta = 1;
                }
            }
            else if (key == "ArrowUp")
            {
                delta = -1;
            }
            if (ListView != null && delta != 0)
            {
                if (AutoSelect || IsDropDownOpen)
                {
                    // The new index is kept within the list's rows, so ArrowUp on row 0 stays at 0
                    // and ArrowDown from -1 lands on 0.
                    var index = MathEx.Between(0, ListView.Items.Count - 1, ListSelectedIndex + delta, true);
                    // With AutoSelect every step commits the selection; otherwise only the
                    // highlight moves until Enter.
                    if (AutoSelect)
                    {
                        await UpdateSelectedItem(index, false);
                    } else
                    {
                        ListSelectedIndex = index;
                    }
                    ListView.Select(index);
                    ListView.Refresh();
                    ListView.ScrollIntoView(index);
                }
            }
        }

        private protected async ValueTask SelectListItemAsync(int index)
        {
            await UpdateSelectedItem(index, false);
            IsDropDownOpen = false;
        }


        protected override async Task OnIsDropDownOpenChanged()
        {
            // Close - focus editor
            if (IsDropDownOpen == false)
            {
                await FocusAsync();
            }
            await base.OnIsDropDownOpenChanged();
            if (IsDropDownOpen && ListSelectedIndex > -1)
            {
                // Opening with a highlight arms the deferred scroll run by the list's
                // ViewportUpdated callback.
                _waitListRenderAndScroll = true;
            }
        }

        private protected virtual void OnSelectedItemChanged()
        {
            // An outside assignment of an item not in Items is reset to default; assignments made
            // by syncing skip this check. Sync then updates SelectedIndex and SelectedValue.
            if (!_item.IsSyncing)
            {
                if (SelectedItem != null && !Items.Contains(SelectedItem))
                {
                    SelectedItem = default;
                    return;
                }
            }
            _item.Sync();
            if (!IsProcessingTextualInput)
            {
                InvalidateText(SelectedIndex);
            }
        }

        private void OnItemTemplateChanged()
        {
            ListView?.Refresh();
        }

        private protected void InvalidateText(int index)
        {
            // Before any items are loaded the text is left untouched; index -1 otherwise clears
            // it.
            if (DisplayList.Count <= 0)
            {
                return;
            }
            var display = index >= 0 ? DisplayList[index] : "";
            SetTextAsync(display);
        }

        /// <summary>
        /// An outside Text assignment is matched like typing, then the completion is pushed into
        /// the editor; the await may outlive disposal, hence the check.
        /// </summary>
        private async void OnTextChanged()
        {
            var result = await ProcessTextualInput(Text);
            if (IsDisposed)
            {
                return;
            }
            if (result != null)
            {
                Editor?.TrySetText(result.Value.text, result.Value.autoComplete);
            }
        }

        internal override void OnIsEditableChanged()
        {
            // Leaving editable mode drops any free text in favour of the selected item's display
            // text.
            if (IsEditable == false)
            {
                InvalidateText(SelectedIndex);
            }
            Invalidate();
        }

        private protected virtual ValueTask<bool> UpdateSelectedItem(int index, bool viaTextualInput)
        {
            var oldItem = SelectedItem;
            // Indexes outside Items select default. The return value reports whether the selection
            // changed.
            SelectedItem = index < 0 || index >= Items.Count ? default : (T)Items[index];
            var selChanged = !object.Equals(oldItem, SelectedItem);
            // An unchanged selection from a non-typing source re-syncs the text: it restores the
            // item's display text, or clears leftover text when nothing is selected and
            // KeepWrongTextualInput is off. Changed selections update text via
            // OnSelectedItemChanged instead.
            if (!selChanged && !viaTextualInput)
            {
                if (index > -1 && Text != DisplayList[index])
                {
                    SetTextAsync(DisplayList[index]);
                }
                if (!KeepWrongTextualInput && index == -1 && !string.IsNullOrEmpty(Text))
                {
                    SetTextAsync(string.Empty);
                }
            }
            return new ValueTask<bool>(selChanged);
        }

        internal override void OnButtonCheckedChanged()
        {
            base.OnButtonCheckedChanged();
            FocusAsync();
        }

        internal override void OnKeyDown(KeyboardEventArgs e) => ProcessKeyboardHandlingAsync(e);
    }
}
