using System;

namespace System.Drawing
{
	/// <summary>
	/// Deprecated and not used. Only for compatiblity.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
    internal class BitmapSuffixInSameAssemblyAttribute: Attribute
	{
		/// <summary>
		/// Create new instance of the class. Deprecated and not used.
		/// </summary>
		public BitmapSuffixInSameAssemblyAttribute()
		{
		}
	}
}
