/*
 * Declares the per-instance fields that hold the template parts and storyboards found when the
 * template is applied, plus the _isLoaded flag. The flag is true only after a template whose
 * required parts were all found, and code elsewhere checks it before touching the parts.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
  public partial class C1RadialMenu
  {
    internal bool _isLoaded;
    internal Popup _elementContextMenuPopup;
    internal C1RadialMenuItemsPresenter _elementCurrentItemPresenter;
    internal C1RadialColorItemsPresenter _elementColorPresenter;
    internal C1RadialSlider _elementRadialSlider;
    internal C1RadialBackgroundPresenter _elementCurrentItemRing;
    internal FrameworkElement _elementItemsContainer;
    internal Grid _elementMainPanel;
    internal Button _elementNavigationButton;
    internal Canvas _elementPositioningPanel;
    internal ToolTip _elementToolTip;
    /// <summary>
    /// Storyboard fields stay null when the template lacks them, and callers then switch visibility
    /// or opacity directly instead of animating.
    /// </summary>
    internal Storyboard _elementExpand;
    internal Storyboard _elementCollapse;
    internal Storyboard _elementSubmenuOpen;
    internal Storyboard _elementSubmenuClose;
    internal Storyboard _elementColorSubmenuOpen;
    internal Storyboard _elementColorSubmenuClose;
    internal Storyboard _elementRadialSliderOpen;
    internal Storyboard _elementRadialSliderClose;
  }
}
