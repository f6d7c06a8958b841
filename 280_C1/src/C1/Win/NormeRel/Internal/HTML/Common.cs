/*
 * Interop structures and integer enums for the HTML editing code, with no methods and no shared
 * state. Structures whose fields carry MarshalAs attributes fix the size each field takes when the
 * runtime copies it to or from native memory. The public structures whose names start with "tag"
 * are visible to COM. Most enums are plain int sets of named values, and several mix single bits
 * with combined masks or with duplicate names; NativeFlags alone is backed by uint. None of these
 * enums carries the Flags attribute, so a combined value prints as a number unless a member names
 * it exactly.
 */
namespace C1.Win.NormeRel.Internal.HTML
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// No StructLayout attribute is given, so C# lays the fields out sequentially: two 16-bit
    /// values, then one inline ColorBytes, eight bytes in all when marshaled.
    /// </summary>
    internal struct TagDescriptor
    {
        /// <summary>
        /// Declared short but marshaled as unsigned 16-bit, so a native 0xFFFF arrives here as -1,
        /// and any value above 32767 becomes negative.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public short Kind;

        /// <summary>
        /// Count is not tied to the length of Items; the marshaler places exactly one ColorBytes
        /// inline whatever Count holds.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public short Count;

        /// <summary>
        /// SizeConst = 1 reserves one inline element, so an empty Items array cannot be marshaled.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 1)]
        public ColorBytes[] Items;
    }

    /// <summary>
    /// Bit values 0x1, 0x10, 0x20 and 0x40 plus one combined member; no member is zero, so
    /// default(ElementFlags) is an unnamed 0.
    /// </summary>
    internal enum ElementFlags
    {
        V1 = 1,
        V16 = 0x10,
        V32 = 0x20,
        V64 = 0x40,
        /// <summary>
        /// 0x31 = 0x1 | 0x10 | 0x20 (1 + 16 + 32 = 49), so that exact combination prints as V49,
        /// while other combinations print as plain numbers.
        /// </summary>
        V49 = 0x31
    }

    /// <summary>
    /// Three consecutive values from zero; V0 is 0, so a zero-initialized field reads as V0.
    /// </summary>
    internal enum ParseState
    {
        V0,
        V1 = 1,
        V2 = 2
    }

    /// <summary>
    /// Single bits from 0x10 to 0x80000 and from 0x10000000 to 0x80000000 have names; bits 0x1 to
    /// 0x8 and 0x100000 to 0x8000000 do not, and there is no zero member.
    /// </summary>
    internal enum ControlFlags
    {
        V16 = 0x10,
        V32 = 0x20,
        V64 = 0x40,
        V128 = 0x80,
        V256 = 0x100,
        V512 = 0x200,
        V1024 = 0x400,
        V2048 = 0x800,
        V4096 = 0x1000,
        V8192 = 0x2000,
        V16384 = 0x4000,
        V32768 = 0x8000,
        V65536 = 0x10000,
        V131072 = 0x20000,
        V262144 = 0x40000,
        V524288 = 0x80000,
        V268435456 = 0x10000000,
        V536870912 = 0x20000000,
        V1073741824 = 0x40000000,
        /// <summary>
        /// -2147483648 is 0x80000000, the sign bit, so any int holding this flag compares below
        /// zero; VMinIntAlias shares the value, and Enum.GetName may return either name.
        /// </summary>
        VMinInt = -2147483648,
        VMinIntAlias = -2147483648
    }


    /// <summary>
    /// No member is zero, so default(RangeMode) prints as 0; VMaxInt is int.MaxValue, 0x7FFFFFFF.
    /// </summary>
    internal enum RangeMode
    {
        V1 = 1,
        VMaxInt = 2147483647

    }

    /// <summary>
    /// Four bytes in blue, green, red, alpha order. Color.FromArgb takes alpha, red, green, blue,
    /// so Blue 0x10, Green 0x20, Red 0x30, Alpha 0xFF become Color.FromArgb(0xFF, 0x30, 0x20,
    /// 0x10); read as one little-endian uint, the same bytes give 0xFF302010.
    /// </summary>
    internal struct ColorBytes
    {
        public byte Blue;

        public byte Green;

        public byte Red;

        public byte Alpha;
    }

    /// <summary>
    /// Four separate bits that can be or-ed together, but without the Flags attribute (AlignFlags)3
    /// prints as 3 rather than "V1, V2"; zero has no name.
    /// </summary>
    internal enum AlignFlags
    {
        V1 = 1,
        V2 = 2,
        V4 = 4,
        V8 = 8
    }


    /// <summary>
    /// Zero and Default both equal 0, so a zero-initialized value matches both names, and
    /// Enum.ToString may show either one.
    /// </summary>
    internal enum SelectionMode
    {
        Zero = 0,
        Default = 0,
        V1 = 1,
        VMaxInt = 2147483647
    }

    /// <summary>
    /// Values 0 through 4 run consecutively, then VMaxInt jumps to int.MaxValue; casting 5 to
    /// ListKind gives a value that Enum.IsDefined rejects.
    /// </summary>
    internal enum ListKind
    {
        V0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        VMaxInt = 2147483647
    }

    /// <summary>
    /// Members 0 through 110 are contiguous, so casting any int in that range gives a named value;
    /// 111 to 9999, and everything above 10000 except int.MaxValue, have no name.
    /// </summary>
    internal enum EditorCommand
    {
        V0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6,
        V7 = 7,
        V8 = 8,
        V9 = 9,
        V10 = 10,
        V11 = 11,
        V12 = 12,
        V13 = 13,
        V14 = 14,
        V15 = 15,
        V16 = 16,
        V17 = 17,
        V18 = 18,
        V19 = 19,
        V20 = 20,
        V21 = 21,
        V22 = 22,
        V23 = 23,
        V24 = 24,
        V25 = 25,
        V26 = 26,
        V27 = 27,
        V28 = 28,
        V29 = 29,
        V30 = 30,
        V31 = 31,
        V32 = 32,
        V33 = 33,
        V34 = 34,
        V35 = 35,
        V36 = 36,
        V37 = 37,
        V38 = 38,
        V39 = 39,
        V40 = 40,
        V41 = 41,
        V42 = 42,
        V43 = 43,
        V44 = 44,
        V45 = 45,
        V46 = 46,
        V47 = 47,
        V48 = 48,
        V49 = 49,
        V50 = 50,
        V51 = 51,
        V52 = 52,
        V53 = 53,
        V54 = 54,
        V55 = 55,
        V56 = 56,
        V57 = 57,
        V58 = 58,
        V59 = 59,
        V60 = 60,
        V61 = 61,
        V62 = 62,
        V63 = 63,
        V64 = 64,
        V65 = 65,
        V66 = 66,
        V67 = 67,
        V68 = 68,
        V69 = 69,
        V70 = 70,
        V71 = 71,
        V72 = 72,
        V73 = 73,
        V74 = 74,
        V75 = 75,
        V76 = 76,
        V77 = 77,
        V78 = 78,
        V79 = 79,
        V80 = 80,
        V81 = 81,
        V82 = 82,
        V83 = 83,
        V84 = 84,
        V85 = 85,
        V86 = 86,
        V87 = 87,
        V88 = 88,
        V89 = 89,
        V90 = 90,
        V91 = 91,
        V92 = 92,
        V93 = 93,
        V94 = 94,
        V95 = 95,
        V96 = 96,
        V97 = 97,
        V98 = 98,
        V99 = 99,
        V100 = 100,
        V101 = 101,
        V102 = 102,
        V103 = 103,
        V104 = 104,
        V105 = 105,
        V106 = 106,
        V107 = 107,
        V108 = 108,
        V109 = 109,
        V110 = 110,
        /// <summary>
        /// Lies outside the contiguous block, so a bounds check such as value &lt;= V110 excludes
        /// it.
        /// </summary>
        V10000 = 10000,
        VMaxInt = 2147483647
    }

    /// <summary>
    /// Six single bits from 0x1 to 0x20; or-ing all of them gives 0x3F, which is 63 and has no
    /// member name.
    /// </summary>
    internal enum FormatFlags
    {
        V1 = 1,
        V2 = 2,
        V4 = 4,
        V8 = 8,
        V16 = 0x10,
        V32 = 0x20
    }

    internal enum OpenState
    {
        V0,
        V1 = 1,
        V2 = 2
    }

    /// <summary>
    /// Mixes single bits with both ends of int. VMinInt is only the sign bit and VMaxInt is every
    /// other bit, so VMinInt | VMaxInt equals -1. VMaxInt contains every named positive bit, so
    /// value.HasFlag(VMaxInt) is true only when all 31 low bits are set.
    /// </summary>
    internal enum ClipboardFormats
    {
        V1 = 1,
        V2 = 2,
        V4 = 4,
        V131072 = 0x20000,
        V536870912 = 0x20000000,
        V1073741824 = 0x40000000,
        VMinInt = -2147483648,
        VMaxInt = 2147483647
    }

    /// <summary>
    /// V0Alias repeats 0 and V4Alias repeats 4, so turning those numbers back into names may give
    /// either twin.
    /// </summary>
    internal enum ElementKind
    {
        V0 = 0,
        V0Alias = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V4Alias = 4,
        VMaxInt = 2147483647
    }

    /// <summary>
    /// Single bits 0x1 to 0x20 and 0x100 to 0x20000 have names; 0x40 and 0x80 do not. VMaxInt sets
    /// every bit except the sign bit, so it overlaps every other member.
    /// </summary>
    internal enum ObjectFlags
    {
        V1 = 1,
        V2 = 2,
        V4 = 4,
        V8 = 8,
        V16 = 0x10,
        V32 = 0x20,
        V256 = 0x100,
        V512 = 0x200,
        V1024 = 0x400,
        V4096 = 0x1000,
        V8192 = 0x2000,
        V16384 = 0x4000,
        V32768 = 0x8000,
        V65536 = 0x10000,
        V131072 = 0x20000,
        VMaxInt = 2147483647
    }

    /// <summary>
    /// A 4-byte value, four 2-byte values and one inline byte make 13 bytes, which the 4-byte
    /// alignment of Size pads to 16 when marshaled. CharSet.Auto affects only string and char
    /// fields, and this struct has none.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal struct FontSpec
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint Size;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public short Weight;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public short Left;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public short Top;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        public short Right;

        /// <summary>
        /// Exactly one byte is placed inline, so an empty Data array cannot be marshaled.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] Data;
    }

    internal enum Direction
    {
        V0,
        V1 = 1,
        V2 = 2
    }

    /// <summary>
    /// V0 to V11 cover 0 to 11; V1Alias and V2Alias repeat 1 and 2, so converting those numbers
    /// back to names may give either spelling.
    /// </summary>
    internal enum TokenKind
    {
        V0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6,
        V7 = 7,
        V8 = 8,
        V9 = 9,
        V10 = 10,
        V11 = 11,
        V1Alias = 1,
        V2Alias = 2
    }

    /// <summary>
    /// Three unsigned 32-bit values, then a char. No CharSet is given, so the marshaler uses its
    /// ANSI default and turns Code into one byte, although the managed field is two bytes.
    /// </summary>
    internal struct CharInfo
    {
        public uint Left;

        public uint Top;

        public uint Length;

        public char Code;
    }

    /// <summary>
    /// Eighteen single bits from 0x1 to 0x20000, followed by three combined masks built from the
    /// lowest bits.
    /// </summary>
    internal enum MenuFlags
    {
        V1 = 1,
        V2 = 2,
        V4 = 4,
        V8 = 8,
        V16 = 0x10,
        V32 = 0x20,
        V64 = 0x40,
        V128 = 0x80,
        V256 = 0x100,
        V512 = 0x200,
        V1024 = 0x400,
        V2048 = 0x800,
        V4096 = 0x1000,
        V8192 = 0x2000,
        V16384 = 0x4000,
        V32768 = 0x8000,
        V65536 = 0x10000,
        V131072 = 0x20000,
        /// <summary>
        /// V3 is V1 | V2. V21 is 0x15, that is V16 | V4 | V1 (16 + 4 + 1). V23 adds V2 to that (21
        /// + 2 = 23).
        /// </summary>
        V3 = 3,
        V21 = 21,
        V23 = 23
    }

    /// <summary>
    /// Only 1 and int.MaxValue have names; zero, the default, has none.
    /// </summary>
    internal enum ToggleState
    {
        V1 = 1,
        VMaxInt = 2147483647

    }

    /// <summary>
    /// Eight unsigned 16-bit fields, 16 bytes with no padding, each limited to 0 through 65535.
    /// Arithmetic on them is done in int, so Right - Left is negative when Left is larger, and
    /// storing a result back needs an explicit cast that wraps out-of-range values in an unchecked
    /// context.
    /// </summary>
    internal struct QuadRect
    {
        public ushort Left;

        public ushort Top;

        public ushort Right;

        public ushort Bottom;

        public ushort Width;

        public ushort Height;

        public ushort Depth;

        public ushort Reserved;
    }

    /// <summary>
    /// Values 1, 2 and int.MaxValue; zero has no name.
    /// </summary>
    internal enum DisplayMode
    {
        V1 = 1,
        V2 = 2,
        VMaxInt = 2147483647

    }

    /// <summary>
    /// Nine values from -7 to 1, declared out of numeric order, which does not change them.
    /// Enum.GetValues sorts by unsigned magnitude, so it lists V0, V1, then VMinus7 up to VMinus1,
    /// since -7 as unsigned is 0xFFFFFFF9 and -1 is 0xFFFFFFFF.
    /// </summary>
    internal enum StatusCode
    {
        VMinus6 = -6,
        VMinus3 = -3,
        VMinus5 = -5,
        V1 = 1,
        VMinus2 = -2,
        V0 = 0,
        VMinus7 = -7,
        VMinus1 = -1,
        VMinus4 = -4
    }

    /// <summary>
    /// V1 is set to 1, and V2 through V6 each take the previous value plus one, giving 2 to 6.
    /// </summary>
    internal enum ImageFormat
    {
        V1 = 1,
        V2,
        V3,
        V4,
        V5,
        V6,
        VMaxInt = 2147483647
    }

    internal enum ScrollMode
    {
        V0,
        V1,
        V2,
        V3
    }

    /// <summary>
    /// Bits 0x1, 0x2 and 0x4, plus int.MaxValue, which already contains all three bits.
    /// </summary>
    internal enum PaintFlags
    {
        V1 = 1,
        V2 = 2,
        V4 = 4,
        VMaxInt = 2147483647

    }

    /// <summary>
    /// Nine contiguous values from 0 to 8, then int.MaxValue.
    /// </summary>
    internal enum ZoomLevel
    {
        V0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6,
        V7 = 7,
        V8 = 8,
        VMaxInt = 2147483647
    }

    /// <summary>
    /// Two unsigned 32-bit fields, 8 bytes; cb takes the structure size, which Marshal.SizeOf
    /// reports as 8.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagDVASPECTINFO
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint cb;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint dwFlags;
    }

    /// <summary>
    /// The Win32 MSG layout with its point split into pt_x and pt_y. The three IntPtr fields make
    /// the size depend on the process: 28 bytes in a 32-bit process, and in a 64-bit one 8 + 4 + 4
    /// of padding + 8 + 8 + 4 + 4 + 4 = 44, padded to 48.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagMSG
    {
        public IntPtr hwnd;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int message;

        public IntPtr wParam;

        public IntPtr lParam;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int time;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int pt_x;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int pt_y;
    }

    /// <summary>
    /// An IOleCommandTarget command entry: cmdID identifies the command, and QueryStatus fills cmdf
    /// with its status flags; 8 bytes.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagOLECMD
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint cmdID;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint cmdf;
    }
    /// <summary>
    /// Five single bits that can be or-ed together; without the Flags attribute,
    /// OLECONTF_EMBEDDINGS | OLECONTF_LINKS prints as 3.
    /// </summary>
    public enum tagOLECONTF
    {
        OLECONTF_EMBEDDINGS = 1,
        OLECONTF_LINKS = 2,
        OLECONTF_OTHERS = 4,
        OLECONTF_ONLYUSER = 8,
        OLECONTF_ONLYIFRUNNING = 0x10
    }

    /// <summary>
    /// lpszVerbName is marshaled as a pointer to a null-terminated UTF-16 string. The struct is
    /// therefore 16 bytes in a 32-bit process and 24 in a 64-bit one, where 4 bytes of padding
    /// follow lVerb.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagOLEVERB
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int lVerb;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
        public string lpszVerbName;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint fuFlags;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U4)]
        public uint grfAttribs;
    }

    /// <summary>
    /// Six ints stored inline, 24 bytes; a widths array with fewer than six elements cannot be
    /// marshaled.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagOleMenuGroupWidths
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 6)]
        public int[] widths;
    }

    /// <summary>
    /// Two signed 32-bit values, 8 bytes, the same layout as tagSIZE and tagSIZEL.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagPOINT
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int X;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int Y;
    }

    /// <summary>
    /// Same 8-byte layout as tagSIZEL, so converting one to the other means copying cx and cy field
    /// by field.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagSIZE
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int cx;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int cy;
    }

    [System.Runtime.InteropServices.ComVisible(true)]
    public struct tagSIZEL
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int cx;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)]
        public int cy;
    }

    /// <summary>
    /// Five contiguous values, 0 to 4.
    /// </summary>
    internal enum ViewMode
    {
        V0 = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4
    }

    /// <summary>
    /// The only enum here backed by uint, so high bits stay positive. Many names repeat 0, 0x10000,
    /// 0x20000 and 0x30000, so mapping one of these values back to a name may return any of its
    /// aliases.
    /// </summary>
    internal enum NativeFlags : uint
    {
        V0 = 0,
        V1 = 1,
        /// <summary>
        /// 2 | 1 evaluates to 3, the two lowest bits together.
        /// </summary>
        V3 = 2 | 1,
        V65536 = 0x10000,
        V0Alias = 0,
        V65536Alias = 0x10000,
        V131072 = 0x20000,
        /// <summary>
        /// 0x10000 | 0x20000 evaluates to 0x30000, which is 196608; the later aliases reach the
        /// same value by naming V131072 in their initializers.
        /// </summary>
        V196608 = 0x10000 | 0x20000,
        V0Alias2 = 0,
        V65536Alias2 = 0x10000,
        V196608Alias = 0x10000 | V131072,
        V0Alias3 = 0,
        V65536Alias3 = 0x10000,
        V131072Alias = 0x20000,
        V196608Alias2 = 0x10000 | V131072,
        V8388608 = 0x800000,
        V65536Alias4 = 0x10000,
        V131072Alias2 = 0x20000,
        V196608Alias3 = 0x10000 | V131072,
        V16 = 0x10,
        V32 = 0x20,
        V64 = 0x40,
        V128 = 0x80,
        V256 = 0x100
    }

    internal enum ShowState
    {
        V0 = 0,
        V1 = 1,
        VMaxInt = 2147483647

    }

    /// <summary>
    /// Values are neither in numeric order nor gap-free: 15 and 16 are declared near the end, and
    /// numbers such as 2129 and 2134 have no member. Enum.IsDefined(typeof(ResourceId), 16) is true
    /// through V16Alias, while 2129 is not defined.
    /// </summary>
    internal enum ResourceId
    {
        V0 = 0,
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6,
        V7 = 7,
        V8 = 8,
        V9 = 9,
        V10 = 10,
        V11 = 11,
        V12 = 12,
        V13 = 13,
        V14 = 14,
        V17 = 17,
        V18 = 18,
        V19 = 19,
        V20 = 20,
        V21Alias = 21,
        V22 = 22,
        V23Alias = 23,
        V24Alias = 24,
        V25Alias = 25,
        V30 = 30,
        V32Alias = 32,
        V33 = 33,
        V34 = 34,
        V35 = 35,
        V36 = 36,
        V37 = 37,
        V38 = 38,
        V39 = 39,
        V40 = 40,
        V41 = 41,
        V42 = 42,
        V44 = 44,
        V45 = 45,
        V46 = 46,
        V47 = 47,
        V48 = 48,
        V49 = 49,
        V50 = 50,
        V51 = 51,
        V52 = 52,
        V53 = 53,
        V54 = 54,
        V55 = 55,
        V56 = 56,
        V57 = 57,
        V58 = 58,
        V59 = 59,
        V60 = 60,
        V61 = 61,
        V62 = 62,
        V63 = 63,
        V64Alias = 64,
        V65 = 65,
        V66 = 66,
        V67 = 67,
        V69 = 69,
        V72 = 72,
        V73 = 73,
        V74 = 74,
        V75 = 75,
        V76 = 76,
        V77 = 77,
        V78 = 78,
        V79 = 79,
        V80 = 80,
        V81 = 81,
        /// <summary>
        /// V81 and V81Alias share 81, and V1Alias and V2Alias later repeat 1 and 2, so a name
        /// lookup for those numbers may return either spelling.
        /// </summary>
        V81Alias = 81,
        V82 = 82,
        V83 = 83,
        V84 = 84,
        V85 = 85,
        V86 = 86,
        V87 = 87,
        V88 = 88,
        V89 = 89,
        V90 = 90,
        V91 = 91,
        V92 = 92,
        V93 = 93,
        V94 = 94,
        V95 = 95,
        V96 = 96,
        V97 = 97,
        V2008 = 2008,
        V2114 = 2114,
        V2115 = 2115,
        V2116 = 2116,
        V2117 = 2117,
        V2118 = 2118,
        V2119 = 2119,
        V2120 = 2120,
        V2121 = 2121,
        V2122 = 2122,
        V2123 = 2123,
        V2124 = 2124,
        V2125 = 2125,
        V2126 = 2126,
        V2127 = 2127,
        V2128 = 2128,
        V2130 = 2130,
        V2131 = 2131,
        V2132 = 2132,
        V2133 = 2133,
        V2135 = 2135,
        V2136 = 2136,
        V2137 = 2137,
        V2139 = 2139,
        V2140 = 2140,
        V2141 = 2141,
        V2142 = 2142,
        V2143 = 2143,
        V2144 = 2144,
        V2145 = 2145,
        V2150 = 2150,
        V2151 = 2151,
        V2152 = 2152,
        V2153 = 2153,
        V2154 = 2154,
        V2155 = 2155,
        V2156 = 2156,
        V2157 = 2157,
        V2158 = 2158,
        V2159 = 2159,
        V2161 = 2161,
        V2162 = 2162,
        V2163 = 2163,
        V2164 = 2164,
        V2165 = 2165,
        V2166 = 2166,
        V2167 = 2167,
        V2168 = 2168,
        V2169 = 2169,
        V2170 = 2170,
        V2171 = 2171,
        V2172 = 2172,
        V2173 = 2173,
        V2174 = 2174,
        V2175 = 2175,
        V2176 = 2176,
        V2177 = 2177,
        V2178 = 2178,
        V2180 = 2180,
        V2181 = 2181,
        V2182 = 2182,
        V2183 = 2183,
        V2184 = 2184,
        V2185 = 2185,
        V2186 = 2186,
        V2187 = 2187,
        V2188 = 2188,
        V2189 = 2189,
        V2190 = 2190,
        V2191 = 2191,
        V2200 = 2200,
        V2201 = 2201,
        V2202 = 2202,
        V2203 = 2203,
        V2204 = 2204,
        V2205 = 2205,
        V2206 = 2206,
        V2207 = 2207,
        V2208 = 2208,
        V2209 = 2209,
        V2210 = 2210,
        V2211 = 2211,
        V2212 = 2212,
        V2213 = 2213,
        V2220 = 2220,
        V2221 = 2221,
        V2222 = 2222,
        V2230 = 2230,
        V2231 = 2231,
        V2232 = 2232,
        V2233 = 2233,
        V2234 = 2234,
        V2235 = 2235,
        V2236 = 2236,
        V2237 = 2237,
        V2238 = 2238,
        V2239 = 2239,
        V2240 = 2240,
        V2241 = 2241,
        V2246 = 2246,
        V2249 = 2249,
        V2247 = 2247,
        V2248 = 2248,
        V2250 = 2250,
        V2251 = 2251,
        V2252 = 2252,
        V2253 = 2253,
        V2254 = 2254,
        V2255 = 2255,
        V2256 = 2256,
        V2257 = 2257,
        V2260 = 2260,
        V2261 = 2261,
        V2262 = 2262,
        V2263 = 2263,
        V2264 = 2264,
        V2265 = 2265,
        V2266 = 2266,
        V2267 = 2267,
        V2268 = 2268,
        V2269 = 2269,
        V2270 = 2270,
        V2271 = 2271,
        V2272 = 2272,
        V2273 = 2273,
        V2274 = 2274,
        V2275 = 2275,
        V2276 = 2276,
        V2277 = 2277,
        V2278 = 2278,
        V2280 = 2280,
        V2282 = 2282,
        V2283 = 2283,
        V2284 = 2284,
        V2287 = 2287,
        V2288 = 2288,
        V2289 = 2289,
        V2290 = 2290,
        V2291 = 2291,
        V2292 = 2292,
        V2295 = 2295,
        V2296 = 2296,
        V2298 = 2298,
        V2300 = 2300,
        V2301 = 2301,
        V2302 = 2302,
        V2310 = 2310,
        V2311 = 2311,
        V2312 = 2312,
        V2313 = 2313,
        V2314 = 2314,
        V2315 = 2315,
        V2316 = 2316,
        V2317 = 2317,
        V2318 = 2318,
        V2327 = 2327,
        V2321 = 2321,
        V2322 = 2322,
        V2323 = 2323,
        V2324 = 2324,
        V2325 = 2325,
        V2326 = 2326,
        V2320 = 2320,
        V2328 = 2328,
        V2329 = 2329,
        V2330 = 2330,
        V2331 = 2331,
        V2332 = 2332,
        V2333 = 2333,
        V2334 = 2334,
        V2335 = 2335,
        V2336 = 2336,
        V2337 = 2337,
        V2338 = 2338,
        V2339 = 2339,
        V2340 = 2340,
        V2341 = 2341,
        V2342 = 2342,
        V2343 = 2343,
        V2344 = 2344,
        V2345 = 2345,
        V2346 = 2346,
        V2350 = 2350,
        V2351 = 2351,
        V2352 = 2352,
        V2353 = 2353,
        V2354 = 2354,
        V2355 = 2355,
        V2356 = 2356,
        V2357 = 2357,
        V2358 = 2358,
        V2370 = 2370,
        V2371 = 2371,
        V2380 = 2380,
        V2381 = 2381,
        V2382 = 2382,
        V2383 = 2383,
        V2384 = 2384,
        V2385 = 2385,
        V2386 = 2386,
        V2387 = 2387,
        V2388 = 2388,
        V2389 = 2389,
        V2390 = 2390,
        V2391 = 2391,
        V2392 = 2392,
        V2393 = 2393,
        V2394 = 2394,
        V2395 = 2395,
        V2396 = 2396,
        V2397 = 2397,
        V2398 = 2398,
        V2400 = 2400,
        V2401 = 2401,
        V2402 = 2402,
        V2403 = 2403,
        V2404 = 2404,
        V2405 = 2405,
        V2406 = 2406,
        V2407 = 2407,
        V2408 = 2408,
        V2411 = 2411,
        V2420 = 2420,
        V2423 = 2423,
        V2425 = 2425,
        V2430 = 2430,
        V2431 = 2431,
        V2432 = 2432,
        V2433 = 2433,
        V2434 = 2434,
        V6046 = 6046,
        V3609 = 3609,
        V3699 = 3699,
        V3700 = 3700,
        V3732 = 3732,
        V3733 = 3733,
        V2000 = 2000,
        V2001 = 2001,
        V70 = 70,
        V71 = 71,
        V2002 = 2002,
        V2003 = 2003,
        V2010 = 2010,
        V2011 = 2011,
        V27 = 27,
        V2004 = 2004,
        V2005 = 2005,
        V2006 = 2006,
        V2007 = 2007,
        V28 = 28,
        V29 = 29,
        V43 = 43,
        V31 = 31,
        V50Alias = 50,
        V68 = 68,
        V2138 = 2138,
        V15 = 15,
        V16Alias = 16,
        V26 = 26,
        /// <summary>
        /// The five negative members, -1 to -5, are declared among positive ones; sorted by
        /// unsigned magnitude, they come after every positive value.
        /// </summary>
        VMinus1 = -1,
        VMinus2 = -2,
        VMinus3 = -3,
        VMinus4 = -4,
        VMinus5 = -5,
        V1Alias = 1,
        V2Alias = 2,
        V7050 = 7050,
        V6049 = 6049,
        V7100 = 7100,
        V7101 = 7101,
        V6037 = 6037,
        V15000 = 15000,
        V15001 = 15001,
        V15002 = 15002,
        V15004 = 15004,
        V15005 = 15005
    }

    /// <summary>
    /// Sequential layout with a 32-bit flag word, two pointer-sized handles, three IMoniker
    /// references and a 32-bit tag. The interface fields make the struct non-blittable, so passing
    /// it to native code requires marshaling, which converts each IMoniker into a COM interface
    /// pointer.
    /// </summary>
    internal struct DocumentInfo
    {
        public uint Flags;

        public IntPtr Handle;

        public IntPtr Owner;

        public IMoniker First;

        public IMoniker Second;

        public IMoniker Third;

        public uint Tag;
    }


    /// <summary>
    /// Four contiguous values from 1 to 4; zero, the default, has no name.
    /// </summary>
    internal enum Layer
    {
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4
    }
}
