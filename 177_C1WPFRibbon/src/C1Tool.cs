using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using C1.WPF.Menu;
using C1.WPF.Core;
using C1.Util.Licensing;
using System.Windows.Markup;
using C1.CodeGeneration;
using System.Runtime.CompilerServices;

namespace C1.WPF.Ribbon
{
  /// <summary>
  /// Base class for all <b>C1Tool</b> UI elements.
  /// </summary>
  /// <remarks>
  /// This class cannot be instantiated directly. Use the specific controls that derive from
  /// this class like
  /// <see cref="C1.WPF.Ribbon.C1StackPanelTool"/>,
  /// <see cref="C1.WPF.Ribbon.C1SelectTool"/> or
  /// <see cref="C1.WPF.Ribbon.C1GalleryTool"/> .
  /// </remarks>
  [C1Control()]
  [TemplateVisualState(Name = "Horizontal", GroupName = "OrientationStates")]
  [TemplateVisualState(Name = "Vertical", GroupName = "OrientationStates")]
  [C1VisualState(Name = "Horizontal", GroupName = "Orientation", Condition = "Orientation == Orientation.Horizontal")]
  [C1VisualState(Name = "Vertical", GroupName = "Orientation")]
  public abstract class C1Tool : C1.WPF.Core.C1View
  {
    /// <summary>
    /// Gets a value indicating whether the tool is editable.
    /// </summary>
    public virtual bool IsEditable { get { return false; } }

    /// <summary>
    /// Gets the template settings for this tool.
    /// </summary>
    public ToolTemplateSettings TemplateSettings { get; } = new ToolTemplateSettings();

    /// <summary>
    /// Gets or sets the visibility inherited from the group or ribbon.
    /// </summary>
    /// <remarks>This is set by the group when added to it.</remarks>
    private Visibility InheritedLabelVisibility { get; set; }

    private bool IsUIInitialized { get; set; }

    private void UpdateToolTip()
    {
      // Description wins over Label. Only null falls through to the next value, so an empty
      // Description gives an empty base text. Example: Description null, Label "Copy", HotKey
      // "Ctrl+C" gives "Copy (Ctrl+C)".
      string toolTip = Description ?? Label ?? "";
      if (!string.IsNullOrEmpty(HotKey))
        toolTip += " (" + HotKey + ")";

      // When the text ends up empty no tooltip is set, and any tooltip already on the element
      // stays as it was.
      if (!string.IsNullOrEmpty(toolTip))
        System.Windows.Controls.ToolTipService.SetToolTip(this, toolTip);
    }

    /// <summary>
    /// Called by the containing group. The label visibility depends on this value, so the template
    /// settings are recomputed at once.
    /// </summary>
    internal void SetInheritedLabelVisibility(Visibility inheritedLabelVisibility)
    {
      this.InheritedLabelVisibility = inheritedLabelVisibility;
      UpdateTemplateSettings();
    }

    private void UpdateTemplateSettings()
    {
      // The template closest to the requested size is tried first, then the others. Sizes above 24
      // prefer the large template, 13 to 24 the normal one, and 12 or less the small one. Example:
      // IconSize 32 tries Large, then normal, then Small; the default 24 tries the normal template
      // first.
      if (this.IconSize > 24)
        this.TemplateSettings.IconTemplate = this.LargeIconTemplate ?? this.IconTemplate ?? this.SmallIconTemplate;
      else if (this.IconSize > 12)
        this.TemplateSettings.IconTemplate = this.IconTemplate ?? this.LargeIconTemplate ?? this.SmallIconTemplate;
      else
        this.TemplateSettings.IconTemplate = this.SmallIconTemplate ?? this.IconTemplate ?? this.LargeIconTemplate;

      // A whitespace-only Label counts as missing, so the Description is displayed instead.
      TemplateSettings.Label = !string.IsNullOrWhiteSpace(this.Label) ? this.Label : this.Description;
      // No displayable text always collapses the label, whatever LabelVisibility says. Inherited
      // uses the value a container passed in. Before any container sets it, that value is
      // Visibility's default, Visible.
      TemplateSettings.LabelVisibility = string.IsNullOrWhiteSpace(TemplateSettings.Label) ? Visibility.Collapsed :
        (LabelVisibility == ToolLabelVisibility.Inherited ? this.InheritedLabelVisibility :
         (LabelVisibility == ToolLabelVisibility.Collapsed ? Visibility.Collapsed : Visibility.Visible));
    }

    /// <summary>
    /// Activates the underlying command or action of this <see cref="C1Tool"/>
    /// </summary>
    /// <param name="parameter">Value to be passed to the underlying command as a parameter for its activation</param>
    protected internal virtual void Execute(object parameter = null)
    {
    }

    /// <summary>
    /// Updates the tool label to be consistent with the data the tool is bound to.
    /// </summary>
    public virtual void UpdateLabel()
    {
    }

#region DP
    [C1DependencyProperty(OnChangedCallback = "UpdateTemplateSettings")]
    private C1IconTemplate _smallIconTemplate;
    [C1DependencyProperty(OnChangedCallback = "UpdateTemplateSettings")]
    private C1IconTemplate _iconTemplate;
    [C1DependencyProperty(OnChangedCallback = "UpdateTemplateSettings")]
    private C1IconTemplate _largeIconTemplate;
    [C1DependencyProperty]
    private string _label;
    [C1DependencyProperty]
    private string _description;
    [C1DependencyProperty]
    private string _hotKey;
    [C1DependencyProperty(OnChangedCallback = "UpdateTemplateSettings")]
    private ToolLabelVisibility _labelVisibility;
    [C1DependencyProperty]
    private System.Windows.Controls.Orientation _orientation;
    [C1DependencyProperty]
    private BorderAlignment _borderAlignment;
    [C1DependencyProperty]
    private Brush _mouseOverBrush;
    [C1DependencyProperty]
    private Brush _pressedBrush;
    [C1DependencyProperty]
    private Brush _focusBrush;

    /// <summary>
    /// Identifies the <see cref="SmallIconTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty SmallIconTemplateProperty = DependencyPropertyEx.Register<C1Tool, C1IconTemplate>("SmallIconTemplate", null, null, (c, o, n) => c.UpdateTemplateSettings());

    /// <summary>
    /// Identifies the <see cref="IconTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IconTemplateProperty = DependencyPropertyEx.Register<C1Tool, C1IconTemplate>("IconTemplate", null, null, (c, o, n) => c.UpdateTemplateSettings());

    /// <summary>
    /// Identifies the <see cref="LargeIconTemplate"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LargeIconTemplateProperty = DependencyPropertyEx.Register<C1Tool, C1IconTemplate>("LargeIconTemplate", null, null, (c, o, n) => c.UpdateTemplateSettings());

    /// <summary>
    /// Identifies the <see cref="Label"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyPropertyEx.Register<C1Tool, string>("Label", null, null, (c, o, n) => c.OnLabelChanged());

    /// <summary>
    /// Identifies the <see cref="Description"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty DescriptionProperty = DependencyPropertyEx.Register<C1Tool, string>("Description", null, null, (c, o, n) => c.OnDescriptionChanged());

    /// <summary>
    /// Identifies the <see cref="HotKey"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty HotKeyProperty = DependencyPropertyEx.Register<C1Tool, string>("HotKey", null, null, (c, o, n) => c.OnHotKeyChanged());

    /// <summary>
    /// Identifies the <see cref="LabelVisibility"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty LabelVisibilityProperty = DependencyPropertyEx.Register<C1Tool, ToolLabelVisibility>("LabelVisibility", ToolLabelVisibility.Inherited, null, (c, o, n) => c.UpdateTemplateSettings());

    /// <summary>
    /// Identifies the <see cref="IconSize"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IconSizeProperty = DependencyPropertyEx.Register<C1Tool, double>("IconSize", 24d, null, (c, o, n) => c.UpdateTemplateSettings());
    [C1DependencyProperty(OnChangedCallback = "UpdateTemplateSettings")]
    private double _iconSize = 24d;

    /// <summary>
    /// Identifies the <see cref="Orientation"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty = DependencyPropertyEx.Register<C1Tool, System.Windows.Controls.Orientation>("Orientation", System.Windows.Controls.Orientation.Horizontal, null, (c, o, n) => c.OnOrientationChanged());

    /// <summary>
    /// Identifies the <see cref="BorderAlignment"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty BorderAlignmentProperty = DependencyPropertyEx.Register<C1Tool, BorderAlignment>("BorderAlignment", BorderAlignment.None, null, (c, o, n) => { });

    /// <summary>
    /// Identifies the <see cref="MouseOverBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MouseOverBrushProperty = DependencyPropertyEx.Register<C1Tool, Brush>("MouseOverBrush", null, null, (c, o, n) => { });

    /// <summary>
    /// Identifies the <see cref="PressedBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty PressedBrushProperty = DependencyPropertyEx.Register<C1Tool, Brush>("PressedBrush", null, null, (c, o, n) => { });

    /// <summary>
    /// Identifies the <see cref="FocusBrush"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty FocusBrushProperty = DependencyPropertyEx.Register<C1Tool, Brush>("FocusBrush", null, null, (c, o, n) => { });
#endregion DP

    static C1Tool()
    {
      // Points the default style lookup at this class's theme style.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Tool), new System.Windows.FrameworkPropertyMetadata(typeof(C1Tool)));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1Tool"/> class.
    /// </summary>
    public C1Tool()
    {
      // Runs on every construction, including derived tools.
      C1.Util.Licensing.LicenseHelper.Validate(typeof(C1Tool), this);
    }

    /// <summary>
    /// Overrides the parent OnApplyTemplate event.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      // The flag is set before the visual state and tooltip are applied; Dispose clears it.
      this.IsUIInitialized = true;
      // The first state is applied without transitions. Later orientation changes go through
      // OnOrientationChanged with transitions on.
      ChangeVisualStateOrientation(false);
      InitializeUI();
    }

    /// <summary>
    /// Overrides the parent Dispose(bool disposing) function.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Only the first dispose clears the flag; the base Dispose is still called every time.
      if (!IsDisposed)
      {
        if (disposing && this.IsUIInitialized)
        {
          this.IsUIInitialized = false;
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeUI()
    {
      UpdateToolTip();
    }
    #region basic

    /// <summary>
    /// Gets or sets the small tool's icon template. 
    /// </summary>
    public C1IconTemplate SmallIconTemplate { get { return (C1IconTemplate)GetValue(SmallIconTemplateProperty); } set { SetValue(SmallIconTemplateProperty, value); } }

    /// <summary>
    /// Gets or sets the tool's icon template (the size of the images provided in the built-in themes is 20x20).
    /// </summary>
    public C1IconTemplate IconTemplate { get { return (C1IconTemplate)GetValue(IconTemplateProperty); } set { SetValue(IconTemplateProperty, value); } }

    /// <summary>
    /// Gets or sets the large tool's icon template.
    /// </summary>
    public C1IconTemplate LargeIconTemplate { get { return (C1IconTemplate)GetValue(LargeIconTemplateProperty); } set { SetValue(LargeIconTemplateProperty, value); } }

    /// <summary>
    /// Gets or sets the tool's text label.
    /// </summary>
    public string Label { get { return (string)GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }
    /// <summary>
    /// A label change affects both the tooltip fallback and the displayed label text.
    /// </summary>
    private void OnLabelChanged()
    {
      UpdateToolTip();
      UpdateTemplateSettings();
    }

    /// <summary>
    /// Gets or sets the tool's description (shown in tooltip, for example).
    /// </summary>
    public string Description { get { return (string)GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }
    /// <summary>
    /// A description change affects both the tooltip and the displayed label text, which falls
    /// back to the description.
    /// </summary>
    private void OnDescriptionChanged()
    {
      UpdateToolTip();
      UpdateTemplateSettings();
    }

    /// <summary>
    /// Gets or sets the tool's hot key/shortcut (shown in tooltip and menu items).
    /// </summary>
    public string HotKey { get { return (string)GetValue(HotKeyProperty); } set { SetValue(HotKeyProperty, value); } }
    private void OnHotKeyChanged()
    {
      UpdateToolTip();
    }

    /// <summary>
    /// Gets or sets the visibility of the tool's label.
    /// </summary>
    public ToolLabelVisibility LabelVisibility { get { return (ToolLabelVisibility)GetValue(LabelVisibilityProperty); } set { SetValue(LabelVisibilityProperty, value); } }

    /// <summary>
    /// Gets or sets the size of the tool's icon.
    /// </summary>
    public double IconSize { get { return (double)GetValue(IconSizeProperty); } set { SetValue(IconSizeProperty, value); } }

    /// <summary>
    /// Gets or sets the tool's label orientation in relation to the tool's icon. It can be either horizontal or vertical. The actual behavior depends on the tool's type.
    /// </summary>
    public System.Windows.Controls.Orientation Orientation { get { return (System.Windows.Controls.Orientation)GetValue(OrientationProperty); } set { SetValue(OrientationProperty, value); } }
    private void OnOrientationChanged()
    {
      ChangeVisualStateOrientation(true);
    }

    /// <summary>
    /// Gets or sets the way the tool's border is aligned (Top, Bottom, Left, Center, Right, All, etc.)
    /// </summary>
    public BorderAlignment BorderAlignment { get { return (BorderAlignment)GetValue(BorderAlignmentProperty); } set { SetValue(BorderAlignmentProperty, value); } }

    /// <summary>
    /// Gets or sets a brush that describes the background when the mouse is over the tool.
    /// </summary>
    public Brush MouseOverBrush { get { return (Brush)GetValue(MouseOverBrushProperty); } set { SetValue(MouseOverBrushProperty, value); } }

    /// <summary>
    /// Gets or sets a brush that describes the background when the tool is pressed.
    /// </summary>
    public Brush PressedBrush { get { return (Brush)GetValue(PressedBrushProperty); } set { SetValue(PressedBrushProperty, value); } }

    /// <summary>
    /// Gets or sets a brush that describes the tool's background when it has focus.
    /// </summary>
    public Brush FocusBrush { get { return (Brush)GetValue(FocusBrushProperty); } set { SetValue(FocusBrushProperty, value); } }
    #endregion

    /// <summary>
    /// Change the VisualState of the item according to the orientation.
    /// </summary>
    /// <param name="useTransitions">
    /// Indicating whether to use transitions.
    /// </param>
    protected void ChangeVisualStateOrientation(bool useTransitions)
    {
      // Any value other than Horizontal selects the Vertical state.
      if (Orientation == Orientation.Horizontal)
      {
        VisualStateManagerEx.GoToState(this, "Horizontal",useTransitions);
      }
      else
      {
        VisualStateManagerEx.GoToState(this, "Vertical",useTransitions);
      }
    }
  }

  /// <summary>
  /// Represents the values a tool's template displays.
  /// </summary>
  public class ToolTemplateSettings : INotifyPropertyChanged
  {
    /// <summary>
    /// The setters below raise PropertyChanged only when the value actually changes, and they are
    /// internal, so a template can read these values but not set them.
    /// </summary>
    private C1IconTemplate _iconTemplate;
    private string _contentString;
    private Visibility _labelVisibility;

    /// <summary>
    /// Gets the icon template.
    /// </summary>
    public C1IconTemplate IconTemplate { get { return _iconTemplate; } internal set { if (_iconTemplate != value) { _iconTemplate = value; OnPropertyChanged(); } } }

    /// <summary>
    /// Gets the label to display on the tool.
    /// </summary>
    public string Label { get { return _contentString; } internal set { if (_contentString != value) { _contentString = value; OnPropertyChanged(); } } }

    /// <summary>
    /// Gets the visibility of the tool's label.
    /// </summary>
    public Visibility LabelVisibility { get { return _labelVisibility; } internal set { if (_labelVisibility != value) { _labelVisibility = value; OnPropertyChanged(); } } }

    /// <summary>
    /// Occurs when the value of a property changes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the PropertyChanged event.
    /// </summary>
    /// <param name="propertyName">The name of the property that changed.</param>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // With no subscribers nothing is raised.
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolTemplateSettings"/> class.
    /// </summary>
    public ToolTemplateSettings() : base()
    {
    }
  }

  /// <summary>
  /// An internal list used in a MenuItem.
  /// </summary>
  public class ToolMenuList : C1MenuList
  {
    /// <summary>
    /// State shared between the container overrides for the item currently being generated.
    /// </summary>
    bool isSeparator, isDropDown;

    /// <summary>
    /// WPF calls this for an item just before GetContainerForItemOverride, so the two flags set
    /// here carry the item's kind into that call. The drop-down test matches the exact type, so a
    /// type derived from C1DropDownTool does not count as a drop-down here.
    /// </summary>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      isSeparator = item is C1ToolSeparator;
      isDropDown = item.GetType() == typeof(C1DropDownTool);
      if(isSeparator)
      {
        // Returning false makes a separator tool get its own C1MenuSeparator container rather than
        // standing in the menu itself.
        return false;
      }
      return base.IsItemItsOwnContainerOverride(item);
    }

    /// <summary>
    /// Reads the flags left by the preceding IsItemItsOwnContainerOverride call; no item is passed
    /// to this method.
    /// </summary>
    protected override DependencyObject GetContainerForItemOverride()
    {
      if (isSeparator)
      {
        return new C1MenuSeparator();
      }

      if (isDropDown)
      {
        return new DropDownToolMenuItem();
      }

      return new ToolMenuItem();
    }

    /// <summary>
    /// Prepares an object to be an element to add to a list of menu items.
    /// </summary>
    /// <param name="element">An element to use as a new menu item.</param>
    /// <param name="item">The object to process.</param>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      // The base preparation runs first; the tool-specific settings below then override what it
      // set.
      base.PrepareContainerForItemOverride(element, item);

      var menuItem = element as ToolMenuItem;
      var tool = item as C1Tool;
      // Separator containers and items that are not tools are left as the base prepared them.
      if (menuItem != null && tool != null)
      {
        // The tool becomes a logical child of this list only when it has no parent yet.
        // ClearContainerForItemOverride removes it only when this list is its parent, so the two
        // calls stay paired.
        if (tool.Parent == null)
           base.AddLogicalChild(tool);

        menuItem.Tool = tool;

        var buttonTool = item as C1ButtonTool;
        if (buttonTool != null)
        {
          menuItem.Command = buttonTool.Command;
          menuItem.CommandParameter = buttonTool.CommandParameter;
        }

        var checkTool = item as C1ToggleButtonTool;
        if (checkTool != null)
        {
          menuItem.Command = checkTool.Command;
          menuItem.CommandParameter = checkTool.CommandParameter;

          menuItem.IsCheckable = true;
          // A null IsChecked (indeterminate) shows as unchecked in the menu.
          menuItem.IsChecked = checkTool.IsChecked.HasValue && checkTool.IsChecked.Value;
          // From here on the menu item follows the tool's later Checked and Unchecked events, so
          // toggling the tool elsewhere updates the check mark.
          checkTool.Unchecked += (s, e) => { menuItem.IsChecked = false; };
          checkTool.Checked += (s, e) => { menuItem.IsChecked = true; };
        }
        else
        {
          // Reset because containers can be reused for items of another kind.
          menuItem.IsCheckable = false;
          menuItem.IsChecked = false;
        }
        // Same fallback as the tool's own label: a null or whitespace Label yields the
        // Description.
        menuItem.Header = !string.IsNullOrWhiteSpace(tool.Label) ? tool.Label : tool.Description;
        menuItem.HotKey = tool.HotKey;

        menuItem.Icon = tool.IconTemplate?.CreateIcon();

        // if there's no label and no icon, put the icon template's content in the header
        if (menuItem.Header == null && menuItem.Icon == null && tool.IconTemplate != null)
        {
          var icon = new System.Windows.Controls.ContentControl();
          // Fixed 18x18 box so the icon content does not set the header's size.
          icon.Height = icon.Width = 18;
          icon.Content = tool.IconTemplate.LoadContent() as System.Windows.UIElement;
          menuItem.Header = icon;
        }

        // Tag holds the tool as well as Tool does, for code that reads Tag.
        menuItem.Tag = tool;

        // A menu tool gets a submenu built from its Tools. Otherwise drop-down and select tools
        // take their popup style by binding.
        C1MenuTool menuTool = tool as C1MenuTool;
        if (menuTool != null)
        {
          menuItem.ItemsSource = menuTool.Tools;
        }
        else
        {
          var dd = tool as C1DropDownTool;
          if (dd != null)
          {
            // The container for a C1DropDownTool item comes from GetContainerForItemOverride as a
            // DropDownToolMenuItem.
            var ddi = menuItem as DropDownToolMenuItem;
            if (ddi != null)
              ddi.ContentTemplate = dd.ContentTemplate;
            BindingEx.SetBinding(menuItem, C1MenuItem.PopupStyleProperty, dd, "PopupStyle", System.Windows.Data.BindingMode.Default, null, true);
          }
          else
          {
            var st = tool as C1SelectTool;
            if (st != null)
            {
              BindingEx.SetBinding(menuItem, C1MenuItem.PopupStyleProperty, st, "PopupStyle", System.Windows.Data.BindingMode.Default, null, false);
            }
          }
        }

        // This runs after the menu-tool branch, so for a select tool these item settings are the
        // final ones on the menu item.
        var sel = tool as C1SelectTool;
        if (sel != null)
        {
          menuItem.ItemsSource = sel.ItemsSource;
          menuItem.ItemConverter = sel.ItemConverter;
          menuItem.ItemTemplate = sel.ItemTemplate;
        }
      }
    }

    /// <summary>
    /// Clears the container for the item.
    /// </summary>
    /// <param name="element">The DependencyObject to clear.</param>
    /// <param name="item">The item to clear.</param>
    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      base.ClearContainerForItemOverride(element, item);

      var tool = item as C1Tool;
      if (tool?.Parent == this)
        base.RemoveLogicalChild(tool);
    }

    protected override void OnItemClick(SourcedEventArgs e)
    {
      // The base click handling runs before the tool is executed.
      base.OnItemClick(e);

      // Only ToolMenuItem sources are handled; other clicked items get just the base handling.
      var tmi = e.Source as C1.WPF.Ribbon.ToolMenuItem;
      if (tmi != null)
      {
        // A null Tool marks an item the menu built from a select tool's ItemsSource. Its parent
        // menu item holds the select tool, and the clicked header is passed to Execute as the
        // chosen value.
        if (tmi.Tool != null)
          tmi.Tool?.Execute();
        else
        {
          //built-in menu item to show select tokens, need to get select tool which is parent of tmi
          var t = tmi.ParentItem as ToolMenuItem;
          var st = t?.Tool as C1SelectTool;
          st?.Execute(tmi.Header);
        }
      }
    }
  }

  /// <summary>
  /// A menu item with the functionality to hold and execute a <see cref="C1Tool"/>
  /// </summary>
  public class ToolMenuItem : C1MenuItem
  {
    static ToolMenuItem()
    {
      // Gives the menu item its own default style rather than C1MenuItem's.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolMenuItem), new FrameworkPropertyMetadata(typeof(ToolMenuItem)));
    }

    /// <summary>
    /// Gets the <see cref="C1Tool"/> to be executed.
    /// </summary>
    public C1Tool Tool { get; internal set; }
  }

  /// <summary>
  /// Represents a menu item that hosts a drop down tool.
  /// </summary>
  public class DropDownToolMenuItem : ToolMenuItem
  {
    static DropDownToolMenuItem()
    {
      // Gives the drop-down item its own default style rather than ToolMenuItem's.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownToolMenuItem), new FrameworkPropertyMetadata(typeof(DropDownToolMenuItem)));
    }

    /// <summary>
    /// Gets or sets the content of this drop down tool.
    /// </summary>
    public object Content { get; set; }

    /// <summary>
    /// Gets or sets the ContentTemplate of this drop down tool.
    /// </summary>
    public DataTemplate ContentTemplate { get; set; }

    /// <summary>
    /// Gets a value indicating whether this drop down tool has content.
    /// </summary>
    public override bool HasContent => ContentTemplate != null;
  }

  /// <summary>
  /// Determines the width given to RibbonGroups inside a C1Ribbon top level tools control.
  /// </summary>
  public enum RibbonGroupWidthConstraint
  {
    /// <summary>
    /// Let the group display all the tools.
    /// </summary>
    Full,
    /// <summary>
    /// Let the group display a reduced number of tools.
    /// </summary>
    Reduced,
    /// <summary>
    /// Let the group display the least amount of tools (usually the icon and label for the first tool).
    /// </summary>
    Collapsed
  }

  /// <summary>
  /// Specifies the size of a <see cref="RibbonTool" />.
  /// </summary>
  public enum RibbonToolSize
  {
    /// <summary>
    /// The large tools are displayed in the top row of the tool. This value means the tool should occupy two rows height (can only be chosen when inside of a directly bound to a <see cref="RibbonGroup"/>.
    /// </summary>
    /// <remarks>If a <see cref="RibbonTool"/> is too small (the height of the group is only a row, for example), a large tool may be displayed as a small tool instead.</remarks>
    Large,
    /// <summary>
    /// The small tools are displayed in the bottom row of the tool.
    /// </summary>
    Small
  }

  /// <summary>
  /// Specifies how to display the text labels for a <see cref="C1Tool" />.
  /// </summary>
  public enum ToolLabelVisibility {
    /// <summary>
    /// Gets the label visibility from the containing element (ex:group, or ribbon).
    /// </summary>
    Inherited,
    /// <summary>
    /// Always show the label of the tool.
    /// </summary>
    Visible,
    /// <summary>
    /// The labels are never displayed.
    /// </summary>
    Collapsed
  }

  /// <summary>
  /// Defines the overflow behavior for C1ToolStrip
  /// </summary>
  public enum ToolStripOverflow
  {
    /// <summary>
    /// New line of tools.
    /// </summary>
    None,
    /// <summary>
    /// Display using a drop down arrow to show a list of tools.
    /// </summary>
    Menu,
  }
}
