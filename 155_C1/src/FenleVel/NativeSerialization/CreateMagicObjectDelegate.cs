/*
 * Factory delegate that builds an object from a magicInfo string.
 */
namespace C1.FenleVel.NativeSerialization
{
	internal delegate object CreateMagicObjectDelegate(string magicInfo);
}
