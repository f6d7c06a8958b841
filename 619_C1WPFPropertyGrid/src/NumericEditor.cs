using System;
using System.Reflection;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides a <see cref="C1.WPF.Input.C1NumericBox"/> editor for numeric property types.
    /// </summary>
    public class NumericEditor : BaseEditor<object, C1NumericBox>
    {
        /// <summary>
        /// Returns true if specified property is supported by the editor; otherwise - false.
        /// </summary>
        /// <param name="property">Property to check.</param>
        public override bool Supports(PropertyInfo property)
        {
            // Nullable numeric types are unwrapped first, so int? and double? are accepted as well
            // as int and double.
            return property.PropertyType.GetNonNullableType().IsNumeric();
        }

        /// <summary>
        /// Creates the editor.
        /// This method is called on every editor initialization.
        /// </summary>
        /// <param name="parent">Reference to the parent PropertyGrid instance.</param>
        public override C1NumericBox Create(C1PropertyGrid parent)
        {
            var numeric = new C1NumericBox();
            ApplyEditorStyleProperties(parent, numeric);
            return numeric;
        }

        /// <summary>
        /// Attaches an editor realization.
        /// This method is called on every editor initialization.
        /// </summary>
        public override void Attach(C1NumericBox numeric, PropertyGroup group, Action<C1NumericBox, object> valueChanged)
        {
            // Read-only is set first so the box never takes input while its value and limits are
            // still being set up.
            numeric.IsReadOnly = group.IsReadOnly;

            SetFormat(numeric, group);

            // The value is always read as double, whatever the property's numeric type is.
            numeric.Value = group.GetValue<double>();
            // The handler is kept in Tag so Detach can remove the same delegate instance.
            var handler = new EventHandler<PropertyChangedEventArgs<double>>((s, e) => valueChanged?.Invoke(numeric, numeric.Value));
            numeric.ValueChanged += handler;
            numeric.Tag = handler;
        }

        /// <summary>
        /// Detaches an editor realization.
        /// This method is called on every editor de-initialization.
        /// </summary>
        /// <param name="numeric">The created editor via <see cref="Create"/> method.</param>
        public override void Detach(C1NumericBox numeric)
        {
            var handler = numeric.Tag as EventHandler<PropertyChangedEventArgs<double>>;
            // If Tag was replaced after Attach, the cast yields null and the original handler
            // stays attached.
            numeric.ValueChanged -= handler;
        }

        private void SetFormat(C1NumericBox numericBox, PropertyGroup group)
        {
            // Only the first property in the group decides null handling, limits and format.
            var type = group.Properties[0].PropertyInfo.PropertyType;
            // Null input is allowed only for double and float, nullable or not; integer types
            // always need a value.
            numericBox.AllowNull = type.Equals(typeof(double)) || type.Equals(typeof(float)) || type.Equals(typeof(double?)) || type.Equals(typeof(float?));
            if (!double.IsNaN(group.MinimumValue))
            {
                numericBox.Minimum = group.MinimumValue;
            }
            // Unsigned integral types always get a minimum of 0, and this overrides any minimum
            // set from the group.
            if (group.Properties[0].PropertyInfo.PropertyType.GetNonNullableType().IsNumericIntegralUnsigned())
            {
                numericBox.Minimum = 0;
            }

            // NaN means no limit was declared, so the box keeps its own maximum.
            if (!double.IsNaN(group.MaximumValue))
            {
                numericBox.Maximum = group.MaximumValue;
            }

            bool set = false;
            if (!string.IsNullOrEmpty(group.Format))
            {
                // An invalid Format string is ignored and falls through to the default formats
                // below.
                try
                {
                    numericBox.Format = group.Format;
                    set = true;
                }
                catch { }
            }

            if (!set)
            {
                if (group.Properties[0].PropertyInfo.PropertyType.GetNonNullableType().IsNumericNonIntegral())
                {
                    // Types with a fractional part get two decimals; for example 3.14159 shows as
                    // 3.14.
                    numericBox.Format = "F2";
                }
                else
                {
                    // Integral types show no decimals.
                    numericBox.Format = "F0";
                }
            }
        }
    }
}
