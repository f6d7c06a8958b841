using System.Drawing;
using C1.Win.CalviNix.Styles.RadialMenu;

internal partial class RadialMenuControl : LayeredPopupWindow, C1.Win.C1SuperTooltip.ISupportSuperTooltip
{
    #region Public Properties

    /// <summary>
    /// Gets/sets the menu style.
    /// </summary>
    public RadialMenuStyle MenuStyle
    {
        get => _style;
        set => _style = value;
    }

    /// <summary>
    /// Gets the menu currently displayed.
    /// </summary>
    internal IRadialMenuItem CurrentMenu => _popup;

    #endregion //Public Properties

    #region Construction

    /// <summary>
    /// Initializes the shared text format.
    /// </summary>
    static RadialMenuControl()
    {
        _centerAlignText = new StringFormat();
        _centerAlignText.Alignment = StringAlignment.Center;
        _centerAlignText.LineAlignment = StringAlignment.Center;
        _centerAlignText.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
    }

    #endregion //Construction

    #region Methods

    /// <summary>
    /// Moves the center point along with the window.
    /// </summary>
    /// <param name="offsetX">Offset x.</param>
    /// <param name="offsetY">Offset y.</param>
    protected override void OnMoved(int offsetX, int offsetY)
    {
        _centerPoint.Offset(offsetX, offsetY);
    }

    #endregion //Methods
}
