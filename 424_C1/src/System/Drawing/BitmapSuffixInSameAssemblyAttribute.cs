/*
 * Declares an empty attribute with no members, usable only on assemblies.
 */
using System;

namespace System.Drawing
{
	[AttributeUsage(AttributeTargets.Assembly)]
	internal class BitmapSuffixInSameAssemblyAttribute : Attribute
	{
	}
}
