/*
 * Callback handed one object, the referenced object to set.
 */
using System.Runtime.CompilerServices;

namespace C1.FenleVel.NativeSerialization
{
    internal delegate void SetReferencedObjectDelegate(object v);
}
