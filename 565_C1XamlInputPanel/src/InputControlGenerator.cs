/*
 * Chooses an input control for a data property from its type and attributes, then binds it to the
 * data. GetControlForPropertyInfo picks the control; InitializeInputControl binds it and sets the
 * header, read-only state and order. The binding mode is decided once and reused for IsReadOnly,
 * so the two agree.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;


namespace C1.Xaml.InputPanel
{
    internal class InputControlGenerator
    {
        internal static GaldaZoBase GetControlForPropertyInfo(ItemPropertyInfo info)
        {
            Type realType = info.PropertyType;
            bool isNullable = realType.IsNullableType();
            // Nullable types are unwrapped, and nullability carries over as three-state or
            // AllowNull; e.g. bool? gives a three-state check box.
            if (isNullable)
            {
                realType = Nullable.GetUnderlyingType(realType);
            }
            if (realType == typeof(bool))
            {
                return new GaldaZoCheckBox
                {
                    IsThreeState = isNullable
                };
            }
            if (realType == typeof(DateTime))
            {
                return new GaldaZoDateTimePicker
                {
                    AllowNull = isNullable
                };
            }
            if (realType.GetTypeInfo().IsEnum)
            {
                // Enum properties list every defined value of the enum.
                return new GaldaZoComboBox
                {
                    ItemsSource = Enum.GetValues(realType),
                    EnumType = realType
                };
            }
            if (realType.IsNumeric())
            {
                // A DisplayFormat attribute's format string is used for numbers; without one the
                // format is empty.
                string displayFormat = GetDisplayFormatAttribute(info)?.DataFormatString;
                return new GaldaZoNumericBox
                {
                    AllowNull = isNullable,
                    Format = displayFormat ?? string.Empty
                };
            }
            if (realType == typeof(string))
            {
                var maskAttribute = GetMaskFromMaskAttribute(info);
                // Strings get a masked box only when the mask attribute has a non-empty mask.
                if (maskAttribute != null && !string.IsNullOrEmpty(maskAttribute.Mask))
                {
                    return new GaldaZoMaskedTextBox
                    {
                        Mask = maskAttribute.Mask
                    };
                }
            }
            // Everything else, including unmasked strings, uses a plain text box.
            return new GaldaZoTextBox();
        }

        private static GaldaZoPanelMaskAttribute GetMaskFromMaskAttribute(ItemPropertyInfo propertyInfo)
        {
            return PropertyHelper.GetCustomAttribute<GaldaZoPanelMaskAttribute>(propertyInfo).FirstOrDefault();
        }

        private static DisplayFormatAttribute GetDisplayFormatAttribute(ItemPropertyInfo propertyInfo)
        {
            return PropertyHelper.GetCustomAttribute<DisplayFormatAttribute>(propertyInfo).FirstOrDefault();
        }

        internal static void InitializeInputControl(GaldaZoBase input, ItemPropertyInfo propertyInfo)
        {
            // The same mode drives both the binding and IsReadOnly, so a one-way field is also
            // shown as read-only.
            var mode = GetBindingMode(propertyInfo);
            input.DataBinding = CreateBinding(mode, propertyInfo);
            input.Header = PropertyHelper.GetDisplayName(propertyInfo);
            input.IsReadOnly = GetIsReadOnly(mode);
            input.Order = PropertyHelper.GetOrder(propertyInfo);
        }

        private static Windows.UI.Xaml.Data.Binding CreateBinding(Windows.UI.Xaml.Data.BindingMode bindingMode, ItemPropertyInfo propertyInfo)
        {
            Windows.UI.Xaml.Data.Binding baseBinding = new Windows.UI.Xaml.Data.Binding
            {
                Path = new Windows.UI.Xaml.PropertyPath(propertyInfo.Name)
            };
            // Two-way binding needs a non-empty path; the PropertyChanged trigger pushes each
            // change to the source at once rather than on focus loss.
            if (bindingMode == Windows.UI.Xaml.Data.BindingMode.TwoWay && !string.IsNullOrEmpty(propertyInfo.Name))
            {
                baseBinding.Mode = Windows.UI.Xaml.Data.BindingMode.TwoWay;
                baseBinding.UpdateSourceTrigger = Windows.UI.Xaml.Data.UpdateSourceTrigger.PropertyChanged;
            }
            else
            {
                baseBinding.Mode = Windows.UI.Xaml.Data.BindingMode.OneWay;
            }
            return baseBinding;
        }

        private static Windows.UI.Xaml.Data.BindingMode GetBindingMode(ItemPropertyInfo propertyInfo)
        {
            bool isReadOnly = false;
            PropertyInfo prop = propertyInfo.Descriptor as PropertyInfo;
            if (prop != null && !isReadOnly)
            {
                // Starts from whether the property has a setter; descriptors that are not a
                // PropertyInfo count as writable.
                isReadOnly = !prop.CanWrite;
            }
            bool? isEditable = PropertyHelper.GetEditable(propertyInfo);
            if (isEditable != null)
            {
                // An Editable attribute overrides the setter check; e.g. a get-only property
                // marked Editable(true) still gets TwoWay.
                isReadOnly = !isEditable.Value;
            }
            if (!isReadOnly)
            {
                return Windows.UI.Xaml.Data.BindingMode.TwoWay;
            }
            return Windows.UI.Xaml.Data.BindingMode.OneWay;
        }

        private static bool GetIsReadOnly(Windows.UI.Xaml.Data.BindingMode bindingMode)
        {
            return bindingMode.Equals(Windows.UI.Xaml.Data.BindingMode.OneWay);
        }
    }
}
