/*
 * Writes an object graph as XML by reflecting over each type's fields and properties. A
 * per-serializer cache builds one TypeInfo per type, which sorts members into XML attributes,
 * child elements and separately named parts, using the serialization attributes found on the
 * members and on the class. The recursive Serialize overload picks one form for each value, in
 * this order: a null marker, a reference id, a type name, a string from a TypeConverter, a
 * collection of child elements, or the object's own members. Reference ids and the log track live
 * in instance fields that the top-level Serialize resets for each run, so one instance should not
 * run two serializations at once. ReferenceLink, CreateInstance, SetParent and TemporaryData hold
 * the state and object setup used when reading the format back.
 */
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.XPath;
using C1.FenleVelClient.Util;
using System.IO;

namespace C1.FenleVelClient.Serialization
{
	/// <summary>
	/// Serializes C1.C1PrintDocument.C1PrintDocument or C1.FenleVelClient.FenleVelClient to an
	/// XML-based format. 
	/// </summary>
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
	internal class Serializer : SerializerBase, IC1SerializeContext
	{
		/// <summary>
		/// Default value of XmlWriter.WhiteSpaceHandling property for serializer.
		/// </summary>
		public const WhitespaceHandling c_DefWhiteSpaceHandling = WhitespaceHandling.Significant;

		/// <summary>
		/// 1,048,576 is 1024 × 1024 bytes.
		/// </summary>
		internal const int c_MaxMemoryWhenDecompress = 1048576;	// 1 Mb

		/// <summary>
		/// Text written in place of a null value, both as attribute text and as element text.
		/// IsNullValue compares against it exactly, so changing it would make markers already
		/// written read back as ordinary strings.
		/// </summary>
		private const string c_strNull = "{6A9BA82D-5458-41AD-B81C-15F7E6965F63}";
		private const string c_strRootPartName = "root.xml";
		private const string c_strRootElementName = "root";
		private const string c_strRelsPartName = "_rels/.rels";
		private const string c_strXmlDeclaration = "version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"";

		/// <summary>
		/// One shared converter instance, returned by GetTypeConverter for Color so that Color
		/// values never go through TypeDescriptor.
		/// </summary>
		internal static ColorTypeConverter s_ColorTypeConverter = new ColorTypeConverter();

		/// <summary>
		/// StreamWriter that the XmlTextWriter wraps. Closing the XML writer disposes this writer,
		/// and the override keeps the caller's stream open.
		/// </summary>
		private class Writer : StreamWriter
		{
			public Writer(Stream stream)
				: base(stream)
			{ }

			protected override void Dispose(bool disposing)
			{
				// Explicit flush is needed because passing false to the base Dispose skips the
				// flush and the stream close that a normal dispose performs. Buffered text is
				// written, and the underlying stream stays open.
				Flush();
				base.Dispose(false);
			}
		}

		/// <summary>
		/// Converts Color to and from text through the Utils color helpers and passes on the
		/// descriptor context. During serialization that context is the Serializer itself.
		/// </summary>
		internal class ColorTypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				Color color;
				Utils.ColorFromString(str, out color, context);
				return color;
			}

			
			#region Convert to string

			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return Utils.ColorToString((Color)o, context);
			}
			#endregion
		}

		/// <summary>
		/// Records a pending reference by id. It targets either a member (Obj plus ObjProperty) or
		/// a list to receive the resolved item. Each constructor fills only the fields for its own
		/// case.
		/// </summary>
		private class ReferenceLink
		{
			public long ReferenceId;
			public object Obj;
			public TypeInfoItem ObjProperty;
			public IList List;

			public ReferenceLink(long referenceId, object obj, TypeInfoItem objProperty)
			{
				ReferenceId = referenceId;
				Obj = obj;
				ObjProperty = objProperty;
			}

			public ReferenceLink(long referenceId, IList list)
			{
				ReferenceId = referenceId;
				List = list;
			}
		}

		/// <summary>
		/// Builds each TypeInfo lazily on first request and keeps it for the serializer's lifetime,
		/// because building one walks every field, property and method in the type's hierarchy.
		/// </summary>
		private class TypeInfoCache
		{
			private Serializer m_owner;
			private Dictionary<Type, TypeInfo> m_cache = new Dictionary<Type, TypeInfo>();

			public TypeInfoCache(Serializer owner)
			{
				m_owner = owner;
			}

			public TypeInfo GetTypeInfo(Type type)
			{
				TypeInfo typeInfo;
				if (m_cache.TryGetValue(type, out typeInfo))
					return typeInfo;

				typeInfo = new TypeInfo(type, m_owner);
				m_cache.Add(type, typeInfo);
				return typeInfo;
			}

			/// <summary>
			/// True when the object's runtime type declares a zero-argument instance constructor of
			/// any visibility. The argument must not be null, since its GetType is called.
			/// </summary>
			public bool HasParameterlessConstructor(object o)
			{
				TypeInfo typeInfo = GetTypeInfo(o.GetType());
				return (typeInfo != null && typeInfo.ConstructorInfo != null);
			}
		}

		/// <summary>
		/// Reflective description of one type: the constructors used to create it, the optional
		/// parent-reference member, and its serializable members split into attributes, elements
		/// and different parts.
		/// </summary>
		private class TypeInfo
		{
			public TypeInfo(Type type, Serializer s)
			{
				// Includes non-public constructors. The result is null when the type has no
				// parameterless instance constructor, and CreateInstance then throws unless the
				// magic-key constructor applies.
				m_decl_ctor = type.GetConstructor(
					BindingFlags.Instance | 
					BindingFlags.Public | 
					BindingFlags.NonPublic,
					null, 
					new Type[]{}, 
					null);

				// Only when the base class supplies a magic key is a constructor taking a single
				// string looked up. CreateInstance prefers that constructor and passes it the key.
				if (s.TryGetMagicKey(type, out m_magicKey))
				{
					m_decl_ctor_with_magic = type.GetConstructor(
					BindingFlags.Instance |
					BindingFlags.Public |
					BindingFlags.NonPublic,
					null,
					new Type[] { typeof(string) },
					null);
				}

				m_defaultSerializationOff = false;
				// Class-level attributes: C1ClassSerializationAttribute can turn off default
				// member selection and the type's TypeConverter, and
				// C1OpenXmlSerializationAttribute supplies the type's part name.
				object[] arr = type.GetCustomAttributes(true);
				foreach (object o in arr)
				{
					C1ClassSerializationAttribute a1 = o as C1ClassSerializationAttribute;
					if (a1 != null)
					{
						m_defaultSerializationOff = a1.DefaultSerializationOff;
						m_ignoreTypeConverter = a1.IgnoreTypeConverter;
					}
					else
					{
						C1OpenXmlSerializationAttribute a2 = o as C1OpenXmlSerializationAttribute;
						if (a2 != null)
							m_partName = a2.PartName;
					}
				}

				List<TypeInfoItem> attributes = new List<TypeInfoItem>();
				List<TypeInfoItem> elements = new List<TypeInfoItem>();
				List<TypeInfoItem> differentParts = new List<TypeInfoItem>();
				
				// Walks from the type up its base chain, stopping before object. DeclaredOnly
				// makes each field appear once, at the level that declares it, and derived members
				// are collected before base members. The C1-derived check is made per level, so
				// members declared on such levels are serialized only through explicit attributes.
				Type t = type;
				while (t != null && t != typeof(object))
				{
					FieldInfo[] fi = t.GetFields(
						BindingFlags.Instance | 
						BindingFlags.Public | 
						BindingFlags.NonPublic | 
						BindingFlags.DeclaredOnly);

					GetItemsFromFieldInfo(type, m_defaultSerializationOff, Utils.IsTypeDerivedFromC1Type(t), fi, attributes, elements, differentParts, ref m_parentReference);
					t = t.BaseType;
				}

				t = type;
				while (t != null && t != typeof(object))
				{
					// properties
					PropertyInfo[] piPublic = t.GetProperties(
						BindingFlags.Public | 
						BindingFlags.Instance | 
						BindingFlags.DeclaredOnly);

					// Public properties are kept apart because only they are candidates by
					// default. piAll is the list that is actually walked.
					PropertyInfo[] piNonPublic = t.GetProperties(
						BindingFlags.Instance | 
						BindingFlags.NonPublic | 
						BindingFlags.DeclaredOnly);

					PropertyInfo[] piAll = t.GetProperties(
						BindingFlags.Public | 
						BindingFlags.Instance | 
						BindingFlags.NonPublic | 
						BindingFlags.DeclaredOnly);

					GetItemsFromPropertyInfo(type, m_defaultSerializationOff, Utils.IsTypeDerivedFromC1Type(t), piAll, piPublic, piNonPublic, attributes, elements, differentParts, ref m_parentReference);
					t = t.BaseType;
				}

				m_attributes = TypeInfo.ConvertInfos(attributes);
				m_elements = TypeInfo.ConvertInfos(elements);
				m_differentParts = TypeInfo.ConvertInfos(differentParts);

				// Parse methods
				t = type;
				// Links ShouldSerializeX methods to members. The suffix is matched against the
				// item's serialized Name, which an XmlElement or XmlAttribute name can change. For
				// example, ShouldSerializeWidth binds only to an item whose Name is "Width". This
				// loop runs after the member lists are final because FindItemByName searches them.
				while (t != null && t != typeof(object))
				{
					const string pref = "ShouldSerialize";
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | 
						BindingFlags.Public | BindingFlags.NonPublic))
					{
						// A method named exactly "ShouldSerialize" has an empty suffix and is
						// skipped.
						if (!mi.Name.StartsWith(pref) || mi.Name == pref)
							continue;
						if (mi.ReturnType != typeof(bool))
							continue;
						if (mi.GetParameters().Length != 0)
							continue;
						TypeInfoItem item = FindItemByName(mi.Name.Substring(pref.Length));
						if (item != null)
							item.ShouldSerializeMethod = mi;
					}
					t = t.BaseType;
				}
			}

			private static TypeInfoItem[] ConvertInfos(List<TypeInfoItem> infos)
			{
				if (infos.Count == 0)
					return new TypeInfoItem[]{};
				return infos.ToArray();
			}

			/// <summary>
			/// Resets every attribute-driven setting on the item, then applies the member's custom
			/// attributes one by one. flag carries the caller's default serialize decision in and
			/// the final decision out. processed reports whether any recognized attribute was
			/// applied, which lets read-only properties be kept. The checks after the loop reject
			/// contradictory combinations by throwing.
			/// </summary>
			private void Update(
				Type type, 
				MemberInfo memberInfo, 
				TypeInfoItem item, 
				object[] attributes, 
				ref bool flag, 
				ref MemberInfo parentReference, 
				ref bool processed)
			{
				item.IsAttribute = false;
				item.Namespace = null;
				item.TypeSerialization = C1TypeSerializationEnum.Default;
				item.DefaultValue = null;
				item.IsReference = false;
				item.IsReferenceDest = false;
				item.IsItemsAreReferences = false;
				item.IsItemsAreReferencesDest = false;
				item.DefaultValue = null;
				item.IsAttribute = false;
				item.Namespace = null;
				item.Formats = BeldaTorFormatsEnum.Both;
				item.AutoPartName = false;
				item.PartName = null;
				item.AutoPartNamePath = null;
				item.Aliases = null;
				item.TypeConverter = null;
				item.IgnoreTypeConverter = false;

				processed = false;
				// XmlIgnoreAttribute sets flag to false and leaves the loop. Attributes after it
				// in the array are not applied, while those before it keep their effect on the
				// item and on processed.
				foreach (object o in attributes)
				{
					XmlAttributeAttribute attr1 = o as XmlAttributeAttribute;
					if (attr1 != null)
					{
						// A member whose type implements ICollection, or is an array, cannot be
						// written as a single XML attribute.
						if (item.IsCollection || item.IsArray)
							throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", o.GetType().Name, memberInfo.Name, type.Name));

						flag = true;
						item.IsAttribute = true;
						item.Namespace = attr1.Namespace;

						if (attr1.AttributeName != null && attr1.AttributeName.Length > 0)
							item.Name = attr1.AttributeName;

						processed = true;
						continue;
					}

					XmlElementAttribute attr2 = o as XmlElementAttribute;
					if (attr2 != null)
					{
						flag = true;
						item.IsAttribute = false;
						item.Namespace = attr2.Namespace;

						if (attr2.ElementName != null && attr2.ElementName.Length > 0)
							item.Name = attr2.ElementName;

						processed = true;
						continue;
					}

					if (o is XmlIgnoreAttribute)
					{
						flag = false;
						break; // No other item
					}

					DefaultValueAttribute attr3 = o as DefaultValueAttribute;
					if (attr3 != null)
					{
						item.DefaultValue = attr3.Value;
						processed = true;
						continue;
					}

					if (o is C1SerializeIgnoreAttribute)
					{
						flag = true;
						item.SerializeIgnore = true;
						processed = true;
						continue;
					}

					C1TypeSerializationAttribute attr5 = o as C1TypeSerializationAttribute;
					if (attr5 != null)
					{
						flag = true;
						item.TypeSerialization = attr5.Type;
						processed = true;
						continue;
					}

					// Allowed only on collections. ItemsAreReferences and ItemsAreReferencesDest
					// exclude each other. Aliases are paired with Types by index, so Types must be
					// at least as long as Aliases.
					C1CollectionSerializationAttribute attrForC1JScript = o as C1CollectionSerializationAttribute;
					if (attrForC1JScript != null)
					{
						if (!item.IsCollection)
							throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", o.GetType().Name, memberInfo.Name, type.Name));

						item.IsItemsAreReferences = attrForC1JScript.ItemsAreReferences;
						item.IsItemsAreReferencesDest = attrForC1JScript.ItemsAreReferencesDest;

						if (item.IsItemsAreReferences && item.IsItemsAreReferencesDest)
							throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", o.GetType().Name, memberInfo.Name, type.Name));

						if (attrForC1JScript.Aliases != null && attrForC1JScript.Aliases.Length > 0)
						{
							item.Aliases = new Aliases();
							for (int i = 0; i < attrForC1JScript.Aliases.Length; i++)
								item.Aliases.RegisterTypeAlias(attrForC1JScript.Types[i], attrForC1JScript.Aliases[i], 0);
						}

						flag = true;
						processed = true;
						continue;
					}

					if (o is C1IgnoreTypeConverterAttribute)
					{
						item.IgnoreTypeConverter = true;
						processed = true;
						continue;
					}
					
					// parentReference is passed by ref through every level of the hierarchy, so at
					// most one such member may exist per type. The member itself is not written
					// (flag false); TypeInfo.SetParent fills it instead.
					if (o is C1ParentReferenceAttribute)
					{
						if (parentReference != null)
							throw new Exception(string.Format("Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute.", type.Name));

						parentReference = memberInfo;
						flag = false;
						processed = true;
						continue;
					}

					if (o is C1ReferenceAttribute)
					{
						item.IsReference = true;
						flag = true;
						processed = true;
						continue;
					}

					if (o is C1ReferenceDestAttribute)
					{
						item.IsReferenceDest = true;
						flag = true;
						processed = true;
						continue;
					}

					if (o is C1CheckSerializableAttribute)
					{
						item.CheckSerializable = true;
						flag = true;
						processed = true;
						continue;
					}

					if (o is C1IgnoreDeserializeErrorAttribute)
					{
						item.IgnoreDeserializeError = true;
						flag = true;
						processed = true;
						continue;
					}

					C1OpenXmlSerializationAttribute attrOpenXml = o as C1OpenXmlSerializationAttribute;
					if (attrOpenXml != null)
					{
						item.PartName = attrOpenXml.PartName;
						item.AutoPartName = attrOpenXml.AutoPartName;
						item.AutoPartNamePath = attrOpenXml.AutoPartNamePath;

						flag = true;
						processed = true;
						continue;
					}

					// Changes Formats without touching flag or the serialize decision.
					if (o is C1C1dOnlySerializableAttribute)
					{
						item.Formats = BeldaTorFormatsEnum.C1d;
						processed = true;
						continue;
					}

					// The converter is resolved by type name and instantiated. If the name cannot
					// be resolved, Type.GetType returns null and CreateInstance throws; that
					// failure, like a converter rejected by IsValidTypeConverter, leaves no
					// item-level converter. This branch sets neither flag nor processed.
					TypeConverterAttribute converterAttribute = o as TypeConverterAttribute;
					if (converterAttribute != null)
					{
						try
						{
							TypeConverter converter = (TypeConverter)Activator.CreateInstance(Type.GetType(converterAttribute.ConverterTypeName));
							if (IsValidTypeConverter(converter))
								item.TypeConverter = converter;
						}
						catch
						{
							item.TypeConverter = null;
						}
					}
				}

				if (item.IsAttribute && item.TypeSerialization != C1TypeSerializationEnum.Default)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] is an attribute, it can't has the TypeSerialization.", memberInfo.Name, type.Name));

				if (item.IsReference && item.IsReferenceDest)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error.", memberInfo.Name, type.Name));

				if (item.IsReferenceDest && item.IsAttribute)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] is serialized as attribute it can't has a C1ReferenceDestAttribute attribute.", memberInfo.Name, type.Name));

				if (item.IsReference && item.IsArray)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] is an array, it can't has the C1ReferenceAttribute attribute.", memberInfo.Name, type.Name));
					
				// Value types have no object identity to share, so reference markers are rejected
				// for them.
				if (item.ItemType.IsValueType)
				{
					if (item.IsReference || item.IsReferenceDest)
						throw new Exception(string.Format("Property of field [{0}] of type [{1}] is a value type it can't has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes.", memberInfo.Name, type.Name));
				}

				if (item.IsAttribute && !string.IsNullOrEmpty(item.PartName))
					throw new Exception(string.Format("Attribute [{0}] of type [{1}] can't be serialized in different part.", memberInfo.Name, type.Name));
			}

			/// <summary>
			/// A field is serialized by default only when it is public, default serialization is
			/// on, and its declaring level is not C1-derived. Attributes can override this. The
			/// TypeInfoItem is reused for the next field until one is stored, so a fresh instance
			/// is created only after an item has been added to a list.
			/// </summary>
			private void GetItemsFromFieldInfo(
				Type type, 
				bool defaultSerializationOff, 
				bool isTypeDerivedFromC1Type, 
				FieldInfo[] fi, 
				List<TypeInfoItem> attributes, 
				List<TypeInfoItem> elements, 
				List<TypeInfoItem> differentParts,
                ref MemberInfo parentReference)
			{
				TypeInfoItem item = null;
				foreach (FieldInfo f in fi)
				{
					if (item == null)
						item = new TypeInfoItem();

					bool correct = false;
					bool serialize = !defaultSerializationOff && 
						f.IsPublic && 
						!isTypeDerivedFromC1Type;

					item.FieldInfo = f;
					item.IsCollection = f.FieldType.GetInterface("ICollection") != null;
					item.IsArray = f.FieldType.IsArray;
					item.Name = f.Name;

					Update(type, f, item, f.GetCustomAttributes(true), ref serialize, ref parentReference, ref correct);
					if (serialize)
					{
						// Placement rule: attributes go to their own list; members with neither
						// PartName nor AutoPartNamePath become ordinary elements; the rest become
						// different parts.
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
			/// Write-only properties are skipped. A property is a default candidate only if it
			/// appears in the public list. It is kept only if it has a setter or at least one
			/// recognized attribute was applied, so a read-only property with, for example, a
			/// DefaultValue attribute is still serialized.
			/// </summary>
			private void GetItemsFromPropertyInfo(
				Type type, 
				bool defaultSerializationOff, 
				bool isTypeDerivedFromC1Type, 
				PropertyInfo[] piAll, 
				PropertyInfo[] piPublic, 
				PropertyInfo[] piNonPublic, 
				List<TypeInfoItem> attributes, 
				List<TypeInfoItem> elements, 
				List<TypeInfoItem> differentParts,
                ref MemberInfo parentReference)
			{
				TypeInfoItem item = null;
				foreach (PropertyInfo p in piAll)
				{
					if (!p.CanRead)
						continue;
					if (item == null)
						item = new TypeInfoItem();

					bool write = false;
					bool serialize = false;

					if (!defaultSerializationOff)
					{
						// PropertyInfo equality against the public list decides whether this
						// property is public.
						foreach (PropertyInfo p1 in piPublic)
						{
							if (p == p1)
							{
								serialize = true;
								break;
							}
						}
					}

					serialize = serialize && !isTypeDerivedFromC1Type;

					item.PropertyInfo = p;
					item.IsCollection = p.PropertyType.GetInterface("ICollection") != null;
					item.IsArray = p.PropertyType.IsArray;
					item.Name = p.Name;

					object[] attributes1 = p.GetCustomAttributes(true);
					Update(type, p, item, attributes1, ref serialize, ref parentReference, ref write);
					if (serialize && (p.CanWrite || write))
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
			/// Searches attributes, then elements, then different parts, and returns the first
			/// exact, case-sensitive match on the serialized Name, or null.
			/// </summary>
			public TypeInfoItem FindItemByName(string name)
			{
				foreach (TypeInfoItem item in m_attributes)
				{
					if (item.Name == name)
						return item;
				}
				foreach (TypeInfoItem item in m_elements)
				{
					if (item.Name == name)
						return item;
				}
				foreach (TypeInfoItem item in m_differentParts)
				{
					if (item.Name == name)
						return item;
				}
				return null;
			}

			/// <summary>
			/// Prefers the string constructor when a non-empty magic key exists and that
			/// constructor was found. Otherwise it uses the parameterless constructor and throws if
			/// there is none.
			/// </summary>
			public object CreateInstance()
			{
				if (!string.IsNullOrEmpty(m_magicKey) && m_decl_ctor_with_magic != null)
				{
					return m_decl_ctor_with_magic.Invoke(new object[] { m_magicKey });
				}
				if (m_decl_ctor == null)
				{
					throw new Exception("Type has no parameterless constructor.");
				}

				return m_decl_ctor.Invoke(null);
			}

			/// <summary>
			/// Assigns the parent only when the parent's runtime type fits the member's declared
			/// type. Otherwise, or when the type has no parent-reference member, nothing happens.
			/// </summary>
			public void SetParent(object obj, object parent)
			{
				if (m_parentReference == null)
					return;

				FieldInfo fi = m_parentReference as FieldInfo;
				if (fi != null)
				{
					if (fi.FieldType.IsInstanceOfType(parent))
					{
						fi.SetValue(obj, parent);
						return;
					}
				}
				else
				{
					PropertyInfo pi = m_parentReference as PropertyInfo;
					if (pi != null && pi.PropertyType.IsInstanceOfType(parent))
					{
						pi.SetValue(obj, parent, null);
					}
				}
			}

			public TypeInfoItem[] Attributes { get { return m_attributes; } }
			public TypeInfoItem[] Elements { get { return m_elements; } }
			public TypeInfoItem[] DifferentParts { get { return m_differentParts; } }
			public bool IgnoreTypeConverter { get { return m_ignoreTypeConverter; } }
			public ConstructorInfo ConstructorInfo { get { return m_decl_ctor; } }
			public string PartName { get { return m_partName; } }

			private TypeInfoItem[] m_attributes;
			private TypeInfoItem[] m_elements;
			private TypeInfoItem[] m_differentParts;

			private ConstructorInfo m_decl_ctor = null;
			private ConstructorInfo m_decl_ctor_with_magic = null;
			private MemberInfo m_parentReference = null;
			private bool m_defaultSerializationOff = false;
			private bool m_ignoreTypeConverter = false;
			private string m_partName;
			private string m_magicKey;
		}

		/// <summary>
		/// Describes one serializable member. Items built from fields or properties have exactly
		/// one of FieldInfo and PropertyInfo set. The root and collection-child items built in
		/// Serialize have neither, and only their flags and names are read.
		/// </summary>
		private class TypeInfoItem
		{
			public object GetValue(object obj)
			{
				if (FieldInfo != null)
					return FieldInfo.GetValue(obj);
				return PropertyInfo.GetValue(obj, null);
			}

			public void SetValue(object obj, object propValue)
			{
				if (FieldInfo != null)
					FieldInfo.SetValue(obj, propValue);
				else
					PropertyInfo.SetValue(obj, propValue, null);
			}

			/// <summary>
			/// Returns bool indicating whether the serialization is needed for a specified document object.
			/// </summary>
			/// <param name="obj">Object to serialize.</param>
			/// <param name="propValue">Typed object containing a value of a property for serialization, or null.</param>
			/// <returns>Returns true if serialization is needed, false otherwise.</returns>
			public bool IsSerializationNeeded(object obj, out object propValue)
			{
				// Checks run in order: explicit ignore; then a ShouldSerialize method, which
				// decides alone and can let a null value through to be written as the null marker;
				// then indexers, which are never written; then default and emptiness checks.
				// Example: an int member with DefaultValue 0 and value 0 matches through Equals
				// and is skipped. A null value whose default is non-null passes every check and is
				// written as the null marker.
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
				
				// indexer
				if (PropertyInfo != null && PropertyInfo.GetIndexParameters().Length > 0)
					return false;

				propValue = GetValue(obj);

				if (DefaultValue == null && propValue == null)
					return false;

				if (propValue != null && DefaultValue != null &&
					propValue.Equals(DefaultValue))
					return false;

				// An empty collection is skipped as well, so zero items and no value produce the
				// same output.
				ICollection coll = propValue as ICollection;
				if (coll != null && coll.Count == 0)
					return false;

				return true;
			}

			public bool IsSerializable(BeldaTorFormatEnum format)
			{
				return true;
			}

			public bool CanWrite
			{ 
				// Fields are always settable. A property depends on having a setter.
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
			public bool IgnoreTypeConverter;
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
			public Aliases Aliases;
			public bool SerializeIgnore;
		}

		private enum BeldaTorFormatsEnum
		{
			Both = 0,
			C1d = 1,
		}

		private enum DeserializeResult
		{
			Success = 0,
			UnknownElement = 1,
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public static Serializer CreateFormattedSerializer()
		{
			Serializer serializer = new Serializer();
			serializer.Indentation = 2;
			serializer.Formatting = Formatting.Indented;
			return serializer;
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public Serializer()
		{
			m_typeInfoCache = new TypeInfoCache(this);
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public Formatting Formatting
		{
			get { return m_formatting; }
			set { m_formatting = value; }
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public int Indentation
		{
			get { return m_indentation; }
			set { m_indentation = value; }
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		public bool SerializeRefAttrForRoot
		{
			get { return m_serializeRefAttrForRoot; }
			set { m_serializeRefAttrForRoot = value; }
		}

		private Formatting m_formatting;
		private int m_indentation = 4;
		/// <summary>
		/// When true, the root element receives a "ref" attribute carrying id 1.
		/// </summary>
		private bool m_serializeRefAttrForRoot = true;
		private TypeInfoCache m_typeInfoCache;
		/// <summary>
		/// Counter for reference ids. It is reset to 1 for the root at the start of each top-level
		/// Serialize, and each newly seen object takes the next number.
		/// </summary>
		private long m_referenceId;
		private List<ReferenceLink> m_referenceLinks;
		/// <summary>
		/// Maps each object already given an id to that id. The dictionary uses the objects' Equals
		/// and GetHashCode, so two distinct objects that compare equal share one id.
		/// </summary>
		private Dictionary<object, long> m_serializeMap;
		/// <summary>
		/// Stack of log messages describing the current path through the graph. It is filled only
		/// when C1PrintDocument.BuildSerializerLog is set, and is handed to SerializeException on
		/// failure.
		/// </summary>
		private List<string> m_trackList = new List<string>();

		private static string s_strErrorNotAvail = "Current object: Not available";

		private static string s_strErrorType = "Current object: Type: [{0}]";

		private static string s_strErrorAndType = "Current object: ToString(): [{0}] Type: [{1}]";

		private static string GetReaderPosition(XmlTextReader reader)
		{
			return string.Format("LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]", reader.LineNumber, reader.LinePosition, reader.Name);
		}

		/// <summary>
		/// Writes one xmlns declaration per namespace. Remove(0, 6) drops the first six characters
		/// of each qualified name before using it as the prefix, and throws if a name is shorter
		/// than that.
		/// </summary>
		private static void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces)
		{
			if (namespaces == null)
				return;

			XmlQualifiedName[] names = namespaces.ToArray();
			for (int i = 0; i < names.Length; i++)
				writer.WriteAttributeString("xmlns", names[i].Name.Remove(0, 6), null, names[i].Namespace);
		}

		/// <summary>
		/// Adds FormatVersion only for objects that provide a non-null version. Only the root call
		/// requests this.
		/// </summary>
		private static void WriteRootAttribute(XmlTextWriter writer, object o)
		{
			IC1FormatVersionProvider provider = o as IC1FormatVersionProvider;
			if (provider == null)
				return;

			C1FormatVersion version = provider.GetFormatVersion();
			if (version == null)
				return;

			writer.WriteAttributeString("FormatVersion", version.ToString());
		}

		/// <summary>
		/// Value form of a reference, for example id 7 becomes "ReF_7". GenerateReference writes
		/// the bare id "7" in the destination's "ref" attribute instead.
		/// </summary>
		private static string FormatReference(long referenceId)
		{
			return string.Format("ReF_{0}", referenceId);
		}

		/// <summary>
		/// The prefix check is case-sensitive. After "ReF_", long.Parse throws on anything that is
		/// not a whole number, and referenceId stays unchanged when the prefix is absent.
		/// </summary>
		private static bool TryParseReference(string value, ref long referenceId)
		{
			if (value.StartsWith("ReF_"))
			{
				referenceId = long.Parse(value.Substring(4));
				return true;
			}
			return false;
		}

		private static bool IsNullValue(string value)
		{
			return value == c_strNull;
		}

		/// <summary>
		/// Each Log call during serialization is paired with an UndoLog when that step ends, so the
		/// list holds only the chain of objects and members currently being written.
		/// </summary>
		private void Log(string track)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				m_trackList.Add(track);
			}
		}

		private void UndoLog()
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				m_trackList.RemoveAt(m_trackList.Count - 1);
			}
		}

		private void LogObj(object o)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				if (o == null)
				{
					Log(s_strLogObjectNull);
					return;
				}
				
				Log(string.Format(s_strLogObject, o.ToString(), o.GetType().FullName));
			}
		}

		private void LogCollectionIndex(int index)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogCollectionIndex, index));
			}
		}

		private void LogAttribute(TypeInfoItem item)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogAttribute, item.Name));
			}
		}

		private void LogElement(TypeInfoItem item)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogElement, item.Name));
			}
		}

		/// <summary>
		/// Describes the object for log messages. It falls back to the declared type when the
		/// object is null and to the runtime type when no type is given.
		/// </summary>
		private string CurrentObject(object o, Type type)
		{
			if (o == null && type == null)
				return s_strErrorNotAvail;

			if (o == null)
				return string.Format(s_strErrorType, type.FullName);

			if (type == null)
				type = o.GetType();

			return string.Format(s_strErrorAndType, o.ToString(), type.FullName);
		}

		private void LogStartDeserializeObjectNode(object obj, Type declType, string baseName)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogParseObjectXmlNode, baseName, CurrentObject(obj, declType)));
			}
		}

		private void LogStartDeserializeCollectionItemNode(object obj, Type declType, string baseName, int index, string nodeName)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogParseCollectionArray, index, nodeName, CurrentObject(obj, declType)));
			}
		}

		private void LogStartDeserializeArrayItemNode(object obj, Type declType, string baseName, int index)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogPareseArray, index, CurrentObject(obj, declType)));
			}
		}

		private void LogStartDeserializeAttribute(object obj, Type declType, string baseName, string attrName)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogParseAttribute, attrName, CurrentObject(obj, declType)));
			}
		}

		private void LogStartDeserializeProperty(object obj, Type declType, string baseName, TypeInfoItem property, string nodeName)
		{
			if (C1PrintDocument.BuildSerializerLog)
			{
				Log(string.Format(s_strLogParseProperty, property.Name, nodeName, CurrentObject(obj, declType)));
			}
		}

		private static string s_strLogParseObjectXmlNode = "Deserializing object xml node: [{0}] ({1}).";

		private static string s_strLogParseAttribute = "Processing attribute [{0}] ({1}).";

		private static string s_strLogPareseArray = "Deserializing array item index [{0}] ({1}).";

		private static string s_strLogParseCollectionArray = "Deserializing collection item with index [{0}], current xml node [{1}] ({2}).";

		private static string s_strLogParseProperty = "Deserializing property [{0}], current xml node [{1}] ({2}).";

		private static string s_strLogObjectNull = "Serializing NULL.";

		private static string s_strLogObject = "Serializing object, ToString(): [{0}], type: [{1}].";

		private static string s_strLogCollectionIndex = "Serializing collection item, index: [{0}].";

		private static string s_strLogAttribute = "Serializing attribute: [{0}].";

		private static string s_strLogElement = "Serializing element: [{0}].";

		/// <summary>
		/// Creates the link list lazily on first use, so m_referenceLinks stays null while no links
		/// exist.
		/// </summary>
		private void AddReferenceLink(long referenceId, object obj, TypeInfoItem objProperty)
		{
			if (m_referenceLinks == null)
				m_referenceLinks = new List<ReferenceLink>();
			m_referenceLinks.Add(new ReferenceLink(referenceId, obj, objProperty));
		}

		private void AddReferenceLink(long referenceId, IList list)
		{
			if (m_referenceLinks == null)
				m_referenceLinks = new List<ReferenceLink>();
			m_referenceLinks.Add(new ReferenceLink(referenceId, list));
		}

		/// <summary>
		/// Owned collections and FastList get their dedicated deserialization add method. Any other
		/// IList uses plain Add.
		/// </summary>
		private void AddItemWhenDeserialize(IList list, object item)
		{
			OwnedCollection ownedCollection = list as OwnedCollection;
			if (ownedCollection != null)
			{
				ownedCollection.AddWhenDeserialize(item);
				return;
			}

			FastList fastList = list as FastList;
			if (fastList != null)
			{
				fastList.AddWhenDeserialize(item);
				return;
			}

			list.Add(item);
		}

		/// <summary>
		/// True for text with a leading or trailing space or any character below U+0020, such as a
		/// tab or newline. For example, " a" returns true, "a b" returns false, and null or empty
		/// returns false.
		/// </summary>
		private bool NeedsPreserveSpace(string text)
		{
			if (string.IsNullOrEmpty(text))
				return false;

			if (text.StartsWith(" ") || text.EndsWith(" "))
				return true;

			foreach (char c in text)
			{
				if (c < ' ')
					return true;
			}
			return false;
		}

		/// <summary>
		/// Must run before WriteString, because XML attributes have to be written before the
		/// element's content. xml:space="preserve" tells readers to keep the whitespace as written.
		/// </summary>
		private void WriteTextXMLWithCheckForWhiteSpace(XmlTextWriter writer, string text)
		{
			if (!NeedsPreserveSpace(text))
				return;

			writer.WriteAttributeString("xml:space", "preserve");
		}

		/// <summary>
		/// An alias registered on the base class wins. Otherwise the text is handed to
		/// Utils.FindType as a type name.
		/// </summary>
		private Type FindTypeByAlias(string alias)
		{
			Type type = GetTypeByAlias(alias);
			if (type != null)
				return type;
			return Utils.FindType(alias);
		}
		
		#region Serialization

		/// <summary>
		/// Serializes the specified object and writes the XML document to a stream.
		/// </summary>
		/// <param name="stream">The Stream to which you want to write.</param>
		/// <param name="o">The object you want to serialize.</param>
		/// <param name="namespaces">An instance of the XmlSerializerNamespaces that contains namespaces and prefixes for the generated XML document.</param>
		private void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces)
		{
			BeldaTorFormatEnum format = this.Format;
			
			// Only the C1d format is produced here. For any other format the method returns
			// without writing anything to the stream.
			if (format != BeldaTorFormatEnum.C1d)
				return;

			// Disposing the XML writer disposes the inner Writer, which flushes but leaves the
			// caller's stream open.
			using (XmlTextWriter writer = GetXmlTextWriter(stream))
			{
				writer.WriteStartDocument();
				Serialize(writer, o, namespaces);
				writer.WriteEndDocument();
				writer.Flush();
			}
		}

		/// <summary>
		/// Serializes the specified object and writes the XML document to a file.
		/// </summary>
		/// <param name="filename">The name of the file to which to write.</param>
		/// <param name="o">The object you want to serialize.</param>
		/// <param name="namespaces">An instance of the XmlSerializerNamespaces that contains namespaces and prefixes for the generated XML document.</param>
		private void Serialize(string filename, Object o, XmlSerializerNamespaces namespaces)
		{
			// FileMode.Create truncates an existing file or creates a new one.
			using (FileStream stream = new FileStream(filename, FileMode.Create))
			{
				this.Serialize(stream, o, namespaces);
			}
		}

		/// <summary>
		/// Creates xml text writer around specified stream.
		/// </summary>
		/// <param name="stream">The Stream to which you want to write.</param>
		/// <returns>Xml text writer.</returns>
		private XmlTextWriter GetXmlTextWriter(Stream stream)
		{
			XmlTextWriter xtw = new XmlTextWriter(new Writer(stream));
			xtw.Formatting = this.Formatting;
			xtw.Indentation = this.Indentation;
			return xtw;
		}

		/// <summary>
		/// Serializes the specified object and writes XML document to a file using an XmlWriter.
		/// </summary>
		/// <param name="writer">The XmlWriter used to write document</param>
		/// <param name="o">The object you want to serialize.</param>
		/// <param name="namespaces">An instance of the XmlSerializerNamespaces that contains namespaces and prefixes for the generated XML document.</param>
		private void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces)
		{
			// The root object always receives id 1, so a root marked as reference destination
			// writes ref="1", and later objects are numbered from 2.
			m_referenceId = 1;
			m_serializeMap = new Dictionary<object, long>();
			m_serializeMap.Add(o, m_referenceId);

			// While serializing, assembly-load requests are satisfied from assemblies already
			// loaded in the domain.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnResolveAssembly);
			try
			{
				TypeInfoItem item = new TypeInfoItem();
				item.DefaultValue = null;
				item.FieldInfo = null;
				item.IsAttribute = false;
				item.Name = null;
				item.Namespace = null;
				item.PropertyInfo = null;
				// None means the root element carries no "type" attribute; the element name itself
				// is the root's type alias.
				item.TypeSerialization = C1TypeSerializationEnum.None;
				item.IsReference = false;
				item.IsReferenceDest = m_serializeRefAttrForRoot;

				string alias = GetAlias(o, C1TypeSerializationEnum.Default);
				Serialize(writer, o, alias, item, false, null, true);
			}
			catch (SerializeException)
			{
				// Already-wrapped errors pass through unchanged. Any other exception is wrapped
				// together with the current log track.
				throw;
			}
			catch (Exception e)
			{
				throw new SerializeException(m_trackList, string.Format("Error during serialization:\r\n{0}", e.Message), e);
			}
			finally
			{
				m_serializeMap = null;

				// A new delegate instance can remove the handler because delegates compare equal
				// when their target and method match.
				AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(OnResolveAssembly);
			}
		}

		private void Serialize(XmlTextWriter writer, TypeInfoItem item, object o)
		{
			Serialize(writer, o, item.Name, item, false, null, false);
		}

		private void SerializeAttribute(XmlTextWriter writer, TypeInfoItem item, object propValue)
		{
			Serialize(writer, propValue, item.Name, item, false, null, false);
		}

		private TypeConverter GetTypeConverter(Type type, TypeInfoItem item)
		{
			// A converter declared on the member itself takes precedence over the one found for
			// the value's type.
			if (item != null && item.TypeConverter != null)
				return item.TypeConverter;
			return GetTypeConverter(type);
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void SerializeTypeName(XmlTextWriter writer, object o, C1TypeSerializationEnum typeSerialization)
		{
			// None writes nothing. Default writes the alias. Any other mode makes GetAlias return
			// null, so no attribute is written either.
			if (typeSerialization == C1TypeSerializationEnum.None)
				return;

			string alias = GetAlias(o, typeSerialization);
			if (alias != null)
				writer.WriteAttributeString("type", alias);
		}

		[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual TypeConverter GetTypeConverter(Type type)
		{
			// Color always uses the shared converter, even on types marked to ignore converters.
			// Other types return null when their class ignores converters, when TypeDescriptor
			// fails, or when IsValidTypeConverter rejects the converter.
			if (type == typeof(Color))
				return s_ColorTypeConverter;

			TypeInfo typeInfo = m_typeInfoCache.GetTypeInfo(type);
			if (typeInfo != null && typeInfo.IgnoreTypeConverter)
				return null;

			TypeConverter converter;
			try
			{
				converter = TypeDescriptor.GetConverter(type);
				if (!IsValidTypeConverter(converter))
					converter = null;
			}
			catch
			{
				converter = null;
			}
			return converter;
		}

		private Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
		{
			// Matches by exact full name against assemblies already loaded in the domain.
			// Returning null lets resolution fail as usual.
			foreach (Assembly asm in ((AppDomain)sender).GetAssemblies())
			{
				if (asm.FullName == args.Name)
					return asm;
			}
			return null;
		}

		/// <summary>
		/// Serializes attributes, text, different parts and elements of an object.
		/// </summary>
		/// <param name="writer">Xml writer to which to write serialized data.</param>
		/// <param name="o">Object you want to serialize.</param>
		private void SerializeContent(XmlTextWriter writer, object o)
		{
			TypeInfo typeInfo = m_typeInfoCache.GetTypeInfo(o.GetType());

			// Attributes are written first because the XML writer needs them before any child
			// content.
			foreach (TypeInfoItem item in typeInfo.Attributes)
			{
				LogAttribute(item);
				object propValue;

				if (item.IsSerializable(this.Format) && item.IsSerializationNeeded(o, out propValue))
				{
					SerializeAttribute(writer, item, propValue);
				}
				UndoLog();
			}

			IC1SerializableObject ser = o as IC1SerializableObject;
			if (ser != null)
			{
				// Non-null Text makes the object a text-only element: the text is written and the
				// method returns, so different parts and ordinary elements are never written for
				// it.
				string text = ser.Text;
				if (text != null)
				{
					WriteTextXMLWithCheckForWhiteSpace(writer, text);
					writer.WriteString(text);
					return;
				}
			}

			// Different parts are written before ordinary elements. Each member is wrapped in a
			// Log/UndoLog pair, whether or not it is written.
			foreach (TypeInfoItem item in typeInfo.DifferentParts)
			{
				LogElement(item);
				object propValue;

				if (item.IsSerializable(this.Format) && item.IsSerializationNeeded(o, out propValue))
				{
					Serialize(writer, item, propValue);
				}
				UndoLog();
			}

			foreach (TypeInfoItem item in typeInfo.Elements)
			{
				LogElement(item);
				object propValue;

				if (item.IsSerializable(this.Format) && item.IsSerializationNeeded(o, out propValue))
				{
					Serialize(writer, item, propValue);
				}
				UndoLog();
			}
		}

		/// <summary>
		/// Sets the reflected parent member, if any, and also notifies objects that implement
		/// IC1SerializableObject.
		/// </summary>
		private void SetParent(object obj, TypeInfo typeInfo, object parent)
		{
			if (typeInfo != null)
				typeInfo.SetParent(obj, parent);

			IC1SerializableObject ser = obj as IC1SerializableObject;
			if (ser != null)
				ser.SetParent(parent);
		}

		/// <summary>
		/// Returns the same id every time for the same object and assigns the next counter value to
		/// a new one. For example, after the root's 1, the first new object gets 2. If the map is
		/// missing outside a top-level run, a fresh map is created and the counter continues from
		/// its current value.
		/// </summary>
		private long GetReferenceIdForSerialization(object o)
		{
			long retVal;
			if (m_serializeMap == null)
			{
				m_referenceId += 1;
				retVal = m_referenceId;
				m_serializeMap = new Dictionary<object, long>();
				m_serializeMap.Add(o, retVal);
			}
			else
			{
				if (!m_serializeMap.TryGetValue(o, out retVal))
				{
					m_referenceId += 1;
					retVal = m_referenceId;
					m_serializeMap.Add(o, retVal);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Gets the alias of the type of an object.
		/// </summary>
		/// <param name="o">Object whose type alias is needed.</param>
		/// <param name="typeSerialization">Type serialization mode.</param>
		/// <returns>String alias of type of object.</returns>
		private string GetAlias(object o, C1TypeSerializationEnum typeSerialization)
		{
			Type type = o.GetType();
			string alias = null;

			if (typeSerialization == C1TypeSerializationEnum.Default)
			{
				// A registered alias wins. Otherwise the encoded type name is used, in its short
				// form for types from the C1PrintDocument assembly and in the form
				// GetTypeName(type, true) produces for all other types.
				TypeAlias typeAlias = base.GetAliasByType(type);
				if (typeAlias == null)
				{
					if (type.Assembly == typeof(C1PrintDocument).Assembly)
						alias = Utils.EncodeTypeName(GetTypeName(type, false));
					else
						alias = Utils.EncodeTypeName(GetTypeName(type, true));
				}
				else
				{
					alias = typeAlias.Alias;
				}
			}

			return alias;
		}

		private void GenerateReference(
			XmlTextWriter writer, 
			object o, 
			TypeInfoItem item)
		{
			// Only reference destinations get the "ref" attribute. It carries the same id that
			// referencing members write as "ReF_n".
			if (!item.IsReferenceDest)
				return;
			
			long referenceId = GetReferenceIdForSerialization(o);
			writer.WriteAttributeString("ref", referenceId.ToString());
		}

		/// <summary>
		/// Serializes an object and writes it using the given XmlWriter.
		/// </summary>
		/// <param name="writer">The XmlWriter you want to serialize to.</param>
		/// <param name="o">The object you want to serialize.</param>
		/// <param name="name">Name of current serialized member.</param>
		/// <param name="item">Information about member to serialize.</param>
		/// <param name="namespaces">An instance of the XmlSerializerNamespaces that contains namespaces and prefixes for the generated XML document.</param>
		private void Serialize(XmlTextWriter writer, object o, string name, TypeInfoItem item, bool declaredTypeWasSerialized, XmlSerializerNamespaces namespaces, bool writeRootAttributeIfNeed)
		{
			// Cases are tried in order: null, reference, Type, string via converter, skip when it
			// cannot be written, collection, and finally the object's own members. Each case ends
			// with UndoLog, balancing the LogObj here.
			LogObj(o);

			if (o == null)
			{
				// this one is necessary to serialize empty string as attribute,
				// because empty attribute means attribute is not here (so it has
				// default value)
				if (item.IsAttribute)
					writer.WriteAttributeString(name, item.Namespace, c_strNull);
				else
				{
					writer.WriteStartElement(name, item.Namespace);
					writer.WriteString(c_strNull);
					writer.WriteEndElement();
				}

				UndoLog();
				return;
			}

			// A referencing member writes only "ReF_n" and none of the object's content. The id is
			// assigned on first encounter, whether that is here or at the destination, so either
			// may be written first and they still match.
			if (item != null && item.IsReference)
			{
				string reference = FormatReference(GetReferenceIdForSerialization(o));
				
				if (item.IsAttribute)
				{
					writer.WriteAttributeString(name, item.Namespace, reference);
				}
				else
				{
					writer.WriteStartElement(name, item.Namespace);
					writer.WriteString(reference);
					writer.WriteEndElement();
				}
				UndoLog();
				return;
			}

			// Type values are always written by their encoded short type name, whatever assembly
			// they come from.
			Type realValueType = o as Type;
			if (realValueType != null)
			{
				string alias = Utils.EncodeTypeName(GetTypeName(realValueType, false));
				
				if (item.IsAttribute)
					writer.WriteAttributeString(name, item.Namespace, alias);
				else
				{
					writer.WriteStartElement(name, item.Namespace);
					writer.WriteString(alias);
					writer.WriteEndElement();
				}
				UndoLog();
				return;
			}

			if (item == null || item.IgnoreTypeConverter == false)
			{
				TypeConverter converter = GetTypeConverter(o.GetType(), item);
				if (converter != null && converter.CanConvertTo(typeof(string)))
				{
					// With CheckSerializable set, the value is written only if the converter can
					// also read the string back. Otherwise nothing is written, but progress is
					// still reported.
					if (!item.CheckSerializable ||
						converter.CanConvertFrom(typeof(string)))
					{
						string val = converter.ConvertToString(
							this,
							System.Globalization.CultureInfo.InvariantCulture,
							o);

						if (val != null)
						{
							// Lowercases booleans, so "True" becomes "true", the XML boolean
							// spelling.
							if (o.GetType().Equals(typeof(bool)))
								val = val.ToLower();
							
							if (item.IsAttribute)
								writer.WriteAttributeString(name, item.Namespace, val);
							else
							{
								writer.WriteStartElement(name, item.Namespace);

								if (writeRootAttributeIfNeed)
									WriteRootAttribute(writer, o);

								if (!declaredTypeWasSerialized)
									SerializeTypeName(writer, o, item.TypeSerialization);

								GenerateReference(writer, o, item);

								WriteTextXMLWithCheckForWhiteSpace(writer, val);
								writer.WriteString(val);

								writer.WriteEndElement();
							}
						}
					}

					CheckSerializeProgress(o);
					UndoLog();
					return;
				}
			}

			// A CheckSerializable value whose type has no parameterless constructor, and is not an
			// array, is silently left out unless TypeSerialization is None.
			if (item != null && item.CheckSerializable && 
				item.TypeSerialization != C1TypeSerializationEnum.None && 
				!m_typeInfoCache.HasParameterlessConstructor(o) && !(o is Array))
			{
				CheckSerializeProgress(o);
				UndoLog();
				return;	// can't write object to XML
			}

			writer.WriteStartElement(name, item.Namespace);
			if (writeRootAttributeIfNeed)
				WriteRootAttribute(writer, o);

			if (namespaces != null)
				WriteNamespaces(writer, namespaces);

			// Any value that implements ICollection takes the collection branch, even when the
			// member's declared type is not a collection.
			if (item.IsCollection || item.IsArray || o is ICollection)
			{
				if (!declaredTypeWasSerialized)
					SerializeTypeName(writer, o, item.TypeSerialization);

				GenerateReference(writer, o, item);

				ICollection coll = (ICollection)o;
				// Collection children carry no "type" attribute, because their element name is
				// already the type alias. Whether they are written as references or as reference
				// destinations follows the collection attribute on the member.
				TypeInfoItem childItem = new TypeInfoItem();
				childItem.DefaultValue = null;
				childItem.FieldInfo = null;
				childItem.IsAttribute = false;
				childItem.Name = null;
				childItem.Namespace = null;
				childItem.PropertyInfo = null;
				childItem.TypeSerialization = C1TypeSerializationEnum.None;
				childItem.IsReference = item.IsItemsAreReferences;
				childItem.IsReferenceDest = item.IsItemsAreReferencesDest;


				int counter = 0;
				foreach (object obj in coll)
				{
					LogCollectionIndex(counter);
					if (obj is Type)
					{
						// Type items are written as elements named "Type" whose text is the
						// encoded type name.
						Serialize(writer, obj, "Type", childItem, item.IsArray, null, false);
					}
					else
					{
						string alias = null;

						// The member's own alias table wins. Otherwise the type's registered alias
						// or encoded name becomes the element name.
						if (item.Aliases != null)
							alias = item.Aliases.GetAliasByType(obj.GetType())?.Alias;

						if (alias == null)
							alias = GetAlias(obj, C1TypeSerializationEnum.Default);

						Serialize(writer, obj, alias, childItem, item.IsArray, null, false);
					}

					counter++;
					UndoLog();
				}
			}
			else
			{
				if (!declaredTypeWasSerialized)
					SerializeTypeName(writer, o, item.TypeSerialization);

				GenerateReference(writer, o, item);

				SerializeContent(writer, o);
			}

			// Closes the element opened above for both the collection and the object branch, then
			// reports progress.
			writer.WriteEndElement();

			CheckSerializeProgress(o);
			UndoLog();
		}
		#endregion

		/// <summary>
		/// Serializes(saves) this document into stream of stream of XML file. 
		/// </summary>
		/// <param name="stream">The stream the document is serialized into.</param> 
		protected override void InternalSerialize(Stream stream, object o)
		{
			// Entry point from the base class. It writes no namespace declarations.
			Serialize(stream, o, null);
		}

		#region IC1SerializeContext Members

		/// <summary>
		/// The serializer passes itself as the context when converting values to strings. It offers
		/// no container, instance, property descriptor or services.
		/// </summary>
		System.ComponentModel.IContainer ITypeDescriptorContext.Container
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

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			// Always allows changes; the serializer never rejects one.
			return true;
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get	
			{ 
				return null;
			}
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}

		Serializer IC1SerializeContext.Serializer
		{
			get 
			{ 
				// Lets converters that receive this context reach the serializer that is running.
				return this;
			}
		}
		#endregion
		
		/// <summary>
		/// Owns a temporary stream, in memory or backed by a file. Dispose closes the stream and
		/// deletes the file, ignoring any deletion error. The finalizer calls Dispose when explicit
		/// disposal was skipped, and repeated calls only retry the delete.
		/// </summary>
		private class TemporaryData : IDisposable
		{
			private TemporaryData(MemoryStream memoryStream)
			{
				m_stream = memoryStream;
			}

			private TemporaryData(FileStream fileStream, string fileName)
			{
				m_stream = fileStream;
				m_fileName = fileName;
			}

			 ~TemporaryData()
			{
				Dispose();
			}

			public void Dispose()
			{
				if (m_stream != null)
				{
					m_stream.Dispose();
					m_stream = null;
				}

				if (!string.IsNullOrEmpty(m_fileName))
				{
					try
					{
						File.Delete(m_fileName);
					}
					catch 
					{
					}
				}
			}

			public Stream Stream { get { return m_stream; } }
			
			private Stream m_stream = null;
			private string m_fileName = null;
		}
	}
}
