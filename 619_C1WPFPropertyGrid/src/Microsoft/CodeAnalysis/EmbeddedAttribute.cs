/*
 * Declares an empty internal attribute class in Microsoft.CodeAnalysis, with warnings disabled.
 */
#pragma warning disable

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : System.Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
