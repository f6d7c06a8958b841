/*
 * Holds one assembly-wide static Hashtable, which stays null until some code assigns it.
 */
using System.Collections;

internal class SharedState
{
	internal static Hashtable Cache;
}
