/*
 * Writes a print-document object graph in the C1db binary format and supplies the type and
 * reference tables that reading such a graph back needs. Static tables, filled by the static
 * constructor and later under locks, map object types to custom object serializers and to create
 * delegates or reflected constructors; each instance adds aliases with numeric ids for the
 * serializer types. For writing, InternalSerialize hands the root to a C1BinaryWriter whose
 * Serializer is this instance, and numbers shared objects through GetRefId. For reading, objects
 * are created by alias, id or type name, forward references are queued as RefInfo entries until
 * FixupReferences resolves them, and a stack tracks the current and parent object.
 */
using System;
using C1.Util;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;

using C1;
using C1.FenleVelClient.Serialization;


namespace C1.FenleVelClient.NativeSerialization
{
    #region NativeSerializer

    /// <summary>
    /// Holds static type tables shared by all instances and per-instance alias, reference and
    /// deserialize-stack state, so one instance serves one stream at a time.
    /// </summary>
    internal class NativeSerializer : SerializerBase
    {
        #region Constructors
        /// <summary>
        /// Cache from serializer type name to its singleton, filled on first lookup by
        /// GetObjectSerializer(string, int) when the id is 0.
        /// </summary>
        private static readonly Dictionary<string, ObjectSerializerBase> _objectSerializerByTypeName = new Dictionary<string, ObjectSerializerBase>();
        /// <summary>
        /// Cache from serializer type id to its singleton, filled on first lookup by
        /// GetObjectSerializer(string, int) when the id is nonzero.
        /// </summary>
        private static readonly Dictionary<int, ObjectSerializerBase> _objectSerializerByTypeId = new Dictionary<int, ObjectSerializerBase>();
        /// <summary>
        /// Object type to custom serializer, keyed by exact runtime type; filled by
        /// RegisterObjectSerializer, so a type can be registered only once.
        /// </summary>
        private static readonly Dictionary<System.Type, ObjectSerializerBase> _objectSerializerByObjectType = new Dictionary<System.Type, ObjectSerializerBase>();
        /// <summary>
        /// Creation info keyed by the name GetTypeNameInt gives a type; entries come from
        /// RegisterCreateDelegate and from the reflection fallback in CreateObject(string, int).
        /// </summary>
        private static readonly Dictionary<string, ObjectInfo> _objectByTypeName = new Dictionary<string, ObjectInfo>();
        /// <summary>
        /// Creation info keyed by Type, filled only by RegisterCreateDelegate; CreateObject(Type)
        /// fails for any type missing here.
        /// </summary>
        private static readonly Dictionary<System.Type, ObjectInfo> _objectByType = new Dictionary<System.Type, ObjectInfo>();

        /// <summary>
        /// Memo of GetTypeNameInt results so each type's name is computed once per process.
        /// </summary>
        private static readonly Dictionary<System.Type, String> _typeNameByType = new Dictionary<System.Type, string>();



        /// <summary>
        /// Runs once before first use; each Register call adds with Dictionary.Add, so registering
        /// a type twice here would throw and make the class unusable through a
        /// TypeInitializationException.
        /// </summary>
        static NativeSerializer()
        {
            // These types get a dedicated object serializer, looked up by exact runtime type in
            // GetObjectSerializer(object).
            RegisterObjectSerializer(typeof(System.Version), VersionSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.Font), FontSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.SolidBrush), SolidBrushSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.Drawing2D.LinearGradientBrush), LinearGradientBrushSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.Drawing2D.HatchBrush), HatchBrushSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.Drawing2D.Blend), BlendSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.Drawing2D.ColorBlend), ColorBlendSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.Drawing2D.PathGradientBrush), PathGradientBrushSerializer.Instance);
            RegisterObjectSerializer(typeof(System.Drawing.TextureBrush), TextureBrushSerializer.Instance);
            RegisterObjectSerializer(typeof(C1.Util.CodeRange), CodeRangeSerializer.Instance);

            // Every type below is given a plain create delegate with no magic variant, so
            // CreateObject builds them by calling the delegate rather than through reflection.
            RegisterCreateDelegate(typeof(DictionaryImageLink), delegate() { return new DictionaryImageLink(); });
            RegisterCreateDelegate(typeof(DictionaryIconLink), delegate() { return new DictionaryIconLink(); });
            RegisterCreateDelegate(typeof(OutlineNodeCollection), delegate() { return new OutlineNodeCollection(); });
            RegisterCreateDelegate(typeof(System.Collections.ArrayList), delegate() { return new System.Collections.ArrayList(); });
            RegisterCreateDelegate(typeof(TabPositionCollection), delegate() { return new TabPositionCollection(); });
            RegisterCreateDelegate(typeof(C1AnchorCollection), delegate() { return new C1AnchorCollection(); });
            RegisterCreateDelegate(typeof(StyleCollection), delegate() { return new StyleCollection(); });
            RegisterCreateDelegate(typeof(ParagraphObjectCollection), delegate() { return new ParagraphObjectCollection(); });
            RegisterCreateDelegate(typeof(LineDef), delegate() { return new LineDef(); });
            RegisterCreateDelegate(typeof(PageColumnDefCollection), delegate() { return new PageColumnDefCollection(); });
            RegisterCreateDelegate(typeof(C1PrintDocument), delegate() { return new C1PrintDocument(); });
            RegisterCreateDelegate(typeof(DocumentInfo), delegate() { return new DocumentInfo(); });
            RegisterCreateDelegate(typeof(PageColumnDef), delegate() { return new PageColumnDef(); });
            RegisterCreateDelegate(typeof(C1Anchor), delegate() { return new C1Anchor(); });
            RegisterCreateDelegate(typeof(C1AnchorText), delegate() { return new C1AnchorText(); });
            RegisterCreateDelegate(typeof(C1LinkTargetUser), delegate() { return new C1LinkTargetUser(); });
            RegisterCreateDelegate(typeof(C1LinkTargetAnchor), delegate() { return new C1LinkTargetAnchor(); });
            RegisterCreateDelegate(typeof(C1LinkTargetExternalAnchor), delegate() { return new C1LinkTargetExternalAnchor(); });
            RegisterCreateDelegate(typeof(C1LinkTargetFile), delegate() { return new C1LinkTargetFile(); });
            RegisterCreateDelegate(typeof(C1LinkTargetDocumentLocation), delegate() { return new C1LinkTargetDocumentLocation(); });
            RegisterCreateDelegate(typeof(C1Hyperlink), delegate() { return new C1Hyperlink(); });
            RegisterCreateDelegate(typeof(RenderObjectCollection), delegate() { return new RenderObjectCollection(); });
            RegisterCreateDelegate(typeof(LayoutChangeNewPage), delegate() { return new LayoutChangeNewPage(); });
            RegisterCreateDelegate(typeof(LayoutChangeNewColumn), delegate() { return new LayoutChangeNewColumn(); });
            RegisterCreateDelegate(typeof(LayoutChangeNewLine), delegate() { return new LayoutChangeNewLine(); });
            RegisterCreateDelegate(typeof(LayoutChangeNoBreak), delegate() { return new LayoutChangeNoBreak(); });
            RegisterCreateDelegate(typeof(PageLayout), delegate() { return new PageLayout(); });
            RegisterCreateDelegate(typeof(Style), delegate() { return new Style(); });
            RegisterCreateDelegate(typeof(Tag), delegate() { return new Tag(); });
            RegisterCreateDelegate(typeof(TagStringInputParams), delegate() { return new TagStringInputParams(); });
            RegisterCreateDelegate(typeof(TagListInputParamsItem), delegate() { return new TagListInputParamsItem(); });
            RegisterCreateDelegate(typeof(TagListInputParamsItemCollection), delegate() { return new TagListInputParamsItemCollection(); });
            RegisterCreateDelegate(typeof(TagDateTimeInputParams), delegate() { return new TagDateTimeInputParams(); });
            RegisterCreateDelegate(typeof(TagNumericInputParams), delegate() { return new TagNumericInputParams(); });
            RegisterCreateDelegate(typeof(PageNumberingChange), delegate() { return new PageNumberingChange(); });
            // CodeRange is also registered above with a serializer; the two tables are
            // independent, so one type can have both.
            RegisterCreateDelegate(typeof(C1.Util.CodeRange), delegate() { return new C1.Util.CodeRange(); });
            RegisterCreateDelegate(typeof(C1.Util.CodeRanges), delegate() { return new C1.Util.CodeRanges(); });
            RegisterCreateDelegate(typeof(C1PageSettings), delegate() { return new C1PageSettings(); });
            RegisterCreateDelegate(typeof(C1FormatVersion), delegate() { return new C1FormatVersion(); });
            RegisterCreateDelegate(typeof(SystemInfo), delegate() { return new SystemInfo(); });
            RegisterCreateDelegate(typeof(RenderArea), delegate() { return new RenderArea(); });
            RegisterCreateDelegate(typeof(RenderEmpty), delegate() { return new RenderEmpty(); });
            RegisterCreateDelegate(typeof(RenderGraphics), delegate() { return new RenderGraphics(); });
            RegisterCreateDelegate(typeof(RenderImage), delegate() { return new RenderImage(); });
            RegisterCreateDelegate(typeof(ParagraphText), delegate() { return new ParagraphText(); });
            RegisterCreateDelegate(typeof(ParagraphImage), delegate() { return new ParagraphImage(); });
            RegisterCreateDelegate(typeof(RenderParagraph), delegate() { return new RenderParagraph(); });
            RegisterCreateDelegate(typeof(RenderRichText), delegate() { return new RenderRichText(); });
            RegisterCreateDelegate(typeof(LineProps), delegate() { return new LineProps(); });
            RegisterCreateDelegate(typeof(RenderLine), delegate() { return new RenderLine(); });
            RegisterCreateDelegate(typeof(PolygonProps), delegate() { return new PolygonProps(); });
            RegisterCreateDelegate(typeof(RenderPolygon), delegate() { return new RenderPolygon(); });
            RegisterCreateDelegate(typeof(RectangleProps), delegate() { return new RectangleProps(); });
            RegisterCreateDelegate(typeof(RenderRectangle), delegate() { return new RenderRectangle(); });
            RegisterCreateDelegate(typeof(RenderEllipse), delegate() { return new RenderEllipse(); });
            RegisterCreateDelegate(typeof(EllipsePartProps), delegate() { return new EllipsePartProps(); });
            RegisterCreateDelegate(typeof(RenderPie), delegate() { return new RenderPie(); });
            RegisterCreateDelegate(typeof(ArcProps), delegate() { return new ArcProps(); });
            RegisterCreateDelegate(typeof(RenderArc), delegate() { return new RenderArc(); });
            RegisterCreateDelegate(typeof(RoundRectangleProps), delegate() { return new RoundRectangleProps(); });
            RegisterCreateDelegate(typeof(RenderRoundRectangle), delegate() { return new RenderRoundRectangle(); });
            RegisterCreateDelegate(typeof(TabPosition), delegate() { return new TabPosition(); });
            RegisterCreateDelegate(typeof(RenderText), delegate() { return new RenderText(); });
            RegisterCreateDelegate(typeof(RenderToc), delegate() { return new RenderToc(); });
            RegisterCreateDelegate(typeof(RenderTocItem), delegate() { return new RenderTocItem(); });
            RegisterCreateDelegate(typeof(TableRow), delegate() { return new TableRow(); });
            RegisterCreateDelegate(typeof(TableCol), delegate() { return new TableCol(); });
            RegisterCreateDelegate(typeof(TableRowCollection), delegate() { return new TableRowCollection(); });
            RegisterCreateDelegate(typeof(TableColCollection), delegate() { return new TableColCollection(); });
            RegisterCreateDelegate(typeof(TableCell), delegate() { return new TableCell(); });
            RegisterCreateDelegate(typeof(TableCellCollection), delegate() { return new TableCellCollection(); });
            RegisterCreateDelegate(typeof(TableVectorGroup), delegate() { return new TableVectorGroup(); });
            RegisterCreateDelegate(typeof(TableVectorGroupCollection), delegate() { return new TableVectorGroupCollection(); });
            RegisterCreateDelegate(typeof(UserCellGroup), delegate() { return new UserCellGroup(); });
            RegisterCreateDelegate(typeof(UserCellGroupCollection), delegate() { return new UserCellGroupCollection(); });
            RegisterCreateDelegate(typeof(RenderTable), delegate() { return new RenderTable(); });
            RegisterCreateDelegate(typeof(OutlineNode), delegate() { return new OutlineNode(); });
            RegisterCreateDelegate(typeof(DictionaryIcon), delegate() { return new DictionaryIcon(); });
            RegisterCreateDelegate(typeof(DictionaryImage), delegate() { return new DictionaryImage(); });
            RegisterCreateDelegate(typeof(C1HyperlinkTextAttrs), delegate() { return new C1HyperlinkTextAttrs(); });
            RegisterCreateDelegate(typeof(C1LinkTargetPage), delegate() { return new C1LinkTargetPage(); });
            RegisterCreateDelegate(typeof(TagListInputParams), delegate() { return new TagListInputParams(); });
            RegisterCreateDelegate(typeof(TagBoolInputParams), delegate() { return new TagBoolInputParams(); });


        }
        #endregion

        #region Public
        public const int c_PropIdDelta = 1000;

        /// <summary>
        /// Each alias gets a nonzero id because 0 is the "no id, use the name" marker in GetTypeId,
        /// GetObjectSerializer and CreateObject; ids must stay unique per instance.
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
            
            // The alias string is stored as written and must match whatever alias appears in a
            // stream for the name lookup to succeed.
            RegisterTypeAlias(typeof(CodeRangeSerializer), "CodeRangeSerialier", 10017);
        }
        #endregion

        #region Private
        /// <summary>
        /// Alias and id lookups for creation info, filled by RegisterTypeAlias only when the
        /// aliased type already has an entry in _objectByTypeName.
        /// </summary>
        private Dictionary<string, ObjectInfo> _objectByAlias = new Dictionary<string, ObjectInfo>();
        private Dictionary<int, ObjectInfo> _objectById = new Dictionary<int, ObjectInfo>();
        /// <summary>
        /// Runs after every object has been read: any reference id still without a value is an
        /// error, and every queued setter and list is then given the resolved object. Setters and
        /// lists seen after a value was known were served at once by AddRefMethod and AddRefList
        /// and never queued, so each is served exactly once.
        /// </summary>
        private void FixupReferences()
        {
            foreach (RefInfo refInfo in _refByRefId.Values)
            {
                if (refInfo.Value == null)
                    throw new Exception("Reference can not be resolved.");

                int n;
                for (n = 0; n < refInfo.SetMethods.Count; n++)
                {
                    refInfo.SetMethods[n](refInfo.Value);
                }
                for (n = 0; n < refInfo.Lists.Count; n++)
                {
                    // Owned collections take items through AddWhenDeserialize rather than
                    // IList.Add, matching AddRefList.
                    if (refInfo.Lists[n] is OwnedCollectionBase)
                        ((OwnedCollectionBase)(refInfo.Lists[n])).AddWhenDeserialize(refInfo.Value);
                    else
                        refInfo.Lists[n].Add(refInfo.Value);
                }
            }
        }
        /// <summary>
        /// Serializer types are expected to expose their singleton as a static field named
        /// Instance, public or not; a missing field or a null value throws, and a value that is not
        /// an ObjectSerializerBase fails the cast.
        /// </summary>
        private ObjectSerializerBase GetObjectSerializerInstance(System.Type objectSerializerType)
        {
            FieldInfo fieldInfo = objectSerializerType.GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (fieldInfo == null)
                throw new Exception(string.Format("ObjectSerializer [{0}] has invalid implementation.", objectSerializerType.FullName));

            ObjectSerializerBase retVal = (ObjectSerializerBase)fieldInfo.GetValue(null);
            if (retVal == null)
                throw new Exception(string.Format("ObjectSerializer [{0}] has invalid implementation.", objectSerializerType.FullName));

            return retVal;
        }
        /// <summary>
        /// Types from the same assembly as C1PrintDocument and all other types are named through
        /// the two-argument GetTypeName with different flags; the result is memoized under a lock
        /// because this runs from static registration as well as from instances.
        /// </summary>
        private static string GetTypeNameInt(System.Type type)
        {
            lock (_typeNameByType)
            {
                string typeName;
                if (_typeNameByType.TryGetValue(type, out typeName))
                    return typeName;

                if (type.Assembly == typeof(C1PrintDocument).Assembly)
                {
                    typeName = GetTypeName(type, false);
                }
                else
                {
                    typeName = GetTypeName(type, true);
                }

                _typeNameByType.Add(type, typeName);
                return typeName;
            }
        }

        /// <summary>
        /// Only the C1db format is supported; any other format throws before a writer is created.
        /// The finally block clears the reference map and disposes and nulls the writer even on
        /// failure, so Writer is non-null only while a serialization runs.
        /// </summary>
        protected override void InternalSerialize(Stream stream, object o)
        {
            BeldaTorFormatEnum format = this.Format;

            if (format == BeldaTorFormatEnum.C1db)
                _writer = new C1BinaryWriter(stream);
            else
                throw new Exception(string.Format("[{0}] does not support [{1}] document format.", this.GetType(), this.Format));

            _writer.Serializer = this;
            try
            {
                // GetRefId increments before handing out an id, so starting at 1 makes the first
                // shared object get 2, the next 3; 0 stays free to mean "not stored by reference".
                _curRefId = 1;
                // Clearing first stops ids from an earlier call on this instance leaking into this
                // stream.
                _refIdByObject.Clear();

                _writer.WriteObject(o, true, true);
            }
            finally
            {
                _refIdByObject.Clear();

                if (_writer != null)
                {
                    _writer.Dispose();
                    _writer = null;
                }
            }
        }
        /// <summary>
        /// Returns 0 for a type without a registered alias, which tells readers to resolve it by
        /// name instead.
        /// </summary>
        internal int GetTypeId(System.Type type)
        {
            TypeAlias alias = this.GetAliasByType(type);
            if (alias == null)
                return 0;
            else
                return alias.Id;
        }

        /// <summary>
        /// When no object was supplied one is created, by the known Type if given, else by name and
        /// id; isValueType is reported only for a supplied object and stays false for a newly
        /// created one.
        /// </summary>
        internal void CheckObject(string typeName, int typeId, System.Type type, ref object o, out bool isValueType)
        {
            isValueType = false;
            if (o == null)
            {
                if (type == null)
                    o = this.CreateObject(typeName, typeId);
                else
                    o = this.CreateObject(type);
            }
            else
            {
                Type oType = o.GetType();
                isValueType = oType.IsValueType;
            }
        }
        #endregion

        #region Public
        #region Members
        private C1WriterBase _writer;
        private C1ReaderBase _reader;
        #endregion

        #region Methods
        /// <summary>
        /// Duplicate registration of a type throws from Dictionary.Add.
        /// </summary>
        protected static void RegisterObjectSerializer(System.Type type, ObjectSerializerBase serializer)
        {
            lock (_objectSerializerByObjectType)
            {
                _objectSerializerByObjectType.Add(type, serializer);
            }
        }        
        /// <summary>
        /// Shortcut registering only a plain create delegate, without a magic variant.
        /// </summary>
        public static void RegisterCreateDelegate(Type type, CreateObjectDelegate method)
        {
            RegisterCreateDelegate(type, method, null);
        }
        /// <summary>
        /// One ObjectInfo is shared by the name table and the type table; a duplicate name or type
        /// throws, and the name is added first, so a name clash leaves the type table untouched.
        /// </summary>
        public static void RegisterCreateDelegate(Type type, CreateObjectDelegate method, CreateMagicObjectDelegate magicMethod)
        {
            ObjectInfo objInfo = new ObjectInfo();
            objInfo.CreateDelegate = method;
            objInfo.CreateMagicDelegate = magicMethod;

            lock (_objectByTypeName)
            {
                _objectByTypeName.Add(GetTypeNameInt(type), objInfo);
            }

            lock (_objectByType)
            {
                _objectByType.Add(type, objInfo);
            }
        }

        /// <summary>
        /// Color always uses the shared color converter; for other types the TypeDescriptor
        /// converter is kept only if IsValidTypeConverter accepts it, and any exception while
        /// getting it yields null, so callers must handle null.
        /// </summary>
        public static TypeConverter GetTypeConverter(Type type)
        {
            if (type == typeof(System.Drawing.Color))
                return Serializer.s_ColorTypeConverter;
            else
            {
                TypeConverter typeConverter;
                try
                {
                    typeConverter = TypeDescriptor.GetConverter(type);
                    if (!IsValidTypeConverter(typeConverter))
                        typeConverter = null;
                }
                catch
                {
                    typeConverter = null;
                }

                return typeConverter;
            }
        }
        /// <summary>
        /// Matches the exact runtime type only, so a subclass of a registered type gets null; a
        /// null argument throws on GetType.
        /// </summary>
        public static ObjectSerializerBase GetObjectSerializer(object o)
        {
            ObjectSerializerBase retVal;
            if (_objectSerializerByObjectType.TryGetValue(o.GetType(), out retVal))
                return retVal;
            else
                return null;
        }
        /// <summary>
        /// With id 0 the serializer is found by name, otherwise by id; either way the singleton is
        /// cached in a static table under its lock, so later lookups skip the type search.
        /// </summary>
        public ObjectSerializerBase GetObjectSerializer(string objectSerializerTypeName, int objectSerializerTypeId)
        {
            if (objectSerializerTypeId == 0)
            {
                lock (_objectSerializerByTypeName)
                {
                    ObjectSerializerBase objectSerializer;
                    if (_objectSerializerByTypeName.TryGetValue(objectSerializerTypeName, out objectSerializer))
                        return objectSerializer;
                    else
                    {
                        // only a serializer of this document model: the writer writes no other
                        System.Type objectSerializerType = GetTypeByName(objectSerializerTypeName);
                        if (objectSerializerType == null || objectSerializerType.Assembly != typeof(C1PrintDocument).Assembly)
                            throw new Exception(string.Format("Can not find type [{0}].", objectSerializerTypeName));

                        objectSerializer = GetObjectSerializerInstance(objectSerializerType);
                        _objectSerializerByTypeName.Add(objectSerializerTypeName, objectSerializer);
                        return objectSerializer;
                    }
                }
            }
            else
            {
                lock (_objectSerializerByTypeId)
                {
                    ObjectSerializerBase objectSerializer;
                    if (_objectSerializerByTypeId.TryGetValue(objectSerializerTypeId, out objectSerializer))
                        return objectSerializer;
                    else
                    {
                        // The id must map to a type through this instance's aliases, such as 10003
                        // for FontSerializer set in the constructor; an unknown id throws.
                        System.Type objectSerializerType = GetTypeById(objectSerializerTypeId);
                        if (objectSerializerType == null)
                            throw new Exception(string.Format("Can not find type [{0}].", objectSerializerTypeId));

                        objectSerializer = GetObjectSerializerInstance(objectSerializerType);
                        _objectSerializerByTypeId.Add(objectSerializerTypeId, objectSerializer);
                        return objectSerializer;
                    }
                }
            }
        }

        /// <summary>
        /// After the base registration, an alias or id is linked to creation info only when the
        /// type's full name already has an entry, so CreateObject can resolve it directly; id 0
        /// adds no id entry and a repeated alias throws.
        /// </summary>
        public override void RegisterTypeAlias(Type type, string alias, int id)
        {
            base.RegisterTypeAlias(type, alias, id);

            string typeName = GetTypeNameInt(type);
            ObjectInfo objInfo;
            if (_objectByTypeName.TryGetValue(typeName, out objInfo))
            {
                _objectByAlias.Add(alias, objInfo);
                if (id != 0)
                    _objectById.Add(id, objInfo);
            }
        }

        /// <summary>
        /// A registered alias takes precedence over the full type name, keeping streams short for
        /// aliased types.
        /// </summary>
        public string GetTypeName(System.Type type)
        {
            TypeAlias alias = GetAliasByType(type);
            if (alias != null)
                return alias.Alias;
            else
                return GetTypeNameInt(type);
        }
        public string GetTypeName(object o)
        {
            return GetTypeName(o.GetType());
        }
        /// <summary>
        /// Aliases are tried before the general type search, mirroring GetTypeName.
        /// </summary>
        public System.Type GetTypeByName(string typeName)
        {
            System.Type retVal = this.GetTypeByAlias(typeName);
            if (retVal == null)
                retVal = Utils.FindType(typeName);

            return retVal;
        }

        /// <summary>
        /// Only types registered through RegisterCreateDelegate can be built here; others throw.
        /// When a magic delegate exists and TryGetMagicKey yields a key for the type, that delegate
        /// builds the object, otherwise the plain one does.
        /// </summary>
        public object CreateObject(System.Type type)
        {
            ObjectInfo objInfo;
            if (_objectByType.TryGetValue(type, out objInfo))
            {
                if (objInfo.CreateMagicDelegate == null)
                    return objInfo.CreateDelegate();
                else
                {
                    string magicKey;
                    if (TryGetMagicKey(type, out magicKey))
                        return objInfo.CreateMagicDelegate(magicKey);
                    else
                        return objInfo.CreateDelegate();
                }
            }
            else
                throw new Exception(string.Format("Type [{0}] has no parameterless constructor.", type.Name));
        }
        /// <summary>
        /// Lookup order is id when nonzero, then alias, then full type name, then a reflection
        /// fallback cached in the static name table. For example, id 0 and the name GetTypeNameInt
        /// gives RenderText miss the alias table, hit the create delegate from the static
        /// constructor and return a new RenderText.
        /// </summary>
        public object CreateObject(string typeName, int typeId)
        {
            ObjectInfo objInfo;
            if (typeId == 0 || !_objectById.TryGetValue(typeId, out objInfo))
            {
                if (!_objectByAlias.TryGetValue(typeName, out objInfo))
                {
                    lock (_objectByTypeName)
                    {
                        if (!_objectByTypeName.TryGetValue(typeName, out objInfo))
                        {
                            System.Type type = GetTypeByName(typeName);
                            // only a type of this document model (GetTypeNameInt writes its full name); the writer
                            // names any other type it writes by a registered alias or create delegate
                            if (type == null || type.Assembly != typeof(C1PrintDocument).Assembly)
                                throw new Exception(string.Format("Can not find type [{0}].", typeName));

                            objInfo = new ObjectInfo();
                            // Non-public parameterless constructors are accepted too; the
                            // constructor is found once and cached, and later calls go through
                            // ConstructorInfo.Invoke.
                            objInfo.ConstructorInfo = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Utils.EmptyTypeArray, null);
                            if (objInfo.ConstructorInfo == null)
                                throw new Exception(string.Format("Type [{0}] has no parameterless constructor.", typeName));
                            _objectByTypeName.Add(typeName, objInfo);
                        }
                    }
                }
            }

            // The magic delegate needs the Type to ask for a key, so it is resolved again by name
            // or id; without a key, creation falls through to the plain paths.
            if (objInfo.CreateMagicDelegate != null)
            {
                System.Type type;
                if(typeId == 0)
                    type = GetTypeByName(typeName);
                else
                    type = GetTypeById(typeId);

                string magicKey;
                if (TryGetMagicKey(type, out magicKey))
                    return objInfo.CreateMagicDelegate(magicKey);
            }

            // Entries from RegisterCreateDelegate carry a delegate, while reflection entries carry
            // only a constructor, so one of the two is always set.
            if (objInfo.CreateDelegate != null)
                return objInfo.CreateDelegate();
            else
                return objInfo.ConstructorInfo.Invoke(null);
        }
        #endregion

        #region DeserializeStack
        /// <summary>
        /// Objects currently being read, innermost last; pushes and pops must pair up, and popping
        /// an empty stack throws.
        /// </summary>
        private List<object> _deserializeStack = new List<object>();

        public void PushDeserializedObject(object o)
        {
            _deserializeStack.Add(o);
        }
        public void PopDeserializedObject()
        {
            _deserializeStack.RemoveAt(_deserializeStack.Count - 1);
        }
        #endregion

        #region (De)serialize references
        private int _curRefId;
        /// <summary>
        /// Creation recipe for one type: a plain delegate or a reflected constructor, plus an
        /// optional delegate that takes a magic key.
        /// </summary>
        private class ObjectInfo
        {
            public System.Reflection.ConstructorInfo ConstructorInfo;
            public CreateObjectDelegate CreateDelegate;
            public CreateMagicObjectDelegate CreateMagicDelegate;
        }
        #endregion

        #region Ref===============================================================
        /// <summary>
        /// Tracks one reference id while reading: Value stays null until the object is read, and
        /// SetMethods and Lists hold consumers that asked for it earlier.
        /// </summary>
        private class RefInfo
        {
            public int RefId;
            public object Value;
            public List<SetReferencedObjectDelegate> SetMethods = new List<SetReferencedObjectDelegate>();
            public List<System.Collections.IList> Lists = new List<System.Collections.IList>();
        }
        /// <summary>
        /// Reading side: reference id to its resolution state.
        /// </summary>
        private Dictionary<int, RefInfo> _refByRefId = new Dictionary<int, RefInfo>();
        /// <summary>
        /// Writing side: object to its assigned reference id, keyed by the objects' default
        /// equality.
        /// </summary>
        private Dictionary<object, int> _refIdByObject = new Dictionary<object, int>();

        /// <summary>
        /// Returns the existing id for an object seen before, or assigns the next one; a childless
        /// Style is never recorded, so every call for it yields 0.
        /// </summary>
        public int GetRefId(object v)
        {
            Style style = v as Style;
            if (style != null)
            {//Styles without children are not stored by reference
                if (style.ChildCount == 0)
                    return 0;
            }

            int retVal;
            if (_refIdByObject.TryGetValue(v, out retVal))
                return retVal;


            _curRefId++;
            _refIdByObject.Add(v, _curRefId);
            return _curRefId;
        }

        /// <summary>
        /// An id of 0 or a null value records nothing. A first sighting stores the value; an id
        /// already holding a value throws, and an id with only queued consumers just gets its
        /// value, which FixupReferences later hands to them.
        /// </summary>
        public void AddRef(int refId, object v)
        {
            if (refId == 0 || v == null)
                return;

            RefInfo refInfo;
            if (!_refByRefId.TryGetValue(refId, out refInfo))
            {
                refInfo = new RefInfo();
                refInfo.RefId = refId;
                refInfo.Value = v;
                _refByRefId.Add(refId, refInfo);
                return;
            }

            if (refInfo.Value != null)
                throw new Exception(string.Format("Reference [{0}] already resolved.", refInfo.RefId));

            refInfo.Value = v;
        }        
        /// <summary>
        /// If the object is already known the setter runs at once and is not stored; otherwise it
        /// is queued, creating the entry when needed, until FixupReferences runs.
        /// </summary>
        public void AddRefMethod(int refId, SetReferencedObjectDelegate method)
        {
            RefInfo refInfo;
            if (!_refByRefId.TryGetValue(refId, out refInfo))
            {
                refInfo = new RefInfo();
                refInfo.RefId = refId;
                refInfo.SetMethods.Add(method);
                _refByRefId.Add(refId, refInfo);
                return;
            }

            if (refInfo.Value != null)
            {
                method(refInfo.Value);
                return;
            }

            refInfo.SetMethods.Add(method);
        }
        /// <summary>
        /// Same pattern as AddRefMethod for lists: add now if resolved, else queue the list for
        /// FixupReferences.
        /// </summary>
        public void AddRefList(int refId, System.Collections.IList list)
        {
            RefInfo refInfo;
            if (!_refByRefId.TryGetValue(refId, out refInfo))
            {
                refInfo = new RefInfo();
                refInfo.RefId = refId;
                refInfo.Lists.Add(list);
                _refByRefId.Add(refId, refInfo);
                return;
            }

            if (refInfo.Value != null)
            {
                if (list is OwnedCollectionBase)
                    ((OwnedCollectionBase)list).AddWhenDeserialize(refInfo.Value);
                else
                    list.Add(refInfo.Value);
                return;
            }

            refInfo.Lists.Add(list);
        }
        #endregion

        /// <summary>
        /// Null outside InternalSerialize, since the writer is disposed and cleared when it ends.
        /// </summary>
        public C1WriterBase Writer
        {
            get { return _writer; }
        }

        public C1ReaderBase Reader
        {
            get { return _reader; }
        }

        /// <summary>
        /// Second-from-top of the deserialize stack; needs at least two pushed objects or the index
        /// throws.
        /// </summary>
        public object ParentObject
        {
            get { return _deserializeStack[_deserializeStack.Count - 2]; }
        }
        /// <summary>
        /// Top of the deserialize stack; throws when the stack is empty.
        /// </summary>
        public object CurrentObject
        {
            get { return _deserializeStack[_deserializeStack.Count - 1]; }
        }

        public List<object> DeserializeStack
        {
            get { return _deserializeStack; }
        }
        #endregion
    }
    #endregion
}
