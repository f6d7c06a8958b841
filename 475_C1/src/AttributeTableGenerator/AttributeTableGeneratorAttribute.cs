/*
 * Empty attribute usable only on classes, carrying no data or behavior.
 */
using System;

namespace C1.AttributeTableGenerator
{
	[AttributeUsage(AttributeTargets.Class)]
	internal class AttributeTableGeneratorAttribute : Attribute
	{
	}
}
