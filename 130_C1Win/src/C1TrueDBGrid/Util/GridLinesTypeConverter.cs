/*
 * Converts grid line settings to and from a "color,style" string, and gives designer code
 * generation a descriptor that rebuilds the object through its parameterless constructor.
 * ConvertTo reads the Color and Style properties through TypeDescriptor and joins their strings
 * with a comma. ConvertFrom splits the text at its last comma, parses the color with the Color
 * converter and the style with Enum.Parse, and sets both by reflection. Both directions use
 * invariant culture whatever culture is passed in.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1TrueDBGrid.Util
{
	public class GridLinesTypeConverter : System.ComponentModel.ExpandableObjectConverter
	{
        #region ExpandableObjectConverter overrides

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		private object MakeFromString(string s, Type t)
		{
			TypeConverter t1 = TypeDescriptor.GetConverter(t);
			if ((t1 != null) && t1.CanConvertFrom(null, typeof(string))) 
			{
				return t1.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}
			// Null is returned when no converter accepts strings.
			return null;
		}

		private string MakeToString(object o)
		{
			TypeConverter t = TypeDescriptor.GetConverter(o);
			if ((t != null) && t.CanConvertTo(null, typeof(string))) 
			{
				return t.ConvertToString(null, CultureInfo.InvariantCulture, o);
			}

			// ToString is used when the converter cannot produce a string.
			return o.ToString();
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
				throw new ArgumentNullException(C1.Util.Localization.Localizer.GetString("destinationtype"));

			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				ConstructorInfo ctor = typeof(GridLines).GetConstructor(System.Type.EmptyTypes);
				// With isComplete false, the designer serializer still writes the object's
				// properties after calling this constructor.
				return new InstanceDescriptor(ctor, null, false);
			}
			else if (destinationType == typeof (string)) 
			{
				string str = String.Empty;
				try 
				{
					PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value);

					object color = properties["Color"].GetValue(value); 
					object style = properties["Style"].GetValue(value); 
                    
					// For example, a Red color gives text that begins "Red," and ends with the
					// style's enum name.
					str = MakeToString(color) + "," + MakeToString(style);

				} 
				catch {}

				return str;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public void fromStr(string str) 
		{
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if (value is string) 
			{
				// With a context, the target object comes from the context's service for
				// GridLines; a new one is made when no context or no such service is given.
				object gridLines = null;
				if (context != null) 
				{
					gridLines = context.GetService(typeof(GridLines));
				}
				if (gridLines == null) 
				{
					GridLines ss = new GridLines();
					gridLines = ss;
				}

				string str = value as string;
				// An empty string returns the target object unchanged.
				if (str.Length > 0) 
				{
					// The last comma is used because color text can hold commas: "255, 0, 0,X"
					// splits into "255, 0, 0" and "X". With no comma, i is -1 and Substring(0, -1)
					// throws.
					int i = str.LastIndexOf(",");
					string styleProp = str.Substring(i+1);
					string strColor = str.Substring(0, i);

					PropertyInfo sp = gridLines.GetType().GetProperty ("Color");
                    sp.SetValue(gridLines, MakeFromString(strColor, typeof(System.Drawing.Color)), null);

					sp = gridLines.GetType().GetProperty ("Style");
					object o = sp.GetValue(gridLines, null);
					// The enum type comes from the current Style value; Enum.Parse throws on a
					// name it does not know.
					o = System.Enum.Parse(o.GetType(), styleProp);
					sp.SetValue(gridLines, o, null);
				}
				return gridLines;
			}
			return base.ConvertFrom (context, culture, value);
		}	


		#endregion
	}
}
