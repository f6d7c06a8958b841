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
	}
}
