/*
 * Declares an empty sealed marker attribute whose only information is its presence on a target.
 */
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// It is allowed on types, methods, fields, assemblies and modules, but not on constructors,
    /// properties, events or parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class |
             AttributeTargets.Struct |
             AttributeTargets.Enum |
             AttributeTargets.Method |
             AttributeTargets.Field |
             AttributeTargets.Interface |
             AttributeTargets.Delegate |
             AttributeTargets.Assembly |
             AttributeTargets.Module )]
    internal sealed class DoNotObfuscateAttribute : Attribute{}
}
