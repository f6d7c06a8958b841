/*
 * Converts between Type values and their full names for the property grid, and offers a drop-down
 * of suggested types. Strings become types through Type.GetType, and types become their FullName.
 * For designer code generation it returns an InstanceDescriptor that rebuilds the type by calling
 * Type.GetType with that name. DataColumnTypeTypeConverter, which ColumnStyleRule.ColumnType uses,
 * fills the drop-down with a fixed set of primitive, date, time and string types.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace C1.C1DataExtender
{
	public abstract class TypeTypeConverter : TypeConverter
	{
		public TypeTypeConverter()
		{
		}

		/// <summary>
		/// The list is not exclusive, so names outside the standard values may be typed in.
		/// </summary>
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return false;
		}

		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
			return true;
		}

		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			if(sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom( context, sourceType );
		}

		/// <summary>
		/// Text for which NullHelper.IsNullOrEmpty holds gives null. Otherwise Type.GetType
		/// resolves the name and returns null for an unknown name rather than throwing.
		/// </summary>
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			string text = value as string;
			if(value == null)
			{
				return null;
			}
			if(text != null)
			{
				if(NullHelper.IsNullOrEmpty( text ))
				{
					return null;
				}
				return Type.GetType( text );
			}
			return base.ConvertFrom( context, culture, value );
		}

		public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
		{
			if(destinationType == typeof(string) ||
				destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo( context, destinationType );
		}

		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			if(destinationType == typeof(string))
			{
				if(value != null)
				{
					return ((Type)value).FullName;
				}
				return "";
			}
			if(destinationType == typeof(InstanceDescriptor))
			{
				if(value == null)
				{
					return null;
				}
				// Generated code calls Type.GetType(string) with the type's full name.
				MemberInfo getTypeMethod = typeof(Type).GetMethod( "GetType", new Type[] { typeof(string) } );
				object[] arguments = new object[] { ((Type)value).FullName };
				return new InstanceDescriptor( getTypeMethod, arguments );
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}
	}

	public class DataColumnTypeTypeConverter : TypeTypeConverter
	{
		private static readonly StandardValuesCollection standardValues;

		public DataColumnTypeTypeConverter()
		{
		}

		/// <summary>
		/// The list of sixteen types is built once and shared by every instance of this converter.
		/// </summary>
		static DataColumnTypeTypeConverter()
		{
			Type[] types =
			{
				typeof(bool),
				typeof(byte),
				typeof(char),
				typeof(DateTime),
				typeof(decimal),
				typeof(double),
				typeof(short),
				typeof(int),
				typeof(long),
				typeof(sbyte),
				typeof(float),
				typeof(string),
				typeof(TimeSpan),
				typeof(ushort),
				typeof(uint),
				typeof(ulong)
			};
			standardValues = new StandardValuesCollection( types );
		}

		public override StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
			return standardValues;
		}
	}
}
