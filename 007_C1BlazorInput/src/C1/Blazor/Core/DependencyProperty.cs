// Written from the callers (no part holds C1.Blazor.Core for Blazor): the dependency properties of the Blazor
// controls. A control registers each property once (DependencyPropertyEx.Register<TOwner, TValue>) with its default
// value and change callback; its [Parameter] property reads and writes the value through GetValue/SetValue/ClearValue.
namespace C1.Blazor.Core
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// An object that holds dependency property values.
    /// </summary>
    public interface IDependencyObject
    {
    }

    /// <summary>
    /// A property whose value an object holds apart from its fields, with a default and a change callback.
    /// </summary>
    public class DependencyProperty
    {
        static readonly ConditionalWeakTable<object, Dictionary<DependencyProperty, object>> Values =
            new ConditionalWeakTable<object, Dictionary<DependencyProperty, object>>();

        readonly Func<object, object, object> _coerce;
        readonly Action<object, object, object> _changed;

        internal DependencyProperty(string name, Type ownerType, Type propertyType, object defaultValue,
            Func<object, object, object> coerce, Action<object, object, object> changed)
        {
            Name = name;
            OwnerType = ownerType;
            PropertyType = propertyType;
            DefaultValue = defaultValue;
            _coerce = coerce;
            _changed = changed;
        }

        public string Name { get; private set; }

        public Type OwnerType { get; private set; }

        public Type PropertyType { get; private set; }

        public object DefaultValue { get; private set; }

        public object GetValue(object owner)
        {
            object value;
            return Values.GetOrCreateValue(owner).TryGetValue(this, out value) ? value : DefaultValue;
        }

        /// <summary>
        /// Sets the value; the change callback runs when the value differs from the old one (or always when
        /// <paramref name="onlyIfChanged"/> is false).
        /// </summary>
        public void SetValue(object owner, object value, bool onlyIfChanged = true)
        {
            var oldValue = GetValue(owner);
            if (_coerce != null)
                value = _coerce(owner, value);
            Values.GetOrCreateValue(owner)[this] = value;
            if (_changed != null && (!onlyIfChanged || !Equals(oldValue, value)))
                _changed(owner, oldValue, value);
        }

        /// <summary>
        /// Removes the value set, so that the default is read again.
        /// </summary>
        public void ClearValue(object owner)
        {
            var oldValue = GetValue(owner);
            Values.GetOrCreateValue(owner).Remove(this);
            if (_changed != null && !Equals(oldValue, DefaultValue))
                _changed(owner, oldValue, DefaultValue);
        }
    }

    /// <summary>
    /// Registers dependency properties.
    /// </summary>
    public static class DependencyPropertyEx
    {
        /// <param name="name">The property's name.</param>
        /// <param name="defaultValue">The value read while none is set.</param>
        /// <param name="coerce">Gives the value to store for the one set.</param>
        /// <param name="changed">Called with the owner, the old and the new value after a change.</param>
        /// <param name="validate">Tells whether a value may be set; a value it refuses throws.</param>
        /// <param name="invalidates">Whether a change re-renders the owner.</param>
        public static DependencyProperty Register<TOwner, TValue>(string name, TValue defaultValue = default(TValue),
            Func<TOwner, TValue, TValue> coerce = null, Action<TOwner, TValue, TValue> changed = null,
            Func<TValue, bool> validate = null, bool invalidates = false)
        {
            return new DependencyProperty(name, typeof(TOwner), typeof(TValue), defaultValue,
                (owner, value) =>
                {
                    var v = value == null ? default(TValue) : (TValue)value;
                    if (validate != null && !validate(v))
                        throw new ArgumentException(string.Format("'{0}' is not a valid value of {1}.", value, name));
                    return coerce == null ? v : coerce((TOwner)owner, v);
                },
                (owner, oldValue, newValue) =>
                {
                    if (changed != null)
                        changed((TOwner)owner, oldValue == null ? default(TValue) : (TValue)oldValue, newValue == null ? default(TValue) : (TValue)newValue);
                    if (invalidates)
                        (owner as C1View)?.Invalidate();
                });
        }
    }
}
