/*
 * Callback that receives one object value and returns nothing.
 */
namespace C1.FenleVel.NativeSerialization
{
	internal delegate void SetReferencedObjectDelegate(object v);
}
