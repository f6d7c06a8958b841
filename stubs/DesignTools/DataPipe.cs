// Stand-in for the data pipe of Visual Studio's out-of-process Windows Forms designer SDK
// (Microsoft.DotNet.DesignTools.Protocol.DataPipe), which no registry serves. It writes named entries to a binary
// stream and reads them back by name; an entry written "if not default/null/false" is left out, and its OrDefault
// reader finds another name next and answers the default. Objects travel as handles into an ObjectTable that both ends
// of one process share (the designer's client and server stand in one process here). Written from the protocol's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.Types;

namespace Microsoft.DotNet.DesignTools.Protocol.DataPipe
{
    /// <summary>A value that writes and reads its own properties through the pipe.</summary>
    public interface IDataPipeObject
    {
        void ReadProperties(IDataPipeReader reader);
        void WriteProperties(IDataPipeWriter writer);
    }

    public interface IDataPipeWriter
    {
        void Write(string name, string value);
        void Write(string name, bool value);
        void Write(string name, int value);
        void Write(string name, long value);
        void Write(string name, double value);
        void Write(string name, char value);
        void Write(string name, byte[] value);
        void Write(string name, DateTime value);
        void Write(string name, Size value);
        void Write(string name, Point value);
        void Write(string name, Rectangle value);
        void Write(string name, Color value);
        void Write(string name, SessionId value);
        void Write(string name, TypeIdentity value);
        void Write(string value);
        void Write(int value);
        void Write(bool value);
        void Write(string name, IComponent value);
        void WriteIfNotDefault(string name, string value, string defaultValue = null);
        void WriteIfNotDefault(string name, int value, int defaultValue = 0);
        void WriteIfNotDefault(string name, Size value, Size defaultValue = default(Size));
        void WriteIfNotDefault(string name, Point value, Point defaultValue = default(Point));
        void WriteIfNotDefault(string name, Rectangle value, Rectangle defaultValue = default(Rectangle));
        void WriteIfNotDefault(string name, Color value, Color defaultValue = default(Color));
        void WriteIfNotDefault(string name, DateTime value, DateTime defaultValue = default(DateTime));
        void WriteIfNotFalse(string name, bool value);
        void WriteIfNotTrue(string name, bool value);
        void WriteIfNotNull(string name, string value);
        void WriteIfNotNull(string name, byte[] value);
        void WriteIfNotNull(string name, IComponent value);
        void WriteIfNotDefault(string name, int? value, int? defaultValue);
        void WriteObject(string name, object value);
        void WriteObject(object value);
        void WriteObjectIfNotNull(string name, object value);
        void WriteObject<T>(T value, Action<IDataPipeWriter, T> writeProperties);
        void WriteDataPipeObject<T>(string name, T value) where T : IDataPipeObject;
        void WriteDataPipeObject<T>(T value) where T : IDataPipeObject;
        void WriteDataPipeObjectIfNotNull<T>(string name, T value) where T : IDataPipeObject;
        void WriteDataPipeObjectArray<T>(string name, T[] values) where T : IDataPipeObject;
        void WriteDataPipeObjectArrayIfNotNull<T>(string name, T[] values) where T : IDataPipeObject;
        void WriteArray<T>(string name, T[] values, Action<IDataPipeWriter, T> writeItem);
        void WriteArrayIfNotNull<T>(string name, T[] values, Action<IDataPipeWriter, T> writeItem);
    }

    public interface IDataPipeReader
    {
        string ReadString(string name);
        string ReadString();
        string ReadStringOrDefault(string name, string defaultValue = null);
        bool ReadBoolean(string name);
        bool ReadBooleanOrFalse(string name);
        bool ReadBooleanOrTrue(string name);
        int ReadInt32(string name);
        int ReadInt32();
        int ReadInt32OrDefault(string name, int defaultValue = 0);
        int? ReadAsInt32OrDefault(string name, int? defaultValue = null);
        char ReadChar(string name);
        byte[] ReadByteArray(string name);
        DateTime ReadDateTimeOrDefault(string name, DateTime defaultValue = default(DateTime));
        Size ReadSizeOrDefault(string name, Size defaultValue = default(Size));
        Point ReadPointOrDefault(string name, Point defaultValue = default(Point));
        Rectangle ReadRectangle(string name);
        Rectangle ReadRectangleOrDefault(string name, Rectangle defaultValue = default(Rectangle));
        Color ReadColorOrDefault(string name, Color defaultValue = default(Color));
        SessionId ReadSessionId(string name);
        TypeIdentity ReadTypeIdentity(string name);
        object ReadObject(string name);
        object ReadObject();
        object ReadObjectOrNull(string name);
        T ReadObject<T>(Func<IDataPipeReader, T> readProperties);
        IComponent ReadComponent(string name);
        IComponent ReadComponentOrNull(string name);
        T ReadDataPipeObject<T>(string name) where T : IDataPipeObject, new();
        T ReadDataPipeObject<T>() where T : IDataPipeObject, new();
        T ReadDataPipeObjectOrNull<T>(string name) where T : class, IDataPipeObject, new();
        T[] ReadDataPipeObjectArray<T>(string name) where T : IDataPipeObject, new();
        T[] ReadDataPipeObjectArrayOrNull<T>(string name) where T : IDataPipeObject, new();
        T[] ReadArray<T>(string name, Func<IDataPipeReader, T> readItem);
        T[] ReadArrayOrNull<T>(string name, Func<IDataPipeReader, T> readItem);
    }

    /// <summary>
    /// The objects that cross the pipe by reference: each gets a handle the first time it is written, and the reader
    /// finds it again by its handle. One table serves a process.
    /// </summary>
    public sealed class ObjectTable
    {
        public static readonly ObjectTable Shared = new ObjectTable();

        private readonly Dictionary<int, object> _objects = new Dictionary<int, object>();
        private readonly ConditionalWeakTable<object, object> _handles = new ConditionalWeakTable<object, object>();
        private int _next;

        public int GetHandle(object value)
        {
            lock (_objects)
            {
                if (_handles.TryGetValue(value, out object handle))
                    return (int)handle;
                int id = ++_next;
                _objects[id] = value;
                _handles.Add(value, id);
                return id;
            }
        }

        public object GetObject(int handle)
        {
            lock (_objects)
            {
                if (!_objects.TryGetValue(handle, out object value))
                    throw new InvalidOperationException($"No object has the handle {handle}.");
                return value;
            }
        }
    }

    internal enum EntryKind : byte
    {
        Null, String, Boolean, Int32, Int64, Double, Char, Bytes, DateTime, Size, Point, Rectangle, Color, Object,
        DataPipeObject, Array, SessionId, TypeIdentity, Value
    }

    /// <summary>Writes the entries: a name (or none), a kind, then the value; nested objects and arrays as blocks.</summary>
    public sealed class DataPipeWriter : IDataPipeWriter
    {
        private readonly BinaryWriter _writer;
        private readonly ObjectTable _objects;

        public DataPipeWriter(Stream stream, ObjectTable objects = null)
        {
            _writer = new BinaryWriter(stream, System.Text.Encoding.UTF8, leaveOpen: true);
            _objects = objects ?? ObjectTable.Shared;
        }

        /// <summary>Writes one object's properties into a new buffer.</summary>
        public static byte[] Serialize(IDataPipeObject value, ObjectTable objects = null)
        {
            var stream = new MemoryStream();
            var writer = new DataPipeWriter(stream, objects);
            value.WriteProperties(writer);
            writer._writer.Flush();
            return stream.ToArray();
        }

        private BinaryWriter Begin(string name, EntryKind kind)
        {
            _writer.Write(name != null);
            if (name != null)
                _writer.Write(name);
            _writer.Write((byte)kind);
            return _writer;
        }

        private void WriteBlock(string name, EntryKind kind, Action<DataPipeWriter> body)
        {
            var stream = new MemoryStream();
            var inner = new DataPipeWriter(stream, _objects);
            body(inner);
            inner._writer.Flush();
            var bytes = stream.ToArray();
            var w = Begin(name, kind);
            w.Write(bytes.Length);
            w.Write(bytes);
        }

        public void Write(string name, string value)
        {
            if (value == null) { Begin(name, EntryKind.Null); return; }
            Begin(name, EntryKind.String).Write(value);
        }
        public void Write(string name, bool value) => Begin(name, EntryKind.Boolean).Write(value);
        public void Write(string name, int value) => Begin(name, EntryKind.Int32).Write(value);
        public void Write(string name, long value) => Begin(name, EntryKind.Int64).Write(value);
        public void Write(string name, double value) => Begin(name, EntryKind.Double).Write(value);
        public void Write(string name, char value) => Begin(name, EntryKind.Char).Write(value);
        public void Write(string name, byte[] value)
        {
            if (value == null) { Begin(name, EntryKind.Null); return; }
            var w = Begin(name, EntryKind.Bytes);
            w.Write(value.Length);
            w.Write(value);
        }
        public void Write(string name, DateTime value) => Begin(name, EntryKind.DateTime).Write(value.ToBinary());
        public void Write(string name, Size value)
        {
            var w = Begin(name, EntryKind.Size);
            w.Write(value.Width); w.Write(value.Height);
        }
        public void Write(string name, Point value)
        {
            var w = Begin(name, EntryKind.Point);
            w.Write(value.X); w.Write(value.Y);
        }
        public void Write(string name, Rectangle value)
        {
            var w = Begin(name, EntryKind.Rectangle);
            w.Write(value.X); w.Write(value.Y); w.Write(value.Width); w.Write(value.Height);
        }
        public void Write(string name, Color value)
        {
            var w = Begin(name, EntryKind.Color);
            w.Write(value.IsEmpty ? (byte)0 : value.IsNamedColor ? (byte)1 : (byte)2);
            if (value.IsNamedColor) w.Write(value.Name);
            else if (!value.IsEmpty) w.Write(value.ToArgb());
        }
        public void Write(string name, SessionId value) => Begin(name, EntryKind.SessionId).Write(value.Value);
        public void Write(string name, TypeIdentity value)
        {
            if (value == null) { Begin(name, EntryKind.Null); return; }
            var w = Begin(name, EntryKind.TypeIdentity);
            w.Write(value.FullName);
            w.Write(value.AssemblyName ?? string.Empty);
        }
        public void Write(string value) => Write(null, value);
        public void Write(int value) => Write(null, value);
        public void Write(bool value) => Write(null, value);

        public void Write(string name, IComponent value) => WriteObject(name, value);
        public void WriteIfNotDefault(string name, string value, string defaultValue = null) { if (value != defaultValue) Write(name, value); }
        public void WriteIfNotDefault(string name, int value, int defaultValue = 0) { if (value != defaultValue) Write(name, value); }
        public void WriteIfNotDefault(string name, Size value, Size defaultValue = default(Size)) { if (value != defaultValue) Write(name, value); }
        public void WriteIfNotDefault(string name, Point value, Point defaultValue = default(Point)) { if (value != defaultValue) Write(name, value); }
        public void WriteIfNotDefault(string name, Rectangle value, Rectangle defaultValue = default(Rectangle)) { if (value != defaultValue) Write(name, value); }
        public void WriteIfNotDefault(string name, Color value, Color defaultValue = default(Color)) { if (value != defaultValue) Write(name, value); }
        public void WriteIfNotDefault(string name, DateTime value, DateTime defaultValue = default(DateTime)) { if (value != defaultValue) Write(name, value); }
        public void WriteIfNotFalse(string name, bool value) { if (value) Write(name, value); }
        public void WriteIfNotTrue(string name, bool value) { if (!value) Write(name, value); }
        public void WriteIfNotNull(string name, string value) { if (value != null) Write(name, value); }
        public void WriteIfNotNull(string name, byte[] value) { if (value != null) Write(name, value); }
        public void WriteIfNotNull(string name, IComponent value) { if (value != null) WriteObject(name, value); }
        public void WriteIfNotDefault(string name, int? value, int? defaultValue) { if (value != defaultValue) Write(name, value.Value); }

        public void WriteObject(string name, object value)
        {
            if (value is IRemoteObject remote)
                value = remote.Target;
            if (value == null) { Begin(name, EntryKind.Null); return; }
            var serializer = Serialization.ValueSerializers.Find(value.GetType().FullName);
            if (serializer != null)
            {
                WriteBlock(name, EntryKind.Value, w => { w.Write(null, value.GetType().FullName); serializer.Serialize(value, w); });
                return;
            }
            Begin(name, EntryKind.Object).Write(_objects.GetHandle(value));
        }
        public void WriteObject<T>(T value, Action<IDataPipeWriter, T> writeProperties)
            => WriteBlock(null, EntryKind.DataPipeObject, w => writeProperties(w, value));
        public void WriteObject(object value) => WriteObject(null, value);
        public void WriteObjectIfNotNull(string name, object value) { if (value != null) WriteObject(name, value); }

        public void WriteDataPipeObject<T>(string name, T value) where T : IDataPipeObject
        {
            if (value == null) { Begin(name, EntryKind.Null); return; }
            WriteBlock(name, EntryKind.DataPipeObject, w => value.WriteProperties(w));
        }
        public void WriteDataPipeObject<T>(T value) where T : IDataPipeObject => WriteDataPipeObject(null, value);
        public void WriteDataPipeObjectIfNotNull<T>(string name, T value) where T : IDataPipeObject
        {
            if (value != null) WriteDataPipeObject(name, value);
        }
        public void WriteDataPipeObjectArray<T>(string name, T[] values) where T : IDataPipeObject
            => WriteArray(name, values, (w, v) => w.WriteDataPipeObject(null, v));
        public void WriteDataPipeObjectArrayIfNotNull<T>(string name, T[] values) where T : IDataPipeObject
        {
            if (values != null) WriteDataPipeObjectArray(name, values);
        }
        public void WriteArray<T>(string name, T[] values, Action<IDataPipeWriter, T> writeItem)
        {
            if (values == null) { Begin(name, EntryKind.Null); return; }
            WriteBlock(name, EntryKind.Array, w =>
            {
                w.Write(null, values.Length);
                foreach (var v in values)
                    writeItem(w, v);
            });
        }
        public void WriteArrayIfNotNull<T>(string name, T[] values, Action<IDataPipeWriter, T> writeItem)
        {
            if (values != null) WriteArray(name, values, writeItem);
        }
    }

    /// <summary>Reads the entries back in the order they were written, each checked against the name asked for.</summary>
    public sealed class DataPipeReader : IDataPipeReader
    {
        private readonly BinaryReader _reader;
        private readonly Stream _stream;
        private readonly ObjectTable _objects;
        private readonly Func<object, object> _wrapObject;

        /// <param name="wrapObject">what the reading end sees for an object of the other end (its proxy); none: the object</param>
        public DataPipeReader(Stream stream, ObjectTable objects = null, Func<object, object> wrapObject = null)
        {
            _stream = stream;
            _reader = new BinaryReader(stream, System.Text.Encoding.UTF8, leaveOpen: true);
            _objects = objects ?? ObjectTable.Shared;
            _wrapObject = wrapObject;
        }

        public DataPipeReader(byte[] bytes, ObjectTable objects = null, Func<object, object> wrapObject = null)
            : this(new MemoryStream(bytes), objects, wrapObject) { }

        /// <summary>Whether an entry under this name comes next (any entry, for an unnamed read).</summary>
        private bool Has(string name)
        {
            if (_stream.Position >= _stream.Length)
                return false;
            if (name == null)
                return true;
            long position = _stream.Position;
            bool named = _reader.ReadBoolean();
            string next = named ? _reader.ReadString() : null;
            _stream.Position = position;
            return next == name;
        }

        private EntryKind Begin(string name)
        {
            if (_stream.Position >= _stream.Length)
                throw new InvalidDataException($"The entry '{name}' is missing: the data ends.");
            bool named = _reader.ReadBoolean();
            string next = named ? _reader.ReadString() : null;
            if (name != null && next != name)
                throw new InvalidDataException($"The entry '{name}' was expected, '{next}' was found.");
            return (EntryKind)_reader.ReadByte();
        }

        private void Expect(EntryKind kind, EntryKind expected, string name)
        {
            if (kind != expected)
                throw new InvalidDataException($"The entry '{name}' holds {kind}, not {expected}.");
        }

        private T Read<T>(string name, EntryKind expected, Func<BinaryReader, T> read, bool nullable = false)
        {
            var kind = Begin(name);
            if (nullable && kind == EntryKind.Null)
                return default(T);
            Expect(kind, expected, name);
            return read(_reader);
        }

        private DataPipeReader ReadBlock(string name, EntryKind expected, out bool isNull)
        {
            var kind = Begin(name);
            isNull = kind == EntryKind.Null;
            if (isNull)
                return null;
            Expect(kind, expected, name);
            int length = _reader.ReadInt32();
            return new DataPipeReader(_reader.ReadBytes(length), _objects, _wrapObject);
        }

        public string ReadString(string name) => Read(name, EntryKind.String, r => r.ReadString(), true);
        public string ReadString() => ReadString(null);
        public string ReadStringOrDefault(string name, string defaultValue = null) => Has(name) ? ReadString(name) : defaultValue;
        public bool ReadBoolean(string name) => Read(name, EntryKind.Boolean, r => r.ReadBoolean());
        public bool ReadBooleanOrFalse(string name) => Has(name) && ReadBoolean(name);
        public bool ReadBooleanOrTrue(string name) => !Has(name) || ReadBoolean(name);
        public int ReadInt32(string name) => Read(name, EntryKind.Int32, r => r.ReadInt32());
        public int ReadInt32() => ReadInt32(null);
        public int ReadInt32OrDefault(string name, int defaultValue = 0) => Has(name) ? ReadInt32(name) : defaultValue;
        public int? ReadAsInt32OrDefault(string name, int? defaultValue = null)
        {
            if (!Has(name))
                return defaultValue;
            var kind = Begin(name);
            switch (kind)
            {
                case EntryKind.Int32: return _reader.ReadInt32();
                case EntryKind.Int64: return checked((int)_reader.ReadInt64());
                case EntryKind.Double: return checked((int)_reader.ReadDouble());
                default: throw new InvalidDataException($"The entry '{name}' holds {kind}, not a number.");
            }
        }
        public char ReadChar(string name) => Read(name, EntryKind.Char, r => r.ReadChar());
        public byte[] ReadByteArray(string name) => Read(name, EntryKind.Bytes, r => r.ReadBytes(r.ReadInt32()), true);
        public DateTime ReadDateTimeOrDefault(string name, DateTime defaultValue = default(DateTime))
            => Has(name) ? Read(name, EntryKind.DateTime, r => DateTime.FromBinary(r.ReadInt64())) : defaultValue;
        public Size ReadSizeOrDefault(string name, Size defaultValue = default(Size))
            => Has(name) ? Read(name, EntryKind.Size, r => new Size(r.ReadInt32(), r.ReadInt32())) : defaultValue;
        public Point ReadPointOrDefault(string name, Point defaultValue = default(Point))
            => Has(name) ? Read(name, EntryKind.Point, r => new Point(r.ReadInt32(), r.ReadInt32())) : defaultValue;
        public Rectangle ReadRectangle(string name)
            => Read(name, EntryKind.Rectangle, r => new Rectangle(r.ReadInt32(), r.ReadInt32(), r.ReadInt32(), r.ReadInt32()));
        public Rectangle ReadRectangleOrDefault(string name, Rectangle defaultValue = default(Rectangle)) => Has(name) ? ReadRectangle(name) : defaultValue;
        public Color ReadColorOrDefault(string name, Color defaultValue = default(Color))
        {
            if (!Has(name))
                return defaultValue;
            return Read(name, EntryKind.Color, r =>
            {
                switch (r.ReadByte())
                {
                    case 1: return Color.FromName(r.ReadString());
                    case 2: return Color.FromArgb(r.ReadInt32());
                    default: return Color.Empty;
                }
            });
        }
        public SessionId ReadSessionId(string name) => Read(name, EntryKind.SessionId, r => new SessionId(r.ReadInt32()));
        public TypeIdentity ReadTypeIdentity(string name)
            => Read(name, EntryKind.TypeIdentity, r =>
            {
                string fullName = r.ReadString(), assembly = r.ReadString();
                return new TypeIdentity(fullName, assembly.Length == 0 ? null : assembly);
            }, true);

        public object ReadObject(string name)
        {
            long position = _stream.Position;
            if (_stream.Position < _stream.Length && Begin(name) == EntryKind.Value)
            {
                _stream.Position = position;
                var block = ReadBlock(name, EntryKind.Value, out bool _);
                string typeName = block.ReadString(null);
                var serializer = Serialization.ValueSerializers.Find(typeName)
                    ?? throw new InvalidDataException($"No value serializer reads '{typeName}'.");
                return serializer.Deserialize(block);
            }
            _stream.Position = position;
            var value = Read(name, EntryKind.Object, r => _objects.GetObject(r.ReadInt32()), true);
            return _wrapObject == null ? value : _wrapObject(value);
        }
        public object ReadObject() => ReadObject(null);
        public T ReadObject<T>(Func<IDataPipeReader, T> readProperties)
            => readProperties(ReadBlock(null, EntryKind.DataPipeObject, out bool _));
        public object ReadObjectOrNull(string name) => Has(name) ? ReadObject(name) : null;
        public IComponent ReadComponent(string name)
        {
            var value = ReadObject(name);
            return value is IRemoteObject remote && !(value is IComponent) ? (IComponent)remote.Target : (IComponent)value;
        }
        public IComponent ReadComponentOrNull(string name) => Has(name) ? ReadComponent(name) : null;

        public T ReadDataPipeObject<T>(string name) where T : IDataPipeObject, new()
        {
            var block = ReadBlock(name, EntryKind.DataPipeObject, out bool isNull);
            if (isNull)
                return default(T);
            var value = new T();
            value.ReadProperties(block);
            return value;
        }
        public T ReadDataPipeObject<T>() where T : IDataPipeObject, new() => ReadDataPipeObject<T>(null);
        public T ReadDataPipeObjectOrNull<T>(string name) where T : class, IDataPipeObject, new()
            => Has(name) ? ReadDataPipeObject<T>(name) : null;
        public T[] ReadDataPipeObjectArray<T>(string name) where T : IDataPipeObject, new()
            => ReadArray(name, r => r.ReadDataPipeObject<T>(null));
        public T[] ReadDataPipeObjectArrayOrNull<T>(string name) where T : IDataPipeObject, new()
            => Has(name) ? ReadDataPipeObjectArray<T>(name) : null;
        public T[] ReadArray<T>(string name, Func<IDataPipeReader, T> readItem)
        {
            var block = ReadBlock(name, EntryKind.Array, out bool isNull);
            if (isNull)
                return null;
            var items = new T[block.ReadInt32(null)];
            for (int i = 0; i < items.Length; i++)
                items[i] = readItem(block);
            return items;
        }
        public T[] ReadArrayOrNull<T>(string name, Func<IDataPipeReader, T> readItem)
            => Has(name) ? ReadArray(name, readItem) : null;
    }
}
