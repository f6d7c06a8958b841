using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Reflection;

using C1.Win.Util;

namespace C1.Framework
{
    /// <summary>
    /// Represents a collection of <see cref="Style"/> objects.
    /// </summary>
    public class Theme : KeyedCollection<string, Style>
    {
        private string _name = string.Empty;
        private static PropertyInfo[] _styleProperties;
        /// <summary>
        /// Images are matched by position within one write or read, so the order images are written
        /// in must match the order they are read back. The list is cleared before and after each
        /// pass so that indexes start at 0 for every theme and no image stays referenced between
        /// calls.
        /// </summary>
        private List<Image> _images = new List<Image>();

        /// <summary>
        /// Initializes a new instance of <see cref="Theme"/> with supplied name.
        /// </summary>
        /// <param name="name">Theme name.</param>
        public Theme(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Theme"/> class with empty name.
        /// </summary>
        public Theme()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Gets or sets theme name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Saves a collection of <see cref="Theme"/> to the file.
        /// </summary>
        /// <param name="themes"><see cref="Theme"/> collection to save.</param>
        /// <param name="fileName">Name of the file to write to.</param>
        public static void SaveThemes(Theme[] themes, string fileName)
        {
            using (XmlTextWriter xml = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                xml.Formatting = Formatting.Indented;

                // The outer Theme element wraps one Theme element per theme. LoadThemes reads
                // those children and ignores the root's name.
                xml.WriteStartElement("Theme");

                foreach (Theme theme in themes)
                {
                    theme.WriteXml(xml);
                }

                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// Loads a collection of <see cref="Theme"/> from a file.
        /// </summary>
        /// <param name="fileName">Name of the file to read from.</param>
        /// <returns><see cref="Theme"/> collection.</returns>
        public static Theme[] LoadThemes(string fileName)
        {
            XmlDocument document = new XmlDocument()
            {
                XmlResolver = null,
            };
            document.Load(fileName);
            // Only Theme children of the root are taken. A file written by WriteXml(string) has a
            // single Theme as its root and no Theme children, so it loads as an empty array.
            XmlNodeList nodes = document.DocumentElement.SelectNodes("Theme");

            List<Theme> themes = new List<Theme>();

            foreach (XmlNode node in nodes)
            {
                Theme theme = new Theme();
                theme.ReadXml(new XmlNodeReader(node));
                themes.Add(theme);
            }

            return themes.ToArray();
        }

        /// <summary>
        /// Writes <see cref="Theme"/> settings to the XML writer.
        /// </summary>
        /// <param name="writer"><see cref="XmlWriter"/> to write settings to.</param>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Theme");
            if (!string.IsNullOrEmpty(Name))
            {
                writer.WriteAttributeString("name", Name);
            }
            if (!string.IsNullOrEmpty(ComponentType))
            {
                writer.WriteAttributeString("componentType", ComponentType);
            }

            // Clearing here makes image indexes start at 0 for this theme even when several themes
            // share one writer.
            _images.Clear();
            if (this.Count > 0)
            {
                writer.WriteStartElement("Styles");
                foreach (Style style in this)
                {
                    writer.WriteStartElement("Style");
                    writer.WriteAttributeString("name", style.Name);
                    WriteStyle(writer, style, _images, null);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            
            // Subclass data goes inside the Theme element after Styles, and ReadCustomData
            // receives that same element.
            WriteCustomData(writer);
            writer.WriteEndElement();
            _images.Clear();
        }

        /// <summary>
        /// Reads <see cref="Theme"/> settings from the XML reader.
        /// </summary>
        /// <param name="reader"><see cref="XmlReader"/> to read settings from.</param>
        public virtual void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.ReadNode(reader);
            // Only the single node at the reader's position is taken. If it is not a Theme element
            // the method throws before the collection is cleared, so the existing styles stay
            // intact.
            if (node == null || node.Name != "Theme")
            {
                throw new System.IO.IOException("Cannot find Theme node.");
            }

            // Clearing happens before the component type check, so a mismatch throws with the
            // theme already emptied and its name already set.
            this.Clear();
            Name = string.Empty;

            XmlAttribute attr = node.Attributes["name"];
            if (attr != null)
            {
                Name = attr.Value;
            }

            attr = node.Attributes["componentType"];
            // The check is made only when both the attribute and ComponentType are non-empty. A
            // missing attribute, or a theme with no component type, accepts any file.
            if (attr != null && attr.Value != ComponentType && !string.IsNullOrEmpty(ComponentType))
            {
                throw new System.IO.IOException(string.Format("Component type mismatch: persisted info is for '{0}' and this theme is for '{1}'.", attr.Value, ComponentType));
            }

            _images.Clear();
            foreach (XmlNode styleNode in node.SelectNodes("Styles/Style"))
            {
                // Styles are keyed by name, so two Style elements with the same name make Add
                // throw ArgumentException.
                this.Add(ReadStyle(styleNode, _images, null));
            }            

            ReadCustomData(node);
            _images.Clear();
        }

        /// <summary>
        /// Writes <see cref="Theme"/> settings to the file.
        /// </summary>
        /// <param name="fileName">Name of the file to write to.</param>
        public void WriteXml(string fileName)
        {
            using (XmlTextWriter xml = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                xml.Formatting = Formatting.Indented;
                WriteXml(xml);
            }
        }

        /// <summary>
        /// Writes <see cref="Theme"/> settings to the stream.
        /// </summary>
        /// <param name="stream">The stream to write to.</param>
        public void WriteXml(Stream stream)
        {
            using (XmlTextWriter xml = new XmlTextWriter(stream, Encoding.UTF8))
            {
                xml.Formatting = Formatting.Indented;
                WriteXml(xml);
            }
        }

        /// <summary>
        /// Reads <see cref="Theme"/> settings from the file.
        /// </summary>
        /// <param name="fileName">Name of the file to read from.</param>
        public void ReadXml(string fileName)
        {
            // DTDs are parsed, but entity expansion is capped at 1024 characters and no external
            // resource is resolved. Whitespace, comments and processing instructions are skipped.
            var settings = new XmlReaderSettings()
            {
                DtdProcessing = DtdProcessing.Parse,
                MaxCharactersFromEntities = 1024,
                XmlResolver = null,
                IgnoreWhitespace = true,
                IgnoreComments = true,
                IgnoreProcessingInstructions = true,
                CheckCharacters = false,
            };
            using (XmlReader xmlReader = XmlReader.Create(fileName, settings))
            {
                ReadXml(xmlReader);
            }
        }

        /// <summary>
        /// Reads <see cref="Theme"/> settings from the stream.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        public void ReadXml(Stream stream)
        {
            var settings = new XmlReaderSettings()
            {
                DtdProcessing = DtdProcessing.Parse,
                MaxCharactersFromEntities = 1024,
                XmlResolver = null,
                IgnoreWhitespace = true,
                IgnoreComments = true,
                IgnoreProcessingInstructions = true,
                CheckCharacters = false,
            };
            using (XmlReader xmlReader = XmlReader.Create(stream, settings))
            {
                ReadXml(xmlReader);
            }
        }

        /// <summary>
        /// Reads <see cref="Theme"/> settings from XML node.
        /// </summary>
        /// <param name="node"><see cref="XmlNode"/> to read settings from.</param>
        public void ReadXml(XmlNode node)
        {
            using (XmlReader xmlReader = new XmlNodeReader(node))
            {
                ReadXml(xmlReader);
            }
        }

        /// <summary>
        /// Reads <see cref="Theme"/> settings from the passed XML.
        /// </summary>
        /// <param name="xmlString">The XML path to read settings from. It must be a valid XML path.</param>
        public void ReadXmlString(string xmlString)
        {
            // xmlString is parsed as XML text itself.
            using (TextReader textReader = new StringReader(xmlString))
            {
                var settings = new XmlReaderSettings()
                {
                    DtdProcessing = DtdProcessing.Parse,
                    MaxCharactersFromEntities = 1024,
                    XmlResolver = null,
                    IgnoreWhitespace = true,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    CheckCharacters = false,
                };
                using (XmlReader xmlReader = XmlReader.Create(textReader, settings))
                {
                    ReadXml(xmlReader);
                }
            }
        }

        /// <summary>
        /// Gets theme component type. The theme read from
        /// the document must have the same type.
        /// </summary>
        protected virtual string ComponentType
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Writes component specific settings into the XML.
        /// </summary>
        /// <param name="writer"><see cref="XmlWriter"/> to write information to.</param>
        protected virtual void WriteCustomData(XmlWriter writer)
        {
        }

        /// <summary>
        /// Loads component specific settings from the XML.
        /// </summary>
        /// <param name="node"><see cref="XmlNode"/> to read info from.</param>
        protected virtual void ReadCustomData(XmlNode node)
        {
        }

        /// <summary>
        /// Implement this to serialize control associated properties which are images.
        /// </summary>
        /// <param name="writer"><see cref="XmlWriter"/>.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="image"><see cref="Image"/>.</param>
        protected virtual void SaveImage(XmlWriter writer, string propertyName, Image image)
        {
            // IndexOf uses Equals, which Image does not override, so only the same instance is
            // written once. Later uses write just an element with an index attribute.
            int indexOfImage = _images.IndexOf(image);
            if (indexOfImage > -1)
            {
                writer.WriteStartElement(propertyName);
                writer.WriteAttributeString("index", indexOfImage.ToString());
                writer.WriteEndElement();
            }
            else
            {
                // The image is added before its data is written, so its index equals its position.
                // LoadImage adds images in the same order, so for example the first inline image
                // is 0 and a later element with index="0" returns it.
                _images.Add(image);

                writer.WriteStartElement(propertyName);
                BinarySerializer.SaveImage(writer, image);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Returns a sprite image restored from the passed node.
        /// </summary>
        /// <param name="node"><see cref="XmlNode"/>.</param>
        /// <returns><see cref="Image"/> containing sprites.</returns>
        protected virtual Image LoadImage(XmlNode node)
        {
            XmlAttribute atr = node.Attributes["index"];
            int index;
            if (atr != null && int.TryParse(atr.Value, out index))
            {
                // An index refers only to images already read in this pass. An index past that
                // range throws ArgumentOutOfRangeException.
                return _images[index];
            }
            else
            {
                Image img = BinarySerializer.LoadImage(node);
                _images.Add(img);
                return img;
            }
        }

        /// <summary>
        /// Returns key for <see cref="Style"/> in the collection.
        /// </summary>
        /// <param name="style"><see cref="Style" /> to return key for.</param>
        protected override string GetKeyForItem(Style style)
        {
            return style.Name;
        }

        private void WriteStyle(XmlWriter writer, Style style, List<Image> images, Style parentStyle)
        {
            foreach (PropertyInfo pi in GetStyleProperties())
            {
                object value = pi.GetValue(style, _noIndex);
                if (value == null)
                {
                    continue;
                }

                object defvalue = null;

                // For a nested style the default is the parent's current value, so only overrides
                // are written. For a top-level style the default comes from DefaultValueAttribute,
                // or is null when there is none.
                if (parentStyle != null)
                {
                    // writing nested style
                    defvalue = pi.GetValue(parentStyle, _noIndex);
                }
                else
                {
                    // writing ordinary style
                    object[] attrs = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
                    if (attrs.Length > 0)
                    {
                        defvalue = ((DefaultValueAttribute)attrs[0]).Value;
                    }

                }

                // Boxed values compare by value, so a DefaultValueAttribute whose value type
                // differs from the property type never matches, and the property is always
                // written.
                if (!object.Equals(value, defvalue))
                {
                    if (pi.PropertyType == typeof(Image))
                    {
                        SaveImage(writer, pi.Name, (Image)value);
                    }
                    else if (pi.PropertyType == typeof(Style))
                    {
                        // don't write too deep...
                        if (parentStyle == null)
                        {
                            writer.WriteStartElement(pi.Name);
                            WriteStyle(writer, (Style)value, images, style);
                            writer.WriteEndElement();
                        }
                    }
                    else
                    {

                        // Invariant strings keep a file readable under any current culture.
                        string s = GetTypeConverter(pi).ConvertToInvariantString(value);
                        writer.WriteElementString(pi.Name, s);
                    }
                }
            }
        }

        private Style ReadStyle(XmlNode node, List<Image> images, Style parentStyle)
        {
            // A nested style starts as a clone of its parent, so any element it lacks keeps the
            // parent's value. This matches WriteStyle, which left out values equal to the
            // parent's.
            Style style = parentStyle == null ? new Style() : parentStyle.Clone();

            style.Locked = false;
            // A nested style's name stays empty, because the name attribute is read only for
            // top-level styles.
            style.Name = string.Empty;

            // Locked is held in a local and assigned last, after every property and nested style
            // has been set.
            bool locked = false;

            XmlAttribute attr = node.Attributes["name"];
            if (attr != null && parentStyle == null)
            {
                style.Name = attr.Value;
            }


            foreach (PropertyInfo pi in GetStyleProperties())
            {
                XmlNode n2 = node.SelectSingleNode(pi.Name);
                if (n2 != null)
                {
                    if (pi.PropertyType == typeof(Image))
                    {
                        Image img = LoadImage(n2);
                        pi.SetValue(style, img, _noIndex);
                    }
                    else
                    {
                        if (pi.PropertyType == typeof(Style))
                        {
                            // skip nested style here
                        }
                        else
                        {
                            if (pi.Name == "Locked")
                            {
                                // Invalid text for Locked makes the bool converter throw, which
                                // aborts the whole read.
                                locked = (bool)TypeDescriptor.GetConverter(typeof(bool)).ConvertFromInvariantString(n2.InnerText);
                            }
                            else
                            {
                                TypeConverter tc = GetTypeConverter(pi);
                                pi.SetValue(style, tc.ConvertFromInvariantString(n2.InnerText), _noIndex);
                            }
                        }
                    }
                }
            }

            // read nested styles:
            if (parentStyle == null)
            {
                // Nested styles are read in a second pass because each is cloned from this style,
                // which must already hold all of its own values.
                foreach (PropertyInfo pi in GetStyleProperties())
                {
                    if (pi.PropertyType == typeof(Style))
                    {
                        XmlNode n2 = node.SelectSingleNode(pi.Name);
                        if (n2 != null)
                        {
                            Style s = ReadStyle(n2, images, style);
                            pi.SetValue(style, s, _noIndex);
                        }
                    }
                }

                style.Locked = locked;
            }

            return style;
        }

        /// <summary>
        /// The property list is built on first use and shared by all themes. It holds public
        /// properties that are both readable and writable and are not marked Hidden.
        /// </summary>
        private static PropertyInfo[] GetStyleProperties()
        {
            if (_styleProperties == null)
            {
                List<PropertyInfo> pis = new List<PropertyInfo>();
                foreach (PropertyInfo pi in typeof(Style).GetProperties())
                {
                    if (IsSerializable(pi))
                    {
                        pis.Add(pi);
                    }
                }
                _styleProperties = pis.ToArray();
            }
            return _styleProperties;
        }
        private static bool IsSerializable(PropertyInfo pi)
        {
            if (!pi.CanRead || !pi.CanWrite)
            {
                return false;
            }
            object[] attrs = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
            if (attrs.Length > 0 && ((DesignerSerializationVisibilityAttribute)attrs[0]).Visibility == DesignerSerializationVisibility.Hidden)
                return false;

            return true;
        }

        private static TypeConverter GetTypeConverter(PropertyInfo pi)
        {
            // Thickness and Corners always use their own converters, whatever attribute the
            // property carries.
            if (pi.PropertyType == typeof(Thickness))
            {
                return new ThicknessConverter();
            }
            if (pi.PropertyType == typeof(Corners))
            {
                return new CornersConverter();
            }
            object[] attrs = pi.GetCustomAttributes(typeof(TypeConverterAttribute), true);
            if (attrs.Length > 0)
            {
                // The converter type name must resolve through Type.GetType, and the type must
                // have a public parameterless constructor.
                return (TypeConverter)Activator.CreateInstance(Type.GetType(((TypeConverterAttribute)attrs[0]).ConverterTypeName));
            }
            return TypeDescriptor.GetConverter(pi.PropertyType);
        }
        /// <summary>
        /// This is a shared empty index array used for every non-indexed property access.
        /// </summary>
        private static object[] _noIndex = new object[0];
    }
}
