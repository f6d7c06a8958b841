using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Holds the attribute values of a tag whose object is made only when the tag runs (settings, services,
    /// extenders), then sets them on that object and attaches it to its parent; written from its callers.
    /// </summary>
    internal sealed class InnerTagHelper<T> where T : class
    {
        // the values in the order the attributes set them
        private readonly List<KeyValuePair<string, object>> _values = new List<KeyValuePair<string, object>>();
        private readonly Func<string, object, bool> _updateProperty;

        private InnerTagHelper(Func<string, object, bool> updateProperty, object owner, string defaultPropertyName)
        {
            _updateProperty = updateProperty;
            Owner = owner;
            DefaultPropertyName = defaultPropertyName;
        }

        /// <summary>
        /// Makes the helper of a tag.
        /// </summary>
        /// <param name="updateProperty">Sets a value itself and answers true, or leaves it to the helper.</param>
        /// <param name="owner">The tag helper.</param>
        /// <param name="defaultPropertyName">The parent's property that the object goes to, if any.</param>
        public static InnerTagHelper<T> CreateInstance(Func<string, object, bool> updateProperty, object owner, string defaultPropertyName = null)
        {
            return new InnerTagHelper<T>(updateProperty, owner, defaultPropertyName);
        }

        public object Owner { get; private set; }

        /// <summary>
        /// Gets the parent's property that the object goes to when the tag names none.
        /// </summary>
        public string DefaultPropertyName { get; private set; }

        public TValue GetPropertyValue<TValue>(string name, TValue defaultValue = default(TValue))
        {
            var index = IndexOf(name);
            return index < 0 ? defaultValue : (TValue)_values[index].Value;
        }

        public void SetPropertyValue(string name, object value)
        {
            var index = IndexOf(name);
            if (index >= 0)
            {
                _values.RemoveAt(index);
            }
            _values.Add(new KeyValuePair<string, object>(name, value));
        }

        private int IndexOf(string name)
        {
            return _values.FindIndex(kv => kv.Key == name);
        }

        /// <summary>
        /// Gets the object of the tag: the one the parent holds in the property named, when the tag takes it from
        /// there, else a new one (set to that property, where one is named).
        /// </summary>
        public T GetInstance(object parent, Func<object, T> create, string propertyName = null, bool fromProperty = false)
        {
            var property = GetProperty(parent, propertyName);
            if (fromProperty && property != null && property.CanRead)
            {
                var existing = property.GetValue(parent) as T;
                if (existing != null)
                {
                    return existing;
                }
            }
            var obj = create(parent);
            if (property != null && property.CanWrite && property.PropertyType.IsInstanceOfType(obj))
            {
                property.SetValue(parent, obj);
            }
            return obj;
        }

        /// <summary>
        /// Sets the values held on the object.
        /// </summary>
        public void Update(T obj)
        {
            foreach (var kv in _values)
            {
                if (_updateProperty != null && _updateProperty(kv.Key, kv.Value))
                {
                    continue;
                }
                SetValue(obj, kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// Adds the object to the parent's collection of that name.
        /// </summary>
        public void ProcessAsCollectionItem(object parent, T obj, string collectionName)
        {
            var list = GetProperty(parent, collectionName)?.GetValue(parent) as IList;
            if (list != null && !list.Contains(obj))
            {
                list.Add(obj);
            }
        }

        private static PropertyInfo GetProperty(object obj, string name)
        {
            if (obj == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            try
            {
                return obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            }
            catch (AmbiguousMatchException)
            {
                // a property hidden by a derived one: the most derived
                foreach (var p in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.Name == name)
                    {
                        return p;
                    }
                }
                return null;
            }
        }

        private static void SetValue(object obj, string name, object value)
        {
            var property = GetProperty(obj, name);
            if (property == null)
            {
                return;
            }
            if (property.CanWrite)
            {
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (value != null && !type.IsInstanceOfType(value) && value is IConvertible && !type.IsEnum)
                {
                    value = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
                }
                property.SetValue(obj, value);
                return;
            }
            // a read-only dictionary (template bindings) takes the properties of the object given
            var dictionary = property.CanRead ? property.GetValue(obj) as IDictionary<string, string> : null;
            if (dictionary != null)
            {
                dictionary.Clear();
                if (value != null)
                {
                    foreach (var p in value.GetType().GetProperties())
                    {
                        dictionary.Add(p.Name, (string)p.GetValue(value));
                    }
                }
            }
        }
    }
}
