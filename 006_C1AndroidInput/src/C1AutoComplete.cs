using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using C1.Android.Core;
using C1.DataCollection;
using Orientation = Android.Content.Res.Orientation;
using Java.Lang;
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using Exception = System.Exception;
using Math = System.Math;

namespace C1.Android.Input
{
    /// <summary>
    /// This control allows users to select items from a dropdown list or type values directly.
    /// The values in the text box automatically match the closest item on the list as you type.
    /// </summary>
    [C1LicensedControl]
    public class C1AutoComplete : C1ComboBox
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="C1AutoComplete" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public C1AutoComplete(Context context)
            : this(context, null)
        {
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="C1AutoComplete" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="attrs">The attributes.</param>
        public C1AutoComplete(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            // The typed text filters the list; it is not completed inline in the header.
            AutoComplete = false;
        }

        #endregion Constructors

        #region Filtering (after the iOS auto-complete of 613; the mode as the Blazor one of 007 reads it)

        /// <summary>Pauses in typing shorter than this restart the wait, so only the last text is filtered.</summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyPropertyEx.Register<C1AutoComplete, TimeSpan>(nameof(Delay), TimeSpan.FromMilliseconds(300));

        /// <summary>Below this many characters the items stay unfiltered and the drop-down closed.</summary>
        public static readonly DependencyProperty MinLengthProperty =
            DependencyPropertyEx.Register<C1AutoComplete, int>(nameof(MinLength), 1);

        /// <summary>Where the typed text must stand in an item, and how it is compared.</summary>
        public static readonly DependencyProperty AutoCompleteModeProperty =
            DependencyPropertyEx.Register<C1AutoComplete, AutoCompleteMode>(nameof(AutoCompleteMode), AutoCompleteMode.StartsWith);

        /// <summary>The colour of the typed text where it shows in the listed items; unset, the theme's accent.</summary>
        public static readonly DependencyProperty HighlightColorProperty =
            DependencyPropertyEx.Register<C1AutoComplete, Color?>(nameof(HighlightColor), null);

        /// <summary>Gets or sets the time to wait after a keystroke before the items are filtered.</summary>
        public TimeSpan Delay
        {
            get { return (TimeSpan)DelayProperty.GetValue(this); }
            set { DelayProperty.SetValue(this, value); }
        }

        /// <summary>Gets or sets the fewest typed characters that filter the items and open the drop-down.</summary>
        public int MinLength
        {
            get { return (int)MinLengthProperty.GetValue(this); }
            set { MinLengthProperty.SetValue(this, value); }
        }

        /// <summary>Gets or sets how the items are matched to the typed text.</summary>
        public AutoCompleteMode AutoCompleteMode
        {
            get { return (AutoCompleteMode)AutoCompleteModeProperty.GetValue(this); }
            set { AutoCompleteModeProperty.SetValue(this, value); }
        }

        /// <summary>Gets or sets the colour that marks the typed text in the listed items.</summary>
        public Color? HighlightColor
        {
            get { return (Color?)HighlightColorProperty.GetValue(this); }
            set { HighlightColorProperty.SetValue(this, value); }
        }

        /// <summary>Gets the latest typed text the items are filtered by.</summary>
        public string FilterString { get; private set; }

        /// <summary>Occurs before the items are filtered; a handler may defer it, or cancel the control's own filter.</summary>
        public event EventHandler<AutoCompleteFilteringEventArgs> Filtering;

        /// <summary>Raises the <see cref="Filtering"/> event.</summary>
        protected internal virtual void OnFiltering(AutoCompleteFilteringEventArgs e)
        {
            Filtering?.Invoke(this, e);
        }

        /// <summary>One filter pass at a time.</summary>
        readonly SemaphoreSlim _filterSemaphore = new SemaphoreSlim(1);
        /// <summary>While the items are filtered, their reset keeps the selection and the typed text.</summary>
        bool _filtering;

        internal override void InitializeHeader()
        {
            // the auto-complete's header filters anew when its clear button empties it
            if (ComboHeaderView == null)
                ComboHeaderView = new AutoCompleteHeaderView(Context, this);
            base.InitializeHeader();
        }

        internal override void HandleTextChanged(EditText textView, string currentStr)
        {
            // the text a selection writes into the header is no typing: nothing to filter
            if (_isSelectedIndexPropertyChanging)
                return;
            FilterFunction(currentStr);
        }

        internal override void ProcessKeyboardHandling(Keycode key)
        {
            // the arrows move the highlighted row only; Enter commits it
            GetHandledIndex(key);
        }

        /// <summary>
        /// Runs on each keystroke. After the delay, and again once it holds the semaphore, it quits
        /// if newer text has come, so a stale pass never applies its result.
        /// </summary>
        void FilterFunction(string filter)
        {
            Text = filter;
            FilterString = filter;
            Filtered = FilterAfterDelayAsync(filter);
        }

        /// <summary>The latest keystroke's filter pass (done when it has filtered, or found newer text).</summary>
        internal Task Filtered { get; private set; } = Task.CompletedTask;

        async Task FilterAfterDelayAsync(string filter)
        {
            await Task.Delay(Delay > TimeSpan.Zero ? Delay : TimeSpan.Zero);
            if (FilterString != filter) return;

            await _filterSemaphore.WaitAsync();
            try
            {
                if (FilterString != filter) return;
                await FilterItemsAsync(filter);
            }
            catch (Exception)
            {
            }
            finally
            {
                _filterSemaphore.Release();
            }
        }

        /// <summary>
        /// Filters the items by the text when it has MinLength characters (else shows them all),
        /// unless a Filtering handler cancels; then shows the matches, open when there are any.
        /// </summary>
        internal async Task FilterItemsAsync(string filter)
        {
            filter = filter ?? string.Empty;
            bool longEnough = filter.Length >= MinLength;
            if (DataCollection != null)
            {
                _filtering = true;
                try
                {
                    if (!longEnough)
                    {
                        await DataCollection.RemoveFilterAsync();
                    }
                    else
                    {
                        var e = new AutoCompleteFilteringEventArgs(false, filter);
                        OnFiltering(e);
                        await e.WaitDeferralsAsync();
                        if (!e.Cancel)
                            await DataCollection.FilterAsync(GetFilterExpression(filter));
                    }
                }
                finally
                {
                    _filtering = false;
                }
                // clearing the text clears the selection
                if (filter.Length == 0)
                    SelectedIndex = -1;
                UpdateDisplayList();
                dropDownHeightOfItems = DataCollection.Count * (int)Math.Round(DEFAULT_COMBOBOX_ROW_HEIGHT * DENSITY);
                _dropdownView?.SetSource(DataCollection);
            }
            // a full-screen drop-down that the user opened to type in stays open
            if (!IsDropDownOpen || !IsEditable || (DropDownMode != DropDownMode.FullScreen && !(DropDownMode == DropDownMode.Default && ShowFullScreen)))
                IsDropDownOpen = longEnough && DataCollection != null && DataCollection.Count > 0;
        }

        /// <summary>
        /// The text at the display path compared by the mode: StartsWith before EndsWith, else
        /// Contains; MatchCase and MatchWholeWord go with any of them.
        /// </summary>
        internal FilterTextExpression GetFilterExpression(string filter)
        {
            var mode = AutoCompleteMode;
            var operation = mode.HasFlag(AutoCompleteMode.StartsWith) ? FilterOperation.StartsWith
                : mode.HasFlag(AutoCompleteMode.EndsWith) ? FilterOperation.EndsWith
                : FilterOperation.Contains;
            return new FilterTextExpression(DisplayMemberPath, operation, filter,
                mode.HasFlag(AutoCompleteMode.MatchCase), mode.HasFlag(AutoCompleteMode.MatchWholeWord));
        }

        /// <summary>The reset a filter raises leaves the selection and the typed text alone.</summary>
        protected override void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_filtering)
                UpdateDisplayList();
            else
                base.OnCollectionChanged(sender, e);
        }

        /// <summary>Marks the typed text in a listed item's text, in the highlight colour.</summary>
        internal override void OnItemTextBound(TextView textView)
        {
            if (string.IsNullOrEmpty(FilterString) || FilterString.Length < MinLength)
                return;
            var mode = AutoCompleteMode;
            var where = mode.HasFlag(AutoCompleteMode.StartsWith) ? HighLightMode.HighLightFirst
                : mode.HasFlag(AutoCompleteMode.EndsWith) ? HighLightMode.HighLightLast
                : HighLightMode.HighLightAll;
            textView.Highlight(new[] { FilterString }, HighlightColor ?? ThemeEx.AccentBackground, null, where,
                mode.HasFlag(AutoCompleteMode.MatchCase), mode.HasFlag(AutoCompleteMode.MatchWholeWord));
        }

        #endregion
    }
}
