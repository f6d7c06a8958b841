/*
 * A data-free marker attribute, applicable once per assembly, whose presence alone carries
 * meaning.
 */
using System;
using System.Drawing;
namespace System.Drawing
{
  	[global::SmartAssembly.Attributes.DoNotObfuscateType]
  	[System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = false)]
	internal class BitmapSuffixInSatelliteAssemblyAttribute :
		System.Attribute
	{
		public BitmapSuffixInSatelliteAssemblyAttribute()
		{
		}
	}
}
