/*
 * Parameterless factory delegate for native serialization that returns an object.
 */
using System.Runtime.CompilerServices;

namespace C1.FenleVel.NativeSerialization
{
    internal delegate object CreateObjectDelegate(); 
}
