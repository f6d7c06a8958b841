/*
 * Reads and writes typed XML attributes with defaults. A read returns the default when the
 * attribute is absent, and a write leaves the attribute out when the value equals the default, so
 * a writer and a reader that use the same default round-trip the value. Numbers use the invariant
 * culture. Images are read from a file attribute or a Base64 attribute, and view tags are stored
 * as hexadecimal.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace C1.Shared.Design.C1Gauge
{
    internal static class XmlUtil
    {
        /// <summary>
        /// Created once in the static constructor: an element with no attributes or children.
        /// </summary>
        private static XmlElement _emptyNode;

        static XmlUtil()
        {
            XmlDocument doc = new XmlDocument();
            _emptyNode = doc.CreateElement("dummy");
        }

        internal static XmlElement EmptyNode { get { return _emptyNode; } }

        /// <summary>
        /// A missing sub node is replaced by the empty element, so callers can chain Read calls on
        /// the result and get the defaults without null checks.
        /// </summary>
        internal static XmlNode GetSubNode(XmlNode node, string subNodeName)
        {
            XmlNode subNode = node.SelectSingleNode(subNodeName);
            if (subNode == null)
            {
                subNode = _emptyNode;
            }
            return subNode;
        }

        internal static bool Read(XmlNode node, string attName, bool defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            if (att != null)
            {
                // bool.Parse accepts "True"/"False" in any case, which matches what the bool Write
                // emits; other text throws FormatException.
                return bool.Parse(att.Value);
            }
            return defVal;
        }

        internal static double Read(XmlNode node, string attName, double defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            if (att != null)
            {
                // The invariant culture means "0.5" parses the same whatever the thread culture;
                // malformed text throws.
                return double.Parse(att.Value, CultureInfo.InvariantCulture);
            }
            return defVal;
        }

        internal static float Read(XmlNode node, string attName, float defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            if (att != null)
            {
                return float.Parse(att.Value, CultureInfo.InvariantCulture);
            }
            return defVal;
        }

        internal static int Read(XmlNode node, string attName, int defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            if (att != null)
            {
                return int.Parse(att.Value, CultureInfo.InvariantCulture);
            }
            return defVal;
        }

        internal static string Read(XmlNode node, string attName, string defVal)
        {
            XmlAttribute att = node.Attributes[attName];
            if (att != null)
            {
                return att.Value;
            }
            return defVal;
        }

        /// <summary>
        /// Tries prefix + "File" first and then prefix + "Base64". A file attribute naming a file
        /// that does not exist falls through to the Base64 attribute, and with neither attribute
        /// the result is null.
        /// </summary>
        internal static Image ReadImage(XmlNode node, string prefix)
        {
            XmlAttribute att = node.Attributes[prefix + "File"];
            if (att != null)
            {
                string fileName = att.Value;
                // Qualify path here, if it is not absolute:
                if (!Path.IsPathRooted(fileName) && node.BaseURI.Length > 0)
                {
                    // A relative path is resolved against the folder of the document's BaseURI; a
                    // leading "file:\" (6 characters) is removed so the rest can be combined as a
                    // local path.
                    string folderName = Path.GetDirectoryName(node.BaseURI);
                    if (folderName.StartsWith("file:\\"))
                    {
                        folderName = folderName.Substring(6);
                    }
                    fileName = Path.Combine(folderName, fileName);
                }
                if (File.Exists(fileName))
                {
                    return Image.FromFile(fileName);
                }
            }
            att = node.Attributes[prefix + "Base64"];
            if (att != null)
            {
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(att.Value));
                BinaryFormatter bf = new BinaryFormatter();
                // The same binder as ImageFromString limits the deserialized types to Bitmap and
                // Metafile.
                bf.Binder = new GaugeUtil.ImageBinder();
                return bf.Deserialize(ms) as Image;
            }
            return null;
        }

        internal static long ReadViewTag(XmlNode node)
        {
            XmlAttribute att = node.Attributes["viewTag"];
            if (att != null)
            {
                string value = att.Value;
                if (value.Length > 0)
                {
                    // Parsed as hexadecimal to match the "X" format that WriteViewTag writes; 255
                    // is stored as "FF".
                    return long.Parse(value, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                }
            }
            // A missing or empty attribute gets a freshly generated tag, so every element read
            // ends up with one.
            return GaugeUtil.GenerateViewTag();
        }

        internal static void Write(XmlWriter writer, string attName, bool value, bool defVal)
        {
            if (value != defVal)
            {
                writer.WriteAttributeString(attName, value.ToString());
            }
        }

        internal static void Write(XmlWriter writer, string attName, double value, double defVal)
        {
            // Equals is used instead of != so that a NaN value equal to a NaN default is also left
            // out.
            if (!value.Equals(defVal))
            {
                writer.WriteAttributeString(attName, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal static void Write(XmlWriter writer, string attName, float value, float defVal)
        {
            if (!value.Equals(defVal))
            {
                writer.WriteAttributeString(attName, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal static void Write(XmlWriter writer, string attName, int value, int defVal)
        {
            if (value != defVal)
            {
                writer.WriteAttributeString(attName, value.ToString(CultureInfo.InvariantCulture));
            }
        }

        internal static void Write(XmlWriter writer, string attName, string value, string defVal)
        {
            // Null is treated as empty, so with an empty default a null value writes nothing.
            if (value == null)
            {
                value = string.Empty;
            }
            if (value != defVal)
            {
                writer.WriteAttributeString(attName, value);
            }
        }

        /// <summary>
        /// A null image writes nothing; unlike ImageToString, the Base64 text has no line breaks.
        /// </summary>
        internal static void WriteImage(XmlWriter writer, string prefix, Image image)
        {
            if (image != null)
            {
                MemoryStream ms = new MemoryStream();
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, image);
                string base64 = Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
                writer.WriteAttributeString(prefix + "Base64", base64);
            }
        }

        /// <summary>
        /// Always written, even when zero, so ReadViewTag restores the same tag instead of
        /// generating a new one.
        /// </summary>
        internal static void WriteViewTag(XmlWriter writer, long value)
        {
            writer.WriteAttributeString("viewTag", value.ToString("X", CultureInfo.InvariantCulture));
        }
    }
}
