// Written from its callers (464's C1MultiSelect and C1SplitButton, 184's tab strip drop-down, 177's tool strip
// overflow and drop-down tool, 157's colour picker): a headered button that opens and closes a drop-down.
// No C1.WPF.Core or C1.WPF.Input part holds it (C1.WPF.4's older one, 618_C1WPF/src/C1DropDownButton.cs, is
// built on that assembly's own bases).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using C1.WPF.Core;

namespace C1.WPF.Input
{
    /// <summary>Where the drop-down opens relative to its button.</summary>
    public enum DropDownDirection
    {
        BelowOrAbove,
        AboveOrBelow,
        ForceBelow,
        ForceAbove,
    }

    /// <summary>
    /// A button that shows a drop-down: a click on it opens or closes the drop-down, which closes by itself
    /// (when <see cref="AutoClose"/>) once the keyboard focus leaves the control.
    /// </summary>
    public class C1DropDownButton : C1HeaderedContentControl
    {
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(C1DropDownButton),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((C1DropDownButton)d).OnIsDropDownOpenChanged((bool)e.OldValue, (bool)e.NewValue)));

        public static readonly DependencyProperty AutoCloseProperty = DependencyProperty.Register(
            nameof(AutoClose), typeof(bool), typeof(C1DropDownButton), new PropertyMetadata(true));

        public static readonly DependencyProperty DropDownWidthProperty = DependencyProperty.Register(
            nameof(DropDownWidth), typeof(double), typeof(C1DropDownButton), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty DropDownHeightProperty = DependencyProperty.Register(
            nameof(DropDownHeight), typeof(double), typeof(C1DropDownButton), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty DropDownDirectionProperty = DependencyProperty.Register(
            nameof(DropDownDirection), typeof(DropDownDirection), typeof(C1DropDownButton), new PropertyMetadata(DropDownDirection.BelowOrAbove));

        static C1DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DropDownButton), new FrameworkPropertyMetadata(typeof(C1DropDownButton)));
        }

        /// <summary>Whether the drop-down is open.</summary>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>Whether the drop-down closes when the focus leaves the control.</summary>
        public bool AutoClose
        {
            get { return (bool)GetValue(AutoCloseProperty); }
            set { SetValue(AutoCloseProperty, value); }
        }

        public double DropDownWidth
        {
            get { return (double)GetValue(DropDownWidthProperty); }
            set { SetValue(DropDownWidthProperty, value); }
        }

        public double DropDownHeight
        {
            get { return (double)GetValue(DropDownHeightProperty); }
            set { SetValue(DropDownHeightProperty, value); }
        }

        public DropDownDirection DropDownDirection
        {
            get { return (DropDownDirection)GetValue(DropDownDirectionProperty); }
            set { SetValue(DropDownDirectionProperty, value); }
        }

        /// <summary>Occurs when <see cref="IsDropDownOpen"/> changes.</summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsDropDownOpenChanged;

        protected virtual void OnIsDropDownOpenChanged(bool oldValue, bool newValue)
        {
            IsDropDownOpenChanged?.Invoke(this, new PropertyChangedEventArgs<bool> { OldValue = oldValue, NewValue = newValue });
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!e.Handled && IsEnabled)
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;
            }
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!(bool)e.NewValue && AutoClose)
                IsDropDownOpen = false;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled)
                return;
            if (e.Key == Key.Escape && IsDropDownOpen)
            {
                IsDropDownOpen = false;
                e.Handled = true;
            }
            else if (e.Key == Key.F4 || (e.Key == Key.Down && (Keyboard.Modifiers & ModifierKeys.Alt) != 0))
            {
                IsDropDownOpen = !IsDropDownOpen;
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// A drop-down button whose button part can be hidden (<see cref="ShowButton"/>); the base of the split button.
    /// </summary>
    public class C1DropDown : C1DropDownButton
    {
        public static readonly DependencyProperty ShowButtonProperty = DependencyProperty.Register(
            nameof(ShowButton), typeof(bool), typeof(C1DropDown), new PropertyMetadata(true));

        static C1DropDown()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1DropDown), new FrameworkPropertyMetadata(typeof(C1DropDown)));
        }

        public bool ShowButton
        {
            get { return (bool)GetValue(ShowButtonProperty); }
            set { SetValue(ShowButtonProperty, value); }
        }
    }
}
