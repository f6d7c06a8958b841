/*
 * Holds a property's name, display name, type and read-only flag, taken either from a reflected
 * PropertyInfo or from values given directly. Only the PropertyInfo constructor keeps the
 * PropertyInfo; after the other one, PropertyInfo returns null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Threading;

namespace C1.WPF.FlexGrid
{
    internal class CustomPropertyInfo
    {
        private string _name;
        private string _displayName;
        private Type _type;
        private bool _isReadOnly;
        private PropertyInfo _pi;

        public CustomPropertyInfo(PropertyInfo pi)
        {
            _pi = pi;
            _name = pi.Name;
            _type = pi.PropertyType;
            // A property without a set accessor counts as read-only.
            _isReadOnly = !pi.CanWrite;
        }

        public CustomPropertyInfo(string name, string displayName, Type type, bool isReadOnly)
        {
            _name = name;
            _displayName = displayName;
            _type = type;
            _isReadOnly = isReadOnly;
        }

        public PropertyInfo PropertyInfo
        {
            get { return _pi; }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string DisplayName
        {
            get
            {
                // Falls back to Name when no display name was given, which is always the case
                // after the PropertyInfo constructor.
                return _displayName ?? _name;
            }
        }

        public Type PropertyType
        {
            get
            {
                return _type;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
        }
    }
}
