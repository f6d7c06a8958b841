/*
 * Turns the document object model into the C1db binary stream and back, keeping shared objects as
 * numbered references. The static constructor fills process-wide tables: per-type object
 * serializers and create delegates for parameterless construction. Each instance then maps the
 * helper serializers to aliases with numeric ids. Writing goes through InternalSerialize, which
 * numbers objects with GetRefId. Reading builds objects through CheckObject and CreateObject.
 * References that may be read before their target are recorded with AddRef, AddRefMethod and
 * AddRefList, and Resolve replays the pending setters and list adds once every id has an object.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.ComponentModel;
using C1.Util;

namespace C1.FenleVelClient.NativeSerialization
{
	internal class NativeSerializer : SerializerBase
	{
		#region constructors

		/// <summary>
		/// Runs once, before the first use of the class, so all instances share these tables. Each
		/// registration uses Dictionary.Add, so registering a type twice throws and the type fails
		/// to initialize.
		/// </summary>
		static NativeSerializer()
		{
			// Lookup in GetObjectSerializer(object) matches the exact runtime type, so a subclass
			// of one of these types does not reach the serializer registered for its base.
			RegisterObjectSerializer(typeof(Version), VersionSerializer.Instance);
			RegisterObjectSerializer(typeof(Font), FontSerializer.Instance);
			RegisterObjectSerializer(typeof(SolidBrush), SolidBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(LinearGradientBrush), LinearGradientBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(HatchBrush), HatchBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(Blend), BlendSerializer.Instance);
			RegisterObjectSerializer(typeof(ColorBlend), ColorBlendSerializer.Instance);
			RegisterObjectSerializer(typeof(PathGradientBrush), PathGradientBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(TextureBrush), TextureBrushSerializer.Instance);
			RegisterObjectSerializer(typeof(CodeRange), CodeRangeSerializer.Instance);
			
			// Each delegate is stored under both the Type and its GetClassName name, so
			// CreateObject can build the object from either without reflection.
			RegisterCreateDelegate(typeof(DictionaryImageLink), delegate { return new DictionaryImageLink(); });
			RegisterCreateDelegate(typeof(DictionaryIconLink), delegate { return new DictionaryIconLink(); });
			RegisterCreateDelegate(typeof(OutlineNodeCollection), delegate { return new OutlineNodeCollection(); });
			RegisterCreateDelegate(typeof(ArrayList), delegate { return new ArrayList(); });
			RegisterCreateDelegate(typeof(TabPositionCollection), delegate { return new TabPositionCollection(); });
			RegisterCreateDelegate(typeof(C1AnchorCollection), delegate { return new C1AnchorCollection(); });
			RegisterCreateDelegate(typeof(StyleCollection), delegate { return new StyleCollection(); });
			RegisterCreateDelegate(typeof(ParagraphObjectCollection), delegate { return new ParagraphObjectCollection(); });
			RegisterCreateDelegate(typeof(LineDef), delegate { return new LineDef(); });
			RegisterCreateDelegate(typeof(PageColumnDefCollection), delegate { return new PageColumnDefCollection(); });
			RegisterCreateDelegate(typeof(C1PrintDocument), delegate { return new C1PrintDocument(); });
			RegisterCreateDelegate(typeof(DocumentInfo), delegate { return new DocumentInfo(); });
			RegisterCreateDelegate(typeof(PageColumnDef), delegate { return new PageColumnDef(); });
			RegisterCreateDelegate(typeof(C1Anchor), delegate { return new C1Anchor(); });
			RegisterCreateDelegate(typeof(C1AnchorText), delegate { return new C1AnchorText(); });
			RegisterCreateDelegate(typeof(C1LinkTargetUser), delegate { return new C1LinkTargetUser(); });
			RegisterCreateDelegate(typeof(C1LinkTargetAnchor), delegate { return new C1LinkTargetAnchor(); });
			RegisterCreateDelegate(typeof(C1LinkTargetExternalAnchor), delegate { return new C1LinkTargetExternalAnchor(); });
			RegisterCreateDelegate(typeof(C1LinkTargetFile), delegate { return new C1LinkTargetFile(); });
			RegisterCreateDelegate(typeof(C1LinkTargetDocumentLocation), delegate { return new C1LinkTargetDocumentLocation(); });
			RegisterCreateDelegate(typeof(C1Hyperlink), delegate { return new C1Hyperlink(); });
			RegisterCreateDelegate(typeof(RenderObjectCollection), delegate { return new RenderObjectCollection(); });
			RegisterCreateDelegate(typeof(LayoutChangeNewPage), delegate { return new LayoutChangeNewPage(); });
			RegisterCreateDelegate(typeof(LayoutChangeNewColumn), delegate { return new LayoutChangeNewColumn(); });
			RegisterCreateDelegate(typeof(LayoutChangeNewLine), delegate { return new LayoutChangeNewLine(); });
			RegisterCreateDelegate(typeof(LayoutChangeNoBreak), delegate { return new LayoutChangeNoBreak(); });
			RegisterCreateDelegate(typeof(PageLayout), delegate { return new PageLayout(); });
			RegisterCreateDelegate(typeof(Style), delegate { return new Style(); });
			RegisterCreateDelegate(typeof(Tag), delegate { return new Tag(); });
			RegisterCreateDelegate(typeof(TagStringInputParams), delegate { return new TagStringInputParams(); });
			RegisterCreateDelegate(typeof(TagListInputParamsItem), delegate { return new TagListInputParamsItem(); });
			RegisterCreateDelegate(typeof(TagListInputParamsItemCollection), delegate { return new TagListInputParamsItemCollection(); });
			RegisterCreateDelegate(typeof(TagDateTimeInputParams), delegate { return new TagDateTimeInputParams(); });
			RegisterCreateDelegate(typeof(TagNumericInputParams), delegate { return new TagNumericInputParams(); });
			RegisterCreateDelegate(typeof(PageNumberingChange), delegate { return new PageNumberingChange(); });
			RegisterCreateDelegate(typeof(CodeRange), delegate { return new CodeRange(); });
			RegisterCreateDelegate(typeof(CodeRanges), delegate { return new CodeRanges(); });
			RegisterCreateDelegate(typeof(C1PageSettings), delegate { return new C1PageSettings(); });
			RegisterCreateDelegate(typeof(C1FormatVersion), delegate { return new C1FormatVersion(); });
			RegisterCreateDelegate(typeof(SystemInfo), delegate { return new SystemInfo(); });
			RegisterCreateDelegate(typeof(RenderArea), delegate { return new RenderArea(); });
			RegisterCreateDelegate(typeof(RenderEmpty), delegate { return new RenderEmpty(); });
			RegisterCreateDelegate(typeof(RenderGraphics), delegate { return new RenderGraphics(); });
			RegisterCreateDelegate(typeof(RenderImage), delegate { return new RenderImage(); });
			RegisterCreateDelegate(typeof(ParagraphText), delegate { return new ParagraphText(); });
			RegisterCreateDelegate(typeof(ParagraphImage), delegate { return new ParagraphImage(); });
			RegisterCreateDelegate(typeof(RenderParagraph), delegate { return new RenderParagraph(); });
			RegisterCreateDelegate(typeof(RenderRichText), delegate { return new RenderRichText(); });
			RegisterCreateDelegate(typeof(LineProps), delegate { return new LineProps(); });
			RegisterCreateDelegate(typeof(RenderLine), delegate { return new RenderLine(); });
			RegisterCreateDelegate(typeof(PolygonProps), delegate { return new PolygonProps(); });
			RegisterCreateDelegate(typeof(RenderPolygon), delegate { return new RenderPolygon(); });
			RegisterCreateDelegate(typeof(RectangleProps), delegate { return new RectangleProps(); });
			RegisterCreateDelegate(typeof(RenderRectangle), delegate { return new RenderRectangle(); });
			RegisterCreateDelegate(typeof(RenderEllipse), delegate { return new RenderEllipse(); });
			RegisterCreateDelegate(typeof(EllipsePartProps), delegate { return new EllipsePartProps(); });
			RegisterCreateDelegate(typeof(RenderPie), delegate { return new RenderPie(); });
			RegisterCreateDelegate(typeof(ArcProps), delegate { return new ArcProps(); });
			RegisterCreateDelegate(typeof(RenderArc), delegate { return new RenderArc(); });
			RegisterCreateDelegate(typeof(RoundRectangleProps), delegate { return new RoundRectangleProps(); });
			RegisterCreateDelegate(typeof(RenderRoundRectangle), delegate { return new RenderRoundRectangle(); });
			RegisterCreateDelegate(typeof(TabPosition), delegate { return new TabPosition(); });
			RegisterCreateDelegate(typeof(RenderText), delegate { return new RenderText(); });
			RegisterCreateDelegate(typeof(RenderToc), delegate { return new RenderToc(); });
			RegisterCreateDelegate(typeof(RenderTocItem), delegate { return new RenderTocItem(); });
			RegisterCreateDelegate(typeof(TableRow), delegate { return new TableRow(); });
			RegisterCreateDelegate(typeof(TableCol), delegate { return new TableCol(); });
			RegisterCreateDelegate(typeof(TableRowCollection), delegate { return new TableRowCollection(); });
			RegisterCreateDelegate(typeof(TableColCollection), delegate { return new TableColCollection(); });
			RegisterCreateDelegate(typeof(TableCell), delegate { return new TableCell(); });
			RegisterCreateDelegate(typeof(TableCellCollection), delegate { return new TableCellCollection(); });
			RegisterCreateDelegate(typeof(TableVectorGroup), delegate { return new TableVectorGroup(); });
			RegisterCreateDelegate(typeof(TableVectorGroupCollection), delegate { return new TableVectorGroupCollection(); });
			RegisterCreateDelegate(typeof(UserCellGroup), delegate { return new UserCellGroup(); });
			RegisterCreateDelegate(typeof(UserCellGroupCollection), delegate { return new UserCellGroupCollection(); });
			RegisterCreateDelegate(typeof(RenderTable), delegate { return new RenderTable(); });
			RegisterCreateDelegate(typeof(OutlineNode), delegate { return new OutlineNode(); });
			RegisterCreateDelegate(typeof(DictionaryIcon), delegate { return new DictionaryIcon(); });
			RegisterCreateDelegate(typeof(DictionaryImage), delegate { return new DictionaryImage(); });
			RegisterCreateDelegate(typeof(C1HyperlinkTextAttrs), delegate { return new C1HyperlinkTextAttrs(); });
			RegisterCreateDelegate(typeof(C1LinkTargetPage), delegate { return new C1LinkTargetPage(); });
			
			RegisterCreateDelegate(typeof(TagListInputParams), delegate { return new TagListInputParams(); });
			RegisterCreateDelegate(typeof(TagBoolInputParams), delegate { return new TagBoolInputParams(); });
		}
		
		/// <summary>
		/// The ids start at 10001 and must be unique within an instance. The override below also
		/// exposes any create info already known for the type under the alias and id.
		/// </summary>
		public NativeSerializer()
		{
			RegisterTypeAlias(typeof(StringCollectionSerializer), "StringCollectionSerializer", 10001);
			RegisterTypeAlias(typeof(VersionSerializer), "VersionSerializer", 10002);
			RegisterTypeAlias(typeof(FontSerializer), "FontSerializer", 10003);
			RegisterTypeAlias(typeof(SolidBrushSerializer), "SolidBrushSerializer", 10004);
			RegisterTypeAlias(typeof(HatchBrushSerializer), "HatchBrushSerializer", 10005);
			RegisterTypeAlias(typeof(BlendSerializer), "BlendSerializer", 10006);
			RegisterTypeAlias(typeof(ColorBlendSerializer), "ColorBlendSerializer", 10007);
			RegisterTypeAlias(typeof(LinearGradientBrushSerializer), "LinearGradientBrushSerializer", 10008);
			RegisterTypeAlias(typeof(PathGradientBrushSerializer), "PathGradientBrushSerializer", 10009);
			RegisterTypeAlias(typeof(TextureBrushSerializer), "TextureBrushSerializer", 10010);
			RegisterTypeAlias(typeof(ListSerializer), "ListSerializer", 10011);
			RegisterTypeAlias(typeof(ListRefsSerializer), "ListRefsSerializer", 10012);
			RegisterTypeAlias(typeof(ListItemsNoReferencedSerializer), "ListItemsNoReferencedSerializer", 10013);
			RegisterTypeAlias(typeof(OwnedCollectionBaseSerializer), "OwnedCollectionBaseSerializer", 10014);
			RegisterTypeAlias(typeof(OwnedCollectionBaseRefsSerializer), "OwnedCollectionBaseRefsSerializer", 10015);
			RegisterTypeAlias(typeof(OwnedCollectionBaseItemsNoReferencedSerializer), "OwnedCollectionBaseItemsNoReferencedSerializer", 10016);
			RegisterTypeAlias(typeof(CodeRangeSerializer), "CodeRangeSerialier", 10017);
		}
		#endregion

		#region constants

		public const int c_PropIdDelta = 1000;
		#endregion

		#region static members

		/// <summary>
		/// Process-wide caches shared by every instance. Every insertion is made under a lock on
		/// the dictionary being changed.
		/// </summary>
		private static readonly Dictionary<string, ObjectSerializerBase> _objectSerializerByTypeName = new Dictionary<string, ObjectSerializerBase>();
		private static readonly Dictionary<int, ObjectSerializerBase> _objectSerializerByTypeId = new Dictionary<int, ObjectSerializerBase>();
		private static readonly Dictionary<Type, ObjectSerializerBase> _objectSerializerByType = new Dictionary<Type, ObjectSerializerBase>();
		/// <summary>
		/// Keyed by class name or by a type name read from a stream. It holds both registered
		/// create delegates and constructors found by reflection in CreateObject(string, int).
		/// </summary>
		private static readonly Dictionary<string, ObjectInfo> _objectInfoByTypeName = new Dictionary<string, ObjectInfo>();
		private static readonly Dictionary<Type, ObjectInfo> _objectInfoByType = new Dictionary<Type, ObjectInfo>();
		private static readonly Dictionary<Type, string> _typeNamesByType = new Dictionary<Type, string>();
		#endregion

		#region fields

		/// <summary>
		/// Per-instance views of create info keyed by alias name and alias id, filled by
		/// RegisterTypeAlias and searched first by CreateObject(string, int).
		/// </summary>
		private Dictionary<string, ObjectInfo> _objectInfoByTypeName_Mapping = new Dictionary<string, ObjectInfo>();
		private Dictionary<int, ObjectInfo> _objectInfoByTypeId_Mapping = new Dictionary<int, ObjectInfo>();
		/// <summary>
		/// Reading side: one entry per reference id, holding the object once known plus the setters
		/// and lists still waiting for it.
		/// </summary>
		private Dictionary<int, RefInfo> _refInfoById = new Dictionary<int, RefInfo>();
		/// <summary>
		/// Writing side: object to id. Keys compare with each object's Equals and GetHashCode, so
		/// objects that override equality and compare equal share one id.
		/// </summary>
		private Dictionary<object, int> _refIdByObjects = new Dictionary<object, int>();
		/// <summary>
		/// Objects currently being read, innermost last. CurrentObject is the top entry and
		/// ParentObject the one below it.
		/// </summary>
		private List<object> _deserializeStack = new List<object>();

		private C1WriterBase _writer;
		private C1ReaderBase _reader;
		/// <summary>
		/// Last id handed out. InternalSerialize sets it to 1 and GetRefId increments before use,
		/// so real ids start at 2, while 0 means no reference.
		/// </summary>
		private int _refCounter;
		#endregion

		#region private methods
		/// <summary>
		/// For every recorded id, throws if no object was ever supplied by AddRef. Otherwise it
		/// runs each deferred setter with the object, then appends the object to each waiting list.
		/// OwnedCollectionBase receives it through AddWhenDeserialize rather than Add.
		/// </summary>
		private void Resolve()
		{
			foreach (RefInfo refInfo in _refInfoById.Values)
			{
				if (refInfo.Value == null)
					throw new Exception("Reference can not be resolved.");

				for (int j = 0; j < refInfo.SetMethods.Count; j++)
					refInfo.SetMethods[j].Invoke(refInfo.Value);

				for (int j = 0; j < refInfo.Lists.Count; j++)
				{
					if (refInfo.Lists[j] is OwnedCollectionBase)
						((OwnedCollectionBase)refInfo.Lists[j]).AddWhenDeserialize(refInfo.Value);
					else
						refInfo.Lists[j].Add(refInfo.Value);
				}
			}
		}
		
		/// <summary>
		/// Serializers are singletons exposed by a static field named Instance, public or not, as
		/// StringCollectionSerializer and VersionSerializer declare. A missing field or a null
		/// value throws. A value that is not an ObjectSerializerBase fails the cast.
		/// </summary>
		private ObjectSerializerBase LoadSerializer(Type type)
		{
			FieldInfo fieldInfo = type.GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (fieldInfo == null)
				throw new Exception(string.Format("ObjectSerializer [{0}] has invalid implementation.", type.FullName));

			ObjectSerializerBase serializer = (ObjectSerializerBase)fieldInfo.GetValue(null);
			if (serializer == null)
				throw new Exception(string.Format("ObjectSerializer [{0}] has invalid implementation.", type.FullName));

			return serializer;
		}

		/// <summary>
		/// The name is computed once per type under the lock, then served from the cache. The flag
		/// passed to SerializerBase.GetTypeName depends only on whether the type lives in the same
		/// assembly as C1PrintDocument.
		/// </summary>
		private static string GetClassName(Type type)
		{
			lock (_typeNamesByType)
			{
				string name;
				if (_typeNamesByType.TryGetValue(type, out name))
					return name;

				if (type.Assembly == typeof(C1PrintDocument).Assembly)
					name = SerializerBase.GetTypeName(type, false);
				else
					name = SerializerBase.GetTypeName(type, true);

				_typeNamesByType.Add(type, name);
				return name;
			}
		}
		#endregion

		#region overrides

		protected override void InternalSerialize(Stream stream, object o)
		{
			// Only C1db is accepted. Any other format throws before a writer exists, so nothing is
			// written to the stream.
			BeldaTorFormatEnum documentFormat = Format;
			if (documentFormat == BeldaTorFormatEnum.C1db)
				_writer = new C1BinaryWriter(stream);
			else
				throw new Exception(string.Format("[{0}] does not support [{1}] document format.", GetType(), Format));

			_writer.Serializer = this;
			try
			{
				// Resetting the counter and the table keeps ids from an earlier call out of this
				// stream.
				_refCounter = 1;
				_refIdByObjects.Clear();
				IC1FormatVersionProvider isc1FormatVersion = o as IC1FormatVersionProvider;
				// A root that does not implement IC1FormatVersionProvider leaves FormatVersion
				// null, and that null is still written ahead of the root.
				FormatVersion = isc1FormatVersion == null ? null : isc1FormatVersion.GetFormatVersion();
				_writer.WriteObject((IC1NativeSerializable)FormatVersion, false, false);
				// The format version record always precedes the root object in the stream.
				_writer.WriteObject(o, true, true);
			}
			finally
			{
				// The finally block runs even when writing fails. The ids are dropped and the
				// writer is disposed and cleared, so Writer is null again after every call.
				_refIdByObjects.Clear();
				if (_writer != null)
				{
					_writer.Dispose();
					_writer = null;
				}
			}
		}
		
		/// <summary>
		/// Returns 0 for a type without an alias. That is the value CreateObject(string, int) and
		/// GetObjectSerializer(string, int) treat as "look up by name".
		/// </summary>
		internal int GetTypeId(Type type)
		{
			SerializerBase.TypeAlias alias = GetAliasByType(type);
			if (alias == null)
				return 0;

			return alias.Id;
		}	
	
		/// <summary>
		/// Creates the object only when the caller passes null, by Type when known and otherwise by
		/// name and id. isValueType is computed only for a caller-supplied object; a newly created
		/// one leaves it false.
		/// </summary>
		internal void CheckObject(string typeName, int typeId, Type type, ref object o, out bool isValueType)
		{
			isValueType = false;

			if (o == null)
			{
				if (type == null)
					o = CreateObject(typeName, typeId);
				else
					o = CreateObject(type);
			}
			else
			{
				Type realType = o.GetType();
				isValueType = realType.IsValueType;
			}
		}
		
		#endregion

		#region public members

		/// <summary>
		/// Register the object serializer.
		/// </summary>
		protected static void RegisterObjectSerializer(Type type, ObjectSerializerBase serializer)
		{
			// Keyed by exact Type. A second registration for the same type throws from Add.
			lock (_objectSerializerByType)
			{
				_objectSerializerByType.Add(type, serializer);
			}
		}
		
		/// <summary>
		/// Register the delegate that calls a constructor of some <see cref="Type"/> without any parameter.
		/// </summary>
		/// <param name="type">A <see cref="Type"/>.</param>
		/// <param name="method">A delegate that calls a constructor of some <see cref="Type"/> without any parameter.</param>
		public static void RegisterCreateDelegate(Type type, CreateObjectDelegate method)
		{
			// Same as the three-argument overload with no magic delegate, so CreateObject always
			// uses the plain delegate for these types.
			RegisterCreateDelegate(type, method, null);
		}

		/// <summary>
		/// Register the delegate that calls a constructor of some <see cref="Type"/> without any parameter.
		/// </summary>
		/// <param name="type">A <see cref="Type"/>.</param>
		/// <param name="method">A delegate that calls a constructor of some <see cref="Type"/> without any parameter.</param>
		/// <param name="magicMethod">A delegate that calls a constructor of some <see cref="Type"/> with 'magic key' parameter.</param>
		public static void RegisterCreateDelegate(Type type, CreateObjectDelegate method, CreateMagicObjectDelegate magicMethod)
		{
			// The entry is built before either lock is taken. The two tables are then updated one
			// after the other. If the name already exists, Add throws and the type table is left
			// untouched. Two distinct types with the same GetClassName name therefore cannot both
			// be registered.
			ObjectInfo info = new ObjectInfo();
			info.CreateDelegate = method;
			info.CreateMagicDelegate = magicMethod;

			lock (_objectInfoByTypeName)
			{
				_objectInfoByTypeName.Add(GetClassName(type), info);
			}

			lock (_objectInfoByType)
				_objectInfoByType.Add(type, info);
		}
		/// <summary>
		/// Get the object serializer of some object.
		/// </summary>
		/// <param name="o">An object.</param>
		/// <returns>The object serializer of specified object.</returns>
		public static ObjectSerializerBase GetObjectSerializer(object o)
		{
			// Returns null when no serializer is registered for the exact runtime type. A null
			// object throws on GetType.
			ObjectSerializerBase serializer;
			if (_objectSerializerByType.TryGetValue(o.GetType(), out serializer))
				return serializer;
			return null;
		}

		public static TypeConverter GetTypeConverter(Type type)
		{
			// Color always uses the shared converter held by Serialization.Serializer instead of
			// the TypeDescriptor one.
			if (type == typeof(Color))
				return Serialization.Serializer.s_ColorTypeConverter;

			TypeConverter typeConverter;
			try
			{
				// A converter rejected by IsValidTypeConverter, or any exception during the
				// lookup, yields null, so callers must handle a null converter.
				typeConverter = TypeDescriptor.GetConverter(type);
				if (!SerializerBase.IsValidTypeConverter(typeConverter))
					typeConverter = null;
			}
			catch
			{
				typeConverter = null;
			}
			return typeConverter;
		}
		
		/// <summary>
		/// Get the object serializer by its registered type name or type id.
		/// </summary>
		/// <param name="objectSerializerTypeName">The registered type name of the object serializer.</param>
		/// <param name="objectSerializerTypeId">The registered type id of the object serializer, or 0.</param>
		/// <returns>the object serializer of the type specified.</returns>
		public ObjectSerializerBase GetObjectSerializer(string objectSerializerTypeName, int objectSerializerTypeId)
		{
			ObjectSerializerBase serializer;
			
			// Id 0 means the stream carries only a name. Name and id results go to separate
			// caches, so one serializer can be cached under both keys.
			if (objectSerializerTypeId == 0)
			{
				lock (_objectSerializerByTypeName)
				{
					if (_objectSerializerByTypeName.TryGetValue(objectSerializerTypeName, out serializer))
						return serializer;

					// only a serializer of this document model: the writer writes no other
					Type its = GetTypeByName(objectSerializerTypeName);
					if (its == null || its.Assembly != typeof(C1PrintDocument).Assembly)
						throw new Exception(string.Format("Can not find type [{0}].", objectSerializerTypeName));

					serializer = LoadSerializer(its);

					_objectSerializerByTypeName.Add(objectSerializerTypeName, serializer);
					return serializer;
				}
			}
			else
			{
				lock (_objectSerializerByTypeId)
				{
					if (_objectSerializerByTypeId.TryGetValue(objectSerializerTypeId, out serializer))
						return serializer;

					// Any type registered with an alias id is accepted here, without the assembly
					// check of the name path. For example, id 10002 from this class's constructor
					// table is resolved once and then served from the id cache.
					Type its = GetTypeById(objectSerializerTypeId);
					if (its == null)
						throw new Exception(string.Format("Can not find type [{0}].", objectSerializerTypeId));

					serializer = LoadSerializer(its);

					_objectSerializerByTypeId.Add(objectSerializerTypeId, serializer);
					return serializer;
				}
			}
		}

		/// <summary>
		/// Register the alias of some type.
		/// </summary>
		/// <param name="type">Some <see cref="Type"/>.</param>
		/// <param name="alias">An alias of the type.</param>
		/// <param name="id">An id of the type.</param>
		public override void RegisterTypeAlias(Type type, string alias, int id)
		{
			// The base records the alias. If create info already exists under the type's class
			// name, that same info also becomes reachable through this instance's alias map and,
			// for a non-zero id, its id map. A repeated alias or id throws from Add.
			base.RegisterTypeAlias(type, alias, id);

			string name = GetClassName(type);
			ObjectInfo objectInfo;
			if (_objectInfoByTypeName.TryGetValue(name, out objectInfo))
			{
				_objectInfoByTypeName_Mapping.Add(alias, objectInfo);
				if (id != 0)
					_objectInfoByTypeId_Mapping.Add(id, objectInfo);
			}
		}

		/// <summary>
		/// Gets the registered type name of some type.
		/// </summary>
		/// <param name="type">An object that inherits <see cref="System.Type"/>.</param>
		/// <returns>The registered type name of the <see cref="System.Type"/> specified.</returns>
		public string GetTypeName(Type type)
		{
			// The alias takes precedence, so a type registered as "VersionSerializer" is written
			// under that short name rather than its class name.
			SerializerBase.TypeAlias alias = GetAliasByType(type);
			if (alias != null)
				return alias.Alias;

			return GetClassName(type);
		}

		/// <summary>
		/// Gets the registered type name of some object.
		/// </summary>
		/// <param name="o">An object.</param>
		/// <returns>The registered type name of the object specified.</returns>
		public string GetTypeName(object o)
		{
			return GetTypeName(o.GetType());
		}

		/// <summary>
		/// Gets the type that is registered by type name.
		/// </summary>
		/// <param name="typeName">A registered type name.</param>
		/// <returns></returns>
		public Type GetTypeByName(string typeName)
		{
			// An alias wins over a real type name. Only names that are not aliases go to
			// Utils.FindType, which may return null.
			Type type = GetTypeByAlias(typeName);
			if (type == null)
				type = Utils.FindType(typeName);

			return type;
		}

		/// <summary>
		/// Create a new instance of some <see cref="Type"/>. The <see cref="Type"/> should be registered by
		/// calling static function <see cref="NativeSerializer.RegisterCreateDelegate(Type, CreateObjectDelegate)"/>.
		/// </summary>
		/// <param name="type">A <see cref="Type"/>.</param>
		/// <returns>A new instance of the <see cref="Type"/>.</returns>
		public object CreateObject(Type type)
		{
			// Only types registered through RegisterCreateDelegate are found here; unregistered
			// types throw, whatever constructors they declare. When a magic delegate exists and
			// TryGetMagicKey yields a key, that delegate builds the object; otherwise the plain
			// delegate does.
			ObjectInfo objInfo;
			if (_objectInfoByType.TryGetValue(type, out objInfo))
			{
				if (objInfo.CreateMagicDelegate != null)
				{
					string magicKey;
					if (TryGetMagicKey(type, out magicKey))
						return objInfo.CreateMagicDelegate(magicKey);
				}
				return objInfo.CreateDelegate();
			}

			throw new Exception(string.Format("Type [{0}] has no parameterless constructor.", type.Name));
		}
		
		/// <summary>
		/// Create a new instance of some <see cref="Type"/>. The <see cref="Type"/> should be one of this document model's with a constructor without a parameter or registered by
		/// calling static function <see cref="NativeSerializer.RegisterCreateDelegate(Type, CreateObjectDelegate)"/>.
		/// </summary>
		/// <param name="typeName">Registered type name.</param>
		/// <returns>A new instance of the <see cref="Type"/>.</returns>
		public object CreateObject(string typeName, int typeId)
		{
			ObjectInfo objInfo;
			// The search order is: the id map when the id is non-zero, then the alias map, then
			// the shared name table, and finally reflection. For example, typeId 0 with an
			// unregistered name skips the id map, misses both maps, and reaches reflection.
			if (typeId == 0 || !_objectInfoByTypeId_Mapping.TryGetValue(typeId, out objInfo))
			{
				if (!_objectInfoByTypeName_Mapping.TryGetValue(typeName, out objInfo))
				{
					lock (_objectInfoByTypeName)
					{
						if (!_objectInfoByTypeName.TryGetValue(typeName, out objInfo))
						{
							Type type = GetTypeByName(typeName);

							// only a type of this document model (GetClassName writes its full name); the writer
							// names any other type it writes by a registered alias or create delegate
							if (type == null || type.Assembly != typeof(C1PrintDocument).Assembly)
								throw new Exception(string.Format("Can not find type [{0}].", typeName));

							objInfo = new ObjectInfo();
							// Finds a parameterless instance constructor, public or not. It is
							// cached under the stream name, so the next read of that name skips
							// reflection.
							objInfo.ConstructorInfo = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Utils.EmptyTypeArray, null);
							if (objInfo.ConstructorInfo == null)
								throw new Exception(string.Format("Type [{0}] has no parameterless constructor.", typeName));

							_objectInfoByTypeName.Add(typeName, objInfo);
						}
					}
				}
			}
			
			// Creation precedence is the magic delegate when a key is found, then the plain
			// delegate, then the reflected constructor. The Type for the key lookup comes from the
			// id when one was given and from the name otherwise.
			if (objInfo.CreateMagicDelegate != null)
			{
				Type type;
				if (typeId == 0)
					type = GetTypeByName(typeName);
				else
					type = GetTypeById(typeId);

				string magicKey;
				if (TryGetMagicKey(type, out magicKey))
					return objInfo.CreateMagicDelegate(magicKey);
			}

			if (objInfo.CreateDelegate != null)
				return objInfo.CreateDelegate();
			return objInfo.ConstructorInfo.Invoke(null);
		}

		/// <summary>
		/// Push and pop calls must pair around each object read. Popping an empty stack throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void PushDeserializedObject(object o)
		{
			_deserializeStack.Add(o);
		}
		public void PopDeserializedObject()
		{
			_deserializeStack.RemoveAt(_deserializeStack.Count - 1);
		}

		/// <summary>
		/// A Style without children gets 0, so it is never shared by reference and each occurrence
		/// is written on its own. For example, after the reset the first new object gets 2, the
		/// next new one 3, and the first object seen again gets 2 back.
		/// </summary>
		public int GetRefId(object v)
		{
			Style style = v as Style;
			if (style != null && style.ChildCount == 0)
				return 0;

			int refId;
			if (_refIdByObjects.TryGetValue(v, out refId))
				return refId;

			_refCounter++;
			_refIdByObjects.Add(v, _refCounter);
			return _refCounter;
		}

		/// <summary>
		/// Id 0 and null values are ignored. An entry created earlier by AddRefMethod or AddRefList
		/// gets its value here, but its queued setters and lists are only served by Resolve. A
		/// second value for the same id throws.
		/// </summary>
		public void AddRef(int refId, object v)
		{
			if (refId == 0 || v == null)
				return;

			RefInfo refInfo;
			if (!_refInfoById.TryGetValue(refId, out refInfo))
			{
				refInfo = new RefInfo();
				refInfo.RefId = refId;
				refInfo.Value = v;
				_refInfoById.Add(refId, refInfo);
			}
			else
			{
				if (refInfo.Value != null)
					throw new Exception(string.Format("Reference [{0}] already resolved.", refInfo.RefId));

				refInfo.Value = v;
			}
		}
		/// <summary>
		/// When the target is already known, the setter runs at once. Otherwise it is queued,
		/// creating the entry if needed, until Resolve.
		/// </summary>
		public void AddRefMethod(int refId, SetReferencedObjectDelegate method)
		{
			RefInfo refInfo;
			if (!_refInfoById.TryGetValue(refId, out refInfo))
			{
				refInfo = new RefInfo();
				refInfo.RefId = refId;
				refInfo.SetMethods.Add(method);
				_refInfoById.Add(refId, refInfo);
			}
			else
			{
				if (refInfo.Value != null)
					method(refInfo.Value);
				else
					refInfo.SetMethods.Add(method);
			}
		}
		/// <summary>
		/// Works like AddRefMethod but for list membership. A known target is added immediately,
		/// through AddWhenDeserialize for an OwnedCollectionBase; an unknown one queues the list
		/// until Resolve.
		/// </summary>
		public void AddRefList(int refId, IList list)
		{
			RefInfo refInfo;
			if (!_refInfoById.TryGetValue(refId, out refInfo))
			{
				refInfo = new RefInfo();
				refInfo.RefId = refId;
				refInfo.Lists.Add(list);
				_refInfoById.Add(refId, refInfo);
			}
			else
			{
				if (refInfo.Value != null)
				{
					if (list is OwnedCollectionBase)
						((OwnedCollectionBase)list).AddWhenDeserialize(refInfo.Value);
					else
						list.Add(refInfo.Value);
				}
				else
				{
					refInfo.Lists.Add(list);
				}
			}
		}

		public C1WriterBase Writer
		{
			// Non-null only while InternalSerialize is running.
			get { return _writer; }
		}
		public C1ReaderBase Reader
		{
			get { return _reader; }
		}

		/// <summary>
		/// Gets the parent object during deserializing.
		/// </summary>
		public object ParentObject
		{
			// Needs at least two objects on the stack; with fewer it throws
			// ArgumentOutOfRangeException.
			get { return _deserializeStack[_deserializeStack.Count - 2]; }
		}
		/// <summary>
		/// Gets the current object during deserializing.
		/// </summary>
		public object CurrentObject
		{
			get { return _deserializeStack[_deserializeStack.Count - 1]; }
		}
		/// <summary>
		/// Gets the object stack object during deserializing.
		/// </summary>
		public List<object> DeserializeStack
		{
			// Returns the live stack itself, so changes made through it affect CurrentObject and
			// ParentObject.
			get { return _deserializeStack; }
		}
		#endregion

		#region inner classes

		/// <summary>
		/// Holds one way to build a type. Registration sets the delegates; the reflection path in
		/// CreateObject(string, int) sets only ConstructorInfo.
		/// </summary>
		private class ObjectInfo
		{
			public ConstructorInfo ConstructorInfo;
			public CreateObjectDelegate CreateDelegate;
			public CreateMagicObjectDelegate CreateMagicDelegate;
		}

		/// <summary>
		/// Value stays null until AddRef supplies the object. SetMethods and Lists hold consumers
		/// that asked for the id before then.
		/// </summary>
		private class RefInfo
		{
			public int RefId;
			public object Value;
			public List<SetReferencedObjectDelegate> SetMethods = new List<SetReferencedObjectDelegate>();
			public List<IList> Lists = new List<IList>();
		}
		#endregion
	}
}
