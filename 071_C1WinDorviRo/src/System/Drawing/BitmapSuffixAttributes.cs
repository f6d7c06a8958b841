using System;
using SmartAssembly.Attributes;

namespace System.Drawing
{
	/// <summary>
	/// Indicates that embedded bitmap resources have similar suffix in the same assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	[Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscateType]
	class BitmapSuffixInSameAssemblyAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that satellite bitmap resources have similar suffix in the satellite assemblies..
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	[Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
	}

}
