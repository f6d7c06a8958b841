using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace C1.WPF
{
    /// <summary>
    /// The properties ObjectEx reads a value through when its path is empty or an indexer: a type's default
    /// properties (those its DefaultPropertyAttribute names) and its indexers. No part holds these; they are
    /// written from their caller, ObjectEx.
    /// </summary>
    internal static class TypePropertiesEx
    {
        public static PropertyInfo[] GetDefaultProperties(this Type type)
        {
            return type.GetCustomAttributes(typeof(DefaultPropertyAttribute), true).Cast<DefaultPropertyAttribute>()
                .Select(a => type.GetProperty(a.Name)).Where(p => p != null && p.GetIndexParameters().Length == 0).ToArray();
        }

        public static PropertyInfo[] GetIndexerProperties(this Type type)
        {
            return type.GetProperties().Where(p => p.GetIndexParameters().Length > 0).ToArray();
        }
    }
}
