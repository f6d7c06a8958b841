using System;

namespace System.Drawing
{
	/// <summary>
	/// A marker with no members. Its presence on the assembly is the only information it carries.
	/// It can be applied once, and only to an assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	class BitmapSuffixInSameAssemblyAttribute : Attribute
	{
		/// <summary>
		/// Creates a new instance of the BitmapSuffixInSameAssemblyAttribute class.
		/// </summary>
		public BitmapSuffixInSameAssemblyAttribute()
		{
		}
	}

	/// <summary>
	/// This is the satellite-assembly counterpart of the marker above, with the same usage rules.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
		/// <summary>
		/// Creates a new instance of the BitmapSuffixInSatelliteAssemblyAttribute class.
		/// </summary>
		public BitmapSuffixInSatelliteAssemblyAttribute()
		{
		}
	}
}
