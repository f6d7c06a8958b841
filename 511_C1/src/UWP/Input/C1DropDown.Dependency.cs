using C1.Core;
using C1.UWP.Core;
using Windows.UI.ViewManagement;
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Documents;
using Windows.UI.Text;
using static C1.UWP.Core.PlatformIndependent;


namespace C1.UWP.Input
{
    partial class C1DropDown
    {
        #region FocusCuesVisibility
        /// <summary>
        /// Dependency property for <see cref="FocusCuesVisibility"/> property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyPropertyEx.Register<C1DropDown, Visibility>(p => p.FocusCuesVisibility, Visibility.Visible, null, null);
        #endregion

        #region DisabledCuesVisibility
        /// <summary>
        /// Dependency property for <see cref="DisabledCuesVisibility"/> property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyPropertyEx.Register<C1DropDown, Visibility>(p => p.DisabledCuesVisibility, Visibility.Visible, null, null);
        #endregion

        #region ButtonBackground
        /// <summary>
        /// Dependency property for <see cref="ButtonBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.ButtonBackground, (Brush)null);
        #endregion

        #region HeaderBorderWidth
        /// <summary>
        /// Dependency property for <see cref="HeaderBorderWidth"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderWidthProperty =
            DependencyPropertyEx.Register<C1DropDown, Thickness>(p => p.HeaderBorderWidth, default(Thickness));
        #endregion

        #region HeaderBackground
        /// <summary>
        /// Dependency property for <see cref="HeaderBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.HeaderBackground, (Brush)null);
        #endregion

        #region EditableHeaderBackground
        /// <summary>
        /// Dependency property for <see cref="EditableHeaderBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty EditableHeaderBackgroundProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.EditableHeaderBackground, (Brush)null);
        #endregion

        #region DropDownBackground
        /// <summary>
        /// Dependency property for <see cref="DropDownBackground"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownBackgroundProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.DropDownBackground, (Brush)null);
        #endregion

        #region DropDownBorderColor
        /// <summary>
        /// Dependency property for <see cref="DropDownBorderColor"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownBorderColorProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.DropDownBorderColor, (Brush)null);
        #endregion

        #region HeaderBorderColor
        /// <summary>
        /// Dependency property for <see cref="HeaderBorderColor"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderBorderColorProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.HeaderBorderColor, (Brush)null);
        #endregion

        #region DropDownBorderWidth
        /// <summary>
        /// Dependency property for <see cref="DropDownBorderWidth"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownBorderWidthProperty =
            DependencyPropertyEx.Register<C1DropDown, Thickness>(p => p.DropDownBorderWidth, new Thickness(DEFAULT_BORDER_WIDTH));
        #endregion

        #region ButtonForeground
        /// <summary>
        /// Dependency property for <see cref="ButtonForeground"/> property.
        /// </summary>
        public static readonly DependencyProperty ButtonForegroundProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.ButtonForeground, (Brush)null);
        #endregion

        #region IsMouseOver
        /// <summary>
        /// Dependency property for <see cref="IsMouseOver"/> property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsMouseOver, false, null,
                (s,o,n) => s.OnIsMouseOverPropertyChanged(o, n));
        #endregion

        #region IsFocused
        /// <summary>
        /// Dependency property for <see cref="IsFocused"/> property.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsFocused, false, null,
                (s, o, n) => s.OnIsFocusedPropertyChanged(o, n));
        #endregion

        #region MouseOverBrush
        /// <summary>
        /// Dependency property for <see cref="MouseOverBrush"/> property.
        /// </summary>
        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.MouseOverBrush, (Brush)null);
        #endregion

        #region PressedBrush
        /// <summary>
        /// Dependency property for <see cref="PressedBrush"/> property.
        /// </summary>
        public static readonly DependencyProperty PressedBrushProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.PressedBrush, (Brush)null);
        #endregion

        #region FocusBrush
        /// <summary>
        /// Dependency property for <see cref="FocusBrush"/> property.
        /// </summary>
        public static readonly DependencyProperty FocusBrushProperty =
            DependencyPropertyEx.Register<C1DropDown, Brush>(p => p.FocusBrush, (Brush)null);
        #endregion

        #region CornerRadius
        /// <summary>
        /// Dependency property for <see cref="CornerRadius"/> property.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyPropertyEx.Register<C1DropDown, CornerRadius>(p => p.CornerRadius, default(CornerRadius));
        #endregion

        #region MaxDropDownHeight
        /// <summary>
        /// Dependency property for <see cref="MaxDropDownHeight"/> property.
        /// </summary>
        public static readonly DependencyProperty MaxDropDownHeightProperty =
            DependencyPropertyEx.Register<C1DropDown, double>(p => p.MaxDropDownHeight, double.PositiveInfinity);
        #endregion

        #region MinDropDownHeight
        /// <summary>
        /// Dependency property for <see cref="MinDropDownHeight"/> property.
        /// </summary>
        public static readonly DependencyProperty MinDropDownHeightProperty =
            DependencyPropertyEx.Register<C1DropDown, double>(p => p.MinDropDownHeight, 0);
        #endregion

        #region DropDown
        /// <summary>
        /// Dependency property for <see cref="DropDown"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownProperty =
            DependencyPropertyEx.Register<C1DropDown, FrameworkElement>(p => p.DropDown, (FrameworkElement)null, null,
                (s, o, n) => s.OnDropDownPropertyChanged(o, n));
        #endregion

        #region ShowButton
        /// <summary>
        /// Dependency property for <see cref="ShowButton"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowButtonProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowButton, true, null,
                (s, o, n) => s.OnShowButtonPropertyChanged(o, n));
        #endregion

        #region Header
        /// <summary>
        /// Dependency property for <see cref="Header"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty =
            DependencyPropertyEx.Register<C1DropDown, FrameworkElement>(p => p.Header, (FrameworkElement)null, null,
                (s, o, n) => s.OnHeaderPropertyChanged(o, n));
        #endregion

        #region EditableHeader
        /// <summary>
        /// Dependency property for <see cref="EditableHeader"/> property.
        /// </summary>
        public static readonly DependencyProperty EditableHeaderProperty =
            DependencyPropertyEx.Register<C1DropDown, FrameworkElement>(p => p.EditableHeader, (FrameworkElement)null, null,
                (s, o, n) => s.OnEditableHeaderPropertyChanged(o, n));
        #endregion

        #region IsEditable
        /// <summary>
        /// Dependency property for <see cref="IsEditable"/> property.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsEditable, true, null,
                (s, o, n) => s.OnIsEditablePropertyChanged(o, n));
        #endregion

        #region IsAnimated
        /// <summary>
        /// Dependency property for <see cref="IsAnimated"/> property.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsAnimated, true, null,
                (s, o, n) => s.OnIsAnimatedPropertyChanged(o, n));
        #endregion

        #region DropDownMode
        /// <summary>
        /// Dependency property for <see cref="DropDownMode"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownModeProperty =
            DependencyPropertyEx.Register<C1DropDown, DropDownMode>(p => p.DropDownMode, DropDownMode.Default, null,
                (s, o, n) => s.OnDropDownModePropertyChanged(o, n));
        #endregion

        #region IsDropDownOpen
        /// <summary>
        /// Dependency property for <see cref="IsDropDownOpen"/> property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.IsDropDownOpen, false, null, (s, o, n) => s.OnIsDropDownOpenPropertyChanged(o, n));
        #endregion

        #region DropDownHeight
        /// <summary>
        /// Dependency property for <see cref="DropDownHeight"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownHeightProperty =
            DependencyPropertyEx.Register<C1DropDown, double>(p => p.DropDownHeight, double.NaN, null,
                (s, o, n) => s.OnDropDownHeightPropertyChanged(o, n));
        #endregion

        #region DropDownWidth
        /// <summary>
        /// Dependency property for <see cref="DropDownWidth"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownWidthProperty =
            DependencyPropertyEx.Register<C1DropDown, double>(p => p.DropDownWidth, double.NaN, null,
                (s, o, n) => s.OnDropDownWidthPropertyChanged(o, n));
        #endregion

        #region DropDownBehavior
        /// <summary>
        /// Dependency property for <see cref="DropDownBehavior"/> property.
        /// </summary>
        public static readonly DependencyProperty DropDownBehaviorProperty =
            DependencyPropertyEx.Register<C1DropDown, DropDownBehavior>(p => p.DropDownBehavior, DropDownBehavior.ButtonTap, null,
                (s, o, n) => s.OnDropDownBehaviorPropertyChanged(o, n));
        #endregion

        #region AutoClose
        /// <summary>
        /// Dependency property for <see cref="AutoClose"/> property.
        /// </summary>
        public static readonly DependencyProperty AutoCloseProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.AutoClose, true, null,
            (s, o, n) => s.OnAutoClosePropertyChanged(o, n));
        #endregion

        #region ShowHeader
        /// <summary>
        /// Dependency property for <see cref="ShowHeader"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowHeaderProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowHeader, true, null,
            (s, o, n) => s.OnShowHeaderPropertyChanged(o, n));
        #endregion

        #region ShowEditableHeader
        /// <summary>
        /// Dependency property for <see cref="ShowEditableHeader"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowEditableHeaderProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowEditableHeader, true, null,
            (s, o, n) => s.OnShowEditableHeaderPropertyChanged(o, n));
        #endregion

        #region ShowCloseButton
        /// <summary>
        /// Dependency property for <see cref="ShowCloseButton"/> property.
        /// </summary>
        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyPropertyEx.Register<C1DropDown, bool>(p => p.ShowCloseButton, false, null,
            (s, o, n) => s.OnShowCloseButtonPropertyChanged(o, n));
        #endregion

        #region ButtonBackground
        /// <summary>
        /// Gets or sets the background color of the toggle button.
        /// </summary>
        public Brush ButtonBackground
        {
            get
            {
                return (Brush)GetValue(ButtonBackgroundProperty);
            }
            set
            {
                SetValue(ButtonBackgroundProperty, value);
            }
        }
        #endregion

        #region DropDown
        /// <summary>
        /// Gets or sets an <see cref="FrameworkElement"/> that contains the drop down view.
        /// </summary>
        public FrameworkElement DropDown
        {
            get
            {
                return (FrameworkElement)GetValue(DropDownProperty);
            }
            set
            {
                SetValue(DropDownProperty, value);
            }
        }
        #endregion

        #region HeaderBackground
        /// <summary>
        /// Gets or sets the background color of the closed state of the control.
        /// </summary>
        public Brush HeaderBackground
        {
            get
            {
                return (Brush)GetValue(HeaderBackgroundProperty);
            }
            set
            {
                SetValue(HeaderBackgroundProperty, value);
            }
        }
        #endregion

        #region EditableHeaderBackground
        /// <summary>
        /// Gets or sets the background color of the editable header.
        /// </summary>
        public Brush EditableHeaderBackground
        {
            get
            {
                return (Brush)GetValue(EditableHeaderBackgroundProperty);
            }
            set
            {
                SetValue(EditableHeaderBackgroundProperty, value);
            }
        }
        #endregion

        #region HeaderBorderWidth
        /// <summary>
        /// Gets or sets the width of the Header's border.
        /// </summary>
        public Thickness HeaderBorderWidth
        {
            get
            {
                return (Thickness)GetValue(HeaderBorderWidthProperty);
            }
            set
            {
                SetValue(HeaderBorderWidthProperty, value);
            }
        }
        #endregion

        #region ShowButton
        /// <summary>
        /// Gets or sets a value that indicates when the DropDown arrow button is visible.
        /// </summary>
        public bool ShowButton
        {
            get
            {
                return (bool)GetValue(ShowButtonProperty);
            }
            set
            {
                SetValue(ShowButtonProperty, value);
            }
        }
        #endregion

        #region IsEnabled
        /// <summary>
        /// Gets or sets a value indicating whether the C1DropDown is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return (bool)GetValue(IsEnabledProperty);
            }
            set
            {
                SetValue(IsEnabledProperty, value);
            }
        }
        #endregion

        #region HeaderBorderColor
        /// <summary>
        /// Gets or sets the border's color of the Header.
        /// </summary>
        public Brush HeaderBorderColor
        {
            get
            {
                return (Brush)GetValue(HeaderBorderColorProperty);
            }
            set
            {
                SetValue(HeaderBorderColorProperty, value);
            }
        }
        #endregion

        #region Header
        /// <summary>
        /// Gets or sets the content of the Header..
        /// </summary>
        public FrameworkElement Header
        {
            get
            {
                return (FrameworkElement)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }
        #endregion

        #region EditableHeader
        /// <summary>
        /// Gets or sets the content of the TextBox in the drop down area
        /// </summary>
        public FrameworkElement EditableHeader
        {
            get
            {
                return (FrameworkElement)GetValue(EditableHeaderProperty);
            }
            set
            {
                SetValue(EditableHeaderProperty, value);
            }
        }
        #endregion

        #region IsEditable
        /// <summary>
        /// Gets or sets whether to show TextBox in drop down area
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }
        #endregion

        #region IsAnimated
        /// <summary>
        /// Gets or sets a value that indicates whether DropDown view has entering and exiting animation.
        /// </summary>
        public bool IsAnimated
        {
            get
            {
                return (bool)GetValue(IsAnimatedProperty);
            }
            set
            {
                SetValue(IsAnimatedProperty, value);
            }
        }
        #endregion
        
        #region DropDownMode
        /// <summary>
        /// Gets or sets the direction that dropdown pops up
        /// </summary>
        public DropDownMode DropDownMode
        {
            get
            {
                return (DropDownMode)GetValue(DropDownModeProperty);
            }
            set
            {
                SetValue(DropDownModeProperty, value);
            }
        }
        #endregion

        #region DropDownBackground
        /// <summary>
        /// Gets or sets the background of the C1DropDown
        /// </summary>
        public Brush DropDownBackground
        {
            get
            {
                return (Brush)GetValue(DropDownBackgroundProperty);
            }
            set
            {
                SetValue(DropDownBackgroundProperty, value);
            }
        }
        #endregion

        #region DropDownBorderColor
        /// <summary>
        /// Gets or sets the border's color of the C1DropDown
        /// </summary>
        public Brush DropDownBorderColor
        {
            get
            {
                return (Brush)GetValue(DropDownBorderColorProperty);
            }
            set
            {
                SetValue(DropDownBorderColorProperty, value);
            }
        }
        #endregion

        #region DropDownBorderWidth
        /// <summary>
        /// Gets or sets the width of the C1DropDown's border
        /// </summary>
        public Thickness DropDownBorderWidth
        {
            get
            {
                return (Thickness)GetValue(DropDownBorderWidthProperty);
            }
            set
            {
                SetValue(DropDownBorderWidthProperty, value);
            }
        }
        #endregion

        #region ButtonForeground
        /// <summary>
        /// Gets or sets the color of the toggle button content.
        /// </summary>
        public Brush ButtonForeground
        {
            get
            {
                return (Brush)GetValue(ButtonForegroundProperty);
            }
            set
            {
                SetValue(ButtonForegroundProperty, value);
            }
        }
        #endregion

        #region IsDropDownOpen
        /// <summary>
        /// Gets or sets whether DropDown view is shown
        /// </summary>
        public bool IsDropDownOpen
        {
            get
            {
                return (bool)GetValue(IsDropDownOpenProperty);
            }
            set
            {
                SetValue(IsDropDownOpenProperty, value);
            }
        }
        #endregion

        #region DropDownHeight
        /// <summary>
        /// Gets or sets the height of the DropDown control.
        /// </summary>
        /// <value>
        /// The height of the DropDown control. The default value is <see cref="System.Double.NaN"/>.
        /// </value>
        /// <remarks>
        /// You can set the Height property to change the height of the C1DropDown.
        /// </remarks>
        public double DropDownHeight
        {
            get
            {
                return (double)GetValue(DropDownHeightProperty);
            }
            set
            {
                SetValue(DropDownHeightProperty, value);
            }
        }
        #endregion

        #region DropDownWidth
        /// <summary>
        /// Gets or sets the width of the DropDown view
        /// </summary>
        public double DropDownWidth
        {
            get
            {
                return (double)GetValue(DropDownWidthProperty);
            }
            set
            {
                SetValue(DropDownWidthProperty, value);
            }
        }
        #endregion

        #region MaxDropDownHeight
        /// <summary>
        /// Gets or sets the maximum height of the DropDown view
        /// </summary>
        public double MaxDropDownHeight
        {
            get
            {
                return (double)GetValue(MaxDropDownHeightProperty);
            }
            set
            {
                SetValue(MaxDropDownHeightProperty, value);
            }
        }
        #endregion

        #region MinDropDownHeight
        /// <summary>
        /// Gets or sets the minimum height of the DropDown view
        /// </summary>
        public double MinDropDownHeight
        {
            get
            {
                return (double)GetValue(MinDropDownHeightProperty);
            }
            set
            {
                SetValue(MinDropDownHeightProperty, value);
            }
        }
        #endregion

        #region DropDownBehavior
        /// <summary>
        /// Gets or sets a value that determines when DropDown view is displayed
        /// </summary>
        public DropDownBehavior DropDownBehavior
        {
            get
            {
                return (DropDownBehavior)GetValue(DropDownBehaviorProperty);
            }
            set
            {
                SetValue(DropDownBehaviorProperty, value);
            }
        }
        #endregion

        #region AutoClose
        /// <summary>
        /// Gets or sets a value that determines whether the DropDown view should be closed once focus changed
        /// </summary>
        public bool AutoClose
        {
            get
            {
                return (bool)GetValue(AutoCloseProperty);
            }
            set
            {
                SetValue(AutoCloseProperty, value);
            }
        }
        #endregion

        #region ShowHeader
        /// <summary>
        /// Gets or sets a value that determines whether Header is visible
        /// </summary>
        public bool ShowHeader
        {
            get
            {
                return (bool)GetValue(ShowHeaderProperty);
            }
            set
            {
                SetValue(ShowHeaderProperty, value);
            }
        }
        #endregion

        #region ShowEditableHeader
        /// <summary>
        /// Gets or sets a value that determines whether EditableHeader is visible
        /// </summary>
        public bool ShowEditableHeader
        {
            get
            {
                return (bool)GetValue(ShowEditableHeaderProperty);
            }
            set
            {
                SetValue(ShowEditableHeaderProperty, value);
            }
        }
        #endregion

        #region ShowCloseButton
        /// <summary>
        /// Gets or sets a value that indicates whether to show close button in dropdown area
        /// </summary>
        public bool ShowCloseButton
        {
            get
            {
                return (bool)GetValue(ShowCloseButtonProperty);
            }
            set
            {
                SetValue(ShowCloseButtonProperty, value);
            }
        }
        #endregion

        #region FocusCuesVisibility
        /// <summary>
        /// Gets or sets a value that indicates whether the toggle button focus visual adorner is visibile.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get
            {
                return (Visibility)GetValue(FocusCuesVisibilityProperty);
            }
            set
            {
                SetValue(FocusCuesVisibilityProperty, value);
            }
        }
        #endregion

        #region DisabledCuesVisibility
        /// <summary>
        /// Gets or sets a value that indicates whether the toggle button disabled visual adorner is visibile.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get
            {
                return (Visibility)GetValue(DisabledCuesVisibilityProperty);
            }
            set
            {
                SetValue(DisabledCuesVisibilityProperty, value);
            }
        }
        #endregion

        #region IsMouseOver
        /// <summary>
        /// Gets or sets if this control receives a mouse over event.
        /// </summary>
        public bool IsMouseOver
        {
            get
            {
                return (bool)GetValue(IsMouseOverProperty);
            }
            internal set
            {
                SetValue(IsMouseOverProperty, value);
            }
        }

        private void OnIsMouseOverPropertyChanged(bool oldValue, bool newValue)
        {
            ChangeVisualStateCommon(true);
        }
        #endregion

        #region IsFocused
        /// <summary>
        /// Gets or sets if this control receives focus.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return (bool)GetValue(IsFocusedProperty);
            }
            internal set
            {
                SetValue(IsFocusedProperty, value);
            }
        }

        private void OnIsFocusedPropertyChanged(bool oldValue, bool newValue)
        {
            ChangeVisualStateFocus(true);
        }
        #endregion

        #region MouseOverBrush
        /// <summary>
        /// Gets or sets the brush to use for the background when the control is in the MouseOver state.
        /// </summary>
        public Brush MouseOverBrush
        {
            get
            {
                return (Brush)GetValue(MouseOverBrushProperty);
            }
            set
            {
                SetValue(MouseOverBrushProperty, value);
            }
        }
        #endregion

        #region PressedBrush
        /// <summary>
        /// Gets or sets the brush to use for the border background when the control is in the Pressed state.
        /// </summary>
        public Brush PressedBrush
        {
            get
            {
                return (Brush)GetValue(PressedBrushProperty);
            }
            set
            {
                SetValue(PressedBrushProperty, value);
            }
        }
        #endregion

        #region FocusBrush
        /// <summary>
        /// Gets or sets the brush to use for the background when the control in the Focused state.
        /// </summary>
        public Brush FocusBrush
        {
            get
            {
                return (Brush)GetValue(FocusBrushProperty);
            }
            set
            {
                SetValue(FocusBrushProperty, value);
            }
        }
        #endregion

        #region CornerRadius
        /// <summary>
        /// Gets or sets the border corner radius of the toggle button.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }
        #endregion
    }
}
