/*
 * A vertical panel whose children are all FilterColumn2 columns. It offers index-based insert,
 * move, remove and clear, and applies theming and clear-button visibility to every column. The
 * loops and GetHeader cast each child to FilterColumn2, so those methods need every child to be
 * one.
 */
using C1.Framework;

internal class FilterColumnContainer : ColumnPanel
{
    public FilterColumnContainer()
    {
        Style = new Style { HorizontalAlignment = Alignment.Spread };
    }

    public int ColumnCount
    {
        get { return Children.Count; }
    }

    public void ApplyTheme(C1.Win.Themes.BaseThemeProvider theme, bool recur)
    {
        foreach (FilterColumn2 row in Children)
        {
            row.ApplyTheme(theme, recur);
        }
    }

    public void InsertColumn(FilterColumn2 element, int index)
    {
        Children.Insert(index, element);
    }

    public void MoveColumn(FilterColumn2 element, int index)
    {
        // A target index past the end, or equal to the current position, is ignored. Example with
        // [A,B,C]: moving A to 2 removes it, leaving [B,C], then inserts it at 2, giving [B,C,A].
        if (index < Children.Count
            && index != Children.IndexOf(element))
        {
            Children.Remove(element);
            Children.Insert(index, element);
        }
    }

    public void SetAllFilterVisible(bool visible)
    {
        foreach (FilterColumn2 row in Children)
        {
            // Only each header's clear button is toggled. Headers and editors keep their own
            // visibility.
            row.Header.ClearVisible = visible;
        }
    }

    public void RemoveColumnAt(int index)
    {
        Children.RemoveAt(index);
    }

    public void ClearColumns()
    {
        Children.Clear();
    }

    public FilterHeader GetHeader(int index)
    {
        return ((FilterColumn2)Children[index]).Header;
    }
}
