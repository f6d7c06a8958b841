using System;
using System.Reflection;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Stores information about a custom property.
    /// </summary>
    internal class CustomPropertyInfo
    {
        /// <summary>
        /// _displayName may be null, in which case DisplayName falls back to the name.
        /// </summary>
        string _name;
        string _displayName;
        Type _type;
        bool _isReadOnly;
        /// <summary>
        /// Stays null when the name/type constructor is used.
        /// </summary>
        PropertyInfo _pi;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPropertyInfo"/> class.
        /// </summary>
        public CustomPropertyInfo(PropertyInfo pi)
        {
            _pi = pi;
            _name = pi.Name;
            _type = pi.PropertyType;
            // A property with no setter is treated as read-only.
            _isReadOnly = !pi.CanWrite;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPropertyInfo"/> class.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="displayName">Property display name.</param>
        /// <param name="type">Property type.</param>
        /// <param name="isReadOnly">Whether the property is read only.</param>
        public CustomPropertyInfo(string name, string displayName, Type type, bool isReadOnly)
        {
            // No PropertyInfo is attached here, so PropertyInfo returns null.
            _name = name;
            _displayName = displayName;
            _type = type;
            _isReadOnly = isReadOnly;
        }

        /// <summary>
        /// Gets the <see cref="PropertyInfo"/> object that describes the property.
        /// </summary>
        public PropertyInfo PropertyInfo { get { return _pi; } }
        /// <summary>
        /// Gets the property name.
        /// </summary>
        public string Name { get { return _name; } }
        /// <summary>
        /// Gets the property's display name.
        /// </summary>
        public string DisplayName { get { return _displayName ?? _name; } }
        /// <summary>
        /// Gets the property type.
        /// </summary>
        public Type PropertyType { get { return _type; } }
        /// <summary>
        /// Gets a value that indicates whether the property is read only.
        /// </summary>
        public bool IsReadOnly { get { return _isReadOnly; } }
    }
}
