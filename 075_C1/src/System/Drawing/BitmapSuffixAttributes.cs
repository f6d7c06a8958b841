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

#if REPEATED_TYPE // built from 234_C1's copy
	[AttributeUsage(AttributeTargets.Assembly)]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
		public BitmapSuffixInSatelliteAssemblyAttribute()
		{
		}
	}
#endif
}
