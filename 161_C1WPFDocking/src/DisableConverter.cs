using System;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Converter to judge disable function visibility.
    /// </summary>
    public class DisableConverter : IValueConverter
    {
        /// <summary>
        /// Instantiates an instance of the <see cref="DisableConverter"/> class.
        /// </summary>
        public DisableConverter()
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
        /// Converts a C1DockTabControl type value to a bool value.
        /// </summary>
        /// <param name="value">The control.</param>
        /// <param name="targetType">The target type of conversion.</param>
        /// <param name="parameter">The operation type.</param>
        /// <returns>bool.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or a value of another type leaves the button Visible, so a binding that
            // has not resolved yet does not hide it.
            var tabControl = value as C1DockTabControl;
            if (tabControl == null)
                return Visibility.Visible;
            // When the parameter is missing or is not a ControlButtonType, the button stays
            // enabled instead of the conversion failing.
            var buttonType = parameter as ControlButtonType?;
            if (buttonType == null)
                return Visibility.Visible;
            if (buttonType.Value == ControlButtonType.Dock)
            {
                return CalculateVisibility(tabControl.DisableDockFunctionBehavior, tabControl.CanUserDock);
            }
            if (buttonType.Value == ControlButtonType.Float)
            {
                // When the group holds exactly one C1DockTabItem, the float permission is taken
                // from that item instead of from the group. With two or more items, the group's
                // CanUserFloat is used.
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
            // Button types without a rule of their own are always enabled.
            return Visibility.Visible;
        }

        /// <summary>
        /// Returns the user permission only when the behavior is Disabled. Every other behavior
        /// yields true, leaving the enabled state to the other converter. For example, Disabled
        /// with CanUserDock false gives false, while Hidden with false gives true.
        /// </summary>
        private static bool CalculateVisibility(DisableFeatureBehavior disableBehavior, bool CanUserDoing)
        {
            return disableBehavior == DisableFeatureBehavior.Disabled ? CanUserDoing : true;
        }
        /// <summary>
        /// Converts a boolean value back.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // Runs the forward conversion again with the target value, which is not a
            // C1DockTabControl, so the early branch returns Visibility.Visible.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
