/*
 * Lets a caller supply an Assembly through its single GetCallingAssembly method.
 */
using System.Reflection;
using System.Resources;
namespace C1.Win {
	internal interface ICallerAssemblyProvider {
		System.Reflection.Assembly GetCallingAssembly();
	}
} // C1.Win
