/*
 * Returns each lookup key unchanged as its own string; the class cannot be instantiated.
 */
using System;
using System.Resources;

namespace C1.C1Zip
{
	/// <summary>
	/// String Tables. 
	/// </summary>
	internal class StringTables
	{
		private StringTables()
		{
		}
		
		internal static string GetString(string key)
		{
			return key;
		}
	}	
}
