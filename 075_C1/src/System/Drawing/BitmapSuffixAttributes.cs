using System;

namespace System.Drawing
{
	[AttributeUsage(AttributeTargets.Assembly)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BitmapSuffixInSameAssemblyAttribute : Attribute
	{
		public BitmapSuffixInSameAssemblyAttribute()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Assembly)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
		public BitmapSuffixInSatelliteAssemblyAttribute()
		{
		}
	}
}
