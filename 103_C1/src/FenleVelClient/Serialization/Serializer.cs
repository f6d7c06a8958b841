/*
 * Writes an object graph to XML through reflection. Each type is scanned once into a cached
 * description of its members, and SerializeObject then walks the graph recursively. Members become
 * XML attributes or child elements, collections become one element per item, and values with a
 * usable TypeConverter are written as text. InternalSerialize leads to Serialize, which opens an
 * XmlTextWriter, resets the per-run reference table with the root as id 1, and starts the walk.
 * Members marked as references are written as ids instead of copies. Failures are rethrown as
 * SerializeException carrying the log entries still pushed at that moment.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using C1.FenleVelClient.Util;
using System.Globalization;
using System.Security.Permissions;

namespace C1.FenleVelClient.Serialization
{
    /// <summary>
    /// The serializer is also its own ITypeDescriptorContext and IServiceProvider, so converters
    /// called through ConvertToString receive this instance as context. The explicit members at the
    /// end give that context no container, instance, property descriptor or services.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class Serializer : SerializerBase,
                               IC1SerializeContext, ITypeDescriptorContext, IServiceProvider
    {
        #region ** classes

        /// <summary>
        /// StreamWriter placed under every XmlTextWriter that CreateXmlWriter makes.
        /// </summary>
        private class Writer : StreamWriter
        {
            public Writer(Stream stream) : base(stream)
            {
            }

            /// <summary>
            /// Flushes buffered text first, then calls the base with false whatever disposing was,
            /// so the StreamWriter does not close the stream it wraps; Serialize(string, ...)
            /// closes its own FileStream through its using block.
            /// </summary>
            protected override void Dispose(
              bool disposing)
            {
                Flush();
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Converter used for every Color value in place of the one TypeDescriptor would return;
        /// GetTypeConverter hands out the shared static instance, and both directions pass the
        /// descriptor context on to Utils.
        /// </summary>
        internal class ColorTypeConverter : TypeConverterBase
        {
            public ColorTypeConverter()
            {
            }

            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                Color color;
                Utils.ColorFromString(str, out color, context);
                return color;
            }

            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                return Utils.ColorToString((Color)o, context);
            }
        }

        /// <summary>
        /// Owns either a memory stream or a file stream plus its file name; Dispose closes the
        /// stream and, for the file case, deletes the file. The finalizer also calls Dispose, so
        /// the file is removed even when the object is only collected.
        /// </summary>
        private class TemporaryData : IDisposable
        {
            Stream _stream;
            string _fileName;

            private TemporaryData(MemoryStream stream)
            {
                _stream = stream;
            }

            private TemporaryData(FileStream stream, string fileName)
            {
                _stream = stream;
                _fileName = fileName;
            }

            ~TemporaryData()
            {
                Dispose();
            }

            /// <summary>
            /// Can run twice (explicitly and from the finalizer): the stream is nulled after the
            /// first close, and a repeated delete failure is swallowed.
            /// </summary>
            public void Dispose()
            {
                if (_stream != null)
                {
                    _stream.Dispose();
                    _stream = null;
                }

                // A null or empty name marks the memory-stream case, where there is no file to
                // delete.
                if (!string.IsNullOrEmpty(_fileName))
                {
                    // Any delete failure, such as a file still in use, is ignored so that Dispose
                    // never throws from here.
                    try
                    {
                        File.Delete(_fileName);
                    }
                    catch
                    {
                    }
                }
            }

            public Stream Stream
            {
                get { return _stream; }
            }
        }

        /// <summary>
        /// Formats a member may be written in: Both by default, C1d once
        /// C1C1dOnlySerializableAttribute is applied.
        /// </summary>
        private enum BeldaTorFormatsEnum
        {
            Both,
            C1d,
        }

        private enum DeserializeResult
        {
            Success,
            UnknownElement,
        }

        #endregion

        #region ** fields

        public const WhitespaceHandling c_DefWhiteSpaceHandling = WhitespaceHandling.Significant;

        /// <summary>
        /// Text written in place of a null value, either as an attribute value or as element
        /// content; IsNull recognises it only by exact string comparison.
        /// </summary>
        private const string cNullConst = "{6A9BA82D-5458-41AD-B81C-15F7E6965F63}";
        private const string cDefaultRootPartName = "root.xml";
        private const string cDefaultRootPartType = "root";
        private const string cPackageRelationshipsPartName = "_rels/.rels";
        private const string cProcessingInstruction = "version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"";

        internal const int c_MaxMemoryWhenDecompress = 1048576;

        /// <summary>
        /// Formatting given to each XmlTextWriter; it stays at the enum's default value until set,
        /// and CreateFormattedSerializer sets it to Indented.
        /// </summary>
        Formatting _formatting;
        /// <summary>
        /// Indentation given to each XmlTextWriter; it has a visible effect only when Formatting is
        /// Indented.
        /// </summary>
        int _indentation = 4;
        /// <summary>
        /// When true, the root element is written with a ref attribute holding its id, which is 1
        /// in every run.
        /// </summary>
        bool _serializeRefAttrForRoot = true;

        /// <summary>
        /// Log message templates; GetObjText chooses among the three ObjTextMask forms by whether
        /// the object and its type are known.
        /// </summary>
        static readonly string s_Log_ObjTextMask1 = "Current object: Not available";
        static readonly string s_Log_ObjTextMask2 = "Current object: Type: [{0}]";
        static readonly string s_Log_ObjTextMask3 = "Current object: ToString(): [{0}] Type: [{1}]";
        static readonly string s_Log_DeserializingObject = "Deserializing object xml node: [{0}] ({1}).";
        static readonly string s_Log_DeserializingProcessAttribute = "Processing attribute [{0}] ({1}).";
        static readonly string s_Log_DeserializingArrayItem = "Deserializing array item index [{0}] ({1}).";
        static readonly string s_Log_DeserializingCollectionItem = "Deserializing collection item with index [{0}], current xml node [{1}] ({2}).";
        static readonly string s_Log_DeserializingProperty = "Deserializing property [{0}], current xml node [{1}] ({2}).";
        static readonly string s_Log_SerializingNullObject = "Serializing NULL.";
        static readonly string s_Log_SerializingObject = "Serializing object, ToString(): [{0}], type: [{1}].";
        static readonly string s_Log_SerializingCollectionItem = "Serializing collection item, index: [{0}].";
        static readonly string s_Log_SerializingAttribute = "Serializing attribute: [{0}].";
        static readonly string s_Log_SerializingElement = "Serializing element: [{0}].";

        /// <summary>
        /// Holds one TypeInfo per runtime type, built on first use and kept for the lifetime of
        /// this serializer.
        /// </summary>
        TypeInfoCache _cache;
        /// <summary>
        /// Last reference id handed out; SerializeGetReferenceId increments before using it, so
        /// after the root takes 1 the next object gets 2.
        /// </summary>
        long _nextReferenceId;
        /// <summary>
        /// Maps each object met during one run to its id; the default Dictionary comparer uses the
        /// objects' own Equals and GetHashCode, so two distinct objects that compare equal share
        /// one id.
        /// </summary>
        Dictionary<object, long> _serializeReferences;
        /// <summary>
        /// Pending links from an object member or a list to a reference id, created lazily by
        /// AddReferenceLink.
        /// </summary>
        List<ReferenceLink> _referencesLinks;
        /// <summary>
        /// Stack of text describing what is being processed; entries are added only while
        /// C1PrintDocument.BuildSerializerLog is set, and the list is handed to SerializeException
        /// on failure.
        /// </summary>
        List<string> _log = new List<string>();

        /// <summary>
        /// Shared converter returned by GetTypeConverter for Color, so no new instance is made per
        /// value.
        /// </summary>
        internal static readonly ColorTypeConverter s_ColorTypeConverter = new ColorTypeConverter();

        #endregion

        #region ** classes TypeInfoCache

        /// <summary>
        /// Builds TypeInfo objects lazily and memoises them by exact runtime type, so a derived
        /// type and its base type get separate entries.
        /// </summary>
        private class TypeInfoCache
        {
            Dictionary<Type, TypeInfo> _items = new Dictionary<Type, TypeInfo>();
            Serializer _owner;

            public TypeInfoCache(Serializer owner)
            {
                _owner = owner;
            }

            public TypeInfo GetTypeInfo(Type type)
            {
                // The first request for a type runs the full reflection scan in the TypeInfo
                // constructor; later requests return that same instance.
                if (!_items.TryGetValue(type, out TypeInfo result))
                {
                    result = new TypeInfo(type, _owner);
                    _items.Add(type, result);
				}

                return result;
            }

            /// <summary>
            /// True when the object's runtime type has a parameterless constructor of any
            /// accessibility; o must not be null. SerializeObject uses it for members marked with
            /// C1CheckSerializableAttribute.
            /// </summary>
            public bool HasParameterlessConstructor(object o)
            {
                TypeInfo ti = GetTypeInfo(o.GetType());
                return ti != null && ti.ConstructorInfo != null;
            }
        }

        #endregion

        #region ** classes TypeInfo

        /// <summary>
        /// Reflection summary of one type: its serialized members split into three arrays by how
        /// they are written, how to construct an instance, the optional member that receives the
        /// parent, and the class-level options.
        /// </summary>
        private class TypeInfo
        {
            /// <summary>
            /// Members written as XML attributes, as child elements, and as elements that carry a
            /// part name or auto part path, in that order of fields.
            /// </summary>
            TypeInfoItem[] _attributes;
            TypeInfoItem[] _elements;
            TypeInfoItem[] _differentParts;
            ConstructorInfo _constructorInfo;
            /// <summary>
            /// Constructor taking one string, looked up only when the serializer supplies a key for
            /// the type; CreateInstance prefers it and passes the key as the argument.
            /// </summary>
            ConstructorInfo _magicConstructorInfo;
            /// <summary>
            /// Field or property marked with C1ParentReferenceAttribute; BuildTypeInfoItem allows
            /// at most one across the type and all its base types.
            /// </summary>
            MemberInfo _parentReference;
            bool _defaultSerializationOff;
            bool _ignoreTypeConverter;
            string _partName;
            string _magicKey;

            public TypeInfo(Type type, Serializer s)
            {
                // Public and non-public instance constructors are both accepted.
                BindingFlags ctorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

                _constructorInfo = type.GetConstructor(ctorFlags, null, new Type[0], null);
                if (s.TryGetMagicKey(type, out _magicKey))
                    _magicConstructorInfo = type.GetConstructor(ctorFlags, null, new Type[] { typeof(string) }, null);

                _defaultSerializationOff = false;
                // Inherited class attributes are included. C1ClassSerializationAttribute sets the
                // default visibility switch and whether converters are ignored, and
                // C1OpenXmlSerializationAttribute sets the part name; when several are present,
                // the last one read wins.
                foreach (object attr in type.GetCustomAttributes(true))
                {
                    C1ClassSerializationAttribute classAttr = attr as C1ClassSerializationAttribute;
                    if (classAttr != null)
                    {
                        _defaultSerializationOff = classAttr.DefaultSerializationOff;
                        _ignoreTypeConverter = classAttr.IgnoreTypeConverter;
                    }
                    else
                    {
                        C1OpenXmlSerializationAttribute openXmlAttr = attr as C1OpenXmlSerializationAttribute;
                        if (openXmlAttr != null)
                            _partName = openXmlAttr.PartName;
                    }
                }

                List<TypeInfoItem> attributes = new List<TypeInfoItem>();
                List<TypeInfoItem> elements = new List<TypeInfoItem>();
                List<TypeInfoItem> differentParts = new List<TypeInfoItem>();

                // Fields are gathered level by level from the type toward its base types, stopping
                // before object; DeclaredOnly keeps each field from being seen twice, and derived
                // members come before base members in each array.
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    FieldInfo[] fields = t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    BuildFields(type, _defaultSerializationOff, Utils.IsTypeDerivedFromC1Type(t), fields, attributes, elements, differentParts, ref _parentReference);
                }

                // Properties run in a second pass after all fields, so in every array the fields
                // of all levels come before any property.
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    PropertyInfo[] publicProperties = t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                    PropertyInfo[] nonPublicProperties = t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
                    PropertyInfo[] properties = t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    BuildProperties(type, _defaultSerializationOff, Utils.IsTypeDerivedFromC1Type(t), properties, publicProperties, nonPublicProperties, attributes, elements, differentParts, ref _parentReference);
                }

                _attributes = BuildArray(attributes);
                _elements = BuildArray(elements);
                _differentParts = BuildArray(differentParts);

                // GetMethods without DeclaredOnly also returns inherited methods, so the same
                // method can be met again at each base level and simply re-assigns the same item.
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    MethodInfo[] methods = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    foreach (MethodInfo method in methods)
                    {
                        // Example: ShouldSerializeWidth gives Substring(15) = "Width", the text
                        // after the 15-character prefix. The match is made against the item's
                        // serialized Name, which an XmlAttribute or XmlElement name may have
                        // replaced.
                        if (method.Name.StartsWith("ShouldSerialize") && method.Name != "ShouldSerialize" &&
                          method.ReturnType == typeof(bool) && method.GetParameters().Length == 0)
                        {
                            TypeInfoItem item = FindItemByName(method.Name.Substring(15));
                            if (item != null)
                                item.ShouldSerializeMethod = method;
                        }
                    }
                }
            }

            private TypeInfoItem[] BuildArray(List<TypeInfoItem> list)
            {
                if (list.Count == 0)
                    return new TypeInfoItem[0];

                return list.ToArray();
            }

            /// <summary>
            /// Resets the item to defaults and applies member attributes in the order they are
            /// returned, then throws on contradictory combinations. visible comes in holding the
            /// member's default and is turned on by most serialization attributes;
            /// hasSerializationAttrs tells BuildProperties that a read-only property is still
            /// wanted.
            /// </summary>
            private void BuildTypeInfoItem(
              Type type, MemberInfo member, TypeInfoItem item, object[] attrs,
              ref bool visible, ref MemberInfo parentReference, ref bool hasSerializationAttrs)
            {
                // The reset is needed because BuildFields and BuildProperties reuse the same
                // TypeInfoItem for the next member when the previous member was not kept.
                item.IsAttribute = false;
                item.Namespace = null;
                item.TypeSerialization = C1TypeSerializationEnum.Default;
                item.DefaultValue = null;
                item.IsReference = false;
                item.IsReferenceDest = false;
                item.IsItemsAreReferences = false;
                item.IsItemsAreReferencesDest = false;
                item.Formats = BeldaTorFormatsEnum.Both;
                item.AutoPartName = false;
                item.PartName = null;
                item.AutoPartNamePath = null;
                item.Aliases = null;
                item.TypeConverter = null;

                hasSerializationAttrs = false;

                foreach (object attr in attrs)
                {
                    XmlAttributeAttribute xmlAttr = attr as XmlAttributeAttribute;
                    if (xmlAttr != null)
                    {
                        // An XML attribute holds a single value, so collection and array members
                        // are refused here.
                        if (item.IsCollection || item.IsArray)
                            throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", attr.GetType().Name, member.Name, type.Name));

                        visible = true;
                        item.IsAttribute = true;
                        item.Namespace = xmlAttr.Namespace;
                        if (xmlAttr.AttributeName != null && xmlAttr.AttributeName.Length > 0)
                            item.Name = xmlAttr.AttributeName;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    XmlElementAttribute xmlElement = attr as XmlElementAttribute;
                    if (xmlElement != null)
                    {
                        visible = true;
                        item.IsAttribute = false;
                        item.Namespace = xmlElement.Namespace;
                        if (xmlElement.ElementName != null && xmlElement.ElementName.Length > 0)
                            item.Name = xmlElement.ElementName;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    // Hides the member and ends the scan, so attributes listed after it are never
                    // read.
                    if (attr is XmlIgnoreAttribute)
                    {
                        visible = false;
                        break;
                    }

                    DefaultValueAttribute defaultValue = attr as DefaultValueAttribute;
                    if (defaultValue != null)
                    {
                        // IsSerializationNeeded compares the current value against this to omit
                        // members still at their default.
                        item.DefaultValue = defaultValue.Value;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    if (attr is C1SerializeIgnoreAttribute)
                    {
                        visible = true;
                        item.SerializeIgnore = true;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    C1TypeSerializationAttribute typeSerialization = attr as C1TypeSerializationAttribute;
                    if (typeSerialization != null)
                    {
                        visible = true;
                        item.TypeSerialization = typeSerialization.Type;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    // Valid only on collection members, and items cannot be both references and
                    // reference targets. Aliases pair with Types by index, and each alias becomes
                    // the element name for items of the matching type.
                    C1CollectionSerializationAttribute collection = attr as C1CollectionSerializationAttribute;
                    if (collection != null)
                    {
                        if (!item.IsCollection)
                            throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", attr.GetType().Name, member.Name, type.Name));

                        item.IsItemsAreReferences = collection.ItemsAreReferences;
                        item.IsItemsAreReferencesDest = collection.ItemsAreReferencesDest;
                        if (item.IsItemsAreReferences && item.IsItemsAreReferencesDest)
                            throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", attr.GetType().Name, member.Name, type.Name));

                        if (collection.Aliases != null && collection.Aliases.Length > 0)
                        {
                            item.Aliases = new SerializerBase.Aliases();
                            for (int i = 0; i < collection.Aliases.Length; i++)
                                item.Aliases.RegisterTypeAlias(collection.Types[i], collection.Aliases[i], 0);
                        }
                        visible = true;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    // parentReference is shared across every member and level of the type, so a
                    // second marked member anywhere throws. The member itself is hidden and is
                    // filled through SetParent instead.
                    if (attr is C1ParentReferenceAttribute)
                    {
                        if (parentReference != null)
                            throw new Exception(string.Format("Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute.", type.Name));

                        parentReference = member;
                        visible = false;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    if (attr is C1ReferenceAttribute)
                    {
                        item.IsReference = true;
                        visible = true;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    if (attr is C1ReferenceDestAttribute)
                    {
                        item.IsReferenceDest = true;
                        visible = true;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    if (attr is C1CheckSerializableAttribute)
                    {
                        item.CheckSerializable = true;
                        visible = true;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    if (attr is C1IgnoreDeserializeErrorAttribute)
                    {
                        item.IgnoreDeserializeError = true;
                        visible = true;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    C1OpenXmlSerializationAttribute openXml = attr as C1OpenXmlSerializationAttribute;
                    if (openXml != null)
                    {
                        item.PartName = openXml.PartName;
                        item.AutoPartName = openXml.AutoPartName;
                        item.AutoPartNamePath = openXml.AutoPartNamePath;
                        visible = true;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    // Narrows the formats but, unlike the others, does not make the member visible
                    // by itself.
                    if (attr is C1C1dOnlySerializableAttribute)
                    {
                        item.Formats = BeldaTorFormatsEnum.C1d;
                        hasSerializationAttrs = true;
                        continue;
                    }

                    // The converter type is resolved by name. Any failure to find or construct it
                    // leaves no member converter, and GetTypeConverter then falls back to the
                    // type's own converter. This attribute alone neither makes the member visible
                    // nor counts as a serialization attribute.
                    TypeConverterAttribute converterAttr = attr as TypeConverterAttribute;
                    if (converterAttr != null)
                    {
                        try
                        {
                            Type converterType = Type.GetType(converterAttr.ConverterTypeName);
                            TypeConverter converter = (TypeConverter)Activator.CreateInstance(converterType);
                            if (SerializerBase.IsValidTypeConverter(converter))
                                item.TypeConverter = converter;
                        }
                        catch
                        {
                            item.TypeConverter = null;
                        }
                    }
                }

                // The checks run after the loop because a combination only shows once every
                // attribute has been applied.
                if (item.IsAttribute && item.TypeSerialization != C1TypeSerializationEnum.Default)
                    throw new Exception(string.Format("Property or field [{0}] of type [{1}] is an attribute, it can't has the TypeSerialization.", member.Name, type.Name));

                if (item.IsReference && item.IsReferenceDest)
                    throw new Exception(string.Format("Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error.", member.Name, type.Name));

                if (item.IsReferenceDest && item.IsAttribute)
                    throw new Exception(string.Format("Property or field [{0}] of type [{1}] is serialized as attribute it can't has a C1ReferenceDestAttribute attribute.", member.Name, type.Name));

                if (item.IsReference && item.IsArray)
                    throw new Exception(string.Format("Property or field [{0}] of type [{1}] is an array, it can't has the C1ReferenceAttribute attribute.", member.Name, type.Name));

                // ItemType is the member's declared type, so a value-type member can never be a
                // reference or a reference target.
                if (item.ItemType.IsValueType && (item.IsReference || item.IsReferenceDest))
                    throw new Exception(string.Format("Property of field [{0}] of type [{1}] is a value type it can't has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes.", member.Name, type.Name));

                if (item.IsAttribute && !string.IsNullOrEmpty(item.PartName))
                    throw new Exception(string.Format("Attribute [{0}] of type [{1}] can't be serialized in different part.", member.Name, type.Name));
            }

            /// <summary>
            /// A field is visible by default only when it is public, Utils.IsTypeDerivedFromC1Type
            /// is false for the declaring level, and the class did not turn default serialization
            /// off; member attributes can then change that.
            /// </summary>
            private void BuildFields(
              Type type, bool defaultSerializationOff, bool typeDerivedFromC1Type, FieldInfo[] fields,
              List<TypeInfoItem> attributes, List<TypeInfoItem> elements, List<TypeInfoItem> differentParts,
              ref MemberInfo parentReference)
            {
                TypeInfoItem item = null;

                foreach (FieldInfo field in fields)
                {
                    // A fresh item is made only after the previous one was stored; an item that
                    // was not kept is reused for the next field.
                    if (item == null)
                        item = new TypeInfoItem();

                    bool hasSerializationAttrs = false;
                    bool visible = !typeDerivedFromC1Type && field.IsPublic && !defaultSerializationOff;

                    item.FieldInfo = field;
                    // Lookup by the simple name "ICollection" matches
                    // System.Collections.ICollection; a type that implements only the generic
                    // ICollection<T> is not treated as a collection.
                    item.IsCollection = field.FieldType.GetInterface("ICollection") != null;
                    item.IsArray = field.FieldType.IsArray;
                    item.Name = field.Name;

                    BuildTypeInfoItem(type, field, item, field.GetCustomAttributes(true), ref visible, ref parentReference, ref hasSerializationAttrs);

                    // Kept items go to attributes if marked so, to elements when they have neither
                    // a part name nor an auto part path, and otherwise to differentParts.
                    if (visible)
                    {
                        if (item.IsAttribute)
                            attributes.Add(item);
                        else if (string.IsNullOrEmpty(item.PartName) && string.IsNullOrEmpty(item.AutoPartNamePath))
                            elements.Add(item);
                        else
                            differentParts.Add(item);

                        item = null;
                    }
                }
            }

            /// <summary>
            /// Same scheme as BuildFields for properties: write-only properties are skipped,
            /// readable public ones are visible by default unless the class or the level rules that
            /// out, and a read-only property is kept only if some serialization attribute names it.
            /// </summary>
            private void BuildProperties(
              Type type, bool defaultSerializationOff, bool typeDerivedFromC1Type, PropertyInfo[] properties,
              PropertyInfo[] publicProperties, PropertyInfo[] nonPublicProperties,
              List<TypeInfoItem> attributes, List<TypeInfoItem> elements, List<TypeInfoItem> differentParts,
              ref MemberInfo parentReference)
            {
                TypeInfoItem item = null;

                foreach (PropertyInfo property in properties)
                {
                    if (!property.CanRead)
                        continue;

                    if (item == null)
                        item = new TypeInfoItem();

                    bool visible = false;
                    bool hasSerializationAttrs = false;

                    if (!defaultSerializationOff)
                    {
                        // Linear search of the public list decides whether this property is
                        // public.
                        foreach (PropertyInfo publicProperty in publicProperties)
                        {
                            if (property == publicProperty)
                            {
                                visible = true;
                                break;
                            }
                        }
                    }
                    visible &= !typeDerivedFromC1Type;

                    item.PropertyInfo = property;
                    item.IsCollection = property.PropertyType.GetInterface("ICollection") != null;
                    item.IsArray = property.PropertyType.IsArray;
                    item.Name = property.Name;

                    BuildTypeInfoItem(type, property, item, property.GetCustomAttributes(true), ref visible, ref parentReference, ref hasSerializationAttrs);

                    // A property without a setter is stored only when hasSerializationAttrs is
                    // set, since it otherwise could not be restored.
                    if (visible && (property.CanWrite || hasSerializationAttrs))
                    {
                        if (item.IsAttribute)
                            attributes.Add(item);
                        else if (string.IsNullOrEmpty(item.PartName) && string.IsNullOrEmpty(item.AutoPartNamePath))
                            elements.Add(item);
                        else
                            differentParts.Add(item);

                        item = null;
                    }
                }
            }

            /// <summary>
            /// Searches attributes, then elements, then differentParts, and returns the first
            /// member whose serialized name matches, or null.
            /// </summary>
            public TypeInfoItem FindItemByName(string name)
            {
                foreach (TypeInfoItem item in _attributes)
                    if (item.Name == name)
                        return item;

                foreach (TypeInfoItem item in _elements)
                    if (item.Name == name)
                        return item;

                foreach (TypeInfoItem item in _differentParts)
                    if (item.Name == name)
                        return item;

                return null;
            }

            /// <summary>
            /// The string constructor with the key wins when both exist; otherwise the
            /// parameterless constructor is used, and a type with neither throws.
            /// </summary>
            public object CreateInstance()
            {
                if (!string.IsNullOrEmpty(_magicKey) && _magicConstructorInfo != null)
                    return _magicConstructorInfo.Invoke(new object[] { _magicKey });

                if (_constructorInfo == null)
                    throw new Exception("Type has no parameterless constructor.");

                return _constructorInfo.Invoke(null);
            }

            /// <summary>
            /// Assigns the parent only when it is an instance of the member's declared type; a null
            /// parent or a type mismatch leaves the member untouched without an error.
            /// </summary>
            public void SetParent(object obj, object parent)
            {
                if (_parentReference == null)
                    return;

                FieldInfo field = _parentReference as FieldInfo;
                if (field != null)
                {
                    if (field.FieldType.IsInstanceOfType(parent))
                        field.SetValue(obj, parent);
                }
                else
                {
                    PropertyInfo property = _parentReference as PropertyInfo;
                    if (property != null && property.PropertyType.IsInstanceOfType(parent))
                        property.SetValue(obj, parent, null);
                }
            }

            public TypeInfoItem[] Attributes
            {
                get { return _attributes; }
            }

            public TypeInfoItem[] Elements
            {
                get { return _elements; }
            }

            public TypeInfoItem[] DifferentParts
            {
                get { return _differentParts; }
            }

            public bool IgnoreTypeConverter
            {
                get { return _ignoreTypeConverter; }
            }

            public ConstructorInfo ConstructorInfo
            {
                get { return _constructorInfo; }
            }

            public string PartName
            {
                get { return _partName; }
            }
        }

        #endregion

        #region ** classes TypeInfoItem

        /// <summary>
        /// Per-member serialization settings. SerializeObject also builds items by hand for the
        /// root and for collection items, with neither FieldInfo nor PropertyInfo set, so GetValue,
        /// SetValue, CanWrite, ItemType and RealName need a member-backed item.
        /// </summary>
        private class TypeInfoItem
        {
            public TypeConverter TypeConverter;
            public bool IsCollection;
            public bool IsArray;
            public bool IsAttribute;
            public bool IsReference;
            public bool IsReferenceDest;
            public bool IsItemsAreReferences;
            public bool IsItemsAreReferencesDest;
            public bool CheckSerializable;
            public bool IgnoreDeserializeError;
            public string Namespace;
            public string Name;
            public C1TypeSerializationEnum TypeSerialization;
            public object DefaultValue;
            public PropertyInfo PropertyInfo;
            public FieldInfo FieldInfo;
            public MethodInfo ShouldSerializeMethod;
            public BeldaTorFormatsEnum Formats;
            public string PartName;
            public bool AutoPartName;
            public string AutoPartNamePath;
            public SerializerBase.Aliases Aliases;
            public bool SerializeIgnore;

            public TypeInfoItem()
            {
            }

            /// <summary>
            /// Decides in order: ignored members never; a ShouldSerialize method decides alone;
            /// indexed properties never; null with no default never; a value equal to the default
            /// never; an empty collection never; anything else yes. Example: DefaultValue 0 and
            /// value 0 gives false, while value 5 gives true.
            /// </summary>
            public bool IsSerializationNeeded(object obj, out object propValue)
            {
                propValue = null;

                if (SerializeIgnore)
                    return false;

                if (ShouldSerializeMethod != null)
                {
                    if (!(bool)ShouldSerializeMethod.Invoke(obj, null))
                        return false;

                    propValue = GetValue(obj);
                    return true;
                }

                // Without a ShouldSerialize method, indexed properties are skipped because
                // GetValue passes no index arguments.
                if (PropertyInfo != null && PropertyInfo.GetIndexParameters().Length > 0)
                    return false;

                propValue = GetValue(obj);

                // A null value with a non-null default falls through and is written as the null
                // sentinel, so the default is not restored on reading.
                if (DefaultValue == null && propValue == null)
                    return false;

                // Equals on boxed values also compares types: a boxed int 0 default does not equal
                // a boxed long 0 value.
                if (propValue != null && DefaultValue != null && propValue.Equals(DefaultValue))
                    return false;

                ICollection collection = propValue as ICollection;
                if (collection != null && collection.Count == 0)
                    return false;

                return true;
            }

            /// <summary>
            /// When both are set, the field is used.
            /// </summary>
            public object GetValue(object obj)
            {
                if (FieldInfo != null)
                    return FieldInfo.GetValue(obj);

                return PropertyInfo.GetValue(obj, null);
            }

            public void SetValue(object obj, object propValue)
            {
                if (FieldInfo != null)
                {
                    FieldInfo.SetValue(obj, propValue);
                    return;
                }

                PropertyInfo.SetValue(obj, propValue, null);
            }

            public bool IsSerializable(BeldaTorFormatEnum format)
            {
                return true;
            }

            public bool CanWrite
            {
                // Fields always count as writable; a property depends on whether it has a setter.
                get { return FieldInfo != null || PropertyInfo.CanWrite; }
            }

            public Type ItemType
            {
                get
                {
                    if (FieldInfo != null)
                        return FieldInfo.FieldType;

                    return PropertyInfo.PropertyType;
                }
            }

            public string RealName
            {
                get
                {
                    if (FieldInfo != null)
                        return FieldInfo.Name;

                    return PropertyInfo.Name;
                }
            }
        }

        #endregion

        #region ** Serializer

        /// <summary>
        /// The cache gets this serializer so TypeInfo can ask it for a type's key.
        /// </summary>
        public Serializer()
        {
            _cache = new TypeInfoCache(this);
        }

        #region ** private

    /// <summary>
    /// Builds position text from the reader's line, column and current node name for messages.
    /// </summary>
    private static string GetXmlPosition(XmlTextReader reader)
    {
      return String.Format("LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]", reader.LineNumber, reader.LinePosition, reader.Name);
    }

    /// <summary>
    /// Each namespace becomes an attribute in the xmlns namespace; the first six characters of the
    /// stored name are removed to form the attribute's local name, so every name must be at least
    /// six characters long.
    /// </summary>
    private static void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
    {
      if (namespaces != null)
      {
        XmlQualifiedName[] nss = namespaces.ToArray();

        for (int i = 0; i < nss.Length; i++)
          writer.WriteAttributeString("xmlns", nss[i].Name.Remove(0, 6), null, nss[i].Namespace);
      }
    }

    /// <summary>
    /// Writes FormatVersion only when the object implements IC1FormatVersionProvider and returns a
    /// non-null version.
    /// </summary>
    private static void SerializeFormatVersionAtribute(XmlTextWriter writer, object o)
    {
      IC1FormatVersionProvider provider = o as IC1FormatVersionProvider;

      if (provider == null) return;

      C1FormatVersion fmtVer = provider.GetFormatVersion();

      if (fmtVer == null) return;

      writer.WriteAttributeString("FormatVersion", fmtVer.ToString());
    }

    /// <summary>
    /// Reference text for ids written as member values; example: 7 gives "ReF_7".
    /// </summary>
    private static string GetReferenceIdXmlValue(long referenceId)
    {
      return String.Format("ReF_{0}", referenceId);
    }

    /// <summary>
    /// Inverse of GetReferenceIdXmlValue: "ReF_7" sets referenceId to 7 and returns true; a
    /// remainder that is not a number makes Int64.Parse throw.
    /// </summary>
    private static bool IsReference(string s, ref long referenceId)
    {
        if (s.StartsWith("ReF_"))
      {
        referenceId = Int64.Parse(s.Substring(4));
            return true;
      }

      return false;
    }

    private static bool IsNull(string s)
    {
      return s == cNullConst;
    }

    /// <summary>
    /// LogPush and LogPop come in pairs around each unit of work. If an exception skips the LogPop,
    /// its entry stays, so the list passed to SerializeException shows the path to the failure.
    /// </summary>
    private void LogPush(string s)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                _log.Add(s);
            }
    }

    /// <summary>
    /// Must pair with a LogPush made while the flag had the same value; otherwise RemoveAt on an
    /// empty list throws ArgumentOutOfRangeException.
    /// </summary>
    private void LogPop()
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                _log.RemoveAt(_log.Count - 1);
            }
        }

        private void LogPushSerializeObject(object o)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                if (o == null)
                {
                    LogPush(s_Log_SerializingNullObject);
                }
                else
                {
                    LogPush(String.Format(s_Log_SerializingObject, o.ToString(), o.GetType().FullName));
                }
            }
        }

        private void LogPushSerializeCollectionItem(int itemIndex)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_SerializingCollectionItem, itemIndex));
            }
        }

        private void LogPushSerializeAttribute(TypeInfoItem tii)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_SerializingAttribute, tii.Name));
            }
        }

        private void LogPushSerializeElement(TypeInfoItem tii)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_SerializingElement, tii.Name));
            }
        }

        /// <summary>
        /// Example: a null object with a known type gives the type-only form; with a known object,
        /// a missing type is taken from the object itself.
        /// </summary>
        private string GetObjText(object obj, Type objType)
    {
      if (obj == null && objType == null)
        return s_Log_ObjTextMask1;

      if (obj == null)
        return String.Format(s_Log_ObjTextMask2, objType.FullName);

      if (objType == null)
        objType = obj.GetType();

      return String.Format(s_Log_ObjTextMask3, obj.ToString(), objType.FullName);
    }

    private void LogPushDeserializeObject(object obj, Type objType, string xmlElementName)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_DeserializingObject, xmlElementName, GetObjText(obj, objType)));
            }
        }

        private void LogPushDeserializeCollectionItem(
      object obj, Type objType, string xmlElementName, int itemIndex, string elemName)
        {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_DeserializingCollectionItem, itemIndex, elemName, GetObjText(obj, objType)));
            }
        }

        private void LogPushDeserializeArrayItem(object obj, Type objType, string xmlElementName, int itemIndex)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_DeserializingArrayItem, itemIndex, GetObjText(obj, objType)));
            }
        }

        private void LogPushDeserializeProcessAttribute(object obj, Type objType, string xmlElementName, string attrName)
    {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_DeserializingProcessAttribute, attrName, GetObjText(obj, objType)));
            }
        }

        private void LogPushDeserializeProperty(
      object obj, Type objType, string xmlElementName, TypeInfoItem item, string elemName)
        {
            if (C1PrintDocument.BuildSerializerLog)
            {
                LogPush(String.Format(s_Log_DeserializingProperty, item.Name, elemName, GetObjText(obj, objType)));
            }
        }

        /// <summary>
        /// A link ties a reference id either to a member of an object or to a list; the list is
        /// created on the first link.
        /// </summary>
        private void AddReferenceLink(long referenceId, object obj, TypeInfoItem objProperty)
    {
      if (_referencesLinks == null)
        _referencesLinks = new List<ReferenceLink>();

      _referencesLinks.Add(new ReferenceLink(referenceId, obj, objProperty));
    }

    private void AddReferenceLink(long referenceId, IList list)
    {
      if (_referencesLinks == null)
        _referencesLinks = new List<ReferenceLink>();

      _referencesLinks.Add(new ReferenceLink(referenceId, list));
    }

    /// <summary>
    /// Holds either Obj with ObjProperty or List, depending on which constructor made it, together
    /// with the id of the object to insert.
    /// </summary>
    private class ReferenceLink
    {
      public long ReferenceId;
      public object Obj;
      public TypeInfoItem ObjProperty;
      public IList List;

      public ReferenceLink(long referenceId, object obj, TypeInfoItem objProperty)
      {
        this.ReferenceId = referenceId;
        this.Obj = obj;
        this.ObjProperty = objProperty;
      }

      public ReferenceLink(long referenceId, IList list)
      {
        this.ReferenceId = referenceId;
        this.List = list;
      }
    }

    /// <summary>
    /// Satisfies an assembly request with an already loaded assembly whose full name matches
    /// exactly; null lets resolution continue or fail as usual.
    /// </summary>
    private System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
      AppDomain currentDomain = (AppDomain)sender;
      Assembly[] loadedAssemblies = currentDomain.GetAssemblies();
      foreach (Assembly thisAssembly in loadedAssemblies)
      {
        if (thisAssembly.FullName == args.Name)
        {
          return thisAssembly;
        }
      }

      return null;
    }

    /// <summary>
    /// OwnedCollection and FastList get AddWhenDeserialize instead of Add; any other list gets
    /// plain IList.Add.
    /// </summary>
    private void AddToList(IList list, object obj)
    {
        OwnedCollection oc = list as OwnedCollection;

      if (oc != null)
      {
        oc.AddWhenDeserialize(obj);
        return;
      }

      C1.FenleVelClient.Util.FastList fl = list as C1.FenleVelClient.Util.FastList;
      if (fl != null)
      {
        fl.AddWhenDeserialize(obj);
        return;
      }

      list.Add(obj);
    }
    /// <summary>
    /// True for text that XML whitespace handling could alter. Example: " a" and "a\tb" (tab is 9,
    /// below 32) give true, "ab" gives false.
    /// </summary>
    private bool IsTextShouldBePreserved(string text)
    {
      if (string.IsNullOrEmpty(text))
        return false;

      if (text.StartsWith(" ") || text.EndsWith(" "))
        return true;

      foreach (char c in text)
      {
        if (c < 32)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Marks the element with xml:space="preserve" so readers keep leading and trailing spaces and
    /// control characters.
    /// </summary>
    private void SerializeXmlSpaceAttribute(XmlTextWriter writer, string text)
    {
      if (!IsTextShouldBePreserved(text))
        return;

      writer.WriteAttributeString("xml:space", "preserve");
    }

    /// <summary>
    /// XmlTextWriter accepts attributes only before element content, so attribute members come
    /// first, then Text, then part members, then element members. A non-null Text from
    /// IC1SerializableObject returns early, so that object's element members are not written.
    /// </summary>
    private void MapType(XmlTextWriter writer, object o)
    {
      TypeInfo ti = _cache.GetTypeInfo(o.GetType());

      object propValue;

      foreach (TypeInfoItem item in ti.Attributes)
      {
        LogPushSerializeAttribute(item);
        if (item.IsSerializable(this.Format) && item.IsSerializationNeeded(o, out propValue))
        {
          SerializeAttribute(writer, item, propValue);
        }
        LogPop();
      }

      IC1SerializableObject so = o as IC1SerializableObject;
      if (so != null)
      {
        string txt = so.Text;
        if (txt != null)
        {
          SerializeXmlSpaceAttribute(writer, txt);
          writer.WriteString(txt);
          return;
        }
      }

      object value;

      foreach (TypeInfoItem item in ti.DifferentParts)
      {
        LogPushSerializeElement(item);
        if (item.IsSerializable(this.Format) && item.IsSerializationNeeded(o, out value))
        {
          SerializeElement(writer, item, value);
        }
        LogPop();
      }

      foreach (TypeInfoItem item in ti.Elements)
      {
        LogPushSerializeElement(item);
        if (item.IsSerializable(this.Format) && item.IsSerializationNeeded(o, out value))
        {
          SerializeElement(writer, item, value);
        }
        LogPop();
      }
    }

    /// <summary>
    /// Applies both the type's parent member and IC1SerializableObject.SetParent; objTypeInfo may
    /// be null.
    /// </summary>
    private void DoSetParent(object obj, TypeInfo objTypeInfo, object parent)
    {
      if (objTypeInfo != null)
        objTypeInfo.SetParent(obj, parent);

      IC1SerializableObject so = obj as IC1SerializableObject;
      if (so != null)
        so.SetParent(parent);
    }

    /// <summary>
    /// Example: with the root holding 1, the first new object gets 2 and the next 3; asking again
    /// for the first object returns 2 without incrementing.
    /// </summary>
    private long SerializeGetReferenceId(object obj)
    {
      long result;

      if (_serializeReferences == null)
      {
        _nextReferenceId++;
        result = _nextReferenceId;

        _serializeReferences = new Dictionary<object, long>();
        _serializeReferences.Add(obj, result);
      }
      else if (!_serializeReferences.TryGetValue(obj, out result))
      {
        _nextReferenceId++;
        result = _nextReferenceId;

        _serializeReferences.Add(obj, result);
      }

      return result;
    }

    /// <summary>
    /// Only Default produces a name, with a registered alias preferred; any other setting returns
    /// null, which SerializeTypeName turns into no type attribute.
    /// </summary>
    private string SerializeGetTypeName(object o, C1TypeSerializationEnum typeSerialization)
    {
      Type objType = o.GetType();
      string typeName = null;

      switch (typeSerialization)
      {
        case C1TypeSerializationEnum.Default:
          TypeAlias alias = GetAliasByType(objType);

          if (alias == null)
          {
            // Types from the same assembly as C1PrintDocument use GetTypeName(..., false) and
            // other types use true; both then pass through Utils.EncodeTypeName.
            if(objType.Assembly == typeof(C1PrintDocument).Assembly)
				typeName = Utils.EncodeTypeName(GetTypeName(objType, false));
            else
				typeName = Utils.EncodeTypeName(GetTypeName(objType, true));
          }
          else
          {
            typeName = alias.Alias;
          }
          break;
      }

      return typeName;
    }

    /// <summary>
    /// Only reference targets get the attribute. It draws on the same id table as references, so a
    /// target and every reference to it carry the same number, such as ref="3" here and "ReF_3"
    /// there.
    /// </summary>
    private void SerializeReferenceAttribute(XmlTextWriter writer, object o, TypeInfoItem typeInfoItem)
    {
      if (!typeInfoItem.IsReferenceDest)
      {
        return;
      }

      long referenceId = SerializeGetReferenceId(o);

      writer.WriteAttributeString("ref", referenceId.ToString());
    }

    /// <summary>
    /// Tries the forms in order: null sentinel, reference id, Type name, converter text, and
    /// finally a structured element holding collection items or members. typeInfoItem is
    /// dereferenced on every path, so callers always pass one; serializeName becomes the attribute
    /// or element name.
    /// </summary>
    private void SerializeObject(
      XmlTextWriter writer, object o, string serializeName,
      TypeInfoItem typeInfoItem, bool isArrayItem, XmlSerializerNamespaces namespaces, bool root)
    {
        LogPushSerializeObject(o);

      // Null becomes the sentinel string, in an attribute or element according to the item.
      if (o == null)
      {
        if (typeInfoItem.IsAttribute)
        {
          writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, cNullConst);
        }
        else
        {
          writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
          writer.WriteString(cNullConst);
          writer.WriteEndElement();
        }
              LogPop();
        return;
      }

      // The id is written instead of the object; the object's own content is not written on this
      // path.
      if (typeInfoItem != null && typeInfoItem.IsReference)
      {
        long referenceId = SerializeGetReferenceId(o);
        string s = GetReferenceIdXmlValue(referenceId);
        if (typeInfoItem.IsAttribute)
        {
          writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, s);
        }
        else
        {
          writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
          writer.WriteString(s);
          writer.WriteEndElement();
        }
              LogPop();
        return;
      }

      // Type values are written as encoded type names and are not walked into.
      if (o is Type)
      {
        string typeName = Utils.EncodeTypeName(GetTypeName((Type)o, false));
        if (typeInfoItem.IsAttribute)
        {
          writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, typeName);
        }
        else
        {
          writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
          writer.WriteString(typeName);
          writer.WriteEndElement();
        }

              LogPop();
        return;
      }

      // A member-level converter wins over the type's converter.
      TypeConverter converter = GetTypeConverter(o.GetType(), typeInfoItem);

      if (converter != null && converter.CanConvertTo(typeof(string)))
      {
        // With CheckSerializable set, a value whose converter cannot read a string back is skipped
        // and nothing is written for it.
        if (!typeInfoItem.CheckSerializable || converter.CanConvertFrom(typeof(string)))
        {
          string s = converter.ConvertToString(this, CultureInfo.InvariantCulture, o);

          if (s != null)
          {
            // Example: a converter result of "True" is written as "true".
            if (o.GetType().Equals(typeof(bool)))
            {
              s = s.ToLower();
            }

            if (typeInfoItem.IsAttribute)
            {
              writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, s);
            }
            else
            {
              writer.WriteStartElement(serializeName, typeInfoItem.Namespace);

              // The format version goes only on the root; array items get no type attribute.
              if (root) SerializeFormatVersionAtribute(writer, o);
              if (!isArrayItem) SerializeTypeName(writer, o, typeInfoItem.TypeSerialization);
              SerializeReferenceAttribute(writer, o, typeInfoItem);
              SerializeXmlSpaceAttribute(writer, s);

              writer.WriteString(s);
              writer.WriteEndElement();
            }
          }
        }

        // CheckSerializeProgress runs for converter-written and structured objects, but not for
        // null, reference or Type values.
        CheckSerializeProgress(o);

        LogPop();
        return;
      }

      // Structured output is skipped only when CheckSerializable is set, type serialization is not
      // None, the type lacks a parameterless constructor and the value is not an array; in that
      // case nothing is written.
      if (!typeInfoItem.CheckSerializable || typeInfoItem.TypeSerialization == C1TypeSerializationEnum.None ||
        _cache.HasParameterlessConstructor(o) || o is Array)
      {
        writer.WriteStartElement(serializeName, typeInfoItem.Namespace);

        if (root) SerializeFormatVersionAtribute(writer, o);
        if (namespaces != null) WriteNamespaces(writer, namespaces);

        // The collection path is taken when either the member is declared as a collection or
        // array, or the runtime value is an ICollection.
        if (typeInfoItem.IsCollection || typeInfoItem.IsArray || o is ICollection)
        {
          if (!isArrayItem) SerializeTypeName(writer, o, typeInfoItem.TypeSerialization);

          SerializeReferenceAttribute(writer, o, typeInfoItem);

          ICollection collection = (ICollection)o;
          // Shared settings for every item: TypeSerialization None means no type attribute,
          // because the element name carries the type; reference flags come from the collection's
          // attribute.
          TypeInfoItem itemInfo = new TypeInfoItem();

          itemInfo.DefaultValue = null;
          itemInfo.FieldInfo = null;
          itemInfo.IsAttribute = false;
          itemInfo.Name = null;
          itemInfo.Namespace = null;
          itemInfo.PropertyInfo = null;
          itemInfo.TypeSerialization = C1TypeSerializationEnum.None;
          itemInfo.IsReference = typeInfoItem.IsItemsAreReferences;
          itemInfo.IsReferenceDest = typeInfoItem.IsItemsAreReferencesDest;

          int i = 0;
          foreach (object collectionItem in collection)
          {
            LogPushSerializeCollectionItem(i);
            if (collectionItem is Type)
            {
              // Type items are always written as elements named "Type".
              SerializeObject(writer, collectionItem, "Type", itemInfo, typeInfoItem.IsArray, null, false);
            }
            else
            {
              string itemName = null;
              if (typeInfoItem.Aliases != null)
              {
                // An item type with no registered alias, or an alias whose text is null, falls
                // back to the type name below.
                itemName = typeInfoItem.Aliases.GetAliasByType(collectionItem.GetType())?.Alias;
              }
              if (itemName == null)
              {
                itemName = SerializeGetTypeName(collectionItem, C1TypeSerializationEnum.Default);
              }

              // Items recurse with namespaces null and root false, so they get no namespaces and
              // no format version.
              SerializeObject(writer, collectionItem, itemName, itemInfo, typeInfoItem.IsArray, null, false);
            }
            i++;
            LogPop();
          }
        }
        else
        {
          // Plain objects write the type and ref attributes, then their members through MapType,
          // which recurses back here via SerializeAttribute and SerializeElement.
          if (!isArrayItem) SerializeTypeName(writer, o, typeInfoItem.TypeSerialization);
          SerializeReferenceAttribute(writer, o, typeInfoItem);
          MapType(writer, o);
        }

        writer.WriteEndElement();
      }

      CheckSerializeProgress(o);

      LogPop();
    }

    /// <summary>
    /// A registered alias takes precedence over lookup by full type name.
    /// </summary>
    private Type GetType(string typeName)
    {
      Type result = GetTypeByAlias(typeName);

      if (result != null)
        return result;

      return Utils.FindType(typeName);
    }

    /// <summary>
    /// Only the C1d format writes anything; any other format leaves the stream empty.
    /// </summary>
    private void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
    {
      switch (this.Format)
      {
        // only c1d format implemented
        case BeldaTorFormatEnum.C1d:
          {
            // Disposing the writer flushes through Writer, and the stream passed in remains open.
            using (XmlTextWriter writer = CreateXmlWriter(stream))
            {
              writer.WriteStartDocument();
              SerializeObject(writer, o, namespaces);
              writer.WriteEndDocument();
              writer.Flush();
            }
          }
          break;
      }
    }

    /// <summary>
    /// FileMode.Create replaces an existing file's content.
    /// </summary>
    private void Serialize(string fileName, object o, XmlSerializerNamespaces namespaces)
    {
      using (Stream stream = new FileStream(fileName, FileMode.Create))
      {
        Serialize(stream, o, namespaces);
      }
    }

    private XmlTextWriter CreateXmlWriter(Stream stream)
    {
      return new XmlTextWriter(new Writer(stream)) { Formatting = this.Formatting, Indentation = this.Indentation };
    }

    /// <summary>
    /// Starts one run: it resets the reference table with the root as id 1, hooks assembly
    /// resolution for the duration, and writes the root.
    /// </summary>
    private void SerializeObject(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
    {
      _nextReferenceId = 1;
      _serializeReferences = new Dictionary<object, long>();

      _serializeReferences.Add(o, _nextReferenceId);

      // While the run lasts, the handler serves assembly requests from the whole AppDomain.
      System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

      try
      {
        TypeInfoItem itemInfo = new TypeInfoItem();

        itemInfo.DefaultValue = null;
        itemInfo.FieldInfo = null;
        itemInfo.IsAttribute = false;
        itemInfo.Name = null;
        itemInfo.Namespace = null;
        itemInfo.PropertyInfo = null;
        itemInfo.TypeSerialization = C1TypeSerializationEnum.None;
        itemInfo.IsReference = false;
        // The root is marked as a reference target only when SerializeRefAttrForRoot is true, so
        // its ref attribute is 1.
        itemInfo.IsReferenceDest = _serializeRefAttrForRoot;

        // The root element is named after its type alias or encoded type name.
        string serializeName = SerializeGetTypeName(o, C1TypeSerializationEnum.Default);
        SerializeObject(writer, o, serializeName, itemInfo, false, null, true);
      }
      catch (SerializeException)
      {
        throw;
      }
      catch (Exception ex)
      {
        // Any other exception is wrapped together with the log list, whose remaining entries
        // describe where serialization stopped.
        throw new SerializeException(_log, string.Format("Error during serialization:\r\n{0}", ex.Message), ex);
      }
      finally
      {
        // Removal with a new delegate works because delegates compare equal by target and method.
        _serializeReferences = null;
        System.AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(OnAssemblyResolve);
      }
    }

    /// <summary>
    /// Same call as SerializeElement; attribute or element output is decided inside SerializeObject
    /// from typeInfoItem.IsAttribute.
    /// </summary>
    private void SerializeAttribute(XmlTextWriter writer, TypeInfoItem typeInfoItem, object value)
    {
            SerializeObject(writer, value, typeInfoItem.Name, typeInfoItem, false, null, false);
        }

    private void SerializeElement(XmlTextWriter writer, TypeInfoItem typeInfoItem, object value)
    {
        SerializeObject(writer, value, typeInfoItem.Name, typeInfoItem, false, null, false);
    }

    /// <summary>
    /// Uses the converter from the member's TypeConverterAttribute if there is one, otherwise the
    /// type-level lookup.
    /// </summary>
    private TypeConverter GetTypeConverter(Type type, TypeInfoItem item)
    {
      if (item != null && item.TypeConverter != null)
      {
        return item.TypeConverter;
      }

      return GetTypeConverter(type);
    }

        #endregion

        #region ** protected

        /// <summary>
        /// None writes nothing, and so does any setting for which SerializeGetTypeName returns
        /// null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void SerializeTypeName(XmlTextWriter writer, object o, C1TypeSerializationEnum typeSerialization)
    {
      if (typeSerialization == C1TypeSerializationEnum.None) return;

      string typeName = SerializeGetTypeName(o, typeSerialization);

      if (typeName != null)
        writer.WriteAttributeString("type", typeName);
    }

    /// <summary>
    /// Color always gets the shared converter; a type with IgnoreTypeConverter gets none; otherwise
    /// the TypeDescriptor converter is used if IsValidTypeConverter accepts it, and any exception
    /// during lookup also gives null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual TypeConverter GetTypeConverter(Type type)
    {
        if (type == typeof(Color)) //Avoid using type converter for color
        {
            return s_ColorTypeConverter;
        }

        TypeInfo typeInfo = _cache.GetTypeInfo(type);
        if (typeInfo != null && typeInfo.IgnoreTypeConverter)
            return null;

        TypeConverter result;

        try
        {
            result = TypeDescriptor.GetConverter(type);
            if (!IsValidTypeConverter(result))
                result = null;
        }
        catch
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Entry point from the base class; writes with no extra namespace declarations.
    /// </summary>
    protected override void InternalSerialize(Stream stream, object o)
    {
      Serialize(stream, o, null);
    }

    #endregion

        #endregion

        #region ** public

    /// <summary>
    /// Factory for human-readable output: indented, two spaces per level.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Serializer CreateFormattedSerializer()
    {
      return new Serializer() { Indentation = 2, Formatting = Formatting.Indented };
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Formatting Formatting
    {
      get { return _formatting; }
      set { _formatting = value; }
    }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Indentation
    {
      get { return _indentation; }
      set { _indentation = value; }
    }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SerializeRefAttrForRoot
    {
      get { return _serializeRefAttrForRoot; }
      set { _serializeRefAttrForRoot = value; }
    }

    #endregion

        #region ** ITypeDescriptorContext

        /// <summary>
        /// Context handed to converters: it has no container, instance or property descriptor, and
        /// component-change calls do nothing.
        /// </summary>
        IContainer ITypeDescriptorContext.Container
        {
            get { return null; }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return null; }
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return null; }
        }

        /// <summary>
        /// Reports no services for any requested type.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }

        /// <summary>
        /// Lets converters that receive this context reach the serializer itself.
        /// </summary>
        Serializer IC1SerializeContext.Serializer
        {
            get { return this; }
        }

        #endregion
    }
}
