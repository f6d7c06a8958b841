/*
 * Implements the icon picker: IconSelectionView shows a tab for each icon kind, a size selector, a
 * preset-tag filter, a gallery and an editor, while IconSetView keeps editable copies of an icon
 * set. Each IconKindPage owns a tab radio button and lazily creates its gallery provider. Clicking
 * a tab raises SelectionChanged, which the view turns into SelectPage, and a chosen gallery icon
 * returns through IconSelected to the editor panel. Size and tag changes flow from the side panels
 * into the current page's width and key filters. RadioIconElement gives gallery items exclusive
 * checking and hover/checked borders, and FontIconFactory fits a symbol font to the requested icon
 * height.
 */
using C1.Framework;
using C1.Win.Ribbon;
using C1.Win.Ribbon.Localization;
using C1.Win.SuperTooltip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IServiceProvider = System.IServiceProvider;

internal class FontIconFactory : IconGalleryBase
{
    private const string SymbolFontName = "Segoe UI Symbol";

    /// <summary>
    /// Each pair is a display key and a single character code of the symbol font; CreateIcons turns
    /// every pair into one C1FontIcon, in this order.
    /// </summary>
    private static readonly KeyValuePair<string, string>[] Glyphs =
    {
        new KeyValuePair<string, string>("Skip Back", "\uE100"),
        new KeyValuePair<string, string>("Skip Ahead", "\uE101"),
        new KeyValuePair<string, string>("Play", "\uE102"),
        new KeyValuePair<string, string>("Pause", "\uE103"),
        new KeyValuePair<string, string>("Edit", "\uE104"),
        new KeyValuePair<string, string>("Save", "\uE105"),
        new KeyValuePair<string, string>("Delete", "\uE106"),
        new KeyValuePair<string, string>("Discard", "\uE107"),
        new KeyValuePair<string, string>("Remove", "\uE108"),
        new KeyValuePair<string, string>("Add", "\uE109"),
        new KeyValuePair<string, string>("No", "\uE10A"),
        new KeyValuePair<string, string>("Yes", "\uE10B")
    };

    public FontIconFactory(IconKindPage page) : base(page)
    {
    }

    /// <summary>
    /// Bisects the point size between 1 and 40 until the rendered Font.Height is within 0.05 of the
    /// target height; a target outside that range is returned unchanged as the size. Example with
    /// height 16: the first probe is 20.5, and if that font is taller than 16, upper becomes 20.5
    /// and the next probe is 10.75, halving the interval on each pass. Each probe font is disposed
    /// as soon as its height is read.
    /// </summary>
    private float GetFontSize(string fontName, float height)
    {
        float upper = 40f;
        float lower = 1f;
        float tolerance = 0.05f;
        if (upper < height || lower > height)
        {
            return height;
        }

        float fontSize = lower + (upper - lower) / 2f;
        float fontHeight = 0f;
        // fontHeight starts at 0, so the loop runs at least once, because height here is at least
        // 1.
        while (Math.Abs(fontHeight - height) > tolerance)
        {
            using (Font font = new Font(fontName, fontSize))
            {
                fontHeight = font.Height;
                if (fontHeight > height)
                {
                    upper = fontSize;
                }
                if (fontHeight < height)
                {
                    lower = fontSize;
                }
                fontSize = lower + (upper - lower) / 2f;
            }
        }
        return fontSize;
    }

    protected override List<C1Icon> CreateIcons(Size size)
    {
        List<C1Icon> icons = new List<C1Icon>();
        // The size is fitted once per call, and one Font instance is shared by every icon created
        // below.
        float fontSize = GetFontSize(SymbolFontName, size.Height);
        Font font = new Font(SymbolFontName, fontSize);
        foreach (KeyValuePair<string, string> glyph in Glyphs)
        {
            C1FontIcon icon = new C1FontIcon();
            icon.Key = glyph.Key;
            icon.Text = glyph.Value;
            icon.Font = font;
            icon.Size = size;
            icons.Add(icon);
        }
        return icons;
    }
}

/// <summary>
/// Gallery item that wraps one C1Icon in an IconElement child; its tooltip is the icon element's
/// key.
/// </summary>
internal class RadioIconElement : RadioButtonElement, IDisposable
{
    private readonly IconElement _iconElement;
    private readonly Style _checkedStyle;
    private readonly Style _hotStyle;
    private readonly C1Icon _icon;

    public RadioIconElement(C1Icon icon)
    {
        _icon = icon;
        // UpdateStyle copies the back brush and border brush of these two styles into the dynamic
        // style for the checked and hot states.
        _checkedStyle = new Style
        {
            ForeColor = Color.Black,
            Border = 1,
            BorderColor = Color.FromArgb(133, 145, 162)
        };
        _hotStyle = new Style
        {
            ForeColor = Color.Black,
            Border = 1,
            BorderColor = Color.FromArgb(0, 150, 204)
        };
        Style = new Style(this)
        {
            HorizontalAlignment = (Alignment)3,
            VerticalAlignment = (Alignment)3
        };
        _iconElement = IconElement.CreateElement(icon);
        Children.Add(_iconElement);
        ToolTipText = _iconElement.Key;
    }

    /// <summary>
    /// Disposes the element's own style and both state styles and detaches the icon child; the
    /// wrapped C1Icon itself is not disposed here.
    /// </summary>
    public void Dispose()
    {
        Style?.Dispose();
        _checkedStyle?.Dispose();
        _hotStyle?.Dispose();
        Children.Clear();
    }

    public C1Icon Icon => _icon;

    /// <summary>
    /// Checking an item unchecks every other RadioButtonElement found in all panels under the
    /// grandparent, so only this item stays checked across those panels. Unchecking triggers
    /// nothing extra.
    /// </summary>
    protected override void OnCheckedChanged()
    {
        base.OnCheckedChanged();
        if (Checked && Parent != null && Parent.Parent.HasChildren)
        {
            foreach (Element panel in Parent.Parent.Children)
            {
                foreach (Element child in panel.Children)
                {
                    RadioButtonElement radio = child as RadioButtonElement;
                    if (radio != null)
                    {
                        radio.Checked = ReferenceEquals(radio, this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only styles owned by a RadioIconElement are changed; others pass through untouched. The hot
    /// branch runs after the checked branch, so hover brushes win, and the checked border shows
    /// only when the item is not hovered. Returns true in every case.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle style, Element element)
    {
        if (!(style.Owner is RadioIconElement))
        {
            return true;
        }

        Style.HorizontalAlignment = (Alignment)3;
        Style.VerticalAlignment = (Alignment)3;
        Style.Cursor = Cursors.Hand;
        Style.ForeColor = Color.Black;
        style.ForeColor = Color.Black;
        if (Checked && !IsHot)
        {
            style.BackBrushProvider = _checkedStyle.BackBrushProvider;
            style.BorderBrush = _checkedStyle.BorderBrush;
            style.Border = 1;
        }
        if (IsHot)
        {
            Style.Cursor = Cursors.Hand;
            style.BackBrushProvider = _hotStyle.BackBrushProvider;
            style.BorderBrush = _hotStyle.BorderBrush;
            style.Border = 1;
        }
        return true;
    }
}

/// <summary>
/// Carries the icon picked in a gallery from IconKindPage.IconSelected to its listeners.
/// </summary>
internal class IconSelectedEventArgs : EventArgs
{
    private readonly C1Icon _icon;

    internal IconSelectedEventArgs(C1Icon icon)
    {
        _icon = icon;
    }

    internal C1Icon Icon => _icon;
}

/// <summary>
/// One icon kind in the picker: a tab radio button, plus a gallery provider that the subclass's
/// CreateProvider builds the first time Provider is read.
/// </summary>
internal abstract class IconKindPage : IDisposable
{
    private GalleryBase _provider;
    private readonly string _typeName;
    private readonly RadioButtonElement _radioElement;

    protected abstract GalleryBase CreateProvider();

    protected IconKindPage()
    {
        // The pressed style's accent back colour marks the checked tab; the normal and pressed
        // states use the same 12-point font and padding.
        _radioElement = new RadioButtonElement
        {
            Style = new Style
            {
                Font = new Font(Style.DefaultStyle.Font.FontFamily, 12f),
                Padding = new Thickness(20, 5),
                Pressed = new Style
                {
                    Font = new Font(Style.DefaultStyle.Font.FontFamily, 12f),
                    Padding = new Thickness(20, 5),
                    BackColor = Color.FromArgb(0, 122, 204),
                    ForeColor = Color.White
                }
            }
        };
        RadioElement.Click += OnRadioElementClick;
    }

    /// <summary>
    /// The provider is disposed only if it was created; subscribers of SelectionChanged and
    /// IconSelected are not removed.
    /// </summary>
    public void Dispose()
    {
        RadioElement.Click -= OnRadioElementClick;
        RadioElement.Style?.Dispose();
        RadioElement.Children.Clear();
        _provider?.Dispose();
    }

    public event EventHandler SelectionChanged;

    private void OnSelectionChanged()
    {
        SelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler<IconSelectedEventArgs> IconSelected;

    private void OnIconSelected(C1Icon icon)
    {
        IconSelected?.Invoke(this, new IconSelectedEventArgs(icon));
    }

    /// <summary>
    /// Internal entry that raises IconSelected with the given icon.
    /// </summary>
    internal void NotifyIconSelected(C1Icon icon)
    {
        OnIconSelected(icon);
    }

    /// <summary>
    /// A click raises SelectionChanged only when the radio ends up checked, so a click is reported
    /// as a tab switch.
    /// </summary>
    private void OnRadioElementClick(object sender, EventArgs e)
    {
        if (RadioElement.Checked)
        {
            OnSelectionChanged();
        }
    }

    public string Title
    {
        get { return RadioElement.Text; }
        set { RadioElement.Text = value; }
    }

    public virtual string TypeName => _typeName;

    public RadioButtonElement RadioElement => _radioElement;

    /// <summary>
    /// Created lazily and cached; GetTags, SetTags and SetWidth all go through this property, so
    /// calling any of them creates the provider.
    /// </summary>
    public GalleryBase Provider
    {
        get
        {
            if (_provider == null)
            {
                _provider = CreateProvider();
            }
            return _provider;
        }
    }

    internal IEnumerable<string> GetTags()
    {
        return Provider.GetVisibleKeys();
    }

    internal void SetTags(IEnumerable<string> tags)
    {
        Provider.SetKeyFilter(tags);
    }

    internal void SetWidth(int width)
    {
        Provider.SetWidthFilter(width);
    }
}

internal class BitmapIconKind : IconKindPage
{
    internal BitmapIconKind()
    {
        Title = DesignStrings.MiscStrings.Bitmap;
    }

    /// <summary>
    /// SelectPage passes this type name, together with Title, to the editor panel.
    /// </summary>
    public override string TypeName => "C1BitmapIcon";

    protected override GalleryBase CreateProvider()
    {
        return new BitmapIconFactory(this);
    }
}

internal class PathIconKind : IconKindPage
{
    internal PathIconKind()
    {
        Title = DesignStrings.MiscStrings.Path;
    }

    public override string TypeName => "C1PathIcon";

    protected override GalleryBase CreateProvider()
    {
        return new PathIconSource(this);
    }
}

internal class FontIconKind : IconKindPage
{
    internal FontIconKind()
    {
        Title = DesignStrings.MiscStrings.Font;
    }

    public override string TypeName => "C1FontIcon";

    protected override GalleryBase CreateProvider()
    {
        return new FontIconFactory(this);
    }
}

/// <summary>
/// Picker view laid out on a three-column grid; SelectPage swaps the current page's gallery panel
/// into the third column of the bottom row.
/// </summary>
internal class IconSelectionView : XView
{
    private readonly GridPanel _grid;
    private readonly RowPanel _tabsPanel;
    private readonly IconEditorPanel _editorPanel;
    private readonly IconPresetPanel _presetPanel;
    private readonly PresetSizePanel _sizePanel;
    private IconKindPage _currentPage;
    private List<IconKindPage> _pages;
    private readonly C1Icon _initialIcon;
    private readonly Size _iconSize;

    internal IconSelectionView(Size iconSize, C1Icon icon, IServiceProvider serviceProvider)
    {
        ShowToolTips = true;
        AutoSizeElement = AutoSizeElement.Both;
        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        ScrollBars = System.Windows.Forms.ScrollBars.None;
        _initialIcon = icon;
        _iconSize = iconSize;

        // Row 0 holds the tab strip spanning all three columns. Row 1 puts the size selector in
        // column 2. Row 2 holds the editor (column 0, 230 logical px), the preset tag panel
        // (column 1, 160) and the gallery (column 2). LogicalToDeviceUnits scales every height and
        // width.
        _grid = new GridPanel();
        _grid.Columns.Add();
        _grid.Columns.Add();
        _grid.Columns.Add();
        _grid.Rows.Add();
        _grid.Rows[0].Height = LogicalToDeviceUnits(31);
        _grid[0, 0].ColSpan = 3;
        _tabsPanel = new RowPanel();
        _grid[0, 0].Element = _tabsPanel;

        _grid.Rows.Add();
        _sizePanel = new PresetSizePanel();
        _grid.Rows[1].Height = LogicalToDeviceUnits(28);
        _grid[1, 2].Element = _sizePanel;
        _sizePanel.SizeChanged += OnPresetSizeChanged;

        _grid.Rows.Add();
        _editorPanel = new IconEditorPanel(serviceProvider);
        // A null initial icon leaves the editor empty.
        if (_initialIcon != null)
        {
            _editorPanel.ShowIcon(_initialIcon);
        }
        _grid.Columns[0].Width = LogicalToDeviceUnits(230);
        _grid[2, 0].RowSpan = 1;
        _grid[2, 0].Element = _editorPanel;

        _presetPanel = new IconPresetPanel();
        _presetPanel.FilterChanged2 += OnFilterChanged;
        _grid.Columns[1].Width = LogicalToDeviceUnits(160);
        _grid[2, 1].RowSpan = 1;
        _grid[2, 1].Element = _presetPanel;

        Element = _grid;
        // Order matters: the pages must exist before the first one (bitmap) is selected. The
        // preset size is applied last because OnPresetSizeChanged reads _currentPage, which only
        // SelectPage assigns.
        CreatePages();
        SelectPage(_pages[0]);
        CreateSuperTooltip();
        // Size.Empty means no size was given; only the width is passed to the size selector.
        if (iconSize != Size.Empty)
        {
            _sizePanel.SelectedSize = iconSize.Width;
        }
    }

    private void CreateSuperTooltip()
    {
        C1SuperTooltipBase superTooltip = new C1SuperTooltipBase
        {
            RoundedCorners = false,
            BackgroundGradient = BackgroundGradient.None
        };
        SuperTooltip = superTooltip;
    }

    private void CreatePages()
    {
        // Tabs appear in bitmap, path, font order, and _pages[0] is the page selected at start-up.
        _pages = new List<IconKindPage> { new BitmapIconKind(), new PathIconKind(), new FontIconKind() }.ToList();
        _pages.ForEach(page =>
        {
            page.SelectionChanged += OnPageSelectionChanged;
            page.IconSelected += OnIconSelected;
            // A non-empty size forces every provider to be created now so it can take the image
            // size; with the default size, each provider stays unbuilt until its page is first
            // used.
            if (IconSize != default(Size))
            {
                page.Provider.ImageSize = IconSize;
            }
        });
        foreach (IconKindPage page in _pages.ToArray())
        {
            _tabsPanel.Children.Add(page.RadioElement);
        }
    }

    /// <summary>
    /// Disposes the pages (and any providers they created) and the three side panels after the base
    /// view.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing)
        {
            _grid.Style?.Dispose();
            _pages.ForEach(page => page.Dispose());
            _editorPanel.Dispose();
            _presetPanel.Dispose();
            _sizePanel.Dispose();
        }
    }

    internal Size IconSize => _iconSize;

    internal C1Icon PreviewIcon => _editorPanel.Icon;

    /// <summary>
    /// A new width changes which keys the gallery shows, so the tag list is reloaded from the page
    /// right after the width filter is set.
    /// </summary>
    private void OnPresetSizeChanged(object sender, EventArgs e)
    {
        _currentPage.SetWidth(_sizePanel.SelectedSize);
        _presetPanel.SetPresets(_currentPage.GetTags());
    }

    /// <summary>
    /// Pushes the checked tags into the current page's key filter.
    /// </summary>
    private void OnFilterChanged(object sender, EventArgs e)
    {
        _currentPage.SetTags(_presetPanel.CheckedPresets);
    }

    private void OnIconSelected(object sender, IconSelectedEventArgs e)
    {
        _editorPanel.ShowIcon(e.Icon);
    }

    private void OnPageSelectionChanged(object sender, EventArgs e)
    {
        SelectPage(sender as IconKindPage);
    }

    /// <summary>
    /// Runs both at start-up and on a tab click. It checks the tab, reloads the tag list, swaps the
    /// gallery into cell [2,2] and tells the editor the kind's title and type name.
    /// </summary>
    private void SelectPage(IconKindPage page)
    {
        _currentPage = page;
        _currentPage.RadioElement.Checked = true;
        _presetPanel.SetPresets(_currentPage.GetTags());
        _grid[2, 2].Element = _currentPage.Provider.Panel;
        _editorPanel.SetNewIconKind(page.Title, page.TypeName);
    }
}

/// <summary>
/// Editable list of copies of an icon set; any change to the list raises Changed and repopulates
/// the list panel.
/// </summary>
internal class IconSetView : XView
{
    private readonly IconListPanel _listPanel;
    private IServiceProvider _serviceProvider;
    private readonly BindingList<IconEntry> _icons;

    internal IconSetView(IconSet iconSet, IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider;
        _icons = new BindingList<IconEntry>();
        BackColor = Color.White;
        AutoSizeElement = AutoSizeElement.Width;
        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        // Each icon is cloned through IconCloner, gets its images resolved, and is then wrapped in
        // an IconEntry.
        foreach (C1Icon icon in iconSet)
        {
            C1Icon clone = IconCloner.CloneIcon(icon);
            ResolveImages(clone);
            Icons.Add(new IconEntry(clone));
        }
        // Subscribed after the initial fill, so those adds raise no Changed event.
        Icons.ListChanged += OnIconsListChanged;
        _listPanel = new IconListPanel(this);
        _listPanel.Populate(Icons);
        Element = _listPanel;
    }

    /// <summary>
    /// Recurses into composite icons so bitmap icons nested at any depth get their Source restored;
    /// other icon kinds are left as they are.
    /// </summary>
    private static void ResolveImages(C1Icon icon)
    {
        C1BitmapIcon bitmapIcon = icon as C1BitmapIcon;
        if (bitmapIcon != null)
        {
            ResolveBitmapSource(bitmapIcon);
            return;
        }

        C1CompositeIcon compositeIcon = icon as C1CompositeIcon;
        if (compositeIcon == null)
        {
            return;
        }
        foreach (C1Icon child in compositeIcon.Icons)
        {
            ResolveImages(child);
        }
    }

    /// <summary>
    /// Fills a missing Source from the image-list name, but only when the name is non-empty and Key
    /// is set. The three preset names match those set by BitmapIconFactory and pass the icon's
    /// width to pick the preset size; any other name leaves Source null.
    /// </summary>
    private static void ResolveBitmapSource(C1BitmapIcon icon)
    {
        if (icon.ImageList != null && icon.Source == null && icon.ImageList.ToString().Length > 0 && icon.Key != null)
        {
            switch (icon.ImageList.ToString())
            {
                case "DefaultImage":
                    icon.Source = ImageUtil.DefaultImage;
                    break;
                case "DefaultLargeImage":
                    icon.Source = ImageUtil.DefaultLargeImage;
                    break;
                case "Preset_LargeImages":
                case "Preset_MediumImages":
                case "Preset_SmallImages":
                    icon.Source = PresetImageManager.GetImage(icon.Size.Width, icon.Key, icon.ImageIndex, false);
                    break;
            }
        }
    }

    internal IServiceProvider ServiceProvider
    {
        get { return _serviceProvider; }
        private set { _serviceProvider = value; }
    }

    internal BindingList<IconEntry> Icons => _icons;

    public event EventHandler Changed;

    /// <summary>
    /// Changed is raised before the panel is rebuilt from the whole list.
    /// </summary>
    private void OnIconsListChanged(object sender, ListChangedEventArgs e)
    {
        Changed?.Invoke(this, EventArgs.Empty);
        _listPanel.Populate(Icons);
    }

    /// <summary>
    /// Each access builds a new icon, so every caller gets its own instance.
    /// </summary>
    internal static C1PathIcon NoneIcon
    {
        get
        {
            C1PathIcon icon = new C1PathIcon("None")
            {
                Data = "M12 11.293l10.293-10.293.707.707-10.293 10.293 10.293 10.293-.707.707-10.293-10.293-10.293 10.293-.707-.707 10.293-10.293-10.293-10.293.707-.707 10.293 10.293z"
            };
            icon.ViewBox = new Rectangle(0, 0, 24, 24);
            icon.Color = Color.FromArgb(133, 145, 162);
            icon.Size = new Size(90, 90);
            return icon;
        }
    }

    /// <summary>
    /// Also rebuilt on each access: the path uses a 24 by 24 view box and is drawn with smoothing,
    /// and unlike NoneIcon it keeps the default colour and size.
    /// </summary>
    internal static C1PathIcon ResetIcon
    {
        get
        {
            C1PathIcon icon = new C1PathIcon("Reset")
            {
                Data = "M23 12c0 1.042-.154 2.045-.425 3h-2.101c.335-.94.526-1.947.526-3 0-4.962-4.037-9-9-9-1.706 0-3.296.484-4.654 1.314l1.857 2.686h-6.994l2.152-7 1.85 2.673c1.683-1.049 3.658-1.673 5.789-1.673 6.074 0 11 4.925 11 11zm-6.354 7.692c-1.357.826-2.944 1.308-4.646 1.308-4.963 0-9-4.038-9-9 0-1.053.191-2.06.525-3h-2.1c-.271.955-.425 1.958-.425 3 0 6.075 4.925 11 11 11 2.127 0 4.099-.621 5.780-1.667l1.853 2.667 2.152-6.989h-6.994l1.855 2.681zm-.646-5.108l-2.592-2.594 2.592-2.587-1.416-1.403-2.591 2.589-2.588-2.589-1.405 1.405 2.593 2.598-2.593 2.592 1.405 1.405 2.601-2.596 2.591 2.596 1.403-1.416z"
            };
            icon.ViewBox = new Rectangle(0, 0, 24, 24);
            icon.AllowSmoothing = true;
            return icon;
        }
    }
}
