/*
 * Empty marker attribute for methods; it carries no data.
 */
using System;

namespace SmartAssembly.Attributes
{
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ReportExceptionAttribute : Attribute
	{
		public ReportExceptionAttribute()
            : base()
		{
		}
	}
}
