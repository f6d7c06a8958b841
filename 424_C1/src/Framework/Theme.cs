/*
 * Persists a named, keyed collection of Style objects as XML and reads it back. Each style is
 * written property by property through reflection over Style's readable, writable, non-hidden
 * properties, using type converters for text. Only values that differ from a baseline are written:
 * for a top-level style the baseline is the DefaultValue attribute, and for a nested style it is
 * the enclosing style. Images are embedded as base64 PNG the first time an instance is met and
 * referenced by index afterwards, through the per-call _images list. Subclasses can tag the XML
 * with a component type and add their own data through the virtual hooks.
 */
#region using
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
#endregion

namespace C1.Framework
{
    /// <summary>
    /// A named collection of <see cref="Style"/>s; useful for managing the look and feel of a
    /// family of related components.  Can persist as XML and be shown using a property editor.
    /// </summary>
    internal class Theme : KeyedCollection<string, Style>
    {
        #region Fields
        /// <summary>
        /// Lazily built cache of the persisted Style properties, shared by every Theme instance.
        /// </summary>
        private static PropertyInfo[] _styleProperties;

        string _name = string.Empty;
        /// <summary>
        /// Images seen during one WriteXml or ReadXml call; a position in this list is what an
        /// "index" attribute refers to. It is cleared at the start and end of each call so indices
        /// never carry over.
        /// </summary>
        List<Image> _images = new List<Image>();
        #endregion

        #region Constructors: Theme
        /// <summary>
        /// Initializes a new instance of the <see cref="Theme"/> class with <paramref name="name"/> as its name.
        /// </summary>
        /// <param name="name">The name of the theme.</param>
        public Theme(string name)
        {
            _name = name;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Theme"/> class with an empty name.
        /// </summary>
        public Theme() : this(string.Empty) { }
        #endregion

        #region Public interface
        /// <summary>
        /// Gets or sets the name of this theme.
        /// </summary>
        /// <value>The name of this theme.</value>
        public string Name { get { return _name; } set { _name = value; } }
        #endregion

        #region Static methods
        /// <summary>
        /// Writes a root element named Theme holding one Theme element per theme, which is the
        /// layout LoadThemes reads back.
        /// </summary>
        public static void SaveThemes(Theme[] themes, string fileName)
        {
            using (XmlTextWriter w = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                w.Formatting = Formatting.Indented;
                w.WriteStartElement("Theme");
                foreach (Theme theme in themes)
                {
                    theme.WriteXml(w);
                }
                w.WriteEndElement();
            }
        }
        public static Theme[] LoadThemes(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external resources referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // Only direct children of the root named Theme are read; each one is parsed into a
            // fresh Theme through an XmlNodeReader.
            XmlNodeList nl = doc.DocumentElement.SelectNodes("Theme");
            List<Theme> themes = new List<Theme>();
            foreach (XmlNode node in nl)
            {
                Theme theme = new Theme();
                theme.ReadXml(new XmlNodeReader(node));
                themes.Add(theme);
            }
            return themes.ToArray();
        }
        #endregion

        #region Persistence
        /// <summary>
        /// Output order is name and componentType attributes (each only when non-empty), then a
        /// Styles element in collection order, then subclass data.
        /// </summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Theme");
            if (!string.IsNullOrEmpty(this.Name))
                writer.WriteAttributeString("name", this.Name);
            if (!string.IsNullOrEmpty(this.ComponentType))
                writer.WriteAttributeString("componentType", this.ComponentType);

            _images.Clear();
            if (this.Count > 0)
            {
                writer.WriteStartElement("Styles");
                foreach (Style style in this)
                {
                    writer.WriteStartElement("Style");
                    writer.WriteAttributeString("name", style.Name);
                    // A null parent makes WriteStyle compare each property against its
                    // DefaultValue rather than against another style.
                    WriteStyle(writer, style, _images, null);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            WriteCustomData(writer);

            writer.WriteEndElement();

            _images.Clear();
        }
        /// <summary>
        /// ReadNode loads the reader's current node into a detached XmlNode; the rest of the method
        /// works on that node with XPath.
        /// </summary>
        public virtual void ReadXml(XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.ReadNode(reader);
            // This check runs before Clear, so input without a Theme element leaves the existing
            // styles and name untouched.
            if (node == null || node.Name != "Theme")
                throw new IOException("Cannot find Theme node.");

            // start with empty theme
            this.Clear();
            this.Name = string.Empty;

            // read theme name
            XmlAttribute att = node.Attributes["name"];
            if (att != null)
                this.Name = att.Value;

            // read components type
            att = node.Attributes["componentType"];
            // Throws only when the file names a component type and this theme's own type is
            // non-empty and different. The base ComponentType is empty, so a plain Theme accepts
            // any file.
            if (att != null && att.Value != this.ComponentType && !string.IsNullOrEmpty(this.ComponentType))
            {
                string msg = string.Format("Component type mismatch: persisted info is for '{0}' and this theme is for '{1}'.", att.Value, this.ComponentType);
                throw new IOException(msg);
            }

            _images.Clear();

            // read styles
            XmlNodeList nl = node.SelectNodes("Styles/Style");
            foreach (XmlNode n in nl)
            {
                // Add keys each style by its name through GetKeyForItem; KeyedCollection throws
                // ArgumentException on a duplicate name.
                this.Add(ReadStyle(n, _images, null));
            }

            // load custom data
            this.ReadCustomData(node);

            _images.Clear();
        }
        public void WriteXml(string fileName)
        {
            using (XmlTextWriter w = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                w.Formatting = Formatting.Indented;
                this.WriteXml(w);
            }
        }
        public void WriteXml(Stream stream)
        {
            using (XmlTextWriter w = new XmlTextWriter(stream, Encoding.UTF8))
            {
                w.Formatting = Formatting.Indented;
                this.WriteXml(w);
            }
        }
        public void ReadXml(string fileName)
        {
            using (XmlTextReader fileReader = new XmlTextReader(fileName))
            {
                // With Prohibit, a document containing a DTD makes the reader throw XmlException.
                fileReader.DtdProcessing = DtdProcessing.Prohibit;
                this.ReadXml(fileReader);
            }
        }
        public void ReadXml(Stream stream)
        {
            using (XmlTextReader fileReader = new XmlTextReader(stream))
            {
                fileReader.DtdProcessing = DtdProcessing.Prohibit;
                this.ReadXml(fileReader);
            }
        }
        /// <summary>
        /// The node is already parsed, so no DTD setting is applied on this path.
        /// </summary>
        public void ReadXml(XmlNode node)
        {
            using (XmlReader fileReader = new XmlNodeReader(node))
            {
                this.ReadXml(fileReader);
            }
        }
        public void ReadXmlString(string xmlString)
        {
            using (TextReader textReader = new StringReader(xmlString))
            {
                using (XmlTextReader xmlReader = new XmlTextReader(textReader))
                {
                    xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                    this.ReadXml(xmlReader);
                }
            }
        }
        #endregion

        /// <summary>
        /// Subclasses return a non-empty value to stamp componentType on write and to reject files
        /// from other component types on read.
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
        /// <summary>
        /// The first occurrence of an image embeds it as base64 PNG and appends it to _images. A
        /// later occurrence of the same instance writes only an index, since Image uses reference
        /// equality in IndexOf. For example, one Image shared by two styles produces a full element
        /// at index 0, then `&lt;Image index="0"/&gt;`.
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
        /// Mirrors SaveImage and depends on images being appended in the same sequence they were
        /// written. An index beyond the list's end throws ArgumentOutOfRangeException.
        /// </summary>
        protected virtual Image LoadImage(XmlNode node)
        {
            int index;
            XmlAttribute att = node.Attributes["index"];
            if (att != null && int.TryParse(att.Value, out index))
            {
                return _images[index];
            }

            Image image = (Image)LoadBinaryObject(node);
            _images.Add(image);
            return image;
        }

        protected override string GetKeyForItem(Style style)
        {
            return style.Name;
        }

        /// <summary>
        /// Shared empty argument array for GetValue and SetValue on non-indexed properties.
        /// </summary>
        static object[] _noIndex = new object[0];
        /// <summary>
        /// 方法WriteStyle用于将一个style写到Xml
        /// </summary>
        private void WriteStyle(XmlWriter writer, Style style, List<Image> images, Style parentStyle)
        {
            foreach (PropertyInfo pi in GetStyleProperties())
            {
                // ignore null props
                object current = pi.GetValue(style, _noIndex);
                // Null values are never written, so on reading the property keeps whatever a new
                // Style or the cloned parent already holds.
                if (current != null)
                {
                    // ignore default properties
                    object parentValue = null;
                    // For a nested style, the baseline is the same property on the enclosing
                    // style, so the nested element holds only the differences.
                    if (parentStyle != null)
                    {
                        parentValue = pi.GetValue(parentStyle, _noIndex);
                    }
                    else
                    {
                        object[] attributes = pi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
                        if (attributes.Length > 0)
                            parentValue = ((DefaultValueAttribute)attributes[0]).Value;
                    }
                    // object.Equals also handles a null baseline, so any non-null value with no
                    // DefaultValue attribute is written.
                    if (!object.Equals(current, parentValue))
                    {
                        if (pi.PropertyType == typeof(Image))
                        {
                            // image property
                            SaveImage(writer, pi.Name, ((Image)(current)));
                        }
                        else if (pi.PropertyType == typeof(Style))
                        {
                            // nested style
                            if (parentStyle == null)
                            {
                                writer.WriteStartElement(pi.Name);
                                WriteStyle(writer, (Style)current, images, style);
                                writer.WriteEndElement();
                            }
                        }
                        else
                        {
                            // other property
                            TypeConverter tc = GetTypeConverter(pi);
                            // The invariant culture keeps numbers and similar values independent
                            // of the machine's locale, matching ConvertFromInvariantString in
                            // ReadStyle.
                            string val = tc.ConvertToInvariantString(current);
                            writer.WriteElementString(pi.Name, val);
                        }
                    }
                }
            }
        }
        //
        // 方法ReadStyle用于从XML中读取出一个style
        //
        private Style ReadStyle(XmlNode node, List<Image> images, Style parentStyle)
        {
            // A nested style starts as a clone of its enclosing style, so properties missing from
            // the XML inherit the parent's values, matching the difference-only writing.
            Style style = (parentStyle == null) ? new Style() : parentStyle.Clone();
            // Locked is held false while properties are assigned. The persisted value is kept in
            // the local and applied only after everything else is read.
            style.Locked = false;
            style.Name = string.Empty;
            // Holds the persisted Locked value until the end; it stays false when no Locked
            // element exists.
            bool locked = false;

            XmlAttribute att = node.Attributes["name"];
            if (att != null && parentStyle == null)
                style.Name = att.Value;

            foreach (PropertyInfo pi in GetStyleProperties())
            {
                // The property name is used as a relative XPath, so this matches a direct child
                // element with that name.
                XmlNode element = node.SelectSingleNode(pi.Name);
                if (element != null)
                {
                    if (pi.PropertyType == typeof(Image))
                    {
                        // image property
                        Image value = LoadImage(element);
                        pi.SetValue(style, value, _noIndex);
                    }
                    else if (pi.PropertyType == typeof(Thickness))
                    {
                        // thickness property
                        pi.SetValue(style, new ThicknessConverter().ConvertFromInvariantString(element.InnerText), _noIndex);
                    }
                    else if (pi.PropertyType == typeof(Style))
                    {
                        // ignore nested styles
                    }
                    else
                    {
                        // other property
                        if (pi.Name == "Locked")
                        {
                            // Locked property
                            TypeConverter tc = TypeDescriptor.GetConverter(typeof(bool));
                            locked = (bool)tc.ConvertFromInvariantString(element.InnerText);
                        }
                        else
                        {
                            TypeConverter tc = GetTypeConverter(pi);

                            // another property
                            pi.SetValue(style, tc.ConvertFromInvariantString(element.InnerText), _noIndex);
                        }
                    }
                }
            }

            // Only a top-level style reads nested styles and applies Locked; a nested style's
            // Locked stays false.
            if (parentStyle == null)
            {
                // read nested styles
                foreach (PropertyInfo pi in GetStyleProperties())
                {
                    if (pi.PropertyType == typeof(Style))
                    {
                        XmlNode element = node.SelectSingleNode(pi.Name);
                        if (element != null)
                        {
                            Style value = ReadStyle(element, images, style);
                            pi.SetValue(style, value, _noIndex);
                        }
                    }
                }

                style.Locked = locked;
            }

            return style;
        }

        // utilities: get Style type attributes or properties, persist property values
        private static PropertyInfo[] GetStyleProperties()
        {
            // Built on first use and reused afterwards, so the property set and its order are
            // fixed for the process.
            if (_styleProperties == null)
            {
                List<PropertyInfo> list = new List<PropertyInfo>();
                foreach (PropertyInfo pi in typeof(Style).GetProperties())
                {
                    if (IsSerializable(pi))
                        list.Add(pi);
                }
                _styleProperties = list.ToArray();
            }

            return _styleProperties;
        }
        /// <summary>
        /// A property is persisted only when it has both a getter and a setter and is not marked
        /// DesignerSerializationVisibility.Hidden.
        /// </summary>
        private static bool IsSerializable(PropertyInfo pi)
        {
            // must read/write
            if (!pi.CanRead || !pi.CanWrite)
                return false;

            // must not be explicitly excluded
            object[] att = pi.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
            if (att.Length > 0 && ((DesignerSerializationVisibilityAttribute)att[0]).Visibility == DesignerSerializationVisibility.Hidden)
                return false;

            // that's it
            return true;
        }
        private static TypeConverter GetTypeConverter(PropertyInfo pi)
        {
            object[] attributes = pi.GetCustomAttributes(typeof(TypeConverterAttribute), true);
            if (attributes.Length > 0)
            {
                TypeConverterAttribute tca = (TypeConverterAttribute)attributes[0];
                // Resolves the converter by its type-name string from the attribute and creates it
                // through its parameterless constructor.
                Type t = Type.GetType(tca.ConverterTypeName);
                return (TypeConverter)Activator.CreateInstance(t);
            }

            // Without a TypeConverter attribute on the property, the converter registered for the
            // property's type is used.
            return TypeDescriptor.GetConverter(pi.PropertyType);
        }
        // utilities: persist images as base64-encoded PNG data
        protected static void SaveBinaryObject(XmlWriter writer, object obj)
        {
            MemoryStream ms = new MemoryStream();
            ((Image)obj).Save(ms, ImageFormat.Png);
            // GetBuffer returns the stream's whole backing array, which can be longer than the
            // data; passing ms.Length writes only the PNG bytes.
            writer.WriteBase64(ms.GetBuffer(), 0, (int)ms.Length);
        }
        protected static object LoadBinaryObject(XmlNode node)
        {
            // Decodes the element's base64 text and builds the image from a stream over those
            // bytes.
            byte[] bytes = Convert.FromBase64String(node.InnerText);
            MemoryStream ms = new MemoryStream(bytes);
            return Image.FromStream(ms);
        }
    }
}
