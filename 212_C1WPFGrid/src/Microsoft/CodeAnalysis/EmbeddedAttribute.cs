#if NETCORE || NETSTD || PORTABLE 

using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute {
    }
}
#endif
