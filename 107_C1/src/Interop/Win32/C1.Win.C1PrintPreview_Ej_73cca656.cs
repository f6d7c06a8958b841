/*
 * Declares fixed-layout structs and three callback signatures for exchanging data with native
 * Win32 code. Most records come in pairs: a payload struct, and an envelope that puts either a
 * bare uint Size or an 8-byte Header (Size, Kind) in front of it. C# structs default to sequential
 * layout, so field order alone fixes every native offset. Reordering, inserting or retyping a
 * field shifts every later offset. Several payloads share one layout under different names, and
 * the text-bearing records depend on their CharSet settings for character width.
 */
namespace Interop.Win32 {

internal struct SizedHandle {
    public uint Size;
    public BoundsProvider Handle;
}

/// <summary>
/// Nesting a struct inlines its fields, so Payload's fields follow Size directly, after any
/// alignment padding. The envelope is one flat block with no pointer inside it.
/// </summary>
internal struct SizedHandleEnvelope {
    public uint Size;
    public SizedHandle Payload;
}

/// <summary>
/// This has the same field types and order as WindowRecord, so the two are interchangeable in
/// memory. They are still separate types, so an edit to one does not carry over to the other.
/// </summary>
internal struct ClipRecord {
    public nint Owner;
    public BoundsProvider Handle;
    public uint Flags;
    public nint Context;
}

internal struct ClipEnvelope {
    public uint Size;
    public ClipRecord Payload;
}

internal struct WindowRecord {
    public nint Owner;
    public BoundsProvider Handle;
    public uint Flags;
    public nint Context;
}

internal struct WindowEnvelope {
    public uint Size;
    public WindowRecord Payload;
}

/// <summary>
/// A one-field wrapper lays out exactly like a bare nint: 4 bytes in a 32-bit process and 8 in a
/// 64-bit one.
/// </summary>
internal struct HandleOnly {
    public nint Value;
}

/// <summary>
/// In a 64-bit process the nint needs 8-byte alignment, so 4 padding bytes follow Size, Payload
/// sits at offset 8 and the struct is 16 bytes. In a 32-bit process it is 8 bytes with no padding.
/// </summary>
internal struct HandleEnvelope {
    public uint Size;
    public HandleOnly Payload;
}

/// <summary>
/// Flags lies between two pointer-sized fields, so on 64-bit it is followed by 4 padding bytes. The
/// offsets are 0, 8 and 16, for 24 bytes in total; on 32-bit they are 0, 4 and 8, for 12 bytes.
/// </summary>
internal struct TriHandleRecord {
    public nint First;
    public uint Flags;
    public nint Last;
}

internal struct TriHandleEnvelope {
    public uint Size;
    public TriHandleRecord Payload;
}

/// <summary>
/// Six 4-byte floats make 24 bytes with no padding; SixFloatRecord and FloatSet have the same
/// layout.
/// </summary>
internal struct FloatRect {
    public float Left;
    public float Top;
    public float Right;
    public float Bottom;
    public float Scale;
    public float Offset;
}

/// <summary>
/// The five uints fill 20 bytes, so on 64-bit First is padded up to offset 24; on 32-bit it follows
/// directly at offset 20.
/// </summary>
internal struct LargeMetricRecord {
    public uint Width;
    public uint Height;
    public uint Depth;
    public uint Stride;
    public uint Count;
    public nint First;
    public nint Second;
    public Vector Attributes;
    public nint Tag;
}

/// <summary>
/// Field order and sizes follow the Win32 LOGFONTW structure: five ints (20 bytes), eight bytes (to
/// 28), then a 32-character name as separate char fields (64 bytes), for 92 bytes in total.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal struct CharBlock {
    public int Height;
    public int Width;
    public int Escapement;
    public int Orientation;
    public int Weight;
    public byte Italic;
    public byte Underline;
    public byte StrikeOut;
    public byte CharSet;
    public byte OutPrecision;
    public byte ClipPrecision;
    public byte Quality;
    public byte PitchAndFamily;
    /// <summary>
    /// Because of CharSet.Unicode each char marshals as two bytes. Under the default Ansi setting
    /// each would take one byte, and the name block would shrink to 32 bytes. Separate fields keep
    /// the buffer inline without a fixed array or a MarshalAs string.
    /// </summary>
    public char NameChar01;
    public char NameChar02;
    public char NameChar03;
    public char NameChar04;
    public char NameChar05;
    public char NameChar06;
    public char NameChar07;
    public char NameChar08;
    public char NameChar09;
    public char NameChar10;
    public char NameChar11;
    public char NameChar12;
    public char NameChar13;
    public char NameChar14;
    public char NameChar15;
    public char NameChar16;
    public char NameChar17;
    public char NameChar18;
    public char NameChar19;
    public char NameChar20;
    public char NameChar21;
    public char NameChar22;
    public char NameChar23;
    public char NameChar24;
    public char NameChar25;
    public char NameChar26;
    public char NameChar27;
    public char NameChar28;
    public char NameChar29;
    public char NameChar30;
    public char NameChar31;
    public char NameChar32;
}

/// <summary>
/// Metrics keeps its own Unicode setting, and CharSet.Auto here governs only Title and Subtitle,
/// which marshal as Unicode on Windows. The string fields make the type non-blittable, so the
/// marshaler copies it field by field instead of pinning it.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal struct TextRecord {
    public CharBlock Metrics;
    /// <summary>
    /// ByValTStr stores the text inline in a buffer of SizeConst characters, 64 here, which is 128
    /// bytes under Unicode. A longer string is truncated to fit.
    /// </summary>
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 64)]
    public string Title;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
    public string Subtitle;
    public uint Flags;
    public uint Width;
    public uint Height;
    public uint Depth;
    /// <summary>
    /// Under Unicode, Metrics takes 92 bytes, Title 128 and Subtitle 64, so Flags starts at 284.
    /// The four single bytes fill offsets 300 to 303, which keeps Extra 4-byte aligned at 304 with
    /// no padding.
    /// </summary>
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;
    public uint Extra;
    public Attributes Attributes;
}

/// <summary>
/// Unlike TextRecord, the 96-character text here is spelled out as char fields under
/// CharSet.Unicode. That gives 192 bytes after the 92-byte Metrics, so Width starts at offset 284.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
internal struct WideTextRecord {
    public CharBlock Metrics;
    public char Char01;
    public char Char02;
    public char Char03;
    public char Char04;
    public char Char05;
    public char Char06;
    public char Char07;
    public char Char08;
    public char Char09;
    public char Char10;
    public char Char11;
    public char Char12;
    public char Char13;
    public char Char14;
    public char Char15;
    public char Char16;
    public char Char17;
    public char Char18;
    public char Char19;
    public char Char20;
    public char Char21;
    public char Char22;
    public char Char23;
    public char Char24;
    public char Char25;
    public char Char26;
    public char Char27;
    public char Char28;
    public char Char29;
    public char Char30;
    public char Char31;
    public char Char32;
    public char Char33;
    public char Char34;
    public char Char35;
    public char Char36;
    public char Char37;
    public char Char38;
    public char Char39;
    public char Char40;
    public char Char41;
    public char Char42;
    public char Char43;
    public char Char44;
    public char Char45;
    public char Char46;
    public char Char47;
    public char Char48;
    public char Char49;
    public char Char50;
    public char Char51;
    public char Char52;
    public char Char53;
    public char Char54;
    public char Char55;
    public char Char56;
    public char Char57;
    public char Char58;
    public char Char59;
    public char Char60;
    public char Char61;
    public char Char62;
    public char Char63;
    public char Char64;
    public char Char65;
    public char Char66;
    public char Char67;
    public char Char68;
    public char Char69;
    public char Char70;
    public char Char71;
    public char Char72;
    public char Char73;
    public char Char74;
    public char Char75;
    public char Char76;
    public char Char77;
    public char Char78;
    public char Char79;
    public char Char80;
    public char Char81;
    public char Char82;
    public char Char83;
    public char Char84;
    public char Char85;
    public char Char86;
    public char Char87;
    public char Char88;
    public char Char89;
    public char Char90;
    public char Char91;
    public char Char92;
    public char Char93;
    public char Char94;
    public char Char95;
    public char Char96;
    public uint Width;
    public uint Height;
    public uint Depth;
    public uint Stride;
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;
    public uint Extra;
    public Attributes Attributes;
}

/// <summary>
/// Two uints make 8 bytes with no padding. Header takes the place of the bare uint Size used by the
/// earlier envelopes.
/// </summary>
internal struct Header {
    public uint Size;
    public uint Kind;
}

/// <summary>
/// On 64-bit, Target is padded to offset 8, for 16 bytes in total. PointerEnvelope places the
/// record after its 8-byte Header, so Target lands at offset 16 (24 bytes in all); on 32-bit it
/// lands at 12 (16 bytes in all).
/// </summary>
internal struct PointerRecord {
    public uint Flags;
    public nint Target;
}

internal struct PointerEnvelope {
    public Header Header;
    public PointerRecord Payload;
}

internal struct Tag {
    public uint Value;
}

internal struct TagEnvelope {
    public Header Header;
    public Tag Payload;
}

internal struct Marker {
    public uint Value;
}

internal struct MarkerEnvelope {
    public Header Header;
    public Marker Payload;
}

internal struct Counter {
    public uint Value;
}

/// <summary>
/// This holds a bare uint instead of the Counter wrapper. A single-uint struct lays out the same
/// way, so this matches the other 12-byte Header-plus-uint envelopes such as TagEnvelope,
/// MarkerEnvelope, FlagEnvelope, ModeEnvelope and IndexEnvelope.
/// </summary>
internal struct CounterEnvelope {
    public Header Header;
    public uint Value;
}

internal struct ContextRecord {
    public Size2 Size;
    public uint Flags;
    public uint Mode;
    public uint Index;
    public BoundsProvider Handle;
    public uint Extra;
}

internal struct ContextSubRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public float Scale;
    public float Offset;
    public ContextRecord Context;
}

internal struct ContextEnvelope {
    public Header Header;
    public ContextSubRecord Payload;
}

internal struct Flag {
    public uint Value;
}

internal struct FlagEnvelope {
    public Header Header;
    public Flag Payload;
}

internal struct MetricRecord {
    public BoundsProvider Handle;
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
    public uint Flags;
    public int Width;
    public int Height;
    public FloatRect Bounds;
    public uint Depth;
    public uint Stride;
    public uint Count;
    public uint Red;
    public uint Green;
    public uint Blue;
}

internal struct MetricEnvelope {
    public Header Header;
    public MetricRecord Payload;
}

internal struct Mode {
    public uint Value;
}

internal struct ModeEnvelope {
    public Header Header;
    public Mode Payload;
}

internal struct DataEnvelope {
    public uint Size;
    public TextRecord Payload;
}

/// <summary>
/// An outer CharSet does not reach into nested structs: the strings inside Payload follow
/// TextRecord's own Auto setting, and its Metrics follow CharBlock's Unicode setting.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal struct DataRecord {
    public Header Header;
    public DataEnvelope Payload;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal struct WideDataRecord {
    public uint Size;
    public WideTextRecord Payload;
}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal struct WideDataEnvelope {
    public Header Header;
    public WideDataRecord Payload;
}

internal struct Index {
    public uint Value;
}

internal struct IndexEnvelope {
    public Header Header;
    public Index Payload;
}

internal struct TripleRecord {
    public BoundsProvider Handle;
    public Size2 First;
    public Size2 Second;
}

internal struct TripleEnvelope {
    public Header Header;
    public TripleRecord Payload;
}

internal struct SingleRecord {
    public BoundsProvider Handle;
}

internal struct SingleEnvelope {
    public Header Header;
    public SingleRecord Payload;
}

internal struct QuadRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public uint Mode;
    public nint Target;
}

internal struct QuadEnvelope {
    public Header Header;
    public QuadRecord Payload;
}

internal struct PentRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public uint Mode;
    public Bounds Attributes;
    public nint Target;
}

internal struct PentEnvelope {
    public Header Header;
    public PentRecord Payload;
}

internal struct WideMetricRecord {
    public BoundsProvider Handle;
    public Size2 Size;
    public Size2 Origin;
    public Size2 Extent;
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
    public FloatRect Scale;
    public int Depth;
    public uint Flags;
    public uint Mode;
    public uint Count;
    public uint Stride;
    public uint Extra;
    public int Width;
    public int Height;
    public uint Red;
    public uint Green;
    public uint Blue;
    public uint Alpha;
    public uint Tag;
}

internal struct WideMetricEnvelope {
    public Header Header;
    public WideMetricRecord Payload;
}

internal struct BoundsRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public nint Target;
}

internal struct BoundsEnvelope {
    public Header Header;
    public BoundsRecord Payload;
}

/// <summary>
/// Same field types and order as RegionExRecord, so the two are one layout under two names; keep
/// them in step if one changes.
/// </summary>
internal struct RegionRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public nint First;
    public nint Second;
}

internal struct RegionEnvelope {
    public Header Header;
    public RegionRecord Payload;
}

internal struct RegionExRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public nint First;
    public nint Second;
}

internal struct RegionExEnvelope {
    public Header Header;
    public RegionExRecord Payload;
}

/// <summary>
/// Same layout as PlaneExRecord, as separate types.
/// </summary>
internal struct PlaneRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public uint Mode;
    public nint First;
    public nint Second;
}

internal struct PlaneEnvelope {
    public Header Header;
    public PlaneRecord Payload;
}

internal struct PlaneExRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public uint Mode;
    public nint First;
    public nint Second;
}

internal struct PlaneExEnvelope {
    public Header Header;
    public PlaneExRecord Payload;
}

internal struct ScaleRecord {
    public BoundsProvider Handle;
    public uint Flags;
    public float ScaleX;
    public float ScaleY;
    public int Mode;
    public nint Target;
}

internal struct ScaleEnvelope {
    public Header Header;
    public ScaleRecord Payload;
}

internal struct PairRecord {
    public BoundsProvider Handle;
    public Bounds Attributes;
}

internal struct PairEnvelope {
    public Header Header;
    public PairRecord Payload;
}

internal struct MetricsRecord {
    public BoundsProvider Handle;
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
    public uint Flags;
    public int Width;
    public int Height;
    public FloatRect Bounds;
    public int Depth;
    public uint Stride;
    public uint Count;
    public uint Red;
    public uint Green;
    public uint Blue;
    public int Alpha;
    public int Tag;
}

internal struct MetricsEnvelope {
    public Header Header;
    public MetricsRecord Payload;
}

internal struct ExtraMetricsRecord {
    public BoundsProvider Handle;
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
    public int Width;
    public int Height;
    public uint Flags;
    public uint Depth;
    public uint Stride;
    public uint Count;
    public uint Red;
    public uint Green;
    public int Alpha;
    public int Tag;
}

internal struct ExtraMetricsEnvelope {
    public Header Header;
    public ExtraMetricsRecord Payload;
}

/// <summary>
/// The four color bytes fill one 4-byte slot, so Left is at offset 4 and the floats end at 28. On
/// 32-bit, Target follows at 28 (32 bytes in total); on 64-bit it is padded to 32 (40 bytes in
/// total).
/// </summary>
internal struct ColorRecord {
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;
    public int Left;
    public int Top;
    public float ScaleX;
    public float ScaleY;
    public float OffsetX;
    public float OffsetY;
    public nint Target;
}

/// <summary>
/// Six 4-byte fields end at offset 24, which is already 8-aligned, so Target needs no padding: 28
/// bytes on 32-bit, 32 on 64-bit.
/// </summary>
internal struct ColorExRecord {
    public int Mode;
    public float Scale;
    public uint Flags;
    public uint Count;
    public int Left;
    public int Top;
    public nint Target;
}

/// <summary>
/// Byte fields take one byte each whatever the CharSet. The five 4-byte fields end at 20, the color
/// bytes at 24 and Char01 to Char08 at 32. Extra fills 32 to 36, Char09 to Char20 run to 48 and Tag
/// sits at 48, for 52 bytes with no padding.
/// </summary>
internal struct LargeRecord {
    public int Size;
    public uint Flags;
    public uint Width;
    public uint Height;
    public uint Depth;
    public byte Red;
    public byte Green;
    public byte Blue;
    public byte Alpha;
    public byte Char01;
    public byte Char02;
    public byte Char03;
    public byte Char04;
    public byte Char05;
    public byte Char06;
    public byte Char07;
    public byte Char08;
    public uint Extra;
    public byte Char09;
    public byte Char10;
    public byte Char11;
    public byte Char12;
    public byte Char13;
    public byte Char14;
    public byte Char15;
    public byte Char16;
    public byte Char17;
    public byte Char18;
    public byte Char19;
    public byte Char20;
    public uint Tag;
}

internal struct Mark {
    public uint Value;
}

internal struct SixFloatRecord {
    public float Left;
    public float Top;
    public float Right;
    public float Bottom;
    public float ScaleX;
    public float ScaleY;
}

internal struct FloatSet {
    public float Left;
    public float Top;
    public float Right;
    public float Bottom;
    public float ScaleX;
    public float ScaleY;
}

internal struct FloatValue {
    public float Value;
}

internal struct LinkRecord {
    public nint First;
    public nint Second;
    public Vector Origin;
    public Vector Extent;
    public PointRecord Point;
}

/// <summary>
/// Two ints make 8 bytes. LinkRecord embeds this by value, and declaring it later in the file has
/// no effect on that layout.
/// </summary>
internal struct PointRecord {
    public int X;
    public int Y;
}

/// <summary>
/// On Windows, where Auto means Unicode, the six 4-byte fields and two bytes end at offset 26. Name
/// then takes 64 bytes up to 90, and the struct is padded to 92 for 4-byte alignment.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
internal struct NamedRecord {
    public uint Size;
    public uint Flags;
    public uint Count;
    public int Left;
    public int Top;
    public uint Mode;
    public byte Red;
    public byte Green;
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 32)]
    public string Name;
}

/// <summary>
/// The parameter list has the shape of the Win32 metafile enumeration callback. Any delegate handed
/// to native code must stay referenced from managed code for as long as native code may call it, or
/// the collector can reclaim it.
/// </summary>
internal delegate int MetafileEnumCallback(nint hDC, nint lpHTable, nint lpMFR, int nObj, nint lpClientData);

/// <summary>
/// This has the shape of the Win32 EDITSTREAMCALLBACK. pcb is passed by ref so the callee can
/// report how many of the cb bytes it moved through buf.
/// </summary>
internal delegate uint StreamReadCallback(uint dwCookie, nint buf, int cb, ref int pcb);

/// <summary>
/// Takes a window handle, a message number and two pointer-sized parameters, and returns an int.
/// </summary>
internal delegate int WindowMessageCallback(nint hwnd, uint uMsg, nint wParam, nint lParam);

}
