/*
 * Parameterless factory delegate whose result is typed as object.
 */
namespace C1.FenleVel.NativeSerialization
{
	internal delegate object CreateObjectDelegate();
}
