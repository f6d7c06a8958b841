/*
 * Stores a named set of Style objects keyed by style name and converts it to and from XML, one
 * file or stream per theme or several themes under one root. When a style is written, reflection
 * goes over Style's readable, writable, non-hidden properties and writes only values that differ
 * from a default; reading rebuilds each Style from those elements. Image values are stored as
 * base64 binary the first time they appear and as index references after that, using the _images
 * list as a per-call table. The _images list must be empty at the start of every read or write so
 * that the indexes line up. Derived themes can add a component-type check and extra data through
 * the virtual hooks.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace C1.Framework
{
    /// <summary>
    /// Collection of styles in which each style is found by its Name, so two styles with the same
    /// name, including two with an empty name, cannot be added together.
    /// </summary>
    public class Theme : KeyedCollection<string, Style>
    {
        string _name = string.Empty;
        /// <summary>
        /// Images seen during the current WriteXml or ReadXml call, in the order they first
        /// appeared; an element's "index" attribute points into this list.
        /// </summary>
        List<Image> _images = new List<Image>();

        public Theme(string name)
        {
            _name = name;
        }

        public Theme()
            : this(string.Empty)
        {
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        #region static methods

        /// <summary>
        /// Puts each theme's Theme element inside one outer Theme root element, which is the layout
        /// LoadThemes expects.
        /// </summary>
        public static void SaveThemes(Theme[] themes, string fileName)
        {
            using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartElement("Theme");
                foreach (Theme theme in themes)
                    theme.WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads the Theme children of the root element, one new Theme per child; a file whose root
        /// has no Theme children gives an empty array.
        /// </summary>
        public static Theme[] LoadThemes(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities named in the file are not fetched while
            // it loads.
            doc.XmlResolver = null;
            doc.Load(fileName);
            XmlNodeList nodes = doc.DocumentElement.SelectNodes("Theme");
            List<Theme> themes = new List<Theme>();
            foreach (XmlNode node in nodes)
            {
                Theme theme = new Theme();
                theme.ReadXml(new XmlNodeReader(node));
                themes.Add(theme);
            }
            return themes.ToArray();
        }
        #endregion

        #region XML

        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Theme");
            if (!string.IsNullOrEmpty(this.Name))
                writer.WriteAttributeString("name", Name);
            if (!string.IsNullOrEmpty(ComponentType))
                writer.WriteAttributeString("componentType", ComponentType);
            // Cleared before and after writing so that image indexes start at 0 for this theme and
            // no image references stay held after the call.
            _images.Clear();
            if (this.Count > 0)
            {
                writer.WriteStartElement("Styles");
                foreach (Style style in this)
                {
                    writer.WriteStartElement("Style");
                    writer.WriteAttributeString("name", style.Name);
                    WriteXmlProperties(writer, style, _images, null);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            // Derived classes write their extra elements inside the Theme element, after Styles.
            WriteCustomData(writer);
            writer.WriteEndElement();
            _images.Clear();
        }

        /// <summary>
        /// Replaces the whole content of this theme: existing styles and the name are cleared
        /// first, then rebuilt from the Theme element under the reader.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode rootNode = doc.ReadNode(reader);
            if (rootNode == null || rootNode.Name != "Theme")
                throw new System.IO.IOException("Cannot find Theme node.");

            this.Clear();
            Name = string.Empty;
            XmlAttribute a = rootNode.Attributes["name"];
            if (a != null)
                Name = a.Value;

            a = rootNode.Attributes["componentType"];
            // The check fails only if the file has a componentType, this theme has a non-empty
            // ComponentType, and the two differ; the base class returns an empty type, so it
            // accepts any file.
            if (a != null && a.Value != ComponentType && !string.IsNullOrEmpty(ComponentType))
            {
                string msg = string.Format("Component type mismatch: persisted info is for '{0}' and this theme is for '{1}'.",
                    a.Value, ComponentType);
                throw new System.IO.IOException(msg);
            }

            // Styles must be read in the same order they were written, because an index reference
            // can only point to an image already added to _images by an earlier element.
            _images.Clear();
            XmlNodeList nodes = rootNode.SelectNodes("Styles/Style");
            foreach (XmlNode node in nodes)
                Add(ReadXmlStyle(node, _images, null));
            ReadCustomData(rootNode);
            _images.Clear();
        }

        public void WriteXml(string fileName)
        {
            using (XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                WriteXml(writer);
            }
        }

        /// <summary>
        /// Disposing the XmlTextWriter also closes the caller's stream.
        /// </summary>
        public void WriteXml(Stream stream)
        {
            using (XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                WriteXml(writer);
            }
        }

        public void ReadXml(string fileName)
        {
            using (XmlReader reader = new XmlTextReader(fileName) { XmlResolver = null })
                ReadXml(reader);
        }

        /// <summary>
        /// Disposing the XmlTextReader also closes the caller's stream.
        /// </summary>
        public void ReadXml(Stream stream)
        {
            using (XmlReader reader = new XmlTextReader(stream) { XmlResolver = null })
                ReadXml(reader);
        }

        public void ReadXml(XmlNode node)
        {
            using (XmlReader reader = new XmlNodeReader(node))
                ReadXml(reader);
        }

        public void ReadXmlString(string xmlString)
        {
            using (TextReader sr = new StringReader(xmlString))
            {
                using (XmlReader reader = new XmlTextReader(sr) { XmlResolver = null })
                    ReadXml(reader);
            }
        }

        /// <summary>
        /// Identifies which kind of component a derived theme is for; it is written as an attribute
        /// and compared on read.
        /// </summary>
        protected virtual string ComponentType
        {
            get { return string.Empty; }
        }

        protected virtual void WriteCustomData(XmlWriter writer)
        {
        }

        protected virtual void ReadCustomData(XmlNode node)
        {
        }
        #endregion

        #region helpers

        /// <summary>
        /// Example: two styles share one Image instance (as matched by IndexOf); the first is
        /// written as base64 and added at index 0, the second is written as an empty element with
        /// index="0".
        /// </summary>
        protected virtual void SaveImage(XmlWriter writer, string propertyName, Image image)
        {
            int index = _images.IndexOf(image);
            if (index > -1)
            {
                writer.WriteStartElement(propertyName);
                writer.WriteAttributeString("index", index.ToString());
                writer.WriteEndElement();
            }
            else
            {
                _images.Add(image);
                writer.WriteStartElement(propertyName);
                SaveBinaryObject(writer, image);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Mirrors SaveImage: an index attribute returns the image already loaded at that position,
        /// and an index beyond the list throws; otherwise the image is decoded and appended so that
        /// later references can find it.
        /// </summary>
        protected virtual Image LoadImage(XmlNode node)
        {
            int index;
            XmlAttribute a = node.Attributes["index"];
            if (a != null && int.TryParse(a.Value, out index))
                return _images[index];

            Image image = (Image)LoadBinaryObject(node);
            _images.Add(image);
            return image;
        }

        protected override string GetKeyForItem(Style style)
        {
            return style.Name;
        }
        #endregion

        #region style writing

        static object[] _emptyIndexArgs = new object[0];

        /// <summary>
        /// For a top-level style (parentStyle null), a property's default is its
        /// DefaultValueAttribute value, or null if it has none, so a value equal to it is not
        /// written. For a Style-typed property, the sub-style is written against its parent, so
        /// only values that differ from the parent are stored. Sub-styles of sub-styles are not
        /// written, so nesting stops at one level.
        /// </summary>
        private void WriteXmlProperties(XmlWriter writer, Style style, List<Image> images, Style parentStyle)
        {            
            foreach (PropertyInfo pi in GetProperties())
            {
                object value = pi.GetValue(style, _emptyIndexArgs);
                if (value != null)
                {
                    object defValue = null;
                    if (parentStyle != null)
                        defValue = pi.GetValue(parentStyle, _emptyIndexArgs);
                    else
                    {
                        object[] DefVal = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
                        if (DefVal.Length > 0)
                            defValue = ((DefaultValueAttribute)DefVal[0]).Value;
                    }

                    if (!object.Equals(value, defValue))
                    {
                        if (pi.PropertyType == typeof(Image))
                            SaveImage(writer, pi.Name, (Image)value);
                        else if (pi.PropertyType == typeof(Style))
                        {
                            if (parentStyle == null)
                            {
                                writer.WriteStartElement(pi.Name);
                                WriteXmlProperties(writer, (Style)value, images, style);
                                writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            // Values are written with invariant culture so the file reads back the
                            // same on machines with any culture settings.
                            TypeConverter tc = GetTypeConverter(pi);
                            string str = tc.ConvertToInvariantString(value);
                            writer.WriteElementString(pi.Name, str);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A sub-style starts as a clone of its parent, so each property missing from the XML keeps
        /// the parent's value, which matches the way WriteXmlProperties leaves out values equal to
        /// the parent's.
        /// </summary>
        private Style ReadXmlStyle(XmlNode node, List<Image> images, Style parentStyle)
        {
            Style style = parentStyle == null ? new Style() : parentStyle.Clone();
            style.Locked = false; // style should be unlocked so it can be changed
            style.Name = string.Empty;
            // The stored Locked value is held here and not set on the style right away, so the
            // other properties and sub-styles can still be assigned.
            bool locked = false;

            XmlAttribute a = node.Attributes["name"];
            // Sub-styles keep an empty name even if the element has a name attribute.
            if (a != null && parentStyle == null)
                style.Name = a.Value;

            foreach (PropertyInfo pi in GetProperties())
            {
                XmlNode n = node.SelectSingleNode(pi.Name);
                if (n != null)
                {
                    if (pi.PropertyType == typeof(Image))
                    {
                        Image image = LoadImage(n);
                        pi.SetValue(style, image, _emptyIndexArgs);
                    }
                    else if (pi.PropertyType != typeof(Style))
                    {
                        if (pi.Name == "Locked")
                        {
                            TypeConverter tc = TypeDescriptor.GetConverter(typeof(bool));
                            locked = (bool)tc.ConvertFromInvariantString(n.InnerText);
                        }
                        else
                        {
                            TypeConverter tc = GetTypeConverter(pi);
                            pi.SetValue(style, tc.ConvertFromInvariantString(n.InnerText), _emptyIndexArgs);
                        }
                    }
                }
            }

            // Sub-styles are read in a second pass, after all the scalar values of this style have
            // been set, so the clone made for each sub-style already holds the loaded values.
            if (parentStyle == null)
            {
                foreach (PropertyInfo pi in GetProperties())
                {
                    if (pi.PropertyType == typeof(Style))
                    {
                        XmlNode n = node.SelectSingleNode(pi.Name);
                        if (n != null)
                        {
                            Style subStyle = ReadXmlStyle(n, images, style);
                            pi.SetValue(style, subStyle, _emptyIndexArgs);
                        }
                    }
                }
                // Only a top-level style gets its stored Locked state; a sub-style stays unlocked
                // as set above.
                style.Locked = locked;
            }
            return style;
        }

        static PropertyInfo[] _pis;

        /// <summary>
        /// The filtered property list is built on first use and cached for all themes; writing and
        /// reading both use the same array, so they visit properties in the same order.
        /// </summary>
        private static PropertyInfo[] GetProperties()
        {
            if (_pis == null)
            {
                List<PropertyInfo> pis = new List<PropertyInfo>();
                foreach (PropertyInfo pi in typeof(Style).GetProperties())
                {
                    if (IsSerializableProperty(pi))
                        pis.Add(pi);
                }
                _pis = pis.ToArray();
            }
            return _pis;
        }

        /// <summary>
        /// Properties that are read-only or write-only, or that are marked
        /// DesignerSerializationVisibility.Hidden, are left out of the XML.
        /// </summary>
        private static bool IsSerializableProperty(PropertyInfo pi)
        {
            if (!pi.CanRead || !pi.CanWrite)
                return false;
            
            object[] attrs = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
            if (attrs.Length > 0 && ((DesignerSerializationVisibilityAttribute)attrs[0]).Visibility == DesignerSerializationVisibility.Hidden)
                return false;
            return true;
        }

        /// <summary>
        /// Thickness always uses ThicknessConverter; a property's own TypeConverterAttribute comes
        /// next, and otherwise the converter registered for the property type is used.
        /// </summary>
        private static TypeConverter GetTypeConverter(PropertyInfo pi)
        {
            if (pi.PropertyType == typeof(Thickness))
                return new ThicknessConverter();

            object[] attrs = pi.GetCustomAttributes(typeof(TypeConverterAttribute), true);
            if (attrs.Length > 0)
            {
                TypeConverterAttribute tca = (TypeConverterAttribute)attrs[0];
                // Type.GetType returns null for a converter name it cannot resolve, and
                // CreateInstance then throws.
                Type type = Type.GetType(tca.ConverterTypeName);
                return (TypeConverter)Activator.CreateInstance(type);
            }
            return TypeDescriptor.GetConverter(pi.PropertyType);
        }
        #endregion

        #region binary serialization

        static protected void SaveBinaryObject(XmlWriter writer, object obj)
        {
            MemoryStream stream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, obj);
            // GetBuffer can return more bytes than were written, so only the first Length bytes
            // are encoded.
            writer.WriteBase64(stream.GetBuffer(), 0, (int)stream.Length);
        }

        /// <summary>
        /// Throws FormatException if the element text is not valid base64.
        /// </summary>
        static protected object LoadBinaryObject(XmlNode node)
        {
            byte[] memoryBlock = Convert.FromBase64String(node.InnerText);
            MemoryStream stream = new MemoryStream(memoryBlock);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new DrawingTypesBinder();
            return formatter.Deserialize(stream);
        }

        /// <summary>
        /// Limits deserialization to types from the assembly that defines Image, primitive types,
        /// and string; any other type name, or one that cannot be resolved, stops the load with a
        /// SerializationException.
        /// </summary>
        sealed class DrawingTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type != null && (type.Assembly == typeof(Image).Assembly || type.IsPrimitive || type == typeof(string)))
                    return type;
                throw new SerializationException(string.Format("Type '{0}' is not allowed in theme data.", typeName));
            }
        }
        #endregion
    }
}
