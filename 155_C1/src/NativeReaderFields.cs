// In no part: the field stepping of 019's NativeReader and its reading context, under the names the engine's
// recoveries give them (PropId, currentPID, NS_PropKey, ElementID, Prop, SubType and 519's obfuscated p_a for the
// current field's id; NextProp, ReadNextPID, NS_ReadProp, Enter, ContinueReading and ygh for the step to the next
// field; Context/DocSerializer/formatVersion for the context; EndObject for the terminator; 519's typed reads jxol,
// oox, lwdr, vvby, pvlo, gunl, m_a, qggh). Written from their callers (019's TalleRenSerializers, 519's barcode
// options, inputs, index, page areas, units).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.NativeSerialization;

/// <summary>
/// The keyed half of the reader: an object's fields are each an Int32 id followed by the value (019's writer's
/// *Field/*IfChanged forms); the id <see cref="EndOfFields"/> closes the object's fields. The loop of a
/// deserializer is <c>while (reader.NextProp()) switch (reader.PropId) ...</c>.
/// </summary>
abstract partial class NativeReader
{
    /// <summary>The id that closes an object's fields (no object writes a field 0).</summary>
    internal const int EndOfFields = 0;

    private int _propId = EndOfFields;
    private NativeReaderContext _context;

    /// <summary>Steps to the next field of the object being read; false (the terminator read) after its last.
    /// 019's deserializers read the id as the reader's FormatVersion: it is set with it.</summary>
    public bool NextProp()
    {
        _propId = ReadInt32();
        FormatVersion = _propId;
        return _propId != EndOfFields;
    }

    /// <summary>The id of the field <see cref="NextProp"/> stepped to.</summary>
    public int PropId
    {
        get { return _propId; }
    }

    public int currentPID { get { return _propId; } }

    public int NS_PropKey { get { return _propId; } }

    public int ElementID { get { return _propId; } }

    public int Prop { get { return _propId; } }

    public int SubType { get { return _propId; } }

    public int p_a { get { return _propId; } }

    public bool ReadNextPID() { return NextProp(); }

    public bool NS_ReadProp() { return NextProp(); }

    public bool Enter() { return NextProp(); }

    public bool ygh() { return NextProp(); }

    /// <summary>Steps to the next field (as <see cref="NextProp"/>): true while one follows.</summary>
    public bool ContinueReading
    {
        get { return NextProp(); }
    }

    /// <summary>Closes an object read in a fixed order (its terminator).</summary>
    public void EndObject()
    {
        ReadTerminator();
    }

    /// <summary>What the reading knows beside the stream: the document, its format version, the owners and
    /// the objects read so far.</summary>
    public NativeReaderContext Context
    {
        get
        {
            if (_context == null)
                _context = new NativeReaderContext();
            return _context;
        }
        set { _context = value; }
    }

    public NativeReaderContext DocSerializer { get { return Context; } }

    public NativeReaderContext formatVersion { get { return Context; } }

    /// <summary>The object whose part is being read (a collection for its items).</summary>
    public object Owner { get { return Context.Owner; } }
}

/// <summary>519's typed reads under their obfuscated names (the writer's m_* forms write them).</summary>
internal static class NativeReaderObfuscatedNames
{
    /// <summary>An enumeration's value (the writer's m_m/m_n).</summary>
    public static long jxol(this NativeReader reader) { return reader.ReadLongValue(); }

    public static int oox(this NativeReader reader) { return reader.ReadInt32(); }

    public static bool lwdr(this NativeReader reader) { return reader.ReadBoolean(); }

    public static double vvby(this NativeReader reader) { return reader.ReadDouble(); }

    public static string pvlo(this NativeReader reader) { return reader.ReadString(); }

    public static byte gunl(this NativeReader reader) { return reader.ReadByte(); }

    public static Encoding m_a(this NativeReader reader) { return reader.ReadEncoding(); }

    /// <summary>A nested object read into <paramref name="value"/> (519's option blocks).</summary>
    public static object qggh(this NativeReader reader, object value, SerializeContext context, Type knownType)
    {
        return reader.ReadObjectWithContext(value, context, knownType);
    }

    /// <summary>An object or a reference to one read before, into the existing value where there is one.</summary>
    public static object ReadObjectOrReference(this NativeReader reader, object value)
    {
        return reader.ReadObjectWithContext(value, null, null);
    }

    /// <summary>A reference (to an object written in full elsewhere), handed to <paramref name="deliver"/> once
    /// its object is read (519's areas: their header rows and columns).</summary>
    public static void ReadObject(this NativeReader reader, Action<object> deliver)
    {
        reader.ReadItems(new ChildCollection(deliver));
    }

    /// <summary>A value of a serializable structure, read in place.</summary>
    public static void ReadValue<T>(this NativeReader reader, ref T value) where T : IC1NativeSerializable
    {
        reader.ReadSerializableInPlace(ref value);
    }

    /// <summary>A picture stored whole (a metafile's content).</summary>
    public static Image ReadObjectFromOle(this NativeReader reader)
    {
        return reader.ReadImage();
    }
}

/// <summary>
/// The state of one reading: the document read, the format version of its file, the objects read by their ids
/// (a reference names one of them) and the owners of the parts being read, innermost last.
/// </summary>
internal class NativeReaderContext
{
    private readonly Dictionary<int, object> _objects = new Dictionary<int, object>();
    private readonly Stack<object> _owners = new Stack<object>();

    /// <summary>The document being read.</summary>
    public C1PrintDocument TalleRen { get; set; }

    /// <summary>The format version the file was written with (null when it did not say).</summary>
    public C1FormatVersion FormatVersion { get; set; }

    // the objects being read (EnterObject), innermost on top; those a serializer reads into (ReplaceValue) among them
    private readonly Stack<object> _reading = new Stack<object>();

    /// <summary>The object whose part is being read: the one that holds the object being read (019's binding
    /// takes its render object, 519's page areas their page and parent area), else the innermost one being
    /// replaced, else the document.</summary>
    public object Owner
    {
        get
        {
            if (_owners.Count == 0)
                return TalleRen;
            object top = _owners.Peek();
            if (_reading.Count > 0 && ReferenceEquals(_reading.Peek(), top))
            {
                // the object asking is the one being read: its holder is the entry below it
                object[] entries = _owners.ToArray();
                return entries.Length > 1 ? entries[1] : TalleRen;
            }
            return top;
        }
    }

    /// <summary>An object's own fields are read from here to <see cref="LeaveObject"/>: the objects in them have
    /// it as their <see cref="Owner"/>.</summary>
    public void EnterObject(object value)
    {
        // a document read into a new object: the first document entered is the one read
        if (TalleRen == null)
            TalleRen = value as C1PrintDocument;
        _owners.Push(value);
        _reading.Push(value);
    }

    public void LeaveObject()
    {
        _reading.Pop();
        _owners.Pop();
    }

    public object ContextDocument { get { return Owner; } }

    public object c { get { return Owner; } }

    /// <summary>Keeps <paramref name="value"/> as the object read under id <paramref name="index"/> (a negative id
    /// keeps nothing), so that a later reference to it finds it.</summary>
    public void SetPropValue(int index, object value)
    {
        if (index < 0)
            return;
        _objects[index] = value;
        Action<int, object> registered = Registered;
        if (registered != null)
            registered(index, value);
    }

    /// <summary>Told of each object kept under its id (a reader delivers the references that waited for it).</summary>
    public event Action<int, object> Registered;

    /// <summary>The object read under <paramref name="index"/>, null when none was.</summary>
    public object GetPropValue(int index)
    {
        object value;
        return _objects.TryGetValue(index, out value) ? value : null;
    }

    /// <summary>
    /// The instance to read into: <paramref name="value"/> where there is one (not new), else a new instance of
    /// the saved type <paramref name="typeName"/> (or of <paramref name="t"/> when the file names none or a type
    /// not loaded). <paramref name="version"/> is the saved type's version, which the type's reading handles.
    /// </summary>
    public void GetNewInstance(string typeName, int version, Type t, ref object value, out bool isNew)
    {
        if (value != null)
        {
            isNew = false;
            return;
        }
        Type type = Utils.FindType(typeName) ?? t;
        if (type == null)
            throw new InvalidOperationException(string.Format("Cannot create an instance of the saved type '{0}'.", typeName));
        value = Activator.CreateInstance(type, true);
        isNew = true;
    }

    /// <summary>Reading goes on into the existing <paramref name="value"/>, which owns what is read until
    /// <see cref="EndReplaceValue"/>.</summary>
    public void ReplaceValue(object value)
    {
        _owners.Push(value);
    }

    public void EndReplaceValue()
    {
        if (_owners.Count > 0)
            _owners.Pop();
    }
}
