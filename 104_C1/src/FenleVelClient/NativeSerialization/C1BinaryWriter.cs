/*
 * Serializes object graphs into a binary stream through a private BinaryWriter subclass that
 * writes strings as a byte-count int followed by raw UTF-16 code units. The primitive Write
 * methods pass their value straight to that writer. The WriteObject overloads put a null flag and
 * a NativeSerializationObjType tag in front of each value before its payload. The object-typed
 * WriteObject uses the first encoding that fits: native-serializable objects, registered object
 * serializers, lengths, images, icons, a static table keyed by exact runtime type, and last a
 * string TypeConverter round trip. Type ids, type names, reference ids and progress checks come
 * from Serializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.FenleVelClient.NativeSerialization
{
    /// <summary>
    /// All multi-byte values go out little-endian as BinaryWriter writes them, so a decimal takes
    /// 16 bytes, a long or enum 8, an int 4 and a char 2 under the Unicode encoding.
    /// </summary>
    internal class C1BinaryWriter : C1WriterBase
    {
        /// <summary>
        /// Null after Dispose, which is how Dispose makes a second call do nothing.
        /// </summary>
        Writer _writer;

        public C1BinaryWriter(Stream stream)
            : base(stream)
        {
            _writer = new Writer(stream);
        }

        /// <summary>
        /// Closing the Writer does not close the underlying stream, because Writer overrides
        /// Dispose(bool) with an empty body; the stream stays with whoever passed it to the
        /// constructor.
        /// </summary>
        public override void Dispose()
        {
            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }
        }

        public override void WriteObjType(object o, bool writeType)
        {
            if (writeType)
            {
                var type = o.GetType();
                // A nonzero id gets its high bit set to mark it as an id, so id 5 is written as
                // the uint 0x80000005. Otherwise the type name goes through Writer.Write(string),
                // whose leading byte-count int has a clear high bit. When writeType is false, a
                // bare zero uint stands for no type.
                var typeId = Serializer.GetTypeId(type);
                if (typeId != 0)
                    WriteUint((uint)(typeId | int.MinValue));
                else
                    _writer.Write(Serializer.GetTypeName(type));
            }
            else
                WriteUint(0);
        }

        /// <summary>
        /// These primitive writers add no tag or flag; tags are written only on the WriteObject
        /// paths and by the _writeDict entries.
        /// </summary>
        public override void WriteInt(int v)
        {
            _writer.Write(v);
        }

        public override void WriteInt64(long v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// A bool null flag comes first: true alone for null, or false followed by the
        /// length-prefixed UTF-16 text. Null and an empty string therefore stay distinct, because
        /// empty is false followed by a zero byte count.
        /// </summary>
        public override void WriteString(string v)
        {
            if (v == null)
            {
                _writer.Write(true);
                return;
            }
            _writer.Write(false);
            _writer.Write(v);
        }

        public override void WriteBool(bool v)
        {
            _writer.Write(v);
        }

        public override void WriteEnum(long v)
        {
            _writer.Write(v);
        }

        public override void WriteDouble(double v)
        {
            _writer.Write(v);
        }

        public override void WriteByte(byte v)
        {
            _writer.Write(v);
        }

        public override void WriteInt16(short v)
        {
            _writer.Write(v);
        }

        public override void WriteUint(uint v)
        {
            _writer.Write(v);
        }

        public override void WriteUint16(ushort v)
        {
            _writer.Write(v);
        }

        public override void WriteUint64(ulong v)
        {
            _writer.Write(v);
        }

        public override void WriteFloat(float v)
        {
            _writer.Write(v);
        }

        public override void WriteDecimal(decimal v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// Only the 32-bit ARGB value is stored, so a named or system color keeps its components
        /// but not its name.
        /// </summary>
        public override void WriteColor(System.Drawing.Color v)
        {
            _writer.Write(v.ToArgb());
        }

        /// <summary>
        /// Only Ticks is stored; DateTime.Kind is not written.
        /// </summary>
        public override void WriteDateTime(DateTime v)
        {
            _writer.Write(v.Ticks);
        }

        public override void WriteType(Type v)
        {
            // A null type is written as an empty name, that is, a zero byte count with no text
            // after it.
            if (v == null)
                _writer.Write(string.Empty);
            else
                _writer.Write(Serializer.GetTypeName(v));
        }

        /// <summary>
        /// BinaryWriter encodes the char with the writer's Unicode encoding, which takes two bytes
        /// for an ordinary character.
        /// </summary>
        public override void WriteChar(char v)
        {
            _writer.Write(v);
        }

        /// <summary>
        /// Writes an int byte count and then the stream's whole content from position 0, whatever
        /// its current position, so the stream must be seekable and its Length must fit in an int.
        /// Null writes the same zero count as an empty stream.
        /// </summary>
        public override void WriteStream(Stream v)
        {
            if (v == null)
            {
                WriteInt(0);
                return;
            }
            WriteInt((int)v.Length);
            // Needed because callers such as WriteIcon pass in a stream they have just written to,
            // whose position is at its end.
            v.Seek(0, SeekOrigin.Begin);
            Utils.CopyStream(v, _writer.BaseStream);
        }

        public override void WriteStruct<T>(T v)
        {
            // The struct writes its own fields, then a zero int follows, the same trailer the
            // IC1NativeSerializable overload of WriteObject puts after an object body.
            v.Serialize(this);
            WriteInt(0);
        }

        /// <summary>
        /// Layout: null flag, Serializable tag, type id or name (or 0), reference id (or 0), the
        /// object's own fields and a zero int. Serializer.CheckSerializeProgress is called with the
        /// object only after all of these are written.
        /// </summary>
        public override void WriteObject(IC1NativeSerializable v, bool canBeReferenced, bool writeType)
        {
            if (v == null)
            {
                _writer.Write(true);
                return;
            }
            _writer.Write(false);

            _writer.Write((int)NativeSerializationObjType.Serializable);
            WriteObjType(v, writeType);
            _writeRefId(v, canBeReferenced);

            v.Serialize(this);
            WriteInt(0);

            Serializer.CheckSerializeProgress(v);
        }

        /// <summary>
        /// The type written here is the object serializer's type, not v's. Whether v's own type is
        /// written is left to objectSerializer through writeType. Unlike the Serializable form, no
        /// zero int follows the body.
        /// </summary>
        public override void WriteObject(object v, ObjectSerializerBase objectSerializer, bool canBeReferenced, bool writeType, bool writeObjectSerializerType)
        {
            if (v == null)
            {
                _writer.Write(true);
                return;
            }
            _writer.Write(false);

            _writer.Write((int)NativeSerializationObjType.OtherObject);
            WriteObjType(objectSerializer, writeObjectSerializerType);
            _writeRefId(v, canBeReferenced);

            objectSerializer.Serialize(this, v, writeType);
            Serializer.CheckSerializeProgress(v);
        }

        /// <summary>
        /// Tries encodings in a fixed order and uses the first that fits: IC1NativeSerializable, a
        /// serializer from NativeSerializer.GetObjectSerializer, LengthBase, Image, Icon, the
        /// exact-type table, and last a TypeConverter. Each non-null branch writes false as the
        /// null flag before its tag. The first two branches pass true for writing types.
        /// </summary>
        public override void WriteObject(object v, bool canBeReferenced, bool throwExceptionIfCanNotBeSerialized)
        {
            if (v == null)
            {
                // WriteBool(true) writes the same byte that the other overloads write with
                // _writer.Write(true).
                WriteBool(true);
                return;
            }

            IC1NativeSerializable vItf = v as IC1NativeSerializable;
            if (vItf != null)
            {
                WriteObject(vItf, canBeReferenced, true);
                return;
            }

            // Reached only for objects that are not IC1NativeSerializable; the serializer's own
            // type is written along with v.
            var objSerializer = NativeSerializer.GetObjectSerializer(v);
            if (objSerializer != null)
            {
                WriteObject(v, objSerializer, canBeReferenced, true, true);
                return;
            }

            var lengthVal = v as LengthBase;
            if (lengthVal != null)
            {
                WriteBool(false);
                WriteInt((int)NativeSerializationObjType.Length);
                WriteLength(lengthVal);
                return;
            }

            var imageVal = v as System.Drawing.Image;
            if (imageVal != null)
            {
                WriteBool(false);
                WriteInt((int)NativeSerializationObjType.Image);
                WriteImage(imageVal);
                return;
            }

            var iconVal = v as System.Drawing.Icon;
            if (iconVal != null)
            {
                WriteBool(false);
                WriteInt((int)NativeSerializationObjType.Icon);
                WriteIcon(iconVal);
                return;
            }

            WriteDelegate write;
            // The lookup uses the exact runtime type, so types not listed in _writeDict fall
            // through to the converter path, including enum types and subclasses of listed types.
            // For example, an int boxed as object matches typeof(Int32).
            if (_writeDict.TryGetValue(v.GetType(), out write))
            {
                WriteBool(false);
                write(this, v);
                return;
            }

            // type converter
            var vType = v.GetType();
            var converter = NativeSerializer.GetTypeConverter(vType);

            // A converter counts only if it converts both to and from string.
            bool converterNotFound = converter == null || !converter.CanConvertFrom(typeof(string)) || !converter.CanConvertTo(typeof(string));
            string valueText = null;
            if (!converterNotFound)
            {
                try
                {
                    valueText = (string)converter.ConvertTo(v, typeof(string));
                }
                catch
                {
                    // Any exception from ConvertTo is swallowed and handled the same way as a
                    // missing converter.
                    converterNotFound = true;
                }
            }

            if (converterNotFound)
            {
                if (throwExceptionIfCanNotBeSerialized)
                    throw new Exception(string.Format("Cannot serialize object of type [{0}].", v.GetType().Name));
                // When no exception is thrown, a value that cannot be written gets the same true
                // flag as null and takes no more bytes than a null.
                _writer.Write(true);
            }
            else
            {
                _writer.Write(false);
                _writer.Write((int)NativeSerializationObjType.TypeConverterSupport);

                // Here the reference id follows the type name and text, whereas the other object
                // forms write it before the body.
                _writer.Write(Serializer.GetTypeName(vType));
                _writer.Write(valueText);
                _writeRefId(v, canBeReferenced);
            }
        }

        private void _writeRefId(object v, bool canBeReferenced)
        {
            // An id is requested from Serializer only when canBeReferenced is true and v is
            // non-null; every other case writes int 0 in its place.
            if (canBeReferenced && v != null)
                _writer.Write(Serializer.GetRefId(v));
            else
                _writer.Write((int)0);
        }
        
        public override void WriteRef(object v)
        {
            // Always treats v as referenceable; a null v still gets 0.
            _writeRefId(v, true);
        }

        public override void WriteImage(System.Drawing.Image v)
        {
            if (v == null)
            {
                WriteInt(0);
                return;
            }

            // The image is saved in its own RawFormat first; if that returns null, it is saved as
            // PNG instead. A null image writes a zero length, which looks the same as an empty
            // stream.
            var s = GraphicsUtils.SaveImageToStream(v, v.RawFormat);
            if (s == null)
                s = GraphicsUtils.SaveImageToStream(v, System.Drawing.Imaging.ImageFormat.Png);

            WriteStream(s);
        }

        public override void WriteIcon(System.Drawing.Icon v)
        {
            if (v == null)
            {
                WriteInt(0);
                return;
            }

            using (var s = new MemoryStream())
            {
                // Save leaves the MemoryStream positioned at its end, and WriteStream rewinds it
                // before copying.
                v.Save(s);
                WriteStream(s);
            }
        }

        public override void WriteLength(LengthBase v)
        {
            // Writes a LengthObjType tag and then that subtype's fields. Null and Auto have no
            // fields. Abs writes the double value and its units, Ref the dimension and its element
            // structs, and Exp an element count followed by one tagged entry per element. Enums
            // are cast to int and widened to a long by WriteEnum.
            if (v == null)
                WriteInt((int)LengthObjType.Null);
            else if (v is LengthAuto)
                WriteInt((int)LengthObjType.Auto);
            else if (v is LengthAbs)
            {
                WriteInt((int)LengthObjType.Abs);

                var lenAbs = (LengthAbs)v;
                WriteDouble(lenAbs.Value);
                WriteEnum((int)lenAbs.Units);
            }
            else if (v is LengthRef)
            {
                WriteInt((int)LengthObjType.Ref);

                var lenRef = (LengthRef)v;
                WriteEnum((int)lenRef.Dimension);
                WriteStructArray(lenRef.Elements);
            }
            else if (v is LengthExp)
            {
                WriteInt((int)LengthObjType.Exp);

                var lenExp = (LengthExp)v;
                WriteInt(lenExp.Elements.Length);
                for (int i = 0; i < lenExp.Elements.Length; i++)
                {
                    var elem = lenExp.Elements[i];
                    // Operators and markers are compared with LengthExp's shared instances and
                    // written as entries that have only a tag.
                    if (elem == LengthExp.Add)
                        WriteInt((int)LengthExpElementType.Add);
                    else if (elem == LengthExp.Sub)
                        WriteInt((int)LengthExpElementType.Sub);
                    else if (elem == LengthExp.Mul)
                        WriteInt((int)LengthExpElementType.Mul);
                    else if (elem == LengthExp.Div)
                        WriteInt((int)LengthExpElementType.Div);
                    else if (elem == LengthExp.Percent)
                        WriteInt((int)LengthExpElementType.Percent);
                    else if (elem == LengthExp.UnMinus)
                        WriteInt((int)LengthExpElementType.UnMinus);
                    else if (elem == LengthExp.UnPlus)
                        WriteInt((int)LengthExpElementType.UnPlus);
                    else if (elem == LengthExp.Bracket)
                        WriteInt((int)LengthExpElementType.Bracket);
                    else if (elem == LengthExp.EmptyArg)
                        WriteInt((int)LengthExpElementType.EmptyArg);
                    else
                    {
                        // A function is written as a Min or Max tag plus its operand count; any
                        // other function algorithm throws.
                        var func = elem as LengthExp.OpFunction;
                        if (func != null)
                        {
                            if (func.FunctionAlg == LengthExp.Min)
                                WriteInt((int)LengthExpElementType.Min);
                            else if (func.FunctionAlg == LengthExp.Max)
                                WriteInt((int)LengthExpElementType.Max);
                            else
                                throw new Exception();

                            WriteInt(func.OperandCount);
                        }
                        else if (elem is Unit)
                        {
                            // Unit is tested before LengthBase, and it is stored through its
                            // AsUnit length by a recursive call.
                            WriteInt((int)LengthExpElementType.Unit);
                            WriteLength(((Unit)elem).AsUnit);
                        }
                        else if (elem is LengthBase)
                        {
                            WriteInt((int)LengthExpElementType.EmbeddedLength);
                            WriteLength((LengthBase)elem);
                        }
                        else
                        {
                            // Any other element is written as a full object, with its type and
                            // without a reference id. Because throwExceptionIfCanNotBeSerialized
                            // is true, an element that cannot be serialized throws instead of
                            // being written as null.
                            WriteInt((int)LengthExpElementType.EmbeddedObject);
                            WriteObject(elem, false, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Its Write(string) hides BinaryWriter.Write(string), and calls made through the
        /// Writer-typed _writer bind to it at compile time.
        /// </summary>
        private class Writer : BinaryWriter
        {
            /// <summary>
            /// A scratch buffer reused across string writes; it only grows, up to the largest byte
            /// count seen so far.
            /// </summary>
            byte[] _buf;

            public Writer(Stream stream)
                : base(stream, Encoding.Unicode)
            {
            }

            /// <summary>
            /// Left empty so that closing this writer leaves the wrapped stream open.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
            }

            public void Write(string s)
            {
                // The byte count is twice the char count, so "ab" is written as the int 4 followed
                // by 4 bytes of code units. No null flag is written here; WriteString adds one.
                var len = s.Length * 2;
                if (_buf == null || _buf.Length < len)
                    _buf = new byte[len];
                // Copies the chars' in-memory UTF-16 code units as raw bytes, without going
                // through the writer's Encoding.
                Buffer.BlockCopy(s.ToCharArray(), 0, _buf, 0, len);
                Write(len);
                Write(_buf, 0, len);
            }
        }

        /// <summary>
        /// Writes one table entry's tag and value; the caller has already written the false null
        /// flag.
        /// </summary>
        private delegate void WriteDelegate(C1BinaryWriter writer, object v);

        /// <summary>
        /// Keyed by exact type. Each entry writes its NativeSerializationObjType tag as an int and
        /// then the value with the matching Write method; DBNull writes the tag alone.
        /// </summary>
        private static Dictionary<Type, WriteDelegate> _writeDict = new Dictionary<Type, WriteDelegate>()
        {
            { typeof(DBNull),   (writer, v) => writer.WriteInt((int)NativeSerializationObjType.DbNull) },

            {typeof(Byte), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Byte);
                writer.WriteByte((Byte)v);
            }},

            {typeof(Int32), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Int);
                writer.WriteInt((int)v);
            }},

            {typeof(Int16), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Int16);
                writer.WriteInt16((Int16)v);
            }},

            {typeof(Int64), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Int64);
                writer.WriteInt64((Int64)v);
            }},

            {typeof(UInt32), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.UInt);
                writer.WriteUint((UInt32)v);
            }},

            {typeof(UInt16), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.UInt16);
                writer.WriteUint16((UInt16)v);
            }},

            {typeof(UInt64), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.UInt64);
                writer.WriteUint64((UInt64)v);
            }},

            {typeof(Decimal), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Decimal);
                writer.WriteDecimal((Decimal)v);
            }},

            {typeof(Single), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Float);
                writer.WriteFloat((Single)v);
            }},

            {typeof(Double), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Double);
                writer.WriteDouble((Double)v);
            }},

            {typeof(String), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.String);
                writer.WriteString((String)v);
            }},

            {typeof(Boolean), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Boolean);
                writer.WriteBool((Boolean)v);
            }},

            {typeof(System.Drawing.Color), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Color);
                writer.WriteColor((System.Drawing.Color)v);
            }},

            {typeof(ImageAlignHorzEnum), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.ImageAlignHorzEnum);
                // Enum entries store the value as an int cast that WriteEnum widens to a long, so
                // each takes eight bytes after its tag.
                writer.WriteEnum((int)((ImageAlignHorzEnum)v));
            }},

            {typeof(ImageAlignVertEnum), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.ImageAlignVertEnum);
                writer.WriteEnum((int)((ImageAlignVertEnum)v));
            }},

            {typeof(AlignHorzEnum), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.AlignHorzEnum);
                writer.WriteEnum((int)((AlignHorzEnum)v));
            }},

            {typeof(AlignVertEnum), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.AlignVertEnum);
                writer.WriteEnum((int)((AlignVertEnum)v));
            }},

            {typeof(TextPositionEnum), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.TextPositionEnum);
                writer.WriteEnum((int)((TextPositionEnum)v));
            }},

            {typeof(FlowAlignEnum), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.FlowAlignEnum);
                writer.WriteEnum((int)((FlowAlignEnum)v));
            }},

            {typeof(WordWrapMode), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.WordWrapMode);
                writer.WriteEnum((int)((WordWrapMode)v));
            }},

            {typeof(DateTime), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.DateTime);
                // As with WriteDateTime, only the ticks follow the tag.
                writer.WriteDateTime((DateTime)v);
            }},

            {typeof(Type), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Type);
                writer.WriteType((Type)v);
            }},

            {typeof(System.Drawing.Rectangle), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Rectangle);
                writer.WriteRectangle((System.Drawing.Rectangle)v);
            }},

            {typeof(Char), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.Char);
                writer.WriteChar((Char)v);
            }},

            {typeof(Char[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.CharArray);
                writer.WriteCharArray((Char[])v);
            }},

            {typeof(Int32[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.IntArray);
                writer.WriteIntArray((Int32[])v);
            }},

            {typeof(String[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.StringArray);
                writer.WriteStringArray((String[])v);
            }},

            {typeof(Single[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.FloatArray);
                writer.WriteFloatArray((Single[])v);
            }},

            {typeof(Double[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.DoubleArray);
                writer.WriteDoubleArray((Double[])v);
            }},

            {typeof(System.Drawing.Color[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.ColorArray);
                writer.WriteColorArray((System.Drawing.Color[])v);
            }},

            {typeof(System.Drawing.RectangleF), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.RectangleF);
                writer.WriteRectangleF((System.Drawing.RectangleF)v);
            }},

            {typeof(System.Drawing.PointF), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.PointF);
                writer.WritePointF((System.Drawing.PointF)v);
            }},

            {typeof(Byte[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.ByteArray);
                // The byte array goes through the inherited array writer, not through
                // WriteStream's length-and-copy path.
                writer.WriteByteArray((Byte[])v);
            }},

            {typeof(Unit[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.UnitArray);
                writer.WriteStructArray((Unit[])v);
            }},

            {typeof(UnitPoint[]),  (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.UnitPointArray);
                writer.WriteStructArray((UnitPoint[])v);
            }},

            {typeof(System.Drawing.Printing.PaperKind), (writer, v) => {
                writer.WriteInt((int)NativeSerializationObjType.PaperKind);
                // PaperKind uses the same int-to-long enum encoding as the other enum entries.
                writer.WriteEnum((int)((System.Drawing.Printing.PaperKind)v));
            }},
        };
    }
}
