/*
 * Empty marker attribute with no data, which AttributeUsage allows only on methods.
 */
using System;

namespace SmartAssembly.Attributes
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscate()]
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{	
		public ReportExceptionAttribute()
		{
		}
	}
}
