/*
 * Adds menu settings (text, height limit, spacing, item size, popup mode, icon and border) to the
 * shared drop-down item and keeps them alike on every XRibbonMenu in SyncElements. ApplySettings
 * copies these cached values onto a joining menu and then defers to the base for the common
 * settings and registration. Each setter normalizes its value where needed, caches it, and pushes
 * it only when it changes.
 */
using C1.Win.Ribbon;

internal class SharedMenuItem : SharedDropDownItem
{
    private int _maxHeight;
    private int _spacing;
    private bool _isPopupMenu;
    private ItemSize _size;
    private string _text = string.Empty;
    private bool _showIcon = true;
    private bool _showBorder = true;

    internal SharedMenuItem(XRibbonMenu menu) : base(menu) {
    }

    /// <summary>
    /// The element is cast to XRibbonMenu, so any other element type throws InvalidCastException.
    /// The menu fields are set before base.ApplySettings adds the element to SyncElements.
    /// </summary>
    internal override void ApplySettings(XRibbonElement item)
    {
        XRibbonMenu menu = (XRibbonMenu)item;
        menu.Text = _text;
        menu.MaxHeight = _maxHeight;
        menu.Spacing = _spacing;
        menu.ItemSize = _size;
        menu.IsPopupMenu = _isPopupMenu;
        menu.ShowIcon = _showIcon;
        menu.ShowBorder = _showBorder;
        base.ApplySettings(item);
    }

    internal bool ShowBorder
    {
        get
        {
            return _showBorder;
        }
        set
        {
            if (_showBorder != value)
            {
                _showBorder = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    // ShowBorder is set through the base element type, so unlike the other setters
                    // here it needs no cast.
                    item.ShowBorder = value;
                }
            }
        }
    }

    internal string Text
    {
        get
        {
            return _text;
        }
        set
        {
            if (_text != value)
            {
                _text = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((XRibbonMenu)item).Text = value;
                }
            }
        }
    }

    internal ItemSize Size
    {
        get
        {
            return _size;
        }
        set
        {
            if (_size != value)
            {
                _size = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((XRibbonMenu)item).ItemSize = value;
                }
            }
        }
    }

    internal int MaxHeight
    {
        get
        {
            return _maxHeight;
        }
        set
        {
            // Values above 2000 are clamped; for example, 2500 is stored and pushed as 2000. There
            // is no lower bound, so 0 and negative values pass through.
            if (value > 2000)
                value = 2000;

            if (_maxHeight != value)
            {
                _maxHeight = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((XRibbonMenu)item).MaxHeight = value;
                }
            }
        }
    }

    internal int Spacing
    {
        get
        {
            return _spacing;
        }
        set
        {
            // Negative spacing is clamped to 0 (for example, -3 becomes 0) before it is compared
            // with the cached value.
            if (value < 0)
                value = 0;
            if (_spacing != value)
            {
                _spacing = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((XRibbonMenu)item).Spacing = value;
                }
            }
        }
    }

    internal bool IsPopupMenu
    {
        get
        {
            return _isPopupMenu;
        }
        set
        {
            if (_isPopupMenu != value)
            {
                _isPopupMenu = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((XRibbonMenu)item).IsPopupMenu = value;
                }
            }
        }
    }

    internal bool ShowIcon
    {
        get
        {
            return _showIcon;
        }
        set
        {
            if (_showIcon != value)
            {
                _showIcon = value;
                foreach (XRibbonElement item in SyncElements)
                {
                    ((XRibbonMenu)item).ShowIcon = value;
                }
            }
        }
    }
}
