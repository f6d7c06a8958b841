namespace System.Drawing
{
	/// <summary>
	/// Indicates that satellite assemblies include a suffix (such as ".small" or ".large") in the names that they use
	/// to identify cultural image resources.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[AttributeUsage(AttributeTargets.Assembly)]
	internal class BitmapSuffixInSatelliteAssemblyAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:System.Drawing.BitmapSuffixInSatelliteAssemblyAttribute" /> class.
		/// </summary>
		public BitmapSuffixInSatelliteAssemblyAttribute()
		{
		}
	}
}
