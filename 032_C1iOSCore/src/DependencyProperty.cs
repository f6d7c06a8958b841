/*
 * Holds one property's value for many objects at once, keyed by the owning object, and links those
 * values to properties of other objects through bindings. SetBinding reads the source property
 * through Binding.Execute and stores it. When the source raises PropertyChanged, the value is read
 * again. TwoWay bindings are also kept as listeners, so a later SetValue on the target writes the
 * new value back to the source's property path. RemoveBinding looks registrations up by
 * Binding.Equals, unhooks the event handler and resets the stored value to DefaultValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace C1.iOS.Core
{
    /// <summary>
    /// Represents a dependency property that supports binding.
    /// </summary>
    public class DependencyProperty
    {
        /// <summary>
        /// SetValue calls this with (object, old value, new value) before the new value is stored,
        /// and calls _propertyChanged after the store and any write-back to sources; either
        /// delegate may be null.
        /// </summary>
        private Action<object, object, object> _propertyChanging;
        private Action<object, object, object> _propertyChanged;

        internal object DefaultValue { get; private set; }

        /// <summary>
        /// Values stored per owning object; an object with no entry reads as DefaultValue.
        /// </summary>
        private Dictionary<object, object> _values = new Dictionary<object, object>();
        /// <summary>
        /// TwoWay bindings for each target, which SetValue walks to push the target's new value
        /// back to each binding's Source.
        /// </summary>
        private Dictionary<IDependencyObject, List<Binding>> _listeners = new Dictionary<IDependencyObject, List<Binding>>();
        /// <summary>
        /// Non-OneTime bindings whose Source raises PropertyChanged, kept so RemoveBinding can find
        /// them and detach their handlers.
        /// </summary>
        private Dictionary<IDependencyObject, List<Binding>> _bindings = new Dictionary<IDependencyObject, List<Binding>>();

        internal DependencyProperty(object defaultValue, Action<object, object, object> propertyChanging, Action<object, object, object> propertyChanged)
        {
            DefaultValue = defaultValue;
            _propertyChanging = propertyChanging;
            _propertyChanged = propertyChanged;
        }

        /// <summary>
        /// Pass updateListeners as false when the value was just read from a binding source, so it
        /// is not written straight back to that same source.
        /// </summary>
        internal void SetValue(IDependencyObject o, object value, bool updateListeners = true)
        {
            object oldValue;
            if (!_values.TryGetValue(o, out oldValue))
            {
                oldValue = DefaultValue;
            }
            // Equal old and new values end the call with no callbacks and no write-back. Example:
            // with default 0 and no stored entry, SetValue(o, 0) compares equal to the default and
            // stores nothing.
            if (oldValue == null && value == null ||
                oldValue != null && oldValue.Equals(value))
            {
                return;
            }
            if (_propertyChanging != null)
            {
                _propertyChanging(o, oldValue, value);
            }
            _values[o] = value;
            List<Binding> listeners;
            if (updateListeners && _listeners.TryGetValue(o, out listeners))
            {
                foreach (var b in listeners)
                {
                    // A failure in path lookup, ConvertBack or the write skips only this binding;
                    // the other listeners and the changed callback still run.
                    try
                    {
                        // The path is resolved against the source's runtime type only to learn the
                        // property's type t, which ConvertBack receives as its target type.
                        var p = Expression.Parameter(b.Source.GetType(), "o").GetPropertyPathExpression(b.Path);
                        var t = p.Type;
                        var sourceValue = value;
                        if (b.Converter != null)
                            sourceValue = b.Converter.ConvertBack(value, t, b.ConverterParameter, b.ConverterLanguage);
                        b.Source.SetPropertyValue(b.Path, sourceValue);
                    }
                    catch { }
                }
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(o, oldValue, value);
            }
        }

        internal object GetValue(IDependencyObject o)
        {
            object v;
            if (_values.TryGetValue(o, out v))
            {
                return v;
            }
            return DefaultValue;
        }

        /// <summary>
        /// Drops the stored entry so GetValue returns DefaultValue again; neither callback is
        /// raised.
        /// </summary>
        internal void ClearValue(IDependencyObject o)
        {
            if (_values.ContainsKey(o))
            {
                _values.Remove(o);
            }
        }

        /// <summary>
        /// Matching uses Binding.Equals (Mode, Source, Path), so a newly built Binding with those
        /// three values removes the registered one. OneTime bindings were never registered, so they
        /// skip the first lookup.
        /// </summary>
        internal void RemoveBinding(IDependencyObject target, Binding binding)
        {
            List<Binding> bindings;
            if (binding.Mode != BindingMode.OneTime && _bindings.TryGetValue(target, out bindings))
            {
                foreach (var b in bindings)
                {
                    if (b.Equals(binding))
                    {
                        bindings.Remove(b);
                        // The handler is taken from the stored instance b, because the Binding
                        // passed in was never given one.
                        var s = b.Source as INotifyPropertyChanged;
                        if (s != null && b.OnSourcePropertyChanged != null)
                        {
                            s.PropertyChanged -= b.OnSourcePropertyChanged;
                        }
                        break;
                    }
                }
                // Empty lists are removed so the dictionaries hold no entries for targets without
                // bindings.
                if (bindings.Count == 0)
                {
                    _bindings.Remove(target);
                }
            }
            if (binding.Mode == BindingMode.TwoWay)
            {
                List<Binding> listeners;
                if (_listeners.TryGetValue(target, out listeners))
                {
                    foreach (var b in listeners)
                    {
                        if (b.Equals(binding))
                        {
                            listeners.Remove(b);
                            break;
                        }
                    }
                    if (listeners.Count == 0)
                    {
                        _listeners.Remove(target);
                    }
                }
            }
            // The target reverts to DefaultValue without callbacks, whether or not a matching
            // binding was found.
            ClearValue(target);
        }

        internal void SetBinding(IDependencyObject target, Binding binding)
        {
            if (binding.Mode != BindingMode.OneTime)
            {
                var i = binding.Source as INotifyPropertyChanged;
                if (i != null)
                {
                    // The handler reacts only when PropertyName equals the whole Path string, and
                    // it pulls the value with updateListeners false.
                    binding.OnSourcePropertyChanged = (s, e) =>
                    {
                        if (e.PropertyName == binding.Path)
                        {
                            SetValue(target, binding.Execute(typeof(object)), false);
                        }
                    };
                    i.PropertyChanged += binding.OnSourcePropertyChanged;
                    List<Binding> bindings;
                    if (!_bindings.TryGetValue(target, out bindings))
                    {
                        bindings = new List<Binding>();
                        _bindings[target] = bindings;
                    }
                    bindings.Add(binding);
                }
            }
            // TwoWay bindings become listeners even when the source does not raise
            // PropertyChanged.
            if (binding.Mode == BindingMode.TwoWay)
            {
                List<Binding> listeners;
                if (!_listeners.TryGetValue(target, out listeners))
                {
                    listeners = new List<Binding>();
                    _listeners[target] = listeners;
                }
                listeners.Add(binding);
            }
            // Every mode, OneTime included, takes the source's current value once here.
            SetValue(target, binding.Execute(typeof(object)), false);
        }
    }

    internal static class IDependencyObjectEx
    {
        public static void SetBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            // The path string comes from the lambda; converter and mode pass straight through.
            dp.SetBinding(target, new Binding() { Source = source, Path = expr.GetPropertyPath(), Converter = converter, Mode = mode });
        }

        public static void RemoveBinding<T>(this IDependencyObject target, DependencyProperty dp, T source, Expression<Func<T, object>> expr, IValueConverter converter = null, bool overwriteIfAlreadySet = true, BindingMode mode = BindingMode.OneWay)
        {
            // No converter is set here; Equals ignores converters, so the registered binding is
            // still found.
            dp.RemoveBinding(target, new Binding() { Source = source, Path = expr.GetPropertyPath(), Mode = mode });
        }
    }

    /// <summary>
    /// Represents a way to map two dependency objects
    /// </summary>
    internal class Binding
    {
        public IValueConverter Converter { get; set; }

        public string ConverterLanguage { get; set; }

        public BindingMode Mode { get; set; }

        public object ConverterParameter { get; set; }

        public string Path { get; set; }

        public object Source { get; set; }

        internal PropertyChangedEventHandler OnSourcePropertyChanged { get; set; }

        /// <summary>
        /// Reads the value at Path from Source and passes it through Converter when one is set,
        /// using targetType as the conversion target.
        /// </summary>
        internal object Execute(Type targetType)
        {
            object v = Source.GetPropertyValue<object>(Path);
            if (Converter != null)
            {
                v = Converter.Convert(v, targetType, ConverterParameter, ConverterLanguage);
            }
            return v;
        }

        /// <summary>
        /// Source is compared by reference, and Converter, ConverterParameter and ConverterLanguage
        /// play no part in equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var b = obj as Binding;
            if (b == null)
            {
                return false;
            }
            if (b.Mode == Mode && b.Source == Source && b.Path == Path)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
