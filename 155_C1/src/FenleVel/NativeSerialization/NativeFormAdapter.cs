// In no part: how 018's options and document information (DocumentInfo, CompatibilityOptions,
// FontProcessingOptions), whose properties are written in the property form of 155's C1WriterBase/C1ReaderBase
// (the default build's IC1NativeSerializable), take part in the engine's binary form over 019's NativeWriter and
// NativeReader (the core's IC1NativeSerializable): their properties as that form writes them, carried as one byte
// array.
using System;
using System.IO;

namespace C1.FenleVel.NativeSerialization
{
    internal static class NativeFormAdapter
    {
        /// <summary>Writes an object's properties in the property form into the binary form.</summary>
        public static void Write(NativeWriter writer, Action<C1WriterBase> serialize)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                serialize(new C1WriterBase(stream));
                writer.WriteByteArray(stream.ToArray());
            }
        }

        /// <summary>Reads back what <see cref="Write"/> wrote into an object's properties, and the terminator
        /// that closes the object (the binary writer's WriteSerializable writes it after Serialize).</summary>
        public static void Read(NativeReader reader, Action<C1ReaderBase> deserialize)
        {
            byte[] data = reader.ReadByteArray() ?? new byte[0];
            using (MemoryStream stream = new MemoryStream(data, false))
                deserialize(new C1ReaderBase(stream));
            reader.ReadTerminator();
        }
    }
}
