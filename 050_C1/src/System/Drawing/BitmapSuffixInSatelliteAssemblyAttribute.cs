/*
 * Declares a second empty assembly-level marker attribute, alongside the same-assembly one.
 */
using System;

namespace System.Drawing
{
	[AttributeUsage(AttributeTargets.Assembly)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
		/// <summary>
		/// The only constructor takes no arguments, so the attribute is applied bare.
		/// </summary>
		public BitmapSuffixInSatelliteAssemblyAttribute()
		{
		}
	}
}
