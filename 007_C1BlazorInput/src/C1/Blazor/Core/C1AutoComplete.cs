/*
 * Turns a combo box into an auto-complete control. Each text change goes through ApplyTextAsync,
 * which calls FilterListAsync to raise Filtering, build a text filter from AutoCompleteMode and
 * apply it to DataCollection, and then opens the dropdown when the text reaches MinLength and
 * matches remain. A single-slot semaphore keeps filter application and filter removal from
 * overlapping. FilterString marks the newest request, so queued older requests give up and return
 * false. A selection resets the filter at once, or after the dropdown closes when it came from
 * auto-complete while the list was open.
 */
using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.ComponentModel;
using System.Buffers;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Extension helpers over C1TextBox; the text getter and setter map straight onto its Text
    /// property.
    /// </summary>
    internal static class EntryEx
    {
        public static string GetText(this C1.Blazor.Input.C1TextBox entry)
        {
            return entry.Text;
        }
        public static void SetText(this C1.Blazor.Input.C1TextBox entry, string text)
        {
            entry.Text = text;
        }
        public static void SetIsReadOnly(this C1.Blazor.Input.C1TextBox entry, bool isReadOnly)
        {
        }
        public static void SetForeground(this C1.Blazor.Input.C1TextBox entry, C1Color brush)
        {
            // Assigns a new C1Style built from the current one with Color set, rather than
            // changing the existing Style object.
            entry.Style = new C1Style(entry.Style) { Color = brush };
        }
        internal static void SetPadding(this C1.Blazor.Input.C1TextBox entry, C1Thickness padding)
        {
        }
        public static void SetTextAlignment(this C1.Blazor.Input.C1TextBox entry, C1.Blazor.Core.C1StyleTextAlign textAlignment)
        {
            // Unlike SetForeground, this changes TextAlign on the existing Style object in place.
            entry.Style.TextAlign = textAlignment;
        }
        public static void SelectAll(this C1.Blazor.Input.C1TextBox entry)
        {
        }
    }
}

namespace C1.Blazor.Input
{
    /// <summary>
    /// Represents an auto-complete combo box.
    /// </summary>
    [C1.CodeGeneration.C1Control]
    public class C1AutoComplete<T> : C1ComboBox<T>
    {
        #region Fields
        /// <summary>
        /// Initial count 1, shared by FilterListAsync and ResetDataCollectionFilterAsync, so only
        /// one filter application or removal on DataCollection runs at a time.
        /// </summary>
        private readonly SemaphoreSlim _filterSemaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Set in UpdateSelectedItem when an auto-complete selection happens while the dropdown is
        /// open; OnIsDropDownOpenChanged consumes and clears it when the dropdown closes.
        /// </summary>
        private bool _deferListFilteringTillClose;
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Identifies the <see cref="HighlightStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightStyleProperty = DependencyPropertyEx.Register<C1AutoComplete<T>, C1Style>(
          nameof(HighlightStyle), 
          new C1Style() { ["font-weight"] = "bold" }, 
          null, 
          (C1AutoComplete<T> c, C1Style o, C1Style n) =>
          {
          }, 
          null);

        /// <summary>
        /// Field default matches the registered default of a bold font weight.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private C1Style _highlightStyle =  new C1Style() { ["font-weight"] = "bold" };

        /// <summary>
        /// Identifies the <see cref="MinLength"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLengthProperty = DependencyPropertyEx.Register<C1AutoComplete<T>, int>(
            nameof(MinLength), 
            0, 
            null,
            (C1AutoComplete<T> c, int o, int n) =>
            {
            }, 
            null);

        /// <summary>
        /// With the default 0, any text length, including empty, satisfies the Text.Length &gt;=
        /// MinLength check in ApplyTextAsync.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private int _minLength = 0;

        /// <summary>
        /// Identifies the <see cref="AutoCompleteMode"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteModeProperty = DependencyPropertyEx.Register<C1AutoComplete<T>, AutoCompleteMode>(
            nameof(AutoCompleteMode), 
            AutoCompleteMode.Contains, 
            null,
            (C1AutoComplete<T> c, AutoCompleteMode o, AutoCompleteMode n) =>
            {
            }, 
            null);

        /// <summary>
        /// Contains is also what GetFilterOperation falls back to when neither the StartsWith nor
        /// the EndsWith flag is present.
        /// </summary>
        [C1.CodeGeneration.C1DependencyProperty]
        private AutoCompleteMode _autoCompleteMode = AutoCompleteMode.Contains;
        #endregion

        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="C1AutoComplete{T}"/> class.
        /// </summary>
        public C1AutoComplete()
        {
            RuntimeLicenseManager.Validate();
            // Runs after license validation and sets the base combo box state this control relies
            // on before any parameters are applied.
            InitializeModel();
        }

        /// <inheritdoc/>
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            if(firstRender) 
            {
                // Set only on the first render; Dispose clears it again.
                IsUIInitialized = true;
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if(IsUIInitialized) 
                    {
                        IsUIInitialized = false;
                    }
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeModel()
        {
            // A null FilterString means no filter request is pending or applied; ResetFilterAsync
            // returns it to this state.
            FilterString = null;
            SelectedIndex = -1;
            AutoComplete = false;

            ItemTemplate = (T item) => builder =>
            {
                // Renders each item's DisplayMemberPath value as markup, passing the current Text
                // as the only search term and HighlightStyle as the style. A null item or null
                // value renders as an empty string.
                builder.AddMarkupContent(0, LabelEx.GetHighlightedString((item?.GetPropertyValue<string>(DisplayMemberPath ?? "") ?? "") ?? "", new string[] { Text }, HighlightStyle));
            };
            AutoSelect = false;
            KeepWrongTextualInput = false;
        }
        private void SetValue(DependencyProperty dp, object? value) 
        {
            // These helpers route the typed properties below through their static
            // DependencyProperty objects instead of the backing fields.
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

        #region Public Properties
        /// <summary>
        /// Gets the content of the <see cref="C1AutoComplete{T}"/> while typing in it.
        /// </summary>
        /// <remarks>
        /// The content of the <see cref="C1AutoComplete{T}"/> is changed each time when the <see cref="C1AutoComplete{T}"/> receive input. 
        /// This property can compare content of list items to the <see cref="FilterString"/> to filter them in runtime. 
        /// This is used to dynamically show to the user a dropdown list with the matching to the typed text items that autocompletes his typing.
        /// </remarks>
        public string? FilterString { get; private set; }

        /// <summary>
        /// Gets or sets custom highlight style applied to matching item.
        /// </summary>
        [Parameter]
        public C1Style HighlightStyle
        {
            get
            {
                return (C1Style)GetValue(HighlightStyleProperty);
            }
            set
            {
                SetValue(HighlightStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets minimum number of characters required for matching in the <see cref="C1AutoComplete{T}"/>.
        /// </summary>
        [Parameter]
        public int MinLength
        {
            get
            {
                return (int)GetValue(MinLengthProperty);
            }
            set
            {
                SetValue(MinLengthProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether <see cref="C1AutoComplete{T}"/> is editable.
        /// </summary>
        /// <remarks>
        /// If <see cref="IsEditable"/> set to false then <see cref="C1AutoComplete{T}"/> cannot filter list, show drop down when user is typing.
        /// It works like <see cref="C1ComboBox"/>.
        /// </remarks>
        [Parameter]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override bool IsEditable
        {
            get
            {
                // Always editable, because filtering depends on typed input.
                return true;
            }
            set
            {
                // Any assignment, even of true, throws.
                throw new Exception("IsEditable property is not settable in C1AutoComplete.");
            }
        }

        /// <summary>
        /// Gets or sets the way to match items in the collection of the <see cref="C1AutoComplete{T}"/>.
        /// </summary>
        /// <remarks>
        /// The property used to determine how to search and match items in the collection when the content of the <see cref="C1AutoComplete{T}"/> changed.
        /// </remarks>
        [Parameter]
        public AutoCompleteMode AutoCompleteMode
        {
            get
            {
                return (AutoCompleteMode)GetValue(AutoCompleteModeProperty);
            }
            set
            {
                SetValue(AutoCompleteModeProperty, value);
            }
        }
        #endregion
        #region Public Events
        /// <summary>
        /// Occurs when the <see cref="C1AutoComplete{T}"/> content change.
        /// </summary>
        [Parameter]
        public EventHandler<AutoCompleteFilteringEventArgs> Filtering { get; set; }

        /// <summary>
        /// Raises the <see cref="Filtering"/> event.
        /// </summary>
        /// <param name="e">A <see cref="AutoCompleteFilteringEventArgs"/> containing the event data.</param>
        protected internal virtual void OnFiltering(AutoCompleteFilteringEventArgs e)
        {
            // Handlers run synchronously; FilterListAsync then awaits any deferrals they
            // registered.
            Filtering?.Invoke(this, e);
        }
        #endregion

        #region Hidden properties
        [Parameter]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override bool IsDropDownOpen
        {
            get
            {
                return base.IsDropDownOpen;
            }
            set
            {
                base.IsDropDownOpen = value;
            }
        }
        #endregion


        #region Additional
        /// <summary>
        /// Applies a filter for text unless a newer request has arrived. Example: while one filter
        /// runs, calls for "ab" and "abc" both queue on the semaphore. When "ab" gets its turn,
        /// FilterString is already "abc", so it returns false without filtering, and only "abc" is
        /// applied.
        /// </summary>
        private async ValueTask<bool> FilterListAsync(string text)
        {
            // Written before waiting, so each later call overwrites it and marks the earlier
            // queued calls as obsolete.
            FilterString = text;

            try
            {
                await _filterSemaphore.WaitAsync();
                if (FilterString != text)
                {
                    return false; // the request is obsolete
                }

                var filteringEventArgs = new AutoCompleteFilteringEventArgs(false, text, CancellationToken.None);
                OnFiltering(filteringEventArgs);
                // Lets async handlers finish and possibly set Cancel before the filter is built.
                await filteringEventArgs.WaitDeferralsAsync();

                // When a handler cancels or there is no DataCollection, nothing is filtered but
                // the method still returns true.
                if (!filteringEventArgs.Cancel && DataCollection != null)
                {
                    // MatchCase and MatchWholeWord are independent flags passed straight to the
                    // filter expression.
                    var hasMatchCase = AutoCompleteMode.HasFlag(AutoCompleteMode.MatchCase);
                    var hasMatchWholeWord = AutoCompleteMode.HasFlag(AutoCompleteMode.MatchWholeWord);
                    var filterOperation = GetFilterOperation();
                    // Matches against the DisplayMemberPath property of each item using the chosen
                    // operation.
                    FilterTextExpression filter = new FilterTextExpression(DisplayMemberPath, filterOperation, text, hasMatchCase, hasMatchWholeWord);
                    await DataCollection.FilterAsync(filter);
                }
            }
            catch (Exception) { }
            finally
            {
                // Runs on every path, including the early return false, so the slot is always
                // released. An exception from a handler or the filter is swallowed and the method
                // still returns true.
                _filterSemaphore.Release();
            }

            return true;
        }
        /// <summary>
        /// StartsWith wins over EndsWith, so a mode with both flags gives
        /// FilterOperation.StartsWith; with neither, Contains is used.
        /// </summary>
        private FilterOperation GetFilterOperation()
        {
            var filterOperation = FilterOperation.Contains;
            if (AutoCompleteMode.HasFlag(AutoCompleteMode.StartsWith))
            {
                filterOperation = FilterOperation.StartsWith;
            }
            else if (AutoCompleteMode.HasFlag(AutoCompleteMode.EndsWith))
            {
                filterOperation = FilterOperation.EndsWith;
            }

            return filterOperation;
        }

        private protected override async ValueTask<bool> ApplyTextAsync(string text)
        {
            // The base applies the text first; filtering then uses the resulting Text property
            // rather than the parameter.
            await base.ApplyTextAsync(text);

            if (!await FilterListAsync(Text))
            {
                // A superseded request returns false and leaves the dropdown state to the newer
                // request.
                return false;
            }

            if (ShowInlineEditor && IsEditorSourceInput)
            {
                // Example with MinLength 3: Text "ab" closes the list. Text "abc" with two matches
                // opens it, and "abc" with no matches closes it.
                IsDropDownOpen = Text.Length >= MinLength && DataCollection != null && DataCollection.Count > 0;
            }
            return true;
        }
        private protected override async ValueTask<bool> UpdateSelectedItem(int index, bool byAutoComplete)
        {
            // Captured before calling the base, from the open state at the time of selection.
            _deferListFilteringTillClose = IsDropDownOpen && byAutoComplete;

            var updated = await base.UpdateSelectedItem(index, byAutoComplete);

            if (!_deferListFilteringTillClose)
            {
                // Restores the full list right away when the reset is not deferred.
                await ResetFilterAsync();
            }

            return updated;
        }
        protected override async Task OnIsDropDownOpenChanged() 
        {
            if (!IsDropDownOpen)
            {
                if (_deferListFilteringTillClose)
                {
                    _deferListFilteringTillClose = false;
                    // The flag is cleared before resetting so a later close does not reset twice.
                    await ResetFilterAsync();
                }

                if (ListSelectedIndex > -1)
                {
                    // When the list has a highlighted entry, it is brought back in line with the
                    // committed SelectedIndex after the list closes.
                    ListSelectedIndex = SelectedIndex;
                }
            }

            // The base handler runs after the filter reset and index sync.
            await base.OnIsDropDownOpenChanged();
        }
        private async ValueTask ResetFilterAsync()
        {
            // Clearing this first also makes any queued FilterListAsync call see a mismatch and
            // return false.
            FilterString = null;

            // Nothing to remove when there is no collection or no filter expression is set.
            if (DataCollection?.GetFilterExpression<object>() == null) { return; }

            await ResetDataCollectionFilterAsync();

            // Virtualizing collections skip the index update.
            if(DataCollection.IsVirtualizing()) { return;}

            // Positions change once the filter is removed. For example, a selected item at index 0
            // in the filtered list may be at index 5 in the full list, so the index is looked up
            // again.
            SelectedIndex = (SelectedItem == null) ? -1 : Items.IndexOf(SelectedItem);
        }
        private async Task ResetDataCollectionFilterAsync()
        {
            try
            {
                // Takes the same semaphore, so removing the filter never overlaps applying one.
                await _filterSemaphore.WaitAsync();
                await DataCollection.RemoveFilterAsync();
            }
            catch (Exception) { }
            finally
            {
                _filterSemaphore.Release();
            }
        }
        private protected override IEnumerable<KeyValuePair<string, string>> GetAriaAttributes()
        {
            // Copies the base attributes into a list so one can be removed.
            List<KeyValuePair<string, string>> attributes = base.GetAriaAttributes().ToList();

            // Only the first aria-activedescendant entry is removed; all other base attributes
            // pass through unchanged.
            int index = attributes.FindIndex(v => v.Key.Equals("aria-activedescendant"));
            if (index > -1)
            {
                attributes.RemoveAt(index);
            }

            return attributes;
        }

        /// <summary>
        /// True between the first render and disposal; only this class sets it.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }
        #endregion
    }
}
