// In no part: the bases of the newer generation's binary (native) serialization that 019's NativeWriter and
// NativeReader and its type serializers (019's TalleRenSerializers: strings, versions, fonts, brushes, lists,
// owned collections, the document) stand on. Written from them.
using System;
using System.IO;

namespace C1.FenleVel.NativeSerialization
{
    /// <summary>The stream a native writer or reader works on; made without one, the document serializer of the
    /// binary (C1db) form (018's C1PrintDocument.CreateSerializerStatic), over the binary writer and reader
    /// (src/BinaryNativeSerialization.cs).</summary>
    internal class NativeSerializer : SerializerBase
    {
        private readonly Stream _stream;

        public NativeSerializer()
        {
        }

        protected NativeSerializer(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            _stream = stream;
        }

        /// <summary>A document (an IC1NativeSerializable object) in the C1db form: the object with its type.</summary>
        protected override void WriteDocument(Stream stream, object o)
        {
            if (Format != BeldaTorFormatEnum.C1db || !(o is IC1NativeSerializable))
            {
                base.WriteDocument(stream, o);
                return;
            }
            BinaryNativeWriter writer = new BinaryNativeWriter(stream);
            writer.WriteObjectValue((IC1NativeSerializable)o, true, false);
            writer.Flush();
        }

        protected override void ReadDocument(Stream stream, object o)
        {
            if (Format != BeldaTorFormatEnum.C1db || !(o is IC1NativeSerializable))
            {
                base.ReadDocument(stream, o);
                return;
            }
            BinaryNativeReader reader = new BinaryNativeReader(stream);
            reader.Context.TalleRen = o as C1PrintDocument;
            try
            {
                reader.ReadObjectWithContext(o, null, o.GetType());
            }
            finally
            {
                // known once the system information is read, also when a later part fails (the load's error
                // then cites it)
                FormatVersion = reader.Context.FormatVersion;
            }
        }

        /// <summary>A document in the C1db form read into a new object of the type it was written with.</summary>
        protected override object ReadNewDocument(Stream stream)
        {
            if (Format != BeldaTorFormatEnum.C1db)
                return base.ReadNewDocument(stream);
            BinaryNativeReader reader = new BinaryNativeReader(stream);
            try
            {
                return reader.ReadObjectWithContext(null, null, null);
            }
            finally
            {
                FormatVersion = reader.Context.FormatVersion;
            }
        }

        /// <summary>The stream written or read.</summary>
        public Stream Stream
        {
            get { return _stream; }
        }
    }
}

/// <summary>How values of one type are written and read back by the native serialization: each kind of value
/// (a string collection, a brush, a list ...) has its serializer, which the writer and reader call.</summary>
internal abstract class SerializeContext
{
    /// <summary>Writes <paramref name="value"/>; <paramref name="forceNoReference"/> writes it in full even where
    /// a reference to an object written before would do.</summary>
    public abstract void Write(NativeWriter writer, object value, bool forceNoReference);

    /// <summary>Reads a value of type <paramref name="t"/> (into <paramref name="value"/> where it is already
    /// there) and hands it to the reader's context as property <paramref name="index"/>.</summary>
    public abstract void Read(NativeReader reader, Type t, int index, ref object value);
}
