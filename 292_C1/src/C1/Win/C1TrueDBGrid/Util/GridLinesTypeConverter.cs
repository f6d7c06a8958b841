/*
 * Converts a grid-lines object to and from a "color,style" string for property editing, and
 * describes how the designer recreates it. ConvertTo reads the Color and Style properties by name
 * through TypeDescriptor and turns each into text with its own type's converter and the invariant
 * culture. ConvertFrom splits the string at its last comma, parses the color with the Color
 * converter and the style with Enum.Parse, and sets both by reflection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
namespace C1.Win.C1TrueDBGrid.Util
{
	public class GridLinesTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if( sourceType == typeof(string) )
				return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if( destinationType == typeof(string) )
				return true;
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Parsing goes through the target type's own converter with the invariant culture, so
		/// stored strings do not depend on the machine locale; the result is null when that type
		/// cannot convert from a string.
		/// </summary>
		private object ConvertFromString(string valueStr, Type destType)
		{
			System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(destType);
			if( ( converter != null ) && converter.CanConvertFrom(null, typeof(string)) )
			{
				return converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, valueStr);
			}
			return null;
		}
		
		private string ConvertToString(object value)
		{
			System.ComponentModel.TypeConverter converter = System.ComponentModel.TypeDescriptor.GetConverter(value);
			if( ( converter != null ) && converter.CanConvertTo(null, typeof(string)) )
			{
				return converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, value);
			}
			return value.ToString();
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == null)
			{
				throw new ArgumentNullException("destinationtype");
			}
			if( destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) )
			{
				ConstructorInfo ctor = typeof(GridLines).GetConstructor(new Type[] {});
				// The parameterless GridLines constructor with isComplete false tells the designer
				// serializer to create the object first and then set its properties separately.
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, null, false);
			}
			if( destinationType == typeof(string) )
			{
				string propStr = string.Empty;
				try
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value);
					object clr = props["Color"].GetValue(value);
					object style = props["Style"].GetValue(value);
					propStr = ConvertToString(clr) + "," + ConvertToString(style);
				}
				catch
				{;}
				return propStr;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
		public void fromStr(string str)
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value)

		{
			if(value is string)
			{
				object inst = null;
				if(context != null)
				{
					// With a context, the instance comes from the service provider; when it
					// supplies none, a new instance is used instead.
					inst = context.GetService(typeof(GridLines));
					if(inst == null)
						inst = new GridLines();
				}
				else
				{
					inst = new GridLines();
				} 
				string _value = value as string;
				if( _value.Length > 0 )
				{
					// The last comma is the separator because a color written as components, such
					// as "255, 128, 0", holds commas itself; with no comma at all, Substring(0,
					// -1) throws.
					int sepIndex = _value.LastIndexOf(",");
					string style = _value.Substring(sepIndex + 1);
					string color = _value.Substring(0, sepIndex);
					inst.GetType().GetProperty("Color").SetValue(inst, ConvertFromString(color, typeof(Color)), null);
					PropertyInfo pInfoStyle = inst.GetType().GetProperty("Style");
					object styleEnum;
					styleEnum = pInfoStyle.GetValue(inst, null);
					// The current Style value is read only for its runtime enum type, and
					// Enum.Parse throws on a name it does not match exactly.
					styleEnum = Enum.Parse(styleEnum.GetType(), style);
					pInfoStyle.SetValue(inst, styleEnum, null);
				}
				return inst;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
