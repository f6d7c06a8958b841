/*
 * Writes an object graph to a stream and keeps the lookup tables used to turn types, type names
 * and numeric ids into serializers and new instances. The static constructor fills static tables
 * once, and most code guards them with locks on the tables themselves. Each instance adds its own
 * alias-to-creator links in its constructor through RegisterAliasWithId. WriteContent creates the
 * writer, resets the object numbering used by GetObjectId, writes the settings and then the root,
 * and always disposes the writer. PrepareValue and CreateInstanceByName build objects;
 * ResolveReference, AddReferenceCallback and AddReferenceList tie numbered references to objects
 * whether the object or its first use is seen first; PushObject and PopObject maintain the stack
 * read by CurrentObject and ParentObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using C1.Util;
using C1.FenleVelClient;
using Reporting.Serialization;

namespace App.Serialization
{
    /// <summary>
    /// 具体序列化类，支持对象引用及循环引用，支持值类型，支持对象自定义序列化。
    /// </summary>
    internal class DocumentSerializer : Reporting.Serialization.DocumentSerializer
    {
        public const int InitialCapacity = 1000;
        /// <summary>
        /// Serializer cache keyed by a type name, used by GetSerializer when the type code is 0. It
        /// is filled lazily on a miss, shared by every instance and accessed under a lock on the
        /// dictionary itself.
        /// </summary>
        private static readonly Dictionary<string, ValueVisitor> serializersByName = new Dictionary<string, ValueVisitor>();
        /// <summary>
        /// The same cache keyed by a nonzero type code. Because it is static, the serializer that
        /// the first instance resolves for a code is returned for that code to all later instances.
        /// </summary>
        private static readonly Dictionary<int, ValueVisitor> serializersById = new Dictionary<int, ValueVisitor>();
        /// <summary>
        /// Serializers registered up front by the static constructor. GetSerializerForObject looks
        /// them up by exact runtime type.
        /// </summary>
        private static readonly Dictionary<Type, ValueVisitor> serializersByType = new Dictionary<Type, ValueVisitor>();
        /// <summary>
        /// Creator entries keyed by cached type name. It holds entries from
        /// RegisterCreatorWithArgument and also entries that CreateInstanceByName builds by
        /// reflection on a miss.
        /// </summary>
        private static readonly Dictionary<string, CreatorEntry> creatorsByName = new Dictionary<string, CreatorEntry>();
        /// <summary>
        /// Creator entries keyed by Type, read by CreateInstance. Reflection-built entries are
        /// never added here, so CreateInstance knows only types registered explicitly.
        /// </summary>
        private static readonly Dictionary<Type, CreatorEntry> creatorsByType = new Dictionary<Type, CreatorEntry>();
        /// <summary>
        /// Per-type cache for GetCachedTypeName, so each type's qualified name is computed once.
        /// </summary>
        private static readonly Dictionary<Type, string> typeNames = new Dictionary<Type, string>();
        private ObjectWriter writer;
        private ReaderBase reader;
        /// <summary>
        /// Counter behind GetObjectId. WriteContent resets it to 1, so the first id handed out is
        /// 2.
        /// </summary>
        private int lastObjectId;
        /// <summary>
        /// Per-instance alias names that point at the same CreatorEntry objects as creatorsByName.
        /// RegisterAliasWithId fills it, and CreateInstanceByName checks it before the static name
        /// map.
        /// </summary>
        private Dictionary<string, CreatorEntry> aliasCreatorsByName = new Dictionary<string, CreatorEntry>();
        private Dictionary<int, CreatorEntry> aliasCreatorsById = new Dictionary<int, CreatorEntry>();
        /// <summary>
        /// Maps a reference number to its pending state, so an object can be asked for by number
        /// before or after the object itself is registered.
        /// </summary>
        private Dictionary<int, PendingReference> pendingReferences = new Dictionary<int, PendingReference>();
        /// <summary>
        /// Object-to-id map for the current write. WriteContent clears it at the start and the end,
        /// so ids never carry over from one document to the next.
        /// </summary>
        private Dictionary<object, int> objectIds = new Dictionary<object, int>();
        /// <summary>
        /// Stack of objects being processed. The last element is CurrentObject and the one before
        /// it is ParentObject.
        /// </summary>
        private List<object> objectStack = new List<object>();

        /// <summary>
        /// Runs once before the class is first used and fills the static serializer and creator
        /// tables. Every registration goes through Dictionary.Add, so registering a type twice
        /// throws ArgumentException, whether here or in a later external call.
        /// </summary>
        static DocumentSerializer()
        {
            // Each serializer is passed as its Instance member. GetSerializerInstance expects any
            // serializer type found by name or id to expose a static field of that name.
            RegisterSerializer(typeof(Version), VersionSerializer.Instance);
            RegisterSerializer(typeof(Font), FontSerializer.Instance);
            RegisterSerializer(typeof(SolidBrush), SolidBrushSerializer.Instance);
            RegisterSerializer(typeof(LinearGradientBrush), LinearGradientBrushSerializer.Instance);
            RegisterSerializer(typeof(HatchBrush), HatchBrushSerializer.Instance);
            RegisterSerializer(typeof(Blend), BlendSerializer.Instance);
            RegisterSerializer(typeof(ColorBlend), ColorBlendSerializer.Instance);
            RegisterSerializer(typeof(PathGradientBrush), PathGradientBrushSerializer.Instance);
            // The instance constructor also aliases this LineSpec type under the name
            // TextureBrushSerializer with id 10010.
            RegisterSerializer(typeof(TextureBrush), LineSpec.Instance);
            // CodeRange has both a serializer here and a creator below, so CodeRangeSerializer can
            // write it and CreateInstance can build it.
            RegisterSerializer(typeof(CodeRange), CodeRangeSerializer.Instance);
            // Each creator binds an instance method of the single InstanceFactory.Default.
            // RegisterCreator passes no argument creator, so CreateInstance and
            // CreateInstanceByName call these delegates without parameters.
            RegisterCreator(typeof(DictionaryImageLink), new ObjectCreator(InstanceFactory.Default.NewDictionaryImageLink));
            RegisterCreator(typeof(DictionaryIconLink), new ObjectCreator(InstanceFactory.Default.NewDictionaryIconLink));
            RegisterCreator(typeof(OutlineNodeCollection), new ObjectCreator(InstanceFactory.Default.NewOutlineNodeCollection));
            RegisterCreator(typeof(ArrayList), new ObjectCreator(InstanceFactory.Default.NewArrayList));
            RegisterCreator(typeof(TabPositionCollection), new ObjectCreator(InstanceFactory.Default.NewTabPositionCollection));
            RegisterCreator(typeof(C1AnchorCollection), new ObjectCreator(InstanceFactory.Default.NewC1AnchorCollection));
            RegisterCreator(typeof(StyleCollection), new ObjectCreator(InstanceFactory.Default.NewStyleCollection));
            RegisterCreator(typeof(ParagraphObjectCollection), new ObjectCreator(InstanceFactory.Default.NewParagraphObjectCollection));
            RegisterCreator(typeof(LineDef), new ObjectCreator(InstanceFactory.Default.NewLineDef));
            RegisterCreator(typeof(PageColumnDefCollection), new ObjectCreator(InstanceFactory.Default.NewPageColumnDefCollection));
            RegisterCreator(typeof(C1PrintDocument), new ObjectCreator(InstanceFactory.Default.NewC1PrintDocument));
            RegisterCreator(typeof(DocumentInfo), new ObjectCreator(InstanceFactory.Default.NewDocumentInfo));
            RegisterCreator(typeof(PageColumnDef), new ObjectCreator(InstanceFactory.Default.NewPageColumnDef));
            RegisterCreator(typeof(C1Anchor), new ObjectCreator(InstanceFactory.Default.NewC1Anchor));
            RegisterCreator(typeof(C1AnchorText), new ObjectCreator(InstanceFactory.Default.NewC1AnchorText));
            RegisterCreator(typeof(C1LinkTargetUser), new ObjectCreator(InstanceFactory.Default.NewC1LinkTargetUser));
            RegisterCreator(typeof(C1LinkTargetAnchor), new ObjectCreator(InstanceFactory.Default.NewC1LinkTargetAnchor));
            RegisterCreator(typeof(C1LinkTargetExternalAnchor), new ObjectCreator(InstanceFactory.Default.NewC1LinkTargetExternalAnchor));
            RegisterCreator(typeof(C1LinkTargetFile), new ObjectCreator(InstanceFactory.Default.NewC1LinkTargetFile));
            RegisterCreator(typeof(C1LinkTargetDocumentLocation), new ObjectCreator(InstanceFactory.Default.NewC1LinkTargetDocumentLocation));
            RegisterCreator(typeof(C1Hyperlink), new ObjectCreator(InstanceFactory.Default.NewC1Hyperlink));
            RegisterCreator(typeof(RenderObjectCollection), new ObjectCreator(InstanceFactory.Default.NewRenderObjectCollection));
            RegisterCreator(typeof(LayoutChangeNewPage), new ObjectCreator(InstanceFactory.Default.NewLayoutChangeNewPage));
            RegisterCreator(typeof(LayoutChangeNewColumn), new ObjectCreator(InstanceFactory.Default.NewLayoutChangeNewColumn));
            RegisterCreator(typeof(LayoutChangeNewLine), new ObjectCreator(InstanceFactory.Default.NewLayoutChangeNewLine));
            RegisterCreator(typeof(LayoutChangeNoBreak), new ObjectCreator(InstanceFactory.Default.NewLayoutChangeNoBreak));
            RegisterCreator(typeof(PageLayout), new ObjectCreator(InstanceFactory.Default.NewPageLayout));
            RegisterCreator(typeof(Style), new ObjectCreator(InstanceFactory.Default.NewStyle));
            RegisterCreator(typeof(Tag), new ObjectCreator(InstanceFactory.Default.NewTag));
            RegisterCreator(typeof(TagStringInputParams), new ObjectCreator(InstanceFactory.Default.NewTagStringInputParams));
            RegisterCreator(typeof(TagListInputParamsItem), new ObjectCreator(InstanceFactory.Default.NewTagListInputParamsItem));
            RegisterCreator(typeof(TagListInputParamsItemCollection), new ObjectCreator(InstanceFactory.Default.NewTagListInputParamsItemCollection));
            RegisterCreator(typeof(TagDateTimeInputParams), new ObjectCreator(InstanceFactory.Default.NewTagDateTimeInputParams));
            RegisterCreator(typeof(TagNumericInputParams), new ObjectCreator(InstanceFactory.Default.NewTagNumericInputParams));
            RegisterCreator(typeof(PageNumberingChange), new ObjectCreator(InstanceFactory.Default.NewPageNumberingChange));
            RegisterCreator(typeof(CodeRange), new ObjectCreator(InstanceFactory.Default.NewCodeRange));
            RegisterCreator(typeof(CodeRanges), new ObjectCreator(InstanceFactory.Default.NewCodeRanges));
            RegisterCreator(typeof(C1PageSettings), new ObjectCreator(InstanceFactory.Default.NewC1PageSettings));
            // FormatVersion is built by the factory method named NewSettings.
            RegisterCreator(typeof(FormatVersion), new ObjectCreator(InstanceFactory.Default.NewSettings));
            RegisterCreator(typeof(SystemInfo), new ObjectCreator(InstanceFactory.Default.NewSystemInfo));
            RegisterCreator(typeof(RenderArea), new ObjectCreator(InstanceFactory.Default.NewRenderArea));
            RegisterCreator(typeof(RenderEmpty), new ObjectCreator(InstanceFactory.Default.NewRenderEmpty));
            RegisterCreator(typeof(RenderGraphics), new ObjectCreator(InstanceFactory.Default.NewRenderGraphics));
            RegisterCreator(typeof(RenderImage), new ObjectCreator(InstanceFactory.Default.NewRenderImage));
            RegisterCreator(typeof(ParagraphText), new ObjectCreator(InstanceFactory.Default.NewParagraphText));
            RegisterCreator(typeof(ParagraphImage), new ObjectCreator(InstanceFactory.Default.NewParagraphImage));
            RegisterCreator(typeof(RenderParagraph), new ObjectCreator(InstanceFactory.Default.NewRenderParagraph));
            RegisterCreator(typeof(RenderRichText), new ObjectCreator(InstanceFactory.Default.NewRenderRichText));
            RegisterCreator(typeof(LineProps), new ObjectCreator(InstanceFactory.Default.NewLineProps));
            RegisterCreator(typeof(RenderLine), new ObjectCreator(InstanceFactory.Default.NewRenderLine));
            RegisterCreator(typeof(PolygonProps), new ObjectCreator(InstanceFactory.Default.NewPolygonProps));
            RegisterCreator(typeof(RenderPolygon), new ObjectCreator(InstanceFactory.Default.NewRenderPolygon));
            RegisterCreator(typeof(RectangleProps), new ObjectCreator(InstanceFactory.Default.NewRectangleProps));
            RegisterCreator(typeof(RenderRectangle), new ObjectCreator(InstanceFactory.Default.NewRenderRectangle));
            RegisterCreator(typeof(RenderEllipse), new ObjectCreator(InstanceFactory.Default.NewRenderEllipse));
            RegisterCreator(typeof(EllipsePartProps), new ObjectCreator(InstanceFactory.Default.NewEllipsePartProps));
            RegisterCreator(typeof(RenderPie), new ObjectCreator(InstanceFactory.Default.NewRenderPie));
            RegisterCreator(typeof(ArcProps), new ObjectCreator(InstanceFactory.Default.NewArcProps));
            RegisterCreator(typeof(RenderArc), new ObjectCreator(InstanceFactory.Default.NewRenderArc));
            RegisterCreator(typeof(RoundRectangleProps), new ObjectCreator(InstanceFactory.Default.NewRoundRectangleProps));
            RegisterCreator(typeof(RenderRoundRectangle), new ObjectCreator(InstanceFactory.Default.NewRenderRoundRectangle));
            RegisterCreator(typeof(TabPosition), new ObjectCreator(InstanceFactory.Default.NewTabPosition));
            RegisterCreator(typeof(RenderText), new ObjectCreator(InstanceFactory.Default.NewRenderText));
            RegisterCreator(typeof(RenderToc), new ObjectCreator(InstanceFactory.Default.NewRenderToc));
            RegisterCreator(typeof(RenderTocItem), new ObjectCreator(InstanceFactory.Default.NewRenderTocItem));
            RegisterCreator(typeof(TableRow), new ObjectCreator(InstanceFactory.Default.NewTableRow));
            RegisterCreator(typeof(TableCol), new ObjectCreator(InstanceFactory.Default.NewTableCol));
            RegisterCreator(typeof(TableRowCollection), new ObjectCreator(InstanceFactory.Default.NewTableRowCollection));
            RegisterCreator(typeof(TableColCollection), new ObjectCreator(InstanceFactory.Default.NewTableColCollection));
            RegisterCreator(typeof(TableCell), new ObjectCreator(InstanceFactory.Default.NewTableCell));
            RegisterCreator(typeof(TableCellCollection), new ObjectCreator(InstanceFactory.Default.NewTableCellCollection));
            RegisterCreator(typeof(TableVectorGroup), new ObjectCreator(InstanceFactory.Default.NewTableVectorGroup));
            RegisterCreator(typeof(TableVectorGroupCollection), new ObjectCreator(InstanceFactory.Default.NewTableVectorGroupCollection));
            RegisterCreator(typeof(UserCellGroup), new ObjectCreator(InstanceFactory.Default.NewUserCellGroup));
            RegisterCreator(typeof(UserCellGroupCollection), new ObjectCreator(InstanceFactory.Default.NewUserCellGroupCollection));
            RegisterCreator(typeof(RenderTable), new ObjectCreator(InstanceFactory.Default.NewRenderTable));
            RegisterCreator(typeof(OutlineNode), new ObjectCreator(InstanceFactory.Default.NewOutlineNode));
            RegisterCreator(typeof(DictionaryIcon), new ObjectCreator(InstanceFactory.Default.NewDictionaryIcon));
            RegisterCreator(typeof(DictionaryImage), new ObjectCreator(InstanceFactory.Default.NewDictionaryImage));
            RegisterCreator(typeof(C1HyperlinkTextAttrs), new ObjectCreator(InstanceFactory.Default.NewC1HyperlinkTextAttrs));
            RegisterCreator(typeof(C1LinkTargetPage), new ObjectCreator(InstanceFactory.Default.NewC1LinkTargetPage));
            RegisterCreator(typeof(TagListInputParams), new ObjectCreator(InstanceFactory.Default.NewTagListInputParams));
            RegisterCreator(typeof(TagBoolInputParams), new ObjectCreator(InstanceFactory.Default.NewTagBoolInputParams));
        }

        /// <summary>
        /// 创建序列化器
        /// </summary>
        public DocumentSerializer()
        {
            // Each instance registers the same 17 alias names with fixed ids from 10001 to 10017
            // through the override below. That override also links an alias to a creator when one
            // is registered under the type's cached name.
            RegisterAliasWithId(typeof(StringCollectionSerializer), "StringCollectionSerializer", 10001);
            RegisterAliasWithId(typeof(VersionSerializer), "VersionSerializer", 10002);
            RegisterAliasWithId(typeof(FontSerializer), "FontSerializer", 10003);
            RegisterAliasWithId(typeof(SolidBrushSerializer), "SolidBrushSerializer", 10004);
            RegisterAliasWithId(typeof(HatchBrushSerializer), "HatchBrushSerializer", 10005);
            RegisterAliasWithId(typeof(BlendSerializer), "BlendSerializer", 10006);
            RegisterAliasWithId(typeof(ColorBlendSerializer), "ColorBlendSerializer", 10007);
            RegisterAliasWithId(typeof(LinearGradientBrushSerializer), "LinearGradientBrushSerializer", 10008);
            RegisterAliasWithId(typeof(PathGradientBrushSerializer), "PathGradientBrushSerializer", 10009);
            // LineSpec gets the alias TextureBrushSerializer, matching its static registration for
            // TextureBrush.
            RegisterAliasWithId(typeof(LineSpec), "TextureBrushSerializer", 10010);
            RegisterAliasWithId(typeof(CollectionSerializer), "ListSerializer", 10011);
            RegisterAliasWithId(typeof(InlineCollectionSerializer), "ListRefsSerializer", 10012);
            RegisterAliasWithId(typeof(ColorStop), "ListItemsNoReferencedSerializer", 10013);
            RegisterAliasWithId(typeof(OwnedCollectionSerializer), "OwnedCollectionBaseSerializer", 10014);
            RegisterAliasWithId(typeof(InlineOwnedCollectionSerializer), "OwnedCollectionBaseRefsSerializer", 10015);
            RegisterAliasWithId(typeof(PlainOwnedCollectionSerializer), "OwnedCollectionBaseItemsNoReferencedSerializer", 10016);
            RegisterAliasWithId(typeof(CodeRangeSerializer), "CodeRangeSerialier", 10017);
        }

        /// <summary>
        /// Turns a serializer type into its singleton by reading a static field named Instance of
        /// any visibility. A missing field throws, a field holding null throws, and a value that is
        /// not a ValueVisitor fails at the cast.
        /// </summary>
        private ValueVisitor GetSerializerInstance(Type type)
        {
            FieldInfo field = type.GetField("Instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (field == null)
            {
                throw new Exception(string.Format("ObjectSerializer [{0}] has invalid implementation.", type.FullName));
            }

            ValueVisitor u1 = (ValueVisitor)field.GetValue(null);
            if (u1 == null)
            {
                throw new Exception(string.Format("ObjectSerializer [{0}] has invalid implementation.", type.FullName));
            }

            return u1;
        }

        /// <summary>
        /// Returns the name under which a type is keyed in creatorsByName; GetSerializedName also
        /// falls back to it when the type has no alias.
        /// </summary>
        private static string GetCachedTypeName(Type type)
        {
            lock (typeNames)
            {
                string text;
                // Lookup and insert both happen inside the lock, so a Type is named and added once
                // even when calls run at the same time.
                if (typeNames.TryGetValue(type, out text))
                {
                    return text;
                }

                // Types from the assembly that defines C1PrintDocument pass false as the second
                // argument of GetQualifiedTypeName, and all other types pass true.
                text = typeof(C1PrintDocument).Assembly == type.Assembly ? GetQualifiedTypeName(type, false) : GetQualifiedTypeName(type, true);
                typeNames.Add(type, text);
                return text;
            }
        }

        /// <summary>
        /// 开始序列化。
        /// </summary>
        /// <param name="stream">序列化数据写入目标流。</param>
        /// <param name="serializedObject">要序列化的对象</param>
        protected override void WriteContent(Stream stream, object serializedObject)
        {
            // Only the C1db format gets a writer. Any other format throws before the try block, so
            // objectIds and the writer field are left as they were.
            BeldaTorFormatEnum enumDocFormat = this.GetFormat();
            if (enumDocFormat == BeldaTorFormatEnum.C1db)
            {
                this.writer = new SerializationWriter(stream);
            }
            else
            {
                throw new Exception(string.Format("[{0}] does not support [{1}] document format.", GetType(), this.GetFormat()));
            }

            ((StreamWriterBase)this.writer).SetContext(this);
            try
            {
                // Restarting at 1 makes numbering independent of earlier writes. The first object
                // GetObjectId numbers gets 2, the next gets 3.
                this.lastObjectId = 1;
                this.objectIds.Clear();
                // A root that implements IFormatVersioned supplies its version as the settings.
                // Any other root sets the settings to null.
                IFormatVersioned documentSerializeInfo = serializedObject as IFormatVersioned;
                base.SetSettings(documentSerializeInfo == null ? null : documentSerializeInfo.GetVersion());
                // The settings are written before the root object, so they lead the written data.
                this.writer.WriteSerializable(this.GetSettings(), false, false);
                this.writer.WriteObjectFlags(serializedObject, true, true);
            }
            finally
            {
                // Cleanup runs on success and on failure. The ids are dropped and the writer is
                // disposed and set to null, so the Writer property is null outside a write.
                this.objectIds.Clear();
                if (this.writer != null)
                {
                    this.writer.Dispose();
                    this.writer = null;
                }
            }
        }

        /// <summary>
        /// Returns 0 for a type without alias data and the alias id otherwise. GetSerializer and
        /// CreateInstanceByName treat a code of 0 as "look up by name instead".
        /// </summary>
        internal int GetTypeId(Type type)
        {
            AliasInfo k = this.GetAliasInfo(type);
            if (k == null)
            {
                return 0;
            }

            return k.GetId();
        }

        /// <summary>
        /// 获取新的对象。
        /// </summary>
        /// <param name="typeName">对象的类型。</param>
        /// <param name="typeCode">对象的类型ID。</param>
        /// <param name="preSetType">若非空，则按此类型创建对象。</param>
        /// <param name="propertyValue">返回获取到的新的对象。</param>
        /// <param name="newValueType">返回获取到的对象是否为值类型。</param>
        internal void PrepareValue(string typeName, int typeCode, Type preSetType, ref object propertyValue, out bool newValueType)
        {
            // A value passed in is kept and only inspected. newValueType is true only when the
            // caller passed a non-null value type; an object created here always reports false.
            newValueType = false;
            if (propertyValue == null)
            {
                // A preset type takes priority over the name and code. It goes through
                // CreateInstance, which knows only registered types, whereas the name path can
                // fall back to reflection.
                if (preSetType == null)
                {
                    propertyValue = this.CreateInstanceByName(typeName, typeCode);
                }
                else
                {
                    propertyValue = this.CreateInstance(preSetType);
                }
            }
            else
            {
                Type type = propertyValue.GetType();
                if (type.IsValueType)
                {
                    newValueType = true;
                }
            }
        }

        /// <summary>
        /// Adds to serializersByType under its lock. A duplicate type throws from Dictionary.Add.
        /// </summary>
        protected static void RegisterSerializer(Type type, ValueVisitor serializer)
        {
            lock (serializersByType)
            {
                serializersByType.Add(type, serializer);
            }
        }

        public static void RegisterCreator(Type type, ObjectCreator parameterLessConstructor)
        {
            RegisterCreatorWithArgument(type, parameterLessConstructor, null);
        }

        /// <summary>
        /// Stores both delegates in one CreatorEntry shared by the name map and the type map, so
        /// alias links made later point at the same entry. The name map is written first, so a type
        /// registered twice fails there before the type map is touched.
        /// </summary>
        public static void RegisterCreatorWithArgument(Type type, ObjectCreator parameterLessConstructor, ArgumentCreator oneParameterlessConstructor)
        {
            CreatorEntry aay = new CreatorEntry();
            aay.Creator = parameterLessConstructor;
            aay.CreatorWithArgument = oneParameterlessConstructor;
            lock (creatorsByName)
            {
                creatorsByName.Add(GetCachedTypeName(type), aay);
            }

            lock (creatorsByType)
            {
                creatorsByType.Add(type, aay);
            }
        }

        /// <summary>
        /// 获取类型的类型转换器。
        /// </summary>
        /// <param name="type">要获取其类型转换器的类型对象。</param>
        public static TypeConverter GetTypeName(Type type)
        {
            // Color uses a shared converter instance from XmlDocumentSerializer instead of the
            // TypeDescriptor lookup.
            if (type == typeof(Color))
            {
                return Reporting.Serialization.Pairs.XmlDocumentSerializer.ColorConverterInstance;
            }

            TypeConverter result;
            try
            {
                result = TypeDescriptor.GetConverter(type);
                // A converter is kept only when IsCustomConverter accepts it. Otherwise the result
                // is null, which tells callers the type has no usable converter.
                if (!IsCustomConverter(result))
                {
                    result = null;
                }
            }
            catch
            {
                // Any exception from the lookup or the check is swallowed and reported as null.
                result = null;
            }

            return result;
        }

        /// <summary>
        /// 获取对象的序列化器。
        /// </summary>
        /// <param name="propertyValue">对象的类型被用于寻找对应的序列化器。</param>
        public static ValueVisitor GetSerializerForObject(object propertyValue)
        {
            ValueVisitor u1;
            // Only the exact runtime type matches, so a subclass of a registered type gets null. A
            // null argument throws at GetType.
            if (serializersByType.TryGetValue(propertyValue.GetType(), out u1))
            {
                return u1;
            }

            return null;
        }

        /// <summary>
        /// 获取对象的序列化器。
        /// </summary>
        /// <param name="typeName">对象的类型。</param>
        /// <param name="typeCode">对象的类型ID。</param>
        public ValueVisitor GetSerializer(string typeName, int typeCode)
        {
            // Serializers are cached by name when the code is 0 and by code otherwise. On a miss,
            // this instance's alias data resolves the type, GetSerializerInstance reads its
            // Instance singleton, and the result goes into the static cache.
            ValueVisitor result;
            if (typeCode == 0)
            {
                lock (serializersByName)
                {
                    if (serializersByName.TryGetValue(typeName, out result))
                    {
                        return result;
                    }

                    // Resolution happens inside the lock, so two threads asking for the same
                    // unknown name cannot both add it.
                    Type type = this.FormatFromExtension(typeName);
                    if (type == null)
                    {
                        // An unknown name throws instead of returning null. Every cached value
                        // comes from GetSerializerInstance, which also refuses null, so this
                        // method never returns null.
                        throw new Exception(string.Format("Can not find type [{0}].", typeName));
                    }

                    result = this.GetSerializerInstance(type);
                    serializersByName.Add(typeName, result);
                    return result;
                }
            }

            // Example: the first request for a given code calls GetTypeById and reflects over the
            // type; a second request for that code returns the cached instance without either
            // step.
            lock (serializersById)
            {
                if (serializersById.TryGetValue(typeCode, out result))
                {
                    return result;
                }

                Type type2 = this.GetTypeById(typeCode);
                if (type2 == null)
                {
                    throw new Exception(string.Format("Can not find type [{0}].", typeCode));
                }

                result = this.GetSerializerInstance(type2);
                serializersById.Add(typeCode, result);
                return result;
            }
        }

        /// <summary>
        /// 注册序列化类型（内置类或用户实现类）。
        /// </summary>
        /// <param name="type">序列化类型对象（并非序列化器本身）的类型。</param>
        /// <param name="typeName">序列化类型名。</param>
        /// <param name="typeCode">类型ID，非零时同时按ID登记。</param>
        public override void RegisterAliasWithId(Type type, string typeName, int typeCode)
        {
            // The base registration runs first. If a creator exists under the type's cached name,
            // the alias name, and a nonzero id, are then mapped to that same entry so
            // CreateInstanceByName can build objects from alias data. A type without a creator
            // gets only the base registration.
            base.RegisterAliasWithId(type, typeName, typeCode);
            string text = GetCachedTypeName(type);
            CreatorEntry aay;
            if (creatorsByName.TryGetValue(text, out aay))
            {
                // Dictionary.Add throws if this instance has already registered the same alias
                // name or the same id.
                aliasCreatorsByName.Add(typeName, aay);
                if (typeCode != 0)
                {
                    aliasCreatorsById.Add(typeCode, aay);
                }
            }
        }

        /// <summary>
        /// 获取类型的类型名。
        /// </summary>
        /// <param name="type">要获取其类型名的类型对象。</param>
        public string GetSerializedName(Type type)
        {
            // An alias takes precedence. Otherwise the name from GetCachedTypeName is used,
            // computed once per type.
            AliasInfo k = this.GetAliasInfo(type);
            if (k != null)
            {
                return k.GetAlias();
            }

            return GetCachedTypeName(type);
        }

        /// <summary>
        /// 获取对象的类型名。
        /// </summary>
        /// <param name="propertyValue">该参数的类型被用于获取类型名。</param>
        public string GetSerializedNameOf(object propertyValue)
        {
            // A null argument throws at GetType.
            return this.GetSerializedName(propertyValue.GetType());
        }

        /// <summary>
        /// 获取类型名表示类型的类型。
        /// </summary>
        /// <param name="typeName">要获取其类型对象的类型名。</param>
        public Type FormatFromExtension(string typeName)
        {
            // Aliases registered with this instance are tried first. Only a name without an alias
            // goes to ColorComparer.ResolveType, and a null result from it is returned as is.
            Type type = this.GetTypeByAlias(typeName);
            if (type == null)
            {
                type = ColorComparer.ResolveType(typeName);
            }

            return type;
        }

        /// <summary>
        /// 创建类型的新实例。
        /// </summary>
        /// <param name="type">要创建其实例的类型对象。</param>
        public object CreateInstance(Type type)
        {
            // Only types in creatorsByType can be built here. If the entry has an argument creator
            // and the type has an alias, the alias string is passed to it; otherwise the
            // parameterless creator is used. An unregistered type throws even if it has a suitable
            // constructor.
            CreatorEntry aay;
            if (creatorsByType.TryGetValue(type, out aay))
            {
                if (aay.CreatorWithArgument == null)
                {
                    return aay.Creator();
                }

                string text;
                if (this.TryGetAlias(type, out text))
                {
                    return aay.CreatorWithArgument(text);
                }

                return aay.Creator();
            }

            throw new Exception(string.Format("Type [{0}] has no parameterless constructor.", type.Name));
        }

        /// <summary>
        /// 按类型名或类型ID创建新对象，类型ID具有较高优先级。
        /// </summary>
        /// <param name="typeName">对象的类型。</param>
        /// <param name="typeCode">对象的类型ID。</param>
        public object CreateInstanceByName(string typeName, int typeCode)
        {
            // Lookup order is alias by nonzero id, then alias by name, then the static name map,
            // then reflection. Example: with code 0 and a name nobody registered,
            // FormatFromExtension resolves the type and a constructor of any visibility is found
            // for the parameter types ColorComparer.EmptyTypes. An entry holding only that
            // constructor is cached in creatorsByName, so the next call with that name skips
            // reflection.
            CreatorEntry aay;
            if (typeCode == 0 || !aliasCreatorsById.TryGetValue(typeCode, out aay))
            {
                if (!aliasCreatorsByName.TryGetValue(typeName, out aay))
                {
                    // The shared name map is read and extended under its own lock, the same lock
                    // RegisterCreatorWithArgument takes.
                    lock (creatorsByName)
                    {
                        if (!creatorsByName.TryGetValue(typeName, out aay))
                        {
                            Type type = this.FormatFromExtension(typeName);
                            if (type == null)
                            {
                                throw new Exception(string.Format("Can not find type [{0}].", typeName));
                            }

                            aay = new CreatorEntry();
                            aay.Constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, ColorComparer.EmptyTypes, null);
                            if (aay.Constructor == null)
                            {
                                throw new Exception(string.Format("Type [{0}] has no parameterless constructor.", typeName));
                            }

                            creatorsByName.Add(typeName, aay);
                        }
                    }
                }
            }

            // An argument creator is used only when the resolved type has an alias. The type is
            // found by name when the code is 0 and through GetTypeById otherwise. Without an
            // alias, control falls through to the options below.
            if (aay.CreatorWithArgument != null)
            {
                Type type2;
                if (typeCode == 0)
                {
                    type2 = this.FormatFromExtension(typeName);
                }
                else
                {
                    type2 = this.GetTypeById(typeCode);
                }

                string text;
                if (this.TryGetAlias(type2, out text))
                {
                    return aay.CreatorWithArgument(text);
                }
            }

            // A registered delegate is preferred. The reflected constructor is the fallback for
            // entries built by reflection above.
            if (aay.Creator != null)
            {
                return aay.Creator();
            }

            return aay.Constructor.Invoke(null);
        }

        /// <summary>
        /// 申请将一个对象缓存入内部队列以备其他对象获取。
        /// </summary>
        /// <param name="serializedObject">被缓存对象。</param>
        public void PushObject(object serializedObject)
        {
            // Every PushObject needs a matching PopObject, because CurrentObject and ParentObject
            // count from the end of the list.
            this.objectStack.Add(serializedObject);
        }

        /// <summary>
        /// 释放最近申请缓存的对象。
        /// </summary>
        public void PopObject()
        {
            // Popping an empty stack throws ArgumentOutOfRangeException from RemoveAt.
            this.objectStack.RemoveAt(this.objectStack.Count - 1);
        }

        /// <summary>
        /// 获取对象的引用编号。
        /// </summary>
        /// <param name="serializedObject">要获取其引用编号的对象。</param>
        public int GetObjectId(object serializedObject)
        {
            // A Style with no children gets 0 and is never entered in objectIds. Any other object
            // is numbered the first time it is seen: after the reset in WriteContent the first
            // gets 2 and the next 3, and asking again for the first still returns 2.
            Style obj = serializedObject as Style;
            if (obj != null && obj.ChildCount == 0)
            {
                return 0;
            }

            int result;
            // The dictionary uses the default comparer, so equality follows the objects' own
            // Equals and GetHashCode, and two equal objects share one id.
            if (this.objectIds.TryGetValue(serializedObject, out result))
            {
                return result;
            }

            this.lastObjectId++;
            this.objectIds.Add(serializedObject, this.lastObjectId);
            return this.lastObjectId;
        }

        /// <summary>
        /// 登记引用序数对应的对象。
        /// </summary>
        /// <param name="reference">对象引用序数。</param>
        /// <param name="value">对象。</param>
        public void ResolveReference(int reference, object value)
        {
            // Reference 0 and a null value are ignored. An unknown reference is stored with its
            // value, a reference that had only callbacks or lists queued takes the value, and a
            // second value for the same reference throws. Example: after ResolveReference(5, a),
            // AddReferenceCallback(5, f) calls f(a) at once.
            if (reference == 0 || value == null)
            {
                return;
            }

            PendingReference aac1;
            if (!this.pendingReferences.TryGetValue(reference, out aac1))
            {
                aac1 = new PendingReference();
                aac1.Id = reference;
                aac1.Value = value;
                this.pendingReferences.Add(reference, aac1);
            }
            else
            {
                if (aac1.Value != null)
                {
                    // The message carries the reference id kept in the pending entry.
                    throw new Exception(string.Format("Reference [{0}] already resolved.", aac1.Id));
                }

                aac1.Value = value;
            }
        }

        /// <summary>
        /// 缓存反序列化过程中建立的步骤。
        /// </summary>
        /// <param name="reference">引用对象序号。</param>
        /// <param name="action">步骤。</param>
        public void AddReferenceCallback(int reference, ReferenceCallback action)
        {
            // An unknown reference gets a new pending entry holding the callback. If the reference
            // already has a value, the callback runs at once with that value; otherwise it is
            // queued. Reference 0 gets no special handling here, and since ResolveReference
            // ignores 0, ResolveReference never supplies a value for it.
            PendingReference aac1;
            if (!this.pendingReferences.TryGetValue(reference, out aac1))
            {
                aac1 = new PendingReference();
                aac1.Id = reference;
                aac1.Callbacks.Add(action);
                this.pendingReferences.Add(reference, aac1);
            }
            else if (aac1.Value != null)
            {
                action(aac1.Value);
            }
            else
            {
                aac1.Callbacks.Add(action);
            }
        }

        /// <summary>
        /// 缓存反序列化过程中建立的步骤。
        /// </summary>
        /// <param name="reference">引用对象序号。</param>
        /// <param name="list">对象集合。</param>
        public void AddReferenceList(int reference, IList list)
        {
            // Works like AddReferenceCallback but for lists. The list is queued on an unknown or
            // unresolved reference, and it receives the value at once when the reference is
            // already resolved.
            PendingReference aac1;
            if (!this.pendingReferences.TryGetValue(reference, out aac1))
            {
                aac1 = new PendingReference();
                aac1.Id = reference;
                aac1.Lists.Add(list);
                this.pendingReferences.Add(reference, aac1);
                return;
            }

            if (aac1.Value != null)
            {
                // OwnedCollectionBase lists are filled through AppendItem, and other lists through
                // IList.Add.
                if (list is OwnedCollectionBase)
                {
                    ((OwnedCollectionBase)list).AppendItem(aac1.Value);
                }
                else
                {
                    list.Add(aac1.Value);
                }
            }
            else
            {
                aac1.Lists.Add(list);
            }
        }

        /// <summary>
        /// 获取写入器。
        /// </summary>
        public ObjectWriter Writer
        {
            // Non-null only while WriteContent runs; the field is disposed and cleared when the
            // write ends.
            get { return this.writer; }
        }

        /// <summary>
        /// 获取读取器。
        /// </summary>
        public ReaderBase Reader
        {
            get { return this.reader; }
        }

        /// <summary>
        /// 获取当前正被序列化的对象的父对象。
        /// </summary>
        public object ParentObject
        {
            // Needs at least two pushed objects. With [document, table, cell] on the stack this
            // returns the table; with fewer than two objects the indexer throws.
            get { return this.objectStack[this.objectStack.Count - 2]; }
        }

        /// <summary>
        /// 获取当前正被序列化的对象。
        /// </summary>
        public object CurrentObject
        {
            // The most recently pushed object. With [document, table, cell] this is the cell; an
            // empty stack throws.
            get { return this.objectStack[this.objectStack.Count - 1]; }
        }

        /// <summary>
        /// Exposes the live list, not a copy, so changes made through it change what CurrentObject
        /// and ParentObject return.
        /// </summary>
        public List<object> ObjectStack
        {
            get { return this.objectStack; }
        }

        /// <summary>
        /// 类型的创建方式：构造函数、无参委托或带字符串参数的委托。
        /// </summary>
        private class CreatorEntry
        {
            /// <summary>
            /// Set only on entries built by reflection in CreateInstanceByName, and used when no
            /// delegate applies.
            /// </summary>
            public ConstructorInfo Constructor;
            /// <summary>
            /// Parameterless factory delegate supplied to RegisterCreatorWithArgument.
            /// </summary>
            public ObjectCreator Creator;
            /// <summary>
            /// Optional delegate that receives the type's alias string. It is tried first when the
            /// type has an alias.
            /// </summary>
            public ArgumentCreator CreatorWithArgument;
        }

        /// <summary>
        /// Bookkeeping for one reference number: the object once it is known, plus the callbacks
        /// and lists still waiting for it. Value stays null until ResolveReference supplies one.
        /// </summary>
        private class PendingReference
        {
            /// <summary>
            /// Kept for the "already resolved" message in ResolveReference.
            /// </summary>
            public int Id;
            public object Value;
            public List<ReferenceCallback> Callbacks = new List<ReferenceCallback>();
            public List<IList> Lists = new List<IList>();
        }

        [Serializable]
        private sealed class InstanceFactory
        {
            /// <summary>
            /// The single instance whose methods back every creator delegate the static constructor
            /// registers. The methods use no instance state, so one instance serves all callers.
            /// </summary>
            public static readonly InstanceFactory Default = new InstanceFactory();

            /// <summary>
            /// Each factory method returns object to fit the ObjectCreator delegate and builds a
            /// new instance on every call, so two created objects never share one instance.
            /// </summary>
            internal object NewDictionaryImageLink()
            {
                return new DictionaryImageLink();
            }

            internal object NewDictionaryIconLink()
            {
                return new DictionaryIconLink();
            }

            internal object NewOutlineNodeCollection()
            {
                return new OutlineNodeCollection();
            }

            /// <summary>
            /// Returns a fresh, empty ArrayList on every call; it is the registered creator for
            /// ArrayList itself.
            /// </summary>
            internal object NewArrayList()
            {
                return new ArrayList();
            }

            internal object NewTabPositionCollection()
            {
                return new TabPositionCollection();
            }

            internal object NewC1AnchorCollection()
            {
                return new C1AnchorCollection();
            }

            internal object NewStyleCollection()
            {
                return new StyleCollection();
            }

            internal object NewParagraphObjectCollection()
            {
                return new ParagraphObjectCollection();
            }

            internal object NewLineDef()
            {
                return new LineDef();
            }

            internal object NewPageColumnDefCollection()
            {
                return new PageColumnDefCollection();
            }

            /// <summary>
            /// Builds the type whose assembly decides which names GetCachedTypeName qualifies with
            /// false.
            /// </summary>
            internal object NewC1PrintDocument()
            {
                return new C1PrintDocument();
            }

            internal object NewDocumentInfo()
            {
                return new DocumentInfo();
            }

            internal object NewPageColumnDef()
            {
                return new PageColumnDef();
            }

            internal object NewC1Anchor()
            {
                return new C1Anchor();
            }

            internal object NewC1AnchorText()
            {
                return new C1AnchorText();
            }

            internal object NewC1LinkTargetUser()
            {
                return new C1LinkTargetUser();
            }

            internal object NewC1LinkTargetAnchor()
            {
                return new C1LinkTargetAnchor();
            }

            internal object NewC1LinkTargetExternalAnchor()
            {
                return new C1LinkTargetExternalAnchor();
            }

            internal object NewC1LinkTargetFile()
            {
                return new C1LinkTargetFile();
            }

            internal object NewC1LinkTargetDocumentLocation()
            {
                return new C1LinkTargetDocumentLocation();
            }

            internal object NewC1Hyperlink()
            {
                return new C1Hyperlink();
            }

            internal object NewRenderObjectCollection()
            {
                return new RenderObjectCollection();
            }

            internal object NewLayoutChangeNewPage()
            {
                return new LayoutChangeNewPage();
            }

            internal object NewLayoutChangeNewColumn()
            {
                return new LayoutChangeNewColumn();
            }

            internal object NewLayoutChangeNewLine()
            {
                return new LayoutChangeNewLine();
            }

            internal object NewLayoutChangeNoBreak()
            {
                return new LayoutChangeNoBreak();
            }

            internal object NewPageLayout()
            {
                return new PageLayout();
            }

            /// <summary>
            /// Pairs with GetObjectId, which gives 0 to any Style whose ChildCount is 0.
            /// </summary>
            internal object NewStyle()
            {
                return new Style();
            }

            internal object NewTag()
            {
                return new Tag();
            }

            internal object NewTagStringInputParams()
            {
                return new TagStringInputParams();
            }

            internal object NewTagListInputParamsItem()
            {
                return new TagListInputParamsItem();
            }

            internal object NewTagListInputParamsItemCollection()
            {
                return new TagListInputParamsItemCollection();
            }

            internal object NewTagDateTimeInputParams()
            {
                return new TagDateTimeInputParams();
            }

            internal object NewTagNumericInputParams()
            {
                return new TagNumericInputParams();
            }

            internal object NewPageNumberingChange()
            {
                return new PageNumberingChange();
            }

            /// <summary>
            /// CodeRange is the one type in this factory that also has a serializer,
            /// CodeRangeSerializer, registered in the static constructor.
            /// </summary>
            internal object NewCodeRange()
            {
                return new CodeRange();
            }

            internal object NewCodeRanges()
            {
                return new CodeRanges();
            }

            internal object NewC1PageSettings()
            {
                return new C1PageSettings();
            }

            /// <summary>
            /// Named NewSettings but returns a FormatVersion; the static constructor registers it
            /// for that type.
            /// </summary>
            internal object NewSettings()
            {
                return new FormatVersion();
            }

            internal object NewSystemInfo()
            {
                return new SystemInfo();
            }

            internal object NewRenderArea()
            {
                return new RenderArea();
            }

            internal object NewRenderEmpty()
            {
                return new RenderEmpty();
            }

            internal object NewRenderGraphics()
            {
                return new RenderGraphics();
            }

            internal object NewRenderImage()
            {
                return new RenderImage();
            }

            internal object NewParagraphText()
            {
                return new ParagraphText();
            }

            internal object NewParagraphImage()
            {
                return new ParagraphImage();
            }

            internal object NewRenderParagraph()
            {
                return new RenderParagraph();
            }

            internal object NewRenderRichText()
            {
                return new RenderRichText();
            }

            internal object NewLineProps()
            {
                return new LineProps();
            }

            internal object NewRenderLine()
            {
                return new RenderLine();
            }

            internal object NewPolygonProps()
            {
                return new PolygonProps();
            }

            internal object NewRenderPolygon()
            {
                return new RenderPolygon();
            }

            internal object NewRectangleProps()
            {
                return new RectangleProps();
            }

            internal object NewRenderRectangle()
            {
                return new RenderRectangle();
            }

            internal object NewRenderEllipse()
            {
                return new RenderEllipse();
            }

            internal object NewEllipsePartProps()
            {
                return new EllipsePartProps();
            }

            internal object NewRenderPie()
            {
                return new RenderPie();
            }

            internal object NewArcProps()
            {
                return new ArcProps();
            }

            internal object NewRenderArc()
            {
                return new RenderArc();
            }

            internal object NewRoundRectangleProps()
            {
                return new RoundRectangleProps();
            }

            internal object NewRenderRoundRectangle()
            {
                return new RenderRoundRectangle();
            }

            internal object NewTabPosition()
            {
                return new TabPosition();
            }

            internal object NewRenderText()
            {
                return new RenderText();
            }

            internal object NewRenderToc()
            {
                return new RenderToc();
            }

            internal object NewRenderTocItem()
            {
                return new RenderTocItem();
            }

            /// <summary>
            /// Rows, columns, cells, groups and their collections each have their own registered
            /// creator, so CreateInstance can build each table part on its own.
            /// </summary>
            internal object NewTableRow()
            {
                return new TableRow();
            }

            internal object NewTableCol()
            {
                return new TableCol();
            }

            internal object NewTableRowCollection()
            {
                return new TableRowCollection();
            }

            internal object NewTableColCollection()
            {
                return new TableColCollection();
            }

            internal object NewTableCell()
            {
                return new TableCell();
            }

            internal object NewTableCellCollection()
            {
                return new TableCellCollection();
            }

            internal object NewTableVectorGroup()
            {
                return new TableVectorGroup();
            }

            internal object NewTableVectorGroupCollection()
            {
                return new TableVectorGroupCollection();
            }

            internal object NewUserCellGroup()
            {
                return new UserCellGroup();
            }

            internal object NewUserCellGroupCollection()
            {
                return new UserCellGroupCollection();
            }

            internal object NewRenderTable()
            {
                return new RenderTable();
            }

            internal object NewOutlineNode()
            {
                return new OutlineNode();
            }

            internal object NewDictionaryIcon()
            {
                return new DictionaryIcon();
            }

            internal object NewDictionaryImage()
            {
                return new DictionaryImage();
            }

            internal object NewC1HyperlinkTextAttrs()
            {
                return new C1HyperlinkTextAttrs();
            }

            internal object NewC1LinkTargetPage()
            {
                return new C1LinkTargetPage();
            }

            internal object NewTagListInputParams()
            {
                return new TagListInputParams();
            }

            /// <summary>
            /// The last creator registered in the static constructor. A new factory method is
            /// reachable only through a matching RegisterCreator call there.
            /// </summary>
            internal object NewTagBoolInputParams()
            {
                return new TagBoolInputParams();
            }
        }
    }
}
