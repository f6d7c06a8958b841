/*
 * Converts values to and from XML attributes. Each Read returns the given default when its
 * attribute is absent, and each Write omits the attribute when the value equals the default, so
 * reading with the same name and default recovers an omitted value. Composite values span several
 * attributes, named by appending a suffix such as Width or Top to the base name. Numbers are
 * formatted with ToString and parsed with Parse, both using the current culture. Images are read
 * from a file attribute or from Base64 binary-serialized data, and are written only as Base64.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace C1.Framework
{
    /// <summary>
    /// Helpers for reading and writing values as XML attributes.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    public static class XmlUtil
    {
        /// <summary>
        /// One detached element shared by every caller of GetSubNode. It has no attributes, so Read
        /// calls on it return their defaults, and changing it would affect all callers.
        /// </summary>
        private static XmlElement _emptyNode;

        static XmlUtil()
        {
            XmlDocument document = new XmlDocument();
            _emptyNode = document.CreateElement("empty");
        }

        /// <summary>
        /// Returns the named sub node, or an empty node if there is none.
        /// </summary>
        public static XmlNode GetSubNode(XmlNode node, string subNodeName)
        {
            // The name is an XPath expression evaluated against the node, and the first match is
            // returned.
            XmlNode subNode = node.SelectSingleNode(subNodeName);
            if (subNode == null)
            {
                subNode = _emptyNode;
            }
            return subNode;
        }

        public static bool Read(XmlNode node, string attName, bool defVal)
        {
            XmlAttribute attribute = node.Attributes[attName];
            if (attribute != null)
            {
                // An attribute that is present but malformed makes Parse throw a FormatException
                // instead of falling back to the default.
                return bool.Parse(attribute.Value);
            }
            return defVal;
        }

        public static decimal Read(XmlNode node, string attName, decimal defVal)
        {
            XmlAttribute attribute = node.Attributes[attName];
            if (attribute != null)
            {
                return decimal.Parse(attribute.Value);
            }
            return defVal;
        }

        public static double Read(XmlNode node, string attName, double defVal)
        {
            XmlAttribute attribute = node.Attributes[attName];
            if (attribute != null)
            {
                return double.Parse(attribute.Value);
            }
            return defVal;
        }

        public static int Read(XmlNode node, string attName, int defVal)
        {
            XmlAttribute attribute = node.Attributes[attName];
            if (attribute != null)
            {
                return int.Parse(attribute.Value);
            }
            return defVal;
        }

        public static string Read(XmlNode node, string attName, string defVal)
        {
            XmlAttribute attribute = node.Attributes[attName];
            if (attribute != null)
            {
                return attribute.Value;
            }
            return defVal;
        }

        public static Size Read(XmlNode node, string attName, Size defVal)
        {
            XmlAttribute width = node.Attributes[attName + "Width"];
            XmlAttribute height = node.Attributes[attName + "Height"];
            // Both attributes must be present; with only one, the whole default is returned.
            if (width != null && height != null)
            {
                return new Size(int.Parse(width.Value), int.Parse(height.Value));
            }
            return defVal;
        }

        public static Thickness Read(XmlNode node, string attName, Thickness defVal)
        {
            XmlAttribute top = node.Attributes[attName + "Top"];
            XmlAttribute left = node.Attributes[attName + "Left"];
            XmlAttribute right = node.Attributes[attName + "Right"];
            XmlAttribute bottom = node.Attributes[attName + "Bottom"];
            if (top != null && left != null && right != null && bottom != null)
            {
                // Attributes are looked up by name, so their order in the XML does not matter;
                // values are passed to Thickness in left, top, right, bottom order.
                return new Thickness(int.Parse(left.Value), int.Parse(top.Value), int.Parse(right.Value), int.Parse(bottom.Value));
            }
            return defVal;
        }

        public static Rectangle Read(XmlNode node, string attName, Rectangle defVal)
        {
            XmlAttribute x = node.Attributes[attName + "X"];
            XmlAttribute y = node.Attributes[attName + "Y"];
            XmlAttribute width = node.Attributes[attName + "Width"];
            XmlAttribute height = node.Attributes[attName + "Height"];
            // All four attributes are required, matching the set that Write emits.
            if (x != null && y != null && width != null && height != null)
            {
                return new Rectangle(int.Parse(x.Value), int.Parse(y.Value), int.Parse(width.Value), int.Parse(height.Value));
            }
            return defVal;
        }

        /// <summary>
        /// Reads an image either from a file attribute or from a Base64 attribute.
        /// </summary>
        public static Image ReadImage(XmlNode node, string prefix)
        {
            // A file attribute is tried first. If it names no existing file the Base64 attribute
            // is tried, and null is returned when neither yields an image.
            XmlAttribute attribute = node.Attributes[prefix + "File"];
            if (attribute != null)
            {
                string fileName = attribute.Value;
                // A relative file name is resolved against the folder of the document's base URI;
                // with an empty base URI it stays relative to the current directory.
                if (!Path.IsPathRooted(fileName) && node.BaseURI.Length > 0)
                {
                    string directory = Path.GetDirectoryName(node.BaseURI);
                    // The literal is the six characters file:\ so Substring(6) strips them; for
                    // example, file:\C:\data becomes C:\data.
                    if (directory.StartsWith("file:\\"))
                    {
                        directory = directory.Substring(6);
                    }
                    fileName = Path.Combine(directory, fileName);
                }
                if (File.Exists(fileName))
                {
                    return Image.FromFile(fileName);
                }
            }

            attribute = node.Attributes[prefix + "Base64"];
            if (attribute != null)
            {
                Image image;
                using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(attribute.Value)))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The binder is consulted for the types named in the stream and throws for any
                    // type it rejects, which stops deserialization.
                    formatter.Binder = new ImageBinder();
                    image = formatter.Deserialize(stream) as Image;
                }
                return image;
            }
            return null;
        }

        public static void Write(XmlWriter writer, string attName, bool value, bool defVal)
        {
            if (value != defVal)
            {
                // bool.ToString writes True or False, which bool.Parse in Read accepts.
                writer.WriteAttributeString(attName, value.ToString());
            }
        }

        public static void Write(XmlWriter writer, string attName, decimal value, decimal defVal)
        {
            if (value != defVal)
            {
                writer.WriteAttributeString(attName, value.ToString());
            }
        }

        public static void Write(XmlWriter writer, string attName, double value, double defVal)
        {
            // Equals is used instead of !=, so a NaN value with a NaN default counts as equal and
            // is not written; with !=, NaN never equals itself.
            if (!value.Equals(defVal))
            {
                writer.WriteAttributeString(attName, value.ToString());
            }
        }

        public static void Write(XmlWriter writer, string attName, int value, int defVal)
        {
            if (value != defVal)
            {
                writer.WriteAttributeString(attName, value.ToString());
            }
        }

        public static void Write(XmlWriter writer, string attName, string value, string defVal)
        {
            // A null value is never written, so reading it back yields the default rather than
            // null.
            if (value != null && value != defVal)
            {
                writer.WriteAttributeString(attName, value);
            }
        }

        public static void Write(XmlWriter writer, string attName, Size value, Size defVal)
        {
            // Both components are compared; a difference in either one writes both attributes.
            if (value != defVal)
            {
                writer.WriteAttributeString(attName + "Width", value.Width.ToString());
                writer.WriteAttributeString(attName + "Height", value.Height.ToString());
            }
        }

        public static void Write(XmlWriter writer, string attName, Thickness value, Thickness defVal)
        {
            if (value != defVal)
            {
                writer.WriteAttributeString(attName + "Top", value.Top.ToString());
                writer.WriteAttributeString(attName + "Left", value.Left.ToString());
                writer.WriteAttributeString(attName + "Right", value.Right.ToString());
                writer.WriteAttributeString(attName + "Bottom", value.Bottom.ToString());
            }
        }

        public static void Write(XmlWriter writer, string attName, Rectangle value, Rectangle defVal)
        {
            if (value != defVal)
            {
                writer.WriteAttributeString(attName + "X", value.X.ToString());
                writer.WriteAttributeString(attName + "Y", value.Y.ToString());
                writer.WriteAttributeString(attName + "Width", value.Width.ToString());
                writer.WriteAttributeString(attName + "Height", value.Height.ToString());
            }
        }

        /// <summary>
        /// Writes an image as a Base64 attribute.
        /// </summary>
        public static void WriteImage(XmlWriter writer, string prefix, Image image)
        {
            // A null image writes nothing, so ReadImage finds no Base64 attribute for it.
            if (image != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, image);
                    // GetBuffer returns the whole underlying array, which can be longer than the
                    // data, so only the first Length bytes are encoded.
                    string base64 = Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
                    writer.WriteAttributeString(prefix + "Base64", base64);
                }
            }
        }

        // only lets image types of System.Drawing be created from stored data
        private sealed class ImageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The type name is looked up only in the assembly that defines Image; a name not
                // found there gives null and falls through to the throw.
                Type type = typeof(Image).Assembly.GetType(typeName, false);
                if (type != null && typeof(Image).IsAssignableFrom(type)
                    && assemblyName != null && assemblyName.StartsWith("System.Drawing,", StringComparison.Ordinal))
                {
                    return type;
                }
                throw new SerializationException("Unexpected type in image data: " + typeName);
            }
        }
    }
}
