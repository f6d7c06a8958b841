/*
 * Provides design-time type converters for the list's properties. BaseTypeConverter sends any
 * conversion from or to string through two abstract hooks and passes every other type to
 * TypeConverter. BitmapTypeConverter fills those hooks with plain string handling.
 * GenericTypeConverter turns string conversion off in both directions while keeping the expandable
 * behaviour of ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1List {
	#region Type converters
	/// <summary>
	/// Subclasses implement only ObjFromString and StringFromObj; the overrides below handle the
	/// rest.
	/// </summary>
	public abstract class BaseTypeConverter: TypeConverter {
		// Our virtual service methods
		protected abstract object ObjFromString(string str);

		protected abstract string StringFromObj(object o);

		// Our implementation of the abstract overrides

		/// <include file='C2ListDocOC.xml' path='/docs/doc[@for="BaseTypeConverter.CanConvertFrom"]/*'/>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if (sourceType==typeof(string))
				return true;
			else
				return base.CanConvertFrom(context,sourceType);
		}

		/// <include file='C2ListDocOC.xml' path='/docs/doc[@for="BaseTypeConverter.CanConvertTo"]/*'/>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
			if (type==typeof(string))
				return true;
			else
				return base.CanConvertTo(context,type);
		}

		/// <include file='C2ListDocOC.xml' path='/docs/doc[@for="BaseTypeConverter.ConvertFrom"]/*'/>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if (value is string) {
				// The hook gets only the string, with no context or culture, so any culture
				// handling belongs in the subclass.
				return ObjFromString((string)value);
			} else {
				return base.ConvertFrom(context,culture,value);
			}
		}

		/// <include file='C2ListDocOC.xml' path='/docs/doc[@for="BaseTypeConverter.ConvertTo"]/*'/>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type) {
			if (type==typeof(string)) {
				// The value is passed through as is, even when null, so StringFromObj must accept
				// null.
				return StringFromObj(value);
			} else {
				return base.ConvertTo(context,culture, value, type);
			}
		}
	}

	/// <include file='C2ListDocOC.xml' path='/docs/doc[@for="BitmapTypeConverter"]/*'/>
	public class BitmapTypeConverter : BaseTypeConverter {
		protected override object ObjFromString(string str) {
			// str is never null here, because ConvertFrom calls this only when value is a string.
			// An empty string gives null; any other string is returned unchanged as the object.
			if (str.Length<1) {
				return null;
			}	else {
				return str as object;
			}
				
		}	
		protected override String StringFromObj(object o) {
			// Null maps to an empty string, which ObjFromString turns back into null.
			return (o==null) ? "" : o.ToString();
		}
	}

	/// <include file='C2ListDocOC.xml' path='/docs/doc[@for="GenericTypeConverter"]/*'/>
	public class GenericTypeConverter : ExpandableObjectConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			// Refusing string in both directions leaves only the expandable sub-property
			// behaviour; other types still go to the base converter.
			if (sourceType==typeof(string))
				return false;
			else
				return base.CanConvertFrom(context,sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
			if (type==typeof(string))
				return false;
			else
				return base.CanConvertTo(context,type);
		}
	}

	#endregion
}
