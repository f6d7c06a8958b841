using C1.CollectionView;
using C1.iOS.Core;
using Foundation;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UIKit;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents a behavior that allows you to filter the items shown in a <see cref="FlexGrid"/>
    /// by searching all grid values.
    /// </summary>
    public class FullTextFilterBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
        #region Consts
        /// <summary>
        /// Default <see cref="UIFont"/> to highlight text
        /// </summary>
        private static UIFont DefaultHighlightFont = UIFont.BoldSystemFontOfSize(UIFont.LabelFontSize);
        #endregion

        #region Fields
        /// <summary>
        /// Set only while attached; handlers check it before filtering.
        /// </summary>
        private FlexGrid Grid;
        #endregion

        #region C1Behavior
        /// <inheritdoc />
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            Grid = grid;
            InitializeGrid();
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            Grid = null;
            base.OnDetachingFrom(grid);
        }
        #endregion

        #region Private
        private void InitializeGrid()
        {
            // Wraps the current factory; FinalizeGrid restores it through InnerFactory.
            Grid.CellFactory = new HighlightCellFactory(this, Grid.CellFactory);
            Grid.Refresh();
        }

        private void FinalizeGrid()
        {
            Grid.CellFactory = Grid.CellFactory.InnerFactory as GridCellFactory;
            Grid.Refresh();
        }
        #endregion

        #region Dependency Properies
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>
        /// Gets or sets a <see cref="UITextField"/> where user input filter.
        /// </summary>
        public UITextField FilterEntry
        {
            get { return (UITextField)GetValue(FilterEntryProperty); }
            set { SetValue(FilterEntryProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="FullTextFilterMode"/> value that specifies whether filters are applied as the 
        /// user types, or when the user presses the Enter key.
        /// </summary>
        /// <value>
        /// The default value is <see cref="FullTextFilterMode.WhileTyping"/>.
        /// </value>
        public FullTextFilterMode Mode
        {
            get { return (FullTextFilterMode)GetValue(ModeProperty); }
            set { SetValue(ModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the behavior tries to match numbers.
        /// </summary>
        /// <remarks>
        /// When matching numbers, the behavior uses the current culture settings to convert numbers into strings.
        /// This allows you to display and format numbers independently from how they are matched in the search.
        /// For example, you can set this property to true and use a 'P2' format for percentages,
        /// and when the user enters a text like 123 to search,
        /// the grid will match the actual value 1.234 (which appears as 123.40% when displayed).
        /// </remarks>
        public bool MatchNumbers
        {
            get { return (bool)GetValue(MatchNumbersProperty); }
            set { SetValue(MatchNumbersProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to interpret spaces as AND operators.
        /// </summary>
        /// <remarks>
        /// If you type text like "John Jones" and this property is true, the grid shows only the rows 
        /// that contain both the "John" and the "Jones" texts. If you set the property to false, then the grid 
        /// shows rows that contain any of the desired values.
        /// </remarks>
        public bool TreatSpacesAsAndOperator
        {
            get { return (bool)GetValue(TreatSpacesAsAndOperatorProperty); }
            set { SetValue(TreatSpacesAsAndOperatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="UIColor"/> of search highlighting.
        /// </summary>
        public UIColor HighlightColor
        {
            get { return (UIColor)GetValue(HighlightColorProperty); }
            set { SetValue(HighlightColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a <see cref="UIFont"/> of search highlighting.
        /// </summary>
        public UIFont HighlightFontAttributes
        {
            get { return (UIFont)GetValue(HighlightFontAttributesProperty); }
            set { SetValue(HighlightFontAttributesProperty, value); }
        }

        /// <summary>
        /// Identifies FilterEntry dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterEntryProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, UITextField>(p => p.FilterEntry, null, null,
                (s, o, n) => s.OnFilterEntryChanged(o, n));

        /// <summary>
        /// Identifies Mode dependency property.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, FullTextFilterMode>(p => p.Mode,
                FullTextFilterMode.WhileTyping, null, null);

        /// <summary>
        /// Identifies MatchNumbers dependency property.
        /// </summary>
        public static readonly DependencyProperty MatchNumbersProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(p => p.MatchNumbers, false, null, null);

        /// <summary>
        /// Identifies TreatSpacesAsAndOperator dependency property.
        /// </summary>
        public static readonly DependencyProperty TreatSpacesAsAndOperatorProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, bool>(p => p.TreatSpacesAsAndOperator, true, null,
                null);

        /// <summary>
        /// Identifies HighlightColor dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightColorProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, UIColor>(p => p.HighlightColor, ColorEx.Default,
                null,
                null);

        /// <summary>
        /// Identifies HighlightFontAttributes dependency property.
        /// </summary>
        public static readonly DependencyProperty HighlightFontAttributesProperty =
            DependencyPropertyEx.Register<FullTextFilterBehavior, UIFont>(p => p.HighlightFontAttributes,
                DefaultHighlightFont, null, null);

        #endregion

        #region Event Handlers
        void OnFilterEntryChanged(UITextField o, UITextField n)
        {
            if (o != null)
            {
                o.EditingChanged -= OnFilterEntryTextChanged;
                o.EditingDidEnd -= OnFilterEntryCompleted;
            }
            if (n != null)
            {
                // Return closes the keyboard, which ends editing and raises EditingDidEnd for
                // WhenCompleted mode.
                n.ShouldReturn = tf =>
                {
                    tf.ResignFirstResponder();
                    return true;
                };
                n.EditingChanged += OnFilterEntryTextChanged;
                n.EditingDidEnd += OnFilterEntryCompleted;
            }
        }

        async void OnFilterEntryCompleted(object sender, EventArgs e)
        {
            try
            {
                // Exceptions are swallowed because an async void handler would otherwise crash the
                // app.
                if (Mode == FullTextFilterMode.WhenCompleted && Grid != null)
                {
                    await FilterBy(Grid.CollectionView, FilterEntry.GetText());
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets only one filter pass run at a time across overlapping keystrokes.
        /// </summary>
        readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        async void OnFilterEntryTextChanged(object sender, EventArgs e)
        {
            if (Mode == FullTextFilterMode.WhileTyping && Grid != null)
            {
                try
                {
                    string filterString = FilterEntry.GetText();
                    // Waits 300 ms so quick typing yields one filter; a later keystroke changes
                    // the text and the older call skips filtering.
                    await Task.Delay(300);
                    await _semaphore.WaitAsync();
                    if (filterString == FilterEntry.GetText()) // only if no typing occured
                    {
                        await FilterBy(Grid.CollectionView, filterString);
                    }
                }
                catch
                {
                }
                finally
                {
                    // Runs even when an exception is thrown before WaitAsync returns, so Release
                    // can exceed the acquired count.
                    _semaphore.Release();
                }
            }
        }

        async Task FilterBy(ICollectionView<object> collectionView, string query)
        {
            var properties = new List<string>();

            // Only string, enum and, with MatchNumbers, numeric and DateTime columns are searched;
            // a column whose type check throws is skipped.
            foreach (GridColumn column in Grid.Columns)
            {
                try
                {
                    var type = column.DataType;
                    if (type == typeof(string) || 
                        (type.IsNumeric() && MatchNumbers) || 
                        (type == typeof(DateTime) && MatchNumbers) ||
                        type.GetTypeInfo().IsEnum)
                    {
                        properties.Add(column.Binding);
                    }
                }
                catch
                {
                }
            }

            // Spaces become AND or OR between terms depending on TreatSpacesAsAndOperator.
            var filterExpression = FilterExpression.FromString(query, properties.ToArray(), TreatSpacesAsAndOperator);
            await ICollectionViewEx.FilterAsync(collectionView, filterExpression);
        }
        #endregion
    }

    internal class HighlightCellFactory : GridCellFactory
    {
        private FullTextFilterBehavior _behavior;
        private C1Font _highlighingFont;

        public HighlightCellFactory(
            FullTextFilterBehavior fullTextFilterBehavior,
            GridCellFactory innerFactory)
            : base(innerFactory)
        {
            _behavior = fullTextFilterBehavior;
            // The font is read lazily, so HighlightFontAttributes changes apply on the next bind.
            _highlighingFont = new C1Font(() => _behavior.HighlightFontAttributes);
        }

        public override void BindCellContent(GridCellType cellType, GridCellRange range, UIView cellContent)
        {
            // The base binds the text first, so highlighting applies to the final label text.
            base.BindCellContent(cellType, range, cellContent);
            if (cellType == GridCellType.Cell)
            {
                var label = cellContent as UILabel;
                if (label != null)
                {
                    // Uses the current entry text, not the last applied filter, so highlights can
                    // run ahead of filtering in WhenCompleted mode.
                    string filterString = _behavior.FilterEntry.GetText();
                    if (!string.IsNullOrWhiteSpace(filterString))
                    {
                        // Splits on spaces only in AND mode, matching how the filter treats terms;
                        // "John Jones" highlights both words.
                        string[] filters = _behavior.TreatSpacesAsAndOperator ?
                            filterString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) :
                            new[] { filterString };
                        label.Highlight(filters, _behavior.HighlightColor, _highlighingFont);
                    }
                }
            }
        }
    }
}
