// Joined into C1.WPF.Extended from C1.WPF.PropertyGrid's copy (619_C1WPFPropertyGrid/src/BindingHelper.cs): the editors bind
// to the edited property through it, which no C1.WPF.Extended file holds; its namespace.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace C1.WPF.Extended
{
    internal static class BindingHelper
    {
        public static void BindEditor(Control editor, string DependencyPropertyName, DependencyProperty dp, PropertyGroup group, IValueConverter converter)
        {
            // Every caller must pass a group with at least one property, or this index throws.
            var pa = group.Properties[0];

            // Several objects go through the group's own binding so one editor can show and set a
            // value for all of them.
            if (group.Properties.Count > 1)
            {
                group.BindDataControl(editor, DependencyPropertyName, dp, converter);
            }
            else
            {
                BindEditor(editor, dp, group.Properties[0], converter);
            }
        }

        internal static void BindEditor(Control editor, DependencyProperty dp, PropertyAttribute pa, IValueConverter converter)
        {
            Binding binding = null;
            if (pa.PropertyBinding != null)
            {
                binding = pa.PropertyBinding;
                // A custom binding without its own Source resolves against the DataContext, so the
                // selected object is placed there.
                if (pa.PropertyBinding.Source == null)
                {
                    editor.DataContext = pa.SelectedObject;
                }
            }
            else
            {
                // Attached properties need the parenthesised path form, e.g. "(Grid.Row)".
                binding = pa.IsAttached ? new Binding("(" + pa.MemberName + ")") : new Binding(pa.MemberName);
                // A read-only source gets OneWay, so the binding never tries to write to it.
                binding.Mode = IsReadOnlySource(pa) ? BindingMode.OneWay : BindingMode.TwoWay;

                binding.NotifyOnValidationError = true;
                // Setter exceptions and IDataErrorInfo errors show up as validation errors instead
                // of escaping.
                binding.ValidatesOnExceptions = true;
                binding.ValidatesOnDataErrors = true;

                binding.Converter = converter;

                binding.Source = pa.SelectedObject;
            }

            editor.SetBinding(dp, binding);
        }

        private static bool IsReadOnlySource(PropertyAttribute pa)
        {
            var propertyInfo = pa.PropertyInfo;

            if (!propertyInfo.CanWrite)
                return true;

            // Get a object type that owns the property.
            Type type = pa.SelectedObject != null ? pa.SelectedObject.GetType() : propertyInfo.DeclaringType;

            // If IsDependencyProperty
            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromName(propertyInfo.Name, type, type);
            if (dpd != null)
                return dpd.IsReadOnly;
            else
            {
                // If IsCLRProperty, the IsReadOnly is false, CanWrite is true, 
                var methodInfo = propertyInfo.GetSetMethod();
                // GetSetMethod returns only public setters, so a non-public setter counts as
                // read-only.
                return methodInfo == null; // Setter is null
            }
        }
    }
}
