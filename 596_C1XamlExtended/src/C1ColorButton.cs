using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using C1.Xaml;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Extended
{
    /// <summary>
    /// The C1ColorButton control.
    /// </summary>
  [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Selected", GroupName = "CommonStates")]
  [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
  public partial class C1ColorButton : ContentControl
  {
    #region Fields
    /// <summary>
    /// When false, the matching Changed event is suppressed, but the z-index and visual state still
    /// update.
    /// </summary>
    bool _throwIsSelectedChanged = true;
    bool _throwIsMouseOverChanged = true;
    #endregion
    #region Initializing
    /// <summary>
    /// Initializes a new instance of the <see cref="T:C1ColorButton"/> class.
    /// </summary>
    /// 
    public C1ColorButton()
    {
            this.DefaultStyleKey = typeof(C1ColorButton);

        SetCustomDefaultValues();
    }

    #endregion Initializing

    #region Properties

    #region Events
    /// <summary>
    /// Occurs when the ColorButton is tapped.
    /// </summary>
    public event RoutedEventHandler Tap;
    #endregion
    #region IsSelected


    /// <summary>
    /// Gets or sets IsSelected property (indicates whether the ColorButton looks like it has been selected).
    /// </summary>
    public bool IsSelected
    {
        get { return (bool)GetValue(IsSelectedProperty); }
        set { SetValue(IsSelectedProperty, value); }
    }

    /// <summary>
    /// Occurs when the <see cref="IsSelected" /> property value changes.
    /// </summary>
    /// 
    public event EventHandler<PropertyChangedEventArgs<bool>> IsSelectedChanged;

    private static void OnIsSelectedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var c1ColorButton = d as C1ColorButton;

        bool oldValue = (bool)e.OldValue;

        // The z-index is updated before IsSelectedChanged is raised.
        c1ColorButton.OnIsSelectedChanged(oldValue);

        if (c1ColorButton.IsSelectedChanged != null && c1ColorButton._throwIsSelectedChanged)
        {
            c1ColorButton.IsSelectedChanged(c1ColorButton, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
        }

        // The visual state is refreshed after the event, so handlers that change IsSelected again
        // will themselves decide the final state.
        c1ColorButton.ChangeVisualStateCommon(true);
    }

    /// <summary>
    /// Called before the <see cref="IsSelectedChanged" /> event occurs.
    /// </summary>
    /// 
    private void OnIsSelectedChanged(bool oldValue)
    {
        UpdateZIndex();
    }

    /// <summary>
    /// Identifies the <see cref="IsSelected" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsSelectedProperty =
        DependencyProperty.Register("IsSelected", typeof(bool), typeof(C1ColorButton),
            new PropertyMetadata(false, OnIsSelectedPropertyChanged));
    #endregion IsSelected
    #region IsMouseOver

    /// <summary>
    /// Gets or sets whether the mouse is hovering over the ColorButton.
    /// </summary>
    public bool IsMouseOver
    {
      get { return (bool)GetValue(IsMouseOverProperty); }
      set { SetValue(IsMouseOverProperty, value); }
    }

    /// <summary>
    /// Occurs when the <see cref="IsMouseOver" /> property value changes.
    /// </summary>
    /// 
    public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

    private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var c1ColorButton = d as C1ColorButton;

      bool oldValue = (bool)e.OldValue;

      c1ColorButton.OnIsMouseOverChanged(oldValue);

      if (c1ColorButton.IsMouseOverChanged != null && c1ColorButton._throwIsMouseOverChanged)
      {
        c1ColorButton.IsMouseOverChanged(c1ColorButton, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
      }

      c1ColorButton.ChangeVisualStateCommon(true);
    }

    /// <summary>
    /// Called before the <see cref="IsMouseOverChanged" /> event occurs.
    /// </summary>
    /// 
    private void OnIsMouseOverChanged(bool oldValue)
    {
        UpdateZIndex();
     
    }

    /// <summary>
    /// Identifies the <see cref="IsMouseOver" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsMouseOverProperty =
      DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1ColorButton),
        new PropertyMetadata(false, OnIsMouseOverPropertyChanged));
    #endregion IsMouseOver
    #region Color
    /// <summary>
    /// Gets or sets Color to indicate on the ColorButton.
    /// </summary>
    public Color Color
    {
        get { return (Color)GetValue(ColorProperty); }
        set { SetValue(ColorProperty, value); }
    }

    /// <summary>
    /// Identifies the <see cref="Color" /> dependency property.
    /// </summary>
    public static readonly DependencyProperty ColorProperty =
        DependencyProperty.Register("Color", typeof(Color), typeof(C1ColorButton),
            new PropertyMetadata(Colors.Transparent));
    #endregion Color
    #endregion //Properties
        #region Methods

    #region Initializing
        internal bool _isLoaded = false;


        /// <summary>Builds the visual tree and sets visual states for the control when a
        ///             new template is applied.</summary>
        protected override void OnApplyTemplate()
        {
            var errors = string.Empty;

            base.OnApplyTemplate();

            // errors is never filled in this method, so the else branch always runs and _isLoaded
            // ends up true.
            _isLoaded = true;

            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (this.Template == null)
                {
                    return; // It's probably Blend
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", "C1ColorButton", errors));
                }
            }
            else
            {
                // The first state is applied without transitions so the template does not animate
                // on load.
                this.ChangeVisualStateCommon(useTransitions: false);
            }
        }


    #endregion // Initializing
    #region Behavior
    #region Visual State

        internal Point Location { get; set; }

        /// <summary>
        /// Changes the visual state of the control according to IsEnabled, IsSelected and IsMouseOver.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            // These checks are meant to be exclusive. Disabled wins over everything, Selected wins
            // over MouseOver, and Normal applies only when the button is enabled and neither
            // selected nor hovered.
            if (this.IsEnabled && IsSelected)
            {
                VisualStateHelper.GoToState(this, "Selected", useTransitions);
            }
            if (this.IsEnabled && IsMouseOver && !IsSelected)
            {
                VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
            }
            if (!this.IsEnabled)
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
            if (this.IsEnabled && !IsMouseOver && !IsSelected)
            {
                VisualStateHelper.GoToState(this, "Normal", useTransitions);
            }
            
        }


    #endregion //Visual state
    #region Update Z-Index

        void UpdateZIndex()
        {
            // Whenever IsSelected or IsMouseOver changes, this method is called and updates the z-index of the control
            Canvas.SetZIndex(this, (IsSelected || IsMouseOver) ? 1 : 0);
        }


    #endregion //Update Z-Index

    #endregion //Behavior
    #region Events
        /// <summary>
        /// A new RoutedEventArgs is raised, so the pointer details in e are not passed on to Tap
        /// handlers.
        /// </summary>
        void OnColorButtonTapped(object sender, PointerRoutedEventArgs e)
        {
            // This method handles the raising of the Tap event of the color button
            if (this.Tap != null)
            {
                this.Tap(this, new RoutedEventArgs());
            }
        }

    #endregion //Events

        #endregion //Methods
  }
}
