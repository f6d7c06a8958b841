/*
 * Empty marker attribute that holds no data; AttributeUsage allows it only on classes, structs,
 * constructors and methods.
 */
using System;

namespace SmartAssembly.Attributes
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscate()]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{
		
		public ObfuscateControlFlowAttribute()
		{
		}
	}
}
