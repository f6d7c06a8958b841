using System;

namespace System.Drawing
{
	[AttributeUsage(AttributeTargets.Assembly)]
	[System.Reflection.Obfuscation(Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BitmapSuffixInSameAssemblyAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Assembly)]
	[System.Reflection.Obfuscation(Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
	}
}
