/*
 * Provides dependency properties whose value can be recalculated from the owner through a function
 * given at registration. Register creates the property, stores its calculation in a static table,
 * and wraps the change callback so that it stays silent while Update writes a calculated value.
 * Update recalculates only when forced or when the local value is a binding, and GetValue always
 * forces a recalculation before reading. Both tables are static, so all owners share them.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    static class CalculatedDependencyProperty
    {
        /// <summary>
        /// Update looks properties up here, so it only accepts properties that were created by
        /// Register.
        /// </summary>
        static Dictionary<DependencyProperty, Metadata> _metadata = new Dictionary<DependencyProperty, Metadata>();
        /// <summary>
        /// Holds the (object, property) pairs that Update is writing at this moment. Only the
        /// presence of a key is checked, so the bool value has no meaning.
        /// </summary>
        static Dictionary<UpdateKey, bool> _updating = new Dictionary<UpdateKey, bool>();

        public static DependencyProperty Register<Property, Owner>(string name,
            Action<Owner, Property> onChanged, Func<Owner, Property> calculate)
            where Owner : DependencyObject
        {
            Metadata metadata = new Metadata()
            {
                Calculate = o => calculate((Owner)o)
            };

            DependencyProperty p = DependencyProperty.Register(
                name, typeof(Property), typeof(Owner),
                new PropertyMetadata(typeof(Property) == typeof(string) ? (object)"" : default(Property), (s, e) =>
                {
                    // While Update writes its own calculated value, the callback skips onChanged,
                    // so a recalculation does not trigger it again.
                    if (!_updating.ContainsKey(new UpdateKey(s, e.Property)))
                    {
                        onChanged((Owner)s, (Property)e.NewValue);
                    }
                })
            );

            _metadata[p] = metadata;
            return p;
        }

        public static void Update(DependencyObject obj, DependencyProperty property)
        {
            Update(obj, property, false);
        }

        public static void Update(DependencyObject obj, DependencyProperty property, bool force)
        {
            // Without force, the value is recalculated only when the local value is a binding.
            if((force || obj.ReadLocalValue(property) is Windows.UI.Xaml.Data.BindingBase))
            {
                Metadata metadata = _metadata[property];

                UpdateKey key = new UpdateKey(obj, property);
                // The flag is set before SetValue and removed after it, so the change callback
                // fires inside that window and sees the flag.
                _updating[key] = true;
                obj.SetValue(property, metadata.Calculate(obj));
                _updating.Remove(key);
            }
        }

        public static Property GetValue<Property>(DependencyObject obj, DependencyProperty property)
        {
            // Forcing the update means the value returned is always newly calculated.
            Update(obj, property, true);
            return (Property)obj.GetValue(property);
        }

        private class Metadata
        {
            public Func<object, object> Calculate;
        }
        private class UpdateKey
        {
            public object Object { get; set; }
            public DependencyProperty Property
            {
                get; set;
            }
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
                // Only the object is hashed, and Equals then tells properties on the same object
                // apart.
                return Object.GetHashCode();
            }
        }
    }
}
