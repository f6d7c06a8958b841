// Written from its callers (C1RadialMenu creates it and handles its events; its Draw, Events and Blend parts read
// these fields): the state and the constructor of the radial menu's window, which stand in no part.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Styles.RadialMenu;
using TooltipPlacementMode = C1.Win.CalviNix.RadialMenu.TooltipPlacementMode;
using Element = C1.Framework.Element;

internal partial class RadialMenuControl
{
    #region Fields

    private static readonly StringFormat _centerAlignText;

    private readonly ITooltipHandler _coreMenu;
    private readonly C1.Win.C1SuperTooltip.C1SuperTooltip _toolTip = new C1.Win.C1SuperTooltip.C1SuperTooltip();
    private IRadialMenuItem _popup;
    private RadialMenuStyle _style;

    // geometry: the center (screen or anchor client coordinates), the radii and the margins around the circle
    private Point _centerPoint;
    private Point _customPoint;
    private int _childRadius;
    private int _buttonRadius;
    private int _childButtonRadius;
    private int _margin;
    private int _itemWidth;
    private int _itemCount;
    private float _wheelAngle;
    private Padding _iconRect = Padding.Empty;

    // state
    private bool _subPopupOpened;
    private bool _animating;
    private bool _animationEnabled = true;
    private bool _expandOnClick;
    private bool _isHovered;
    private bool _isPressed;
    private int _hotTrackedItemIndex = -1;
    private PartHitTest _hotTrackedTarget;

    // placement and tooltips
    private PlacementType _placementTarget = PlacementType.UsePlacementPoint;
    private Control _placementSource;
    private Cursor _cursor;
    private TooltipPosition _tooltipPosition;
    private TooltipPlacementMode _placementMode = TooltipPlacementMode.Default;
    private Element _customElement;
    private int _tooltipPlacementMarginX;
    private int _tooltipPlacementMarginY;

    #endregion

    /// <summary>
    /// Creates the window of a menu and shows it around the given center point.
    /// </summary>
    /// <param name="coreMenu">The component that handles item clicks and custom tooltip placement.</param>
    /// <param name="rootItem">The menu shown first.</param>
    /// <param name="themeProvider">The theme the menu is drawn with.</param>
    /// <param name="form">The form that owns the window.</param>
    /// <param name="autoHide">Whether the window is topmost and closes on a click outside it.</param>
    /// <param name="center">The center of the menu.</param>
    /// <param name="radius">The radius of the open menu.</param>
    internal RadialMenuControl(ITooltipHandler coreMenu, IRadialMenuItem rootItem, RadialMenuThemeProvider themeProvider,
        Form form, bool autoHide, Point center, int radius)
        : base(form, new Rectangle(center.X - radius, center.Y - radius, radius * 2 + 1, radius * 2 + 1), autoHide)
    {
        _coreMenu = coreMenu;
        _popup = rootItem;
        _childRadius = radius;
        _centerPoint = center;
        ShowToolTips = true;
        if (themeProvider != null)
            ApplyStyle(themeProvider.CurrentTheme);
        UpdateCustomPoint();
    }

    /// <summary>
    /// Occurs before the menu opens or closes; a handler can cancel.
    /// </summary>
    public event CancelEventHandler ExpandedStateChanging;

    /// <summary>
    /// Occurs after the menu opened or closed.
    /// </summary>
    public event EventHandler ExpandedStateChanged;

    /// <summary>
    /// Gets or sets whether the items show their tooltips.
    /// </summary>
    public bool ShowToolTips { get; set; }

    /// <summary>
    /// Gets or sets the super tooltip that shows the items' tooltips; the menu's own tooltip is used without it.
    /// </summary>
    public C1SuperTooltipBase SuperTooltip { get; set; }
}
