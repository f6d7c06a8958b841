// Written for the build from their callers (this part's GridColumn, GridColumnHeaderRow, GridGroupRow,
// GridIncrementalLoadingRow, GridCellFactoryBase; 202's renderers, which bind the native cells to these properties):
// the column header, group row and load-more cells of the Xamarin.Forms grid, after the Android grid's native cells
// (005) and the UWP grid's (040). They hold the state the renderers draw; their events are raised by the renderers'
// taps (OnOutlineTapped, OnToggle, OnLoadMoreItems).
using C1.CollectionView;
using System;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// The header cell of a column: its title, sort glyph and the outline bar of the group levels.
    /// </summary>
    public class GridColumnHeaderCell : View
    {
        public static readonly BindableProperty TitleProperty = Create<string>(nameof(Title), "");
        public static readonly BindableProperty TitlePaddingProperty = Create<Thickness>(nameof(TitlePadding), default(Thickness));
        public static readonly BindableProperty TitleAlignmentProperty = Create<LayoutAlignment>(nameof(TitleAlignment), LayoutAlignment.Start);
        public static readonly BindableProperty TitleColorProperty = Create<Color>(nameof(TitleColor), Color.Default);
        public static readonly BindableProperty TitleFontSizeProperty = Create<double>(nameof(TitleFontSize), double.NaN);
        public static readonly BindableProperty TitleFontFamilyProperty = Create<string>(nameof(TitleFontFamily), null);
        public static readonly BindableProperty TitleFontAttributesProperty = Create<FontAttributes>(nameof(TitleFontAttributes), FontAttributes.None);
        public static readonly BindableProperty SortStateProperty = Create<SortDirection?>(nameof(SortState), null);
        public static readonly BindableProperty SortColorProperty = Create<Color>(nameof(SortColor), Color.Default);
        public static readonly BindableProperty SortAscendingIconTemplateProperty = Create<C1IconTemplate>(nameof(SortAscendingIconTemplate), null);
        public static readonly BindableProperty SortDescendingIconTemplateProperty = Create<C1IconTemplate>(nameof(SortDescendingIconTemplate), null);
        public static readonly BindableProperty SortIconPositionProperty = Create<GridSortIconPosition>(nameof(SortIconPosition), default(GridSortIconPosition));
        public static readonly BindableProperty OutlineBorderColorProperty = Create<Color>(nameof(OutlineBorderColor), Color.Default);
        public static readonly BindableProperty OutlineBorderWidthProperty = Create<double>(nameof(OutlineBorderWidth), 0d);

        private static BindableProperty Create<T>(string name, T defaultValue) =>
            BindableProperty.Create(name, typeof(T), typeof(GridColumnHeaderCell), defaultValue);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Thickness TitlePadding { get => (Thickness)GetValue(TitlePaddingProperty); set => SetValue(TitlePaddingProperty, value); }
        public LayoutAlignment TitleAlignment { get => (LayoutAlignment)GetValue(TitleAlignmentProperty); set => SetValue(TitleAlignmentProperty, value); }
        public Color TitleColor { get => (Color)GetValue(TitleColorProperty); set => SetValue(TitleColorProperty, value); }
        public double TitleFontSize { get => (double)GetValue(TitleFontSizeProperty); set => SetValue(TitleFontSizeProperty, value); }
        public string TitleFontFamily { get => (string)GetValue(TitleFontFamilyProperty); set => SetValue(TitleFontFamilyProperty, value); }
        public FontAttributes TitleFontAttributes { get => (FontAttributes)GetValue(TitleFontAttributesProperty); set => SetValue(TitleFontAttributesProperty, value); }
        public SortDirection? SortState { get => (SortDirection?)GetValue(SortStateProperty); set => SetValue(SortStateProperty, value); }
        public Color SortColor { get => (Color)GetValue(SortColorProperty); set => SetValue(SortColorProperty, value); }
        public C1IconTemplate SortAscendingIconTemplate { get => (C1IconTemplate)GetValue(SortAscendingIconTemplateProperty); set => SetValue(SortAscendingIconTemplateProperty, value); }
        public C1IconTemplate SortDescendingIconTemplate { get => (C1IconTemplate)GetValue(SortDescendingIconTemplateProperty); set => SetValue(SortDescendingIconTemplateProperty, value); }
        public GridSortIconPosition SortIconPosition { get => (GridSortIconPosition)GetValue(SortIconPositionProperty); set => SetValue(SortIconPositionProperty, value); }
        public Color OutlineBorderColor { get => (Color)GetValue(OutlineBorderColorProperty); set => SetValue(OutlineBorderColorProperty, value); }
        public double OutlineBorderWidth { get => (double)GetValue(OutlineBorderWidthProperty); set => SetValue(OutlineBorderWidthProperty, value); }

        /// <summary>
        /// The number of outline buttons shown (one a group level and one for the details); 0 shows none.
        /// </summary>
        public int OutlineLevels { get; private set; }

        /// <summary>
        /// The colour of the outline buttons.
        /// </summary>
        public Color OutlineColor { get; private set; }

        /// <summary>
        /// Set by a platform renderer: builds the outline buttons of so many levels, in the colour, on the native cell.
        /// </summary>
        internal Action<int, Color> BuildOutlinesAction { get; set; }

        /// <summary>
        /// Set by a platform renderer: removes the native cell's outline buttons.
        /// </summary>
        internal Action RemoveOutlinesAction { get; set; }

        internal void BuildOutlines(int levels, Color color)
        {
            OutlineColor = color;
            OutlineLevels = levels;
            OnPropertyChanged(nameof(OutlineLevels));
            if (levels > 0)
                BuildOutlinesAction?.Invoke(levels, color);
        }

        internal void RemoveOutlines()
        {
            BuildOutlines(0, OutlineColor);
            RemoveOutlinesAction?.Invoke();
        }

        /// <summary>
        /// Occurs when an outline button is tapped; its level is in the args.
        /// </summary>
        public event EventHandler<GridOutlineEventArgs> OutlineTapped;

        /// <summary>
        /// Called by the renderer when the outline button of <paramref name="level"/> is tapped.
        /// </summary>
        public void OnOutlineTapped(int level)
        {
            OnOutlineTapped(new GridOutlineEventArgs(level));
        }

        /// <summary>
        /// Raises <see cref="OutlineTapped"/> with the args a platform renderer made.
        /// </summary>
        public void OnOutlineTapped(GridOutlineEventArgs e)
        {
            OutlineTapped?.Invoke(this, e);
        }
    }

    /// <summary>
    /// The cell of a group row: the group's text and its collapse button.
    /// </summary>
    public class GridGroupRowCell : View
    {
        public static readonly BindableProperty GroupTextProperty = Create<string>(nameof(GroupText), null);
        public static readonly BindableProperty GroupTextColorProperty = Create<Color>(nameof(GroupTextColor), Color.Default);
        public static readonly BindableProperty GroupFontSizeProperty = Create<double>(nameof(GroupFontSize), double.NaN);
        public static readonly BindableProperty GroupFontFamilyProperty = Create<string>(nameof(GroupFontFamily), null);
        public static readonly BindableProperty GroupFontAttributesProperty = Create<FontAttributes>(nameof(GroupFontAttributes), FontAttributes.None);
        public static readonly BindableProperty ExpandDownProperty = Create<bool>(nameof(ExpandDown), true);
        public static readonly BindableProperty IsCollapsedProperty = BindableProperty.Create(nameof(IsCollapsed), typeof(bool), typeof(GridGroupRowCell), false,
            propertyChanged: (b, o, n) => ((GridGroupRowCell)b).IsCollapsedChanged?.Invoke(b, EventArgs.Empty));
        public static readonly BindableProperty GroupExpandedIconTemplateProperty = Create<C1IconTemplate>(nameof(GroupExpandedIconTemplate), null);
        public static readonly BindableProperty GroupCollapsedIconTemplateProperty = Create<C1IconTemplate>(nameof(GroupCollapsedIconTemplate), null);

        private static BindableProperty Create<T>(string name, T defaultValue) =>
            BindableProperty.Create(name, typeof(T), typeof(GridGroupRowCell), defaultValue);

        public string GroupText { get => (string)GetValue(GroupTextProperty); set => SetValue(GroupTextProperty, value); }
        public Color GroupTextColor { get => (Color)GetValue(GroupTextColorProperty); set => SetValue(GroupTextColorProperty, value); }
        public double GroupFontSize { get => (double)GetValue(GroupFontSizeProperty); set => SetValue(GroupFontSizeProperty, value); }
        public string GroupFontFamily { get => (string)GetValue(GroupFontFamilyProperty); set => SetValue(GroupFontFamilyProperty, value); }
        public FontAttributes GroupFontAttributes { get => (FontAttributes)GetValue(GroupFontAttributesProperty); set => SetValue(GroupFontAttributesProperty, value); }

        /// <summary>
        /// Whether the group's rows lie below it (the group row above its data).
        /// </summary>
        public bool ExpandDown { get => (bool)GetValue(ExpandDownProperty); set => SetValue(ExpandDownProperty, value); }

        /// <summary>
        /// Whether the group is collapsed; a change raises <see cref="IsCollapsedChanged"/>.
        /// </summary>
        public bool IsCollapsed { get => (bool)GetValue(IsCollapsedProperty); set => SetValue(IsCollapsedProperty, value); }
        public C1IconTemplate GroupExpandedIconTemplate { get => (C1IconTemplate)GetValue(GroupExpandedIconTemplateProperty); set => SetValue(GroupExpandedIconTemplateProperty, value); }
        public C1IconTemplate GroupCollapsedIconTemplate { get => (C1IconTemplate)GetValue(GroupCollapsedIconTemplateProperty); set => SetValue(GroupCollapsedIconTemplateProperty, value); }

        public event EventHandler IsCollapsedChanged;

        /// <summary>
        /// Called by the renderer when the collapse button is tapped.
        /// </summary>
        public void OnToggle()
        {
            IsCollapsed = !IsCollapsed;
        }
    }

    /// <summary>
    /// The cell of the load-more row: asks for more items when it is shown, and shows the progress while they load.
    /// </summary>
    public class GridIncrementalLoadingCell : View
    {
        /// <summary>
        /// Whether a row has bound the cell (a recycled cell raises no loads).
        /// </summary>
        public bool IsBound { get; private set; }

        /// <summary>
        /// Whether items are loading.
        /// </summary>
        public bool IsLoading { get; private set; }

        public event EventHandler LoadMoreItems;

        internal void SetBound(bool bound)
        {
            IsBound = bound;
        }

        internal void SetLoading(bool loading)
        {
            IsLoading = loading;
            OnPropertyChanged(nameof(IsLoading));
        }

        /// <summary>
        /// Called by the renderer when the cell comes into view, or by a tap on it.
        /// </summary>
        public void OnLoadMoreItems()
        {
            if (IsBound && !IsLoading)
                LoadMoreItems?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace C1.Xamarin.Forms.Core
{
    /// <summary>
    /// The core's activity indicator (shown in the row header while a row's edit is begun, finished or removed):
    /// Xamarin.Forms' own, under the name the grid gives it.
    /// </summary>
    public class C1ActivityIndicator : ActivityIndicator
    {
    }
}
