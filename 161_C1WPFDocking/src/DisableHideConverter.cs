using System;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Converter to judge disable function visibility.
    /// </summary>
    public class DisableHideConverter : IValueConverter
    {
        /// <summary>
        /// Instantiates an instance of the <see cref="DisableHideConverter"/> class.
        /// </summary>
        public DisableHideConverter()
        {
            Opposite = false;
        }
        /// <summary>
        /// Gets or sets a value indicating whether to take the opposite side of the parameter.
        /// </summary>
        public bool Opposite
        {
            get;
            set;
        }

        /// <summary>
        /// Converts a C1DockTabControl type value to a visibility value.
        /// </summary>
        /// <param name="value">The control.</param>
        /// <param name="targetType">The target type of conversion.</param>
        /// <param name="parameter">The operation type.</param>
        /// <returns>Visibility.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var tabControl = value as C1DockTabControl;
            if (tabControl == null)
                return Visibility.Visible;
            var buttonType = parameter as ControlButtonType?;
            if (buttonType == null)
                return Visibility.Visible;
            if (buttonType.Value == ControlButtonType.Dock)
            {
                return CalculateVisibility(tabControl.DisableDockFunctionBehavior, tabControl.CanUserDock);
            }
            if (buttonType.Value == ControlButtonType.Float)
            {
                // A group with one C1DockTabItem uses that item's CanUserFloat. Larger or empty
                // groups use the group's own setting.
                if (tabControl.Items.Count == 1 && tabControl.Items[0] is C1DockTabItem item)
                    return CalculateVisibility(tabControl.DisableFloatFunctionBehavior, item.CanUserFloat);
                return CalculateVisibility(tabControl.DisableFloatFunctionBehavior, tabControl.CanUserFloat);
            }
            if (buttonType.Value == ControlButtonType.Hidden)
            {
                return CalculateVisibility(tabControl.DisableHideFunctionBehavior, tabControl.CanUserHide);
            }
            if (buttonType.Value == ControlButtonType.Slide)
            {
                return CalculateVisibility(tabControl.DisableSlideFunctionBehavior, tabControl.CanUserSlide);
            }
            // Unmatched button types are always shown.
            return Visibility.Visible;
        }

        /// <summary>
        /// Collapses the button only when the behavior is Hidden and the user lacks the permission.
        /// For example, Hidden with false gives Collapsed, and Disabled with false gives Visible,
        /// because DisableConverter handles that case.
        /// </summary>
        private static Visibility CalculateVisibility(DisableFeatureBehavior disableBehavior, bool CanUserDoing)
        {
            return disableBehavior == DisableFeatureBehavior.Hidden ? CanUserDoing ? Visibility.Visible : Visibility.Collapsed : Visibility.Visible;
        }
        /// <summary>
        /// Converts a value back.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // Passes the target value back into Convert, which returns Visibility.Visible unless
            // the value is a C1DockTabControl.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
