using System;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.C1Gauge
{
	/// <summary>
	/// Helpers for reading and writing gauge settings as XML
	/// </summary>
	internal static class GaugeXmlHelper
	{
		/// <summary>
		/// The dummy element
		/// </summary>
		private static XmlElement dummy;
		
		/// <summary>
		/// Class constructor
		/// </summary>
		static GaugeXmlHelper()
		{
			// initialize dummy element
			XmlDocument doc = new XmlDocument();
			dummy = doc.CreateElement("dummy");
		}
	
		/// <summary>
		/// Returns the dummy element
		/// </summary>
		internal static XmlElement GetDummyElement
		{
			get
			{
				return dummy;
			}
		}

		/// <summary>
		/// Selects a single node
		/// </summary>
		/// <param name="node">The context node</param>
		/// <param name="xpath">The XPath expression</param>
		/// <returns>The selected node, or the dummy element if nothing was found</returns>
		internal static XmlNode SelectNodeOrDummy(XmlNode node, string xpath)
		{
			XmlNode selNode = node.SelectSingleNode(xpath);
			if (selNode == null)
			{
				selNode = dummy;
			}
			return selNode;
		}

		/// <summary>
		/// Retrieves a Boolean attribute
		/// </summary>
		/// <param name="node">The XML node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The attribute value</returns>
		internal static bool ReadBoolAttribute(XmlNode node, string name, bool defaultValue)
		{
			XmlAttribute attr = node.Attributes[name];
			if (attr != null)
			{
				return Boolean.Parse(attr.Value);
			}
			return defaultValue;
		}

		/// <summary>
		/// Retrieves a Double attribute
		/// </summary>
		/// <param name="node">The XML node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The attribute value</returns>
		internal static double ReadDoubleAttribute(XmlNode node, string name, double defaultValue)
		{
			XmlAttribute attr = node.Attributes[name];
			if (attr != null)
			{
				return Double.Parse(attr.Value, CultureInfo.InvariantCulture);
			}
			return defaultValue;
		}

		/// <summary>
		/// Retrieves a Single attribute
		/// </summary>
		/// <param name="node">The XML node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The attribute value</returns>
		internal static float ReadFloatAttribute(XmlNode node, string name, float defaultValue)
		{
			XmlAttribute attr = node.Attributes[name];
			if (attr != null)
			{
				return Single.Parse(attr.Value, CultureInfo.InvariantCulture);
			}
			return defaultValue;
		}

		/// <summary>
		/// Retrieves an int attribute
		/// </summary>
		/// <param name="node">The XML node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The attribute value</returns>
		internal static int ReadIntAttribute(XmlNode node, string name, int defaultValue)
		{
			XmlAttribute attr = node.Attributes[name];
			if (attr != null)
			{
				return Int32.Parse(attr.Value, CultureInfo.InvariantCulture);
			}
			return defaultValue;
		}

		/// <summary>
		/// Retrieves a string attribute
		/// </summary>
		/// <param name="node">The XML node</param>
		/// <param name="name">The attribute name</param>
		/// <param name="defaultValue">The default value</param>
		/// <returns>The attribute value</returns>
		internal static string ReadStringAttribute(XmlNode node, string name, string defaultValue)
		{
			XmlAttribute attr = node.Attributes[name];
			if (attr != null)
			{
				return attr.Value;
			}
			return defaultValue;
		}

		/// <summary>
		/// Retrieves an image stored as attributes
		/// </summary>
		/// <param name="node">The XML node</param>
		/// <param name="name">The base name of the attributes</param>
		/// <returns>The image</returns>
		internal static Image ReadImageAttribute(XmlNode node, string name)
		{
			XmlAttribute attr = node.Attributes[name + "File"];
			if (attr != null)
			{
				string fileName = attr.Value;
				if (! Path.IsPathRooted(fileName) && node.BaseURI.Length > 0)
				{
					string baseDir = Path.GetDirectoryName(node.BaseURI);
					if (baseDir.StartsWith(@"file:\"))
					{
						baseDir = baseDir.Substring(6);
					}
					fileName = Path.Combine(baseDir, fileName);
				}
				if (File.Exists(fileName))
				{
					return Image.FromFile(fileName);
				}
			}
			attr = node.Attributes[name + "Base64"];
            if (attr != null)
			{
				System.IO.MemoryStream stream = new System.IO.MemoryStream(Convert.FromBase64String(attr.Value));
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = 
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				formatter.Binder = new ImageBinder();
				return formatter.Deserialize(stream) as Image;
			}

			return null;
		}

		/// <summary>
		/// Retrieves the view tag
		/// </summary>
		/// <param name="node">The XML node</param>
		/// <returns>The view tag</returns>
		internal static long ReadViewTag(XmlNode node)
		{
			XmlAttribute attr = node.Attributes["viewTag"];
			if (attr != null && attr.Value.Length > 0)
			{
				return Int64.Parse(attr.Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			}
			return GaugeUtils.NextUniqueId();
		}

        internal static void WriteBoolAttribute(XmlWriter writer, string name, bool value, bool defValue)
        {
            if (value != defValue)
            {
                writer.WriteAttributeString(name, value.ToString());
            }
        }

        internal static void WriteDoubleAttribute(XmlWriter writer, string name, double value, double defValue)
        {
            if (! value.Equals(defValue))
            {
                writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal static void WriteFloatAttribute(XmlWriter writer, string name, float value, float defValue)
        {
            if (! value.Equals(defValue))
            {
                writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal static void WriteIntAttribute(XmlWriter writer, string name, int value, int defValue)
        {
            if (value != defValue)
            {
                writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal static void WriteStringAttribute(XmlWriter writer, string name, string value, string defValue)
        {
            if (value == null)
            {
                value = String.Empty;
            }
            if (value != defValue)
            {
                writer.WriteAttributeString(name, value);
            }
        }

        internal static void WriteImageAttribute(XmlWriter writer, string name, Image value)
        {
            if (value != null)
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = 
                    new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(stream, value);
                string buffer = Convert.ToBase64String(stream.GetBuffer(), 0, (int) stream.Length);
                writer.WriteAttributeString(name + "Base64", buffer);
            }
        }

        internal static void WriteViewTag(XmlWriter writer, long value)
        {
            writer.WriteAttributeString("viewTag", value.ToString("X", CultureInfo.InvariantCulture));
        }

		/// <summary>
		/// Allows only image types to be restored from serialized data
		/// </summary>
		private sealed class ImageBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (typeName == typeof(Bitmap).FullName)
				{
					return typeof(Bitmap);
				}
				if (typeName == typeof(System.Drawing.Imaging.Metafile).FullName)
				{
					return typeof(System.Drawing.Imaging.Metafile);
				}
				throw new System.Runtime.Serialization.SerializationException(typeName);
			}
		}
	}
}
