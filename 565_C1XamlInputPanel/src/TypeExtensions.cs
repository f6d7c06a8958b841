// Written from its caller (the panel's collection view asks whether it can make an item of its item type): no UWP part
// that this assembly references holds it.
using System;
using System.Reflection;

namespace C1.Xaml.InputPanel
{
    internal static class TypeExtensions
    {
        /// <summary>The type's public parameterless constructor, or null.</summary>
        public static ConstructorInfo GetDefaultPublicCtor(this Type type)
        {
            return type.GetConstructor(Type.EmptyTypes);
        }
    }
}
