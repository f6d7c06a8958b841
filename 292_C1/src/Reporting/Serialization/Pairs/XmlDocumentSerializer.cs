/*
 * Serializes an object graph to XML by reflection. TypeInfoCache builds one TypeMetadata per
 * runtime type, sorting that type's fields and properties into attribute, part and element lists
 * according to their custom attributes. WriteObject then writes each value in one of several
 * forms: a null marker, a ReF_ reference token, a type name, a single converted string, a list of
 * item elements, or a nested element whose members WriteMembers writes by calling back into
 * WriteObject. WriteContent enters through WriteDocument and WriteRoot. WriteRoot resets the
 * shared reference-id table, registers the root as id 1 and hooks AppDomain assembly resolution
 * for the length of one write. Failures other than SerializeException are wrapped together with
 * the context log collected while C1PrintDocument.BuildSerializerLog is set.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.Util;
using Reporting.Serialization;

namespace Reporting.Serialization.Pairs
{
    /// <summary>
    /// Reflection-based XML writer for document objects. It also acts as the ITypeDescriptorContext
    /// handed to type converters, and as an ISerializerSource that returns itself.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "It's not a part of public API.")]
    internal class XmlDocumentSerializer : DocumentSerializer, ITypeDescriptorContext, ISerializerSource
    {
        /// <summary>
        /// StreamWriter that CreateWriter places under each XmlTextWriter, so that disposing the
        /// XML writer flushes the output without closing the caller's stream.
        /// </summary>
        private class FlushingStreamWriter : StreamWriter
        {
            public FlushingStreamWriter(Stream stream) : base(stream)
            {
            }
            protected override void Dispose(bool disposing)
            {
                // Flushing first makes sure buffered text reaches the stream. Passing false to the
                // base dispose then skips StreamWriter's closing of the wrapped stream, so the
                // caller keeps owning it.
                this.Flush();
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Converter for System.Drawing.Color values. GetTypeName returns the shared instance of it
        /// ahead of TypeDescriptor, so colors go to and from text through ColorComparer, with this
        /// serializer passed as the context.
        /// </summary>
        internal class ColorTypeConverter : C1.FenleVelClient.TypeConverterBase
        {
            protected override object ObjFromString(ITypeDescriptorContext context, string text)
            {
                System.Drawing.Color color;
                ColorComparer.TryParseColor(text, out color, context);
                return color;
            }
            protected override string StringFromObj(ITypeDescriptorContext context, object value)
            {
                return ColorComparer.ColorToString((System.Drawing.Color)value, context);
            }
        }

        /// <summary>
        /// Records a reference id whose object is to be filled in later. It has two shapes: a
        /// member of a target object that receives the object, or a list the object is added to.
        /// Each constructor fills one shape and leaves the other's fields null.
        /// </summary>
        private class PendingReference
        {
            public long referenceId;
            public object target;
            public MemberMetadata member;
            public IList items;
            public PendingReference(long referenceId, object target, MemberMetadata member)
            {
                this.referenceId = referenceId;
                this.target = target;
                this.member = member;
            }
            public PendingReference(long referenceId, IList items)
            {
                this.referenceId = referenceId;
                this.items = items;
            }
        }

        /// <summary>
        /// Per-serializer cache of TypeMetadata keyed by runtime type, so the reflection scan for
        /// each type runs once per XmlDocumentSerializer instance.
        /// </summary>
        private class TypeInfoCache
        {
            private XmlDocumentSerializer serializer;
            private Dictionary<System.Type, TypeMetadata> metadata = new Dictionary<System.Type, TypeMetadata>();

            public TypeInfoCache(XmlDocumentSerializer serializer)
            {
                this.serializer = serializer;
            }

            /// <summary>
            /// Builds the metadata on first request and stores it; later calls for the same Type
            /// return the same object.
            /// </summary>
            public TypeMetadata GetTypeMetadata(System.Type type)
            {
                TypeMetadata typeMetadata;
                if (!metadata.TryGetValue(type, out typeMetadata))
                {
                    typeMetadata = new TypeMetadata(type, serializer);
                    metadata.Add(type, typeMetadata);
                }

                return typeMetadata;
            }

            /// <summary>
            /// A value counts as serializable when its type has a parameterless constructor of any
            /// visibility. The value must be non-null, since GetType is called on it.
            /// </summary>
            public bool IsSerializable(object value)
            {
                TypeMetadata typeMetadata;
                typeMetadata = GetTypeMetadata(value.GetType());
                if (typeMetadata == null)
                {
                    return false;
                }

                return typeMetadata.GetConstructor() != null;
            }
        }

        /// <summary>
        /// Reflection summary of one type: its serialized members split into attribute, element and
        /// part lists, its constructors, its single parent-reference member and its class-level
        /// options.
        /// </summary>
        private class TypeMetadata
        {
            private MemberMetadata[] attributes;
            private MemberMetadata[] elements;
            private MemberMetadata[] parts;
            private ConstructorInfo defaultConstructor;
            private ConstructorInfo stringConstructor;
            private MemberInfo parentReferenceMember;
            private bool isPersistent;
            private bool preserveOrder;
            private string typeNameValue;
            private string alias;

            public TypeMetadata(System.Type type, XmlDocumentSerializer serializer)
            {
                // Finds a parameterless instance constructor, public or not. When the type has
                // none this stays null, which makes CreateInstance throw and IsSerializable return
                // false.
                defaultConstructor = type.GetConstructor(BindingFlags.Instance 
                            | BindingFlags.NonPublic
                            | BindingFlags.Public,
                        null, new System.Type[0], null);
                // A string constructor is looked up only for types that have an alias;
                // CreateInstance then passes the alias text to it.
                if (serializer.TryGetAlias(type, out alias))
                {
                    stringConstructor = type.GetConstructor(BindingFlags.Instance 
                                | BindingFlags.NonPublic
                                | BindingFlags.Public, 
                            null, new System.Type[] { typeof(string) }, null);
                }
                isPersistent = false;
                // ClassOptionsAttribute turns on opt-in mode (isPersistent), in which no member is
                // included unless an attribute includes it. It also sets preserveOrder from
                // IsCached, and that makes GetTypeName return no converter for the type. If
                // several option attributes are read, the last one wins.
                foreach (object attribute in type.GetCustomAttributes(true))
                {
                    ClassOptionsAttribute options = attribute as ClassOptionsAttribute;
                    if (options != null)
                    {
                        isPersistent = options.IsPersistent;
                        preserveOrder = options.IsCached;
                    }
                    else
                    {
                        SerializationPartAttribute part = attribute as SerializationPartAttribute;
                        if (part != null)
                        {
                            this.typeNameValue = part.PartName;
                        }
                    }
                }
                List<MemberMetadata> attributeList;
                attributeList = new List<MemberMetadata>();
                List<MemberMetadata> elementList;
                elementList = new List<MemberMetadata>();
                List<MemberMetadata> partList;
                partList = new List<MemberMetadata>();
                System.Type currentType = type;
                // Walks from the type itself up to, but not including, object. In each list the
                // derived type's members therefore come before the base type's, and all fields
                // come before all properties.
                while (currentType != null && currentType != typeof(object))
                {
                    System.Reflection.FieldInfo[] fields = currentType.GetFields(BindingFlags.DeclaredOnly
                                | BindingFlags.Instance
                                | BindingFlags.NonPublic
                                | BindingFlags.Public);
                    // Members declared by a type that ColorComparer.IsSystemType reports are
                    // excluded by default, but attributes such as XmlElement can still include
                    // them.
                    this.CollectFields(type, isPersistent, ColorComparer.IsSystemType(currentType), fields, attributeList,
                            elementList, partList, ref parentReferenceMember);
                    currentType = currentType.BaseType;
                }
                currentType = type;
                while (currentType != null && currentType != typeof(object))
                {
                    // Public and non-public properties are fetched separately so CollectProperties
                    // can tell public ones apart by matching them against publicProperties.
                    System.Reflection.PropertyInfo[] publicProperties = currentType.GetProperties(BindingFlags.DeclaredOnly
                            | BindingFlags.Instance
                            | BindingFlags.Public);
                    System.Reflection.PropertyInfo[] nonPublicProperties = currentType.GetProperties(BindingFlags.DeclaredOnly
                            | BindingFlags.Instance
                            | BindingFlags.NonPublic);
                    System.Reflection.PropertyInfo[] allProperties 
                            = currentType.GetProperties(BindingFlags.DeclaredOnly 
                                    | BindingFlags.Instance 
                                    | BindingFlags.NonPublic
                                    | BindingFlags.Public);
                    this.CollectProperties(type, isPersistent, ColorComparer.IsSystemType(currentType), allProperties, publicProperties, nonPublicProperties, attributeList,
                            elementList, partList, ref parentReferenceMember);
                    currentType = currentType.BaseType;
                }
                // The lists become arrays before the ShouldSerialize scan because FindMember
                // searches these arrays.
                attributes = this.ToMemberArray(attributeList);
                this.elements = this.ToMemberArray(elementList);
                this.parts = this.ToMemberArray(partList);
                currentType = type;
                while (currentType != null && currentType != typeof(object))
                {
                    System.Reflection.MethodInfo[] methods 
                            = currentType.GetMethods(BindingFlags.Instance 
                                    | BindingFlags.NonPublic
                                     | BindingFlags.Public);
                    foreach (MethodInfo method in methods)
                    {
                        // Accepts methods named ShouldSerializeXxx that return bool and take no
                        // parameters; a method named just ShouldSerialize is skipped.
                        if (method.Name.StartsWith("ShouldSerialize") && method.Name != "ShouldSerialize"
                            && method.ReturnType == typeof(bool) && method.GetParameters().Length == 0)
                        {
                            // Strips the 15-character prefix, so ShouldSerializeWidth gives Width,
                            // and looks that up by serialized name. A member renamed by XmlElement
                            // or XmlAttribute is therefore matched by its new name. Methods
                            // without a matching member are ignored.
                            MemberMetadata member = this.FindMember(method.Name.Substring(15));
                            if (member != null)
                            {
                                member.shouldSerializeMethod = method;
                            }
                        }
                    }
                    currentType = currentType.BaseType;
                }
            }

            /// <summary>
            /// Returns a new empty array for an empty list, and otherwise the list's contents as an
            /// array.
            /// </summary>
            private MemberMetadata[] ToMemberArray(List<MemberMetadata> members)
            {
                if (members.Count == 0)
                {
                    return new MemberMetadata[0];
                }
                return members.ToArray();
            }

            /// <summary>
            /// Reads one member's custom attributes into member, adjusting include and possibly
            /// claiming the type's single parent-reference slot. hasAttributes reports whether any
            /// recognized attribute other than XmlIgnore or TypeConverter was seen, and that is
            /// what lets a read-only property be kept.
            /// </summary>
            private void ApplyMemberAttributes(System.Type ownerType, MemberInfo memberInfo, MemberMetadata member, object[] customAttributes, ref bool include, ref MemberInfo parentMember, out bool hasAttributes)
            {
                // Clears settings such as the attribute flag, default value, reference flags, part
                // names and converter. The collectors reuse one MemberMetadata object for
                // consecutive members until one is included, so old values would otherwise carry
                // over.
                member.isAttribute = false;
                member.namespaceUri = null;
                member.typeSerialization = C1TypeSerializationEnum.Default;
                member.defaultValue = null;
                member.isReference = false;
                member.isReferenceTarget = false;
                member.writeEmpty = false;
                member.skipEmpty = false;
                member.defaultValue = null;
                member.isAttribute = false;
                member.namespaceUri = null;
                member.accessMode = AccessMode.Default;
                member.isRequiredPart = false;
                member.partName = null;
                member.partNamespace = null;
                member.typeConverterMap = null;
                member.converter = null;
                member.hasCustomSerialization = false;
                hasAttributes = false;
                object[] attributeArray = customAttributes;
                for (int index = 0; index < attributeArray.Length; index++)
                {
                    object attribute = attributeArray[index];
                    XmlAttributeAttribute xmlAttribute = attribute as XmlAttributeAttribute;
                    if (xmlAttribute != null)
                    {
                        // An XML attribute holds a single string, so collection and array members
                        // may not be marked as attributes.
                        if (member.isCollection || member.isArray)
                        {
                            throw new Exception(
                                    String.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].",
                                            attribute.GetType().Name, memberInfo.Name, ownerType.Name));
                        }
                        include = true;
                        member.isAttribute = true;
                        member.namespaceUri = xmlAttribute.Namespace;
                        // A null or empty AttributeName keeps the declared member name.
                        if (xmlAttribute.AttributeName != null
                            && xmlAttribute.AttributeName.Length > 0)
                        {
                            member.name = xmlAttribute.AttributeName;
                        }
                        hasAttributes = true;
                        continue;
                    }
                    XmlElementAttribute xmlElement = attribute as XmlElementAttribute;
                    if (xmlElement != null)
                    {
                        include = true;
                        member.isAttribute = false;
                        member.namespaceUri = xmlElement.Namespace;
                        if (xmlElement.ElementName != null
                            && xmlElement.ElementName.Length > 0)
                        {
                            member.name = xmlElement.ElementName;
                        }
                        hasAttributes = true;
                        continue;
                    }
                    // XmlIgnore ends the loop with include false. Later attributes in the array
                    // are never read, and any earlier attribute that set include is overridden.
                    if (attribute is XmlIgnoreAttribute)
                    {
                        include = false;
                        break;
                    }

                    DefaultValueAttribute defaultValueAttribute = attribute as DefaultValueAttribute;
                    if (defaultValueAttribute != null)
                    {
                        member.defaultValue = defaultValueAttribute.Value;
                        hasAttributes = true;
                        continue;
                    }
                    // The member stays in the metadata but is flagged isExcluded, so TryGetValue
                    // never returns a value to write for it.
                    if (attribute is SecondaryMarkerAttribute)
                    {
                        include = true;
                        member.isExcluded = true;
                        hasAttributes = true;
                        continue;
                    }
                    SerializationTypeAttribute serializationType = attribute as SerializationTypeAttribute;
                    if (serializationType != null)
                    {
                        include = true;
                        member.typeSerialization = serializationType.SerializationType;
                        hasAttributes = true;
                        continue;
                    }
                    // SerializationMap is only valid on members that implement ICollection.
                    // IsRequired and IsOptional are stored in writeEmpty and skipEmpty, and
                    // setting both throws.
                    SerializationMapAttribute map = attribute as SerializationMapAttribute;
                    if (map != null)
                    {
                        if (!member.isCollection)
                        {
                            throw new Exception(
                                    String.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].",
                                        attribute.GetType().Name, memberInfo.Name, ownerType.Name));
                        }
                        member.writeEmpty = map.IsRequired;
                        member.skipEmpty = map.IsOptional;
                        if (member.writeEmpty && member.skipEmpty)
                        {
                            throw new Exception(
                                    String.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].",
                                        attribute.GetType().Name, memberInfo.Name, ownerType.Name));
                        }
                        // Registers each mapped type under its name so WriteObject can use that
                        // name for item elements. Names and types are paired by index, so the
                        // types array needs at least as many entries as the names array.
                        if (map.GetMappedNames() != null && map.GetMappedNames().Length != 0)
                        {
                            member.typeConverterMap = new DocumentSerializer.AliasRegistry();
                            for (int mapIndex = 0; mapIndex < map.GetMappedNames().Length; mapIndex++)
                            {
                                member.typeConverterMap.Add(map.GetMappedTypes()[mapIndex], map.GetMappedNames()[mapIndex], 0);
                            }
                        }
                        include = true;
                        hasAttributes = true;
                        continue;
                    }
                    // hasCustomSerialization makes WriteObject skip the type-converter path and
                    // write the value as a structured element.
                    if (attribute is DesignerHiddenMemberAttribute)
                    {
                        member.hasCustomSerialization = true;
                        hasAttributes = true;
                        continue;
                    }
                    // The parent-reference member is never written; it is remembered so
                    // SetParentReference can assign the owner to it. Because parentMember is
                    // shared across fields, properties and base types, a second such member
                    // anywhere in the hierarchy throws.
                    if (attribute is InternalMarkerAttribute)
                    {
                        if (parentMember != null)
                        {
                            throw new Exception(String.Format(
                                "Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute.",
                                ownerType.Name));
                        }
                        parentMember = memberInfo;
                        include = false;
                        hasAttributes = true;
                        continue;
                    }
                    // LegacyMarker and ExtraMarker mark the two ends of an object reference.
                    // isReference writes a ReF_ token in place of the value; isReferenceTarget
                    // writes the value together with a ref id attribute.
                    if (attribute is LegacyMarkerAttribute)
                    {
                        member.isReference = true;
                        include = true;
                        hasAttributes = true;
                        continue;
                    }
                    if (attribute is ExtraMarkerAttribute)
                    {
                        member.isReferenceTarget = true;
                        include = true;
                        hasAttributes = true;
                        continue;
                    }
                    // isTyped makes WriteObject require a converter that can also parse strings.
                    // It also limits structured output to types with a parameterless constructor,
                    // arrays, or TypeSerialization None.
                    if (attribute is DeprecatedMarkerAttribute)
                    {
                        member.isTyped = true;
                        include = true;
                        hasAttributes = true;
                        continue;
                    }
                    if (attribute is HelperMarkerAttribute)
                    {
                        member.isFlat = true;
                        include = true;
                        hasAttributes = true;
                        continue;
                    }

                    // A part name or part namespace sends the member to the parts list, which
                    // WriteMembers writes before the ordinary elements.
                    SerializationPartAttribute part = attribute as SerializationPartAttribute;
                    if (part != null)
                    {
                        member.partName = part.PartName;
                        member.isRequiredPart = part.IsRequired;
                        member.partNamespace = part.PartNamespace;
                        include = true;
                        hasAttributes = true;
                        continue;
                    }
                    if (attribute is OptionalMarkerAttribute)
                    {
                        member.accessMode = AccessMode.Raw;
                        hasAttributes = true;
                        continue;
                    }

                    // The declared converter is created from its type name and kept only when
                    // IsCustomConverter accepts it. If the type cannot be loaded or created,
                    // member.converter stays null and GetConverter falls back to the type-based
                    // choice. This branch changes neither include nor hasAttributes.
                    TypeConverterAttribute converterAttribute;
                    converterAttribute = attribute as System.ComponentModel.TypeConverterAttribute;
                    if (converterAttribute != null)
                    {
                        try
                        {
                            TypeConverter converter = (TypeConverter)Activator.CreateInstance(
                                    Type.GetType(converterAttribute.ConverterTypeName));
                            if (IsCustomConverter(converter))
                            {
                                member.converter = converter;
                            }
                        }
                        catch
                        {
                            member.converter = null;
                        }
                    }
                }

                // After all attributes are read, contradictory combinations are rejected. An XML
                // attribute cannot carry a type setting, be a reference target or sit in a
                // separate part. A member cannot be both reference and target, arrays cannot be
                // references, and value types cannot take part in references at all.
                if (member.isAttribute && member.typeSerialization != C1TypeSerializationEnum.Default)
                {
                    throw new Exception(
                            String.Format(
                                "Property or field [{0}] of type [{1}] is an attribute, it can't has the TypeSerialization.",
                                memberInfo.Name, ownerType.Name));
                }

                if (member.isReference && member.isReferenceTarget)
                {
                    throw new Exception(String.Format(
                            "Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error.",
                            memberInfo.Name, ownerType.Name));
                }

                if (member.isReferenceTarget && member.isAttribute)
                {
                    throw new Exception(String.Format(
                            "Property or field [{0}] of type [{1}] is serialized as attribute it can't has a C1ReferenceDestAttribute attribute.",
                            memberInfo.Name, ownerType.Name));
                }
                if (member.isReference && member.isArray)
                {
                    throw new Exception(String.Format(
                        "Property or field [{0}] of type [{1}] is an array, it can't has the C1ReferenceAttribute attribute.",
                        memberInfo.Name, ownerType.Name));
                }

                if (member.MemberType.IsValueType)
                {
                    if (member.isReference || member.isReferenceTarget)
                    {
                        throw new Exception(String.Format(
                                "Property of field [{0}] of type [{1}] is a value type it can't has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes.",
                                memberInfo.Name, ownerType.Name));
                    }
                }

                if (member.isAttribute)
                {
                    if (!String.IsNullOrEmpty(member.partName))
                    {
                        throw new Exception(String.Format(
                                "Attribute [{0}] of type [{1}] can't be serialized in different part.",
                                memberInfo.Name, ownerType.Name));
                    }
                }
            }
            /// <summary>
            /// Adds each included field to one list. By default a field is included only when it is
            /// public, its declaring type is not a system type and the class is not in opt-in mode;
            /// attributes can then change that.
            /// </summary>
            private void CollectFields(System.Type ownerType, bool isPersistent, bool isSystemType, System.Reflection.FieldInfo[] fields,
                    List<MemberMetadata> attributeList, List<MemberMetadata> elementList, List<MemberMetadata> partList,
                    ref MemberInfo parentMember)
            {
                MemberMetadata member = null;
                foreach (System.Reflection.FieldInfo fieldInfo in fields)
                {
                    // A new MemberMetadata is allocated only after the previous one was stored, so
                    // an excluded field's object is reused for the next field.
                    if (member == null)
                    {
                        member = new MemberMetadata();
                    }
                    bool hasAttributes;
                    hasAttributes = false;
                    bool include = !isSystemType && fieldInfo.IsPublic && !isPersistent;
                    member.field = fieldInfo;
                    member.isCollection = fieldInfo.FieldType.GetInterface("ICollection") != null;
                    member.isArray = fieldInfo.FieldType.IsArray;
                    member.name = fieldInfo.Name;
                    this.ApplyMemberAttributes(ownerType, fieldInfo, member, fieldInfo.GetCustomAttributes(true), ref include,
                            ref parentMember, out hasAttributes);
                    // The attribute flag is checked first, so a member marked as an XML attribute
                    // goes to the attribute list even if it has a part namespace. Otherwise a part
                    // name or part namespace selects the parts list.
                    if (include)
                    {
                        if (member.isAttribute)
                        {
                            attributeList.Add(member);
                        }
                        else if (String.IsNullOrEmpty(member.partName) && String.IsNullOrEmpty(member.partNamespace))
                        {
                            elementList.Add(member);
                        }
                        else
                        {
                            partList.Add(member);
                        }
                        member = null;
                    }
                }
            }

            /// <summary>
            /// Classifies properties the same way as fields, with two extra rules: unreadable
            /// properties are skipped, and an included property is kept only if it is writable or
            /// carried a recognized attribute.
            /// </summary>
            private void CollectProperties(System.Type ownerType, bool isPersistent, bool isSystemType, PropertyInfo[] allProperties,
                    PropertyInfo[] publicProperties, PropertyInfo[] nonPublicProperties, List<MemberMetadata> attributeList,
                    List<MemberMetadata> elementList, List<MemberMetadata> partList, ref MemberInfo parentMember)
            {
                MemberMetadata member = null;
                foreach (System.Reflection.PropertyInfo propertyInfo in allProperties)
                {
                    if (!propertyInfo.CanRead)
                    {
                        continue;
                    }

                    if (member == null)
                    {
                        member = new MemberMetadata();
                    }

                    bool include;
                    include = false;
                    bool hasAttributes = false;
                    if (!isPersistent)
                    {
                        // Reference comparison against publicProperties decides whether the
                        // property is public, which is the default inclusion rule outside opt-in
                        // mode.
                        foreach (System.Reflection.PropertyInfo publicProperty in publicProperties)
                        {
                            if (propertyInfo == publicProperty)
                            {
                                include = true;
                                break;
                            }
                        }
                    }
                    include = include && !isSystemType;

                    member.property = propertyInfo;
                    member.isCollection = propertyInfo.PropertyType.GetInterface("ICollection") != null;
                    member.isArray = propertyInfo.PropertyType.IsArray;
                    member.name = propertyInfo.Name;
                    object[] customAttributes = propertyInfo.GetCustomAttributes(true);
                    this.ApplyMemberAttributes(ownerType, propertyInfo, member, customAttributes, ref include,
                                ref parentMember, out hasAttributes);
                    // Parses as include && (CanWrite | hasAttributes). A public get-only Count
                    // with no attributes is dropped; the same property with XmlElement is kept and
                    // written, even though it cannot be set back.
                    if (!(include && propertyInfo.CanWrite | hasAttributes))
                    {
                        continue;
                    }

                    if (member.isAttribute)
                    {
                        attributeList.Add(member);
                    }
                    else if (String.IsNullOrEmpty(member.partName) && String.IsNullOrEmpty(member.partNamespace))
                    {
                        elementList.Add(member);
                    }
                    else
                    {
                        partList.Add(member);
                    }
                    member = null;
                }
            }

            /// <summary>
            /// Finds a member by serialized name, searching attributes, then elements, then parts,
            /// and returns the first match, or null when nothing matches.
            /// </summary>
            public MemberMetadata FindMember(string name)
            {
                foreach (MemberMetadata propSettings in this.attributes)
                {
                    if (propSettings.name == name)
                    {
                        return propSettings;
                    }
                }
                foreach (MemberMetadata propSettings in this.elements)
                {
                    if (propSettings.name == name)
                    {
                        return propSettings;
                    }
                }
                foreach (MemberMetadata propSettings in this.parts)
                {
                    if (propSettings.name == name)
                    {
                        return propSettings;
                    }
                }
                return null;
            }

            /// <summary>
            /// An aliased type with a string constructor is built from its alias text. Other types
            /// need the parameterless constructor, and a type with neither throws.
            /// </summary>
            public object CreateInstance()
            {
                if (!String.IsNullOrEmpty(alias) && stringConstructor != null)
                {
                    return stringConstructor.Invoke(new object[] { alias });
                }

                if (defaultConstructor == null)
                {
                    throw new Exception("Type has no parameterless constructor.");
                }

                return defaultConstructor.Invoke(null);
            }

            /// <summary>
            /// Assigns parent to the parent-reference member only when that member's type accepts
            /// the parent. With no such member, or an incompatible parent, nothing happens.
            /// </summary>
            public void SetParentReference(object target, object parent)
            {
                if (parentReferenceMember == null)
                {
                    return;
                }

                FieldInfo fieldInfo = parentReferenceMember as FieldInfo;
                if (fieldInfo != null)
                {
                    if (fieldInfo.FieldType.IsInstanceOfType(parent))
                    {
                        fieldInfo.SetValue(target, parent);
                    }
                    return;
                }

                PropertyInfo propertyInfo = parentReferenceMember as PropertyInfo;
                if (propertyInfo != null)
                {
                    if (propertyInfo.PropertyType.IsInstanceOfType(parent))
                    {
                        propertyInfo.SetValue(target, parent, null);
                    }
                }
            }

            public MemberMetadata[] GetAttributes()
            {
                return attributes;
            }

            public MemberMetadata[] GetElements()
            {
                return elements;
            }

            public MemberMetadata[] GetParts()
            {
                return parts;
            }

            /// <summary>
            /// True when ClassOptionsAttribute.IsCached was set; GetTypeName uses it to withhold
            /// converters from the type.
            /// </summary>
            public bool PreserveOrder
            {
                get
                {
                    return preserveOrder;
                }
            }

            public ConstructorInfo GetConstructor()
            {
                return defaultConstructor;
            }

            /// <summary>
            /// Part name from a SerializationPartAttribute on the class, or null when there is
            /// none.
            /// </summary>
            public string TypeNameValue
            {
                get
                {
                    return typeNameValue;
                }
            }
        }

        /// <summary>
        /// Serialization settings for one field or property. Members found by the collectors have
        /// exactly one of field and property set. WriteObject also builds bare instances with
        /// neither, for the root and for collection items.
        /// </summary>
        private class MemberMetadata
        {
            public TypeConverter converter;
            public bool isCollection;
            public bool isArray;
            public bool isAttribute;
            public bool isReference;
            public bool isReferenceTarget;
            public bool writeEmpty;
            public bool skipEmpty;
            public bool isTyped;
            public bool isFlat;
            public bool hasCustomSerialization;
            public string namespaceUri;
            public string name;
            public C1TypeSerializationEnum typeSerialization;
            public object defaultValue;
            public PropertyInfo property;
            public FieldInfo field;
            public MethodInfo shouldSerializeMethod;
            public AccessMode accessMode;
            public string partName;
            public bool isRequiredPart;
            public string partNamespace;
            public DocumentSerializer.AliasRegistry typeConverterMap;
            public bool isExcluded;

            /// <summary>
            /// Decides whether a member is written and fetches its value. Excluded members never
            /// are. A matching ShouldSerializeXxx method decides alone and bypasses every later
            /// check, so it can let null or default values through. Otherwise indexers are skipped,
            /// null is skipped unless a default exists, a value equal to its DefaultValue is
            /// skipped, and empty collections are skipped. For example, with DefaultValue(0) a
            /// value of 0 is omitted, while null with DefaultValue(5) is written as the null
            /// marker.
            /// </summary>
            public bool TryGetValue(object target, out object value)
            {
                value = null;
                if (isExcluded)
                {
                    return false;
                }
                if (shouldSerializeMethod != null)
                {
                    if (!((bool)shouldSerializeMethod.Invoke(target, null)))
                    {
                        return false;
                    }

                    value = GetValue(target);
                    return true;
                }

                if (property != null)
                {
                    if (property.GetIndexParameters().Length != 0)
                    {
                        return false;
                    }
                }

                value = GetValue(target);
                if (defaultValue == null && value == null)
                {
                    return false;
                }

                if (value != null && defaultValue != null
                        && value.Equals(defaultValue))
                {
                    return false;
                }
                ICollection collection = value as ICollection;
                if (collection != null && collection.Count == 0)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// The field takes priority; without one, property is assumed to be set.
            /// </summary>
            public object GetValue(object target)
            {
                if (this.field != null)
                {
                    return this.field.GetValue(target);
                }

                return property.GetValue(target, null);
            }

            public void SetValue(object target, object value)
            {
                if (this.field != null)
                {
                    this.field.SetValue(target, value);
                    return;
                }

                property.SetValue(target, value, null);
            }

            /// <summary>
            /// Accepts every format; the argument does not affect the result.
            /// </summary>
            public bool ShouldWrite(BeldaTorFormatEnum format)
            {
                return true;
            }

            /// <summary>
            /// Fields always report true; properties report whether they have a setter.
            /// </summary>
            public bool IsWritable
            {
                get
                {
                    if (this.field != null)
                    {
                        return true;
                    }

                    return property.CanWrite;
                }
            }

            public System.Type MemberType
            {
                get
                {
                    if (this.field != null)
                    {
                        return this.field.FieldType;
                    }

                    return property.PropertyType;
                }
            }

            public string MemberName
            {
                get
                {
                    if (this.field != null)
                    {
                        return this.field.Name;
                    }

                    return property.Name;
                }
            }
        }

        /// <summary>
        /// Owns either a memory stream, or a file stream together with its path. Dispose closes the
        /// stream and deletes the file. Calling it again is harmless because the stream is nulled
        /// after the first close and delete errors are ignored.
        /// </summary>
        private class TempFileStream : IDisposable
        {
            private Stream stream;
            private string fileName;
            private TempFileStream(MemoryStream stream)
            {
                this.stream = stream;
            }
            private TempFileStream(FileStream stream, string fileName)
            {
                this.stream = stream;
                this.fileName = fileName;
            }

            /// <summary>
            /// The finalizer calls the same Dispose, so an instance that was never disposed still
            /// closes its stream and tries to remove its file when collected.
            /// </summary>
            ~TempFileStream()
            {
                Dispose();
            }
            public void Dispose()
            {
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }
                if (!String.IsNullOrEmpty(fileName))
                {
                    // Delete failures are swallowed so disposal, including from the finalizer,
                    // never throws.
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch
                    {
                    }
                }
            }

            public Stream GetStream()
            {
                return stream;
            }
        }

        private enum AccessMode
        {
            Default,
            Raw
        }

        private enum LayoutMode
        {
            Compact,
            Expanded
        }

        public const WhitespaceHandling DefaultWhitespace = WhitespaceHandling.Significant;
        /// <summary>
        /// Text written in place of a null value, both as an attribute value and as element
        /// content; IsNullMarker compares against the same literal.
        /// </summary>
        private const string NullMarker = "{6A9BA82D-5458-41AD-B81C-15F7E6965F63}";
        private const string RootPartName = "root.xml";
        private const string RootElementName = "root";
        private const string RelationshipsPartName = "_rels/.rels";
        private const string XmlDeclaration = "version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"";
        internal const int MaxBufferSize = 0x100000;
        /// <summary>
        /// Message templates for the serializer log. The deserializing ones combine a node, index
        /// or name with the object description built by DescribeObject.
        /// </summary>
        private static string missingObjectFormat = "Current object: Not available";
        private static string typeOnlyFormat = "Current object: Type: [{0}]";
        private static string objectFormat = "Current object: ToString(): [{0}] Type: [{1}]";
        private static string deserializingNodeFormat = "Deserializing object xml node: [{0}] ({1}).";
        private static string processingAttributeFormat = "Processing attribute [{0}] ({1}).";
        private static string deserializingArrayItemFormat = "Deserializing array item index [{0}] ({1}).";
        private static string deserializingCollectionItemFormat = "Deserializing collection item with index [{0}], current xml node [{1}] ({2}).";
        private static string deserializingPropertyFormat = "Deserializing property [{0}], current xml node [{1}] ({2}).";
        private static string serializingNullMessage = "Serializing NULL.";
        private static string serializingObjectFormat = "Serializing object, ToString(): [{0}], type: [{1}].";
        private static string serializingCollectionItemFormat = "Serializing collection item, index: [{0}].";
        private static string serializingAttributeFormat = "Serializing attribute: [{0}].";
        private static string serializingElementFormat = "Serializing element: [{0}].";
        /// <summary>
        /// Shared converter instance that GetTypeName returns for Color.
        /// </summary>
        internal static ColorTypeConverter ColorConverterInstance = new ColorTypeConverter();
        /// <summary>
        /// Indentation for a serializer built with new; Create sets it to 2.
        /// </summary>
        private int indentation = 4;
        /// <summary>
        /// When true, WriteRoot marks the root as a reference target, so its element carries ref id
        /// 1.
        /// </summary>
        private bool referencesEnabled = true;
        private Formatting formatting;
        private TypeInfoCache typeInfoCache;
        /// <summary>
        /// Last issued reference id. WriteRoot restarts it at 1 for the root, so the first other
        /// object to get an id receives 2.
        /// </summary>
        private long lastReferenceId;
        /// <summary>
        /// Created on the first AddPendingReference call and null until then.
        /// </summary>
        private List<PendingReference> pendingReferences;
        /// <summary>
        /// Stack of context messages, pushed and popped in pairs only while
        /// C1PrintDocument.BuildSerializerLog is set. Entries are not popped when an exception
        /// passes, so at failure the log holds the path to the failing value and WriteRoot passes
        /// it into the SerializeException.
        /// </summary>
        private List<string> serializerLog = new List<string>();
        /// <summary>
        /// Maps each object that has an id to that id. Keys use the objects' own Equals and
        /// GetHashCode, so distinct objects that compare equal share one id.
        /// </summary>
        private Dictionary<object, long> referenceIds;

        public XmlDocumentSerializer()
        {
            typeInfoCache = new TypeInfoCache(this);
        }

        /// <summary>
        /// Describes a reader's current line, column and node name for error messages.
        /// </summary>
        private static string FormatReaderPosition(XmlTextReader reader)
        {
            return String.Format("LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]", reader.LineNumber, reader.LinePosition, reader.Name);
        }
        /// <summary>
        /// Writes one xmlns declaration per qualified name, using as its prefix the name with its
        /// first six characters removed. A null collection writes nothing.
        /// </summary>
        private static void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
        {
            if (namespaces == null)
            {
                return;
            }

            XmlQualifiedName[] names = namespaces.ToArray();
            for (int index = 0; index < names.Length; index++)
            {
                writer.WriteAttributeString("xmlns", names[index].Name.Remove(0, 6), null, names[index].Namespace);
            }
        }
        /// <summary>
        /// Adds a FormatVersion attribute only for IFormatVersioned values that report a non-null
        /// version.
        /// </summary>
        private static void WriteFormatVersion(XmlTextWriter writer, object value)
        {
            IFormatVersioned versioned = value as IFormatVersioned;
            if (versioned == null)
            {
                return;
            }

            FormatVersion version = versioned.GetFormatVersion();
            if (version == null)
            {
                return;
            }

            writer.WriteAttributeString("FormatVersion", version.ToString());
        }
        /// <summary>
        /// Reference tokens are ReF_ followed by the id, so id 7 gives ReF_7.
        /// </summary>
        private static string FormatReference(long referenceId)
        {
            return String.Format("ReF_{0}", referenceId);
        }

        /// <summary>
        /// Reverses FormatReference: ReF_7 gives 7. Text without the prefix returns false and
        /// leaves referenceId unchanged; a non-numeric tail makes Int64.Parse throw.
        /// </summary>
        private static bool TryParseReference(string text, ref long referenceId)
        {
            if (!text.StartsWith("ReF_"))
            {
                return false;
            }
            else
            {
                referenceId = Int64.Parse(text.Substring(4));
                return true;
            }
        }
        private static bool IsNullMarker(string text)
        {
            return text == "{6A9BA82D-5458-41AD-B81C-15F7E6965F63}";
        }
        /// <summary>
        /// Entries are pushed on entering an object or member and popped on leaving, so the log
        /// mirrors the current nesting.
        /// </summary>
        private void PushLog(string message)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            serializerLog.Add(message);
        }
        /// <summary>
        /// Removes the newest entry. This relies on pushes and pops being balanced and on
        /// BuildSerializerLog not changing during a write, because RemoveAt throws on an empty
        /// list.
        /// </summary>
        private void PopLog()
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            serializerLog.RemoveAt(serializerLog.Count - 1);
        }
        private void LogObject(object value)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            if (value == null)
            {
                this.PushLog(serializingNullMessage);
                return;
            }

            this.PushLog(String.Format(serializingObjectFormat, value.ToString(), value.GetType().FullName));
        }
        private void LogCollectionItem(int index)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(serializingCollectionItemFormat, index));
        }
        private void LogAttribute(MemberMetadata member)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(serializingAttributeFormat, member.name));
        }
        private void LogElement(MemberMetadata member)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(serializingElementFormat, member.name));
        }
        /// <summary>
        /// Picks a description by case. With no value and no type it returns the fixed
        /// not-available text; with only a type, that type's name; with a value, its ToString plus
        /// either the given type or its runtime type.
        /// </summary>
        private string DescribeObject(object value, System.Type type)
        {
            if ((value == null) && (type == null))
            {
                return missingObjectFormat;
            }

            if (value == null)
            {
                return String.Format(typeOnlyFormat, type.FullName);
            }

            if (type == null)
            {
                type = value.GetType();
            }

            return String.Format(objectFormat, value.ToString(), type.FullName);
        }
        private void LogDeserializingNode(object value, System.Type type, string nodeName)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(deserializingNodeFormat, nodeName, this.DescribeObject(value, type)));
        }
        /// <summary>
        /// Each deserialization variant formats its own index or name with the object description
        /// and pushes one entry, which the caller is expected to pop.
        /// </summary>
        private void LogDeserializingCollectionItem(object value, System.Type type, string nodeName, int index, string currentNode)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(deserializingCollectionItemFormat, index, currentNode, this.DescribeObject(value, type)));
        }
        private void LogDeserializingArrayItem(object value, System.Type type, string nodeName, int index)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(deserializingArrayItemFormat, index, this.DescribeObject(value, type)));
        }
        private void LogProcessingAttribute(object value, System.Type type, string nodeName, string attributeName)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(processingAttributeFormat, attributeName, this.DescribeObject(value, type)));
        }
        private void LogDeserializingProperty(object value, System.Type type, string nodeName, MemberMetadata member, string currentNode)
        {
            if (!C1PrintDocument.BuildSerializerLog)
            {
                return;
            }

            this.PushLog(String.Format(deserializingPropertyFormat, member.name, currentNode, this.DescribeObject(value, type)));
        }
        /// <summary>
        /// Queues a member of target to receive the object with this id once it is known; the list
        /// is created on first use.
        /// </summary>
        private void AddPendingReference(long referenceId, object target, MemberMetadata member)
        {
            if (pendingReferences == null)
            {
                pendingReferences = new List<PendingReference>();
            }

            pendingReferences.Add(new PendingReference(referenceId, target, member));
        }
        /// <summary>
        /// Queues a list that is to receive the object with this id.
        /// </summary>
        private void AddPendingReference(long referenceId, IList items)
        {
            if (pendingReferences == null)
            {
                pendingReferences = new List<PendingReference>();
            }

            pendingReferences.Add(new PendingReference(referenceId, items));
        }
        /// <summary>
        /// Answers an assembly request only with an assembly already loaded in the AppDomain
        /// raising the event, matched by exact full name. Anything else returns null, leaving the
        /// request unresolved by this handler.
        /// </summary>
        private System.Reflection.Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            foreach (System.Reflection.Assembly assembly in ((System.AppDomain)sender).GetAssemblies())
            {
                if (assembly.FullName == args.Name)
                {
                    return assembly;
                }
            }

            return null;
        }
        /// <summary>
        /// Uses the collection's own append method for an OwnedCollection or a FastList, checked in
        /// that order, and IList.Add for anything else.
        /// </summary>
        private void AddToList(IList list, object item)
        {
            OwnedCollection ownedCollection = list as OwnedCollection;
            if (ownedCollection != null)
            {
                ownedCollection.AppendItem(item);
                return;
            }

            FastList fastList = list as FastList;
            if (fastList != null)
            {
                fastList.AddItem(item);
                return;
            }

            list.Add(item);
        }
        /// <summary>
        /// Text needs xml:space preserve when it starts or ends with a space or contains any
        /// character below 0x20, such as tab, CR or LF. For example, " a" and "a\tb" need it, "a b"
        /// does not, and null or empty text never does.
        /// </summary>
        private bool NeedsPreserveSpace(string text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return false;
            }

            if (text.StartsWith(" ") || text.EndsWith(" "))
            {
                return true;
            }

            string chars = text;
            for (int index = 0; index < chars.Length; index++)
            {
                if (chars[index] < 0x20)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Must run while the element's start tag is still open, before WriteString, because it
        /// adds an attribute.
        /// </summary>
        private void WritePreserveSpace(XmlTextWriter writer, string text)
        {
            if (!this.NeedsPreserveSpace(text))
            {
                return;
            }
            writer.WriteAttributeString("xml:space", "preserve");
        }
        /// <summary>
        /// Writes an object's members inside its already open element. Attributes go first because
        /// they must precede any content; then comes either the object's text content, or its parts
        /// followed by its elements.
        /// </summary>
        private void WriteMembers(XmlTextWriter writer, object value)
        {
            TypeMetadata typeMetadata = typeInfoCache.GetTypeMetadata(value.GetType());
            foreach (MemberMetadata attributeMember in typeMetadata.GetAttributes())
            {
                this.LogAttribute(attributeMember);
                object attributeValue;
                if (attributeMember.ShouldWrite(this.GetFormat()) && attributeMember.TryGetValue(value, out attributeValue))
                {
                    this.WriteAttributeMember(writer, attributeMember, attributeValue);
                }
                this.PopLog();
            }
            // An ITextContent value with non-null text is written as text only, and its parts and
            // elements are skipped. Null text falls through to normal member output.
            ITextContent content = value as ITextContent;
            if (content != null)
            {
                string text = content.GetText();
                if (text != null)
                {
                    this.WritePreserveSpace(writer, text);
                    writer.WriteString(text);
                    return;
                }
            }
            foreach (MemberMetadata partMember in typeMetadata.GetParts())
            {
                this.LogElement(partMember);
                object partValue;
                if (partMember.ShouldWrite(this.GetFormat()) && partMember.TryGetValue(value, out partValue))
                {
                    this.WriteElementMember(writer, partMember, partValue);
                }
                this.PopLog();
            }
            foreach (MemberMetadata elementMember in typeMetadata.GetElements())
            {
                this.LogElement(elementMember);
                object elementValue;
                if (elementMember.ShouldWrite(this.GetFormat()) && elementMember.TryGetValue(value, out elementValue))
                {
                    this.WriteElementMember(writer, elementMember, elementValue);
                }
                this.PopLog();
            }
        }
        /// <summary>
        /// Links a child to its parent through the type's parent-reference member and, for
        /// ITextContent, through SetParent; either step can apply alone.
        /// </summary>
        private void SetParentReference(object target, TypeMetadata typeMetadata, object parent)
        {
            if (typeMetadata != null)
            {
                typeMetadata.SetParentReference(target, parent);
            }

            ITextContent content = target as ITextContent;
            if (content != null)
            {
                content.SetParent(parent);
            }
        }
        /// <summary>
        /// Returns the existing id for an object or issues the next one. The same id is handed out
        /// whether the object is first met as a reference or as a target, so a ReF_ token can be
        /// written before the target element that carries the matching ref attribute.
        /// </summary>
        private long GetReferenceId(object value)
        {
            long referenceId;
            if (referenceIds == null)
            {
                referenceIds = new Dictionary<object, long>();
            }

            if (!referenceIds.TryGetValue(value, out referenceId))
            {
                lastReferenceId++;
                referenceId = lastReferenceId;
                referenceIds.Add(value, referenceId);
            }

            return referenceId;
        }
        /// <summary>
        /// Only the Default setting produces a name: the registered alias if there is one,
        /// otherwise the formatted qualified type name. That name is built with the flag false for
        /// types in C1PrintDocument's assembly and true for all others. Every other setting yields
        /// null.
        /// </summary>
        private string GetTypeAttributeValue(object value, C1TypeSerializationEnum typeSerialization)
        {
            System.Type type = value.GetType();
            string typeName = null;
            if (typeSerialization == C1TypeSerializationEnum.Default)
            {
                AliasInfo aliasInfo = this.GetAliasInfo(type);
                if (aliasInfo == null)
                {
                    if (type.Assembly == typeof(C1PrintDocument).Assembly)
                    {
                        typeName = ColorComparer.FormatTypeName(GetQualifiedTypeName(type, false));
                    }
                    else
                    {
                        typeName = ColorComparer.FormatTypeName(GetQualifiedTypeName(type, true));
                    }
                }
                else
                {
                    typeName = aliasInfo.GetAlias();
                }
            }

            return typeName;
        }
        /// <summary>
        /// Targets write their id as a plain number in a ref attribute, while the referring side
        /// writes the ReF_ token.
        /// </summary>
        private void WriteReferenceId(XmlTextWriter writer, object value, MemberMetadata member)
        {
            if (!member.isReferenceTarget)
            {
                return;
            }
            long referenceId = this.GetReferenceId(value);
            writer.WriteAttributeString("ref", referenceId.ToString());
        }
        /// <summary>
        /// Writes one value under elementName in the first form that applies: null marker, ReF_
        /// reference, type name, single converted string, or structured element. For the first four
        /// forms member.isAttribute chooses attribute or element; the structured form is always an
        /// element.
        /// </summary>
        private void WriteObject(XmlTextWriter writer, object value, string elementName, MemberMetadata member, bool suppressType, XmlSerializerNamespaces namespaces, bool writeFormatVersion)
        {
            this.LogObject(value);
            // member must be non-null here, since its isAttribute flag is read for null values.
            if (value == null)
            {
                if (member.isAttribute)
                {
                    writer.WriteAttributeString(elementName, member.namespaceUri, "{6A9BA82D-5458-41AD-B81C-15F7E6965F63}");
                }
                else
                {
                    writer.WriteStartElement(elementName, member.namespaceUri);
                    writer.WriteString("{6A9BA82D-5458-41AD-B81C-15F7E6965F63}");
                    writer.WriteEndElement();
                }
                this.PopLog();
                return;
            }
            // The referred object is not written here. It only receives an id, which its own
            // target element repeats later in a ref attribute.
            if (member != null && member.isReference)
            {
                string reference = FormatReference(this.GetReferenceId(value));
                if (member.isAttribute)
                {
                    writer.WriteAttributeString(elementName, member.namespaceUri, reference);
                }
                else
                {
                    writer.WriteStartElement(elementName, member.namespaceUri);
                    writer.WriteString(reference);
                    writer.WriteEndElement();
                }
                this.PopLog();
                return;
            }
            // Type values are stored as formatted qualified names, always built with the flag
            // false.
            if (value is System.Type)
            {
                string typeName = ColorComparer.FormatTypeName(GetQualifiedTypeName((System.Type)value, false));
                if (member.isAttribute)
                {
                    writer.WriteAttributeString(elementName, member.namespaceUri, typeName);
                }
                else
                {
                    writer.WriteStartElement(elementName, member.namespaceUri);
                    writer.WriteString(typeName);
                    writer.WriteEndElement();
                }
                this.PopLog();
                return;
            }

            // Converter path, used unless the member asked for custom serialization. A member
            // converter wins over the type's. For isTyped members the converter must also parse
            // strings, so that the value can be read back.
            if (member == null || !member.hasCustomSerialization)
            {
                System.ComponentModel.TypeConverter converter;
                converter = this.GetConverter(value.GetType(), member);
                if (converter != null && converter.CanConvertTo(typeof(string))
                    && (!member.isTyped || converter.CanConvertFrom(typeof(string))))
                {
                    if (!member.isTyped || converter.CanConvertFrom(typeof(string)))
                    {
                        string text = converter.ConvertToString(this, CultureInfo.InvariantCulture, value);
                        // A converter that returns null makes this value write nothing at all.
                        if (text != null)
                        {
                            // Booleans are lowercased, so True becomes true, matching XML boolean
                            // text.
                            if (value.GetType().Equals(typeof(bool)))
                            {
                                text = text.ToLower();
                            }
                            if (member.isAttribute)
                            {
                                writer.WriteAttributeString(elementName, member.namespaceUri, text);
                            }
                            else
                            {
                                // Inside the start tag the order is FormatVersion, type, ref id,
                                // then xml:space, and all of them come before the text.
                                writer.WriteStartElement(elementName, member.namespaceUri);
                                if (writeFormatVersion)
                                {
                                    WriteFormatVersion(writer, value);
                                }
                                if (!suppressType)
                                {
                                    this.WriteTypeAttribute(writer, value, member.typeSerialization);
                                }
                                this.WriteReferenceId(writer, value, member);
                                this.WritePreserveSpace(writer, text);
                                writer.WriteString(text);
                                writer.WriteEndElement();
                            }
                        }
                    }
                    this.ReportItem(value);
                    this.PopLog();
                    return;
                }
            }

            // For a typed member whose type has no parameterless constructor, nothing is written
            // unless TypeSerialization is None or the value is an array.
            if (!member.isTyped || member.typeSerialization == C1TypeSerializationEnum.None
                || typeInfoCache.IsSerializable(value) || value is Array)
            {
                writer.WriteStartElement(elementName, member.namespaceUri);
                if (writeFormatVersion)
                {
                    WriteFormatVersion(writer, value);
                }
                if (namespaces != null)
                {
                    WriteNamespaces(writer, namespaces);
                }
                // Any ICollection value is written as a list of items, even when the member was
                // not flagged as a collection.
                if (member.isCollection || member.isArray || value is ICollection)
                {
                    if (!suppressType)
                    {
                        this.WriteTypeAttribute(writer, value, member.typeSerialization);
                    }
                    this.WriteReferenceId(writer, value, member);
                    ICollection collection = (ICollection)value;
                    MemberMetadata itemMember;
                    // Settings shared by every item. TypeSerialization None means no type
                    // attribute. The map's IsRequired and IsOptional flags, held in writeEmpty and
                    // skipEmpty, become isReference and isReferenceTarget for each item.
                    itemMember = new MemberMetadata();
                    itemMember.defaultValue = null;
                    itemMember.field = null;
                    itemMember.isAttribute = false;
                    itemMember.name = null;
                    itemMember.namespaceUri = null;
                    itemMember.property = null;
                    itemMember.typeSerialization = C1TypeSerializationEnum.None;
                    itemMember.isReference = member.writeEmpty;
                    itemMember.isReferenceTarget = member.skipEmpty;
                    int index = 0;
                    foreach (object item in collection)
                    {
                        this.LogCollectionItem(index);
                        // Type items are written as elements named Type that contain the type
                        // name.
                        if (item is System.Type)
                        {
                            this.WriteObject(writer, item, "Type", itemMember, member.isArray, null, false);
                        }
                        else
                        {
                            // An item's element name is its mapped name when its type is
                            // registered in the SerializationMap, and otherwise its alias or
                            // formatted type name. Since items get no type attribute, this name is
                            // what records each item's type.
                            string itemName = null;
                            if (member.typeConverterMap != null)
                            {
                                itemName = member.typeConverterMap.FindInfo(item.GetType()).GetAlias();
                            }
                            if (itemName == null)
                            {
                                itemName = this.GetTypeAttributeValue(item, C1TypeSerializationEnum.Default);
                            }
                            this.WriteObject(writer, item, itemName, itemMember, member.isArray, null, false);
                        }
                        index++;
                        this.PopLog();
                    }
                }
                else
                {
                    if (!suppressType)
                    {
                        this.WriteTypeAttribute(writer, value, member.typeSerialization);
                    }
                    this.WriteReferenceId(writer, value, member);
                    // A non-collection object recurses through WriteMembers, which calls back into
                    // WriteObject for each member value.
                    this.WriteMembers(writer, value);
                }
                writer.WriteEndElement();
            }

            this.ReportItem(value);
            this.PopLog();
        }
        /// <summary>
        /// A registered alias takes priority over type lookup by name.
        /// </summary>
        private System.Type ResolveType(string typeName)
        {
            System.Type type = this.GetTypeByAlias(typeName);
            if (type != null)
            {
                return type;
            }

            return ColorComparer.FindType(typeName);
        }
        /// <summary>
        /// Only the C1T3 format produces output; for any other format nothing is written to the
        /// stream.
        /// </summary>
        private void WriteDocument(Stream stream, object value, XmlSerializerNamespaces namespaces)
        {
            BeldaTorFormatEnum format = this.GetFormat();
            if (format == BeldaTorFormatEnum.C1T3)
            {
                using (XmlTextWriter writer = this.CreateWriter(stream))
                {
                    writer.WriteStartDocument();
                    this.WriteRoot(writer, value, namespaces);
                    writer.WriteEndDocument();
                    writer.Flush();
                }
            }
        }
        /// <summary>
        /// FileMode.Create replaces an existing file, and the file stream is closed when writing
        /// ends, even on error.
        /// </summary>
        private void WriteDocument(string fileName, object value, XmlSerializerNamespaces namespaces)
        {
            using (System.IO.FileStream stream = new System.IO.FileStream(fileName, FileMode.Create))
            {
                this.WriteDocument(stream, value, namespaces);
            }
        }
        /// <summary>
        /// Formatting and indentation are copied when the writer is created, so changes made
        /// afterwards do not affect it.
        /// </summary>
        private XmlTextWriter CreateWriter(Stream stream)
        {
                            return new XmlTextWriter(new FlushingStreamWriter(stream)) { Formatting = this.Formatting, Indentation = this.Indentation };
        }
        /// <summary>
        /// Runs one write session. The root is registered as reference id 1 before anything else,
        /// so references to the root resolve to 1.
        /// </summary>
        private void WriteRoot(XmlTextWriter writer, object value, XmlSerializerNamespaces namespaces)
        {
            lastReferenceId = 1L;
            referenceIds = new Dictionary<object, long>();
            referenceIds.Add(value, lastReferenceId);

            // The resolve handler is attached only for this write and removed in finally, even
            // when serialization fails.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(this.OnAssemblyResolve);
            try
            {
                MemberMetadata rootMember;
                rootMember = new MemberMetadata();
                rootMember.defaultValue = null;
                rootMember.field = null;
                rootMember.isAttribute = false;
                rootMember.name = null;
                rootMember.namespaceUri = null;
                rootMember.property = null;
                // The root gets no type attribute because its element name carries the type. It is
                // also the only object written with FormatVersion.
                rootMember.typeSerialization = C1TypeSerializationEnum.None;
                rootMember.isReference = false;
                // When ReferencesEnabled is set, WriteReferenceId puts ref=1 on the root element.
                rootMember.isReferenceTarget = referencesEnabled;
                string rootName;
                rootName = this.GetTypeAttributeValue(value, C1TypeSerializationEnum.Default);
                this.WriteObject(writer, value, rootName, rootMember, false, null, true);
            }
            catch (SerializeException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SerializeException(serializerLog, String.Format("Error during serialization:\r\n{0}", ex.Message), ex);
            }
            finally
            {
                // Dropping referenceIds ends the session; the next WriteRoot numbers ids from 1
                // again.
                referenceIds = null;
                System.AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(this.OnAssemblyResolve);
            }
        }
        /// <summary>
        /// Attribute and element members go through the same call; WriteObject reads
        /// member.isAttribute to pick the form.
        /// </summary>
        private void WriteAttributeMember(XmlTextWriter writer, MemberMetadata member, object value)
        {
            this.WriteObject(writer, value, member.name, member, false, null, false);
        }
        private void WriteElementMember(XmlTextWriter writer, MemberMetadata member, object value)
        {
            this.WriteObject(writer, value, member.name, member, false, null, false);
        }
        /// <summary>
        /// A member-level converter from TypeConverterAttribute takes priority; otherwise the
        /// type-based choice from GetTypeName is used.
        /// </summary>
        private System.ComponentModel.TypeConverter GetConverter(System.Type type, MemberMetadata member)
        {
            if (member != null && member.converter != null)
            {
                return member.converter;
            }
            return this.GetTypeName(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void WriteTypeAttribute(XmlTextWriter writer, object value, C1TypeSerializationEnum typeSerialization)
        {
            string typeName;
            if (typeSerialization == C1TypeSerializationEnum.None)
            {
                return;
            }

            typeName = this.GetTypeAttributeValue(value, typeSerialization);
            if (typeName != null)
            {
                writer.WriteAttributeString("type", typeName);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual System.ComponentModel.TypeConverter GetTypeName(System.Type type)
        {
            if (type == typeof(System.Drawing.Color))
            {
                return ColorConverterInstance;
            }

            TypeMetadata typeMetadata = typeInfoCache.GetTypeMetadata(type);
            if (typeMetadata != null && typeMetadata.PreserveOrder)
            {
                return null;
            }

            System.ComponentModel.TypeConverter converter;
            try
            {
                converter = System.ComponentModel.TypeDescriptor.GetConverter(type);
                if (!IsCustomConverter(converter))
                {
                    converter = null;
                }
            }
            catch
            {
                converter = null;
            }
            return converter;
        }
        /// <summary>
        /// Entry point from DocumentSerializer: writes value as a complete XML document to stream,
        /// with no extra namespaces.
        /// </summary>
        protected override void WriteContent(Stream stream, object value)
        {
            this.WriteDocument(stream, value, null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XmlDocumentSerializer Create()
        {
            XmlDocumentSerializer serializer = new XmlDocumentSerializer();
            serializer.Indentation = 2;
            serializer.Formatting = Formatting.Indented;
            return serializer;
        }

        public Formatting Formatting
        {
            get
            {
                return formatting;
            }
            set
            {
                formatting = value;
            }
        }

        public int Indentation
        {
            get
            {
                return indentation;
            }
            set
            {
                indentation = value;
            }
        }

        /// <summary>
        /// Read by WriteRoot when it marks the root as a reference target, so set it before
        /// writing.
        /// </summary>
        public bool ReferencesEnabled
        {
            get
            {
                return referencesEnabled;
            }
            set
            {
                referencesEnabled = value;
            }
        }
        #region ITypeDescriptorContext members

        /// <summary>
        /// The serializer passes itself as context to converters but supplies no container,
        /// instance, property descriptor or services, so converters receive null for each of these.
        /// </summary>
        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                return null;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get
            {
                return null;
            }
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        /// <summary>
        /// Always allows the change.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get
            {
                return null;
            }
        }
        #endregion

        #region IServiceProvider members

        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }
        #endregion

        /// <summary>
        /// Returns this serializer, so code holding an ISerializerSource can reach it.
        /// </summary>
        XmlDocumentSerializer ISerializerSource.Serializer
        {
            get
            {
                return this;
            }
        }
    }
}
