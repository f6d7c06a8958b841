/*
 * Lets the designer write a ColumnCollection as a constructor call. For an InstanceDescriptor
 * target it builds a descriptor for a six-int, one-string constructor; other targets go to
 * ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace C1.Win.BrateTra.Design
{
	internal class GridColumnConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type dstType)
		{
			if (dstType == typeof(InstanceDescriptor)) return true;
			return base.CanConvertTo(context, dstType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type dstType)
		{
			if (dstType == null) throw new ArgumentNullException("dstType");
			if (dstType == typeof(InstanceDescriptor))
			{
				// The order of these types must match a ColumnCollection constructor exactly, or
				// GetConstructor returns null.
				Type[] types = new[] { typeof(int), typeof(int), typeof(int), typeof(int), typeof(int), typeof(int), typeof(string) };
				ConstructorInfo cnstr = typeof(ColumnCollection).GetConstructor(types);

				ColumnCollection cc = value as ColumnCollection;
				// A value that is not a ColumnCollection, null included, gets fixed values: Count
				// 10, Fixed 1, Frozen 0, MinSize 0, MaxSize 0, DefaultSize 75, and an empty
				// string.
				if (cc == null) return new InstanceDescriptor(cnstr, new object[] { 10, 1, 0, 0, 0, 75, "" });
				// Arguments follow the type array's order, with C0(false) supplying the final
				// string.
				return new InstanceDescriptor(cnstr, new object[] { cc.Count, cc.Fixed, cc.Frozen, cc.MinSize, cc.MaxSize, cc.DefaultSize, cc.C0(false) });
			}
			return base.ConvertTo(context, culture, value, dstType);
		}
	}
}
