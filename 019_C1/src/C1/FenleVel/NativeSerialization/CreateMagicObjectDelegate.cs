/*
 * Factory delegate that builds an object from a string description.
 */
using System.Runtime.CompilerServices;

namespace C1.FenleVel.NativeSerialization
{
    internal delegate object CreateMagicObjectDelegate(string magicInfo); 
}
