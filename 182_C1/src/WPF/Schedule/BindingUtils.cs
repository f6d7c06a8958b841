/*
 * Sets up one-way WPF bindings that copy a property from a source object to a target object, with
 * the option to skip values the source holds only by default. SetupPropagationBinding builds the
 * binding. When defaults should not propagate, it attaches a PropagateNonDefaultConverter, which
 * checks where the source's current value comes from each time the binding updates.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.Schedule
{
    internal static class BindingUtils
    {
        /// <summary>
        /// Returning Binding.DoNothing from a converter tells WPF to leave the target's current
        /// value unchanged.
        /// </summary>
        public static object DoNothing = Binding.DoNothing;

        public class PropagateNonDefaultConverter : IValueConverter
        {
            private readonly DependencyObject _sourceObject;
            private readonly DependencyProperty _sourceProperty;
            public PropagateNonDefaultConverter(DependencyObject sourceObject, DependencyProperty sourceProperty)
            {
                if (sourceObject == null)
                    throw new ArgumentNullException("sourceObject");
                if (sourceProperty == null)
                    throw new ArgumentNullException("sourceProperty");
                _sourceObject = sourceObject;
                _sourceProperty = sourceProperty;
            }

            DependencyObject SourceObject
            {
                get
                {
                    return _sourceObject;
                }
            }

            DependencyProperty SourceProperty
            {
                get
                {
                    return _sourceProperty;
                }
            }

            #region IValueConverter Members

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // If the source's value comes only from the property metadata default, the target
                // keeps what it already has. Example: a source property that was never set gives
                // BaseValueSource.Default and returns DoNothing, while a locally set value passes
                // through.
                if (DependencyPropertyHelper.GetValueSource(SourceObject, SourceProperty).BaseValueSource == BaseValueSource.Default)
                    return BindingUtils.DoNothing;
                return value;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The binding is one-way, so nothing is ever written back to the source.
                return BindingUtils.DoNothing;
            }

            #endregion
        }

        public static void SetupPropagationBinding(DependencyObject sourceObject, DependencyProperty sourceProperty, string sourcePropertyName,
            DependencyObject targetObject, DependencyProperty targProperty, bool propagateDefault)
        {
            // The path uses the name, while the converter checks the DependencyProperty, so
            // sourcePropertyName and sourceProperty must refer to the same property.
            Binding b = new Binding(sourcePropertyName);
            b.Mode = BindingMode.OneWay;
            b.Source = sourceObject;
            if (!propagateDefault)
                b.Converter = new PropagateNonDefaultConverter(sourceObject, sourceProperty);
            // Any binding already on targProperty of targetObject is replaced.
            BindingOperations.SetBinding(targetObject, targProperty, b);
        }
    }
}
