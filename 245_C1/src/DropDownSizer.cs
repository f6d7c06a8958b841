/*
 * Computes the drop-down list size for a combo box by filling a DropDownPanel with one
 * ComboBoxItem per bound item and measuring them with a graphics context taken from the combo's
 * window DC. A LayoutCache lets unchanged items be reused. When every item is found in the cache,
 * the stored size is used without measuring; otherwise the panel measures all items. In both cases
 * the cache then captures the settings and size for the next call.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using C1.Framework;
using C1.Framework.Html;
using C1.Util.Win;
using C1.Win.GaldaZo;

internal class DropDownSizer
{
    internal const string SampleText = "A";

    private readonly DropDownPanel _panel;
    private readonly ComboHost _comboBox;
    private readonly LayoutCache _layoutCache = new LayoutCache();

    public DropDownSizer(ComboHost combo, DropDownPanel panel)
    {
        _panel = panel;
        _comboBox = combo;
    }

    internal ComboHost ComboBox
    {
        get { return _comboBox; }
    }

    internal LayoutCache LayoutCache
    {
        get { return _layoutCache; }
    }

    public Size CalculateSize(int width, int maximumHeight)
    {
        _panel.Reset();

        var images = GetImages();
        var style = ComboBox.Style.Item.CreateChild();
        SetHotStyle(style);
        
        var boundItems = ComboBox.BoundItems;
        var boundItemsCount = boundItems.Count;
        var pattern = ComboBox.ActualHtmlPattern;
        var displayMember = ComboBox.ItemsDisplayMember;
        var rightToLeft = ComboBox.IsRightToLeft;
        var itemMode = ComboBox.ItemMode;
        // Items get the requested width minus padding on both sides, e.g. 200 with padding 4 gives
        // 192. A non-positive width yields -1, which makes the panel use natural item widths.
        var iWidth = width > 0 ? width - ComboBox.Style.Padding * 2 : -1;
        // True for right-to-left items in a left-to-right combo in Default mode; such new cells
        // take the pattern as Html and save their bound item instead of taking the generated HTML.
        var rtl = (ComboBox.IsRightToLeftItems && !rightToLeft && itemMode == ComboItemMode.Default);

        _panel.RightToLeft = rightToLeft;
        _panel.ItemWidth = iWidth;
        _panel.Style.Padding = new Thickness(ComboBox.Style.Padding);
        _panel.ItemMode = itemMode;

        var hdc = Win32.GetWindowDC(ComboBox.Handle);
        try
        {
            using (var g = Graphics.FromHdc(hdc))
            {
                // The minimum height is set before the cache check because IsValidFor compares it.
                _panel.ItemMinHeight = GetMinimumHeight(style, g);

                // A change in settings, style, count, images or auto-suggest mode drops every
                // cached cell.
                if (!LayoutCache.IsValidFor(_panel, ComboBox, boundItemsCount, images, style))
                    LayoutCache.Clear();
                // With zero items nothing is found in the cache, so measuring still runs and
                // produces the empty-row size.
                var needsLayout = boundItemsCount == 0;
                for (int i = 0; i < boundItemsCount; i++)
                {
                    var cellHtml = C1ComboBox.GetHtmlItem(boundItems[i], pattern, itemMode, displayMember);
                    // A cached cell is reused only when the same index produced the same HTML.
                    var cell = LayoutCache.Find(i, cellHtml);

                    if (cell == null)
                    {
                        cell = new ComboBoxItem(style, ComboBox, i, images, rightToLeft);

                        if (rtl)
                        {
                            cell.Html = pattern;
                            cell.SaveBoundItem(boundItems[i], null);
                        }
                        else
                        {
                            cell.Html = cellHtml;
                        }
                        needsLayout = true;

                        _panel.Children.Add(cell);
                        LayoutCache.Store(cell, cell.Html, rtl);
                    }
                    else
                    {
                        // Reused cells take the new style object and are reset to not hot and not
                        // dirty.
                        cell.Style = style;
                        var index = _panel.Children.Add(cell);
                        _panel.Children[index].IsHot = false;
                        _panel.Children[index].SetDirty(false);
                    }
                }

                // A single new cell makes the panel measure all items, cached ones included.
                if (needsLayout)
                {
                    _panel.Size = _panel.MeasureItems(g, maximumHeight);
                }
                else
                {
                    _panel.Size = LayoutCache.GetSize();
                    _panel.SetDirty(false);
                }
            }
        }
        finally
        {
            // The window DC is released even when layout throws.
            Win32.ReleaseDC(ComboBox.Handle, hdc);
        }
        // Records what this call used, which the next IsValidFor call compares against.
        LayoutCache.Capture(_panel, ComboBox, style);
        return _panel.Size;
    }

    /// <summary>
    /// Returns null when there is no image list or it is empty, otherwise a copy of its key-image
    /// pairs; a non-empty result disables the cache.
    /// </summary>
    private Dictionary<string, Image> GetImages()
    {
        Dictionary<string, Image> images = null;
        if (ComboBox.ItemsImageList != null && ComboBox.ItemsImageList.Images.Count > 0)
        {
            images = new Dictionary<string, Image>();
            foreach (string key in ComboBox.ItemsImageList.Images.Keys)
            {
                images.Add(key, ComboBox.ItemsImageList.Images[key]);
            }
        }
        return images;
    }

    /// <summary>
    /// Gets the minimum height of the specified style.
    /// </summary>
    /// <param name="style">The style whose height is to be reported.</param>
    /// <param name="g">The graphics context to use.</param>
    /// <returns>The minimum height.</returns>
    private int GetMinimumHeight(Style style, Graphics g)
    {
        // Lays out one line of sample text with the item style to get the height of a text-only
        // row.
        var markup = string.Format(CultureInfo.InvariantCulture, "<div>{0}</div>", SampleText);
        var node = new HtmlElement(style, markup, false);
        node.Layout(g);
        return node.Height;
    }

    /// <summary>
    /// Initializes the hot style for the item.
    /// </summary>
    /// <param name="style">The style to set as hot.</param>
    private void SetHotStyle(Style style)
    {
        style.Hot = ComboBox.Style.HotStyle.CreateChild();
        // Hot padding absorbs the border difference so padding plus border stays the same: padding
        // 2 and border 1 with a hot border of 2 give a hot padding of 1.
        style.Hot.Padding = new Thickness(
            style.Padding.Left + style.Border.Left - style.Hot.Border.Left,
            style.Padding.Top + style.Border.Top - style.Hot.Border.Top,
            style.Padding.Right + style.Border.Right - style.Hot.Border.Right,
            style.Padding.Bottom + style.Border.Bottom - style.Hot.Border.Bottom);

        style.Margins = style.Margins;
    }
}
