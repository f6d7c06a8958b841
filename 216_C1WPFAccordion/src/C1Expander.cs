/*
 * Defines a header-plus-content control that switches between expanded and collapsed through a
 * templated toggle button, and drives four visual state groups from its properties. The static
 * constructor registers the dependency properties; only IsExpanded, ExpandDirection and
 * ExpandIconAlignment have non-empty change callbacks, and each one moves its matching visual
 * state group. OnApplyTemplate finds the ExpandButton part, sets every state group without
 * transitions and hooks up the button's Click. A click raises IsExpandedChanging so handlers can
 * cancel it before IsExpanded is written, and the IsExpanded callback copies the value back to the
 * button. Enabled, hover and focus changes re-evaluate the common state group, and Dispose unhooks
 * the button and releases the theme object.
 */
#nullable enable
using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Accordion
{
  [C1ControlAttribute(GenerateCommonApi = true)]
  [C1TemplatePartAttribute(Name = "ExpandButton", Type = typeof(ExpanderButton))]
  [C1VisualStateAttribute(Name = "IconLeft", GroupName = "IconAlignment", Condition = "ExpandIconAlignment == ExpanderIconAlignment.Left")]
  [C1VisualStateAttribute(Name = "IconRight", GroupName = "IconAlignment")]
  [C1VisualStateAttribute(Name = "Expanded", GroupName = "Expansion", Condition = "IsExpanded")]
  [C1VisualStateAttribute(Name = "Collapsed", GroupName = "Expansion")]
  [C1VisualStateAttribute(Name = "Up", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Up")]
  [C1VisualStateAttribute(Name = "Down", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Down")]
  [C1VisualStateAttribute(Name = "Left", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Left")]
  [C1VisualStateAttribute(Name = "Right", GroupName = "Direction", Condition = "ExpandDirection == ExpandDirection.Right")]
  [TemplatePart(Name = "ExpandButton", Type = typeof(ExpanderButton))]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Focused", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "IconLeft", GroupName = "IconAlignmentStates")]
  [TemplateVisualState(Name = "IconRight", GroupName = "IconAlignmentStates")]
  [TemplateVisualState(Name = "Expanded", GroupName = "ExpansionStates")]
  [TemplateVisualState(Name = "Collapsed", GroupName = "ExpansionStates")]
  [TemplateVisualState(Name = "Up", GroupName = "DirectionStates")]
  [TemplateVisualState(Name = "Down", GroupName = "DirectionStates")]
  [TemplateVisualState(Name = "Left", GroupName = "DirectionStates")]
  [TemplateVisualState(Name = "Right", GroupName = "DirectionStates")]
  public class C1Expander : ContentControl, IDependencyObject, IComponent, IDisposable
  {
    #region Ctors

    static C1Expander()
    {
      // The callback receives the control, the old value and the new value. The internal update
      // runs before IsExpandedChanged is raised, so handlers already see the new expansion state
      // and a button that matches it.
      IsExpandedProperty = DependencyPropertyEx.Register<C1Expander, bool>("IsExpanded", false, null, (c, o, n) =>
      {
        c.OnIsExpandedChanged(o, n);
        c.IsExpandedChanged?.Invoke(c, new PropertyChangedEventArgs<bool>() { OldValue = o, NewValue = n });
      }, false);
      // IsExpandable has no change handling. It is read only when the expand button is clicked, so
      // setting IsExpanded directly still works while it is false.
      IsExpandableProperty = DependencyPropertyEx.Register<C1Expander, bool>("IsExpandable", true, null, (c, o, n) => { }, false);
      ExpandDirectionProperty = DependencyPropertyEx.Register<C1Expander, ExpandDirection>("ExpandDirection", ExpandDirection.Down, null, (c, o, n) =>
      {
        c.OnExpandDirectionChanged();
      }, false);
      ExpandIconStyleProperty = DependencyPropertyEx.Register<C1Expander, Style?>("ExpandIconStyle", null, null, (c, o, n) => { }, false);
      ExpandIconTemplateProperty = DependencyPropertyEx.Register<C1Expander, C1IconTemplate>("ExpandIconTemplate", C1IconTemplate.ChevronDown, null, (c, o, n) => { }, false);
      HeaderProperty = DependencyPropertyEx.Register<C1Expander, object?>("Header", null, null, (c, o, n) => { }, false);
      HeaderTemplateProperty = DependencyPropertyEx.Register<C1Expander, DataTemplate?>("HeaderTemplate", null, null, (c, o, n) => { }, false);
      HeaderStyleProperty = DependencyPropertyEx.Register<C1Expander, Style?>("HeaderStyle", null, null, (c, o, n) => { }, false);
      ExpandIconAlignmentProperty = DependencyPropertyEx.Register<C1Expander, ExpanderIconAlignment>("ExpandIconAlignment", ExpanderIconAlignment.Right, null, (c, o, n) =>
      {
        c.OnExpandIconAlignmentChanged();
      }, false);
      CornerRadiusProperty = DependencyPropertyEx.Register<C1Expander, CornerRadius>("CornerRadius", default(CornerRadius), null, (c, o, n) => { }, false);
      MouseOverBrushProperty = DependencyPropertyEx.Register<C1Expander, Brush?>("MouseOverBrush", null, null, (c, o, n) => { }, false);
      FocusBrushProperty = DependencyPropertyEx.Register<C1Expander, Brush?>("FocusBrush", null, null, (c, o, n) => { }, false);
      DisabledBrushProperty = DependencyPropertyEx.Register<C1Expander, Brush?>("DisabledBrush", null, null, (c, o, n) => { }, false);
      ExpandedBackgroundProperty = DependencyPropertyEx.Register<C1Expander, Brush?>("ExpandedBackground", null, null, (c, o, n) => { }, false);

      // Makes WPF look up the default style keyed by C1Expander instead of the one inherited from
      // ContentControl.
      DefaultStyleKeyProperty.OverrideMetadata(typeof(C1Expander), new FrameworkPropertyMetadata(typeof(C1Expander)));
    }

    public C1Expander()
    {
      // Each instance gets its own theme object here, and Dispose disposes it and sets the
      // property to null.
      Theme = ThemeEx.ForContext(this);

      LicenseHelper.Validate(typeof(C1Expander), this);

      // Enabled, hover and focus changes all go through ChangeVisualStateCommon, which picks a
      // single CommonStates state by priority.
      IsEnabledChanged += ((object s, DependencyPropertyChangedEventArgs e) => ChangeVisualStateCommon(true));

      MouseEnter += ((object s, MouseEventArgs e) => ChangeVisualStateCommon(true));
      MouseLeave += ((object s, MouseEventArgs e) => ChangeVisualStateCommon(true));

      // IsFocused must be updated before ChangeVisualStateCommon runs, because that method reads
      // it. GotFocus and LostFocus are routed events, so focus moving onto a descendant such as
      // the expand button also raises them here.
      GotFocus += ((object s, System.Windows.RoutedEventArgs e) =>
      {
        IsFocused = true;
        ChangeVisualStateCommon(true);
      });
      LostFocus += ((object s, RoutedEventArgs e) =>
      {
        IsFocused = false;
        ChangeVisualStateCommon(true);
      });

      InitializeModel();
    }
    #endregion
    public override void OnApplyTemplate()
    {
      // When a template is applied a second time, this removes the Click handler from the previous
      // button before the field is overwritten. Without it, the old part would keep calling
      // OnExpandButtonClick.
      if (IsUIInitialized)
      {
        FinalizeUI();
      }
      base.OnApplyTemplate();
      IsUIInitialized = true;

      // If the template has no part with this name, or the part is of another type, the field
      // becomes null and InitializeUI and FinalizeUI return early.
      _elementExpandButton = GetTemplateChild("ExpandButton") as ExpanderButton;

      // Passing false jumps each group straight to its current state, so a newly templated control
      // shows no transition animation.
      ChangeVisualStateCommon(false);
      ChangeVisualStateIconAlignment(false);
      ChangeVisualStateExpansion(false);
      ChangeVisualStateDirection(false);

      // This call comes last because it depends on the button part looked up above.
      InitializeUI();
    }

    #region Disposing

    public bool IsDisposed { get; private set; }

    public ISite? Site { get; set; }

    public event EventHandler? Disposed;

    // The template wiring is torn down only if it was set up. Then the theme is disposed and
    // cleared, and Disposed is raised. A second call skips the unhook and the theme step, because
    // the flag is already false and Theme is null, but it still raises Disposed.
    public void Dispose()
    {
      if (IsUIInitialized)
      {
        FinalizeUI();
        IsUIInitialized = false;
      }
      Theme?.Dispose();
      Theme = null;
      IsDisposed = true;

      Disposed?.Invoke(this, new EventArgs());
    }
    #endregion

    #region Fields
    // Holds the template part found by OnApplyTemplate. It stays null when the template has no
    // matching ExpanderButton.
    private ExpanderButton? _elementExpandButton;

    // These attributed fields start with the same values as the defaults registered in the static
    // constructor. The public properties read and write the dependency properties, not these
    // fields.
    [C1DependencyProperty(OnChangedNeedsValues = true, OnChangedEvent = true)]
    private bool _isExpanded = false;

    [C1DependencyProperty]
    private bool _isExpandable = true;

    [C1DependencyProperty]
    private ExpandDirection _expandDirection = ExpandDirection.Down;

    [C1DependencyProperty]
    private Style? _expandIconStyle;

    [C1DependencyProperty]
    private C1IconTemplate _expandIconTemplate = C1IconTemplate.ChevronDown;

    [C1DependencyProperty]
    private object? _header;

    [C1DependencyProperty]
    private DataTemplate? _headerTemplate;

    [C1DependencyProperty]
    private Style? _headerStyle;

    [C1DependencyProperty]
    private ExpanderIconAlignment _expandIconAlignment = ExpanderIconAlignment.Right;

    [C1DependencyProperty]
    private CornerRadius _cornerRadius;

    [C1DependencyProperty]
    private Brush? _mouseOverBrush;

    [C1DependencyProperty]
    private Brush? _focusBrush;

    [C1DependencyProperty]
    private Brush? _disabledBrush;

    [C1DependencyProperty]
    private Brush? _expandedBackground;

    public static readonly DependencyProperty IsExpandedProperty;
    public static readonly DependencyProperty IsExpandableProperty;
    public static readonly DependencyProperty ExpandDirectionProperty;
    public static readonly DependencyProperty ExpandIconStyleProperty;
    public static readonly DependencyProperty ExpandIconTemplateProperty;
    public static readonly DependencyProperty HeaderProperty;
    public static readonly DependencyProperty HeaderTemplateProperty;
    public static readonly DependencyProperty HeaderStyleProperty;
    public static readonly DependencyProperty ExpandIconAlignmentProperty;
    public static readonly DependencyProperty CornerRadiusProperty;
    public static readonly DependencyProperty MouseOverBrushProperty;
    public static readonly DependencyProperty FocusBrushProperty;
    public static readonly DependencyProperty DisabledBrushProperty;
    public static readonly DependencyProperty ExpandedBackgroundProperty;

    #endregion

    #region Initialization

    private void InitializeModel()
    {
    }

    // Copies the current IsExpanded to the button and turns off three-state mode, since
    // OnExpandButtonClick ignores a null IsChecked. It then attaches Click and applies the
    // icon-alignment state again.
    private void InitializeUI()
    {
      if (_elementExpandButton == null)
      {
        return;
      }
      _elementExpandButton.IsChecked = IsExpanded;
      _elementExpandButton.IsThreeState = false;
      _elementExpandButton.Click += OnExpandButtonClick;
      OnExpandIconAlignmentChanged();
    }

    // Only the Click handler is removed here; the field itself is replaced on the next
    // OnApplyTemplate.
    private void FinalizeUI()
    {
      if (_elementExpandButton == null)
      {
        return;
      }
      _elementExpandButton.Click -= OnExpandButtonClick;
    }

    #endregion

    /// <summary>
    /// Gets a value indicating whether the control has the focus.
    /// </summary>
    public new bool IsFocused { get; private set; }

    #region Header

    /// <summary>
    /// Gets or sets a custom object as the expanded header content. (Dependency property)
    /// </summary>
    public object? Header
    {
      get { return (object?)GetValue(HeaderProperty); }
      set { SetValue(HeaderProperty, value); }
    }
    #endregion

    #region IsExpanded

    /// <summary>
    /// Gets or sets a value indicating whether the item is in the expanded or collapsed state. (Dependency property)
    /// </summary>
    public bool IsExpanded
    {
      get { return (bool)GetValue(IsExpandedProperty); }
      set { SetValue(IsExpandedProperty, value); }
    }

    // Runs on every change of IsExpanded, whether it came from the button or from code, so the
    // button's checked state stays in line. After a click, the button already holds this value,
    // and the same value is written back.
    private void OnIsExpandedChanged(bool oldValue, bool newValue)
    {
      ChangeVisualStateExpansion(true);
      if (_elementExpandButton != null)
      {
        _elementExpandButton.IsChecked = IsExpanded;
      }
    }

    /// <summary>
    /// Occurs when the <see cref="IsExpanded"/> property is changed.
    /// </summary>
    public event EventHandler<PropertyChangedEventArgs<bool>>? IsExpandedChanged;

    /// <summary>
    /// Occurs before the <see cref="IsExpanded"/> property is changed.
    /// </summary>
    public event EventHandler<PropertyChangingEventArgs<bool>>? IsExpandedChanging;
    #endregion

    /// <summary>
    /// Gets or sets a value determining if this item is expandable or not. (Dependency property)
    /// </summary>
    public bool IsExpandable
    {
      get { return (bool)GetValue(IsExpandableProperty); }
      set { SetValue(IsExpandableProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the C1Expander expands
    /// horizontally or vertically.
    /// </summary>
    public ExpandDirection ExpandDirection
    {
      get { return (ExpandDirection)GetValue(ExpandDirectionProperty); }
      set { SetValue(ExpandDirectionProperty, value); }
    }

    private void OnExpandDirectionChanged()
    {
      ChangeVisualStateDirection(true);
    }

    /// <summary>
    /// Gets or sets the style used to customize the appearance of the expanding header. (Dependency property)
    /// </summary>
    public Style? ExpandIconStyle
    {
      get { return (Style?)GetValue(ExpandIconStyleProperty); }
      set { SetValue(ExpandIconStyleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the icon template to use for the expanding header. (Dependency property)
    /// </summary>
    public C1IconTemplate ExpandIconTemplate
    {
      get { return (C1IconTemplate)GetValue(ExpandIconTemplateProperty); }
      set { SetValue(ExpandIconTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the data template to use for the expanded header.
    /// </summary>
    public DataTemplate? HeaderTemplate
    {
      get { return (DataTemplate?)GetValue(HeaderTemplateProperty); }
      set { SetValue(HeaderTemplateProperty, value); }
    }

    /// <summary>
    /// Gets or sets the <see cref="Style"/> that is applied to the <see cref="C1Expander"/> header. (Dependency property)
    /// </summary>
    public Style? HeaderStyle
    {
      get { return (Style?)GetValue(HeaderStyleProperty); }
      set { SetValue(HeaderStyleProperty, value); }
    }

    /// <summary>
    /// Gets or sets the alignment of the expand icon in relation to the header. (Dependency property)
    /// </summary>
    /// <remarks>
    /// Defaults to <b>Right</b>.
    /// </remarks>
    public ExpanderIconAlignment ExpandIconAlignment
    {
      get { return (ExpanderIconAlignment)GetValue(ExpandIconAlignmentProperty); }
      set { SetValue(ExpandIconAlignmentProperty, value); }
    }

    private void OnExpandIconAlignmentChanged()
    {
      ChangeVisualStateIconAlignment(true);
    }

    /// <summary>
    /// Gets a rounded corner that can be applied to the visual state. Identifies visual areas of the UI. (Dependency property)
    /// </summary>
    public CornerRadius CornerRadius
    {
      get { return (CornerRadius)GetValue(CornerRadiusProperty); }
      set { SetValue(CornerRadiusProperty, value); }
    }

    #region Brushes

    /// <summary>
    /// The brush used when the mouse is over the control. (Dependency property)
    /// </summary>
    public Brush? MouseOverBrush
    {
      get { return (Brush?)GetValue(MouseOverBrushProperty); }
      set { SetValue(MouseOverBrushProperty, value); }
    }

    /// <summary>
    /// The brush used when the control has the focus. (Dependency property)
    /// </summary>
    public Brush? FocusBrush
    {
      get { return (Brush?)GetValue(FocusBrushProperty); }
      set { SetValue(FocusBrushProperty, value); }
    }

    /// <summary>
    /// The brush used when the control is disabled. (Dependency property)
    /// </summary>
    public Brush? DisabledBrush
    {
      get { return (Brush?)GetValue(DisabledBrushProperty); }
      set { SetValue(DisabledBrushProperty, value); }
    }

    /// <summary>
    /// The brush used for the expanded background. (Dependency property)
    /// </summary>
    public Brush? ExpandedBackground
    {
      get { return (Brush?)GetValue(ExpandedBackgroundProperty); }
      set { SetValue(ExpandedBackgroundProperty, value); }
    }
    #endregion

    #region VisualStates

    /// <summary>
    /// Manages the Common State group.
    /// </summary>
    protected void ChangeVisualStateCommon(bool useTransitions)
    {
      // The branch order sets the priority: Disabled beats Focused, and Focused beats MouseOver.
      // For example, an enabled, focused control under the mouse goes to Focused, and returns to
      // MouseOver only when LostFocus runs this method again.
      if (!IsEnabled)
      {
        VisualStateManagerEx.GoToState(this, "Disabled", useTransitions);
      }
      else
      if (IsFocused)
      {
        VisualStateManagerEx.GoToState(this, "Focused", useTransitions);
      }
      else
      if (IsMouseOver)
      {
        VisualStateManagerEx.GoToState(this, "MouseOver", useTransitions);
      }
      else
      {
        VisualStateManagerEx.GoToState(this, "Normal", useTransitions);
      }
    }

    /// <summary>
    /// Manages the IconAlignment State group.
    /// </summary>
    protected void ChangeVisualStateIconAlignment(bool useTransitions)
    {
      // Any value other than Left, Right included, selects IconRight.
      if (ExpandIconAlignment == ExpanderIconAlignment.Left)
      {
        VisualStateManagerEx.GoToState(this, "IconLeft", useTransitions);
      }
      else
      {
        VisualStateManagerEx.GoToState(this, "IconRight", useTransitions);
      }
    }

    /// <summary>
    /// Manages the Expansion State group.
    /// </summary>
    protected void ChangeVisualStateExpansion(bool useTransitions)
    {
      if (IsExpanded)
      {
        VisualStateManagerEx.GoToState(this, "Expanded", useTransitions);
      }
      else
      {
        VisualStateManagerEx.GoToState(this, "Collapsed", useTransitions);
      }
    }

    /// <summary>
    /// Manages the Direction State group.
    /// </summary>
    protected void ChangeVisualStateDirection(bool useTransitions)
    {
      // Each of the four ExpandDirection members has its own branch. A value outside them leaves
      // the group unchanged.
      if (ExpandDirection == ExpandDirection.Up)
      {
        VisualStateManagerEx.GoToState(this, "Up", useTransitions);
      }
      else
      if (ExpandDirection == ExpandDirection.Down)
      {
        VisualStateManagerEx.GoToState(this, "Down", useTransitions);
      }
      else
      if (ExpandDirection == ExpandDirection.Left)
      {
        VisualStateManagerEx.GoToState(this, "Left", useTransitions);
      }
      else
      if (ExpandDirection == ExpandDirection.Right)
      {
        VisualStateManagerEx.GoToState(this, "Right", useTransitions);
      }
    }
    #endregion

    #region Private

    private void OnExpandButtonClick(object sender, RoutedEventArgs e)
    {
      // When IsExpandable is false, the click is undone by copying IsExpanded back to the button,
      // so the button never shows a state the control does not have.
      if (IsExpandable)
      {
        // The null-forgiving operator relies on this handler being attached only by InitializeUI,
        // after its null check. The button's IsChecked at this point is taken as the requested
        // state.
        if (_elementExpandButton!.IsChecked.HasValue)
        {
          var newValue = _elementExpandButton.IsChecked.Value;
          // For example, on a collapsed control a click that leaves IsChecked true gives handlers
          // OldValue false and NewValue true.
          var args = new PropertyChangingEventArgs<bool>()
          {
            OldValue = IsExpanded,
            NewValue = newValue
          };
          // An event can be raised only inside its declaring class, so IsExpandedChanging fires
          // only here. Setting IsExpanded in code skips both this event and the IsExpandable
          // check.
          IsExpandedChanging?.Invoke(this, args);
          if (!args.Cancel)
          {
            IsExpanded = newValue;
          }
          else
          {
            // A cancelled change rolls the button back so that it keeps matching IsExpanded.
            _elementExpandButton.IsChecked = IsExpanded;
          }
        }
      }
      else if (_elementExpandButton != null)
      {
        _elementExpandButton.IsChecked = IsExpanded;
      }
    }
    #endregion

    // Set after the first template is applied and cleared by Dispose. It ensures FinalizeUI runs
    // only when InitializeUI may have wired the button.
    private bool IsUIInitialized { get; set; }

    internal ThemeEx? Theme { get; set; }
  }
}
