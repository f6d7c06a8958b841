using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.FenleVel.NativeSerialization
{
    // Written from the callers of the engine's binary (native) serialization of this generation (IC1NativeSerializable
    // and the objects that implement it, such as DocumentInfo): an object is a run of properties, each written under its
    // property id only when it differs from its default, and read back in a loop over the ids it finds. Each property
    // is stored as its id, the length of its value and the value, so a reader skips the ids it does not know. Only the
    // members those callers use are here.

    /// <summary>Writes an object's properties into a stream.</summary>
    internal class C1WriterBase
    {
        private readonly Stream _stream;
        private readonly BinaryWriter _out;

        public C1WriterBase(Stream stream)
        {
            _stream = stream;
            _out = new BinaryWriter(stream, Encoding.UTF8);
        }

        private void WriteProp(int propId, Action<BinaryWriter> value)
        {
            var buffer = new MemoryStream();
            using (var w = new BinaryWriter(buffer, Encoding.UTF8))
            {
                value(w);
                w.Flush();
                _out.Write(propId);
                _out.Write((int)buffer.Length);
                _out.Write(buffer.GetBuffer(), 0, (int)buffer.Length);
                _out.Flush();
            }
        }

        private static void WriteText(BinaryWriter w, string s)
        {
            w.Write(s != null);
            if (s != null)
                w.Write(s);
        }

        /// <summary>A null text is not written.</summary>
        public void WriteStringProp(int propId, string value)
        {
            if (value != null)
                WriteProp(propId, w => w.Write(value));
        }

        public void WriteIntProp(int propId, int value)
        {
            WriteProp(propId, w => w.Write(value));
        }

        /// <summary>The default value is not written.</summary>
        public void WriteIntProp(int propId, int value, int defaultValue)
        {
            if (value != defaultValue)
                WriteIntProp(propId, value);
        }

        /// <summary>An enumeration's value, as a number.</summary>
        public void WriteEnumProp(int propId, long value)
        {
            WriteProp(propId, w => w.Write(value));
        }

        /// <summary>The default value is not written.</summary>
        public void WriteEnumProp(int propId, long value, long defaultValue)
        {
            if (value != defaultValue)
                WriteEnumProp(propId, value);
        }

        /// <summary>A null or empty text is not written.</summary>
        public void WriteStringPropIfNotEmpty(int propId, string value)
        {
            if (!string.IsNullOrEmpty(value))
                WriteProp(propId, w => w.Write(value));
        }

        /// <summary>The default value is not written.</summary>
        public void WriteDateTimeProp(int propId, DateTime value, DateTime defaultValue)
        {
            if (value != defaultValue)
                WriteProp(propId, w => w.Write(value.ToBinary()));
        }

        /// <summary>A null array is not written; an empty one is.</summary>
        public void WriteStringArrayProp(int propId, string[] value)
        {
            if (value == null)
                return;
            WriteProp(propId, w =>
            {
                w.Write(value.Length);
                foreach (string s in value)
                    WriteText(w, s);
            });
        }

        /// <summary>A null dictionary is not written; an empty one is.</summary>
        public void WriteStringDictionaryProp(int propId, Dictionary<string, string> value)
        {
            if (value == null)
                return;
            WriteProp(propId, w =>
            {
                w.Write(value.Count);
                foreach (KeyValuePair<string, string> item in value)
                {
                    w.Write(item.Key);
                    WriteText(w, item.Value);
                }
            });
        }
    }

    /// <summary>
    /// Reads back the properties a <see cref="C1WriterBase"/> wrote: ReadProp moves to the next property (past what
    /// was not read of the one before) and gives its id in PropId; the Read methods read its value.
    /// </summary>
    internal class C1ReaderBase
    {
        private readonly Stream _stream;
        private readonly BinaryReader _in;
        private long _next = -1;
        private int _propId;

        public C1ReaderBase(Stream stream)
        {
            _stream = stream;
            _in = new BinaryReader(stream, Encoding.UTF8);
        }

        /// <summary>The id of the property ReadProp moved to.</summary>
        public int PropId
        {
            get { return _propId; }
        }

        /// <summary>Moves to the next property; false at the end of the stream.</summary>
        public bool ReadProp()
        {
            if (_next >= 0)
                _stream.Position = _next;
            if (_stream.Position >= _stream.Length)
                return false;
            _propId = _in.ReadInt32();
            int length = _in.ReadInt32();
            _next = _stream.Position + length;
            return true;
        }

        private string ReadText()
        {
            return _in.ReadBoolean() ? _in.ReadString() : null;
        }

        public string ReadString()
        {
            return _in.ReadString();
        }

        public int ReadInt()
        {
            return _in.ReadInt32();
        }

        /// <summary>An enumeration's value, as the number it was written as.</summary>
        public long ReadEnum()
        {
            return _in.ReadInt64();
        }

        public DateTime ReadDateTime()
        {
            return DateTime.FromBinary(_in.ReadInt64());
        }

        public string[] ReadStringArray()
        {
            var value = new string[_in.ReadInt32()];
            for (int i = 0; i < value.Length; i++)
                value[i] = ReadText();
            return value;
        }

        public Dictionary<string, string> ReadStringDictionary()
        {
            int count = _in.ReadInt32();
            var value = new Dictionary<string, string>(count);
            for (int i = 0; i < count; i++)
            {
                string key = _in.ReadString();
                value[key] = ReadText();
            }
            return value;
        }
    }
}
