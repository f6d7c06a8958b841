/*
 * Extends C1ComboBox so that typing filters the items source. Each edit from
 * AutoCompleteHeaderView reaches HandleTextChanged and then FilterFunction. FilterFunction waits
 * for Delay and drops the edit if newer text has arrived in the meantime. Filter runs are
 * serialized through a one-slot semaphore. Each run raises Filtering, which handlers may cancel or
 * defer, then filters CollectionView, opens or closes the dropdown, and sizes it to the results.
 * Item cells highlight the current FilterString in HighlightedColor.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Foundation;
using UIKit;

using C1.CollectionView;
using C1.iOS.CollectionView;
using C1.iOS.Core;

namespace C1.iOS.Input
{
    /// <summary>
    /// A C1AutoComplete provides automatic completion of text from a list source
    /// </summary>
    [Foundation.Register("C1AutoComplete")]
    [DesignTimeVisible(true)]
    [C1.iOS.Core.C1LicensedControl]
    public class C1AutoComplete : C1ComboBox
    {
        /// <summary>
        /// Debounce time after the last keystroke; it defaults to 300 ms.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
            DependencyPropertyEx.Register<C1AutoComplete, TimeSpan>(p => p.Delay, TimeSpan.FromMilliseconds(300));

        /// <summary>
        /// Filter text shorter than this keeps the dropdown closed; it defaults to 1.
        /// </summary>
        public static readonly DependencyProperty MinLengthProperty =
            DependencyPropertyEx.Register<C1AutoComplete, int>(p => p.MinLength, 1);

        public static readonly DependencyProperty HighlightedColorProperty =
             DependencyPropertyEx.Register<C1AutoComplete, UIColor>(p => p.HighlightedColor
                 , ColorEx.AccentBackground);

        private string _filterString;
        /// <summary>
        /// Holds a single slot, so only one filter run can work on CollectionView at a time.
        /// </summary>
        private SemaphoreSlim _filterSemaphore = new SemaphoreSlim(1);
        private UIColor DEFAULT_SELECTION_BACKGROUND_COLOR;

        public C1AutoComplete()
        {
            Initialize();
        }

        public C1AutoComplete(IntPtr handle) : base(handle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // The selection starts empty and the control starts editable. The base combo box's
            // AutoComplete switch, which ComboBoxHeaderViewDelegate reads, is off because
            // filtering happens here instead.
            FilterString = null;
            SelectedIndex = -1;
            IsEditable = true;
            AutoComplete = false;
            // The integer division 255 / 255 gives 1, so the color is red 0, green about 0.48,
            // blue 1, at alpha 0.6.
            DEFAULT_SELECTION_BACKGROUND_COLOR = new UIColor(0, (nfloat)122 / 255, 255 / 255, 0.6f);
            SelectedBackgroundColor = DEFAULT_SELECTION_BACKGROUND_COLOR;
        }

        internal override void InitializeHeader()
        {
            _headerView = new AutoCompleteHeaderView(this);
            InitializeEditableHeader();
        }

        /// <summary>
        /// An editable header exists only when the control is editable and the dropdown shows full
        /// screen, meaning FullScreen mode, or Default mode with ShowFullScreen set. When one
        /// already exists in that state, neither branch runs and it is kept.
        /// </summary>
        internal override void InitializeEditableHeader()
        {
            if (_editableHeaderView == null && IsEditable &&
                (DropDownMode == DropDownMode.FullScreen ||
                DropDownMode == DropDownMode.Default && ShowFullScreen))
            {
                _editableHeaderView = new AutoCompleteHeaderView(this);
                EditableHeader = _editableHeaderView;
            }
            else if (!IsEditable ||
                DropDownMode != DropDownMode.FullScreen &&
                !(DropDownMode == DropDownMode.Default && ShowFullScreen))
            {
                EditableHeader = null;
                _editableHeaderView = null;
                UpdateEditableHeaderVisibility();
            }
        }

        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }
        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
        /// <summary>
        /// Gets or sets the color used to highlight AutoComplete suggestions.
        /// </summary>
        public UIColor HighlightedColor
        {
            get { return (UIColor)GetValue(HighlightedColorProperty); }
            set { SetValue(HighlightedColorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the number of milliseconds to wait before updating suggestions in response to a user typing.
        /// </summary>
        public TimeSpan Delay
        {
            get { return (TimeSpan)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }
        /// <summary>
        /// Gets or sets the minimum number of characters to be entered in the text box before 
        /// the AutoComplete triggers.
        /// </summary>
        public int MinLength
        {
            get { return (int)GetValue(MinLengthProperty); }
            set { SetValue(MinLengthProperty, value); }
        }
        /// <summary>
        /// Gets the latest filter input value
        /// </summary>
        public string FilterString
        {
            get { return _filterString; }
            private set { _filterString = value; }
        }

        /// <summary>
        /// Occurs to filter the items source of this C1AutoComplete.
        /// </summary>
        public event EventHandler<AutoCompleteFilteringEventArgs> Filtering;

        /// <summary>
        /// Raises the Filtering event
        /// </summary>
        /// <param name="e"></param>
        protected internal virtual void OnFiltering(AutoCompleteFilteringEventArgs e)
        {
            if (Filtering != null)
            {
                Filtering(this, e);
            }
        }

        /// <summary>
        /// Walks the cell and all its descendant labels, highlighting occurrences of FilterString
        /// in each.
        /// </summary>
        protected internal override UITableViewCell CreateItemView(object item)
        {
            UITableViewCell cell = base.CreateItemView(item);
            foreach (var label in cell.GetChildren(
                includeSelf: true, traverseChildren: true).OfType<UILabel>())
            {
                label.Highlight(new string[] { FilterString }, HighlightedColor, null);
            }
            return cell;
        }

        internal override void HandleTextChanged(UITextField textView, string currentStr)
        {
            FilterFunction(currentStr);
        }

        /// <summary>
        /// This is async void, so exceptions after the first await cannot reach the caller. Text
        /// and FilterString are set before the first await, so the control reflects the typed text
        /// at once.
        /// </summary>
        private async void FilterFunction(string filter)
        {
            Text = filter;
            FilterString = filter;

            await Task.Delay(Delay);
            // Debounce check: suppose "a" is typed and then "ab" within Delay. The first call then
            // finds FilterString is "ab", not "a", and returns without filtering.
            if (FilterString != filter) return;

            try
            {
                await _filterSemaphore.WaitAsync();
                // Checked again after the wait, because another keystroke may have arrived while
                // an earlier run held the semaphore.
                if (FilterString != filter) return;

                var e = new AutoCompleteFilteringEventArgs(false, filter);
                OnFiltering(e);
                // Lets Filtering handlers finish deferred async work before Cancel is read.
                await e.WaitDeferralsAsync();

                if (!e.Cancel)
                {
                    await FilterSourceByString(filter);
                }

                // Left alone only when the dropdown is already open in an editable full-screen
                // mode. Otherwise it opens only if the text meets MinLength and at least one item
                // remains. For example, with MinLength 1, clearing the text closes it.
                if (!IsDropDownOpen || !IsEditable ||
                    (DropDownMode != DropDownMode.FullScreen &&
                    !(DropDownMode == DropDownMode.Default && ShowFullScreen)))
                {
                    IsDropDownOpen = filter.Length >= MinLength && CollectionView != null && CollectionView.Count > 0;
                }

                // Adjusting DropDownHeight to shrink the dropdown when
                // the number of list items is lesser than the dropdown height
                var newDropDownHeight = 44d * CollectionView.Count;
                // Each row is taken as 44 points. Three items give 132. Ten items give 440, which
                // is capped to 200, or to UserDefineDropDownHeight when that is not NaN.
                if (DropDownHeight != newDropDownHeight)
                {
                    DropDownHeight = newDropDownHeight;
                    double dropDownHeight = 200;
                    if (!UserDefineDropDownHeight.Equals(double.NaN))
                    {
                        dropDownHeight = UserDefineDropDownHeight;
                    }
                    if (DropDownHeight > dropDownHeight)
                    {
                        DropDownHeight = dropDownHeight;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Also runs when the early return after WaitAsync is taken, so the slot is always
                // given back once it has been acquired.
                _filterSemaphore.Release();
            }
        }

        private async Task FilterSourceByString(string text)
        {
            if (CollectionView != null)
            {
                // When the filter text is empty, any previous selection is dropped. The display
                // list is then rebuilt from the filtered view.
                await CollectionView.FilterAsync<object>(text, true, true);

                if (string.IsNullOrEmpty(text))
                {
                    SelectedIndex = -1;
                }

                UpdateDisplayList();
            }
        }

        internal override void ProcessKeyboardHandling(NSString key)
        {
            GetHandledIndex(key);
        }
    }
}
