using C1.CollectionView;
using C1.Xamarin.Forms.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Allows user to search for any information across all columns and rows in <see cref="FlexGrid"/>.
    /// </summary>
    public class FullTextFilterBehavior : Behavior<FlexGrid>, IDependencyObject
    {
        /// <summary>
        /// A single slot, so typing-triggered filter passes run one at a time and never overlap on
        /// the collection view.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        private FlexGrid Grid;

        /// <summary>
        /// Initializes a new <see cref="FullTextFilterBehavior"/> control.
        /// </summary>
        public FullTextFilterBehavior()
        {
        }

        /// <summary>Identifies the <see cref="FilterEntry"/> dependency property.</summary>
        public static readonly BindableProperty FilterEntryProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, Entry>(
                nameof(FilterEntry), null,
                (s, o, n) => s.OnFilterEntryChanged(o, n)
            );

        /// <summary>Identifies the <see cref="Mode"/> dependency property.</summary>
        public static readonly BindableProperty ModeProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, FullTextFilterMode>(
                nameof(Mode), FullTextFilterMode.WhileTyping
            );

        /// <summary>Identifies the <see cref="TreatSpacesAsAndOperator"/> dependency property.</summary>
        public static readonly BindableProperty TreatSpacesAsAndOperatorProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, bool>(
                nameof(TreatSpacesAsAndOperator), true,
                (s, o, n) => s.UpdateFilter()
            );

        /// <summary>Identifies the <see cref="MatchNumbers"/> dependency property.</summary>
        public static readonly BindableProperty MatchNumbersProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, bool>(
                nameof(MatchNumbers), false,
                (s, o, n) => s.UpdateFilter()
            );

        /// <summary>Identifies the <see cref="MatchCase"/> dependency property.</summary>
        public static readonly BindableProperty MatchCaseProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, bool>(
                nameof(MatchCase), false,
                (s, o, n) => s.UpdateFilter()
            );

        /// <summary>Identifies the <see cref="MatchWholeWord"/> dependency property.</summary>
        public static readonly BindableProperty MatchWholeWordProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, bool>(
                nameof(MatchWholeWord), false,
                (s, o, n) => s.UpdateFilter()
            );

        /// <summary>Identifies the <see cref="HighlightColor"/> dependency property.</summary>
        public static readonly BindableProperty HighlightColorProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, Color>(
                nameof(HighlightColor), ColorEx.Default,
                (s, o, n) => s.UpdateFilter()
            );

        /// <summary>
        /// Highlighted text is bold unless HighlightFontAttributes is set.
        /// </summary>
        private static FontAttributes DefaultHighlightFont = FontAttributes.Bold;
        /// <summary>Identifies the <see cref="HighlightFontAttributes"/> dependency property.</summary>
        public static readonly BindableProperty HighlightFontAttributesProperty =
            BindablePropertyEx.Register<FullTextFilterBehavior, FontAttributes>(
                nameof(HighlightFontAttributes), DefaultHighlightFont,
                (s, o, n) => s.UpdateFilter()
            );

        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);

            // Grid must be assigned before InitializeGrid, which reads and replaces its cell
            // factory.
            Grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            // Runs before Grid is cleared because it restores the grid's inner cell factory
            // through Grid.
            FinalizeGrid();

            // The entry handlers check Grid for null, so once detached they stop filtering.
            Grid = null;

            base.OnDetachingFrom(grid);
        }

        private void InitializeGrid()
        {
            // Wraps whatever factory the grid already has so its cells are still built as before,
            // then gets highlighting on top. Refresh rebinds existing cells through the new
            // factory.
            Grid.CellFactory = new HighlightCellFactory(this, Grid.CellFactory);
            Grid.Refresh();
        }

        private void FinalizeGrid()
        {
            Grid.CellFactory = Grid.CellFactory.InnerFactory as GridCellFactory;
            Grid.Refresh();
        }

        /// <summary>
        /// Gets or sets an <see cref="Entry"/> control which will be used as an input field for the filter.
        /// </summary>
        public Entry FilterEntry
        {
            get
            {
                return (Entry)this.GetValue(FilterEntryProperty);
            }
            set
            {
                this.SetValue(FilterEntryProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="FullTextFilterMode"/> value that indicates user behavior when he modifies the filter input field.
        /// </summary>
        public FullTextFilterMode Mode
        {
            get
            {
                return (FullTextFilterMode)this.GetValue(ModeProperty);
            }
            set
            {
                this.SetValue(ModeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to interpret space characters entered in the filter field as "and" operators.
        /// </summary>
        public bool TreatSpacesAsAndOperator
        {
            get
            {
                return (bool)this.GetValue(TreatSpacesAsAndOperatorProperty);
            }
            set
            {
                this.SetValue(TreatSpacesAsAndOperatorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to keep matching filter to numeric values.
        /// </summary>
        public bool MatchNumbers
        {
            get
            {
                return (bool)this.GetValue(MatchNumbersProperty);
            }
            set
            {
                this.SetValue(MatchNumbersProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether filtering is case-sensitive or not.
        /// </summary>
        public bool MatchCase
        {
            get
            {
                return (bool)this.GetValue(MatchCaseProperty);
            }
            set
            {
                this.SetValue(MatchCaseProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to filter by whole words.
        /// </summary>
        public bool MatchWholeWord
        {
            get
            {
                return (bool)this.GetValue(MatchWholeWordProperty);
            }
            set
            {
                this.SetValue(MatchWholeWordProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the color used for filter highlighting.
        /// </summary>
        public Color HighlightColor
        {
            get
            {
                return (Color)this.GetValue(HighlightColorProperty);
            }
            set
            {
                this.SetValue(HighlightColorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the font attributes used for filter highlighting.
        /// </summary>
        public FontAttributes HighlightFontAttributes
        {
            get
            {
                return (FontAttributes)this.GetValue(HighlightFontAttributesProperty);
            }
            set
            {
                this.SetValue(HighlightFontAttributesProperty, value);
            }
        }

        private async void OnFilterEntryChanged(Entry o, Entry n)
        {
            // Unhooks the previous entry so a replaced entry no longer drives this grid's filter.
            if (o != null)
            {
                o.TextChanged -= OnFilterEntryTextChanged;
                o.Completed -= OnFilterEntryCompleted;
            }

            if (n != null)
            {
                n.TextChanged += OnFilterEntryTextChanged;
                n.Completed += OnFilterEntryCompleted;
                // Text already in a newly assigned entry is applied at once. Empty or
                // whitespace-only text is skipped, and nothing runs until the behaviour is
                // attached to a grid.
                if (Grid != null && !string.IsNullOrWhiteSpace(n.GetText()))
                {
                    await FilterBy(Grid.CollectionView, n.GetText());
                }
            }
        }

        private async void OnFilterEntryCompleted(object sender, EventArgs e)
        {
            // Exceptions are swallowed here because in an async void handler they would otherwise
            // be rethrown on the UI synchronization context.
            try
            {
                // Completed only filters in WhenCompleted mode, and TextChanged only in
                // WhileTyping mode, so each mode reacts to exactly one event.
                if (Mode == FullTextFilterMode.WhenCompleted)
                {
                    if (Grid != null)
                    {
                        await FilterBy(Grid.CollectionView, FilterEntry.GetText());
                    }
                }
            }
            catch
            {

            }
        }

        private async void OnFilterEntryTextChanged(object sender, EventArgs e)
        {
            if (Mode == FullTextFilterMode.WhileTyping && Grid != null)
            {
                try
                {
                    var filterString = FilterEntry.GetText();
                    // Debounce: the text is captured, then compared again after 300 ms. If the
                    // user typed "a" then "ab" within that time, the "a" handler sees a different
                    // text and skips, so only "ab" is filtered.
                    await Task.Delay(300);
                    await _semaphore.WaitAsync();
                    if (filterString == FilterEntry.GetText())
                    {
                        await FilterBy(Grid.CollectionView, filterString);
                    }
                }
                catch
                {
                    //Ignore task cancelation
                }
                finally
                {
                    // Released in finally so the next queued keystroke can proceed even when
                    // filtering throws.
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Rerun whenever a matching or highlight option changes. With no entry the query is null.
        /// </summary>
        private async void UpdateFilter()
        {
            if (Grid?.CollectionView != null)
            {
                await FilterBy(Grid.CollectionView, FilterEntry?.GetText());
            }
        }

        /// <summary>
        /// Searches string and enum columns always, and numeric and DateTime columns only when
        /// MatchNumbers is true. Columns are addressed by their Binding path.
        /// </summary>
        private async Task FilterBy(ICollectionView<object> collectionView, string query)
        {
            var columns = new List<string>();

            FilterExpression filter;
            foreach (var col in Grid.Columns)
            {
                // A column whose type check throws is left out of the search rather than aborting
                // the whole filter.
                try
                {
                    var type = col.DataType;
                    if (type == typeof(string) ||
                        type.IsNumeric() && MatchNumbers ||
                        type == typeof(DateTime) && MatchNumbers ||
                        type.GetTypeInfo().IsEnum)
                    {
                        columns.Add(col.Binding);
                    }
                }
                catch { }
            }

            // HighlightCellFactory reads the same three options, so the highlighted text follows
            // the same rules as the row filter.
            filter = FilterExpression.FromString(query, columns.ToArray(), 
                  TreatSpacesAsAndOperator, 
                  MatchCase,
                  MatchWholeWord);

            await collectionView.FilterAsync(filter);
        }
    }
}
