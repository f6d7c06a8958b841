using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Provides support for XML serialization of object's properties.
    /// </summary>
    internal class ObjectXmlSerializer
    {
        public ObjectXmlSerializer()
        {
            _emptyTypes = new Type[0];
        }

        #region Serialization

        #region Public Serialization
        /// <summary>
        /// Serializes the specified object and writes the XML document to a file using the specified stream, namespaces.
        /// </summary>
        /// <param name="stream">Used to write the XML document.</param>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="namespaces">Contains namespaces to obtain from serializer.</param>
        /// <param name="writer">Instance of XmlTextWriter that was used for serialization.</param>        
        public void Serialize(Stream stream, object graph, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
        {
            Serialize(stream, graph, null, namespaces, out writer);
        }

        /// <summary>
        /// Serializes the specified object and writes the XML document to a file using the specified stream, namespaces.
        /// </summary>
        /// <param name="stream">Used to write the XML document.</param>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="namespaces">Contains namespaces to obtain from serializer.</param>
        public void Serialize(Stream stream, object graph, XmlSerializerNamespaces namespaces)
        {
            Serialize(stream, graph, null, namespaces);
        }

        /// <summary>
        /// Serializes the specified object and writes the XML document to a file using the specified writer, namespaces.
        /// </summary>
        /// <param name="xmlWriter">Used to write the XML document.</param>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="namespaces">Contains namespaces to obtain from serializer.</param>
        public void Serialize(XmlTextWriter xmlWriter, object graph, XmlSerializerNamespaces namespaces)
        {
            Serialize(xmlWriter, graph, null, namespaces);
        }

        /// <summary>
        /// Serializes the specified object and writes the XML document to a file using the specified stream, member information, namespaces.
        /// </summary>
        /// <param name="stream">Used to write the XML document.</param>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="member">The class member that will be the root element of the XML document.</param>
        /// <param name="namespaces">Contains namespaces to obtain from serializer.</param>
        /// <param name="writer">Instance of XmlTextWriter that was used for serialization.</param>
        public void Serialize(Stream stream, object graph, MemberInfo member, XmlSerializerNamespaces namespaces, out XmlTextWriter writer)
        {
            writer = new XmlTextWriter(stream, null);
            writer.Formatting = GetFormatting();
            writer.Indentation = GetIndentation();

            if (graph is ICollection && ((ICollection)graph).Count < 1)
                return;

            writer.WriteStartDocument();
            Serialize(writer, graph, member, namespaces);
            writer.WriteEndDocument();
            writer.Flush();
        }

        /// <summary>
        /// Serializes the specified object and writes the XML document to a file using the specified stream, member information, namespaces.
        /// </summary>
        /// <param name="stream">Used to write the XML document.</param>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="member">The class member that will be the root element of the XML document.</param>
        /// <param name="namespaces">Contains namespaces to obtain from serializer.</param>
        public void Serialize(Stream stream, object graph, MemberInfo member, XmlSerializerNamespaces namespaces)
        {
            XmlTextWriter writer;
            Serialize(stream, graph, member, namespaces, out writer);
            writer.Close();
        }

        /// <summary>
        /// Serializes the specified object and writes the XML document to a file using the specified writer, member information, namespaces.
        /// </summary>
        /// <param name="xmlWriter">Used to write the XML document.</param>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="member">The class member that will be the root element of the XML document.</param>
        /// <param name="namespaces">Contains namespaces to obtain from serializer.</param>
        public void Serialize(XmlTextWriter xmlWriter, object graph, MemberInfo member, XmlSerializerNamespaces namespaces)
        {
            if (graph == null)
                return;

            if (member != null)
            {
                // serialize object
                Type type = graph.GetType();
                object[] attributes = member.GetCustomAttributes(true);
                SerializeProperty(xmlWriter, graph, type.Name, attributes, null, namespaces);
            }
            else
            {
                // get properties of the object
                xmlWriter.WriteStartElement(graph.GetType().Name);
                SerializeNamespaces(xmlWriter, namespaces);
                SerializeProperties(xmlWriter, graph);
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Serializes the specified object and writes the XML document in a String.
        /// </summary>
        /// <param name="graph">The object to serialize.</param>
        /// <param name="namespaces">Contains namespaces to obtain from serializer.</param>
        /// <param name="member">The object's property that will be the root element of the XML document.</param>
        /// <returns>XML document to serialize.</returns>
        public string SerializeToString(object graph, MemberInfo member, XmlSerializerNamespaces namespaces)
        {
            string result = "";

            XmlTextWriter writer;
            MemoryStream stream = new MemoryStream();
            Serialize(stream, graph, member, namespaces, out writer);
            if (stream.Length > 0)
            {
                stream.Position = 0;
                StreamReader reader = new StreamReader(stream);
                result = reader.ReadToEnd();
                reader.Close();
            }
            writer.Close();
            stream.Close();

            return result;        
        }

        private void SerializeNamespaces(XmlTextWriter xmlWriter, XmlSerializerNamespaces namespaces)
        {
            if (namespaces == null)
                return;

            XmlQualifiedName[] qualifiedNames = namespaces.ToArray();
            for (int i = 0; i < qualifiedNames.Length; i++)
            {
                string prefix = qualifiedNames[i].Name;
                if (prefix.StartsWith("xmlns:"))
                    prefix = prefix.Remove(0, 6);
                xmlWriter.WriteAttributeString("xmlns", prefix, null, qualifiedNames[i].Namespace);
            }
        }

        private bool ShouldBeSerialized(object[] attributes)
        {
            bool result = true;
            foreach (object att in attributes)
            {
                Type type = att.GetType();
                if (type.Equals(typeof(DesignerSerializationVisibilityAttribute)))
                {
                    result = ((DesignerSerializationVisibilityAttribute)att).Visibility != DesignerSerializationVisibility.Hidden;
                    break;
                }
            }
            return result;
        }

        private bool ShouldSerialize(object graph, PropertyInfo prop)
        {
            MethodInfo method = graph.GetType().GetMethod("ShouldSerialize" + prop.Name, _emptyTypes);
            if (method == null)
                return true;
            return (bool)method.Invoke(graph, null);
        }

        private object[] GetPropertyAttributes(PropertyInfo prop)
        {
            object[] result = null;
            try
            {
                result = prop.GetCustomAttributes(true);
            }
            catch
            {
                // fix problems with .Net 1.1
                ArrayList list = new ArrayList();
                result = prop.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
                if (result != null && result.Length > 0)
                    list.AddRange(result);

                result = prop.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
                if (result != null && result.Length > 0)
                    list.AddRange(result);

                result = prop.GetCustomAttributes(typeof(XmlAttributeAttribute), true);
                if (result != null && result.Length > 0)
                    list.AddRange(result);

                result = prop.GetCustomAttributes(typeof(XmlElementAttribute), true);
                if (result != null && result.Length > 0)
                    list.AddRange(result);

                result = prop.GetCustomAttributes(typeof(DefaultValueAttribute), true);
                if (result != null && result.Length > 0)
                    list.AddRange(result);

                result = list.ToArray();
            }

            return result;
        }

        private void SerializeProperties(XmlTextWriter xmlWriter, object graph)
        {
            if (graph == null)
                return;

            Type type = graph.GetType();
            FieldInfo[] fields = type.GetFields();
            PropertyInfo[] props = null;
            if (!_includeNonPublic)
                props = type.GetProperties();

            // fix problem with get\set only publick and nonpublick properties have same implementation 
            if (_includeNonPublic)
            {
                BindingFlags flags = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
                PropertyInfo[] nonPubProps = type.GetProperties(flags);

                flags |= BindingFlags.Public;
                props = type.GetProperties(flags);
                if (nonPubProps.Length > 0)
                {
                    int c = 0, j = 0, count = 0;
                    for(; c < props.Length && j < nonPubProps.Length; c++)
                    {
                        if (props[c].Equals(nonPubProps[j]))
                        {
                            if (nonPubProps[j].GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), false).Length == 0)
                            {
                                props[c] = null;
                                count++;
                            }
                            j++;
                        }
                    }
                    if (count > 0) // removes properies that have not attribute in nonpublick accessors and have the same in public.
                    {
                        nonPubProps = (PropertyInfo[])props.Clone();
                        props = (PropertyInfo[])Array.CreateInstance(typeof(PropertyInfo), nonPubProps.Length - count);
                        c = 0;
                        for(j=0; j < nonPubProps.Length; j++)
                        {
                            if (nonPubProps[j] != null)
                            {
                                props[c] = nonPubProps[j];
                                c++;
                            }
                        }
                    }
                }
            }

            // Serialize attributes:
            int fieldsLength = fields.Length;
            for (int i = 0; i < fieldsLength; i++)
            {
                FieldInfo field = fields[i];
                if (!field.IsStatic && field.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
                {
                    object [] attributes = field.GetCustomAttributes(true);
                    SerializeProperty(xmlWriter, field.GetValue(graph), field.Name, attributes, null);
                }
            }

            int propsLength = props.Length;
            for (int i = 0; i < propsLength; i++)
            {
                PropertyInfo prop = props[i];
                if (prop.CanRead && prop.CanWrite && prop.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length > 0)
                {
                    object[] attributes = prop.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
                    if (ShouldBeSerialized(attributes) && ShouldSerialize(graph, prop))
                    {
                        attributes = GetPropertyAttributes(prop);
                        SerializeProperty(xmlWriter, prop.GetValue(graph, null), prop.Name, attributes, null);
                    }
                }
            }

            // Serialize elements:
            ICustomSerializer typeSerializationSupport = null;
            if (graph is ICustomSerializer)
                typeSerializationSupport = (ICustomSerializer)graph;

            for (int i = 0; i < fieldsLength; i++)
            {
                FieldInfo field = fields[i];
                if (!field.IsStatic && field.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length <= 0)
                {
                    object[] attributes = field.GetCustomAttributes(true);
                    SerializeProperty(xmlWriter, field.GetValue(graph), field.Name, attributes, typeSerializationSupport);
                }
            }

            for (int i = 0; i < propsLength; i++)
            {
                PropertyInfo prop = props[i];
                if (prop.CanRead && prop.GetIndexParameters().Length == 0 && (prop.CanWrite || (!prop.PropertyType.IsArray && prop.PropertyType.GetInterface("ICollection") != null)))
                {
                    if (prop.GetCustomAttributes(typeof(XmlAttributeAttribute), true).Length <= 0)
                    {
                        object[] attributes = prop.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true);
                        if (ShouldBeSerialized(attributes) && ShouldSerialize(graph, prop))
                        {
                            attributes = GetPropertyAttributes(prop);
                            SerializeProperty(xmlWriter, prop.GetValue(graph, null), prop.Name, attributes, typeSerializationSupport);
                        }
                    }
                }
            }

        }

        private void SerializeType(XmlTextWriter xmlWriter, object graph, TypeSerialization typeMode, ICustomSerializer typeNameSupport)
        {
            string typeName = null;

            if (typeNameSupport != null)
                typeName = typeNameSupport.GetTypeName(graph);

            if (typeName == null)
            {
                if (typeMode == TypeSerialization.FullName)
                    typeName = graph.GetType().FullName;
                else if (typeMode == TypeSerialization.AssemblyQualifiedName)
                    typeName = GetAssemblyQualifiedName(graph.GetType());
            }

            if (typeName != null)
                xmlWriter.WriteAttributeString("type", typeName);
        }

        private void SerializeProperty(XmlTextWriter xmlWriter, object graph, string name, object[] attributes, ICustomSerializer typeNameSupport)
        {
            SerializeProperty(xmlWriter, graph, name, attributes, typeNameSupport, null);
        }

        private void SerializeProperty(XmlTextWriter xmlWriter, object graph, string name, object[] attributes, ICustomSerializer typeNameSupport, XmlSerializerNamespaces namespaces)
        {
            if (graph == null)
                return;

            if (Context != null)
                Context.Notify();

            bool inAttribute = false;
            object defaultValue = null;
            string typePrefix = null;
            DesignerSerializationVisibility serializationVisibility = DesignerSerializationVisibility.Visible;
            TypeSerialization typeSerialization = TypeSerialization.None;

            if (graph.GetType().IsArray || graph.GetType().GetInterface("ICollection") != null)
                serializationVisibility = DesignerSerializationVisibility.Content;

            foreach (object att in attributes)
            {
                Type type = att.GetType();
                if (type.Equals(typeof(TypeSerializationAttribute)))
                    typeSerialization = ((TypeSerializationAttribute)att).TypeSerialization;
                else if (type.Equals(typeof(DesignerSerializationVisibilityAttribute)))
                    serializationVisibility = ((DesignerSerializationVisibilityAttribute)att).Visibility;
                else if (type.Equals(typeof(XmlAttributeAttribute)))
                { 
                    inAttribute = true;
                    typePrefix = ((XmlAttributeAttribute)att).Namespace;
                }
                else if (type.Equals(typeof(XmlElementAttribute)))
                {
                    inAttribute = false;
                    typePrefix = ((XmlElementAttribute)att).Namespace;
                }
                else if (type.Equals(typeof(DefaultValueAttribute)))
                    defaultValue = ((DefaultValueAttribute)att).Value;
            }

            if (serializationVisibility == DesignerSerializationVisibility.Hidden)
                return;

            if (graph.Equals(defaultValue))
                return;

            // fix problem with enums if DefaultValueAttribute contains wrong value.
            if (graph.GetType().IsEnum && defaultValue != null && defaultValue.GetType().Equals(typeof(int)) && (int)graph == (int)defaultValue)
                    return;

            if (serializationVisibility == DesignerSerializationVisibility.Visible)
            {
                if (typeSerialization != TypeSerialization.Custom)
                    typeNameSupport = null;

                // try to save object with Type Converter
                TypeConverter converter = null;
                try
                {
                    converter = TypeDescriptor.GetConverter(graph);
                }
                catch
                {
                    converter = null;
                }

                if (converter != null && !converter.GetType().Equals(typeof(TypeConverter)) && 
                     !converter.GetType().Equals(typeof(ComponentConverter))&&
                     !converter.GetType().Equals(typeof(ExpandableObjectConverter))&&
                    converter.CanConvertTo(null, typeof(string)))
                {
                    string val;
                    if (graph is Image)
                        val = ImageToString((Image)graph);
                    else
                        val = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, graph);
                    if (val != null)
                    {
                        if (inAttribute)
                            xmlWriter.WriteAttributeString(name, typePrefix, val);
                        else
                        {
                            // make xml element
                            xmlWriter.WriteStartElement(name, typePrefix);

                            SerializeNamespaces(xmlWriter, namespaces);
                            SerializeType(xmlWriter, graph, typeSerialization, typeNameSupport);

                            xmlWriter.WriteString(val);
                            xmlWriter.WriteEndElement();
                        }
                        return;
                    }
                }
                else
                {
                    WriteNestedObject(xmlWriter, graph, name, typePrefix, namespaces, typeSerialization, typeNameSupport);

                    return;
                }
            }
            else if (serializationVisibility == DesignerSerializationVisibility.Content)
            {
                if (!(graph is ICollection))
                {
                    WriteNestedObject(xmlWriter, graph, name, typePrefix, namespaces, typeSerialization, typeSerialization == TypeSerialization.Custom ? typeNameSupport : null);
                }
                else if (((ICollection)graph).Count > 0)
                {
                    xmlWriter.WriteStartElement(name, typePrefix);
                    SerializeNamespaces(xmlWriter, namespaces);

                    ICustomSerializer typeSerializationSupport = null;
                    if (typeSerialization == TypeSerialization.None || typeSerialization == TypeSerialization.Custom)
                        if (graph is ICustomSerializer)
                            typeSerializationSupport = (ICustomSerializer)graph;

                    object[] newAttributes = new object[] { new TypeSerializationAttribute(typeSerialization) };
                    foreach (object item in (ICollection)graph)
                    {
                        string itemName;
                        if (typeSerializationSupport != null)
                            itemName = typeSerializationSupport.GetTypeName(item);
                        else
                            itemName = item == null ? null : item.GetType().Name;

                        SerializeProperty(xmlWriter, item, itemName, newAttributes, null);
                    }

                    xmlWriter.WriteEndElement();
                }
            }
        }

        private void WriteNestedObject(XmlTextWriter xmlWriter, object graph, string name, string typePrefix, XmlSerializerNamespaces namespaces, TypeSerialization typeSerialization, ICustomSerializer typeNameSupport)
        {
            // make xml element
            xmlWriter.WriteStartElement(name, typePrefix);

            SerializeNamespaces(xmlWriter, namespaces);
            SerializeType(xmlWriter, graph, typeSerialization, typeNameSupport);

            SerializeProperties(xmlWriter, graph);
            xmlWriter.WriteEndElement();
        }

        #endregion

        #region Deserialization

        #region Public Deserialization
        /// <summary>
        /// Deserializes the XML document contained by the specified stream.
        /// </summary>
        /// <param name="stream">The stream containing the XML document to deserialize.</param>
        /// <param name="type">The Type of the object which is deserialized from the XML stream.</param>
        /// <returns>Object graph reflecting the specified XML.</returns>
        public object Deserialize(Stream stream, Type type)
        {
            XmlTextReader reader = new XmlTextReader(stream);
            reader.XmlResolver = null;
            reader.WhitespaceHandling = WhitespaceHandling.None;
            reader.MoveToContent();

            object graph = Deserialize(reader, type);

            reader.Close();

            return graph;
        }

        /// <summary>
        /// Deserializes the XML document contained by the specified XmlTextReader.
        /// </summary>
        /// <param name="xmlReader">The XmlTextReader that contains the XML document to deserialize.</param>
        /// <param name="type">The Type of the object which is deserialized from the XML stream.</param>
        /// <returns>Object graph reflecting the specified XML.</returns>
        public object Deserialize(XmlTextReader xmlReader, Type type)
        {
            return Deserialize(xmlReader, null, type, null);
        }

        /// <summary>
        /// Deserializes the XML document contained by the specified XmlTextReader.
        /// </summary>
        /// <param name="xmlReader">The XmlTextReader that contains the XML document to deserialize.</param>
        /// <param name="graph">The object that is deserialized to.</param>
        /// <param name="type">The Type of the object which is deserialized from the XML stream.</param>
        ///  <param name="listItemType">The type of the list items.</param>
        /// <returns>Object graph reflecting the specified XML.</returns>
        public object Deserialize(XmlTextReader xmlReader, object graph, Type type, Type listItemType)
        {
            if (type == null)
                return null;

            if (Context != null)
                Context.Notify();

            BindingFlags flags = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public;
            if (_includeNonPublic)
                flags |= BindingFlags.NonPublic;

            if (type.IsArray)
            {
                ArrayList list = new ArrayList();
                DeserializeToCollection(xmlReader, type.GetElementType(), list);
                return list.ToArray(type.GetElementType());
            }
            else if (type.GetInterface("IList") != null)
            {
                if (graph == null)
                    graph = Activator.CreateInstance(type);
                if (listItemType == null)
                {
                    PropertyInfo p = ((IEnumerable)graph).GetEnumerator().GetType().GetProperty("Current", flags);
                    if (p!=null)
                        listItemType = p.PropertyType;
                    else
                        listItemType = typeof(object);
                }
                DeserializeToCollection(xmlReader, listItemType, (IList)graph);
                return graph;
            }
            else
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    while (xmlReader.MoveToNextAttribute())
                    {
                        // Lookup Fields
                        FieldInfo field = type.GetField(xmlReader.LocalName);
                        if (field != null)
                        {
                            if (graph == null)
                                graph = Activator.CreateInstance(type);
                            field.SetValue(graph, ReadValue(xmlReader, field.FieldType));
                        }
                        else
                        {
                            // Lookup Properties
                            PropertyInfo prop = type.GetProperty(xmlReader.LocalName, flags | BindingFlags.DeclaredOnly);
                            if (prop == null)
                                prop = type.GetProperty(xmlReader.LocalName, flags);
                            if (prop != null && prop.CanWrite)
                            {
                                if (graph == null)
                                    graph = Activator.CreateInstance(type, true);
                                prop.SetValue(graph, ReadValue(xmlReader, prop.PropertyType), null);
                            }
                        }
                    }
                    xmlReader.MoveToElement();
                }

                if (xmlReader.IsEmptyElement)
                {
                    if (graph == null)
                        return ReadValue(xmlReader, type);
                    else
                        return graph;
                }

                // Deserialize own properties and fields

                while (xmlReader.Read())
                {
                    XmlNodeType nodeType = xmlReader.NodeType;
                    switch (nodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                // for fields
                                FieldInfo field = type.GetField(xmlReader.LocalName);
                                if (field != null)
                                {
                                    if (graph == null)
                                        graph = Activator.CreateInstance(type);
                                    ICustomSerializer typeSerializationSupport = null;
                                    object[] attributes = field.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
                                    // looking for TypeSerializationAttribute.Serialization = Custom and graph is ICustomSerializer
                                    if (attributes.Length == 1 && ((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom && graph is ICustomSerializer)
                                        typeSerializationSupport = (ICustomSerializer)graph;
                                    Type newType = DeserializeType(xmlReader, field.FieldType, typeSerializationSupport);
                                    Type itemType = null;
                                    attributes = field.GetCustomAttributes(typeof(SerializedTypeAttribute), true);
                                    if (attributes.Length > 0)
                                        itemType = ((SerializedTypeAttribute)attributes[0]).ReferenceType;
                                    object val = Deserialize(xmlReader, field.GetValue(graph), newType, itemType);
                                    if (val != null)
                                        field.SetValue(graph, val);
                                }
                                else
                                {
                                    // try to find Property
                                    PropertyInfo prop = type.GetProperty(xmlReader.LocalName, flags);
                                    if (prop != null)
                                    {
                                        if (graph == null)
                                            graph = Activator.CreateInstance(type, true);
                                        ICustomSerializer typeSerializationSupport = null;
                                        object[] attributes = prop.GetCustomAttributes(typeof(TypeSerializationAttribute), true);
                                        // looking for TypeSerializationAttribute.Serialization = Custom and graph is ICustomSerializer
                                        if (attributes.Length > 0 && ((TypeSerializationAttribute)attributes[0]).TypeSerialization == TypeSerialization.Custom && graph is ICustomSerializer)
                                            typeSerializationSupport = (ICustomSerializer)graph;
                                        Type newType = DeserializeType(xmlReader, prop.PropertyType, typeSerializationSupport);
                                        Type itemType = null;
                                        attributes = prop.GetCustomAttributes(typeof(SerializedTypeAttribute), true);
                                        if (attributes.Length > 0)
                                            itemType = ((SerializedTypeAttribute)attributes[0]).ReferenceType;
                                        object val = Deserialize(xmlReader, prop.GetValue(graph, null), newType, itemType);
                                        if (prop.CanWrite && val != null)
                                            prop.SetValue(graph, val, null);
                                    }
                                    else
                                    {
                                        // there is no such property and we move to the next element.
                                        int cnt = xmlReader.IsEmptyElement ? 0 : 1; // count of the not serialized inner elements to skip them.
                                        while (cnt > 0 && xmlReader.Read())
                                        {
                                            nodeType = xmlReader.NodeType;
                                            switch (nodeType)
                                            {
                                                case XmlNodeType.Element:
                                                    if (!xmlReader.IsEmptyElement)
                                                        cnt++;
                                                    break;
                                                case XmlNodeType.EndElement:
                                                    cnt--;
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        case XmlNodeType.Text:
                            {
                                return ReadValue(xmlReader, type);
                            }
                        case XmlNodeType.EndElement:
                            {
                                return graph;
                            }
                    }
                }
                return graph;
            }
        }

        /// <summary>
        /// Deserializes the XML document contained by the specified string.
        /// </summary>
        /// <param name="value">The XML document to deserialize.</param>
        /// <returns>Object graph reflecting the specified string.</returns>
        public object Deserialize(string value, Type type)
        {
            object graph = null;
            if (value.Length > 0)
            {
                MemoryStream stream = new MemoryStream();
                StreamWriter writer = new StreamWriter(stream);

                writer.Write(value);
                writer.Flush();
                stream.Position = 0;

                graph = Deserialize(stream, type);

                writer.Close();
                stream.Close();
            }
            return graph;
        }
        #endregion

        /// <summary>
        /// Deserialize an object from XML.
        /// </summary>
        /// <param name="xmlReader">System.Xml.XmlTextReader object.</param>
        /// <param name="type">The Type of the object which is deserialized from the XML stream.</param>
        /// <returns>Object, deserialized from XML.</returns>
        public object ReadValue(XmlTextReader xmlReader, Type type)
        {
            object result = null;
            if (xmlReader.IsEmptyElement || xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.Attribute)
            {
                if (type.Equals(typeof(System.Drawing.Image)))
                    result = StringToImage(xmlReader.Value);
                else
                {
                    // if Type has TypeConverter
                    TypeConverter converter = null;
                    if (!xmlReader.IsEmptyElement || xmlReader.Value != String.Empty)
                        converter = TypeDescriptor.GetConverter(type);

                    if (converter != null && !converter.GetType().Equals(typeof(TypeConverter)) &&
                        !converter.GetType().Equals(typeof(ComponentConverter)) &&
                        !converter.GetType().Equals(typeof(ExpandableObjectConverter)) &&
                        converter.CanConvertFrom(null, typeof(string)))
                    {
                        string val = String.Empty;
                        if (!xmlReader.IsEmptyElement)
                            val = xmlReader.Value;

                        TypeDescriptorContext context = null;
                        // if TypeConverter calls a GetService method of 
                        // TypeDescriptionContext we create own TypeDescriptionContext and implement GetService  
                        if (IsExcludedType(type))
                            context = new TypeDescriptorContext();

                        result = converter.ConvertFromString(context, System.Globalization.CultureInfo.InvariantCulture, val);
                    }
                }

                if (xmlReader.NodeType == XmlNodeType.Text)
                {
                    while (xmlReader.Read() && xmlReader.NodeType != XmlNodeType.EndElement)
                    { }
                }
            }
            return result;
        }

        private Type DeserializeType(XmlTextReader xmlReader, Type objType, ICustomSerializer typeNameSupport)
        {
            Type newType = null;
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
                xmlReader.MoveToFirstAttribute();
                if (xmlReader.LocalName == "type")
                {
                    if (typeNameSupport != null)
                        newType = typeNameSupport.GetTypeByName(xmlReader.Value);
                    // a name outside the type name support is kept only within the declared type; an object
                    // member or an untyped list bounds nothing, and the charts name the types of such items only through it
                    if (newType == null && objType != typeof(object))
                    {
                        Type namedType = Type.GetType(xmlReader.Value);
                        if (namedType != null && objType.IsAssignableFrom(namedType))
                            newType = namedType;
                    }
                }
                xmlReader.MoveToElement();

                if (newType == null && typeNameSupport != null) // try to get type by property name.
                    newType = typeNameSupport.GetTypeByName(xmlReader.Name);
            }

            if (newType == null)
                return objType;
            else
                return newType;
        }

        private void DeserializeToCollection(XmlTextReader xmlReader, Type objectType, IList list)
        {
            if (xmlReader.IsEmptyElement)
                return;
            if (xmlReader.NodeType != XmlNodeType.Element)
                return;

            xmlReader.MoveToElement();

            // Looking for typeMode
            ICustomSerializer typeNameSupport = null;
            if (list is ICustomSerializer)
                typeNameSupport = (ICustomSerializer)list;

            while (xmlReader.Read())
            {
                XmlNodeType nodeType = xmlReader.NodeType;
                switch (nodeType)
                {
                    case XmlNodeType.Element:
                        {
                            // it is serializable object for collection
                            Type newType = DeserializeType(xmlReader, objectType, typeNameSupport);
                            object graph = Deserialize(xmlReader, null, newType, null);
                            if (graph == null)
                                graph = Activator.CreateInstance(newType, true);
                            list.Add(graph);
                            break;
                        }
                    case XmlNodeType.EndElement:
                        return;
                }
            }
        }

		#region Private methods

		internal static string GetAssemblyQualifiedName(Type type)
		{
			return type.FullName + "," + type.Assembly.GetName().Name;
		}

		private bool IsExcludedType(Type type)
		{
			if (_excludedTypeNames == null)
				return false;

			string typeName = type.ToString();
			for (int i = 0; i < _excludedTypeNames.Length; i++)
			{
				if (typeName.StartsWith(_excludedTypeNames[i]))
					return true;
			}
			return false;
        }

        private string ImageToString(Image image)
        {
            if (image == null)
                return null;

            try
            {
                MemoryStream stream = new MemoryStream();

                ImageFormat rawFormat = image.RawFormat;
                ImageFormat format = ImageFormat.Png;
                foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
                {
                    if (codec.FormatID == rawFormat.Guid)
                    {
                        format = rawFormat;
                        break;
                    }
                }
                image.Save(stream, format);
                int streamLength = (int)stream.Length;

                if (streamLength == 0)
                    return null;

                string rawImage = Convert.ToBase64String(stream.GetBuffer(), 0, streamLength);
                stream.Close();

                return rawImage;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Image StringToImage(string rawData)
        {
            byte[] rawImage = Convert.FromBase64String(rawData);
            MemoryStream stream = new MemoryStream();
            stream.Write(rawImage, 0, rawImage.Length);
            stream.Flush();
            stream.Seek(0, SeekOrigin.Begin);
            // the stream stays open for the lifetime of the image
            Image image = Bitmap.FromStream(stream);

            return image;
        }

		
		#endregion

        /// <summary>
        /// Class that realizes ITypeDescriptorContext interface to workaround a .Net bug in WinForms.
        /// </summary>
        public class TypeDescriptorContext : ITypeDescriptorContext
        {
            private System.Reflection.Assembly _assembly;

            public TypeDescriptorContext()
            {
                _assembly = Assembly.GetExecutingAssembly();
            }

            #region ITypeDescriptorContext Members

            IContainer ITypeDescriptorContext.Container
            {
                get { return null; }
            }

            object ITypeDescriptorContext.Instance
            {
                get { return null; }
            }

            public void OnComponentChanged()
            {
            }

            public bool OnComponentChanging()
            {
                return true;
            }

            PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
            {
                get { return null; }
            }

            public object GetService(Type serviceType)
            {
                BindingFlags flags = BindingFlags.CreateInstance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
                return _assembly.CreateInstance(serviceType.ToString(), true, flags, null, null, null, null);
            }

            #endregion
        }
        #endregion
        #endregion

        #region Properties
        private SerializationContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        /// <summary>
        /// Gets a value of XmlTextWriter.Formatting.
        /// </summary>
        public Formatting GetFormatting()
        {
            return _format;
        }

        /// <summary>
        /// Sets a value of XmlTextWriter.Formatting.
        /// </summary>
        public void SetFormatting(Formatting value)
        {
            _format = value;
        }

        /// <summary>
        /// Gets a value of XmlTextWriter.Indentation.
        /// </summary>
        public int GetIndentation()
        {
            return _indentation;
        }

        /// <summary>
        /// Sets a value of XmlTextWriter.Indentation.
        /// </summary>
        public void SetIndentation(int value)
        {
            _indentation = value;
        }

        /// <summary>
        /// Gets a value indicating whether to serialize members with nonpublic accessors.
        /// </summary>
        public bool GetIncludeNonPublic()
        {
            return _includeNonPublic;
        }

        /// <summary>
        /// Sets a value indicating whether to serialize members with nonpublic accessors.
        /// </summary>
        public void SetIncludeNonPublic(bool value)
        {
            _includeNonPublic = value;
        }

        /// <summary>
        /// Gets the semicolon separated prefixes of type names that get an own type descriptor context on deserialization.
        /// </summary>
        public string GetExcludedTypeNames()
        {
            if (_excludedTypeNames != null)
            {
                string result = "";
                for (int i = 0; i < _excludedTypeNames.Length; i++)
                {
                    if (i > 0)
                        result += ";";
                    result += _excludedTypeNames[i];
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// Sets the semicolon separated prefixes of type names that get an own type descriptor context on deserialization.
        /// </summary>
        public void SetExcludedTypeNames(string value)
        {
            if (value != null)
                _excludedTypeNames = value.Split(new char[] { ';' });
        }
        #endregion

        #region Private Members
        private SerializationContext _context;
        private Formatting _format;
        private int _indentation = 4;
        private bool _includeNonPublic;
        private string[] _excludedTypeNames;
        private Type[] _emptyTypes;
        #endregion
    }

}
