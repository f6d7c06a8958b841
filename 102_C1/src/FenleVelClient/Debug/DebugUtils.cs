/*
 * Writes debug trace lines prefixed with the current local time.
 */
using System;
using System.Diagnostics;

namespace C1.FenleVelClient.Debug
{
	/// <summary>
	/// Summary description for DebugUtils.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]	
	internal class DebugUtils
	{
		public static void WriteLine(string s)
		{
			System.Diagnostics.Debug.WriteLine(DateTime.Now.ToString()+" - "+s);
		}
		
		public static void WriteLine(string formatMask, params object[] args)
		{
			// Arguments are formatted first, so the timestamp is added afterwards and never passes
			// through string.Format.
			WriteLine(string.Format(formatMask, args));
		}
	}
}
