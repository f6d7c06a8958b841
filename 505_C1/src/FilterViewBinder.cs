/*
 * Keeps a FilterView in step with a filter control. Changes to the control's Filters collection,
 * and a few of its properties, are replayed on the view. Theme provider changes re-apply the theme
 * to the view. The view's tooltip event is passed back to the control. The binder owns a glyph
 * cache that serves images through GetImage. Dispose detaches every handler attached in the
 * constructor and disposes the cache.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using C1.DataFilter;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;

internal class FilterViewBinder : IDisposable
{
    private readonly FilterView view;
    private readonly FilterControlBase filterColumn;
    private readonly DataFilterThemeProvider themeProvider;
    /// <summary>
    /// Created and owned by this binder and disposed in Dispose; GetImage hands its requests
    /// straight to it.
    /// </summary>
    private readonly GlyphCache glyphCache;

    public FilterViewBinder(FilterView dataFilterForm, FilterControlBase dataFilter, DataFilterThemeProvider themeManager)
    {
        this.themeProvider = themeManager;
        this.themeProvider.PropertyChanged += new PropertyChangedEventHandler(this.OnThemeProviderPropertyChanged);
        this.glyphCache = new GlyphCache();
        this.view = dataFilterForm;
        // The view gets its owner before RefreshTheme, at the end of the constructor, applies the
        // first theme.
        this.view.SetOwner(this);
        this.view.TooltipShowing += new EventHandler<BeforeTooltipShowEventArgs>(this.OnViewFilterAdded);
        this.filterColumn = dataFilter;
        this.filterColumn.Filters.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnFiltersCollectionChanged);
        this.filterColumn.PropertyChanged += new PropertyChangedEventHandler(this.OnFilterColumnPropertyChanged);
        // Applies the current theme once at construction, with the same reset flag a CurrentTheme
        // change would pass.
        this.RefreshTheme(true);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (this.filterColumn != null)
            {
                // A freshly created delegate still unsubscribes, because delegate equality
                // compares target and method, so it matches the handler added in the constructor.
                this.filterColumn.Filters.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnFiltersCollectionChanged);
                this.filterColumn.PropertyChanged -= new PropertyChangedEventHandler(this.OnFilterColumnPropertyChanged);
            }

            if (this.view != null)
            {
                this.view.TooltipShowing -= new EventHandler<BeforeTooltipShowEventArgs>(this.OnViewFilterAdded);
            }

            if (this.glyphCache != null)
            {
                this.glyphCache.Dispose();
            }

            if (this.themeProvider != null)
            {
                this.themeProvider.PropertyChanged -= new PropertyChangedEventHandler(this.OnThemeProviderPropertyChanged);
            }
        }
    }

    public DataFilterTheme Theme
    {
        // An explicit cast, so this throws InvalidCastException if the provider's current theme is
        // some other type.
        get { return (DataFilterTheme) this.themeProvider.CurrentTheme; }
    }

    /// <summary>
    /// Forwards the view's tooltip event args to the filter column, unchanged.
    /// </summary>
    private void OnViewFilterAdded(object sender, BeforeTooltipShowEventArgs e)
    {
        if (this.filterColumn != null)
        {
            this.filterColumn.NotifyBeforeTooltipShow(e);
        }
    }

    private void OnThemeProviderPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a CurrentTheme change passes true; any other provider property change re-applies
        // the theme without the reset.
        this.RefreshTheme(e.PropertyName == "CurrentTheme");
    }

    private void OnFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Replays each change on the view by position, so the view's filters follow the order of
        // filterColumn.Filters.
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    Filter item = (Filter) e.NewItems[i];
                    // New items go to consecutive positions: three items with NewStartingIndex 2
                    // are added at 2, 3 and 4.
                    int index = e.NewStartingIndex + i;
                    this.view.AddFilter(item, index);
                }

                break;
            case NotifyCollectionChangedAction.Move:
                // Only the two starting indexes are passed, so a move is applied to the view as
                // one item.
                this.view.MoveFilter(e.OldStartingIndex, e.NewStartingIndex);
                break;
            case NotifyCollectionChangedAction.Remove:
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    this.view.RemoveFilterAt(e.OldStartingIndex + i);
                }

                break;
            case NotifyCollectionChangedAction.Replace:
                // A replacement removes the old items first, then inserts the new ones from
                // NewStartingIndex.
                for (int i = 0; i < e.OldItems.Count; i++)
                {
                    this.view.RemoveFilterAt(e.OldStartingIndex + i);
                }

                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    Filter item = (Filter) e.NewItems[i];
                    int index = e.NewStartingIndex + i;
                    this.view.AddFilter(item, index);
                }

                break;
            case NotifyCollectionChangedAction.Reset:
                // A reset event carries no item lists, so the view is just cleared.
                this.view.ClearFilters();
                break;
        }
    }

    private void OnFilterColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Property names not listed here are ignored.
        switch (e.PropertyName)
        {
            case "HeaderText":
                this.view.SetCaption(this.filterColumn.HeaderText);
                break;
            case "ShowHeader":
                this.view.CaptionVisible = this.filterColumn.ShowHeader;
                break;
            case "ShowClearFilterButtons":
                this.view.SetAllExpanded(this.filterColumn.ShowClearFilterButtons);
                break;
            case "AutoWidthMode":
                this.view.SetAutoWidthMode(this.filterColumn.AutoWidthMode);
                break;
        }
    }

    public void RefreshTheme(bool resetTablePlusButton)
    {
        this.view.ApplyTheme(this.themeProvider, resetTablePlusButton);
    }

    public Image GetImage(Glyphs glyph, Color backColor, Color borderColor, Color innerColor, GlyphSize glyphSize)
    {
        return this.glyphCache.GetImage(glyph, backColor, borderColor, innerColor, glyphSize);
    }
}
