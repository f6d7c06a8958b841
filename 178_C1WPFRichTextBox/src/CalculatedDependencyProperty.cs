/*
 * Registers dependency properties whose values are computed from their owner by a stored function,
 * and recomputes them on demand. Update writes the calculated value back while its key is listed
 * in _updating, so the change callback skips onChanged for values that came from the calculation;
 * only values set by other code reach onChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF.RichTextBox
{
    internal static class CalculatedDependencyProperty
    {
        public static DependencyProperty Register<Property, Owner>(string name, Action<Owner, Property> onChanged, Func<Owner, Property> calculate) where Owner : DependencyObject
        {
            var metadata = new Metadata { Calculate = o => calculate((Owner)o) };
            var property = DependencyProperty.Register(name, typeof(Property), typeof(Owner), new PropertyMetadata((s, e) =>
            {
                // Changes made by Update are flagged in _updating and do not call onChanged.
                if (!_updating.ContainsKey(new UpdateKey(s, e.Property)))
                    onChanged((Owner)s, (Property)e.NewValue);
            }));
            _metadata[property] = metadata;
            return property;
        }

        public static void Update(DependencyObject obj, DependencyProperty property)
        {
            Update(obj, property, false);
        }

        public static void Update(DependencyObject obj, DependencyProperty property, bool force)
        {
            // Without force, recomputation happens only when the local value is a binding
            // expression; the property must have come from Register, or the lookup throws.
            if (force || obj.ReadLocalValue(property) is BindingExpressionBase)
            {
                var metadata = _metadata[property];
                var key = new UpdateKey(obj, property);
                _updating[key] = true;
                obj.SetValue(property, metadata.Calculate(obj));
                _updating.Remove(key);
            }
        }

        public static Property GetValue<Property>(DependencyObject obj, DependencyProperty property)
        {
            // Reading always recomputes first, so the returned value reflects the owner's current
            // state.
            Update(obj, property, true);
            return (Property)obj.GetValue(property);
        }

        private class Metadata
        {
            public Func<object, object> Calculate;
        }

        private static Dictionary<DependencyProperty, Metadata> _metadata = new Dictionary<DependencyProperty, Metadata>();

        private class UpdateKey
        {
            public object Object { get; set; }
            public DependencyProperty Property { get; set; }

            public UpdateKey(object obj, DependencyProperty property)
            {
                Object = obj;
                Property = property;
            }

            public override bool Equals(object obj)
            {
                UpdateKey key = obj as UpdateKey;
                return key != null && key.Object == Object && key.Property == Property;
            }
            public override int GetHashCode()
            {
                // Hashing by the object alone stays consistent with Equals, since equal keys share
                // the same object.
                return Object.GetHashCode();
            }
        }

        /// <summary>
        /// Keys of properties currently being written by Update, shared by all owners.
        /// </summary>
        private static Dictionary<UpdateKey, bool> _updating = new Dictionary<UpdateKey, bool>();
    }
}
