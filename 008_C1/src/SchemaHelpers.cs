/*
 * Declares an internal helper holding a static method that takes four Hashtables and a name.
 */
using System.Collections;

internal class SchemaHelpers
{
	internal static void ApplyTables( Hashtable hashtable1, Hashtable hashtable2, Hashtable hashtable3, Hashtable hashtable4, string name )
	{
	}
}
