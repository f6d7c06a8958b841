/*
 * Declares an empty attribute with no members or usage restrictions.
 */
using System;

internal class __NotSupportGcResizeAttribute : Attribute
{
	public __NotSupportGcResizeAttribute()
	{
	}
}
