using System;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable SA1403 // File may only contain a single namespace
#pragma warning disable SA1649 // File name should match first type name
namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// Indicates that the compiler generated the attributed type or member
    /// and the type should be hidden from callers outside the containing assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Module)]
    [ExcludeFromCodeCoverage]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
