/*
 * Pairs a data format version with a minimum assembly version. It serializes both through
 * VersionSerializer and converts to and from a "format assembly" string, with the two parts split
 * by one space. The nested TypeConverter sends string conversions through Parse and ToString.
 * TypeConverterBase supplies the generic string handling, so a derived converter only implements
 * the two abstract hooks.
 */
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	// C1FormatVersion
	[EditorBrowsable(EditorBrowsableState.Never)]
	[TypeConverterAttribute(typeof(C1FormatVersion.TypeConverter))]
	internal class C1FormatVersion : IC1NativeSerializable
	{
		private System.Version	formatVersion;
		private System.Version	assemblyVersion;

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		const int PID_Format = 1;
		const int PID_Assembly = 2;

		internal C1FormatVersion()
		{
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1FormatVersion(string formatVersion, string minAssemblyVersion)
		{
			// System.Version throws on malformed input, and Parse relies on this to reject bad
			// strings.
			this.formatVersion = new System.Version(formatVersion);
			this.assemblyVersion = new System.Version(minAssemblyVersion);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1FormatVersion(System.Version formatVersion, System.Version assemblyVersion)
		{
			this.formatVersion = formatVersion;
			this.assemblyVersion = assemblyVersion;
		}

		// INativeSerialize implementation ------------------------------
		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// A null version goes through the IfNotNull writer, and on reading a field missing
			// from the stream keeps its current value.
			writer.WriteObjectPropIfNotNull(PID_Format, formatVersion, VersionSerializer.Instance, false, false, false);
			writer.WriteObjectPropIfNotNull(PID_Assembly, assemblyVersion, VersionSerializer.Instance, false, false, false);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}
		}

		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
			case PID_Format:
				formatVersion = (System.Version)reader.ReadObject(null, VersionSerializer.Instance, null);
				break;
			case PID_Assembly:
				assemblyVersion = (System.Version)reader.ReadObject(null, VersionSerializer.Instance, null);
				break;
			}
		}

		// overrides
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ToString()
		{
			return string.Format("{0} {1}", formatVersion.ToString(), assemblyVersion.ToString());
		}

		// properties
		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Version FormatVersion
		{ 
			get 
			{ 
				return formatVersion;
			}
			set 
			{ 
				formatVersion = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public System.Version AssemblyVersion
		{ 
			get 
			{ 
				return assemblyVersion;
			}
			set 
			{ 
				assemblyVersion = value;
			}
		}
		
		// statics
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static C1FormatVersion Parse(string s, bool throwException)
		{
			// Splits on every single space, so exactly one space is allowed. "1.0 2.0" works, but
			// "1.0" or "1.0  2.0" (two spaces) yields a part count other than 2 and fails.
			string[] Vs = s.Split(' ');
			if (Vs.Length == 2)
			{
				try
				{
					C1FormatVersion formatVersion = new C1FormatVersion(Vs[0], Vs[1]);
					return formatVersion;
				}
				catch {}
			}

			// Any failure ends here, whether a wrong part count or a Version parse error swallowed
			// by the catch. The caller chooses between an exception and a null result.
			if (throwException)
				throw new Exception(string.Format("String [{0}] does not represent an instance of type [{1}].", s, typeof(C1FormatVersion).Name));

			return null;
		}

		// type converter
		[EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : TypeConverterBase
		{
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				// Passes true so that a bad string raises an exception instead of returning a null
				// object.
				return Parse(str, true);
			}
			[EditorBrowsable(EditorBrowsableState.Never)]
			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return ((C1FormatVersion)o).ToString();
			}
		
		} // class TypeConverter

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}
		
		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

	} // class C1FormatVersion
	
}
// abstract TypeConverterBase

namespace C1.FenleVelClient
{
	using System;
	using System.Globalization;
	using System.ComponentModel;
	using System.Reflection;

	using SmartAssembly.Attributes;

	/// <summary>
	/// Base for converters that handle only string conversions: it accepts strings in both
	/// directions and sends every other type to the framework TypeConverter.
	/// </summary>
	[DoNotObfuscateType]
	internal abstract class TypeConverterBase : TypeConverter
	{
		protected abstract object ObjFromString(ITypeDescriptorContext context, string str);
		protected abstract string StringFromObj(ITypeDescriptorContext context, object o);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string))
				return true;

			return base.CanConvertFrom (context, sourceType);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool CanConvertTo (ITypeDescriptorContext context, Type type) 
		{
			if (type == typeof(string))
				return true;

			return base.CanConvertTo(context, type);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			// String input goes to the derived ObjFromString, and any other input is left to the
			// base implementation.
			if (value is string) 
			{
				return ObjFromString(context, (string)value);
			} 

			return base.ConvertFrom (context, culture, value);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type type) 
		{
			// A null value is not passed to StringFromObj, so derived hooks may assume a non-null
			// object.
			if (type == typeof(string) && value != null)
			{
				string str = StringFromObj(context, value);
				return str;
			}

			return base.ConvertTo (context, culture, value, type);
		}
	}
}
