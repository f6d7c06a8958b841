/*
 * Encodes report object graphs into a tagged binary stream and decodes the primitive and composite
 * values of that format. ReaderBase leaves each primitive read to subclasses and builds arrays,
 * dictionaries, matrices and geometry from them, with a count-prefixed array shape in which a
 * count of 0 reads back as null. SerializationWriter writes through a UnicodeBinaryWriter. Most
 * object records start with a one-byte null flag, then an int kind tag that WriteObjectFlags picks
 * from the value's runtime type, then the payload. Type names, type ids, object ids and the item
 * report all come from the context returned by GetContext. A reader must consume fields in exactly
 * the order they are written here.
 */
namespace App.Serialization {
    /// <summary>
    /// Subclasses supply every primitive read. The concrete helpers below only chain those reads,
    /// so each helper's call order is the stream layout it expects.
    /// </summary>
    internal abstract class ReaderBase : StreamWriterBase {
        /// <summary>
        /// Backing value for Flags. This class only stores and returns it, so its meaning comes
        /// from whoever assigns it through the internal setter.
        /// </summary>
        private int flags;
        public abstract void ReadNameAndLength(out string name, out int length);
        public abstract bool ReadBool();
        public abstract int ReadInt();
        public abstract long ReadLong();
        public abstract string ReadString();
        public abstract bool ReadFlag();
        public abstract long ReadInt64Value();
        public abstract double ReadDouble();
        public abstract byte ReadByte();
        public abstract short ReadShort();
        public abstract uint ReadUInt();
        public abstract ushort ReadUShort();
        public abstract ulong ReadULong();
        public abstract float ReadFloat();
        public abstract decimal ReadDecimal();
        public abstract System.Drawing.Color ReadColor();
        public abstract System.DateTime ReadDateTime();
        public abstract System.Type ReadType();
        public abstract char ReadChar();
        public abstract System.IO.MemoryStream ReadMemoryStream();
        /// <summary>
        /// Takes the value by ref so an implementation can fill the given instance or replace it.
        /// ReadSerializableArray always starts each element from default(T).
        /// </summary>
        public abstract void ReadSerializable<T>(ref T value) where T : ILayoutChangeTarget;
        /// <summary>
        /// ReadObjectArray passes no target, visitor or type. ReadStyle passes an existing Style as
        /// the target, along with the Style type.
        /// </summary>
        public abstract object ReadTypedObject(object target, ValueVisitor visitor, System.Type type);
        public abstract void SetContext(ReferenceCallback callback);
        public abstract void ReadList(System.Collections.IList list);
        public abstract void SkipMarker();
        public abstract System.Drawing.Image ReadImage();
        public abstract System.Drawing.Icon ReadIcon();
        public abstract C1.FenleVelClient.LengthBase ReadLength();
        public ReaderBase(System.IO.Stream stream) : base(stream) {
        }
        /// <summary>
        /// The int read here goes to Encoding.GetEncoding(int), which treats it as a code page
        /// number and throws for one it does not know.
        /// </summary>
        public System.Text.Encoding GetEncoding() {
            return System.Text.Encoding.GetEncoding(this.ReadInt());
        }

        /// <summary>
        /// Shared decoder for count-prefixed arrays. It reads an int count: 0 returns null, so an
        /// empty array and a null array read back the same, and a negative count throws
        /// InvalidDataException. Otherwise it calls readItem count times in stream order. Example:
        /// the stream 3, a, b, c gives [a, b, c].
        /// </summary>
        private T[] ReadArray<T>(System.Func<T> readItem) {
            int count = this.ReadInt();
            if (count == 0) {
                return null;
            }
            if (count < 0) {
                throw new System.IO.InvalidDataException();
            }
            System.Collections.Generic.List<T> items = new System.Collections.Generic.List<T>();
            for (int i = 0; i < count; i++) {
                items.Add(readItem());
            }
            return items.ToArray();
        }

        /// <summary>
        /// Each element starts as default(T). For a reference type T, the ReadSerializable
        /// implementation therefore receives null and has to create the instance itself.
        /// </summary>
        public T[] ReadSerializableArray<T>() where T : ILayoutChangeTarget {
            return this.ReadArray<T>(() => {
                T item = default(T);
                this.ReadSerializable<T>(ref item);
                return item;
            });
        }

        /// <summary>
        /// Each element is read with no target, visitor or expected type and is then cast to T. An
        /// element of another type throws InvalidCastException at the cast, and a null element
        /// unboxed to a value-type T throws NullReferenceException.
        /// </summary>
        public T[] ReadObjectArray<T>() {
            return this.ReadArray<T>(() => (T)this.ReadTypedObject((object)null, (ValueVisitor)null, (System.Type)null));
        }

        public int[] ReadIntArray() {
            return this.ReadArray<int>(() => this.ReadInt());
        }

        public string[] ReadStringArray() {
            return this.ReadArray<string>(() => this.ReadString());
        }

        public float[] ReadFloatArray() {
            return this.ReadArray<float>(() => this.ReadFloat());
        }

        public double[] ReadDoubleArray() {
            return this.ReadArray<double>(() => ReadDouble());
        }

        public System.Drawing.Color[] ReadColorArray() {
            return this.ReadArray<System.Drawing.Color>(() => this.ReadColor());
        }

        /// <summary>
        /// Same layout as ReadFloatArray. It returns the raw values without building a Matrix, so a
        /// count of 0 gives null.
        /// </summary>
        public float[] ReadMatrixValues() {
            return this.ReadFloatArray();
        }

        /// <summary>
        /// The array needs at least six values. The first six become m11, m12, m21, m22, dx and dy
        /// of the Matrix constructor, and any extra values are consumed from the stream but
        /// ignored.
        /// </summary>
        public System.Drawing.Drawing2D.Matrix ReadMatrix() {
            float[] values = this.ReadFloatArray();
            return new System.Drawing.Drawing2D.Matrix(values[0], values[1], values[2], values[3], values[4], values[5]);
        }

        /// <summary>
        /// Object initializer assignments run left to right, so the four floats are read as X, Y,
        /// Width, Height. Reordering the initializer changes the expected layout.
        /// </summary>
        public System.Drawing.RectangleF ReadRectangleF() {
            return new System.Drawing.RectangleF(){X = this.ReadFloat(), Y = this.ReadFloat(), Width = this.ReadFloat(), Height = this.ReadFloat()};
        }

        public System.Drawing.PointF ReadPointF() {
            // Two floats, X then Y, in the order of the initializer.
            return new System.Drawing.PointF(){X = this.ReadFloat(), Y = this.ReadFloat()};
        }

        public System.Drawing.Rectangle ReadRectangle() {
            // Four ints in the order X, Y, Width, Height, under the same initializer-order rule as
            // ReadRectangleF.
            return new System.Drawing.Rectangle(){X = this.ReadInt(), Y = this.ReadInt(), Width = this.ReadInt(), Height = this.ReadInt()};
        }

        public byte[] ReadByteArray() {
            // Each byte goes through its own ReadByte call after the int count. There is no bulk
            // read.
            return this.ReadArray<byte>(() => this.ReadByte());
        }

        public char[] ReadCharArray() {
            // The prefix counts chars, not bytes. How many bytes each ReadChar consumes is up to
            // the subclass.
            return this.ReadArray<char>(() => this.ReadChar());
        }

        /// <summary>
        /// Reads and discards four doubles to move the stream past a field that is not kept.
        /// </summary>
        public void SkipFourDoubles() {
            ReadDouble();
            ReadDouble();
            ReadDouble();
            ReadDouble();
        }

        /// <summary>
        /// Consumes the same 32 bytes as SkipFourDoubles. The two differ only in name.
        /// </summary>
        public void SkipBounds() {
            ReadDouble();
            ReadDouble();
            ReadDouble();
            ReadDouble();
        }

        /// <summary>
        /// Reads and discards two doubles.
        /// </summary>
        public void SkipTwoDoubles() {
            ReadDouble();
            ReadDouble();
        }

        public System.Drawing.Rectangle[] ReadRectangleArray() {
            // An int count, then four ints per rectangle through ReadRectangle.
            return this.ReadArray<System.Drawing.Rectangle>(() => ReadRectangle());
        }

        /// <summary>
        /// The count is the number of pairs, each stored as a key string followed by a value
        /// string. A count of 0 gives null. A negative count skips the loop and gives an empty
        /// dictionary rather than the exception ReadArray throws. A repeated key makes Add throw
        /// ArgumentException. Example: 2, "a", "x", "b", "y" gives {a: x, b: y}.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> ReadStringDictionary() {
            int count = this.ReadInt();
            if (count == 0) {
                return null;
            }
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>();
            for (int i = 0; i < count; i++) {
                string key = this.ReadString();
                string value = this.ReadString();
                result.Add(key, value);
            }
            return result;
        }

        /// <summary>
        /// The existing style is passed as the target so ReadTypedObject can fill it. The cast
        /// throws InvalidCastException if something other than a Style comes back.
        /// </summary>
        public C1.FenleVelClient.Style ReadStyle(C1.FenleVelClient.Style style) {
            return (C1.FenleVelClient.Style)this.ReadTypedObject((object)style, (ValueVisitor)null, typeof(C1.FenleVelClient.Style));
        }

        /// <summary>
        /// Anyone can read this; only code in the same assembly can set it.
        /// </summary>
        public int Flags {
            get {
                return flags;
            }
            internal set {
                flags = value;
            }
        }
    }
}
namespace App.Serialization {
    /// <summary>
    /// Writes values as tagged records. Small values go through the SetContext overloads, while
    /// WriteObjectFlags chooses a record kind for an arbitrary object and falls back to the static
    /// type table and then a TypeConverter.
    /// </summary>
    internal class SerializationWriter : ObjectWriter, System.IDisposable {
        /// <summary>
        /// Exact-type dispatch table shared by every instance and built once in the static
        /// constructor. WriteObjectFlags consults it only after the interface, visitor, length,
        /// image and icon checks.
        /// </summary>
        private static System.Collections.Generic.Dictionary<System.Type, SerializationWriter.TypeWriteHandler> typeWriters;
        /// <summary>
        /// Created over the constructor's stream. Dispose3 sets it to null, so any write after
        /// disposal throws NullReferenceException.
        /// </summary>
        private SerializationWriter.UnicodeBinaryWriter writer;

        /// <summary>
        /// Each handler writes its own int tag and then the value. Dictionary.Add throws on a
        /// repeated key, so each type is registered once. Lookup uses the exact runtime type, so a
        /// derived or unlisted type misses the table.
        /// </summary>
        static SerializationWriter() {
            typeWriters = new System.Collections.Generic.Dictionary<System.Type, SerializationWriter.TypeWriteHandler>();
            typeWriters.Add(typeof(System.DBNull), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteNull));
            typeWriters.Add(typeof(byte), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteByteValue));
            typeWriters.Add(typeof(int), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteIntValue));
            typeWriters.Add(typeof(short), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteShortValue));
            typeWriters.Add(typeof(long), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteLongValue));
            typeWriters.Add(typeof(uint), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteUIntValue));
            typeWriters.Add(typeof(ushort), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteUShortValue));
            typeWriters.Add(typeof(ulong), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteULongValue));
            typeWriters.Add(typeof(decimal), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteDecimalValue));
            typeWriters.Add(typeof(float), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteFloatValue));
            typeWriters.Add(typeof(double), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteDoubleValue));
            typeWriters.Add(typeof(string), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteStringValue));
            typeWriters.Add(typeof(bool), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteBoolValue));
            typeWriters.Add(typeof(System.Drawing.Color), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteColorValue));
            typeWriters.Add(typeof(C1.FenleVelClient.ImageAlignHorzEnum), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteImageAlignHorzValue));
            typeWriters.Add(typeof(C1.FenleVelClient.ImageAlignVertEnum), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteImageAlignVertValue));
            typeWriters.Add(typeof(C1.FenleVelClient.AlignHorzEnum), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteAlignHorzValue));
            typeWriters.Add(typeof(C1.FenleVelClient.AlignVertEnum), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteAlignVertValue));
            typeWriters.Add(typeof(C1.FenleVelClient.TextPositionEnum), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteTextPositionValue));
            typeWriters.Add(typeof(C1.FenleVelClient.FlowAlignEnum), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteFlowAlignValue));
            typeWriters.Add(typeof(C1.FenleVelClient.WordWrapMode), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteWordWrapValue));
            typeWriters.Add(typeof(System.DateTime), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteDateTimeValue));
            typeWriters.Add(typeof(System.Type), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteTypeValue));
            typeWriters.Add(typeof(System.Drawing.Rectangle), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteRectangleValue));
            typeWriters.Add(typeof(char), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteCharValue));
            typeWriters.Add(typeof(char[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteCharArrayValue));
            typeWriters.Add(typeof(int[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteIntArrayValue));
            typeWriters.Add(typeof(string[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteStringArrayValue));
            typeWriters.Add(typeof(float[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteFloatArrayValue));
            typeWriters.Add(typeof(double[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteDoubleArrayValue));
            typeWriters.Add(typeof(System.Drawing.Color[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteColorArrayValue));
            typeWriters.Add(typeof(System.Drawing.RectangleF), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteRectangleFValue));
            typeWriters.Add(typeof(System.Drawing.PointF), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WritePointFValue));
            typeWriters.Add(typeof(byte[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteByteArrayValue));
            typeWriters.Add(typeof(C1.FenleVelClient.Unit[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteUnitArrayValue));
            typeWriters.Add(typeof(C1.FenleVelClient.UnitPoint[]), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WriteUnitPointArrayValue));
            typeWriters.Add(typeof(System.Drawing.Printing.PaperKind), new SerializationWriter.TypeWriteHandler(global::App.Serialization.SerializationWriter.WriterTable.Instance.WritePaperKindValue));
        }
        public SerializationWriter(System.IO.Stream stream) : base(stream) {
            // The base class and this writer receive the same stream.
            writer = new SerializationWriter.UnicodeBinaryWriter(stream);
        }
        /// <summary>
        /// When an id is requested and the value is non-null, writes a four-byte object id taken
        /// from the context. Otherwise it writes 0, so 0 in this position means no id.
        /// </summary>
        private void WriteObjectId(object value, bool writeId) {
            if (writeId && value != null) {
                writer.Write(GetContext().GetObjectId(value));
                return;
            }
            writer.Write(0);
        }
        /// <summary>
        /// Close runs UnicodeBinaryWriter's empty Dispose override, so the underlying stream stays
        /// open and remains the caller's to close. A second call does nothing because writer is
        /// already null.
        /// </summary>
        public override void Dispose3() {
            if (writer != null) {
                writer.Close();
                writer = null;
            }
        }
        /// <summary>
        /// Writes the type header. With writeType set, value must be non-null. If the context has
        /// an id for the runtime type, the id is written with the high bit set (id 5 becomes
        /// 0x80000005), which keeps it apart from a name's byte-count prefix, which is never
        /// negative. Otherwise the serialized type name is written. Without writeType, a four-byte
        /// 0 is written.
        /// </summary>
        public override void WriteObject(object value, bool writeType) {
            if (writeType) {
                System.Type type = value.GetType();
                int typeId = GetContext().GetTypeId(type);
                if (typeId != 0) {
                    this.SetContext((uint)(typeId | int.MinValue));
                    return;
                }
                writer.WriteUnicodeString(GetContext().GetSerializedName(type));
                return;
            }
            this.SetContext(0u);
        }

        public override void SetContext(int value) {
            // BinaryWriter writes numeric values little-endian and at fixed width, here four
            // bytes.
            writer.Write(value);
        }

        public override void WriteInt64Raw(long value) {
            // Writes the same eight bytes as SetContext(long). WriteLongValue uses this path.
            writer.Write(value);
        }

        /// <summary>
        /// Writes a one-byte null flag first: true alone for null, or false followed by the string.
        /// An empty string becomes false plus a zero byte count, which keeps it distinguishable
        /// from null.
        /// </summary>
        public override void SetContext(string value) {
            if (value == null) {
                writer.Write(true);
                return;
            }
            writer.Write(false);
            writer.WriteUnicodeString(value);
        }

        public override void SetContext(bool value) {
            // BinaryWriter stores a bool as one byte.
            writer.Write(value);
        }

        public override void SetContext(long value) {
            writer.Write(value);
        }

        public override void SetContext(double value) {
            writer.Write(value);
        }

        public override void SetContext(byte value) {
            writer.Write(value);
        }

        public override void SetContext(short value) {
            writer.Write(value);
        }

        public override void SetContext(uint value) {
            writer.Write(value);
        }

        public override void SetContext(ushort value) {
            writer.Write(value);
        }

        public override void SetContext(ulong value) {
            writer.Write(value);
        }

        public override void SetContext(float value) {
            writer.Write(value);
        }

        public override void SetContext(decimal value) {
            // BinaryWriter stores a decimal as 16 bytes.
            writer.Write(value);
        }

        public override void SetContext(System.Drawing.Color value) {
            // Only the 32-bit ARGB number is written. A named color's name is not part of the
            // stream.
            writer.Write(value.ToArgb());
        }

        public override void SetContext(System.DateTime value) {
            // Only the eight-byte Ticks value is written. DateTime.Kind is not stored.
            writer.Write(value.Ticks);
        }

        /// <summary>
        /// A null type becomes a zero-length string, which is just an int 0. Unlike WriteObject,
        /// this overload never uses a type id.
        /// </summary>
        public override void SetContext(System.Type value) {
            if ((object)value == null) {
                writer.WriteUnicodeString(string.Empty);
                return;
            }
            writer.WriteUnicodeString(GetContext().GetSerializedName(value));
        }

        public override void SetContext(char value) {
            // With the Unicode encoding given to the writer, a char takes two bytes.
            // BinaryWriter.Write(char) throws for a lone surrogate.
            writer.Write(value);
        }

        /// <summary>
        /// Length-prefixed: an int length, then the whole content starting from position 0 whatever
        /// the current position, so the stream must be seekable. A null stream and an empty one
        /// both produce a single 0. The length is cast to int before it is written.
        /// </summary>
        public override void SetContext(System.IO.Stream value) {
            if (value == null) {
                this.SetContext(0);
                return;
            }
            this.SetContext((int)value.Length);
            value.Seek(0L, System.IO.SeekOrigin.Begin);
            global::Reporting.Serialization.ColorComparer.CopyStream(value, writer.BaseStream);
        }

        /// <summary>
        /// The value writes its own fields through WriteTo, and the trailing int 0 marks where the
        /// record ends.
        /// </summary>
        public override void SetContext<T>(T value) {
            value.WriteTo((ObjectWriter)this);
            this.SetContext(0);
        }

        /// <summary>
        /// Record layout: false, kind 1, type header, object id, the fields from WriteTo, then a 0
        /// terminator. A null value is a single true byte.
        /// </summary>
        public override void WriteSerializable(ILayoutChangeTarget value, bool writeId, bool writeType) {
            if (value == null) {
                writer.Write(true);
                return;
            }
            writer.Write(false);
            writer.Write(1);
            this.WriteObject((object)value, writeType);
            this.WriteObjectId((object)value, writeId);
            value.WriteTo((ObjectWriter)this);
            // The item is reported only after its bytes, including the terminator, are written.
            // The cast throws InvalidCastException if the context is not a DocumentSerializer.
            this.SetContext(0);
            ((global::Reporting.Serialization.DocumentSerializer)GetContext()).ReportItem((object)value);
        }

        /// <summary>
        /// Kind 2. The type header describes the visitor's type, not the value's. No terminator is
        /// written here, so the body is whatever VisitWriter emits. visitFlag is passed through
        /// unchanged.
        /// </summary>
        public override void WriteVisited(object value, ValueVisitor visitor, bool writeId, bool visitFlag, bool writeType) {
            if (value == null) {
                writer.Write(true);
                return;
            }
            writer.Write(false);
            writer.Write(2);
            this.WriteObject((object)visitor, writeType);
            this.WriteObjectId(value, writeId);
            visitor.VisitWriter((ObjectWriter)this, value, visitFlag);
            ((global::Reporting.Serialization.DocumentSerializer)GetContext()).ReportItem(value);
        }

        /// <summary>
        /// The first match wins, in this order: null, ILayoutChangeTarget, a visitor, LengthBase,
        /// Image, Icon, the exact-type table, then a TypeConverter. An object that implements
        /// ILayoutChangeTarget therefore never reaches the visitor, table or converter paths.
        /// </summary>
        public override void WriteObjectFlags(object value, bool writeId, bool throwOnFailure) {
            if (value == null) {
                this.SetContext(true);
                return;
            }
            ILayoutChangeTarget serializable = value as ILayoutChangeTarget;
            if (serializable != null) {
                this.WriteSerializable(serializable, writeId, true);
                return;
            }
            // A visitor is only looked up for objects that do not implement ILayoutChangeTarget.
            ValueVisitor visitor = DocumentSerializer.GetSerializerForObject(value);
            if (visitor != null) {
                this.WriteVisited(value, visitor, writeId, true, true);
                return;
            }
            // Length, image and icon values each write false, their kind tag (49, 47 or 48) and
            // their payload. None of these paths writes an object id.
            C1.FenleVelClient.LengthBase length = value as C1.FenleVelClient.LengthBase;
            if (length != null) {
                this.SetContext(false);
                this.SetContext(49);
                this.SetContext(length);
                return;
            }
            System.Drawing.Image image = value as System.Drawing.Image;
            if (image != null) {
                this.SetContext(false);
                this.SetContext(47);
                this.SetContext(image);
                return;
            }
            System.Drawing.Icon icon = value as System.Drawing.Icon;
            if (icon != null) {
                this.SetContext(false);
                this.SetContext(48);
                this.SetContext(icon);
                return;
            }
            // On a table hit the handler writes the tag and payload, with no object id. Example: a
            // boxed int 42 that no earlier branch claims is written as byte 0, int 5, int 42.
            SerializationWriter.TypeWriteHandler handler;
            if (typeWriters.TryGetValue(value.GetType(), out handler)) {
                this.SetContext(false);
                handler.Invoke(this, value);
                return;
            }
            // Fallback: the converter must convert both to and from string. An exception from
            // ConvertTo is caught and treated as a failure.
            System.Type type = value.GetType();
            System.ComponentModel.TypeConverter converter = DocumentSerializer.GetTypeName(type);
            bool failed = converter == null || !converter.CanConvertFrom(typeof(string)) || !converter.CanConvertTo(typeof(string));
            string text = null;
            if (!failed) {
                try {
                    text = (string)converter.ConvertTo(value, typeof(string));
                } catch {
                    failed = true;
                }
            }
            // On failure, either throw or write a single true byte. That is the same byte a null
            // writes, so the value reads back as null.
            if (failed) {
                if (throwOnFailure) {
                    throw new System.Exception(string.Format("Cannot serialize object of type [{0}].", (object)value.GetType().Name));
                }
                writer.Write(true);
                return;
            }
            // Kind 3: the serialized type name, the converter's text, then the object id.
            writer.Write(false);
            writer.Write(3);
            writer.WriteUnicodeString(GetContext().GetSerializedName(type));
            writer.WriteUnicodeString(text);
            this.WriteObjectId(value, writeId);
        }
        /// <summary>
        /// Writes only a reference: the context's object id, or 0 for null. The object's content is
        /// not written.
        /// </summary>
        public override void SetContext(object value) {
            this.WriteObjectId(value, true);
        }
        /// <summary>
        /// The image is first saved in its own raw format. If that returns null, it is saved again
        /// as PNG, and the result is written length-prefixed. A null image writes 0.
        /// </summary>
        public override void SetContext(System.Drawing.Image value) {
            if (value == null) {
                this.SetContext(0);
                return;
            }
            System.IO.MemoryStream stream = global::Reporting.Serialization.ImageHelper.SaveToStream(value, value.RawFormat);
            if (stream == null) {
                stream = global::Reporting.Serialization.ImageHelper.SaveToStream(value, System.Drawing.Imaging.ImageFormat.Png);
            }
            this.SetContext((System.IO.Stream)stream);
        }

        /// <summary>
        /// The icon is saved into a memory stream that is disposed once its bytes have been copied,
        /// and is written length-prefixed.
        /// </summary>
        public override void SetContext(System.Drawing.Icon value) {
            if (value == null) {
                this.SetContext(0);
                return;
            }
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
                value.Save((System.IO.Stream)stream);
                this.SetContext((System.IO.Stream)stream);
            }
        }

        /// <summary>
        /// Leading int codes: 1 for null, 2 for auto, 3 for absolute (value, then units as a long),
        /// 4 for reference (dimension as a long, then its elements) and 5 for expression.
        /// </summary>
        public override void SetContext(C1.FenleVelClient.LengthBase value) {
            if (value == null) {
                this.SetContext(1);
                return;
            }
            C1.FenleVelClient.LengthAbs lengthAbs;
            C1.FenleVelClient.LengthRef lengthRef;
            C1.FenleVelClient.LengthExp lengthExp;
            object element;
            C1.FenleVelClient.LengthExp.OpFunction function;
            C1.FenleVelClient.LengthBase nested;
            // LengthAuto is tested before the other casts and needs nothing beyond its code.
            if ((object)value is C1.FenleVelClient.LengthAuto) {
                this.SetContext(2);
                return;
            }
            lengthAbs = (object)value as C1.FenleVelClient.LengthAbs;
            if (lengthAbs != null) {
                this.SetContext(3);
                this.SetContext(lengthAbs.Value);
                this.SetContext((long)(int)lengthAbs.Units);
                return;
            }
            lengthRef = (object)value as C1.FenleVelClient.LengthRef;
            if (lengthRef != null) {
                this.SetContext(4);
                this.SetContext((long)(int)lengthRef.Dimension);
                this.SetContext<C1.FenleVelClient.LengthRef.UnitRefElem>(lengthRef.Elements);
                return;
            }
            // Writes an int element count, then a code per element. These codes (1 to 14) only
            // carry meaning inside this list and overlap the outer length codes. Example: [Unit
            // u1, Add, Unit u2] is written as 5, 3, 3, u1, 6, 3, u2.
            lengthExp = (object)value as C1.FenleVelClient.LengthExp;
            if (lengthExp != null) {
                this.SetContext(5);
                this.SetContext(lengthExp.Elements.Length);
                for (int i = 0; i < lengthExp.Elements.Length; i++) {
                    element = lengthExp.Elements[i];
                    // Operators are compared by reference against shared static instances. An
                    // equal but distinct operator object falls through to the later branches.
                    if (element == (object)C1.FenleVelClient.LengthExp.Add) {
                        this.SetContext(6);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.Sub) {
                        this.SetContext(7);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.Mul) {
                        this.SetContext(8);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.Div) {
                        this.SetContext(9);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.Percent) {
                        this.SetContext(10);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.UnMinus) {
                        this.SetContext(11);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.UnPlus) {
                        this.SetContext(12);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.Bracket) {
                        this.SetContext(1);
                    } else if (element == (object)C1.FenleVelClient.LengthExp.EmptyArg) {
                        this.SetContext(2);
                    } else {
                        // Function elements write 14 for Min or 13 for Max, then the operand
                        // count. Any other function throws after the earlier elements have already
                        // been written.
                        function = lengthExp.Elements[i] as C1.FenleVelClient.LengthExp.OpFunction;
                        if (function != null) {
                            if ((object)function.FunctionAlg == (object)C1.FenleVelClient.LengthExp.Min) {
                                this.SetContext(14);
                            } else if ((object)function.FunctionAlg == (object)C1.FenleVelClient.LengthExp.Max) {
                                this.SetContext(13);
                            } else {
                                throw new System.Exception();
                            }
                            this.SetContext(function.OperandCount);
                        } else {
                            // A Unit writes code 3, then its AsUnit value through whichever
                            // overload matches that value's type.
                            if (lengthExp.Elements[i] is C1.FenleVelClient.Unit) {
                                this.SetContext(3);
                                this.SetContext(((C1.FenleVelClient.Unit)lengthExp.Elements[i]).AsUnit);
                            } else {
                                // A nested length writes code 4, then its full encoding,
                                // recursively, including its own leading code.
                                nested = lengthExp.Elements[i] as C1.FenleVelClient.LengthBase;
                                if (nested != null) {
                                    this.SetContext(4);
                                    this.SetContext(nested);
                                } else {
                                    // Any other element writes code 5, then a WriteObjectFlags
                                    // record with no id. throwOnFailure is true, so an element
                                    // that cannot be written throws instead of becoming a null
                                    // byte.
                                    this.SetContext(5);
                                    this.WriteObjectFlags(lengthExp.Elements[i], false, true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A BinaryWriter using UTF-16 whose Dispose override does nothing, so closing it leaves
        /// the stream open.
        /// </summary>
        private class UnicodeBinaryWriter : System.IO.BinaryWriter {
            /// <summary>
            /// Scratch space that grows to the longest string written so far and is never shrunk.
            /// </summary>
            private byte[] buffer;
            public UnicodeBinaryWriter(System.IO.Stream stream) : base(stream, System.Text.Encoding.Unicode) {
            }
            protected override void Dispose(bool disposing) {
            }
            /// <summary>
            /// Writes a four-byte byte count and then the raw UTF-16 code units, unlike
            /// BinaryWriter.Write(string), which uses a 7-bit encoded length. BlockCopy copies the
            /// chars as they lie in memory. Example: "AB" writes 4, then four bytes. Only the first
            /// byteCount bytes of the buffer are written, so leftover content beyond them is never
            /// emitted. A null value throws, and the callers shown check for null first.
            /// </summary>
            public void WriteUnicodeString(string value) {
                int byteCount = value.Length * 2;
                if (buffer == null || buffer.Length < byteCount) {
                    buffer = new byte[byteCount];
                }
                System.Buffer.BlockCopy((System.Array)value.ToCharArray(), 0, (System.Array)buffer, 0, byteCount);
                Write(byteCount);
                Write(buffer, 0, byteCount);
            }
        }

        /// <summary>
        /// Holds the handlers that typeWriters stores as delegates, through one shared Instance.
        /// Each handler writes an int tag, then casts value to its registered type and writes the
        /// payload. Exact-type routing keeps those casts from failing.
        /// </summary>
        [System.Serializable]
        private sealed class WriterTable {
            public static readonly SerializationWriter.WriterTable Instance = new SerializationWriter.WriterTable();
            public WriterTable() {
            }
            /// <summary>
            /// DBNull writes tag 54 only, with no payload.
            /// </summary>
            internal void WriteNull(SerializationWriter writer, object value) {
                writer.SetContext(54);
            }
            internal void WriteByteValue(SerializationWriter writer, object value) {
                writer.SetContext(4);
                writer.SetContext((byte)value);
            }
            internal void WriteIntValue(SerializationWriter writer, object value) {
                writer.SetContext(5);
                writer.SetContext((int)value);
            }
            internal void WriteShortValue(SerializationWriter writer, object value) {
                writer.SetContext(6);
                writer.SetContext((short)value);
            }
            internal void WriteLongValue(SerializationWriter writer, object value) {
                // Tag 7, then eight bytes through WriteInt64Raw.
                writer.SetContext(7);
                writer.WriteInt64Raw((long)value);
            }
            internal void WriteUIntValue(SerializationWriter writer, object value) {
                writer.SetContext(8);
                writer.SetContext((uint)value);
            }
            internal void WriteUShortValue(SerializationWriter writer, object value) {
                writer.SetContext(9);
                writer.SetContext((ushort)value);
            }
            internal void WriteULongValue(SerializationWriter writer, object value) {
                writer.SetContext(10);
                writer.SetContext((ulong)value);
            }
            internal void WriteDecimalValue(SerializationWriter writer, object value) {
                writer.SetContext(11);
                writer.SetContext((decimal)value);
            }
            internal void WriteFloatValue(SerializationWriter writer, object value) {
                writer.SetContext(12);
                writer.SetContext((float)value);
            }
            internal void WriteDoubleValue(SerializationWriter writer, object value) {
                writer.SetContext(13);
                writer.SetContext((double)value);
            }
            internal void WriteStringValue(SerializationWriter writer, object value) {
                writer.SetContext(14);
                writer.SetContext((string)value);
            }
            internal void WriteBoolValue(SerializationWriter writer, object value) {
                writer.SetContext(15);
                writer.SetContext((bool)value);
            }
            internal void WriteColorValue(SerializationWriter writer, object value) {
                writer.SetContext(16);
                writer.SetContext((System.Drawing.Color)value);
            }
            internal void WriteImageAlignHorzValue(SerializationWriter writer, object value) {
                // Alignment enums are widened through int to long, so each one takes eight bytes
                // after its tag, whatever its underlying size.
                writer.SetContext(18);
                writer.SetContext((long)(int)(C1.FenleVelClient.ImageAlignHorzEnum)value);
            }
            internal void WriteImageAlignVertValue(SerializationWriter writer, object value) {
                writer.SetContext(19);
                writer.SetContext((long)(int)(C1.FenleVelClient.ImageAlignVertEnum)value);
            }
            internal void WriteAlignHorzValue(SerializationWriter writer, object value) {
                writer.SetContext(20);
                writer.SetContext((long)(int)(C1.FenleVelClient.AlignHorzEnum)value);
            }
            internal void WriteAlignVertValue(SerializationWriter writer, object value) {
                writer.SetContext(21);
                writer.SetContext((long)(int)(C1.FenleVelClient.AlignVertEnum)value);
            }
            internal void WriteTextPositionValue(SerializationWriter writer, object value) {
                writer.SetContext(22);
                writer.SetContext((long)(int)(C1.FenleVelClient.TextPositionEnum)value);
            }
            internal void WriteFlowAlignValue(SerializationWriter writer, object value) {
                writer.SetContext(23);
                writer.SetContext((long)(int)(C1.FenleVelClient.FlowAlignEnum)value);
            }
            internal void WriteWordWrapValue(SerializationWriter writer, object value) {
                writer.SetContext(24);
                writer.SetContext((long)(int)(C1.FenleVelClient.WordWrapMode)value);
            }
            internal void WriteDateTimeValue(SerializationWriter writer, object value) {
                writer.SetContext(25);
                writer.SetContext((System.DateTime)value);
            }
            internal void WriteTypeValue(SerializationWriter writer, object value) {
                writer.SetContext(26);
                writer.SetContext((System.Type)value);
            }
            internal void WriteRectangleValue(SerializationWriter writer, object value) {
                // Tag 27, then the Rectangle payload through the ObjectWriter overload.
                writer.SetContext(27);
                ((ObjectWriter)writer).SetContext((System.Drawing.Rectangle)value);
            }
            internal void WriteCharValue(SerializationWriter writer, object value) {
                writer.SetContext(28);
                writer.SetContext((char)value);
            }
            internal void WriteCharArrayValue(SerializationWriter writer, object value) {
                // The array handlers from here on write their tag and then pass the typed array to
                // the matching writer overload for its payload.
                writer.SetContext(29);
                writer.SetContext((char[])value);
            }
            internal void WriteIntArrayValue(SerializationWriter writer, object value) {
                writer.SetContext(32);
                writer.SetContext((int[])value);
            }
            internal void WriteStringArrayValue(SerializationWriter writer, object value) {
                writer.SetContext(33);
                writer.SetContext((string[])value);
            }
            internal void WriteFloatArrayValue(SerializationWriter writer, object value) {
                writer.SetContext(34);
                writer.SetContext((float[])value);
            }
            internal void WriteDoubleArrayValue(SerializationWriter writer, object value) {
                writer.SetContext(35);
                writer.SetContext((double[])value);
            }
            internal void WriteColorArrayValue(SerializationWriter writer, object value) {
                writer.SetContext(36);
                writer.SetContext((System.Drawing.Color[])value);
            }
            internal void WriteRectangleFValue(SerializationWriter writer, object value) {
                writer.SetContext(38);
                ((ObjectWriter)writer).SetContext((System.Drawing.RectangleF)value);
            }
            internal void WritePointFValue(SerializationWriter writer, object value) {
                writer.SetContext(39);
                ((ObjectWriter)writer).SetContext((System.Drawing.PointF)value);
            }
            internal void WriteByteArrayValue(SerializationWriter writer, object value) {
                writer.SetContext(40);
                writer.SetContext((byte[])value);
            }
            internal void WriteUnitArrayValue(SerializationWriter writer, object value) {
                // Unit and UnitPoint arrays pass their element type explicitly to the generic
                // overload.
                writer.SetContext(42);
                writer.SetContext<C1.FenleVelClient.Unit>((C1.FenleVelClient.Unit[])value);
            }
            internal void WriteUnitPointArrayValue(SerializationWriter writer, object value) {
                writer.SetContext(44);
                writer.SetContext<C1.FenleVelClient.UnitPoint>((C1.FenleVelClient.UnitPoint[])value);
            }
            internal void WritePaperKindValue(SerializationWriter writer, object value) {
                // Tag 53, then PaperKind widened to long like the alignment enums.
                writer.SetContext(53);
                writer.SetContext((long)(int)(System.Drawing.Printing.PaperKind)value);
            }
        }
        /// <summary>
        /// Signature shared by every table handler: the writer, and the value boxed as object.
        /// </summary>
        private delegate void TypeWriteHandler(SerializationWriter writer, object value);
    }
}
