/*
 * Declares an internal, memberless marker attribute that can only be placed on assemblies.
 */
using System;
using System.Reflection;

namespace System.Drawing
{
	[Obfuscation(Exclude = true)]
	[AttributeUsage(AttributeTargets.Assembly)]
	internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
		public BitmapSuffixInSatelliteAssemblyAttribute()
		{
		}
	}
}
