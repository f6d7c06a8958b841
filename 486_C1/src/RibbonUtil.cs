/*
 * Builds custom-drawn panels and buttons for a ribbon editing UI: a searchable, checkable list
 * that raises an event when its checked set changes, icon-and-text tile buttons, and a three-way
 * icon size picker. In the filter list, typing in the search box only hides and shows items, while
 * checking items raises Filtered, which callers read through CheckedItems. Item check handlers and
 * ClearChecked share one flag, so changing check states from code does not re-enter them. The size
 * picker keeps one option checked at a time and raises SizeChanged after a switch. Its options ask
 * their enclosing panel for their checkbox bitmaps, which the panel draws once per state and
 * caches.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;
using MiscStrings = C1.Win.Ribbon.Localization.DesignStrings.MiscStrings;

/// <summary>
/// A search box docked on top over a vertically scrolling column of checkable items; search text
/// filters which items are visible, and check changes are reported through Filtered.
/// </summary>
internal class FilterPanel : DockPanel
{

    private readonly ColumnPanel _filterListItems;
    private readonly SearchBox _searchBar;

    /// <summary>
    /// Re-entrancy flag shared by ClearChecked and CommonItem_CheckChanged; while set, check
    /// changes made by those methods are ignored by the item handler.
    /// </summary>
    private bool _allChecking;

    public event EventHandler Filtered;

    internal FilterPanel()
    {
        _searchBar = new SearchBox();
        // Any edit to the query, including the clear button emptying it, re-runs visibility
        // filtering at once.
        _searchBar.QueryChanged += (s, e) => DoFilter();
        AddChild(_searchBar, DockStyle.Top);
        _filterListItems = new ColumnPanel { Style = new Style { HorizontalAlignment = Alignment.Stretch, Padding = Thickness.Uniformly(3) } };
        var scb = new ScrollBarPanel { ContentElement = _filterListItems, ScrollBars = ScrollBars.Vertical, Height = ScaleToDeviceDPI(5), Width = ScaleToDeviceDPI(5) };
        scb.HitTestable = true;
        AddChild(scb, DockStyle.Fill);
    }

    protected override void FinalizeUI()
    {
        base.FinalizeUI();
        // Detaches the search box and scroller after base cleanup so the panel holds no child
        // elements afterwards.
        Children.Clear();
    }

    private void OnFilterChanged()
    {
        Filtered?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Case-insensitive substring match against each item's displayed Text, which is padded to 50
    /// characters; an empty query makes every item visible again. Filtering only changes Visible
    /// and never touches check state or raises Filtered.
    /// </summary>
    private void DoFilter()
    {
        foreach (var item in _filterListItems.Children.Cast<FilterItem>())
        {
            // Example: query "ome" shows an item named "Home" and hides "Insert".
            if (_searchBar.Query.Length > 0)
                item.Visible = item.Text.ToLower().Contains(_searchBar.Query.ToLower());
            else
                item.Visible = true;
        }
    }

    /// <summary>
    /// Replaces the list with one FilterItem per name, then re-applies the current query so new
    /// items respect any search text already typed.
    /// </summary>
    internal void SetItems(IEnumerable<string> itemNames)
    {
        // An empty sequence returns before Clear, so the previous items stay in place rather than
        // leaving an empty list.
        if (!itemNames.Any())
            return;
        _filterListItems.Children.Clear();
        itemNames
            .Select(x => new FilterItem(x))
            .ToList()
            .ForEach(x =>
            {
                // Each item reports its own check changes here; this is how clicks reach the
                // single-selection logic.
                x.CheckStateChanged += CommonItem_CheckChanged;
                _filterListItems.Children.Add(x);
            });
        DoFilter();
    }

    /// <summary>
    /// Lazily evaluated on each enumeration and yields the unpadded names given to SetItems, not
    /// the padded display text.
    /// </summary>
    internal IEnumerable<string> CheckedItems => _filterListItems.Children
        .Cast<FilterItem>()
        .Where(x => x.Checked)
        .Select(x => x.ItemText);

    /// <summary>
    /// Deselect all selected items
    /// </summary>
    internal void ClearChecked()
    {
        // check flag works as semaphore and exclude repeated attempts 
        // for deselect individual items
        if (_allChecking)
            return;

        // Set before unchecking so each item's CheckStateChanged returns early instead of running
        // the selection logic for every item.
        _allChecking = true;

        var _CheckedItems = _filterListItems.Children.Cast<FilterItem>().Where(x => x.Checked);

        // Filtered is raised once, and only when at least one item was actually checked; clearing
        // an already empty selection stays silent.
        if (_CheckedItems.Count() > 0)
        {
            foreach (var item in _CheckedItems)
                item.Checked = false;

            OnFilterChanged();
        }

        _allChecking = false;
    }

    /// <summary>
    /// Runs after any item's check state changes and implements single selection: a plain click
    /// leaves only the clicked item checked, while holding exactly Control (no other modifier) adds
    /// to or removes from the current set.
    /// </summary>
    private void CommonItem_CheckChanged(object sender, EventArgs e)
    {
        // check flag works as semaphore and exclude repeated attempts 
        // for deselect individual items
        if (_allChecking)
            return;
        // Unchecking the other items below fires this handler again for each of them; the flag
        // makes those nested calls return at once.
        _allChecking = true;

        // Unless the Control key is pressed, only the clicked item stays checked
        if (Control.ModifierKeys != Keys.Control)
        {
            // Example: A is checked and B is clicked without Control, so A is unchecked here, B
            // stays checked and one Filtered event follows.
            foreach (var x in _filterListItems.Children.Cast<FilterItem>().Where(item => item.Checked && !ReferenceEquals(item, sender)))
                x.Checked = false;
        }
        // Raised for unchecks as well as checks, so listeners must re-read CheckedItems rather
        // than assume something was added.
        OnFilterChanged();

        _allChecking = false;
    }

    /// <summary>
    /// Search bar component
    /// </summary>
    private class SearchBox : RowPanel
    {

        private TextBoxElement _searchText;
        private ButtonElement _searchButton;
        private IconElement _searchIcon;

        public event EventHandler QueryChanged;

        public SearchBox()
        {
            Style = new Style
            {
                ForeColor = Color.Black,
                Padding = Thickness.Uniformly(4),
                Margins = Thickness.Uniformly(1),
                BackColor = Color.White,
                HorizontalAlignment = Alignment.Stretch,
                VerticalAlignment = Alignment.Center
            };
            _searchText = new TextBoxElement();
            _searchText.TextBox.TextChanged += SearchText_TextChanged;
            _searchText.Width = ScaleToDeviceDPI(130);
            _searchText.Height = ScaleToDeviceDPI(20);
            Children.Add(_searchText);

            // The clear button shows the reset icon in the same grey used for hot and pressed
            // filter items.
            _searchIcon = IconElement.CreateElement(IconSetView.ResetIcon);
            _searchIcon.Size = ScaleToDeviceDPI(new Size(18, 18));
            _searchIcon.Style = new Style
            {
                ForeColor = Color.FromArgb(0x85, 0x91, 0xa2)
            };

            _searchButton = new ButtonElement();
            _searchButton.Children.Add(_searchIcon);
            _searchButton.Click += InputControlClear_Click;
            Children.Add(_searchButton);
        }

        protected override void FinalizeUI()
        {
            base.FinalizeUI();
            // Removes the icon from the button during cleanup.
            _searchButton.Children.Clear();
        }

        public string Query => _searchText.Text;

        private void OnSearchChanged()
        {
            QueryChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SearchText_TextChanged(object sender, EventArgs e)
        {
            OnSearchChanged();
        }

        /// <summary>
        /// Emptying the text first fires TextChanged, so every item becomes visible before checks
        /// are cleared. The parent lookup is by type, so when no FilterPanel encloses the box only
        /// the text is cleared.
        /// </summary>
        private void InputControlClear_Click(object sender, EventArgs e)
        {
            _searchText.Text = string.Empty;
            var parent = GetParentOfType(typeof(FilterPanel)) as FilterPanel;
            parent?.ClearChecked();
        }
    }

    /// <summary>
    /// A check button that keeps the original name apart from its padded display text and re-raises
    /// every check change as CheckStateChanged.
    /// </summary>
    private class FilterItem : CheckButtonElement
    {

        private readonly string _itemName = "";
        public event EventHandler CheckStateChanged;

        public FilterItem(String _itemNameParam)
        {
            _itemName = _itemNameParam;
            // Pads the caption with spaces to at least 50 characters, so longer names are left
            // unchanged. The padding is part of Text, so search matching also sees the trailing
            // spaces.
            Text = _itemNameParam.PadRight(50);

            Style = new Style
            {
                Padding = new Thickness(5, 4),
                Hot = new Style
                {
                    Padding = new Thickness(5, 4),
                    BackColor = Color.FromArgb(0x85, 0x91, 0xa2),
                    ForeColor = Color.White
                },
                Pressed = new Style
                {
                    Padding = new Thickness(5, 4),
                    BackColor = Color.FromArgb(0x85, 0x91, 0xa2),
                    ForeColor = Color.White
                },
                HorizontalAlignment = Alignment.Stretch
            };
        }

        protected override void OnCheckedChanged()
        {
            base.OnCheckedChanged();
            // Raised after the base update, so handlers already see the new Checked value.
            CheckStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public string ItemText => _itemName;
    }
}

/// <summary>
/// A bordered tile laid out as a column of three parts: a header row with the caption docked left,
/// a square icon area, and a second line of text. Subclasses fill these through the protected
/// properties.
/// </summary>
internal class IconTextButton : ButtonElement
{
    /// <summary>
    /// Side length, before DPI scaling, of the square area that centres the icon.
    /// </summary>
    private const int _imageSize = 94;
    private readonly TextElement _p_caption;
    private readonly TextElement _p_items;
    private IconElement _p_image;
    private readonly ColumnPanel _p_stack;
    private readonly DockPanel _dockPanel;

    internal IconTextButton()
    {
        _p_caption = new TextElement();

        _dockPanel = new DockPanel();
        _dockPanel.AddChild(_p_caption, DockStyle.Left);
        // Assigns the placeholder icon through the property setter before it is added to the icon
        // stack further down. Subclasses that want another image clear IconColumn and add their
        // own.
        ButtonIcon = IconElement.CreateElement(IconSetView.NoneIcon);
        _p_stack = new ColumnPanel
        {
            Style = new Style
            {
                HorizontalAlignment = Alignment.Center,
                VerticalAlignment = Alignment.Center
            },
            Size = ScaleToDeviceDPI(new Size(_imageSize, _imageSize))

        };
        _p_stack.Children.Add(_p_image);
        _p_items = new TextElement();
        var sp = new ColumnPanel { Style = new Style { HorizontalAlignment = Alignment.Stretch } };
        sp.Children.Add(_dockPanel);
        sp.Children.Add(_p_stack);
        sp.Children.Add(_p_items);
        // Styles are applied before the inner column is attached to the button.
        UpdateStyles();
        Children.Add(sp);
    }

    private void UpdateStyles()
    {
        // Border colour changes on hover and press while margins and border width stay the same,
        // so the tile keeps its size between states.
        Style = new Style
        {
            Border = Thickness.Uniformly(1),
            BorderColor = Color.FromArgb(0x85, 0x91, 0xa2),
            Margins = Thickness.Uniformly(2),
            HorizontalAlignment = Alignment.Stretch,
            Hot = new Style
            {
                Margins = Thickness.Uniformly(2),
                Border = Thickness.Uniformly(1),
                BorderColor = Color.FromArgb(0x00, 0x96, 0xcc),
                HorizontalAlignment = Alignment.Stretch,
            },
            Pressed = new Style
            {
                Margins = Thickness.Uniformly(2),
                Border = Thickness.Uniformly(1),
                BorderColor = Color.FromArgb(0x00, 0x66, 0xd7),
                HorizontalAlignment = Alignment.Stretch,
            }
        };
        _p_caption.Style = new Style { Margins = new Thickness(5, 4), VerticalAlignment = Alignment.Center };
        // Cloned so the subtitle and caption own separate Style instances.
        _p_items.Style = _p_caption.Style.Clone();
    }

    protected IconElement ButtonIcon
    {
        get => _p_image;

        set => _p_image = value;
    }

    protected ColumnPanel IconColumn
    {
        get
        {
            return _p_stack;
        }
    }

    protected DockPanel HeaderPanel
    {
        get
        {
            return _dockPanel;
        }
    }

    protected string Title
    {
        get => _p_caption.Text;

        set => _p_caption.Text = value;
    }

    protected string Subtitle
    {
        get => _p_items.Text;

        set => _p_items.Text = value;
    }
}

/// <summary>
/// A tile showing an IconEntry's caption, text and image, with a small close button in the header
/// that raises RemoveRequested instead of removing anything itself.
/// </summary>
internal class RemoveButton : IconTextButton
{

    private readonly IconEntry _groupConfig;
    internal event EventHandler RemoveRequested;

    internal RemoveButton(IconEntry groupConfig)
    {
        _groupConfig = groupConfig;
        Title = groupConfig.Caption;
        Subtitle = groupConfig.Text;

        var remove = new ButtonElement { HitTestable = true };
        // Here IconColumn resolves to this class's static property, so a new cross-shaped path
        // icon is built for every button. The base.IconColumn calls below refer to the inherited
        // icon stack panel.
        var removeIcon = IconElement.CreateElement(IconColumn);
        removeIcon.Size = ScaleToDeviceDPI(new Size(22, 22));
        remove.Children.Add(removeIcon);
        remove.Click += (s, e) => Removeme();
        HeaderPanel.AddChild(remove, DockStyle.Right);

        UpdateIconStyles(remove);

        // Swaps the placeholder from the base constructor for the entry's image: clear the stack,
        // create the element, store it through the base property, then add it back.
        base.IconColumn.Children.Clear();
        base.ButtonIcon = IconElement.CreateElement(groupConfig.Image);
        base.IconColumn.Children.Add(base.ButtonIcon);
    }

    private void UpdateIconStyles(ButtonElement remove)
    {
        remove.Style = new Style
        {
            Hot = new Style { BackColor = Color.LightGray },
            Pressed = new Style { BackColor = Color.Gray },
        };
    }

    /// <summary>
    /// Hides the base icon element and exposes the IconEntry the button was built from, so handlers
    /// of RemoveRequested can tell which entry to remove.
    /// </summary>
    internal new IconEntry ButtonIcon
    {
        get
        {
            return _groupConfig;
        }
    }

    private void Removeme()
    {
        RemoveRequested?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Returns a new path icon on each read; the ViewBox is wider than the path on every side,
    /// which leaves a margin around the cross.
    /// </summary>
    protected static new C1PathIcon IconColumn
    {
        get
        {
            var icon = new C1PathIcon("Remove")
            {
                Data = "M23.954 21.03l-9.184-9.095 9.092-9.174-2.832-2.807-9.09 9.179-9.176-9.088-2.81 2.81 9.186 9.105-9.095 9.184 2.81 2.81 9.112-9.192 9.18 9.1z",
                ViewBox = new Rectangle(-4, -4, 32, 32),
                AllowSmoothing = true
            };


            return icon;
        }
    }

}

/// <summary>
/// Image menu item offering a preset or a custom image size.
/// </summary>
internal class PresetSizeButton : IconTextButton
{
    /// <summary>
    /// Stays at its default of zero width and height when the parameterless (custom) constructor is
    /// used.
    /// </summary>
    private readonly Size m_size;
    internal PresetSizeButton(Size size)
    {
        this.m_size = size;
        // Height is written first. Example: new Size(32, 16) gives the title "16 x 32 px".
        this.Title = string.Format("{0} x {1} px", size.Height, size.Width);
        this.Subtitle = MiscStrings.Recommended;
    }
    internal PresetSizeButton() : base()
    {
        this.Title = MiscStrings.Custom;
        this.Subtitle = MiscStrings.Optional;
    }

    /// <summary>
    /// Hides the base icon property and exposes the preset size instead.
    /// </summary>
    internal new Size ButtonIcon
    {
        get
        {
            return m_size;
        }
    }
}

/// <summary>
/// A labelled row of three size options (16, 20, 32) that act as radio buttons, raising SizeChanged
/// when the choice moves. It also draws and caches the checkbox images its options display.
/// </summary>
internal class PresetSizePanel : RowPanel, IDisposable
{

    private readonly SizeOption s16;
    private readonly SizeOption s20;
    private readonly SizeOption s32;
    /// <summary>
    /// One bitmap per checkbox state, created on first request by GetStateImage.
    /// </summary>
    private readonly Dictionary<CheckBoxState, Image> imageCache = new Dictionary<CheckBoxState, Image>();

    public event EventHandler SizeChanged;

    internal PresetSizePanel() : base()
    {
        Style = new Style()
        {
            Margins = Thickness.Uniformly(4),
            VerticalAlignment = Alignment.Center,
            ChildSpacing = new Size(4, 0)
        };
        var mt = new TextElement { Text = MiscStrings.PresetSize };
        Children.Add(mt);

        s16 = new SizeOption() { Label = MiscStrings.Size16 };
        s16.CheckStateChanged += OnSizePresetClicked;
        Children.Add(s16);
        s20 = new SizeOption() { Label = MiscStrings.Size20 };
        s20.CheckStateChanged += OnSizePresetClicked;
        Children.Add(s20);
        s32 = new SizeOption() { Label = MiscStrings.Size32 };
        s32.CheckStateChanged += OnSizePresetClicked;
        Children.Add(s32);
    }

    protected override void FinalizeUI()
    {
        base.FinalizeUI();
        // Empties the cache dictionary without disposing its bitmaps; ClearImageCache is the
        // method that disposes them.
        imageCache.Clear();
    }

    /// <summary>
    /// Disposes the styles of direct children and of their children, one level down, then empties
    /// the image cache.
    /// </summary>
    public void Dispose()
    {

        if (HasChildren)
        {
            foreach (Element e in Children)
            {
                if (e.HasChildren)
                {
                    foreach (Element subchild in e.Children)
                    {
                        subchild.Style?.Dispose();
                    }
                }
                e.Style?.Dispose();
            }
        }
        imageCache.Clear();
    }

    /// <summary>
    /// Reads 32 whenever neither 16 nor 20 is checked, including when no option is checked at all.
    /// </summary>
    public int SelectedSize
    {
        get
        {
            if (s16.Checked)
                return 16;
            else if (s20.Checked)
                return 20;
            else
                return 32;
        }

        set
        {
            // Any value other than 16 or 20 selects 32; for example, 24 selects 32. Checking an
            // option from here goes through OnSizePresetClicked, which unchecks the others and
            // raises SizeChanged.
            switch (value)
            {
                case 16:
                    s16.Checked = true;
                    break;
                case 20:
                    s20.Checked = true;
                    break;
                case 32:
                default:
                    s32.Checked = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Draws each state at most once and then reuses the same Image instance, so callers must not
    /// dispose what they get back.
    /// </summary>
    public Image GetStateImage(CheckBoxState state)
    {
        if (!imageCache.ContainsKey(state))
        {
            imageCache.Add(state, DrawCheckbox(state));
        }
        return imageCache[state];
    }

    public void ClearImageCache()
    {
        foreach (var cache in imageCache.Values)
        {
            cache.Dispose();
        }
        imageCache.Clear();
    }

    private void OnFilterChanged()
    {
        SizeChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Unchecks every other SizeOption child and raises SizeChanged only when the sender became
    /// checked, so the unchecks it causes pass through quietly. Only SizeOption children are
    /// touched; the label is skipped.
    /// </summary>
    private void OnSizePresetClicked(object sender, EventArgs e)
    {
        var item = sender as SizeOption;
        if (item.Checked)
        {
            foreach (var child in Children.Cast<Element>().Where(x => x is SizeOption))
            {
                if (child != item)
                {
                    ((SizeOption)child).Checked = false;
                }
            }
            OnFilterChanged();
        }
    }

    private Image DrawCheckbox(CheckBoxState state)
    {
        var validStates = new List<CheckBoxState>()
        {
            CheckBoxState.CheckedNormal,
            CheckBoxState.CheckedHot,
            CheckBoxState.CheckedPressed,
            CheckBoxState.UncheckedNormal,
            CheckBoxState.UncheckedHot,
            CheckBoxState.UncheckedPressed
        };
        // Only the six checked and unchecked states are accepted; any other CheckBoxState throws
        // an ArgumentException that lists the allowed values.
        if (!validStates.Any(x => x == state))
            throw new ArgumentException($"Invalid function argument! Should be:{Environment.NewLine}{string.Join(Environment.NewLine, validStates.Select(x => x.ToString()).ToArray())}");

        // Hot and pressed states look the same as normal: all unchecked states share one image and
        // all checked states share another.
        switch (state)
        {
            case CheckBoxState.UncheckedNormal:
            case CheckBoxState.UncheckedHot:
            case CheckBoxState.UncheckedPressed:
                {
                    return DrawUncheckedSquare(Color.White, Color.Black);
                }
            default:
                {
                    return DrawCheckedSquare(Color.White, Color.Black, Color.Black);
                }
        }

    }

    /// <summary>
    /// Draws a white filled circle with a black outline on a transparent DPI-scaled bitmap. The
    /// ellipse is inset by the stroke width so the outline stays inside the bitmap.
    /// </summary>
    private Image DrawUncheckedSquare(Color backColor, Color borderColor)
    {
        var size = ScaleToDeviceDPI(12);
        var result = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(result))
        {
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            var stroke = ScaleToDeviceDPI(1);
            using (var brush = new SolidBrush(backColor))
            {
                g.FillEllipse(brush, 0, 0, result.Width - stroke, result.Height - stroke);
            }

            using (var pen = new Pen(borderColor, stroke))
            {
                g.DrawEllipse(pen, 0, 0, result.Width - stroke, result.Height - stroke);
            }
        }

        return result;
    }

    /// <summary>
    /// Draws the same outlined circle and then a centred filled dot.
    /// </summary>
    private Image DrawCheckedSquare(Color backColor, Color borderColor, Color fillerColor)
    {
        var size = ScaleToDeviceDPI(12);
        var result = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
        using (var g = Graphics.FromImage(result))
        {
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            var stroke = ScaleToDeviceDPI(1);
            using (var brush = new SolidBrush(backColor))
            {
                g.FillEllipse(brush, 0, 0, result.Width - stroke, result.Height - stroke);
            }

            using (var pen = new Pen(borderColor, stroke))
            {
                g.DrawEllipse(pen, 0, 0, result.Width - stroke, result.Height - stroke);
            }

            using (var brush = new SolidBrush(fillerColor))
            {
                var fillerSize = ScaleToDeviceDPI(5);
                // Centres the dot inside the stroke-inset circle, rounding halves to even. Were
                // the scaled values 12, 5 and 1, the offset is (12-5-1)/2 = 3; were the stroke 2,
                // (12-5-2)/2 = 2.5 rounds to 2.
                var fillerOffset = (int)Math.Round((size - fillerSize - stroke) / 2.0, MidpointRounding.ToEven);
                g.FillEllipse(brush, fillerOffset, fillerOffset, fillerSize, fillerSize);
            }
        }

        return result;

    }

}

/// <summary>
/// A check button for one size choice that reports check changes as CheckStateChanged and draws its
/// box with images supplied by the enclosing PresetSizePanel.
/// </summary>
internal class SizeOption : CheckButtonElement
{

    private readonly TextElement body;
    public event EventHandler CheckStateChanged;

    internal SizeOption()
        : base()
    {
        this.HitTestable = true;
        // Sets the checkbox's position within the button, then gives its first child a style of
        // its own.
        this.CheckBoxIndex = 0;
        Style = new Style()
        {
            VerticalAlignment = Alignment.Center
        };
        this.Children[0].Style = new Style();
        body = this.GetTextElement(true);
        body.Style = new Style { FontPadding = true };

    }

    public string Label
    {
        get => body.Text;

        set => body.Text = value;
    }

    protected override void OnCheckedChanged()
    {
        base.OnCheckedChanged();
        CheckStateChanged?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Clicking an option that is already checked does nothing, so the user cannot uncheck the
    /// current size and one option stays selected.
    /// </summary>
    protected override void OnClick()
    {
        if (!this.Checked)
            base.OnClick();
    }

    /// <summary>
    /// Relies on being placed inside a PresetSizePanel, and all options share that panel's cached
    /// bitmaps.
    /// </summary>
    public override Image GetCheckboxImage(CheckBoxState state)
    {
        return (GetParentOfType(typeof(PresetSizePanel)) as PresetSizePanel).GetStateImage(state);
    }
}
