// In no part: the binary (C1db) form itself, the writer and reader 019's NativeWriter and NativeReader leave
// abstract, written from what their callers do with them (019's type serializers, the IC1NativeSerializable
// objects of 015..519, 018's document). An object is a mark (null, an object with or without its type, a
// reference to one written before, or a reference ahead), its type where marked, its id, then what its
// serializer or its own Serialize writes, closed (for an IC1NativeSerializable object) by the terminator, the
// field id 0 that ends its fields. A reference to an object not read yet is delivered once it is read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;

/// <summary>The marks an object value starts with.</summary>
internal static class NativeMark
{
    public const byte Null = 0;
    public const byte Object = 1;
    public const byte Reference = 2;
    public const byte TypedObject = 3;
    public const byte ForwardReference = 4;
}

/// <summary>Writes the binary form to a stream.</summary>
internal sealed class BinaryNativeWriter : NativeWriter
{
    private readonly BinaryWriter _out;
    private readonly Dictionary<object, int> _ids = new Dictionary<object, int>(ReferenceComparer.Default);
    private readonly HashSet<int> _written = new HashSet<int>();

    public BinaryNativeWriter(Stream stream)
        : base(stream)
    {
        _out = new BinaryWriter(stream, Encoding.UTF8);
    }

    /// <summary>The id of an object (a new one the first time it is met).</summary>
    private int IdOf(object value, out bool isNew)
    {
        int id;
        isNew = !_ids.TryGetValue(value, out id);
        if (isNew)
        {
            id = _ids.Count + 1;
            _ids.Add(value, id);
        }
        return id;
    }

    public override void WriteInt32(int value) { _out.Write(value); }
    public override void WriteInt64(long value) { _out.Write(value); }
    public override void WriteBoolean(bool value) { _out.Write(value); }
    public override void WriteLongValue(long value) { _out.Write(value); }
    public override void WriteDouble(double value) { _out.Write(value); }
    public override void WriteByte(byte value) { _out.Write(value); }
    public override void WriteInt16(short value) { _out.Write(value); }
    public override void WriteUInt32(uint value) { _out.Write(value); }
    public override void WriteUInt16(ushort value) { _out.Write(value); }
    public override void WriteUInt64(ulong value) { _out.Write(value); }
    public override void WriteSingle(float value) { _out.Write(value); }
    public override void WriteDecimal(decimal value) { _out.Write(value); }
    public override void WriteChar(char value) { _out.Write(value); }
    public override void WriteColor(Color value) { _out.Write(value.ToArgb()); }
    public override void WriteDateTime(DateTime value) { _out.Write(value.ToBinary()); }

    /// <summary>A text; null is kept apart from empty.</summary>
    public override void WriteString(string value)
    {
        _out.Write(value != null);
        if (value != null)
            _out.Write(value);
    }

    public override void WriteType(Type value)
    {
        WriteString(value == null ? null : value.FullName);
    }

    public override void WriteStream(Stream value)
    {
        if (value == null)
        {
            _out.Write(-1);
            return;
        }
        MemoryStream copy = new MemoryStream();
        if (value.CanSeek)
            value.Position = 0;
        value.CopyTo(copy);
        _out.Write((int)copy.Length);
        _out.Write(copy.GetBuffer(), 0, (int)copy.Length);
    }

    /// <summary>A picture as its PNG (a metafile as its picture).</summary>
    public override void WriteImage(Image value)
    {
        if (value == null)
        {
            _out.Write(-1);
            return;
        }
        using (MemoryStream stream = new MemoryStream())
        {
            value.Save(stream, ImageFormat.Png);
            _out.Write((int)stream.Length);
            _out.Write(stream.GetBuffer(), 0, (int)stream.Length);
        }
    }

    public override void WriteIcon(Icon value)
    {
        if (value == null)
        {
            _out.Write(-1);
            return;
        }
        using (MemoryStream stream = new MemoryStream())
        {
            value.Save(stream);
            _out.Write((int)stream.Length);
            _out.Write(stream.GetBuffer(), 0, (int)stream.Length);
        }
    }

    /// <summary>A length as its text (LengthBase.Parse reads it back).</summary>
    public override void WriteLength(LengthBase value)
    {
        WriteString(value == null ? null : value.ToString());
    }

    /// <summary>The header of an object its serializer writes (019's lists): its type's name and version.</summary>
    public override void WriteObject(object value, bool forceNoReference)
    {
        WriteString(value == null ? null : value.GetType().FullName);
        WriteInt32(0);
    }

    /// <summary>A serializable value in place: its fields and the terminator.</summary>
    public override void WriteSerializable<T>(T value)
    {
        value.Serialize(this);
        WriteInt32(NativeReader.EndOfFields);
    }

    public override void WriteObjectValue(IC1NativeSerializable value, bool writeType, bool writeNull)
    {
        WriteObjectValue((object)value, null, writeType, false, writeNull);
    }

    public override void WriteObjectValue(object value, bool writeType, bool writeNull)
    {
        WriteObjectValue(value, null, writeType, false, writeNull);
    }

    /// <summary>An object: its mark, type, id and content (through <paramref name="context"/>, or its own
    /// Serialize, or as a plain value); one written before is written as a reference.</summary>
    public override void WriteObjectValue(object value, SerializeContext context, bool writeType, bool writeLength, bool writeNull)
    {
        if (value == null)
        {
            _out.Write(NativeMark.Null);
            return;
        }
        bool isNew;
        int id = IdOf(value, out isNew);
        // an object written before is a reference; one handed to a serializer is written through it (019's
        // document hands itself to PrintDocumentSerializer for its pages' fragments)
        if (_written.Contains(id) && context == null && !value.GetType().IsValueType)
        {
            _out.Write(NativeMark.Reference);
            _out.Write(id);
            return;
        }
        _written.Add(id);
        _out.Write(writeType || context == null && !(value is IC1NativeSerializable) ? NativeMark.TypedObject : NativeMark.Object);
        if (writeType || context == null && !(value is IC1NativeSerializable))
            WriteType(value.GetType());
        _out.Write(id);
        if (context != null)
            context.Write(this, value, false);
        else if (value is IC1NativeSerializable)
            WriteSerializable((IC1NativeSerializable)value);
        else
            WritePlainValue(value);
    }

    /// <summary>A reference to an object (written, or to be written, in full elsewhere).</summary>
    public override void WriteReference(object value)
    {
        if (value == null)
        {
            _out.Write(NativeMark.Null);
            return;
        }
        bool isNew;
        int id = IdOf(value, out isNew);
        _out.Write(_written.Contains(id) ? NativeMark.Reference : NativeMark.ForwardReference);
        _out.Write(id);
    }

    /// <summary>The values that have a form of their own (texts, numbers, colours, pictures ...).</summary>
    private void WritePlainValue(object value)
    {
        if (value is Enum)
        {
            WriteLongValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return;
        }
        switch (Type.GetTypeCode(value.GetType()))
        {
            case TypeCode.String: WriteString((string)value); return;
            case TypeCode.Boolean: WriteBoolean((bool)value); return;
            case TypeCode.Char: WriteChar((char)value); return;
            case TypeCode.Byte: WriteByte((byte)value); return;
            case TypeCode.Int16: WriteInt16((short)value); return;
            case TypeCode.UInt16: WriteUInt16((ushort)value); return;
            case TypeCode.Int32: WriteInt32((int)value); return;
            case TypeCode.UInt32: WriteUInt32((uint)value); return;
            case TypeCode.Int64: WriteInt64((long)value); return;
            case TypeCode.UInt64: WriteUInt64((ulong)value); return;
            case TypeCode.Single: WriteSingle((float)value); return;
            case TypeCode.Double: WriteDouble((double)value); return;
            case TypeCode.Decimal: WriteDecimal((decimal)value); return;
            case TypeCode.DateTime: WriteDateTime((DateTime)value); return;
        }
        if (value is Color)
            WriteColor((Color)value);
        else if (value is Image)
            WriteImage((Image)value);
        else if (value is Icon)
            WriteIcon((Icon)value);
        else if (value is LengthBase)
            WriteLength((LengthBase)value);
        else if (value is Font)
            FontSerializer.Instance.Write(this, value, false);
        else if (value is Version)
            VersionSerializer.Instance.Write(this, value, false);
        else if (value is StringCollection)
            StringCollectionSerializer.Instance.Write(this, value, false);
        else if (BrushSerializer(value.GetType()) != null)
            BrushSerializer(value.GetType()).Write(this, value, false);
        else
            throw new NotSupportedException(string.Format("No binary form for a value of the type {0}.", value.GetType().FullName));
    }

    /// <summary>019's serializer of a brush of <paramref name="type"/> (a style's brush), or null.</summary>
    internal static SerializeContext BrushSerializer(Type type)
    {
        if (type == typeof(SolidBrush))
            return SolidBrushSerializer.Instance;
        if (type == typeof(HatchBrush))
            return HatchBrushSerializer.Instance;
        if (type == typeof(LinearGradientBrush))
            return LinearGradientBrushSerializer.Instance;
        if (type == typeof(PathGradientBrush))
            return PathGradientBrushSerializer.Instance;
        if (type == typeof(TextureBrush))
            return TextureBrushSerializer.Instance;
        return null;
    }

    public void Flush()
    {
        _out.Flush();
    }
}

/// <summary>Reads the binary form <see cref="BinaryNativeWriter"/> writes.</summary>
internal sealed class BinaryNativeReader : NativeReader
{
    private readonly BinaryReader _in;
    private readonly Dictionary<int, List<Action<object>>> _pending = new Dictionary<int, List<Action<object>>>();

    public BinaryNativeReader(Stream stream)
        : base(stream)
    {
        _in = new BinaryReader(stream, Encoding.UTF8);
        Context.Registered += OnRegistered;
    }

    /// <summary>Delivers an object read to the references that waited for it.</summary>
    private void OnRegistered(int id, object value)
    {
        List<Action<object>> waiting;
        if (_pending.TryGetValue(id, out waiting))
        {
            _pending.Remove(id);
            foreach (Action<object> deliver in waiting)
                deliver(value);
        }
    }

    public override int ReadInt32() { return _in.ReadInt32(); }
    public override long ReadInt64() { return _in.ReadInt64(); }
    public override bool ReadBoolean() { return _in.ReadBoolean(); }
    public override bool ReadFlag() { return _in.ReadBoolean(); }
    public override long ReadLongValue() { return _in.ReadInt64(); }
    public override double ReadDouble() { return _in.ReadDouble(); }
    public override byte ReadByte() { return _in.ReadByte(); }
    public override short ReadInt16() { return _in.ReadInt16(); }
    public override uint ReadUInt32() { return _in.ReadUInt32(); }
    public override ushort ReadUInt16() { return _in.ReadUInt16(); }
    public override ulong ReadUInt64() { return _in.ReadUInt64(); }
    public override float ReadSingle() { return _in.ReadSingle(); }
    public override decimal ReadDecimal() { return _in.ReadDecimal(); }
    public override char ReadChar() { return _in.ReadChar(); }
    public override Color ReadColor() { return Color.FromArgb(_in.ReadInt32()); }
    public override DateTime ReadDateTime() { return DateTime.FromBinary(_in.ReadInt64()); }

    public override string ReadString()
    {
        return _in.ReadBoolean() ? _in.ReadString() : null;
    }

    public override void ReadStringAndInt32(out string str, out int value)
    {
        str = ReadString();
        value = ReadInt32();
    }

    public override Type ReadType()
    {
        string name = ReadString();
        if (name == null)
            return null;
        Type type = Utils.FindType(name);
        if (type == null)
            throw new InvalidDataException(string.Format("The saved type {0} is not loaded.", name));
        return type;
    }

    private byte[] ReadBlock()
    {
        int length = _in.ReadInt32();
        return length < 0 ? null : _in.ReadBytes(length);
    }

    public override MemoryStream ReadStream()
    {
        byte[] data = ReadBlock();
        return data == null ? null : new MemoryStream(data);
    }

    public override Image ReadImage()
    {
        byte[] data = ReadBlock();
        return data == null ? null : Image.FromStream(new MemoryStream(data));
    }

    public override Icon ReadIcon()
    {
        byte[] data = ReadBlock();
        return data == null ? null : new Icon(new MemoryStream(data));
    }

    public override LengthBase ReadLength()
    {
        string text = ReadString();
        return text == null ? null : LengthBase.Parse(text, true);
    }

    /// <summary>Consumes the terminator that closes an object's fields.</summary>
    public override void ReadTerminator()
    {
        int id = ReadInt32();
        if (id != EndOfFields)
            throw new InvalidDataException(string.Format("The object's end was expected; found the field {0}.", id));
    }

    public override void ReadSerializableInPlace<T>(ref T value)
    {
        if (value == null)
            value = (T)Activator.CreateInstance(typeof(T), true);
        Context.EnterObject(value);
        try
        {
            value.Deserialize(this);
        }
        finally
        {
            Context.LeaveObject();
        }
    }

    /// <summary>Reads an object value: into <paramref name="ignoreValue"/> where it is the object to fill,
    /// through <paramref name="context"/> where given; a reference gives the object read before.</summary>
    public override object ReadObjectWithContext(object ignoreValue, SerializeContext context, Type knownType)
    {
        byte mark = ReadByte();
        switch (mark)
        {
            case NativeMark.Null:
                return null;
            case NativeMark.Reference:
                return Context.GetPropValue(ReadInt32());
            case NativeMark.ForwardReference:
                throw new InvalidDataException("A reference to an object not read yet stands where the object was expected.");
            case NativeMark.Object:
            case NativeMark.TypedObject:
                break;
            default:
                throw new InvalidDataException(string.Format("Unknown object mark {0}.", mark));
        }
        Type type = mark == NativeMark.TypedObject ? ReadType() : (ignoreValue != null ? ignoreValue.GetType() : knownType);
        int id = ReadInt32();
        object value = ignoreValue != null && (type == null || type.IsInstanceOfType(ignoreValue)) ? ignoreValue : null;
        if (context != null)
        {
            context.Read(this, type, id, ref value);
            Context.SetPropValue(id, value);
            return value;
        }
        if (type == null)
            throw new InvalidDataException("The type of an object read is not known.");
        if (typeof(IC1NativeSerializable).IsAssignableFrom(type))
        {
            if (value == null)
                value = Activator.CreateInstance(type, true);
            Context.SetPropValue(id, value);
            Context.EnterObject(value);
            try
            {
                ((IC1NativeSerializable)value).Deserialize(this);
            }
            finally
            {
                Context.LeaveObject();
            }
            return value;
        }
        value = ReadPlainValue(type, id);
        Context.SetPropValue(id, value);
        return value;
    }

    private object ReadPlainValue(Type type, int id)
    {
        if (type.IsEnum)
            return Enum.ToObject(type, ReadLongValue());
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.String: return ReadString();
            case TypeCode.Boolean: return ReadBoolean();
            case TypeCode.Char: return ReadChar();
            case TypeCode.Byte: return ReadByte();
            case TypeCode.Int16: return ReadInt16();
            case TypeCode.UInt16: return ReadUInt16();
            case TypeCode.Int32: return ReadInt32();
            case TypeCode.UInt32: return ReadUInt32();
            case TypeCode.Int64: return ReadInt64();
            case TypeCode.UInt64: return ReadUInt64();
            case TypeCode.Single: return ReadSingle();
            case TypeCode.Double: return ReadDouble();
            case TypeCode.Decimal: return ReadDecimal();
            case TypeCode.DateTime: return ReadDateTime();
        }
        if (type == typeof(Color))
            return ReadColor();
        if (typeof(Image).IsAssignableFrom(type))
            return ReadImage();
        if (type == typeof(Icon))
            return ReadIcon();
        if (typeof(LengthBase).IsAssignableFrom(type))
            return ReadLength();
        object value = null;
        if (type == typeof(Font))
            FontSerializer.Instance.Read(this, type, id, ref value);
        else if (type == typeof(Version))
            VersionSerializer.Instance.Read(this, type, id, ref value);
        else if (type == typeof(StringCollection))
            StringCollectionSerializer.Instance.Read(this, type, id, ref value);
        else if (BinaryNativeWriter.BrushSerializer(type) != null)
            BinaryNativeWriter.BrushSerializer(type).Read(this, type, id, ref value);
        else
            throw new NotSupportedException(string.Format("No binary form for a value of the type {0}.", type.FullName));
        return value;
    }

    /// <summary>Reads a reference and hands its object to <paramref name="deliver"/>, now or once it is read.</summary>
    private void ReadReference(Action<object> deliver)
    {
        byte mark = ReadByte();
        if (mark == NativeMark.Null)
        {
            deliver(null);
            return;
        }
        int id = ReadInt32();
        object value = Context.GetPropValue(id);
        if (value != null || mark == NativeMark.Reference)
        {
            deliver(value);
            return;
        }
        List<Action<object>> waiting;
        if (!_pending.TryGetValue(id, out waiting))
            _pending.Add(id, waiting = new List<Action<object>>());
        waiting.Add(deliver);
    }

    public override void ReadItems(IList value)
    {
        ReadReference(item => value.Add(item));
    }

    public override void ReadItems(ChildCollection value)
    {
        ReadReference(value.Add);
    }
}

/// <summary>Objects compared by their identity (the writer's ids).</summary>
internal sealed class ReferenceComparer : IEqualityComparer<object>
{
    public static readonly ReferenceComparer Default = new ReferenceComparer();

    public new bool Equals(object x, object y)
    {
        return ReferenceEquals(x, y);
    }

    public int GetHashCode(object obj)
    {
        return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
    }
}
