// Written from its callers (the RDL object model of C1.FendaRio.Rdl2008 and its RdlSerializer): the XML serializer of
// the print-document framework and the attributes that steer it, which stand in none of this engine's parts.
// Members marked [XmlElement]/[XmlAttribute] (fields or properties, public or not) are written and read; names of
// the elements of collection items come from the registered type aliases or [C1CollectionSerialization].
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace C1.FenleVel.Serialization
{
    /// <summary>Marks a class whose members are serialized by the <see cref="Serializer"/>.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public sealed class C1ClassSerializationAttribute : Attribute
    {
        private readonly bool _serialize;

        public C1ClassSerializationAttribute(bool serialize)
        {
            _serialize = serialize;
        }

        /// <summary>The newer engine's form (its index entries, layout changes, charts, field fragments): the class
        /// is serialized; its members as properties, its reader emitted, or it is a document's root object.</summary>
        public C1ClassSerializationAttribute(bool asProperties = false, bool supportsEmit = false, bool isRootObject = false)
        {
            _serialize = true;
            AsProperties = asProperties;
            SupportsEmit = supportsEmit;
            IsRootObject = isRootObject;
        }

        public bool AsProperties { get; private set; }

        public bool SupportsEmit { get; private set; }

        public bool IsRootObject { get; private set; }

        public bool Serialize
        {
            get { return _serialize; }
        }
    }

    /// <summary>How a member's value is written: <see cref="C1TypeSerializationEnum"/>.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class C1TypeSerializationAttribute : Attribute
    {
        private readonly C1TypeSerializationEnum _value;

        public C1TypeSerializationAttribute(C1TypeSerializationEnum value)
        {
            _value = value;
        }

        public C1TypeSerializationEnum Value
        {
            get { return _value; }
        }
    }

    /// <summary>A field that gets the object holding this one when it is read.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class C1ParentReferenceAttribute : Attribute
    {
    }

    /// <summary>The element name and type of the items of a collection member.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class C1CollectionSerializationAttribute : Attribute
    {
        private readonly string _itemName;
        private readonly Type _itemType;
        private readonly bool _flatten;
        private readonly bool _asProperties;

        public C1CollectionSerializationAttribute(string itemName, Type itemType)
        {
            _itemName = itemName;
            _itemType = itemType;
        }

        /// <summary>The print document's form (its tables' rows and columns): whether the items stand in
        /// the owner's element with no element of the collection's own, and whether they are written as
        /// the owner's properties.</summary>
        public C1CollectionSerializationAttribute(bool flatten, bool asProperties)
        {
            _flatten = flatten;
            _asProperties = asProperties;
        }

        public bool Flatten
        {
            get { return _flatten; }
        }

        public bool AsProperties
        {
            get { return _asProperties; }
        }

        public string ItemName
        {
            get { return _itemName; }
        }

        /// <summary>The family's form (104's client writer): the (flatten, asProperties) pair is its (items are
        /// references, items are reference destinations): items written as "ReF_n", or carrying a ref id.</summary>
        public bool ItemsAreReferences
        {
            get { return _flatten; }
        }

        public bool ItemsAreReferencesDest
        {
            get { return _asProperties; }
        }

        public Type ItemType
        {
            get { return _itemType; }
        }
    }

    /// <summary>An object told of its reading: its parent, its element's text, and the end of its reading.</summary>
    public interface IC1SerializableObject
    {
        void SetParent(object parent);
        void AfterDeserialization(SerializerBase serializer);
        string Text { get; set; }
    }

    /// <summary>
    /// Writes objects to XML and reads them back into existing objects.
    /// </summary>
    public class Serializer : SerializerBase
    {
        private sealed class MemberEntry
        {
            public MemberInfo Member;
            public Type Type;
            public string Name;
            public bool IsAttribute;
            public bool HasDefault;
            public object Default;
            public C1TypeSerializationEnum TypeSerialization = C1TypeSerializationEnum.Default;
            public C1CollectionSerializationAttribute[] ItemNames;
            public MethodInfo ShouldSerialize;
            public bool IsReference;
            public bool IsReferenceDest;
            public TypeConverter Converter;

            public object GetValue(object o)
            {
                FieldInfo f = Member as FieldInfo;
                return f != null ? f.GetValue(o) : ((PropertyInfo)Member).GetValue(o, null);
            }

            public bool CanSet
            {
                get { return Member is FieldInfo || ((PropertyInfo)Member).CanWrite; }
            }

            public void SetValue(object o, object value)
            {
                FieldInfo f = Member as FieldInfo;
                if (f != null)
                    f.SetValue(o, value);
                else if (((PropertyInfo)Member).CanWrite)
                    ((PropertyInfo)Member).SetValue(o, value, null);
            }
        }

        private const BindingFlags c_Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<Type, List<MemberEntry>> s_Members = new Dictionary<Type, List<MemberEntry>>();
        private readonly Dictionary<Type, string> _aliasByType = new Dictionary<Type, string>();
        private readonly Dictionary<string, Type> _typeByAlias = new Dictionary<string, Type>();

        private Formatting _formatting = Formatting.None;
        private int _indentation = 2;
        private bool _skipUnknownAttributes;
        private bool _skipUnknownElements;
        private bool _serializeRefAttrForRoot = true;

        public Formatting Formatting
        {
            get { return _formatting; }
            set { _formatting = value; }
        }

        public int Indentation
        {
            get { return _indentation; }
            set { _indentation = value; }
        }

        public bool SkipUknownAttributes
        {
            get { return _skipUnknownAttributes; }
            set { _skipUnknownAttributes = value; }
        }

        public bool SkipUknownElements
        {
            get { return _skipUnknownElements; }
            set { _skipUnknownElements = value; }
        }

        public bool SerializeRefAttrForRoot
        {
            get { return _serializeRefAttrForRoot; }
            set { _serializeRefAttrForRoot = value; }
        }

        /// <summary>Names the elements of objects of this type (and finds the type of such elements).</summary>
        public void RegisterTypeAlias(Type type, string name)
        {
            _aliasByType[type] = name;
            _typeByAlias[name] = type;
        }

        /// <summary>Writes the type of a value whose member does not fix it; this serializer writes none.</summary>
        // the attribute that names a member value's type where it is not the member's declared type (a multi-document
        // item's handler: C1PrintDocumentHandler for its DocumentHandler), by its registered alias
        // (104's writer names it "type"; "C1Type" is read too, as files of this build wrote it)
        private const string c_TypeAttribute = "type";
        private const string c_OldTypeAttribute = "C1Type";
        // the family's form (104's client writer): an object's id ("ref", the root's is 1), a reference to it
        // ("ReF_" and the id), a null value, and the root's format version
        private const string c_RefAttribute = "ref";
        private const string c_RefPrefix = "ReF_";
        private const string c_Null = "{6A9BA82D-5458-41AD-B81C-15F7E6965F63}";
        private const string c_FormatVersionAttribute = "FormatVersion";

        private Dictionary<object, long> _writeIds;
        private Dictionary<long, object> _readIds;
        private List<KeyValuePair<long, Action<object>>> _links;

        protected virtual void SerializeTypeName(XmlTextWriter writer, object o, C1TypeSerializationEnum typeSerialization)
        {
            if (typeSerialization != C1TypeSerializationEnum.None)
                writer.WriteAttributeString(c_TypeAttribute, GetElementName(o.GetType()));
        }

        private sealed class IdentityComparer : IEqualityComparer<object>
        {
            bool IEqualityComparer<object>.Equals(object x, object y) { return ReferenceEquals(x, y); }
            int IEqualityComparer<object>.GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        private long GetWriteId(object o)
        {
            long id;
            if (!_writeIds.TryGetValue(o, out id))
                _writeIds.Add(o, id = _writeIds.Count + 1);
            return id;
        }

        private string Reference(object o)
        {
            return c_RefPrefix + GetWriteId(o).ToString(CultureInfo.InvariantCulture);
        }

        // a "ReF_n" value is set once the whole document is read (the object may stand later in it)
        private void Link(string value, Action<object> set)
        {
            long id;
            if (value == null || !value.StartsWith(c_RefPrefix) || !long.TryParse(value.Substring(c_RefPrefix.Length), NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                throw new SerializationException(string.Format("Invalid reference {0}.", value));
            _links.Add(new KeyValuePair<long, Action<object>>(id, set));
        }

        // a type named by the "type" attribute: a registered alias, else a type of that name (104 writes its own
        // namespace's full name for one it has no alias for) in the declared type's assembly
        private Type FindType(string name, Type declared)
        {
            Type t;
            if (_typeByAlias.TryGetValue(name, out t))
                return declared.IsAssignableFrom(t) ? t : null;
            string key = declared.FullName + "/" + name;
            lock (s_TypesByName)
            {
                if (s_TypesByName.TryGetValue(key, out t))
                    return t;
                string simple = name.Substring(name.LastIndexOf('.') + 1);
                foreach (Type candidate in declared.Assembly.GetTypes())
                    if (candidate.Name == simple && declared.IsAssignableFrom(candidate))
                        t = candidate;
                s_TypesByName[key] = t;
                return t;
            }
        }

        private static readonly Dictionary<string, Type> s_TypesByName = new Dictionary<string, Type>();

        protected virtual TypeConverter GetTypeConverter(Type type)
        {
            return TypeDescriptor.GetConverter(type);
        }

        #region members

        private static string MemberKey(string name)
        {
            if (name.StartsWith("m_"))
                name = name.Substring(2);
            name = name.TrimStart('_');
            if (name.StartsWith("Serialize") && name.Length > "Serialize".Length)
                name = name.Substring("Serialize".Length);
            return name.Length == 0 ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        private static List<MemberEntry> GetMembers(Type type)
        {
            lock (s_Members)
            {
                List<MemberEntry> result;
                if (s_Members.TryGetValue(type, out result))
                    return result;
                result = type.BaseType != null && type.BaseType != typeof(object) ? new List<MemberEntry>(GetMembers(type.BaseType)) : new List<MemberEntry>();
                List<MemberInfo> members = new List<MemberInfo>(type.GetFields(c_Flags));
                members.AddRange(type.GetProperties(c_Flags));
                foreach (MemberInfo m in members)
                {
                    XmlElementAttribute xe = (XmlElementAttribute)Attribute.GetCustomAttribute(m, typeof(XmlElementAttribute));
                    XmlAttributeAttribute xa = (XmlAttributeAttribute)Attribute.GetCustomAttribute(m, typeof(XmlAttributeAttribute));
                    // as 104's writer: a member marked by the serializer's own marks alone is an element of its name
                    // (of the type marks, content only: the C1d form keeps no generated pages, 018's Pages marked None)
                    C1TypeSerializationAttribute mark = (C1TypeSerializationAttribute)Attribute.GetCustomAttribute(m, typeof(C1TypeSerializationAttribute));
                    if (xe == null && xa == null && (mark != null && mark.Value == C1TypeSerializationEnum.Content || Attribute.IsDefined(m, typeof(C1ReferenceDestAttribute))
                        || Attribute.IsDefined(m, typeof(C1OpenXmlSerializationAttribute))) && !Attribute.IsDefined(m, typeof(XmlIgnoreAttribute)))
                        xe = new XmlElementAttribute();
                    if (xe == null && xa == null)
                        continue;
                    MemberEntry e = new MemberEntry();
                    e.Member = m;
                    e.Type = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
                    e.IsAttribute = xa != null;
                    e.Name = xa != null ? (string.IsNullOrEmpty(xa.AttributeName) ? m.Name : xa.AttributeName)
                        : (string.IsNullOrEmpty(xe.ElementName) ? m.Name : xe.ElementName);
                    DefaultValueAttribute dv = (DefaultValueAttribute)Attribute.GetCustomAttribute(m, typeof(DefaultValueAttribute));
                    if (dv != null)
                    {
                        e.HasDefault = true;
                        e.Default = dv.Value;
                    }
                    C1TypeSerializationAttribute ts = (C1TypeSerializationAttribute)Attribute.GetCustomAttribute(m, typeof(C1TypeSerializationAttribute));
                    if (ts != null)
                        e.TypeSerialization = ts.Value;
                    e.ItemNames = (C1CollectionSerializationAttribute[])Attribute.GetCustomAttributes(m, typeof(C1CollectionSerializationAttribute));
                    e.IsReference = Attribute.IsDefined(m, typeof(C1ReferenceAttribute));
                    e.IsReferenceDest = Attribute.IsDefined(m, typeof(C1ReferenceDestAttribute));
                    // a converter named on the member reads and writes its value in place of its type's converter
                    TypeConverterAttribute tca = (TypeConverterAttribute)Attribute.GetCustomAttribute(m, typeof(TypeConverterAttribute));
                    if (tca != null)
                        e.Converter = (TypeConverter)Activator.CreateInstance(Type.GetType(tca.ConverterTypeName, true));
                    // ShouldSerializeX: X the member's XML name (015's Style: ShouldSerializeIA_AlignHorz) or its own
                    e.ShouldSerialize = type.GetMethod("ShouldSerialize" + e.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                        ?? type.GetMethod("ShouldSerialize" + MemberKey(m.Name), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    result.Add(e);
                }
                if (result.Count == 0)
                    AddPublicMembers(type, result);
                s_Members[type] = result;
                return result;
            }
        }

        // the family's rule for a print-document class that marks none of its members (519's PageLayout, 104's
        // [C1ClassSerialization(true)] one with its ShouldSerializeColumns): its public read-write properties,
        // as elements of their names
        private static void AddPublicMembers(Type type, List<MemberEntry> result)
        {
            if (type.Namespace != typeof(Serializer).Namespace.Substring(0, typeof(Serializer).Namespace.LastIndexOf('.'))
                || type.Assembly != typeof(Serializer).Assembly || typeof(IEnumerable).IsAssignableFrom(type))
                return;
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!p.CanRead || !p.CanWrite || p.GetSetMethod() == null || p.GetIndexParameters().Length > 0 || Attribute.IsDefined(p, typeof(XmlIgnoreAttribute)))
                    continue;
                MemberEntry e = new MemberEntry();
                e.Member = p;
                e.Type = p.PropertyType;
                e.Name = p.Name;
                e.ShouldSerialize = type.GetMethod("ShouldSerialize" + p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                result.Add(e);
            }
        }

        private static IEnumerable<FieldInfo> GetParentFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(c_Flags))
                    if (Attribute.IsDefined(f, typeof(C1ParentReferenceAttribute)))
                        yield return f;
        }

        #endregion

        #region values as text

        private bool IsText(Type type, TypeConverter converter = null)
        {
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime))
                return true;
            if (typeof(IList).IsAssignableFrom(type) || typeof(IC1SerializableObject).IsAssignableFrom(type))
                return false;
            TypeConverter tc = converter ?? GetTypeConverter(type);
            return tc != null && tc.CanConvertFrom(typeof(string));
        }

        private string ToText(object value, TypeConverter converter = null)
        {
            if (value == null)
                return null;
            Type type = value.GetType();
            if (value is string)
                return (string)value;
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (type.IsEnum)
                return value.ToString();
            TypeConverter tc = converter ?? GetTypeConverter(type);
            if (tc != null && !type.IsPrimitive && type != typeof(decimal) && tc.CanConvertTo(typeof(string)))
                return tc.ConvertToString(null, CultureInfo.InvariantCulture, value);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private object FromText(Type type, string text, TypeConverter converter = null)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string))
                return text;
            if (t.IsEnum)
                return Enum.Parse(t, text.Trim(), true);
            if (t == typeof(bool))
                return XmlConvert.ToBoolean(text.Trim().ToLowerInvariant());
            if (t.IsPrimitive || t == typeof(decimal))
                return Convert.ChangeType(text.Trim(), t, CultureInfo.InvariantCulture);
            TypeConverter tc = converter ?? GetTypeConverter(t);
            return tc.ConvertFrom(null, CultureInfo.InvariantCulture, text);
        }

        #endregion

        #region writing

        public void Serialize(Stream stream, object o)
        {
            XmlTextWriter writer = new XmlTextWriter(stream, new UTF8Encoding(false));
            writer.Formatting = _formatting;
            writer.Indentation = _indentation;
            writer.WriteStartDocument();
            string ns = null;
            foreach (MemberEntry e in GetMembers(o.GetType()))
                if (e.IsAttribute && e.Name == "xmlns")
                    ns = ToText(e.GetValue(o));
            writer.WriteStartElement(GetElementName(o.GetType()), ns);
            _writeIds = new Dictionary<object, long>(new IdentityComparer());
#if PRINT_CORE
            IC1FormatVersionProvider provider = o as IC1FormatVersionProvider;
            if (provider != null && provider.GetFormatVersion() != null)
                writer.WriteAttributeString(c_FormatVersionAttribute, provider.GetFormatVersion().ToString());
#endif
            if (_serializeRefAttrForRoot)
                writer.WriteAttributeString(c_RefAttribute, GetWriteId(o).ToString(CultureInfo.InvariantCulture));
            WriteContent(writer, o, null);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
        }

        private string GetElementName(Type type)
        {
            string name;
            for (Type t = type; t != null; t = t.BaseType)
                if (_aliasByType.TryGetValue(t, out name))
                    return name;
            return type.Name;
        }

        private bool ShouldWrite(MemberEntry e, object o, object value)
        {
            if (e.ShouldSerialize != null)
                return (bool)e.ShouldSerialize.Invoke(o, null);
            if (value == null)
                return false;
            if (e.HasDefault && Equals(value, e.Default))
                return false;
            return true;
        }

        private void WriteContent(XmlTextWriter writer, object o, C1CollectionSerializationAttribute[] names)
        {
            List<MemberEntry> members = GetMembers(o.GetType());
            foreach (MemberEntry e in members)
            {
                if (!e.IsAttribute || e.Name == "xmlns")
                    continue;
                if (e.ShouldSerialize != null && !(bool)e.ShouldSerialize.Invoke(o, null))
                    continue;
                object value = e.GetValue(o);
                // (a value whose text cannot be read back is not written: 017's RectangleProps.ResolvedBounds)
                if (value != null && ShouldWrite(e, o, value) && (e.IsReference || IsText(value.GetType(), e.Converter)))
                    writer.WriteAttributeString(e.Name, e.IsReference ? Reference(value) : ToText(value, e.Converter));
            }
            IC1SerializableObject so = o as IC1SerializableObject;
            string text = so != null ? so.Text : null;
            if (text != null)
                writer.WriteString(text);
            IEnumerable list = o is IList || AddMethod(o.GetType()) != null ? (IEnumerable)o : null;
            if (list != null)
                WriteItems(writer, list, names);
            foreach (MemberEntry e in members)
            {
                if (e.IsAttribute)
                    continue;
                if (e.ShouldSerialize != null && !(bool)e.ShouldSerialize.Invoke(o, null))
                    continue;
                object value = e.GetValue(o);
                if (value == null || !ShouldWrite(e, o, value))
                    continue;
                writer.WriteStartElement(e.Name);
                if (e.IsReference)
                {
                    writer.WriteString(Reference(value));
                    writer.WriteEndElement();
                    continue;
                }
                if (e.TypeSerialization == C1TypeSerializationEnum.Default && value.GetType() != e.Type)
                    SerializeTypeName(writer, value, e.TypeSerialization);
                if (e.IsReferenceDest && _writeIds != null)
                    writer.WriteAttributeString(c_RefAttribute, GetWriteId(value).ToString(CultureInfo.InvariantCulture));
                if (IsText(value.GetType(), e.Converter))
                    writer.WriteString(ToText(value, e.Converter));
                else
                    WriteContent(writer, value, e.ItemNames);
                writer.WriteEndElement();
            }
        }

        private static bool ItemsAre(C1CollectionSerializationAttribute[] names, bool references)
        {
            if (names != null)
                foreach (C1CollectionSerializationAttribute a in names)
                    if (a.ItemType == null && (references ? a.ItemsAreReferences : a.ItemsAreReferencesDest))
                        return true;
            return false;
        }

        // a collection that is no IList (a table's cells) is read through its AddWhenDeserialize, as OwnedCollection's
        private static MethodInfo AddMethod(Type type)
        {
            MethodInfo m = type.GetMethod("AddWhenDeserialize", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m != null && m.GetParameters().Length == 1 && typeof(IEnumerable).IsAssignableFrom(type) ? m : null;
        }

        private void WriteItems(XmlTextWriter writer, IEnumerable list, C1CollectionSerializationAttribute[] names)
        {
            bool references = _writeIds != null && ItemsAre(names, true);
            bool dest = _writeIds != null && ItemsAre(names, false);
            foreach (object item in list)
            {
                if (item == null)
                    continue;
                string name = null;
                if (names != null)
                    foreach (C1CollectionSerializationAttribute a in names)
                        if (a.ItemType != null && a.ItemType.IsInstanceOfType(item))
                        {
                            name = a.ItemName;
                            break;
                        }
                writer.WriteStartElement(name ?? GetElementName(item.GetType()));
                if (references)
                {
                    writer.WriteString(Reference(item));
                    writer.WriteEndElement();
                    continue;
                }
                if (dest)
                    writer.WriteAttributeString(c_RefAttribute, GetWriteId(item).ToString(CultureInfo.InvariantCulture));
                if (IsText(item.GetType()))
                    writer.WriteString(ToText(item));
                else
                    WriteContent(writer, item, null);
                writer.WriteEndElement();
            }
        }

        #endregion

#if PRINT_CORE
        #region documents

        // a document of the C1d form is its XML (the document side of SerializerBase: src/FenleVel)
        // and of the C1dx form, that XML as the document part of a zip package (src/FenleVel/C1dxPackage.cs)
        protected override void WriteDocument(Stream stream, object o)
        {
            if (Format == BeldaTorFormatEnum.C1dx)
                C1dxPackage.Write(this, stream, o);
            else if (Format != BeldaTorFormatEnum.C1d)
                base.WriteDocument(stream, o);
            else
                Serialize(stream, o);
        }

        protected override void ReadDocument(Stream stream, object o)
        {
            if (Format == BeldaTorFormatEnum.C1dx)
                C1dxPackage.Read(this, stream, o);
            else if (Format != BeldaTorFormatEnum.C1d)
                base.ReadDocument(stream, o);
            else
                Deserialize(stream, o);
        }

        protected override void OnTypeAliasRegistered(Type type, string name)
        {
            RegisterTypeAlias(type, name);
        }

        #endregion

#endif
        #region reading

        /// <summary>Reads the XML of the stream into the given object (the root element's content).</summary>
        public void Deserialize(Stream stream, object o)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(stream, settings))
                doc.Load(reader);
            _readIds = new Dictionary<long, object>();
            _links = new List<KeyValuePair<long, Action<object>>>();
            try
            {
                ReadContent(doc.DocumentElement, o, null, null);
                // each "ReF_n" gets the object that carried ref="n"; one that none carried stays unset
                foreach (KeyValuePair<long, Action<object>> link in _links)
                {
                    object target;
                    if (_readIds.TryGetValue(link.Key, out target))
                        link.Value(target);
                }
            }
            finally
            {
                _readIds = null;
                _links = null;
            }
        }

        private object Create(Type type, object parent)
        {
            ConstructorInfo ci = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ci != null)
                return ci.Invoke(null);
            if (parent != null)
                foreach (ConstructorInfo c in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] ps = c.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(parent))
                        return c.Invoke(new object[] { parent });
                }
            throw new SerializationException(string.Format("Cannot create an object of type {0}.", type.FullName));
        }

        private void ReadContent(XmlElement element, object o, object parent, C1CollectionSerializationAttribute[] names)
        {
            foreach (FieldInfo f in GetParentFields(o.GetType()))
                if (parent != null && f.GetValue(o) == null && f.FieldType.IsInstanceOfType(parent))
                    f.SetValue(o, parent);
            IC1SerializableObject so = o as IC1SerializableObject;
            if (so != null)
                so.SetParent(parent);
            List<MemberEntry> members = GetMembers(o.GetType());
            foreach (XmlAttribute a in element.Attributes)
            {
                if (a.Name == "xmlns" || a.Prefix == "xmlns" || a.Prefix == "xml")
                    continue;
                MemberEntry e = members.Find(m => m.IsAttribute && m.Name == a.LocalName);
                if (e == null && (a.Name == c_TypeAttribute || a.Name == c_OldTypeAttribute))
                    continue;
                if (e == null && a.Name == c_RefAttribute && _readIds != null)
                {
                    _readIds[long.Parse(a.Value, CultureInfo.InvariantCulture)] = o;
                    continue;
                }
                if (e == null && a.Name == c_FormatVersionAttribute && parent == null)
                    continue;
                if (e != null && a.Value == c_Null)
                {
                    e.SetValue(o, null);
                    continue;
                }
                if (e != null && e.IsReference && _links != null)
                {
                    MemberEntry member = e;
                    object owner = o;
                    Link(a.Value, target => member.SetValue(owner, target));
                    continue;
                }
                if (e == null)
                {
                    if (!_skipUnknownAttributes)
                        throw new SerializationException(string.Format("Unknown attribute {0} of element {1}.", a.LocalName, element.LocalName));
                    continue;
                }
                object read;
                try { read = FromText(e.Type, a.Value, e.Converter); }
                catch (Exception ex) { throw new SerializationException(string.Format("Invalid value {0} of attribute {1} of element {2}: {3}", a.Value, a.LocalName, element.LocalName, ex.Message)); }
                e.SetValue(o, read);
            }
            object list = o is IList || AddMethod(o.GetType()) != null ? o : null;
            StringBuilder text = null;
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA || node.NodeType == XmlNodeType.SignificantWhitespace)
                {
                    if (text == null)
                        text = new StringBuilder();
                    text.Append(node.Value);
                    continue;
                }
                XmlElement child = node as XmlElement;
                if (child == null)
                    continue;
                MemberEntry e = members.Find(m => !m.IsAttribute && m.Name == child.LocalName);
                if (e != null)
                {
                    ReadMember(child, o, e);
                    continue;
                }
                Type itemType = list != null ? GetItemType(list, child.LocalName, names) : null;
                if (itemType != null && _links != null && ItemsAre(names, true))
                {
                    object items = list;
                    Link(child.InnerText, target => AddItem(items, target));
                    continue;
                }
                if (itemType != null)
                {
                    AddItem(list, ReadValue(child, TypeOf(child, itemType), null, list, null));
                    continue;
                }
                if (!_skipUnknownElements)
                    throw new SerializationException(string.Format("Unknown element {0} in element {1}.", child.LocalName, element.LocalName));
            }
            if (so != null)
            {
                if (text != null)
                    so.Text = text.ToString();
                so.AfterDeserialization(this);
            }
        }

        private Type GetItemType(object list, string name, C1CollectionSerializationAttribute[] names)
        {
            if (names != null)
                foreach (C1CollectionSerializationAttribute a in names)
                    if (a.ItemName == name)
                        return a.ItemType;
            Type t;
            OwnedCollection oc = list as OwnedCollection;
            MethodInfo add = oc != null ? null : AddMethod(list.GetType());
            Type itemType = oc != null ? oc.GetItemType() : add != null ? add.GetParameters()[0].ParameterType : null;
            if (_typeByAlias.TryGetValue(name, out t) && (itemType == null || itemType.IsAssignableFrom(t)))
                return t;
            if (itemType != null && itemType.Name == name)
                return itemType;
            // (a type of the element's name in the item type's assembly: a table's TableRow, TableCol)
            return itemType != null ? FindType(name, itemType) : null;
        }

        private static void AddItem(object list, object item)
        {
            OwnedCollection oc = list as OwnedCollection;
            if (oc != null)
                oc.AddWhenDeserialize(item);
            else if (list is IList)
                ((IList)list).Add(item);
            else
                AddMethod(list.GetType()).Invoke(list, new object[] { item });
        }

        private object ReadValue(XmlElement element, Type type, object existing, object parent, C1CollectionSerializationAttribute[] names, TypeConverter converter = null)
        {
            if (IsText(type, converter))
                return FromText(type, element.InnerText, converter);
            object o = existing ?? Create(type, parent);
            ReadContent(element, o, parent, names);
            return o;
        }

        private Type TypeOf(XmlElement element, Type declared)
        {
            string name = element.HasAttribute(c_TypeAttribute) ? element.GetAttribute(c_TypeAttribute) : element.GetAttribute(c_OldTypeAttribute);
            Type saved = string.IsNullOrEmpty(name) ? null : FindType(name, declared);
            return saved != null && declared.IsAssignableFrom(saved) ? saved : declared;
        }

        private void ReadMember(XmlElement element, object o, MemberEntry e)
        {
            if (!element.HasAttributes && element.InnerText == c_Null)
            {
                e.SetValue(o, null);
                return;
            }
            if (e.IsReference && _links != null)
            {
                object owner = o;
                Link(element.InnerText, target => e.SetValue(owner, target));
                return;
            }
            // an existing object is read into: a member read as content, or one whose type has no setter to take a new one
            object existing = e.TypeSerialization == C1TypeSerializationEnum.Content || !e.CanSet ? e.GetValue(o) : null;
            Type type = TypeOf(element, e.Type);
            object value = ReadValue(element, type, existing, o, e.ItemNames, e.Converter);
            if (existing == null)
                e.SetValue(o, value);
        }

        #endregion
    }

    /// <summary>A fault in the XML that the <see cref="Serializer"/> reads.</summary>
    public class SerializationException : Exception
    {
        public SerializationException(string message)
            : base(message)
        {
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>The base of the serializers: what an object being read is told of.</summary>
    public abstract partial class SerializerBase
    {
    }

    /// <summary>
    /// A type converter between a value and its text, the two directions given by the derived class.
    /// </summary>
    public abstract class TypeConverterBase : TypeConverter
    {
        protected abstract object ObjFromString(ITypeDescriptorContext context, string str);

        protected abstract string StringFromObj(ITypeDescriptorContext context, object o);

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s != null)
                return ObjFromString(context, s);
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
                return value == null ? string.Empty : StringFromObj(context, value);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
