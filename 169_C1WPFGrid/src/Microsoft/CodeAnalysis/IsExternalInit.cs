#pragma warning disable SA1402 // File may only contain a single type
#pragma warning disable SA1649 // File name should match first type name

namespace Microsoft.CodeAnalysis
{
  /// <summary>
  /// Used to indicate a symbol has been embedded in an assembly using <see cref="EmbeddedAttribute"/>.
  /// </summary>
  internal sealed class EmbeddedAttribute : global::System.Attribute
  {
  }
}

#if !NETCOREAPP3_1_OR_GREATER
namespace System.Runtime.CompilerServices
{

    /// <summary>
    /// Indicates that the specified method requires the ability to modify the value of a value type instance
    /// or the members of a reference type after it has been initialized.
    /// </summary>
    /// <remarks>
    /// This type can be used on an initialize-only property or similar C# 9.0 construct.
    /// More information: <see href="https://docs.microsoft.com/dotnet/api/system.runtime.compilerservices.isexternalinit">Documentation</see>.
    /// </remarks>
    [global::Microsoft.CodeAnalysis.Embedded]
    internal static class IsExternalInit
    {
    }
}

#endif // !NETCOREAPP3_1_OR_GREATER
