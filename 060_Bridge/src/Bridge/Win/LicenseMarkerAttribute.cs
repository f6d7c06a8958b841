/*
 * Assembly-level attribute with no data, allowed once per assembly, so only its presence can be
 * tested.
 */
namespace Bridge.Win
{
	using System;

	[AttributeUsageAttribute(
		 AttributeTargets.Assembly
		, Inherited=false
		, AllowMultiple=false)]
	internal class LicenseMarkerAttribute
		: Attribute
	{
		public LicenseMarkerAttribute()
		{}
	}
}
