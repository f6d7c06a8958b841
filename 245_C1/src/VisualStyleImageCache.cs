/*
 * Lazily loads and caches the PNG resources for each visual style, with one cache per style, and
 * slices strip images into per-state frames. GetInstance returns the cache for a style. Each
 * getter maps a panel item to its resource name, and GetImage loads that strip once. GetSubImage
 * then cuts out the requested frame and caches it. Indexes past the frame count yield horizontally
 * mirrored copies.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Win.GaldaZo;

// cached images of a visual style
internal class VisualStyleImageCache
{
    private enum PanelItem
    {
        DropDownArrow,
        ImageCell,
        MenuPopupBackground,
        MenuSeparator,
        SubMenuArrow,
        ToggleButton
    }

    /// <summary>
    /// There is one slot per VisualStyle name, indexed by the enum's integer value, so the enum
    /// values must run from 0 to n-1.
    /// </summary>
    private static VisualStyleImageCache[] _instances = new VisualStyleImageCache[System.Enum.GetNames(typeof(VisualStyle)).Length];
    private static string[] _itemNames;
    private static int _dropDownArrowCount = 0;
    private static int _imageCellCount = 0;
    private static int _subMenuArrowCount = 0;
    private static int _toggleButtonCount = 0;

    private Dictionary<string, Image> _images;
    private Dictionary<Image, Image[]> _subImages;
    private VisualStyle _style;
    private string _resourcePrefix;

    /// <summary>
    /// Frame counts come from the number of names in each state enum, so adding a state changes how
    /// many equal parts the strip is cut into.
    /// </summary>
    static VisualStyleImageCache()
    {
        _itemNames = System.Enum.GetNames(typeof(PanelItem));
        _dropDownArrowCount = System.Enum.GetNames(typeof(DropDownArrowState)).Length;
        _imageCellCount = System.Enum.GetNames(typeof(ImageSellaRex)).Length;
        _subMenuArrowCount = System.Enum.GetNames(typeof(SubMenuArrowState)).Length;
        _toggleButtonCount = System.Enum.GetNames(typeof(ToggleButtonState)).Length;
    }

    // Gets the image cache of specified visual style 
    internal static VisualStyleImageCache GetInstance(VisualStyle style)
    {
        VisualStyleImageCache p = _instances[(int)style];
        // A style's cache is created on its first request and reused after that.
        if (null == p)
        {
            p = new VisualStyleImageCache(style);
            _instances[(int)style] = p;
        }
        return p;
    }

    private VisualStyleImageCache(VisualStyle style)
    {
        _style = style;
        // Resource names are built as the style name, a dot, the item name and ".png". For
        // example, PanelItem.MenuSeparator becomes the style name followed by
        // ".MenuSeparator.png".
        _resourcePrefix = style.ToString() + ".";
        _images = new Dictionary<string, Image>();
        _subImages = new Dictionary<Image, Image[]>();
    }

    private Image GetImage(string name)
    {
        Image img = null;

        // The loader's result is stored as returned, so each name is loaded at most once per
        // style.
        if (!_images.TryGetValue(name, out img))
        {
            img = InputUtil.GetImageFromResource(_resourcePrefix + name + ".png");
            _images.Add(name, img);
        }

        return img;
    }

    private Image GetPanelImage(PanelItem item)
    {
        return GetImage(_itemNames[(int)item]);
    }

    private Image GetSubImage(Image src, bool isVertical, int index, int count)
    {
        if (src == null)
        {
            return null;
        }
        if (!_subImages.ContainsKey(src))
        {
            // The slots hold count*2 frames. Indexes below count are plain frames, and indexes
            // from count to 2*count-1 are mirrored copies of frame index-count.
            _subImages.Add(src, new Image[count * 2]);
        }

        Image[] imgs = _subImages[src];
        Image img = imgs[index];

        if (null == img)
        {
            // With count 4, index 6 extracts frame 2 and then flips it.
            int s = index < count ? index : index - count;

            // isVertical selects which InputUtil extractor slices the strip into count parts.
            img = isVertical ? InputUtil.ExtractImageV(src, s, count) : InputUtil.ExtractImageH(src, s, count);
            if (index >= count)
            {
                // The flip changes the freshly extracted image in place before it is cached.
                img.RotateFlip(RotateFlipType.RotateNoneFlipX);
            }
            imgs[index] = img;
        }

        return img;
    }

    // Gets drop down arrow image
    internal Image GetDropDownArrowImage(DropDownArrowState index)
    {
        // Among these getters, only the drop-down arrow strip is sliced with isVertical true.
        return GetSubImage(GetPanelImage(PanelItem.DropDownArrow), true, (int) index, _dropDownArrowCount);
    }

    // Gets image cell image
    internal Image GetImageCellImage(ImageSellaRex index, bool small_size = false)
    {
        int i = (int)index;
        // small_size moves the index into the second half of the slots, which GetSubImage serves
        // as the mirrored frame.
        if (small_size)
        {
            i = i + _imageCellCount;
        }
        return GetSubImage(GetPanelImage(PanelItem.ImageCell), false, i, _imageCellCount);
    }

    // Gets popup menu background
    internal Image GetMenuPopupBackground()
    {
        // The menu background and separator are returned whole and never sliced.
        return GetPanelImage(PanelItem.MenuPopupBackground);
    }

    // Gets popup menu separator
    internal Image GetMenuSeparator()
    {
        return GetPanelImage(PanelItem.MenuSeparator);
    }

    // Gets sub menu arrow image
    internal Image GetSubMenuArrowImage(SubMenuArrowState index)
    {
        return GetSubImage(GetPanelImage(PanelItem.SubMenuArrow), false, (int) index, _subMenuArrowCount);
    }

    // Gets toggle button image
    internal Image GetToggleButtonImage(ToggleButtonState index)
    {
        return GetSubImage(GetPanelImage(PanelItem.ToggleButton), false, (int) index, _toggleButtonCount);
    }
}
