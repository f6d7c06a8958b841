/*
 * Declares a sealed marker attribute with no data, which can be placed only on properties.
 */
using System;

namespace C1.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class SchemaDefPropertyAttribute : Attribute
    {
        public SchemaDefPropertyAttribute()
        {
        }
    }
}
