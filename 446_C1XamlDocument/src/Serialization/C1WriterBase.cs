/*
 * Writes named properties for serialization. Each value is wrapped in a
 * WriteStartProp/WriteEndProp pair, and the subclass decides the output format by implementing the
 * abstract primitive writers. WriteObject picks a path in a fixed order: null, then
 * IC1Serializable, then enum, then the system-type table, and otherwise either throws or writes
 * null. IC1Serializable objects write their own child properties by calling back into this writer
 * between their start and end, so properties nest. The overloads that take a default value write
 * nothing when the value equals that default, so a reader has to leave absent properties at their
 * defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using C1.Xaml.Document.Serialization;
using Windows.Foundation;
using Windows.UI;

namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Subclasses supply the output format by overriding the protected primitives; the public and
    /// internal overloads here only decide what is written, under which name, and whether a null
    /// flag, system alias, type name or reference id goes with it.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract class C1WriterBase : C1WriterReaderBase
    {
        /// <summary>
        /// One entry of the system-type table: Alias is passed to WriteStartProp as the sys marker,
        /// and Method writes the value's content inside that property.
        /// </summary>
        private class SysType
        {
            public string Alias;
            public WriteSysTypeDelegate Method;
            public SysType(string alias, WriteSysTypeDelegate method)
            {
                Alias = alias;
                Method = method;
            }
        }

        /// <summary>
        /// Takes the writer as an argument so the static table can hold static methods shared by
        /// every writer instance.
        /// </summary>
        private delegate void WriteSysTypeDelegate(C1WriterBase writer, object v);
        /// <summary>
        /// Lookup uses the value's exact runtime type from GetType, so only these nine types match.
        /// A long, byte, char or CultureInfo passed to WriteObject finds no entry and goes to the
        /// throw-or-null branch. Each static adapter below casts to the same type as its key.
        /// </summary>
        private static Dictionary<Type, SysType> s_SysTypes = new Dictionary<Type, SysType>
        {
            { typeof(int), new SysType(c_sysInteger, WriteSysInt) }
            , { typeof(string), new SysType(c_sysString, WriteSysString) }
            , { typeof(double), new SysType(c_sysDouble, WriteSysDouble) }
            , { typeof(float), new SysType(c_sysFloat, WriteSysFloat) }
            , { typeof(Windows.UI.Color), new SysType(c_sysColor, WriteSysColor) }
            , { typeof(DateTime), new SysType(c_sysDateTime, WriteSysDateTime) }
            , { typeof(bool), new SysType(c_sysBoolean, WriteSysBool) }
            , { typeof(C1ImageHelper), new SysType(c_sysImage, WriteSysImage) }
            , { typeof(Point), new SysType(c_sysPoint, WriteSysPoint) }
        };

        /// <summary>
        /// Opens a property that WriteEndProp must close, in nested order. isNull marks a value
        /// with no content. Callers pass a non-null type only when typeNameEncoding is not None,
        /// except in the enum path, and pass refId 0 when the object is not to be referenced.
        /// </summary>
        protected abstract void WriteStartProp(string name, bool isNull, string sys, Type type, C1TypeNameEncodingMode typeNameEncoding, int refId);
        protected abstract void WriteEndProp();
        /// <summary>
        /// Each of these writes only the content of the property currently open; none opens one, so
        /// they must be called between WriteStartProp and WriteEndProp.
        /// </summary>
        protected abstract void WriteChar(char v);
        protected abstract void WriteString(string v);
        protected abstract void WriteInt(int v);
        protected abstract void WriteLong(long v);
        protected abstract void WriteEnum<T>(T v) where T : struct;
        protected abstract void WriteBool(bool v);
        protected abstract void WriteDouble(double v);
        protected abstract void WriteFloat(float v);
        protected abstract void WriteColor(Color v);
        protected abstract void WriteCultureInfo(CultureInfo cultureInfo);
        protected abstract void WriteByte(byte v);
        protected abstract void WriteDateTime(DateTime v);
        protected abstract void WriteImage(C1ImageHelper image);

        public C1WriterBase(C1Serializer serializer) : base(serializer) { }

        #region Write simple type
        protected void WritePoint(Point v) { WriteString(C1Serializer.PointToString(v)); }
        protected void WriteCornerRadius(CornerRadius v) { WriteString(C1Serializer.CornerRadiusToString(v)); }
        /// <summary>
        /// Always uses the full name; the reader's ReadType passes the string to
        /// Serializer.ResolveType and throws if it resolves to no type.
        /// </summary>
        protected void WriteType(Type type) { WriteString(Serializer.EncodeTypeName(type, C1TypeNameEncodingMode.FullName)); }
        #endregion

        #region Write resources
        /// <summary>
        /// Unlike WriteObject, asks the serializer for a reference id unconditionally and writes no
        /// type name; the object's Serialize call writes all its children inside this one property.
        /// </summary>
        internal void WriteRootObject(string name, IC1Serializable v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, base.Serializer.GetRefId(v));
            v.Serialize(this);
            WriteEndProp();
        }

        // An owned sub-object (a border's side, a bar code's options): written in full, without its type.
        internal void WriteObject(string name, IC1Serializable v)
        {
            WriteObject(name, v, false, false);
        }

        /// <summary>
        /// The bool writeType is mapped to FullName or None; the overload below holds the logic.
        /// </summary>
        internal void WriteObject(string name, IC1Serializable v, bool canBeReferenced, bool writeType)
        {
            WriteObject(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None);
        }

        /// <summary>
        /// A null object becomes an empty property flagged null. Otherwise the type name is written
        /// only when an encoding is asked for, and a reference id only when canBeReferenced, else
        /// 0. v.Serialize writes its members nested inside before the property is closed.
        /// </summary>
        internal void WriteObject(string name, IC1Serializable v, bool canBeReferenced, C1TypeNameEncodingMode typeNameEncoding)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
            }
            else
            {
                WriteStartProp(name, false, null, (typeNameEncoding != C1TypeNameEncodingMode.None) ? v.GetType() : null, typeNameEncoding, canBeReferenced ? base.Serializer.GetRefId(v) : 0);
                v.Serialize(this);
            }
            WriteEndProp();
        }

        /// <summary>
        /// Пишет свойство
        /// </summary>
        /// <param name="name">Имя свойства</param>
        /// <param name="v">Значение</param>
        /// <param name="canBeReferenced">Может ли объект быть ссылочным (только для объектов реализующих <see cref="IC1Serializable"/>, например ItemsSource)</param>
        /// <param name="writeType">Нужно ли записывать тип объекта - необходимо если класс объекта отличается от типа свойства.</param>
        /// <param name="throwExceptionIfCanNotBeSerialized">Выдает ошибку, если объект нельзя сериализовать</param>
        public void WriteObject(string name, object v, bool canBeReferenced, bool writeType, bool throwExceptionIfCanNotBeSerialized)
        {
            WriteObject(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None, throwExceptionIfCanNotBeSerialized);
        }

        /// <summary>
        /// Example: v = 5 (int) is neither IC1Serializable nor an enum, finds the integer entry in
        /// the table, and is written with that alias and WriteInt(5). v = 5L finds no entry, so it
        /// throws when throwExceptionIfCanNotBeSerialized is true and is otherwise written as null.
        /// </summary>
        public void WriteObject(string name, object v, bool canBeReferenced, C1TypeNameEncodingMode typeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }

            // IC1Serializable is tested before enum and system types, so any object implementing
            // it goes through its own Serialize.
            var isc = v as IC1Serializable;
            if (isc != null)
            {
                WriteObject(name, isc, canBeReferenced, typeNameEncoding);
                return;
            }

            var t = v.GetType();

            // Enums are written by name (ToString) with the enum alias and their runtime type, so
            // the type can be recovered on reading; they never get a reference id.
            if (t.GetTypeInfo().IsEnum)
            {
                WriteStartProp(name, false, c_sysEnum, t, typeNameEncoding, 0);
                WriteString(v.ToString());
                WriteEndProp();
                return;
            }

            SysType st;
            if (s_SysTypes.TryGetValue(t, out st))
            {
                // System types carry no type name, because the alias already identifies them.
                WriteStartProp(name, false, st.Alias, null, C1TypeNameEncodingMode.None, canBeReferenced ? base.Serializer.GetRefId(v) : 0);
                st.Method(this, v);
                WriteEndProp();
                return;
            }

            // With the flag off, an unsupported value is silently stored as null and its content
            // is lost.
            if (throwExceptionIfCanNotBeSerialized)
                throw new Exception(string.Format(Strings.Serializer.CannotSerializeObject, t.Name));
            
            WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
            WriteEndProp();
        }

        /// <summary>
        /// Пишет коллекцию
        /// </summary>
        /// <param name="name">Имя свойства</param>
        /// <param name="v">Коллекция</param>
        /// <param name="canBeReferenced">Может ли сама коллекция быть ссылочным типом</param>
        /// <param name="writeType">Нужно ли записывать тип коллекции</param>
        /// <param name="itemsCanBeReferenced">Могут ли объекты в коллекции быть ссылочными типами</param>
        /// <param name="throwExceptionIfCanNotBeSerialized">Выдает ошибку, если объект нельзя сериализовать</param>
        public void WriteCollection(string name, ICollection v, bool canBeReferenced, bool writeType, bool itemsCanBeReferenced, bool throwExceptionIfCanNotBeSerialized)
        {
            // This overload always uses full type names for items that have no alias.
            WriteCollection(name, v, canBeReferenced, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None, itemsCanBeReferenced, C1TypeNameEncodingMode.FullName, throwExceptionIfCanNotBeSerialized);
        }

        /// <summary>
        /// Пишет коллекцию
        /// </summary>
        /// <param name="name">Имя свойства</param>
        /// <param name="v">Коллекция</param>
        /// <param name="canBeReferenced">Может ли сама коллекция быть ссылочным типом</param>
        /// <param name="collectionTypeNameEncoding">Кодировка типа коллекции</param>
        /// <param name="itemsCanBeReferenced">Могут ли объекты в коллекции быть ссылочными типами</param>
        /// <param name="itemsTypeNameEncoding">Кодировка типа объектов</param>
        /// <param name="throwExceptionIfCanNotBeSerialized">Выдает ошибку, если объект нельзя сериализовать</param>
        public void WriteCollection(string name, ICollection v, bool canBeReferenced, C1TypeNameEncodingMode collectionTypeNameEncoding, bool itemsCanBeReferenced, C1TypeNameEncodingMode itemsTypeNameEncoding, bool throwExceptionIfCanNotBeSerialized)
        {
            // Items are written in enumeration order. Items with a serializer alias use the alias
            // as their property name and skip the type name. Other items are written as "Item"
            // with itemsTypeNameEncoding. A null item still writes a null "Item", so positions are
            // kept.
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }

            WriteStartProp(name, false, null, (collectionTypeNameEncoding != C1TypeNameEncodingMode.None) ? v.GetType() : null, collectionTypeNameEncoding, canBeReferenced ? base.Serializer.GetRefId(v) : 0);
            foreach (var item in v)
            {
                if (item == null)
                {
                    WriteStartProp("Item", true, null, null, C1TypeNameEncodingMode.None, 0);
                    WriteEndProp();
                    continue;
                }

                // A null or empty alias means the item's type has none registered.
                var name2 = Serializer.GetTypeAlias(item.GetType());

                if (string.IsNullOrEmpty(name2))
                    WriteObject("Item", item, itemsCanBeReferenced, itemsTypeNameEncoding, throwExceptionIfCanNotBeSerialized);
                else
                    WriteObject(name2, item, itemsCanBeReferenced, false, throwExceptionIfCanNotBeSerialized);
            }

            WriteEndProp();
        }
        #endregion

        #region Write simple types

        /// <summary>
        /// Unlike WriteObject, this writes no null flag; whatever the image is, including null,
        /// goes to the subclass's WriteImage.
        /// </summary>
        public void WriteImage(string name, C1ImageHelper v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteImage(v);
            WriteEndProp();
        }

        /// <summary>
        /// Writes a byte array as base64 text, and nothing when it is null or empty (the report's render action
        /// keeps its report template so). <see cref="C1ReaderBase.ReadBytes"/> reads it back.
        /// </summary>
        public void WriteBytesIfNotEmpty(string name, byte[] v)
        {
            // Both null and a zero-length array write nothing, so the property is simply absent;
            // ReadBytes returns null for an empty string.
            if (v != null && v.Length > 0)
                WriteString(name, Convert.ToBase64String(v));
        }

        /// <summary>
        /// Writes a dictionary as one "Item" element an entry, each with its "Key" and "Value" written as objects
        /// (system types, enums or IC1Serializable objects, with their types); a null dictionary is written as
        /// null. <see cref="C1ReaderBase.ReadDictionary"/> reads it back.
        /// </summary>
        public void WriteDictionary(string name, IDictionary v)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            // Entries come in the dictionary's own enumeration order. Keys and values are written
            // with full type names and with throwing on, so an entry of an unsupported kind throws
            // while its "Item" is still open.
            foreach (DictionaryEntry e in v)
            {
                WriteStartProp(c_DictionaryItem, false, null, null, C1TypeNameEncodingMode.None, 0);
                WriteObject(c_DictionaryKey, e.Key, false, true, true);
                WriteObject(c_DictionaryValue, e.Value, false, true, true);
                WriteEndProp();
            }
            WriteEndProp();
        }

        public void WriteString(string name, string v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(v);
            WriteEndProp();
        }

        /// <summary>
        /// Uses string equality, so null and "" are different: with dv = "" a null value is still
        /// written.
        /// </summary>
        public void WriteString(string name, string v, string dv)
        {
            if (v != dv)
                WriteString(name, v);
        }

        /// <summary>
        /// Both null and "" are skipped, which a reader cannot tell apart from the default.
        /// </summary>
        public void WriteIfNotNullOrEmpty(string name, string v)
        {
            if (!string.IsNullOrEmpty(v))
                WriteString(name, v);
        }

        public void WriteChar(string name, char v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteChar(v);
            WriteEndProp();
        }

        public void WriteChar(string name, char v, char dv)
        {
            if (v != dv)
                WriteChar(name, v);
        }

        public void WriteInt(string name, int v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteInt(v);
            WriteEndProp();
        }

        public void WriteInt(string name, int v, int dv)
        {
            if (v != dv)
                WriteInt(name, v);
        }

        public void WriteLong(string name, long v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteLong(v);
            WriteEndProp();
        }

        public void WriteLong(string name, long v, long dv)
        {
            if (v != dv)
                WriteLong(name, v);
        }

        public void WriteEnum<T>(string name, T v) where T : struct
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteEnum(v);
            WriteEndProp();
        }

        /// <summary>
        /// Equals is used because T is a generic struct and != is not available for it.
        /// </summary>
        public void WriteEnum<T>(string name, T v, T dv) where T : struct
        {
            if (!v.Equals(dv))
                WriteEnum(name, v);
        }

        public void WriteBool(string name, bool v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteBool(v);
            WriteEndProp();
        }

        public void WriteBool(string name, bool v, bool dv)
        {
            if (v != dv)
                WriteBool(name, v);
        }

        public void WriteNullableBool(string name, bool? v)
        {
            // A null value is recorded only through the null flag, with no content.
            WriteStartProp(name, !v.HasValue, null, null, C1TypeNameEncodingMode.None, 0);
            if (v.HasValue)
                WriteBool(v.Value);
            WriteEndProp();
        }

        /// <summary>
        /// Lifted comparison: null equals null, but null and false differ, so v = null with dv =
        /// false is written.
        /// </summary>
        public void WriteNullableBool(string name, bool? v, bool? dv)
        {
            if (v != dv)
                WriteNullableBool(name, v);
        }

        public void WriteDouble(string name, double v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteDouble(v);
            WriteEndProp();
        }

        /// <summary>
        /// NaN != NaN is true, so a NaN value is written even when the default is NaN.
        /// </summary>
        public void WriteDouble(string name, double v, double dv)
        {
            if (v != dv)
                WriteDouble(name, v);
        }

        public void WriteFloat(string name, float v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteFloat(v);
            WriteEndProp();
        }

        public void WriteFloat(string name, float v, float dv)
        {
            if (v != dv)
                WriteFloat(name, v);
        }

        /// <summary>
        /// The matching ReadFlag on the reader sets the mask bits when it reads true and clears
        /// them when it reads false.
        /// </summary>
        public void WriteFlag(string name, int flags, int mask, bool dv)
        {
            WriteBool(name, Utils.GetFlag(flags, mask), dv);
        }

        public void WriteColor(string name, Color v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteColor(v);
            WriteEndProp();
        }

        public void WriteColor(string name, Color v, Color dv)
        {
            if (!C1Colors.AreColorsEqual(v, dv))
                WriteColor(name, v);
        }

        public void WriteCultureInfo(string name, CultureInfo v)
        {
            // A null culture is written as a null property rather than skipped.
            if (v == null)
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
            else
            {
                WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
                WriteCultureInfo(v);
            }
            WriteEndProp();
        }

        public void WriteCultureInfo(string name, CultureInfo v, CultureInfo dv)
        {
            if (!Utils.IsCulturesSame(v, dv))
                WriteCultureInfo(name, v);
        }

        public void WriteEncoding(string name, Encoding v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            // Stored by WebName, a name Encoding.GetEncoding accepts.
            WriteString(v.WebName);
            WriteEndProp();
        }

        public void WriteByte(string name, byte v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteByte(v);
            WriteEndProp();
        }

        public void WriteByte(string name, byte v, byte dv)
        {
            if (v != dv)
                WriteByte(name, v);
        }

        /// <summary>
        /// Writes a collection's items (each with its alias, or as an "Item" with its full type name or its
        /// system type), the collection itself neither referenced nor typed (the polygon's points, Shapes.cs).
        /// </summary>
        public void WriteCollection(string name, ICollection v)
        {
            WriteCollection(name, v, false, false, false, true);
        }

        /// <summary>A size, as "width,height" (the polygon's reference size, Shapes.cs).</summary>
        public void WriteSize(string name, Size v)
        {
            // Width goes to X and height to Y: a 100 by 50 size is written as the point (100,50),
            // and ReadSize maps it back.
            WritePoint(name, new Point(v.Width, v.Height));
        }

        public void WritePoint(string name, Point v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WritePoint(v);
            WriteEndProp();
        }

        public void WritePoint(string name, Point v, Point dv)
        {
            // Point inequality compares both X and Y.
            if (v != dv)
                WritePoint(name, v);
        }

        public void WriteCornerRadius(string name, CornerRadius v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteCornerRadius(v);
            WriteEndProp();
        }

        public void WriteCornerRadius(string name, CornerRadius v, CornerRadius dv)
        {
            if (!v.Equals(dv))
                WriteCornerRadius(name, v);
        }

        public void WriteBrush(string name, C1Brush v)
        {
            // Full type name so the reader can create the right brush subclass; brushes are never
            // referenced.
            WriteObject(name, v, false, true);
        }

        /// <summary>
        /// Only a solid brush whose color matches dv is skipped; a null brush or any other kind of
        /// brush is always written, a null one as a null property.
        /// </summary>
        public void WriteBrush(string name, C1Brush v, Color dv)
        {
            var sb = v as C1SolidBrush;
            if (sb != null && C1Colors.AreColorsEqual(sb.Color, dv))
                return;

            WriteBrush(name, v);
        }

        public void WriteType(string name, Type v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteType(v);
            WriteEndProp();
        }

        /// <summary>
        /// Reference comparison of the two Type objects.
        /// </summary>
        public void WriteType(string name, Type v, Type dv)
        {
            if (v != dv)
                WriteType(name, v);
        }

        /// <summary>
        /// Unboxing casts: safe only because WriteObject picks these adapters by exact type match.
        /// </summary>
        static void WriteSysInt(C1WriterBase w, object v) { w.WriteInt((int)v); }
        static void WriteSysString(C1WriterBase w, object v) { w.WriteString((string)v); }
        static void WriteSysDouble(C1WriterBase w, object v) { w.WriteDouble((double)v); }
        static void WriteSysFloat(C1WriterBase w, object v) { w.WriteFloat((float)v); }
        static void WriteSysColor(C1WriterBase w, object v) { w.WriteColor((Color)v); }
        static void WriteSysDateTime(C1WriterBase w, object v) { w.WriteDateTime((DateTime)v); }
        static void WriteSysBool(C1WriterBase w, object v) { w.WriteBool((bool)v); }
        static void WriteSysImage(C1WriterBase w, object v) { w.WriteImage((C1ImageHelper)v); }
        static void WriteSysPoint(C1WriterBase w, object v) { w.WritePoint((Point)v); }
        #endregion
    }
}
