/*
 * Empty marker attribute usable only on classes, structs, enums and interfaces, with no members or
 * arguments.
 */
using System;

namespace SmartAssembly.Attributes
{
    [AttributeUsage( AttributeTargets.Class |
             AttributeTargets.Struct |
             AttributeTargets.Enum |
             AttributeTargets.Interface )]
    internal sealed class DoNotSealTypeAttribute : Attribute{}
}
