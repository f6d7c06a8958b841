/*
 * Registers dependency properties whose value comes from a calculation callback, and keeps that
 * callback in a static map keyed by the property. Update recomputes the value and writes it with
 * SetValue, either when forced or when the local value is a binding. While it writes, the object
 * and property pair is listed in _updating, so the change handler skips onChanged and only changes
 * made from outside reach it. GetValue always forces that recalculation before reading the value.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Ext = System.Collections.Generic;

namespace C1.Xaml.RichTextBox
{
    static class CalculatedDependencyProperty
    {
        /// <summary>
        /// Update needs every property it is given to have been registered through this method,
        /// because it reads the calculator straight from _metadata.
        /// </summary>
        public static DependencyProperty Register<Property, Owner>(string name, Action<Owner, Property> onChanged, Func<Owner, Property> calculate)
            where Owner : DependencyObject
        {
            var metadata = new Metadata
            {
                Calculate = o => calculate((Owner)o)
            };
            var property = DependencyProperty.Register
            (name, typeof(Property), typeof(Owner),
                new PropertyMetadata(typeof(Property) == typeof(string) ? (object)"" : default(Property), (s, e) =>
                {
                    if (!_updating.ContainsKey(new UpdateKey(s, e.Property)))
                        onChanged((Owner)s, (Property)e.NewValue);
                })
            );
            _metadata[property] = metadata;
            return property;
        }

        public static void Update(DependencyObject obj, DependencyProperty property)
        {
            Update(obj, property, false);
        }

        public static void Update(DependencyObject obj, DependencyProperty property, bool force)
        {
            // Without force, the value is recalculated only when the local value is a BindingBase
            // instance; otherwise it is left unchanged.
            if (force || obj.ReadLocalValue(property) is Windows.UI.Xaml.Data.BindingBase)
            {
                var metadata = _metadata[property];
                var key = new UpdateKey(obj, property);
                // The key is set before SetValue and removed after it, so the change callback
                // raised during this write sees the key and skips onChanged.
                _updating[key] = true;
                obj.SetValue(property, metadata.Calculate(obj));
                _updating.Remove(key);
            }
        }

        public static Property GetValue<Property>(DependencyObject obj, DependencyProperty property)
        {
            Update(obj, property, true);
            return (Property)obj.GetValue(property);
        }

        class Metadata
        {
            public Func<object, object> Calculate;
        }

        static Ext.Dictionary<DependencyProperty, Metadata> _metadata = new Ext.Dictionary<DependencyProperty, Metadata>();

        class UpdateKey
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
                var other = obj as UpdateKey;
                return other != null && other.Object == Object && other.Property == Property;
            }
            /// <summary>
            /// The hash uses only Object, so keys for different properties of one object share a
            /// hash, and Equals tells them apart by Property with reference comparison.
            /// </summary>
            public override int GetHashCode()
            {
                return Object.GetHashCode();
            }
        }

        static Ext.Dictionary<UpdateKey, bool> _updating = new Ext.Dictionary<UpdateKey, bool>();
    }
}
