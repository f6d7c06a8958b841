/*
 * Remembers the cells and panel size of the last drop-down layout so DropDownSizer can skip
 * measuring again. Cells are keyed by item index together with the HTML they were built from.
 * Capture snapshots the panel and combo settings after each layout. IsValidFor checks a new
 * request against that snapshot, and the sizer clears the cells when the check fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Framework;
using C1.Win.GaldaZo;

internal class LayoutCache
{
    private readonly Dictionary<int, CachedItem> _cells = new Dictionary<int, CachedItem>();
    private Size _priorSize = Size.Empty;
    private bool _priorRightToLeft;
    private int _priorMinHeight;
    private int _priorMaxWidth;
    private Thickness _priorPadding;
    private ComboItemMode _priorMode;
    private ItemStyle _priorStyle;
    private string _priorPattern;
    private string _priorDisplayMember;
    private bool _priorRTL;

    public void Capture(DropDownPanel panel, ComboHost combo, ItemStyle style)
    {
        _priorRightToLeft = panel.RightToLeft;
        _priorMinHeight = panel.ItemMinHeight;
        _priorMaxWidth = panel.ItemWidth;
        _priorPadding = panel.Style.Padding;
        _priorMode = panel.ItemMode;
        _priorSize = panel.Size;
        _priorStyle = style;
        _priorPattern = combo.ActualHtmlPattern;
        _priorDisplayMember = combo.ItemsDisplayMember;
        // Uses the same rule as the flag CalculateSize computes, so IsValidFor can compare the
        // two.
        _priorRTL = (combo.IsRightToLeftItems && !_priorRightToLeft && _priorMode == ComboItemMode.Default);
    }

    public void Store(ComboBoxItem cell, string html, bool rtl)
    {
        // Replaces any earlier entry for the same index.
        if (_cells.ContainsKey(cell.Index))
            _cells.Remove(cell.Index);

        _cells.Add(cell.Index, new CachedItem() { Element = cell, IsRightToLeftItem = rtl, Html = html });
    }

    public ComboBoxItem Find(int index, string html)
    {
        if (_cells.ContainsKey(index) && _cells[index].Html == html)
            return _cells[index].Element;
        return null;
    }

    public Size GetSize()
    {
        return _priorSize;
    }

    public bool IsValidFor(DropDownPanel panel, ComboHost combo, int count, Dictionary<string, Image> images, ItemStyle style)
    {
        // Auto-suggest mode and non-empty image sets always fail the check, so the cache is not
        // reused for them.
        if (combo.InAutoSuggestMode)
            return false;

        if (images != null && images.Count > 0)
            return false;

        var rtl = (combo.IsRightToLeftItems && !panel.RightToLeft && combo.ItemMode == ComboItemMode.Default);

        // The cell count must equal the item count and every captured setting must match; the &&
        // chain stops at the first mismatch.
        return (count == _cells.Count) && 
            (_priorPattern == combo.ActualHtmlPattern) &&
            (_priorDisplayMember == combo.ItemsDisplayMember) &&
            (_priorRightToLeft == panel.RightToLeft) &&
            (_priorMinHeight == panel.ItemMinHeight) &&
            (_priorMaxWidth == panel.ItemWidth) &&
            (_priorPadding == panel.Style.Padding) &&
            (_priorMode == panel.ItemMode) &&
            !ContrastingStyle(style, _priorStyle) &&
            (_priorRTL == rtl);
    }

    public void Clear()
    {
        _cells.Clear();
    }

    // Returns true if the styles differ in a way that affects the item layout
    private bool ContrastingStyle(ItemStyle current, ItemStyle prior)
    {
        // A null prior font always counts as a difference.
        return ((current.Border != prior.Border) || 
                (current.Padding != prior.Padding) || 
                (current.WordWrap != prior.WordWrap) || 
                ((prior.Font == null) || !prior.Font.Equals(current.Font)));
    }
}

/// <summary>
/// Cache entry holding the cell, the HTML it was stored with and whether it was built as a
/// right-to-left item.
/// </summary>
internal class CachedItem
{
    private ComboBoxItem _cell;
    private bool _real;
    private string _html;

    public ComboBoxItem Element
    {
        get { return _cell; }
        set { _cell = value; }
    }

    public bool IsRightToLeftItem
    {
        get { return _real; }
        set { _real = value; }
    }

    public string Html
    {
        get { return _html; }
        set { _html = value; }
    }
}
