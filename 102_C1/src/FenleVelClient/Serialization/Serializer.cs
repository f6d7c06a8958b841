/*
 * Writes an object graph to XML by reflection and holds the type lookup used when reading it back.
 * For each type, a cached TypeInfo sorts the fields and properties into XML attributes, child
 * elements and members with part names, driven by XML and C1 serialization attributes.
 * SerializeObject walks the graph recursively and writes each value in one of these forms: a null
 * marker, a reference id, a type name, a converter string, one element per collection item, or
 * nested members through MapType. A top-level call resets the shared reference-id dictionary, the
 * id counter and the progress counters, and keeps an AssemblyResolve handler attached until the
 * walk ends. ResolveObjectType, CreateInstance, SetParent and AddToList are the pieces for
 * choosing, building and linking objects during reading.
 */
#pragma warning disable 297
#pragma warning disable 649
using System;
using System.IO;
using System.Xml;
using System.Data;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.FenleVelClient.Serialization {
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class Serializer : IC1SerializeContext, ITypeDescriptorContext, IServiceProvider {
		private enum BeldaTorFormatsEnum {
			Both = 0,
			C1d = 1
		}

		// serializer stuff
		private class ReferenceLink {
			public long ReferenceId;
			public object Obj;
			public TypeInfoItem ObjProperty;
			public System.Collections.IList List;

			public ReferenceLink(long referenceId, object obj, TypeInfoItem objProperty) {
				this.ReferenceId = referenceId;
				this.Obj = obj;
				this.ObjProperty = objProperty;
			}

			public ReferenceLink(long referenceId, System.Collections.IList list) {
				this.ReferenceId = referenceId;
				this.List = list;
			}
		}

		/// <summary>
		/// Two-way map between types and short names, used for element names and type names. Each
		/// type has at most one alias and each alias names at most one type. Every access locks the
		/// instance.
		/// </summary>
		private class Aliases {
			private Dictionary<string, Type> _aliasToType = new Dictionary<string, Type>();
			private Dictionary<Type, string> _typeToAlias = new Dictionary<Type, string>();

			/// <summary>
			/// Throws when the alias is already taken or the type already has an alias, so the two
			/// dictionaries always stay one-to-one. The same message text is used for both cases.
			/// </summary>
			public void RegisterTypeAlias(Type type, string alias) {
				lock (this) {
					if (_aliasToType.ContainsKey(alias))
						throw new Exception(string.Format("Alias [{0}] cannot be used for type [{1}], this type already has registered alias.", alias, type));
					if (_typeToAlias.ContainsKey(type))
						throw new Exception(string.Format("Alias [{0}] cannot be used for type [{1}], this type already has registered alias.", alias, type));

					_aliasToType.Add(alias, type);
					_typeToAlias.Add(type, alias);
				}
			}

			/// <summary>
			/// True only when neither the alias nor the type is registered yet, which is exactly
			/// the condition RegisterTypeAlias needs in order to succeed.
			/// </summary>
			public bool IsTypeAliasValid(Type type, string alias) {
				lock (this)
					return !_aliasToType.ContainsKey(alias) && !_typeToAlias.ContainsKey(type);
			}

			/// <summary>
			/// Returns null rather than throwing when the type has no alias, so callers can fall
			/// back to the encoded type name.
			/// </summary>
			public string GetAliasByType(Type type) {
				string result;
				lock (this) {
					if (_typeToAlias.TryGetValue(type, out result))
						return result;
					else
						return null;
				}
			}

			public Type GetTypeByAlias(string alias) {
				Type result;
				lock (this) {
					if (_aliasToType.TryGetValue(alias, out result))
						return result;
					else
						return null;
				}
			}
		}

		/// <summary>
		/// Builds one TypeInfo per type on first request and keeps it for the lifetime of this
		/// serializer, so the reflection work is done once per type.
		/// </summary>
		private class TypeInfoCache {
			private Dictionary<Type, TypeInfo> _items = new Dictionary<Type, TypeInfo>();

			public TypeInfo GetTypeInfo(Type type) {
				TypeInfo result;

				if (!_items.TryGetValue(type, out result)) {
					result = new TypeInfo(type);
					_items.Add(type, result);
				}

				return result;
			}

			/// <summary>
			/// Looks at the object's runtime type. The constructor search in TypeInfo includes
			/// non-public constructors.
			/// </summary>
			public bool HasParameterlessConstructor(object o) {
				TypeInfo typeInfo = GetTypeInfo(o.GetType());
				return typeInfo != null && typeInfo.ConstructorInfo != null;
			}
		}

		/// <summary>
		/// Reflection summary of one type. It holds the members split into XML attributes, elements
		/// and members written with a part name, plus the parameterless constructor, the
		/// parent-reference member and the class-level flags.
		/// </summary>
		private class TypeInfo {
			private TypeInfoItem[] _attributes;
			private TypeInfoItem[] _elements;
			private TypeInfoItem[] _differentParts;
			private ConstructorInfo _constructorInfo;
			private MemberInfo _parentReference;
			private bool _defaultSerializationOff;
			private bool _ignoreTypeConverter;
			private string _partName;

			/// <summary>
			/// The parameterless constructor may be public or non-public; it is null when there is
			/// none, and CreateInstance then throws.
			/// </summary>
			public TypeInfo(Type type) {
				_constructorInfo = type.GetConstructor(
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, new Type[0], null);

				_defaultSerializationOff = false;
				// A class-level C1ClassSerializationAttribute can turn off default serialization,
				// so only members with explicit attributes are written. It can also make
				// GetTypeConverter ignore the type's converter.
				object[] attributes = type.GetCustomAttributes(true);
				foreach (object attr in attributes) {
					C1ClassSerializationAttribute c1ClassSerialization = attr as C1ClassSerializationAttribute;
					if (c1ClassSerialization != null) {
						_defaultSerializationOff = c1ClassSerialization.DefaultSerializationOff;
						_ignoreTypeConverter = c1ClassSerialization.IgnoreTypeConverter;
						continue;
					}
					C1OpenXmlSerializationAttribute c1OpenXMlSerialization = attr as C1OpenXmlSerializationAttribute;
					if (c1OpenXMlSerialization != null) {
						_partName = c1OpenXMlSerialization.PartName;
					}
				}

				List<TypeInfoItem> attributesList = new List<TypeInfoItem>();
				List<TypeInfoItem> elementsList = new List<TypeInfoItem>();
				List<TypeInfoItem> differentPartsList = new List<TypeInfoItem>();

				// DeclaredOnly at each level of the hierarchy picks up private fields of base
				// classes, which a single GetFields call on the derived type would not return.
				// Members of the derived type are listed before those of its bases.
				Type currentType = type;
				while (currentType != null && currentType != typeof(object)) {
					FieldInfo[] currentFields = currentType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

					BuildFields(
						type, _defaultSerializationOff, currentFields,
						attributesList, elementsList, differentPartsList, ref _parentReference);

					currentType = currentType.BaseType;
				}

				// Properties are collected after all fields, so in the output every field of every
				// level comes before any property. The public and non-public lists let
				// BuildProperties decide default visibility.
				currentType = type;
				while (currentType != null && currentType != typeof(object)) {
					PropertyInfo[] declaredPropertyInfo = currentType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
					PropertyInfo[] declaredNonPublicPropertyInfo = currentType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic);
					PropertyInfo[] declaredAllPropertyInfo = currentType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

					BuildProperties(
						type, _defaultSerializationOff, declaredAllPropertyInfo, declaredPropertyInfo, declaredNonPublicPropertyInfo,
						attributesList, elementsList, differentPartsList, ref _parentReference);

					currentType = currentType.BaseType;
				}

				_attributes = BuildArray(attributesList);
				_elements = BuildArray(elementsList);
				_differentParts = BuildArray(differentPartsList);

				// ShouldSerializeX methods returning bool with no parameters are attached to the
				// item named X. Because FindItemByName compares item.Name, a member renamed by
				// XmlAttribute or XmlElement is matched by its XML name. Methods are scanned again
				// at each level, and a later match for the same item replaces the earlier one.
				currentType = type;
				while (currentType != null && currentType != typeof(object)) {
					MethodInfo[] methods = currentType.GetMethods(
						BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

					foreach (MethodInfo method in methods) {
						if (method.Name.StartsWith("ShouldSerialize") && method.ReturnType == typeof(bool) && method.GetParameters().Length == 0) {
							// The number 15 is the length of "ShouldSerialize"; for example,
							// ShouldSerializeWidth gives "Width".
							TypeInfoItem item = FindItemByName(method.Name.Substring(15));
							if (item != null) 
								item.ShouldSerializeMethod = method;
						}
					}

					currentType = currentType.BaseType;
				}
			}

			private TypeInfoItem[] BuildArray(List<TypeInfoItem> list) {
				if (list.Count == 0)
					return new TypeInfoItem[0];
				else
					return list.ToArray();
			}

			/// <summary>
			/// Applies one member's custom attributes to the item. It updates visibility, the
			/// attribute-or-element choice, the XML name and namespace, reference flags, aliases
			/// and part names, then rejects combinations that cannot be written. parentReference is
			/// shared across the whole hierarchy walk, so only one member of the type may carry
			/// C1ParentReferenceAttribute.
			/// </summary>
			private void BuildTypeInfoItem(Type type, MemberInfo member, TypeInfoItem item, object[] attrs,
				ref bool visible, ref MemberInfo parentReference, ref bool hasSerializationAttrs) {

				item.IsAttribute = false;
				item.Namespace = null;
				item.TypeSerialization = C1TypeSerializationEnum.Default;
				item.DefaultValue = null;
				item.IsReference = false;
				item.IsReferenceDest = false;
				item.IsItemsAreReferences = false;
				item.IsItemsAreReferencesDest = false;

				// defaults
				item.DefaultValue = null;
				item.IsAttribute = false;
				item.Namespace = null;
				item.Formats = BeldaTorFormatsEnum.Both;
				item.AutoPartName = false;
				item.PartName = null;
				item.AutoPartNamePath = null;
				item.Aliases = null;

				hasSerializationAttrs = false;

				// Attributes are handled in the order reflection returns them. A later attribute
				// can override visibility set by an earlier one, except XmlIgnore, which hides the
				// member and stops processing.
				foreach (object attr in attrs) {
					XmlAttributeAttribute xmlAttributeAttr = attr as XmlAttributeAttribute;
					if (xmlAttributeAttr != null) {
						// Collections and arrays cannot be written as a single XML attribute
						// value.
						if (item.IsCollection || item.IsArray)
							throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", attr.GetType().Name, member.Name, type.Name));
						visible = true;
						item.IsAttribute = true;
						item.Namespace = xmlAttributeAttr.Namespace;
						if (xmlAttributeAttr.AttributeName != null && xmlAttributeAttr.AttributeName.Length > 0)
							item.Name = xmlAttributeAttr.AttributeName;
						hasSerializationAttrs = true;
						continue;
					}

					XmlElementAttribute xmlElementAttr = attr as XmlElementAttribute;
					if (xmlElementAttr != null) {
						visible = true;
						item.IsAttribute = false;
						item.Namespace = xmlElementAttr.Namespace;
						if (xmlElementAttr.ElementName != null && xmlElementAttr.ElementName.Length > 0)
							item.Name = xmlElementAttr.ElementName;
						hasSerializationAttrs = true;
						continue;
					}

					XmlIgnoreAttribute xmlIgnoreAttr = attr as XmlIgnoreAttribute;
					if (xmlIgnoreAttr != null) {
						visible = false;
						break;
					}

					DefaultValueAttribute defaultValueAttr = attr as DefaultValueAttribute;
					if (defaultValueAttr != null) {
						item.DefaultValue = defaultValueAttr.Value;
						hasSerializationAttrs = true;
						continue;
					}

					// c1
					C1TypeSerializationAttribute c1TypeSerializationAttr = attr as C1TypeSerializationAttribute;
					if (c1TypeSerializationAttr != null) {
						visible = true;
						item.TypeSerialization = c1TypeSerializationAttr.Type;
						hasSerializationAttrs = true;
						continue;
					}

					C1CollectionSerializationAttribute c1CollectionSerializationAttr = attr as C1CollectionSerializationAttribute;
					if (c1CollectionSerializationAttr != null) {
						if (!item.IsCollection)
							throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", attr.GetType().Name, member.Name, type.Name));
						item.IsItemsAreReferences = c1CollectionSerializationAttr.ItemsAreReferences;
						item.IsItemsAreReferencesDest = c1CollectionSerializationAttr.ItemsAreReferencesDest;
						// A collection cannot have its items both written as references and marked
						// as reference targets.
						if (item.IsItemsAreReferences && item.IsItemsAreReferencesDest)
							throw new Exception(string.Format("Inadmissible attribute [{0}] for property [{1}] of type [{2}].", attr.GetType().Name, member.Name, type.Name));

						// Aliases and Types are paired by index, so Types must have at least as
						// many entries as Aliases; each pair becomes an item-level alias used for
						// the item element names.
						if (c1CollectionSerializationAttr.Aliases != null && c1CollectionSerializationAttr.Aliases.Length > 0) {
							item.Aliases = new Aliases();
							for (int i = 0; i < c1CollectionSerializationAttr.Aliases.Length; i++)
								item.Aliases.RegisterTypeAlias(c1CollectionSerializationAttr.Types[i], c1CollectionSerializationAttr.Aliases[i]);
						}

						visible = true;
						hasSerializationAttrs = true;
						continue;
					}

					C1ParentReferenceAttribute c1ParentReference = attr as C1ParentReferenceAttribute;
					if (c1ParentReference != null) {
						if (parentReference != null)
							throw new Exception(string.Format("Type [{0}] has more than one field or property with C1ParentReferenceAttribute attribute.", type.Name));
						// The parent-reference member is hidden from output. SetParent fills it
						// after reading, so it is not written as a child, which would recurse back
						// into the parent.
						parentReference = member;
						visible = false;
						hasSerializationAttrs = true;
						continue;
					}

					C1ReferenceAttribute c1ReferenceAttr = attr as C1ReferenceAttribute;
					if (c1ReferenceAttr != null) {
						item.IsReference = true;
						visible = true;
						hasSerializationAttrs = true;
						continue;
					}
					C1ReferenceDestAttribute c1ReferenceDestAttr = attr as C1ReferenceDestAttribute;
					if (c1ReferenceDestAttr != null) {
						item.IsReferenceDest = true;
						visible = true;
						hasSerializationAttrs = true;
						continue;
					}

					C1CheckSerializableAttribute c1CheckSerializableAttr = attr as C1CheckSerializableAttribute;
					if (c1CheckSerializableAttr != null) {
						item.CheckSerializable = true;
						visible = true;
						hasSerializationAttrs = true;
						continue;
					}

					C1IgnoreDeserializeErrorAttribute c1IgnoreDeserializeErrorAttr = attr as C1IgnoreDeserializeErrorAttribute;
					if (c1IgnoreDeserializeErrorAttr != null) {
						item.IgnoreDeserializeError = true;
						visible = true;
						hasSerializationAttrs = true;
						continue;
					}

					// begin openxml
					C1OpenXmlSerializationAttribute c1OpenXmlSerializationAttr = attr as C1OpenXmlSerializationAttribute;
					if (c1OpenXmlSerializationAttr != null) {
						item.PartName = c1OpenXmlSerializationAttr.PartName;
						item.AutoPartName = c1OpenXmlSerializationAttr.AutoPartName;
						item.AutoPartNamePath = c1OpenXmlSerializationAttr.AutoPartNamePath;
						visible = true;
						hasSerializationAttrs = true;
						continue;
					}

					C1C1dOnlySerializableAttribute c1c1dOnlySerializableAttr = attr as C1C1dOnlySerializableAttribute;
					if (c1c1dOnlySerializableAttr != null) {
						item.Formats = BeldaTorFormatsEnum.C1d;
						hasSerializationAttrs = true;
						continue;
					}
				}// foreach attributes

				// check
				if (item.IsAttribute && item.TypeSerialization != C1TypeSerializationEnum.Default)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] is an attribute, it can't has the TypeSerialization.", member.Name, type.Name));

				if (item.IsReference && item.IsReferenceDest)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] has both attributes C1ReferenceAttribute and C1ReferenceDestAttribute, it is an error.", member.Name, type.Name));

				if (item.IsReferenceDest && item.IsAttribute)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] is serialized as attribute it can't has a C1ReferenceDestAttribute attribute.", member.Name, type.Name));

				if (item.IsReference && item.IsArray)
					throw new Exception(string.Format("Property or field [{0}] of type [{1}] is an array, it can't has the C1ReferenceAttribute attribute.", member.Name, type.Name));

				// Reference ids are keyed by object identity in a dictionary, which does not fit
				// boxed value types, so value-typed members cannot be references or reference
				// targets.
				if (item.ItemType.IsValueType) {
					if (item.IsReference || item.IsReferenceDest)
						throw new Exception(string.Format("Property of field [{0}] of type [{1}] is a value type it can't has the C1ReferenceAttribute and C1ReferenceDestAttribute attributes.", member.Name, type.Name));
				}

				if (item.IsAttribute && !string.IsNullOrEmpty(item.PartName))
					throw new Exception(string.Format("Attribute [{0}] of type [{1}] can't be serialized in different part.", member.Name, type.Name));
			}

			/// <summary>
			/// The same TypeInfoItem is reused across fields until one becomes visible and is added
			/// to a list; only then is a new one allocated. A public field is visible by default
			/// unless the class turned default serialization off.
			/// </summary>
			private void BuildFields(Type type, bool defaultSerializationOff, FieldInfo[] fields,
				List<TypeInfoItem> attributes, List<TypeInfoItem> elements, List<TypeInfoItem> differentParts,
				ref MemberInfo parentReference) {

				TypeInfoItem item = null;
				foreach (FieldInfo fi in fields) {
					if (item == null)
						item = new TypeInfoItem();

					bool hasSerializationAttrs = false;
					bool visible = fi.IsPublic && !defaultSerializationOff;

					item.FieldInfo = fi;
					item.IsCollection = fi.FieldType.GetInterface("ICollection") != null;
					item.IsArray = fi.FieldType.IsArray;
					item.Name = fi.Name;

					BuildTypeInfoItem(type, fi, item, fi.GetCustomAttributes(true),
						ref visible, ref parentReference, ref hasSerializationAttrs);

					if (visible) {
						if (item.IsAttribute) {
							attributes.Add(item);
						} else {
							// A non-attribute member goes to differentParts when it has a part
							// name or an auto part-name path, and to elements otherwise.
							if (string.IsNullOrEmpty(item.PartName) && string.IsNullOrEmpty(item.AutoPartNamePath))
								elements.Add(item);
							else
								differentParts.Add(item);
						}
						item = null;
					}
				}
			}

			/// <summary>
			/// Only readable properties are considered. A public property is visible by default. A
			/// read-only property is kept only when it has serialization attributes, and on reading
			/// it is filled in place through its existing value.
			/// </summary>
			private void BuildProperties(Type type, bool defaultSerializationOff, PropertyInfo[] properties, PropertyInfo[] publicProperties, PropertyInfo[] nonPublicProperties,
				List<TypeInfoItem> attributes, List<TypeInfoItem> elements, List<TypeInfoItem> differentParts,
				ref MemberInfo parentReference) {

				TypeInfoItem item = null;
				foreach (PropertyInfo pi in properties) {
					if (pi.CanRead) {
						if (item == null)
							item = new TypeInfoItem();

						bool hasSerializationAttrs = false;
						bool visible = false;
						if (!defaultSerializationOff)
							foreach (PropertyInfo publicPi in publicProperties)
								if (pi == publicPi) {
									visible = true;
									break;
								}

						item.PropertyInfo = pi;
						item.IsCollection = pi.PropertyType.GetInterface("ICollection") != null;
						item.IsArray = pi.PropertyType.IsArray;
						item.Name = pi.Name;

						object[] itemAttrs = pi.GetCustomAttributes(true);

						BuildTypeInfoItem(type, pi, item, itemAttrs,
							ref visible, ref parentReference, ref hasSerializationAttrs);

						if (visible) {
							if (pi.CanWrite || hasSerializationAttrs) {
								if (item.IsAttribute) {
									attributes.Add(item);
								} else {
									if (string.IsNullOrEmpty(item.PartName) && string.IsNullOrEmpty(item.AutoPartNamePath))
										elements.Add(item);
									else
										differentParts.Add(item);
								}
								item = null;
							}
						}
					}
				}
			}

			/// <summary>
			/// Searches attributes, then elements, then the different-part members, and returns the
			/// first item whose XML name matches, or null.
			/// </summary>
			public TypeInfoItem FindItemByName(string name) {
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
			/// Invokes the stored parameterless constructor, which may be non-public, and throws
			/// when the type has none.
			/// </summary>
			public object CreateInstance() {
				if (_constructorInfo == null)
					throw new Exception("Type has no parameterless constructor.");

				return _constructorInfo.Invoke(null);
			}

			/// <summary>
			/// Assigns the parent to the member marked with C1ParentReferenceAttribute, but only
			/// when the parent fits that member's type; a null parent fails IsInstanceOfType and is
			/// not assigned.
			/// </summary>
			public void SetParent(object obj, object parent) {
				if (_parentReference == null)
					return;

				FieldInfo fieldInfo;
				PropertyInfo propertyInfo;
				fieldInfo = _parentReference as FieldInfo;
				if (fieldInfo != null) {
					if (fieldInfo.FieldType.IsInstanceOfType(parent))
						fieldInfo.SetValue(obj, parent);
				}
				else {
					propertyInfo = _parentReference as PropertyInfo;
					if (propertyInfo != null) {
						if (propertyInfo.PropertyType.IsInstanceOfType(parent))
							propertyInfo.SetValue(obj, parent, null);
					}
				}
			}

			public TypeInfoItem[] Attributes {
				get { return _attributes; }
			}

			public TypeInfoItem[] Elements {
				get { return _elements; }
			}

			public TypeInfoItem[] DifferentParts {
				get { return _differentParts; }
			}

			public bool IgnoreTypeConverter {
				get { return _ignoreTypeConverter; }
			}

			public ConstructorInfo ConstructorInfo {
				get { return _constructorInfo; }
			}

			public string PartName {
				get { return _partName; }
			}
		}

		/// <summary>
		/// Serialization metadata for one field or property. Exactly one of FieldInfo and
		/// PropertyInfo is set on items built from members; synthetic items for the root and for
		/// collection items have neither.
		/// </summary>
		private class TypeInfoItem {
			public bool IsCollection;
			public bool IsArray;

			public bool IsAttribute;
			public bool IsReference;
			public bool IsReferenceDest;
			public bool IsItemsAreReferences;
			public bool IsItemsAreReferencesDest;
			public bool CheckSerializable;
			public bool IgnoreDeserializeError;

			public String Namespace;
			public String Name;

			public C1TypeSerializationEnum TypeSerialization;
			public object DefaultValue;

			public PropertyInfo PropertyInfo;
			public FieldInfo FieldInfo;
			public MethodInfo ShouldSerializeMethod;

			// c1
			public BeldaTorFormatsEnum Formats;

			public string PartName;
			public bool AutoPartName;
			public string AutoPartNamePath;

			public Aliases Aliases;

			/// <summary>
			/// Decides whether a member is written and returns its value. A ShouldSerialize method,
			/// when present, decides alone. Otherwise indexed properties are skipped, as are a null
			/// value with no default, a value equal to its DefaultValue, and an empty collection.
			/// For example, with DefaultValue(0), an int value of 0 is skipped and 5 is written. A
			/// null value with a non-null default is written as the null marker.
			/// </summary>
			public bool IsSerializationNeeded(object obj, out object propValue) {
				propValue = null;
				if (ShouldSerializeMethod != null) {
					if (!(bool)ShouldSerializeMethod.Invoke(obj, null))
						return false;

					propValue = GetValue(obj);
					return true;
				}

				if (PropertyInfo != null && PropertyInfo.GetIndexParameters().Length > 0)
					return false;

				propValue = GetValue(obj);
				if (DefaultValue == null && propValue == null)
					return false;
				if (propValue != null && DefaultValue != null && propValue.Equals(DefaultValue))
					return false;

				ICollection coll = propValue as ICollection;
				if (coll != null && coll.Count == 0)
					return false;

				return true;
			}

			public object GetValue(object obj) {
				if (FieldInfo != null)
					return FieldInfo.GetValue(obj);
				else
					return PropertyInfo.GetValue(obj, null);
			}

			public void SetValue(object obj, object propValue) {
				if (FieldInfo != null) {
					FieldInfo.SetValue(obj, propValue);
				}
				else {
					PropertyInfo.SetValue(obj, propValue, null);
				}
			}

			public bool IsSerializable(BeldaTorFormatEnum format) {
				return true;
			}

			/// <summary>
			/// Fields always count as writable. For properties, a read-only member makes
			/// ResolveObjectType read the existing value and fill it instead of creating a new
			/// object.
			/// </summary>
			public bool CanWrite {
				get { return FieldInfo != null || PropertyInfo.CanWrite; }
			}

			public Type ItemType {
				get {
					if (FieldInfo != null)
						return FieldInfo.FieldType;
					else
						return PropertyInfo.PropertyType;
				}
			}

			public string RealName {
				get {
					if (FieldInfo != null)
						return FieldInfo.Name;
					else
						return PropertyInfo.Name;
				}
			}
		}

		/// <summary>
		/// Text written in place of a null value, either as an attribute value or as element text;
		/// IsNull compares a read string against it.
		/// </summary>
		const string cNullConst = "{6A9BA82D-5458-41AD-B81C-15F7E6965F63}";

		const string cDefaultRootPartName = "root.xml";
		const string cDefaultRootPartType = "root"; 
		const string cPackageRelationshipsPartName = "_rels/.rels";
		const string cProcessingInstruction = "version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"";

		#region static
		/// <summary>
		/// Progress denominators used when ProgressMax is not set; each step is used until the
		/// count passes it.
		/// </summary>
		static int[] s_VirtualProgressSteps = new int[] { 100, 1000, 10000, 100000 };
		/// <summary>
		/// Color values bypass TypeDescriptor and use this converter; see GetTypeConverter.
		/// </summary>
		private static ColorTypeConverter s_ColorTypeConverter = new ColorTypeConverter();

		/// <summary>
		/// Builds the position text appended to read error messages.
		/// </summary>
		private static string GetXmlPosition(XmlTextReader reader) {
			return string.Format("LineNumber: [{0}], LinePosition: [{1}], LocalName: [{2}]", reader.LineNumber, reader.LinePosition, reader.LocalName);
		}

		/// <summary>
		/// Drops the first six characters of each qualified name and writes the rest as an xmlns
		/// prefix declaration. A name shorter than six characters makes Remove throw.
		/// </summary>
		private static void WriteNamespaces(XmlTextWriter writer, XmlSerializerNamespaces namespaces) {
			if (namespaces != null) {
				XmlQualifiedName[] qnames = namespaces.ToArray();
				for (int i = 0; i < qnames.Length; i++)
					writer.WriteAttributeString("xmlns", qnames[i].Name.Remove(0, 6), null, qnames[i].Namespace);
			}
		}

		private class ColorTypeConverter : TypeConverterBase {
			protected override object ObjFromString(ITypeDescriptorContext context, string str) {
				Color result;
				Utils.ColorFromString(str, out result, context);
				return result;
			}

			protected override string StringFromObj(ITypeDescriptorContext context, object o) {
				return Utils.ColorToString((Color)o, context);
			}
		}

		/// <summary>
		/// Written only on the root element. Nothing is written when the object is not an
		/// IC1FormatVersionProvider or reports no version.
		/// </summary>
		private static void SerializeFormatVersionAtribute(XmlTextWriter writer, object o) {
			IC1FormatVersionProvider provider = o as IC1FormatVersionProvider;
			if (provider == null)
				return;
			C1FormatVersion version = provider.GetFormatVersion();
			if (version == null)
				return;
			writer.WriteAttributeString("FormatVersion", version.ToString());
		}

		/// <summary>
		/// Reference text is "ReF_" followed by the id; for example, 7 gives "ReF_7". IsReference
		/// parses the text back, and long.Parse throws when the suffix is not a number.
		/// </summary>
		static private string GetReferenceIdXmlValue(long referenceId) {
			return string.Format("ReF_{0}", referenceId);
		}

		static private bool IsReference(string s, ref long referenceId) {
			if (s.StartsWith("ReF_")) {
				referenceId = long.Parse(s.Substring(4));
				return true;
			} else {
				return false;
			}
		}

		static private bool IsNull(string s) {
			return s == cNullConst;
		}
		#endregion

		private int _indentation = 4;

		private Formatting _formatting;

		private LongOperationEventHandler _longOperation;

		/// <summary>
		/// Per-call reference state. SerializeObject with namespaces resets _nextReferenceId to 1,
		/// gives the root id 1, and clears the dictionary again when the call ends.
		/// </summary>
		private long _nextReferenceId;
		private List<ReferenceLink> _referencesLinks;
		private Dictionary<object, long> _serializeReferences;

		/// <summary>
		/// Serializer-wide aliases, consulted before encoded type names when writing and reading
		/// type names.
		/// </summary>
		private Aliases _aliases = new Aliases();
		private TypeInfoCache _cache = new TypeInfoCache();

		private BeldaTorFormatEnum _format;

		#region progress
		/// <summary>
		/// Progress state. _progressCur counts serialized objects, and _progressPriorComplete is
		/// the last fraction reported, used to limit how often events are raised.
		/// </summary>
		private Type[] _progressTypes;
		private int _progressMax;
		private int _progressCur;
		private double _progressPriorComplete;
		#endregion

		#region link stuff
		private void AddReferenceLink(long referenceId, object obj, TypeInfoItem objProperty) {
			if (_referencesLinks == null)
				_referencesLinks = new List<ReferenceLink>();

			_referencesLinks.Add(new ReferenceLink(referenceId, obj, objProperty));
		}

		private void AddReferenceLink(long referenceId, IList list) {
			if (_referencesLinks == null)
				_referencesLinks = new List<ReferenceLink>();

			_referencesLinks.Add(new ReferenceLink(referenceId, list));
		}
		#endregion

		private bool IsExistsInProgressTypes(object o) {
			foreach (Type type in _progressTypes)
				if (type.IsInstanceOfType(o))
					return true;
			return false;
		}

		/// <summary>
		/// Counts each finished object, or only objects of ProgressTypes when that is set. With
		/// ProgressMax = 200, each object adds 0.005, so an event fires about every second object,
		/// and always at the last one. Counts above ProgressMax are ignored. Without a maximum, 150
		/// objects reports 150/1000 = 0.15, and beyond 100000 the denominator becomes int.MaxValue.
		/// </summary>
		private void CheckSerializeProgress(object o) {
			if (_longOperation == null)
				return;

			if (_progressTypes != null) {
				if (!IsExistsInProgressTypes(o))
					return;
			}

			_progressCur++;

			if (_progressMax > 0) {
				if (_progressCur > _progressMax)
					return;

				double complete = (double)_progressCur / _progressMax;
				if (Math.Abs(complete - _progressPriorComplete) > 0.009 || _progressCur == _progressMax) {
					OnLongOperation(complete);
					_progressPriorComplete = complete;
				}
			}
			else {
				int i;
				for (i = 0; i < s_VirtualProgressSteps.Length; i++)
					if (_progressCur <= s_VirtualProgressSteps[i])
						break;

				int max = (i >= s_VirtualProgressSteps.Length) ? int.MaxValue : s_VirtualProgressSteps[i];
				OnLongOperation((double)_progressCur / max);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnLongOperation(double complete) {
			if (_longOperation != null)
				_longOperation(this, new LongOperationEventArgs(complete));
		}

		private static Dictionary<string, bool> s_SystemAssemblies = new Dictionary<string, bool> {
			{ "mscorlib", true }
		};

		/// <summary>
		/// Resolves an assembly request only from assemblies already loaded in the domain whose
		/// full name matches exactly. Returning null leaves the request to other handlers.
		/// </summary>
		private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
			AppDomain appDomain = (AppDomain)sender;

			// First, check the already-loaded assemblies for one that
			// is an exact match of the type given in args.Name.
			foreach (Assembly asm in appDomain.GetAssemblies()) {
				if (asm.FullName == args.Name)
					return asm;
			}

			return null;
		}

		/// <summary>
		/// Returns the converter used to write a value as a single string, or null when the value
		/// should be written member by member. The base TypeConverter and the component,
		/// expandable, collection and array converters are treated as none, because their string
		/// forms cannot rebuild the object. Lookup failures also give null.
		/// </summary>
		protected virtual TypeConverter GetTypeConverter(Type type) {
			if (type == typeof(Color))
				return s_ColorTypeConverter;

			TypeInfo typeInfo = _cache.GetTypeInfo(type);
			if (typeInfo != null)
				if (typeInfo.IgnoreTypeConverter)
					return null;

			TypeConverter result;
			try {
				result = TypeDescriptor.GetConverter(type);
				if (result != null) {
					if (result.GetType().Equals(typeof(TypeConverter)) 
							|| result.GetType().Equals(typeof(ComponentConverter))
							|| result.GetType().Equals(typeof(ExpandableObjectConverter))
							|| result.GetType().Equals(typeof(CollectionConverter))
							|| result.GetType().Equals(typeof(ArrayConverter)))
						result = null;
				}
			}
			catch {
				result = null;
			}

			return result;
		}

		/// <summary>
		/// Items read into an OwnedCollection go through AddWhenDeserialize instead of Add.
		/// </summary>
		private void AddToList(IList list, object obj) {
			OwnedCollection ownedCollection = list as OwnedCollection;
			if (ownedCollection != null)
				ownedCollection.AddWhenDeserialize(obj);
			else
				list.Add(obj);
		}

		/// <summary>
		/// Attributes are written first because XmlTextWriter accepts attributes only before any
		/// element content. Members with part names follow, then ordinary elements.
		/// </summary>
		private void MapType(XmlTextWriter writer, object o) {
			TypeInfo typeInfo = _cache.GetTypeInfo(o.GetType());

			foreach (TypeInfoItem item in typeInfo.Attributes) {
				if (!item.IsSerializable(_format))
					continue;

				object propValue;
				if (item.IsSerializationNeeded(o, out propValue))
					SerializeAttribute(writer, item, propValue);
			}

			foreach (TypeInfoItem item in typeInfo.DifferentParts) {
				if (!item.IsSerializable(_format))
					continue;

				object propValue;
				if (item.IsSerializationNeeded(o, out propValue))
					SerializeElement(writer, item, propValue);
			}

			foreach (TypeInfoItem item in typeInfo.Elements) {
				if (!item.IsSerializable(_format))
					continue;

				object propValue;
				if (item.IsSerializationNeeded(o, out propValue))
					SerializeElement(writer, item, propValue);
			}
		}

		/// <summary>
		/// Links a read object to its parent both through the parent-reference member and through
		/// IC1SerializableObject when the object implements it.
		/// </summary>
		private void DoSetParent(object obj, TypeInfo objTypeInfo, object parent) {
			if (objTypeInfo != null) 
				objTypeInfo.SetParent(obj, parent);

			IC1SerializableObject c1SerializableObject = obj as IC1SerializableObject;
			if (c1SerializableObject != null)
				c1SerializableObject.SetParent(parent);
		}

		/// <summary>
		/// Returns the existing id for an object already seen, or assigns the next one. For
		/// example, with the root at 1, the first new object gets 2. Lookup uses the object's
		/// Equals and GetHashCode, so objects that compare equal share an id.
		/// </summary>
		private long SerializeGetReferenceId(object obj) {
			long referenceId;
			if (_serializeReferences == null) {
				_nextReferenceId++;
				referenceId = _nextReferenceId;
				_serializeReferences = new Dictionary<object, long>();
				_serializeReferences.Add(obj, referenceId);
			}
			else {
				if (!_serializeReferences.TryGetValue(obj, out referenceId)) {
					_nextReferenceId++;
					referenceId = _nextReferenceId;
					_serializeReferences.Add(obj, referenceId);
				}
			}
			return referenceId;
		}

		/// <summary>
		/// For Default, the name is the registered alias or the encoded type name. Types from the
		/// assembly of C1PrintDocument are written without an assembly name; others are qualified.
		/// Any other TypeSerialization value gives null.
		/// </summary>
		private string SerializeGetTypeName(object o, C1TypeSerializationEnum typeSerialization) {
			Type type = o.GetType();
			string typeName = null;
			switch (typeSerialization) {
				case C1TypeSerializationEnum.Default:
					typeName = _aliases.GetAliasByType(type);
					if (typeName == null) {
						if (type.Assembly == typeof(C1PrintDocument).Assembly)
							typeName = Utils.EncodeTypeName(GetTypeName(type, false));
						else
							typeName = Utils.EncodeTypeName(GetTypeName(type, true));
					}
					break;
			}

			return typeName;
		}

		/// <summary>
		/// No type attribute is written for None or when no name is produced.
		/// </summary>
		private void SerializeTypeName(XmlTextWriter writer, object o, C1TypeSerializationEnum typeSerialization) {
			if (typeSerialization == C1TypeSerializationEnum.None)
				return;

			string typeName = SerializeGetTypeName(o, typeSerialization);
			if (typeName != null)
				writer.WriteAttributeString("type", typeName);
		}

		/// <summary>
		/// Only reference-target members get a ref attribute, which carries the id that references
		/// to this object point to.
		/// </summary>
		private void SerializeReferenceAttribute(XmlTextWriter writer, object o, TypeInfoItem typeInfoItem) {
			if (!typeInfoItem.IsReferenceDest)
				return;

			long referenceId = SerializeGetReferenceId(o);
			writer.WriteAttributeString("ref", referenceId.ToString());
		}

		/// <summary>
		/// Writes one value under serializeName. Cases are tried in order: null, then reference,
		/// then Type, then convertible to string, then a nested element. Collection items use
		/// isArrayItem to suppress the type attribute, and root adds the format version. The null
		/// branch reads typeInfoItem without a null check, so every caller passes an item.
		/// </summary>
		private void SerializeObject(XmlTextWriter writer, object o, string serializeName, TypeInfoItem typeInfoItem, bool isArrayItem, XmlSerializerNamespaces namespaces, bool root) {
			if (o == null) {
				if (typeInfoItem.IsAttribute) {
					writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, cNullConst);
				} else {
					writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
					writer.WriteString(cNullConst);
					writer.WriteEndElement();
				}
				return;
			}

			// A reference is written as "ReF_n" text instead of the object's content; the object
			// itself is expected to be written where a reference-target member holds it.
			if (typeInfoItem != null && typeInfoItem.IsReference) {
				string val = GetReferenceIdXmlValue(SerializeGetReferenceId(o));
				if (typeInfoItem.IsAttribute) {
					writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, val);
				}
				else {
					writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
					writer.WriteString(val);
					writer.WriteEndElement();
				}
				return;
			}

			if (o is System.Type) {
				string val = Utils.EncodeTypeName(GetTypeName((System.Type)o, false));
				if (typeInfoItem.IsAttribute) {
					writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, val);
				}
				else {
					writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
					writer.WriteString(val);
					writer.WriteEndElement();
				}
				return;
			}

			TypeConverter typeConverter = GetTypeConverter(o.GetType());
			if (typeConverter != null && typeConverter.CanConvertTo(typeof(string))) {
				// With CheckSerializable set, a value whose converter cannot convert back from
				// string is not written at all, though it still counts toward progress.
				if (!typeInfoItem.CheckSerializable || typeConverter.CanConvertFrom(typeof(string))) {
					string val = typeConverter.ConvertToString(this, CultureInfo.InvariantCulture, o);
					if (val != null) {
						// Bools are lowercased, so True becomes "true", matching the xs:boolean
						// form.
						if (o.GetType().Equals(typeof(bool)))
							val = val.ToLower();

						if (typeInfoItem.IsAttribute) {
							writer.WriteAttributeString(serializeName, typeInfoItem.Namespace, val);
						}
						else {
							writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
							if (root)
								SerializeFormatVersionAtribute(writer, o);
							if (!isArrayItem)
								SerializeTypeName(writer, o, typeInfoItem.TypeSerialization);
							SerializeReferenceAttribute(writer, o, typeInfoItem);
							writer.WriteString(val);
							writer.WriteEndElement();
						}
					}
				}
				CheckSerializeProgress(o);
				return;
			}

			// Writes the nested element unless CheckSerializable is set, type names are not
			// suppressed, and the object has no parameterless constructor; in that case the object
			// is silently left out.
			if (!typeInfoItem.CheckSerializable || typeInfoItem.TypeSerialization == C1TypeSerializationEnum.None || _cache.HasParameterlessConstructor(o)) {
				writer.WriteStartElement(serializeName, typeInfoItem.Namespace);
				if (root)
					SerializeFormatVersionAtribute(writer, o);
				if (namespaces != null)
					WriteNamespaces(writer, namespaces);

				if (typeInfoItem.IsCollection || typeInfoItem.IsArray || o is ICollection) {
					if (!isArrayItem)
						SerializeTypeName(writer, o, typeInfoItem.TypeSerialization);
					SerializeReferenceAttribute(writer, o, typeInfoItem);

					// Each item gets a synthetic item with no type attribute. Its reference flags
					// come from the collection member's ItemsAreReferences settings, so items are
					// written as references or reference targets as configured.
					ICollection collection = (ICollection)o;
					TypeInfoItem ownerTypeInfoItem = new TypeInfoItem();
					ownerTypeInfoItem.DefaultValue = null;
					ownerTypeInfoItem.FieldInfo = null;
					ownerTypeInfoItem.IsAttribute = false;
					ownerTypeInfoItem.Name = null;
					ownerTypeInfoItem.Namespace = null;
					ownerTypeInfoItem.PropertyInfo = null;
					ownerTypeInfoItem.TypeSerialization = C1TypeSerializationEnum.None;
					ownerTypeInfoItem.IsReference = typeInfoItem.IsItemsAreReferences;
					ownerTypeInfoItem.IsReferenceDest = typeInfoItem.IsItemsAreReferencesDest;
					foreach (object oItem in collection) {
						// Type items are written under the element name "Type", which
						// ResolveObjectType maps back to typeof(Type).
						if (oItem is Type) {
							SerializeObject(writer, oItem, "Type", ownerTypeInfoItem, typeInfoItem.IsArray, null, false);
							continue;
						}

						// The item element name carries the item's type, taken from the member's
						// local aliases first and the serializer-wide name second, because items
						// are written without a type attribute.
						string itemName = null;
						if (typeInfoItem.Aliases != null)
							itemName = typeInfoItem.Aliases.GetAliasByType(oItem.GetType());
						if (itemName == null)
							itemName = SerializeGetTypeName(oItem, C1TypeSerializationEnum.Default);
						SerializeObject(writer, oItem, itemName, ownerTypeInfoItem, typeInfoItem.IsArray, null, false);
					}
				}
				else {
					if (!isArrayItem)
						SerializeTypeName(writer, o, typeInfoItem.TypeSerialization);
					SerializeReferenceAttribute(writer, o, typeInfoItem);

					MapType(writer, o);
				}
				writer.WriteEndElement();
			}
			CheckSerializeProgress(o);
		}

		/// <summary>
		/// A registered alias takes precedence over lookup by type name.
		/// </summary>
		private Type GetType(string typeName) {
			Type result = _aliases.GetTypeByAlias(typeName);
			if (result != null)
				return result;

			return Utils.FindType(typeName);
		}

		/// <summary>
		/// Chooses the type, and possibly an existing instance, for an element being read, and sets
		/// resultTypeResolved so later calls do nothing. When a type is resolved that differs from
		/// the existing instance's type, result is cleared so the caller creates a new object.
		/// Without a parent member, as for the root and collection items, the type comes from the
		/// type attribute or the element name.
		/// </summary>
		private void ResolveObjectType(XmlTextReader reader, object parent, string attrTypeName, string elementName, TypeInfoItem parentTypeInfoItem, Aliases localAliases,
			ref object result, ref Type resultType, ref TypeInfo resultTypeInfo, ref bool resultTypeResolved, bool allowRecreateObject) {
			if (resultTypeResolved)
				return;

			// When recreation is not allowed, an existing instance keeps its own type whatever the
			// XML says.
			if (!allowRecreateObject && result != null) {
				resultType = result.GetType();
			}
			else {
				Type currentType = result == null ? null : result.GetType();
				if (parentTypeInfoItem == null) {
					if (attrTypeName != null) {
						// Local aliases are looked up by element name even in this branch, and are
						// tried before the type attribute.
						if (localAliases != null)
							resultType = localAliases.GetTypeByAlias(elementName);
						if (resultType == null)
							resultType = GetType(Utils.DecodeTypeName(attrTypeName));
						if (resultType == null)
							throw new Exception(string.Format("Element has a [type] attribute but its type can't be resolved, value of [type] attribute: [{1}], XML stream position:\r\n{0}", GetXmlPosition(reader), attrTypeName));
						if ((object)currentType != (object)resultType)
							result = null;
					}
					else if (elementName == "Type") {
						resultType = typeof(Type);
					}
					else {
						if (localAliases != null)
							resultType = localAliases.GetTypeByAlias(elementName);
						if (resultType == null)
							resultType = GetType(Utils.DecodeTypeName(elementName));
						// An unknown element name is accepted only when an instance already
						// exists; that instance's type is then kept.
						if (resultType == null) {
							if (result == null)
								throw new Exception(string.Format("Can't create an element [{0}] its type is unknown, XML stream position:\r\n{1}", elementName, GetXmlPosition(reader)));
							resultType = currentType;
						}
						else if ((object)currentType != (object)resultType) {
							result = null;
						}
					}
				}
				else if (!parentTypeInfoItem.CanWrite) {
					result = parentTypeInfoItem.GetValue(parent);
					if (result == null)
						throw new Exception(string.Format("Property or field [{0}] of type [{1}] is serialized by content but it is null, XML stream position:\r\n{2}", parentTypeInfoItem.Name, parent.GetType().Name, GetXmlPosition(reader)));
					resultType = result.GetType();
				}
				else if (attrTypeName != null) {
					resultType = GetType(Utils.DecodeTypeName(attrTypeName));
					if (resultType == null)
						throw new Exception(string.Format("Element has a [type] attribute but its type can't be resolved, value of [type] attribute: [{1}], XML stream position:\r\n{0}", GetXmlPosition(reader), attrTypeName));
					// A type attribute on a member must name the member's declared type or a type
					// assignable to it.
					if (!parentTypeInfoItem.ItemType.IsAssignableFrom(resultType))
						throw new Exception(string.Format("Invalid type specified in [type] attribute, value of [type] attribute: [{1}], XML stream position:\r\n{0}", GetXmlPosition(reader), attrTypeName));
				}
				else if (parentTypeInfoItem.TypeSerialization == C1TypeSerializationEnum.Content) {
					result = parentTypeInfoItem.GetValue(parent);
					if (result == null)
						throw new Exception(string.Format("Property or field [{0}] of type [{1}] is serialized by content but it is null, XML stream position:\r\n{2}", parentTypeInfoItem.Name, parent.GetType().Name, GetXmlPosition(reader)));
					resultType = result.GetType();
				}
				else {
					resultType = parentTypeInfoItem.ItemType;
				}
			}

			resultTypeInfo = _cache.GetTypeInfo(resultType);
			resultTypeResolved = true;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public event LongOperationEventHandler LongOperation {
			add { _longOperation += value; }
			remove { _longOperation -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IsTypeAliasValid(Type type, string alias) {
			return _aliases.IsTypeAliasValid(type, alias);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RegisterTypeAlias(Type type, string alias) {
			_aliases.RegisterTypeAlias(type, alias);
		}

		/// <summary>
		/// The file extension selects the format; GetFormat throws for .c1dx.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(string fileName, object o) {
			Serialize(fileName, o, GetFormat(fileName));
		}

		/// <summary>
		/// Stream overloads without a format always write C1d.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(Stream stream, object o) {
			Serialize(stream, o, BeldaTorFormatEnum.C1d);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(string fileName, object o, BeldaTorFormatEnum format) {
			Serialize(fileName, o, format, null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(Stream stream, object o, BeldaTorFormatEnum format) {
			Serialize(stream, o, format, null);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(string fileName, object o, XmlSerializerNamespaces namespaces) {
			Serialize(fileName, o, GetFormat(fileName), namespaces);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces, out XmlTextWriter writer) {
			Serialize(stream, o, BeldaTorFormatEnum.C1d, namespaces, out writer);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(Stream stream, object o, XmlSerializerNamespaces namespaces) {
			Serialize(stream, o, BeldaTorFormatEnum.C1d, namespaces);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Serialize(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces) {
			SerializeObject(writer, o, namespaces);
		}

		/// <summary>
		/// Serializes into memory and returns the text. The stream is read back from position 0
		/// before the writer is closed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string Serialize(object o, XmlSerializerNamespaces namespaces) {
			string content = string.Empty;
			using (MemoryStream stream = new MemoryStream()) {
				XmlTextWriter writer;
				Serialize(stream, o, BeldaTorFormatEnum.C1d, namespaces, out writer);

				if (stream.Length > 0) {
					stream.Position = 0;
					StreamReader sr = new StreamReader(stream);
					content = sr.ReadToEnd();
					sr.Close();
				}

				writer.Close();
			}
			return content;
		}

		/// <summary>
		/// Only the C1d format is written; any other format value leaves the stream untouched and
		/// writer null.
		/// </summary>
		private void Serialize(Stream stream, object o, BeldaTorFormatEnum format, XmlSerializerNamespaces namespaces, out XmlTextWriter writer) {
			writer = null;
			_format = format;

			switch (_format) {
				case BeldaTorFormatEnum.C1d:
					writer = CreateXmlWriter(stream);
					writer.WriteStartDocument();
					SerializeObject(writer, o, namespaces);
					writer.WriteEndDocument();
					writer.Flush();
					break;
			}
		}

		private void Serialize(Stream stream, object o, BeldaTorFormatEnum format, XmlSerializerNamespaces namespaces) {
			XmlTextWriter writer;
			Serialize(stream, o, format, namespaces, out writer);
		}

		/// <summary>
		/// FileMode.Create replaces an existing file. The stream is disposed when the call returns,
		/// so the returned writer's stream is closed by then.
		/// </summary>
		private void Serialize(string fileName, object o, BeldaTorFormatEnum format, XmlSerializerNamespaces namespaces, out XmlTextWriter writer) {
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
				Serialize(stream, o, format, namespaces, out writer);
		}

		private void Serialize(string fileName, object o, BeldaTorFormatEnum format, XmlSerializerNamespaces namespaces) {
			XmlTextWriter writer;
			Serialize(fileName, o, format, namespaces, out writer);
		}

		/// <summary>
		/// A null encoding makes XmlTextWriter write UTF-8. Formatting and indentation come from
		/// this serializer's properties.
		/// </summary>
		private XmlTextWriter CreateXmlWriter(Stream stream) {
			return new XmlTextWriter(stream, null) { Formatting = Formatting, Indentation = Indentation };
		}

		/// <summary>
		/// Entry point for writing one graph. It resets reference and progress state and
		/// pre-registers the root with id 1, so references back to the root resolve. The finally
		/// block clears the reference map and detaches the resolve handler even when writing fails.
		/// </summary>
		private void SerializeObject(XmlTextWriter writer, object o, XmlSerializerNamespaces namespaces) {
			_nextReferenceId = 1;
			_progressCur = 0;
			_serializeReferences = new Dictionary<object, long>();
			_serializeReferences.Add(o, _nextReferenceId);

			#region handle merged assemblies
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
			try {
			#endregion
				// The root item is a reference target, so the root element carries ref="1".
				// TypeSerialization None means no type attribute; the element name itself carries
				// the type name or alias.
				TypeInfoItem typeInfoItem = new TypeInfoItem();
				typeInfoItem.DefaultValue = null;
				typeInfoItem.FieldInfo = null;
				typeInfoItem.IsAttribute = false;
				typeInfoItem.Name = null;
				typeInfoItem.Namespace = null;
				typeInfoItem.PropertyInfo = null;
				typeInfoItem.TypeSerialization = C1TypeSerializationEnum.None;
				typeInfoItem.IsReference = false;
				typeInfoItem.IsReferenceDest = true;

				string typeName = SerializeGetTypeName(o, C1TypeSerializationEnum.Default);
				SerializeObject(writer, o, typeName, typeInfoItem, false, null, true);
			#region handle merged assemblies
			}
			finally {
				_serializeReferences = null;
				AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(OnAssemblyResolve);
			}
			#endregion
		}

		private void SerializeAttribute(XmlTextWriter writer, TypeInfoItem typeInfoItem, object value) {
			SerializeObject(writer, value, typeInfoItem.Name, typeInfoItem, false, null, false);
		}

		private void SerializeElement(XmlTextWriter writer, TypeInfoItem typeInfoItem, object value) {
			SerializeObject(writer, value, typeInfoItem.Name, typeInfoItem, false, null, false);
		}

		/// <summary>
		/// With assemblyQualified, the assembly's simple name is appended after a comma, except for
		/// the assemblies in s_SystemAssemblies. Generic arguments are still qualified. For
		/// example, List&lt;int&gt; gives "System.Collections.Generic.List`1[[System.Int32]]", and
		/// a non-generic NS.T from assembly Asm gives "NS.T,Asm".
		/// </summary>
		internal static string GetTypeName(Type type, bool assemblyQualified) {
			string assemblyName = null;
			bool qualifyArguments = assemblyQualified;
			if (assemblyQualified) {
				assemblyName = type.Assembly.GetName().Name;
				if (s_SystemAssemblies.ContainsKey(assemblyName.ToLower()))
					assemblyQualified = false;
			}
			if (type.IsGenericType) {
				System.Text.StringBuilder builder = new StringBuilder();
				string name = type.FullName;
				// FullName of a constructed generic type lists its arguments after the first '[',
				// which is cut so that the arguments can be rebuilt with this method's own
				// qualification rule.
				name = name.Substring(0, name.IndexOf('['));
				builder.Append(assemblyQualified ? name + "," + assemblyName : name);
				builder.Append('[');
				Type[] typeArguments = type.GetGenericArguments();
				foreach (Type typeArgument in typeArguments) {
					builder.Append('[');
					builder.Append(GetTypeName(typeArgument, qualifyArguments));
					builder.Append(']');
				}
				builder.Append(']');
				return builder.ToString();
			}
			else {
				return assemblyQualified ? type.FullName + "," + assemblyName : type.FullName;
			}
		}

		internal static string GetAssemblyQualifiedTypeName(Type type) {
			return GetTypeName(type, true);
		}

		/// <summary>
		/// Only C1d is produced; a .c1dx extension throws NotSupportedException, and every other
		/// extension gives C1d.
		/// </summary>
		internal static BeldaTorFormatEnum GetFormat(string fileName) {
			string ext = Path.GetExtension(fileName).ToLower();
			if (ext == ".c1dx")
				throw new NotSupportedException("C1DX is not supported by this build (SKIP_C1DX).");
			return BeldaTorFormatEnum.C1d;
		}

		#region ITypeDescriptorContext members

		/// <summary>
		/// This serializer is passed as the ITypeDescriptorContext to converters; it supplies no
		/// container, instance, property or services.
		/// </summary>
		IContainer ITypeDescriptorContext.Container {
			get {
				return null;
			}
		}

		object ITypeDescriptorContext.Instance {
			get {
				return null;
			}
		}

		void ITypeDescriptorContext.OnComponentChanged() {
		}

		bool ITypeDescriptorContext.OnComponentChanging() {
			return true;
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor {
			get {
				return null;
			}
		}

		#endregion

		#region IServiceProvider members
		Object IServiceProvider.GetService(Type serviceType) {
			return null;
		}
		#endregion

		#region IC1SerializeContext members
		/// <summary>
		/// Lets converters that receive this object as their context reach the serializer itself.
		/// </summary>
		Serializer IC1SerializeContext.Serializer {
			get { return this; }
		}
		#endregion

		#region ctor
		public Serializer() {
		}
		#endregion

		#region properties
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Formatting Formatting {
			get { return _formatting; }
			set { _formatting = value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Indentation {
			get { return _indentation; }
			set { _indentation = value; }
		}

		/// <summary>
		/// Creates a serializer with indented output at two spaces; a plain instance uses the
		/// default Formatting value and an indentation of 4.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Serializer CreateFormattedSerializer() {
			return new Serializer() {
				Indentation = 2,
				Formatting = System.Xml.Formatting.Indented
			};
		}

		/// <summary>
		/// Expected object count for progress; zero or less switches to the stepped estimate in
		/// CheckSerializeProgress.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ProgressMax {
			get { return _progressMax; }
			set { _progressMax = value; }
		}

		/// <summary>
		/// When set, only instances of these types are counted for progress.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type[] ProgressTypes {
			get { return _progressTypes; }
			set { _progressTypes = value; }
		}
		#endregion
	}
}
