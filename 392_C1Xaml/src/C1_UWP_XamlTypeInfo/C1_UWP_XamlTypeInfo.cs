/*
 * Delegate shapes for untyped object work: creating an instance, adding items or keyed items,
 * building from a string, and reading or writing values.
 */
using System;

namespace C1.Xaml.C1_UWP_XamlTypeInfo
{
    internal delegate object Activator();
    internal delegate void AddToCollection(object instance, object item);
    internal delegate void AddToDictionary(object instance, object key, object item);
    internal delegate object CreateFromStringMethod(string args);
    internal delegate object Getter(object instance);
    internal delegate void Setter(object instance, object value);
}
