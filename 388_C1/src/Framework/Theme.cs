using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Xml;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
namespace C1.Framework
{
    /// <summary>
    /// Contains a collection of styles.
    /// </summary>
    /// <remarks>
    /// Themes allow you to separate the look from the elements you use to create controls and switch the 
    /// look by simply assigning a different theme to the control. 
    /// 
    /// Themes can be serialized using the <see cref="XmlReader"/> and <see cref="XmlWriter"/> objects.
    /// </remarks>
    internal class Theme : KeyedCollection<string, Style>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Theme"/> class.
        /// </summary>
        public Theme(string name)
        {
            _name = name;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Theme"/> class.
        /// </summary>
        public Theme()
            : this(string.Empty)
        {
        }
        /// <summary>
        /// Gets or sets the name of the theme.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Saves a theme array into xml fileName.
        /// </summary>
        /// <param name="themes">Themes to be saved.</param>
        /// <param name="fileName">XML fileName.</param>
        public static void SaveThemes(Theme[] themes, string fileName)
        {
            // The root element is also named "Theme", so each saved theme is a child "Theme"
            // element of it; LoadThemes selects exactly those children.
            using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement("Theme");
                foreach (Theme theme in themes)
                {
                    theme.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Loads a theme array from xml fileName.
        /// </summary>
        /// <param name="fileName">XML fileName</param>
        /// <returns>Themes loaded from the XML file.</returns>
        public static Theme[] LoadThemes(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the document from fetching external DTDs or entities while
            // loading.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // Only direct children named "Theme" are read; an empty root gives an empty array, not
            // null.
            XmlNodeList themeNodes = doc.DocumentElement.SelectNodes("Theme");
            List<Theme> themes = new List<Theme>();
            foreach (XmlNode themeNode in themeNodes)
            {
                Theme theme = new Theme();
                // Each theme gets its own reader over its node, so image indexes restart for every
                // theme, matching how WriteXml clears the image list per theme.
                theme.ReadXml(new XmlNodeReader(themeNode));
                themes.Add(theme);
            }
            return themes.ToArray();
        }
        /// <summary>
        /// Saves the theme in the XML format.
        /// </summary>
        /// <param name="writer">XmlWriter object.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="writer"/> is null.</exception>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Theme");
            if (!string.IsNullOrEmpty(this.Name))
            {
                writer.WriteAttributeString("name", this.Name);
            }
            if (!string.IsNullOrEmpty(this.ComponentType))
            {
                writer.WriteAttributeString("componentType", this.ComponentType);
            }
            // Image indexes written by SaveImage are positions in this list, so it must start
            // empty for each theme and match the order LoadImage rebuilds on reading.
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
            WriteCustomData(writer);
            writer.WriteEndElement();
            // Cleared again afterwards so the theme does not keep references to images after
            // saving.
            _images.Clear();
        }
        /// <summary>
        /// Loads the data from the XML format.
        /// </summary>
        /// <param name="reader">XmlReader object.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="reader"/> is null.</exception>
        /// <exception cref="IOException">The <see cref="XmlNode"/> object is not exist in a XML node.</exception>
        public virtual void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.ReadNode(reader);
            if (node == null || node.Name != "Theme")
            {
                throw new IOException("Cannot find Theme node.");
            }
            // Existing styles and name are dropped before reading, so a failed read after this
            // point leaves the theme partly loaded.
            this.Clear();
            this.Name = string.Empty;
            XmlAttribute attribute = node.Attributes["name"];
            if (attribute != null)
            {
                this.Name = attribute.Value;
            }
            attribute = node.Attributes["componentType"];
            // A persisted component type is rejected only when this theme declares a non-empty
            // type that differs; a theme with an empty ComponentType accepts any file.
            if (attribute != null && attribute.Value != this.ComponentType
                && !string.IsNullOrEmpty(this.ComponentType))
            {
                string message = string.Format(
                    "Component type mismatch: persisted info is for '{0}' and this theme is for '{1}'.",
                    attribute.Value, this.ComponentType);
                throw new IOException(message);
            }
            _images.Clear();
            XmlNodeList styleNodes = node.SelectNodes("Styles/Style");
            foreach (XmlNode styleNode in styleNodes)
            {
                // Add keys by style name, so two styles with the same name in the file make
                // KeyedCollection throw ArgumentException.
                this.Add(ReadStyle(styleNode, _images, null));
            }
            ReadCustomData(node);
            // The list must be rebuilt in document order; an "index" attribute refers to the n-th
            // image loaded earlier in this same theme.
            _images.Clear();
        }
        /// <summary>
        /// Saves the theme in the XML files.
        /// </summary>
        /// <param name="fileName">XML File name.</param>
        public void WriteXml(string fileName)
        {
            using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                WriteXml(writer);
            }
        }
        /// <summary>
        /// Saves the data in the XML format into a stream.
        /// </summary>
        /// <param name="stream">Stream where the theme is saved.</param>
        public void WriteXml(Stream stream)
        {
            using (XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                WriteXml(writer);
            }
        }
        /// <summary>
        /// Loads the data from the XML file.
        /// </summary>
        /// <param name="fileName">XML file name.</param>
        public void ReadXml(string fileName)
        {
            // XmlResolver is set to null so reading never resolves external entities or DTDs.
            using (XmlReader reader = new XmlTextReader(fileName) { XmlResolver = null })
            {
                ReadXml(reader);
            }
        }
        /// <summary>
        /// Loads the data from the stream.
        /// </summary>
        /// <param name="stream">Stream where the theme is to be loaded.</param>
        public void ReadXml(Stream stream)
        {
            using (XmlReader reader = new XmlTextReader(stream) { XmlResolver = null })
            {
                ReadXml(reader);
            }
        }
        /// <summary>
        /// Reads a single node that must itself be a "Theme" element; otherwise ReadXml(XmlReader)
        /// throws IOException.
        /// </summary>
        public void ReadXml(XmlNode node)
        {
            using (XmlReader reader = new XmlNodeReader(node))
            {
                ReadXml(reader);
            }
        }
        public void ReadXmlString(string xmlString)
        {
            using (TextReader tr = new StringReader(xmlString))
            {
                using (XmlReader reader = new XmlTextReader(tr) { XmlResolver = null })
                {
                    ReadXml(reader);
                }
            }
        }

        /// <summary>
        /// Gets whether this theme is for a certain component only
        /// </summary>
        protected virtual string ComponentType
        {
            get
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Saves the custom data
        /// </summary>
        /// <param name="writer">XmlWriter to which the custom data should be saved.</param>
        protected virtual void WriteCustomData(XmlWriter writer)
        {
        }
        /// <summary>
        /// Loads the custom data
        /// </summary>
        /// <param name="node">Parent node from which the custom data should be loaded</param>
        protected virtual void ReadCustomData(XmlNode node)
        {
        }
        /// <summary>
        /// Saves an image. When we run into the same image, we save an index into
        /// the already-persisted image.
        /// </summary>
        /// <param name="writer">Writer object.</param>
        /// <param name="propertyName">Name of image property.</param>
        /// <param name="image">image object.</param>
        protected virtual void SaveImage(XmlWriter writer, string propertyName, Image image)
        {
            // IndexOf compares by reference for Image, so the same instance used by several styles
            // is stored once and later uses write only its index.
            int imageIndex = _images.IndexOf(image);
            if (imageIndex > -1)
            {
                writer.WriteStartElement(propertyName);
                writer.WriteAttributeString("index", imageIndex.ToString());
                writer.WriteEndElement();
            }
            else
            {
                // Added before writing so the index of this image equals the count of images
                // written before it, e.g. the third distinct image gets index 2.
                _images.Add(image);

                writer.WriteStartElement(propertyName);
                SaveBinaryObject(writer, image);
                writer.WriteEndElement();
            }
        }
        /// <summary>
        /// Loads an image.
        /// </summary>
        /// <param name="node">XmlNode object.</param>
        /// <returns>Loaded Image object.</returns>
        protected virtual Image LoadImage(XmlNode node)
        {
            int imageIndex;
            XmlAttribute attribute = node.Attributes["index"];
            if (attribute != null && int.TryParse(attribute.Value, out imageIndex))
            {
                // An index outside the images already loaded throws ArgumentOutOfRangeException;
                // no range check is done here.
                return _images[imageIndex];
            }
            Image image = (Image)LoadBinaryObject(node);
            // Every fully stored image is appended, keeping positions aligned with the indexes
            // SaveImage assigned.
            _images.Add(image);

            return image;
        }
        /// <summary>
        /// Overrides GetKeyForItem().
        /// Key is the item's name.
        /// </summary>
        /// <param name="style">Style object.</param>
        /// <returns>Name of the Style object.</returns>
        protected override string GetKeyForItem(Style style)
        {
            return style.Name;
        }
        /// <summary>
        /// Serializes a style into XML.
        /// </summary>
        /// <param name="writer">XmlWriter object.</param>
        /// <param name="style">Style object</param>
        /// <param name="images">Image object.</param>
        private void WriteStyle(XmlWriter writer, Style style, List<Image> images, Style parentStyle)
        {
            foreach (PropertyInfo pi in GetStyleProperties())
            {
                // A null value is never written, so on reading that property keeps whatever the
                // new or cloned style holds.
                object value = pi.GetValue(style, _noIndex);
                if (value != null)
                {
                    object defaultValue = null;
                    // A child style is written only as differences from its parent, since
                    // ReadStyle rebuilds a child by cloning the parent first.
                    if (parentStyle != null)
                    {
                        defaultValue = pi.GetValue(parentStyle, _noIndex);
                    }
                    else
                    {
                        // At top level, values equal to the property's DefaultValueAttribute are
                        // skipped; without that attribute the default is null, so every non-null
                        // value is written.
                        object[] defaultValues = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
                        if (defaultValues.Length > 0)
                        {
                            defaultValue = ((DefaultValueAttribute)defaultValues[0]).Value;
                        }
                    }
                    if (!object.Equals(value, defaultValue))
                    {
                        if (pi.PropertyType == typeof(Image))
                        {
                            SaveImage(writer, pi.Name, (Image)value);
                        }
                        else if (pi.PropertyType == typeof(Style))
                        {
                            // child styles are always connected to their parents, so we don't persist
                            // the parent when persisting a child.
                            if (parentStyle == null)
                            {
                                writer.WriteStartElement(pi.Name);
                                WriteStyle(writer, (Style)value, images, style);
                                writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            TypeConverter converter = GetTypeConverter(pi);
                            // Invariant culture keeps numbers, colors and sizes readable
                            // regardless of the machine's regional settings.
                            string v = converter.ConvertToInvariantString(value);
                            writer.WriteElementString(pi.Name, v);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads a style and its children into a Style object.
        /// </summary>
        /// <param name="node">XmlNode object.</param>
        /// <returns>A Style object.</returns>
        private Style ReadStyle(XmlNode node, List<Image> images, Style parentStyle)
        {
            // A child starts as a clone of its parent so properties absent from XML inherit the
            // parent's values.
            Style style = parentStyle == null ? new Style() : parentStyle.Clone();
            // hold off reflecting changes
            style.Locked = false;
            style.Name = string.Empty;
            bool locked = false;
            XmlAttribute attribute = node.Attributes["name"];
            // Children never take the name attribute, so they keep an empty name.
            if (attribute != null && parentStyle == null)
            {
                style.Name = attribute.Value;
            }
            // read style properties
            foreach (PropertyInfo pi in GetStyleProperties())
            {
                XmlNode propertyNode = node.SelectSingleNode(pi.Name);
                if (propertyNode != null)
                {
                    if (pi.PropertyType == typeof(Image))
                    {
                        object image = LoadImage(propertyNode);
                        pi.SetValue(style, image, _noIndex);
                    }
                    else if (pi.PropertyType == typeof(Style))
                    {
                        // Nested styles are read in a second pass, after all of this style's own
                        // properties are set.
                        continue;
                    }
                    else
                    {
                        if (pi.Name == "Locked")
                        {
                            TypeConverter converter = TypeDescriptor.GetConverter(typeof(bool));
                            // Locked is held aside instead of set, because locking now would block
                            // the remaining property and child-style assignments.
                            locked = (bool)converter.ConvertFromInvariantString(propertyNode.InnerText);
                        }
                        else
                        {
                            TypeConverter converter = GetTypeConverter(pi);
                            // A value the converter cannot parse throws and aborts the whole theme
                            // read.
                            pi.SetValue(style, converter.ConvertFromInvariantString(propertyNode.InnerText), _noIndex);
                        }
                    }
                }
            }
            if (parentStyle == null)
            {
                // now read the substyles. this has to be done here, since the substyles
                // clone from this style.
                foreach (PropertyInfo pi in GetStyleProperties())
                {
                    if (pi.PropertyType == typeof(Style))
                    {
                        XmlNode propertyNode = node.SelectSingleNode(pi.Name);
                        if (propertyNode != null)
                        {
                            Style childStyle = ReadStyle(propertyNode, images, style);
                            pi.SetValue(style, childStyle, _noIndex);
                        }
                    }
                }

                // we delayed locking until after the custom styles were read.
                style.Locked = locked;
            }
            return style;
        }

        /// <summary>
        /// Get the property info for all properties in a Style object.
        /// </summary>
        /// <returns>PropertyInfo Array.</returns>
        private static PropertyInfo[] GetStyleProperties()
        {
            // The list is built on first use and then shared; two threads racing here both build
            // equal arrays, so the result is the same either way.
            if (_styleProperties == null)
            {
                List<PropertyInfo> l = new List<PropertyInfo>();
                foreach (PropertyInfo p in typeof(Style).GetProperties())
                {
                    if (IsSerializable(p))
                    {
                        l.Add(p);
                    }
                }
                _styleProperties = l.ToArray();
            }
            return _styleProperties;
        }
        /// <summary>
        /// Determines if a PropertyInfo should be serialized into XML.
        /// </summary>
        /// <returns>Boolean object.</returns>
        private static bool IsSerializable(PropertyInfo pi)
        {
            // can't read or write, not serialized
            if (!pi.CanRead || !pi.CanWrite)
            {
                return false;
            }
            // hidden from serialization, not serialized.
            object[] serializationVisibility = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
            if (serializationVisibility.Length > 0 &&
                ((DesignerSerializationVisibilityAttribute)serializationVisibility[0]).Visibility == DesignerSerializationVisibility.Hidden)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gets the type converter for a PropertyInfo object.
        /// </summary>
        /// <param name="pi">PropertyInfo.</param>
        /// <returns>Type converter.</returns>
        private static TypeConverter GetTypeConverter(PropertyInfo pi)
        {
            object[] converters = pi.GetCustomAttributes(typeof(TypeConverterAttribute), true);
            if (converters.Length > 0)
            {
                TypeConverterAttribute tca = (TypeConverterAttribute)converters[0];
                // Type.GetType returns null for a converter that cannot be resolved, and
                // Activator.CreateInstance then throws ArgumentNullException.
                Type converterType = Type.GetType(tca.ConverterTypeName);
                return (TypeConverter)Activator.CreateInstance(converterType);
            }
            return TypeDescriptor.GetConverter(pi.PropertyType);
        }
        /// <summary>
        /// Serializes an object into binary data.
        /// </summary>
        /// <param name="writer">XmlWriter object.</param>
        /// <param name="obj">Object to serialize.</param>
        protected static void SaveBinaryObject(XmlWriter writer, object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, obj);
                // GetBuffer returns the internal buffer, which may be longer than the data, so
                // only stream.Length bytes are encoded.
                writer.WriteBase64(stream.GetBuffer(), 0, (int)stream.Length);
            }
        }
        /// <summary>
        /// Deserializes an object from binary data.
        /// </summary>
        /// <param name="node">XmlNode object.</param>
        /// <returns>Deserialized object.</returns>
        protected static object LoadBinaryObject(XmlNode node)
        {
            byte[] buffer = Convert.FromBase64String(node.InnerText);
            using (MemoryStream stream = new MemoryStream(buffer))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder restricts the stream to Image types from the System.Drawing assembly;
                // any other type throws SerializationException before it is created.
                formatter.Binder = new ImageBinder();
                return formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Restricts deserialization to image types.
        /// </summary>
        private sealed class ImageBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The requested assembly name is ignored; the type is looked up only in the
                // assembly that defines Image.
                Type type = typeof(Image).Assembly.GetType(typeName);
                if (type != null && typeof(Image).IsAssignableFrom(type))
                {
                    return type;
                }
                throw new SerializationException(string.Format("Type '{0}' is not allowed in a theme.", typeName));
            }
        }

        // caching the empty objects arr avoids allocations
        private static object[] _noIndex = new object[0];
        // cached set of style properties.
        private static PropertyInfo[] _styleProperties;
        // theme name
        private string _name = string.Empty;
        // cache of images used when serializing/deserializing a theme
        private List<Image> _images = new List<Image>();
    }
}
