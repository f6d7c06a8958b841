/*
 * Declares an empty marker attribute that can be placed on almost every kind of code element.
 */
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Every AttributeTargets kind except ReturnValue and GenericParameter may carry it, including
    /// parameters, the assembly and modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class |
             AttributeTargets.Struct |
             AttributeTargets.Enum |
             AttributeTargets.Constructor |
             AttributeTargets.Method |
             AttributeTargets.Property |
             AttributeTargets.Field |
             AttributeTargets.Event |
             AttributeTargets.Interface |
             AttributeTargets.Delegate |
             AttributeTargets.Assembly |
             AttributeTargets.Module |
             AttributeTargets.Parameter)]
    internal sealed class DoNotPruneAttribute : Attribute{}
}
