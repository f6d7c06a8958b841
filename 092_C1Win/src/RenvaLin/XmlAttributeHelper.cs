using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace C1.Win.RenvaLin
{
	/// <summary>
	/// Reads and writes the attributes of the Gantt view's XML (written from its callers). A value equal to its
	/// default is not written, and a missing attribute reads as the default. Values use the invariant culture.
	/// </summary>
	internal static class XmlAttributeHelper
	{
		private static string ToXml(object value)
		{
			if (value is DateTime)
				return XmlConvert.ToString((DateTime)value, "yyyy-MM-ddTHH:mm:ss");
			if (value is bool)
				return XmlConvert.ToString((bool)value);
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static T FromXml<T>(string text)
		{
			Type type = typeof(T);
			if (type.IsEnum)
				return (T)Enum.Parse(type, text);
			if (type == typeof(DateTime))
				return (T)(object)DateTime.ParseExact(text, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
			if (type == typeof(bool))
				return (T)(object)XmlConvert.ToBoolean(text);
			return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		/// <summary>Writes the attribute unless value equals defaultValue.</summary>
		internal static void WriteAttribute<T>(this XmlWriter writer, string name, T value, T defaultValue)
		{
			if (!Equals(value, defaultValue))
				writer.WriteAttributeString(name, ToXml(value));
		}

		/// <summary>Writes the attribute always.</summary>
		internal static void WriteAttribute(this XmlWriter writer, string name, DateTime value)
		{
			writer.WriteAttributeString(name, ToXml(value));
		}

		/// <summary>Reads the attribute, or defaultValue when it is missing.</summary>
		internal static T ReadAttribute<T>(this XmlNode node, string name, T defaultValue)
		{
			XmlAttribute attr = node.Attributes == null ? null : node.Attributes[name];
			return attr == null ? defaultValue : FromXml<T>(attr.Value);
		}

		/// <summary>Reads a date attribute, or DateTime.MinValue when it is missing.</summary>
		internal static DateTime ReadDateAttribute(this XmlNode node, string name)
		{
			return ReadAttribute(node, name, DateTime.MinValue);
		}

		/// <summary>The first child element of the given name, or null.</summary>
		internal static XmlNode GetChildNode(this XmlNode node, string name)
		{
			foreach (XmlNode child in node.ChildNodes)
				if (child.NodeType == XmlNodeType.Element && child.Name == name)
					return child;
			return null;
		}

		// The other names the Gantt view's files call the same reading and writing by (the short ones are
		// the callers').
		internal static void a<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void WriteAttributeIf<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void WriteAttributeString<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void SetAttributeValue<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void SaveValue<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void WriteAttrib<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void WriteEnumAttrib<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void WriteAttr<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static void WriteEnumAttr<T>(XmlWriter writer, string name, T value, T defaultValue) { WriteAttribute(writer, name, value, defaultValue); }
		internal static T a<T>(XmlNode node, string name, T defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static T ParseAttribute<T>(XmlNode node, string name, T defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static T GetAttributeValue<T>(XmlNode node, string name, T defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static T GetValue<T>(XmlNode node, string name, T defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static T ReadAttrib<T>(XmlNode node, string name, T defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static T ReadEnumAttrib<T>(XmlNode node, string name, T defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static T ReadEnumAttr<T>(XmlNode node, string name, T defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static int ReadInt(XmlNode node, string name, int defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static string ReadStringAttr(XmlNode node, string name, string defaultValue) { return ReadAttribute(node, name, defaultValue); }
		internal static decimal ReadDecimalAttr(XmlNode node, string name, decimal defaultValue) { return ReadAttribute(node, name, defaultValue); }

		// Dates that may be unset: written only when set, read as null when missing.
		internal static void a(XmlWriter writer, string name, DateTime? value)
		{
			if (value.HasValue)
				WriteAttribute(writer, name, value.Value);
		}
		internal static void WriteDateTimeAttribute(XmlWriter writer, string name, DateTime? value) { a(writer, name, value); }
		internal static void WriteAttribute(XmlWriter writer, string name, DateTime? value) { a(writer, name, value); }
		internal static DateTime? ParseAttribute(XmlNode node, string name) { return a(node, name); }
		internal static DateTime? a(XmlNode node, string name)
		{
			XmlAttribute attr = node.Attributes == null ? null : node.Attributes[name];
			return attr == null ? (DateTime?)null : FromXml<DateTime>(attr.Value);
		}
		internal static DateTime GetDateTimeAttribute(XmlNode node, string name) { return ReadDateAttribute(node, name); }
		internal static DateTime? ReadDateTime(XmlNode node, string name) { return a(node, name); }
		internal static void WriteDateAttrib(XmlWriter writer, string name, DateTime value) { WriteAttribute(writer, name, value); }
		internal static DateTime ReadDateAttrib(XmlNode node, string name) { return ReadDateAttribute(node, name); }

		// A duration: written always, read as NaN (unset) when missing.
		internal static void a(XmlWriter writer, string name, double value) { writer.WriteAttributeString(name, ToXml(value)); }
		internal static double c(XmlNode node, string name) { return ReadAttribute(node, name, double.NaN); }

		internal static XmlNode d(XmlNode node, string name) { return GetChildNode(node, name); }
		internal static XmlNode SelectNode(XmlNode node, string name) { return GetChildNode(node, name); }
		// The node a missing section reads as.
		internal static XmlNode a() { return null; }
		internal static XmlNode NullNode() { return null; }
	}
}
