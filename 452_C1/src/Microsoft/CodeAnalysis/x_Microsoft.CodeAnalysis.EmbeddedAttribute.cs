/*
 * Declares an empty internal sealed attribute that cannot be subclassed.
 */
namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : global::System.Attribute
    {
    }
}
