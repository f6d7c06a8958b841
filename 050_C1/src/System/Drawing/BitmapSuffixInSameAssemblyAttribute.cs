/*
 * Declares an empty marker attribute for assemblies; only its presence carries meaning.
 */
using System;

namespace System.Drawing
{
	/// <summary>
	/// AllowMultiple defaults to false, so an assembly can carry it once.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BitmapSuffixInSameAssemblyAttribute : Attribute
	{
		public BitmapSuffixInSameAssemblyAttribute()
		{
		}
	}
}
