/*
 * Stores per-object property values and bindings in weak tables keyed by the owning object, so
 * entries go away when that object is collected. SetValue compares against the stored or default
 * value, raises the changing callback, stores the value, pushes it to a bound source in two-way
 * and to-source modes, then raises the changed callback. SetBinding records the binding,
 * subscribes to the source except in one-time and to-source modes, and pulls the initial value
 * through SetValue without writing it back. ClearValue and RemoveBinding undo values and bindings
 * and unsubscribe from the source.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.ComponentModel;

namespace C1.Android.Core
{
    /// <summary>
    /// Represents a dependency property that supports binding values to its brothers in its owner class.
    /// </summary>
    public class DependencyProperty
    {
        private Action<object, object, object> _propertyChanging;
        private Action<object, object, object> _propertyChanged;

        /// <summary>
        /// Returned for an object with no stored value, except that a cloneable default is copied
        /// and stored per object on its first read.
        /// </summary>
        internal object DefaultValue { get; private set; }

        /// <summary>
        /// Keys are held weakly, so storing a value here does not keep its owner alive.
        /// </summary>
        private readonly ConditionalWeakTable<object, object> _values = new ConditionalWeakTable<object, object>();
        private readonly ConditionalWeakTable<IDependencyObject, Binding> _bindings = new ConditionalWeakTable<IDependencyObject, Binding>();

        internal DependencyProperty(object defaultValue, Action<object, object, object> propertyChanging, Action<object, object, object> propertyChanged)
        {
            DefaultValue = defaultValue;
            _propertyChanging = propertyChanging;
            _propertyChanged = propertyChanged;
        }

        internal void SetValue(IDependencyObject o, object value, bool updateBindingSource = true)
        {
            object oldValue;
            if (!_values.TryGetValue(o, out oldValue))
            {
                oldValue = DefaultValue;
            }

            // Equal values, tested with the old value's Equals, end the call with no callbacks;
            // for example setting 5 while a default of 5 applies stores nothing.
            if ((oldValue == null && value == null) || (oldValue != null && oldValue.Equals(value)))
                return;

            if (_propertyChanging != null)
                _propertyChanging(o, oldValue, value);

            // ConditionalWeakTable.Add throws on an existing key, so the old entry is removed
            // first.
            _values.Remove(o);
            _values.Add(o, value);

            Binding binding;
            // A write from the source side passes updateBindingSource false to avoid echoing it
            // back. A local set on a binding that writes no source (OneWay, OneTime) drops the binding.
            if (updateBindingSource && _bindings.TryGetValue(o, out binding))
            {
                if (binding.Mode == BindingMode.TwoWay || binding.Mode == BindingMode.OneWayToSource)
                {
                    try
                    {
                        // The source property's type is resolved from the path expression and
                        // passed to ConvertBack as its target type. Any exception while resolving,
                        // converting or writing is ignored, and the changed callback still runs.
                        var type = Expression.Parameter(binding.Source.GetType(), "o").GetPropertyPathExpression(binding.Path).Type;
                        var sourceValue = value;
                        if (binding.Converter != null)
                        {
                            sourceValue = binding.Converter.ConvertBack(value, type, binding.ConverterParameter, binding.ConverterLanguage);
                        }
                        binding.Source.SetPropertyValue(binding.Path, sourceValue);
                    }
                    catch { }
                }
                else
                {
                    _bindings.Remove(o);
                }
            }
            if (_propertyChanged != null)
                _propertyChanged(o, oldValue, value);
        }

        internal object GetValue(IDependencyObject o)
        {
            object value;
            if (_values.TryGetValue(o, out value))
                return value;

            // Cloning a cloneable default gives each object its own copy. This first read stores
            // the copy silently, with no changing or changed callback.
            ICloneable cloneable = DefaultValue as ICloneable;
            if (cloneable != null)
            {
                value = cloneable.Clone();
                _values.Add(o, value);

                return value;
            }

            return DefaultValue;
        }

        internal void ClearValue(IDependencyObject o)
        {
            // Callbacks fire only when a value was stored, and they report the raw default as the
            // new value, not a clone.
            object value;
            if (_values.TryGetValue(o, out value))
            {
                if (_propertyChanging != null)
                    _propertyChanging(o, value, DefaultValue);

                _values.Remove(o);

                if (_propertyChanged != null)
                    _propertyChanged(o, value, DefaultValue);
            }

            Binding binding;
            if (_bindings.TryGetValue(o, out binding))
            {
                DettachNotifications(binding);
                _bindings.Remove(o);
            }
        }

        /// <summary>
        /// The stored binding is detached only if it equals the given one, but the target's value
        /// is cleared whenever any binding is stored for it.
        /// </summary>
        internal void RemoveBinding(IDependencyObject target, Binding binding)
        {
            Binding b;
            if (_bindings.TryGetValue(target, out b))
            {
                if (b.Equals(binding))
                {
                    DettachNotifications(b);
                    _bindings.Remove(target);
                }

                ClearValue(target);
            }
        }

        internal void SetBinding(IDependencyObject target, Binding binding)
        {
            // Remove then Add replaces an earlier binding for the target, since Add throws when
            // the key already exists.
            _bindings.Remove(target);
            _bindings.Add(target, binding);
            // OneWayToSource only writes the target's changes to the source: the source is not read.
            if (binding.Mode == BindingMode.OneWayToSource)
                return;
            AttachNotifications(target, binding);

            // Passing false stops the value just read from being written back to the source.
            SetValue(target, binding.Execute(typeof(object)), false);
        }

        private void AttachNotifications(IDependencyObject target, Binding binding)
        {
            if (binding.Mode != BindingMode.OneTime)
            {
                var bindingObject = binding.Source as INotifyPropertyChanged;
                if (bindingObject != null)
                {
                    // The handler is kept on the binding so DettachNotifications can remove that
                    // same delegate. Only an event whose PropertyName equals the binding's whole
                    // Path string triggers a refresh.
                    binding.OnSourcePropertyChanged = (s, e) =>
                    {
                        if (e.PropertyName == binding.Path)
                        {
                            SetValue(target, binding.Execute(typeof(object)), false);
                        }
                    };
                    bindingObject.PropertyChanged += binding.OnSourcePropertyChanged;
                }
            }
        }

        private static void DettachNotifications(Binding binding)
        {
            // This mode test mirrors the subscription rules: AttachNotifications skips one-time
            // bindings, and SetBinding returns before subscribing for to-source bindings.
            if (binding.Mode != BindingMode.OneTime && binding.Mode != BindingMode.OneWayToSource)
            {
                var bindingObject = binding.Source as INotifyPropertyChanged;
                if (bindingObject != null && binding.OnSourcePropertyChanged != null)
                {
                    bindingObject.PropertyChanged -= binding.OnSourcePropertyChanged;
                }
            }
        }
    }
}
