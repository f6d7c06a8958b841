/*
 * Supplies a fixed list of fifteen common types to the TypeListConverter base and converts between
 * types and short names. ConvertTo drops the text up to the first dot, so typeof(int) shows as
 * "Int32" and null shows as "Object". ConvertFrom adds "System." to any name without a dot and
 * resolves it with Type.GetType, which gives null for an unknown name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Provides a list of the common types that can be stored in grid cells.
	/// </summary>
	internal class GridDataTypeConverter : TypeListConverter
	{
		public GridDataTypeConverter()
			: base(_sysTypes)
		{ }
		public override bool CanConvertTo(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string)) return true;
			return base.CanConvertTo(ctx, type);
		}
		public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type type)
		{
			if (type == typeof(string)) return true;
			return base.CanConvertFrom(ctx, type);
		}
		public override object ConvertTo(ITypeDescriptorContext ctx, CultureInfo ci, object obj, Type type)
		{
			if (type == typeof(string))
			{
				if (obj == null) obj = typeof(object);
				var n = obj.ToString();
				// Only the first dot counts, which is enough because every listed type sits
				// directly in the System namespace.
				int last = n.IndexOf('.');
				if (last > -1) n = n.Substring(last + 1);
				return n;
			}
			return base.ConvertTo(ctx, ci, obj, type);
		}
		public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
		{
			if (obj is string)
			{
				string s = (string)obj;
				if (s.IndexOf('.') < 0) s = "System." + s;
				return Type.GetType(s);
			}
			return base.ConvertFrom(ctx, ci, obj);
		}

		#region ** fields
		static Type[] _sysTypes = new Type[] 
		{
			typeof(object),
			typeof(string),
			typeof(DateTime),
			typeof(decimal),
			typeof(int),
			typeof(double),
			typeof(bool),
			typeof(byte),
			typeof(char),
			typeof(short),
			typeof(long),
			typeof(float),
			typeof(ushort),
			typeof(uint),
			typeof(ulong)
		};
		#endregion
	}
}
