/*
 * Keeps the expandable property-grid behaviour but refuses conversion to and from string, leaving
 * every other type to the base converter.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1List
{
	public class GenericTypeConverter:System.ComponentModel.ExpandableObjectConverter
	{
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType != typeof(string) && base.CanConvertFrom (context, sourceType);
		}
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type type)
		{
			return type != typeof(string) && base.CanConvertTo (context, type);
		}
	}
}
