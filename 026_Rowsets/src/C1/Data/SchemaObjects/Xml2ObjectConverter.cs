using System;
using System.ComponentModel;
using System.Reflection;
using System.Drawing.Design;
using System.Globalization;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;

using System.ComponentModel.Design;

namespace C1.Data.SchemaObjects
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[System.ComponentModel.ToolboxItem(false)]
	[System.ComponentModel.Browsable(false)]
	public abstract class Xml2ObjectConverter : TypeConverter {
		// Convert from string to object
		protected internal abstract object FromStringToObject(string str);

		protected internal abstract Type ObjectType
		{
			get;
		}

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object in the given source type to the native type of the converter.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that is the context information.</param>
        /// <param name="sourceType">A <see cref="T:System.Type"></see> that represents the type you want to convert from.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)     
		{         
			if (sourceType == typeof(String)) {                 
				return true;         
			}         
			return base.CanConvertFrom(context, sourceType);     
		}

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object to the given destination type using the context.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that is the context information.</param>
        /// <param name="destinationType">A <see cref="T:System.Type"></see> that represents the type you want to convert to.</param>
        /// <returns>
        /// true if this converter can perform the conversion; otherwise, false.
        /// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)     
		{         
			if (destinationType == typeof(String)) {                 
				return true;         
			}         
			return base.CanConvertTo(context, destinationType);     
		}

        /// <summary>
        /// Converts the specified object to the converter's native type.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"></see> that specifies the culture to which to convert.</param>
        /// <param name="value">The object to convert.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that represents the converted value.
        /// </returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)     
		{         
			if (value is String) {
				return FromStringToObject((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		} 

        /// <summary>
        /// Converts the given value object to the specified destination type using the specified context and arguments.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"></see> that specifies the culture to which to convert.</param>
        /// <param name="value">The object to convert.</param>
        /// <param name="destinationType">The type to convert the value parameter to.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that represents the converted value.
        /// </returns>
		public override object ConvertTo(ITypeDescriptorContext context,     
			CultureInfo culture, object value, Type destinationType)     
		{         
			if (destinationType == null) {             
				throw new ArgumentNullException();         
			}         
			if (destinationType == typeof(string) &&             
				value != null) {
				if (value != null) {
					// from object to the string
					return FromObjectToString(value);
				}
				return "";
			}         
			return base.ConvertTo(context, culture, value, destinationType);     
		}

        /// <summary>
        /// Retrieves the set of properties for this type.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="value">An <see cref="T:System.Object"></see> that specifies the type of array for which to get properties.</param>
        /// <param name="attributes">An array of type <see cref="T:System.Attribute"></see> that is used as a filter.</param>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection"></see> with the properties that are exposed for this data type, or null if there are no properties.
        /// </returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,     
			object value, Attribute[] attributes) 
		{
			return TypeDescriptor.GetProperties(this.ObjectType, attributes);
		}

        /// <summary>
        /// Gets a value indicating whether this object supports properties.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <returns>
        /// true if <see cref="M:System.ComponentModel.TypeConverter.GetProperties(System.Object)"></see> should be called to find the properties of this object; otherwise, false.
        /// </returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context) {         
			return true;     
		}

		protected internal virtual string FromObjectToString(object obj)
		{
			return obj.ToString();
		}
	}
}
