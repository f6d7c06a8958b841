// Written from the callers (443's C1XmlWriter overrides the primitives; the props tables of Parameter, Border, ImageAlign,
// CornerRadius, EllipsePartShape, 078's link targets and 371's FlexReport and chart objects call the named writes): writes an object's properties, each
// as a named element, skipping a value equal to its default where a default is given.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class C1WriterBase : C1WriterReaderBase
    {
        protected C1WriterBase(C1Serializer serializer) : base(serializer) { }

        protected abstract void WriteStartProp(string name, bool isNull, string sys, Type type, C1TypeNameEncodingMode typeNameEncoding, int refId);
        protected abstract void WriteEndProp();
        protected abstract void WriteString(string v);
        protected abstract void WriteChar(char v);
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
        protected abstract void WriteImage(Image v);
        protected abstract void WriteBytes(byte[] v);

        internal void WriteRootObject(string name, IC1Serializable v, C1TypeNameEncodingMode typeNameEncoding)
        {
            WriteStartProp(name, false, null, typeNameEncoding == C1TypeNameEncodingMode.None ? null : v.GetType(), typeNameEncoding, Serializer.GetRefId(v));
            v.Serialize(this);
            WriteEndProp();
        }

        /// <summary>Writes an owned object in full, without its type.</summary>
        public void WriteObject(string name, IC1Serializable v)
        {
            WriteObject(name, v, false, false);
        }

        /// <summary>A value of any kind (a parameter's value): a serializable object with its type, else as below.</summary>
        public void WriteObject(string name, object v)
        {
            WriteObject(name, v, false, true);
        }

        /// <summary>
        /// Writes an object: a serializable object through its own Serialize (with a reference id if it can be
        /// referenced, with its type name if asked), an enum or a system value (string, numbers, bool, date, color,
        /// image, bytes) by its alias; null as a null element. Other values throw.
        /// </summary>
        public void WriteObject(string name, object v, bool canBeReferenced, bool writeType)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }
            var isc = v as IC1Serializable;
            if (isc != null)
            {
                var mode = writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None;
                WriteStartProp(name, false, null, writeType ? v.GetType() : null, mode, canBeReferenced ? Serializer.GetRefId(v) : 0);
                isc.Serialize(this);
                WriteEndProp();
                return;
            }
            var t = v.GetType();
            if (t.IsEnum)
            {
                WriteStartProp(name, false, c_sysEnum, t, C1TypeNameEncodingMode.FullName, 0);
                WriteString(v.ToString());
                WriteEndProp();
                return;
            }
            string sys;
            Action write;
            if (v is string) { sys = c_sysString; write = () => WriteString((string)v); }
            else if (v is int) { sys = c_sysInteger; write = () => WriteInt((int)v); }
            else if (v is double) { sys = c_sysDouble; write = () => WriteDouble((double)v); }
            else if (v is float) { sys = c_sysFloat; write = () => WriteFloat((float)v); }
            else if (v is bool) { sys = c_sysBoolean; write = () => WriteBool((bool)v); }
            else if (v is DateTime) { sys = c_sysDateTime; write = () => WriteDateTime((DateTime)v); }
            else if (v is Color) { sys = c_sysColor; write = () => WriteColor((Color)v); }
            else if (v is Image) { sys = c_sysImage; write = () => WriteImage((Image)v); }
            else if (v is byte[]) { sys = c_sysBytes; write = () => WriteBytes((byte[])v); }
            else
                throw new Exception(string.Format(DevStrings.IC1SerializableNotSupported, t.FullName));
            WriteStartProp(name, false, sys, null, C1TypeNameEncodingMode.None, 0);
            write();
            WriteEndProp();
        }

        /// <summary>As the four-argument form; a value that cannot be written throws either way.</summary>
        public void WriteObject(string name, object v, bool canBeReferenced, bool writeType, bool throwExceptionIfCanNotBeSerialized)
        {
            WriteObject(name, v, canBeReferenced, writeType);
        }

        public void WriteImage(string name, Image v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteImage(v);
            WriteEndProp();
        }

        /// <summary>Writes the bytes as base64 text; nothing when there are none.</summary>
        public void WriteBytesIfNotEmpty(string name, byte[] v)
        {
            if (v == null || v.Length == 0)
                return;
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(Convert.ToBase64String(v));
            WriteEndProp();
        }

        /// <summary>Writes a dictionary as its entries' keys and values, alternating, each with its type (ReadDictionary reads it).</summary>
        public void WriteDictionary(string name, IDictionary v)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            foreach (DictionaryEntry e in v)
            {
                WriteObject("Key", e.Key, false, true);
                WriteObject("Value", e.Value, false, true);
            }
            WriteEndProp();
        }

        public void WriteCultureInfo(string name, CultureInfo v)
        {
            WriteStartProp(name, v == null, null, null, C1TypeNameEncodingMode.None, 0);
            if (v != null)
                WriteCultureInfo(v);
            WriteEndProp();
        }

        /// <summary>Writes a brush with its type; a solid brush of the default colour is left out.</summary>
        public void WriteBrush(string name, C1Brush v, Color dv)
        {
            var sb = v as C1SolidBrush;
            if (sb != null && sb.Color.ToArgb() == dv.ToArgb())
                return;
            WriteObject(name, v, false, true);
        }

        /// <summary>Writes a type by its alias or full name, unless it is the default.</summary>
        public void WriteType(string name, Type v, Type dv)
        {
            if (v == dv)
                return;
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(v == null ? string.Empty : Serializer.EncodeTypeName(v, C1TypeNameEncodingMode.AssemblyName));
            WriteEndProp();
        }

        /// <summary>Writes a collection's items as nested elements, each with its type (or its alias as the element name).</summary>
        public void WriteCollection(string name, ICollection v)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            foreach (var item in v)
            {
                string alias = item == null ? null : Serializer.GetTypeAlias(item.GetType());
                if (string.IsNullOrEmpty(alias))
                    WriteObject("Item", item, false, true);
                else
                    WriteObject(alias, item, false, false);
            }
            WriteEndProp();
        }

        /// <summary>
        /// Writes a collection; <paramref name="writeType"/> names the collection's type, and each item is written
        /// with its type or alias; an item that cannot be written throws when <paramref name="throwIfCannotBeSerialized"/>
        /// is set, else it is written as null.
        /// </summary>
        /// <summary>As the six-argument form: a type is written where its encoding is not None.</summary>
        public void WriteCollection(string name, ICollection v, bool canBeReferenced, C1TypeNameEncodingMode typeNameEncoding, bool itemsCanBeReferenced, C1TypeNameEncodingMode itemsTypeNameEncoding, bool throwIfCannotBeSerialized)
        {
            WriteCollection(name, v, canBeReferenced, typeNameEncoding != C1TypeNameEncodingMode.None, itemsCanBeReferenced, throwIfCannotBeSerialized);
        }

        public void WriteCollection(string name, ICollection v, bool canBeReferenced, bool writeType, bool itemsCanBeReferenced, bool throwIfCannotBeSerialized)
        {
            if (v == null)
            {
                WriteStartProp(name, true, null, null, C1TypeNameEncodingMode.None, 0);
                WriteEndProp();
                return;
            }
            WriteStartProp(name, false, null, writeType ? v.GetType() : null, writeType ? C1TypeNameEncodingMode.FullName : C1TypeNameEncodingMode.None, canBeReferenced ? Serializer.GetRefId(v) : 0);
            foreach (var item in v)
            {
                string alias = item == null ? null : Serializer.GetTypeAlias(item.GetType());
                try
                {
                    if (string.IsNullOrEmpty(alias))
                        WriteObject("Item", item, itemsCanBeReferenced, true);
                    else
                        WriteObject(alias, item, itemsCanBeReferenced, false);
                }
                catch (Exception) when (!throwIfCannotBeSerialized)
                {
                    WriteStartProp("Item", true, null, null, C1TypeNameEncodingMode.None, 0);
                    WriteEndProp();
                }
            }
            WriteEndProp();
        }

        public void WriteString(string name, string v, string dv)
        {
            if (v != dv)
                WriteString(name, v);
        }

        public void WriteChar(string name, char v, char dv)
        {
            if (v == dv)
                return;
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteChar(v);
            WriteEndProp();
        }

        public void WriteColor(string name, Color v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteColor(v);
            WriteEndProp();
        }

        public void WriteColor(string name, Color v, Color dv)
        {
            if (v != dv)
                WriteColor(name, v);
        }

        /// <summary>Writes a value that is set; an unset one is left out.</summary>
        public void WriteNullableColor(string name, Color? v)
        {
            if (v.HasValue)
                WriteColor(name, v.Value);
        }

        public void WriteNullableEnum<T>(string name, T? v) where T : struct
        {
            if (v.HasValue)
                WriteEnum(name, v.Value);
        }

        public void WriteNullableBool(string name, bool? v)
        {
            if (v.HasValue)
                WriteBool(name, v.Value);
        }

        /// <summary>Writes whether the bits of <paramref name="mask"/> are set in <paramref name="flags"/>, unless that is the default.</summary>
        public void WriteFlag(string name, int flags, int mask, bool dv)
        {
            WriteBool(name, (flags & mask) != 0, dv);
        }

        public void WriteString(string name, string v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteString(v);
            WriteEndProp();
        }

        public void WriteIfNotNullOrEmpty(string name, string v)
        {
            if (!string.IsNullOrEmpty(v))
                WriteString(name, v);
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

        public void WriteEnum<T>(string name, T v) where T : struct
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteEnum(v);
            WriteEndProp();
        }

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

        public void WriteDouble(string name, double v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteDouble(v);
            WriteEndProp();
        }

        public void WriteDouble(string name, double v, double dv)
        {
            if (v != dv)
                WriteDouble(name, v);
        }

        public void WriteFloat(string name, float v, float dv)
        {
            if (v == dv)
                return;
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteFloat(v);
            WriteEndProp();
        }

        public void WriteByte(string name, byte v)
        {
            WriteStartProp(name, false, null, null, C1TypeNameEncodingMode.None, 0);
            WriteByte(v);
            WriteEndProp();
        }

        /// <summary>Writes an encoding by its web name.</summary>
        public void WriteEncoding(string name, Encoding v)
        {
            if (v != null)
                WriteString(name, v.WebName);
        }

        /// <summary>Writes a rectangle as "x,y,width,height" in the invariant culture.</summary>
        public void WriteRect(string name, Rect v)
        {
            WriteString(name, C1Serializer.RectToString(v));
        }

        public void WriteCornerRadius(string name, CornerRadius v, CornerRadius dv)
        {
            if (!v.Equals(dv))
                WriteString(name, C1Serializer.CornerRadiusToString(v));
        }
    }
}
