using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.Foundation;

namespace C1.Xaml
{
  public partial class C1RadialMenu
  {
    /// <summary>
    /// Identifies the <see cref="CurrentItem"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register(
        name: "CurrentItem",
        propertyType: typeof(ItemsControl),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null, propertyChangedCallback: OnCurrentItemChanged));

    /// <summary>
    /// Identifies the <see cref="AutoCollapse"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AutoCollapseProperty = DependencyProperty.Register(
        name: "AutoCollapse",
        propertyType: typeof(bool),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: false, propertyChangedCallback: OnAutoCollapsePropertyChanged));

    /// <summary>
    /// Identifies the <see cref="ExpandAreaThickness"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ExpandAreaThicknessProperty = DependencyProperty.Register(
        name: "ExpandAreaThickness",
        propertyType: typeof(double),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: 25.0));

    /// <summary>
    /// Identifies the <see cref="AccentBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty AccentBrushProperty = DependencyProperty.Register(
        name: "AccentBrush",
        propertyType: typeof(Brush),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: null);


    /// <summary>
    /// Identifies the <see cref="Icon"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
        name: "Icon",
        propertyType: typeof(object),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: "A", propertyChangedCallback: OnIconPropertyChanged));

    /// <summary>
    /// Identifies the <see cref="ItemIconStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ItemIconStyleProperty = DependencyProperty.Register(
        name: "ItemIconStyle",
        propertyType: typeof(Style),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Identifies the <see cref="ColorItemStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColorItemStyleProperty = DependencyProperty.Register(
        name: "ColorItemStyle",
        propertyType: typeof(Style),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Identifies the <see cref="RadialSliderStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty RadialSliderStyleProperty = DependencyProperty.Register(
        name: "RadialSliderStyle",
        propertyType: typeof(Style),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Identifies the <see cref="NavigationButtonRelativeSize"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NavigationButtonRelativeSizeProperty = DependencyProperty.Register(
        name: "NavigationButtonRelativeSize",
        propertyType: typeof(double),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: 0.15));

    /// <summary>
    /// Identifies the <see cref="NavigationButtonStyle"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty NavigationButtonStyleProperty = DependencyProperty.Register(
        name: "NavigationButtonStyle",
        propertyType: typeof(Style),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Identifies the <see cref="Offset"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register(
        name: "Offset",
        propertyType: typeof(Point),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: default(Point), propertyChangedCallback: OnOffsetPropertyChanged));

    /// <summary>
    /// Identifies the <see cref="PlacementTarget"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PlacementTargetProperty = DependencyProperty.Register(
        name: "PlacementTarget",
        propertyType: typeof(FrameworkElement),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null, propertyChangedCallback: OnPlacementTargetPropertyChanged));

    /// <summary>
    /// Identifies the <see cref="ToolTipPlacement"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ToolTipPlacementProperty = DependencyProperty.Register(
        name: "ToolTipPlacement",
        propertyType: typeof(Windows.UI.Xaml.Controls.Primitives.PlacementMode),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: Windows.UI.Xaml.Controls.Primitives.PlacementMode.Top));

    /// <summary>
    /// Identifies the <see cref="ToolTipTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ToolTipTemplateProperty = DependencyProperty.Register(
        name: "ToolTipTemplate",
        propertyType: typeof(DataTemplate),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Identifies the <see cref="ShowToolTip"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ShowToolTipProperty = DependencyProperty.Register(
        name: "ShowToolTip",
        propertyType: typeof(bool),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: true));

    /// <summary>
    /// Identifies the <see cref="SectorCount"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SectorCountProperty = DependencyProperty.Register(
        name: "SectorCount",
        propertyType: typeof(int),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: -1));

    /// <summary>
    /// Identifies the <see cref="BackIcon"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty BackIconProperty = DependencyProperty.Register(
        name: "BackIcon",
        propertyType: typeof(object),
        ownerType: typeof(C1RadialMenu),
        typeMetadata: new PropertyMetadata(defaultValue: null));
  }
}
