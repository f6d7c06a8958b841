using System;

namespace System.Drawing
{
	/// <summary>
	/// This class added for support Interscope SmartAssembly
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[AttributeUsage( AttributeTargets.Assembly )]
	internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
	}

}
