/*
 * Both WriteLine overloads have empty bodies, so every call returns at once and writes nothing.
 */
namespace C1.FenleVelClient.Debug
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
  [SmartAssembly.Attributes.DoNotObfuscate]
  internal class DebugUtils
   {
     public static void WriteLine(string s)
     {

     }

     public static void WriteLine(string formatMask, params object[] args)
     {
     }

   }
}
