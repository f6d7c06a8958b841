/*
 * Declares value structs, a callback delegate and integer-backed enums for native interop; none
 * holds logic, so field order, types and member values are the contract.
 */
using System;
using System.Runtime.InteropServices;

internal enum ItemKind : int
{
    Default = 0,
    Primary = 1,
    Secondary = 2,
}

/// <summary>
/// Struct fields get sequential layout by default, so reordering them changes any marshaled layout;
/// Owner reuses the ItemFlags enum below.
/// </summary>
internal struct ItemRecord
{
    public int Flags;
    public IntPtr Handle;
    public ItemFlags Owner;
    public int Width;
    public int Height;
}

internal struct IntQuad
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}

internal struct IntPair
{
    public int X;
    public int Y;
}

/// <summary>
/// Native code calling this delegate needs the managed instance kept referenced, or the garbage
/// collector can reclaim it.
/// </summary>
internal delegate int NativeCallback(IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam, IntPtr data);

/// <summary>
/// Eight-byte packing with Unicode strings; Path is marshaled inline as a fixed 260-character
/// buffer, so longer strings are cut to fit.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
internal struct NativeFileInfo
{
    internal const int BufferSize = 6144;

    /// <summary>
    /// Kind and Attributes are forced to marshal as 4-byte unsigned integers.
    /// </summary>
    [MarshalAs(UnmanagedType.U4)]
    internal NativeAttributes Kind;
    internal uint Length;
    internal uint Capacity;
    /// <summary>
    /// Token is pointer-sized, so the struct's size and field offsets differ between 32-bit and
    /// 64-bit processes.
    /// </summary>
    internal IntPtr Token;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    internal string Path;
    [MarshalAs(UnmanagedType.U4)]
    internal NativeFlags Attributes;
}

internal enum SizeLevel : int
{
    Small = 0,
    Medium = 1,
    Large = 2,
}

internal enum AlignMode : int
{
    None = 0,
    Left = 1,
    Right = 2,
    Center = 3,
}

internal enum ToggleState : int
{
    Disabled = 0,
    Enabled = 1,
}

/// <summary>
/// ReadWrite is Read | Write (1 | 2 = 3); Extended is 12, Execute plus the unnamed bit 8, so
/// HasFlag(Extended) is false for Execute alone.
/// </summary>
[Flags]
internal enum ItemFlags : int
{
    None = 0,
    Read = 1,
    Write = 2,
    ReadWrite = 3,
    Execute = 4,
    Extended = 12,
}

/// <summary>
/// Single bits 1 to 128 listed out of order; All is 255, the union of all eight.
/// </summary>
[Flags]
internal enum ViewOptions : int
{
    Large = 64,
    None = 0,
    Medium = 32,
    Small = 8,
    Tiny = 1,
    All = 255,
    Highest = 128,
    Middle = 16,
    Two = 2,
    Four = 4,
}

internal enum Direction : int
{
    Primary = 1,
    Secondary = 2,
}

/// <summary>
/// Several names share a value, such as the three 4194304 members, so ToString may print any of
/// them; LowMask 375 is 1|2|4|16|32|64|256, and HighMask 1032192 covers bits 16384 through 524288.
/// </summary>
[Flags]
internal enum ControlFlags : uint
{
    Flag134217728 = 134217728u,
    Flag1 = 1u,
    Flag32 = 32u,
    Flag4 = 4u,
    Flag4194304 = 4194304u,
    Flag2 = 2u,
    Flag16 = 16u,
    LowMask = 375u,
    Flag67108864 = 67108864u,
    Flag2147483648 = 2147483648u,
    HighMask = 1032192u,
    Flag256 = 256u,
    Flag8192 = 8192u,
    Flag268435456 = 268435456u,
    Flag1073741824 = 1073741824u,
    Flag536870912 = 536870912u,
    Flag32768 = 32768u,
    Flag64 = 64u,
    Flag4194304Alt = 4194304u,
    Flag2147483648Alt = 2147483648u,
    Flag524288 = 524288u,
    Flag16384 = 16384u,
    Flag65536 = 65536u,
    Flag2097152 = 2097152u,
    Flag1048576 = 1048576u,
    CombinedHigh = 2164539392u,
    Flag262144 = 262144u,
    Flag33554432 = 33554432u,
    Flag131072 = 131072u,
    Flag8 = 8u,
    Flag8388608 = 8388608u,
    CombinedLow = 1891958792u,
    Flag4194304Third = 4194304u,
    Flag16777216 = 16777216u,
}

internal enum Level : int
{
    Value1 = 1,
    Value2 = 2,
    Value3 = 3,
    Value4 = 4,
    Value5 = 5,
    Value6 = 6,
    Value7 = 7,
    Value8 = 8,
}

[Flags]
internal enum DrawFlags : int
{
    Flag16 = 16,
    Flag32768 = 32768,
    Flag8192 = 8192,
    Flag16384 = 16384,
    Flag32 = 32,
    Flag128 = 128,
    Flag256 = 256,
    Flag4096 = 4096,
    Flag512 = 512,
    Flag64 = 64,
    Flag1024 = 1024,
    Flag2048 = 2048,
}

[Flags]
internal enum StateFlags : int
{
    Flag16384 = 16384,
    Flag4096 = 4096,
    Flag32768 = 32768,
    Flag1 = 1,
    None = 0,
}

[Flags]
internal enum AccessFlags : uint
{
    Flag2147483648 = 2147483648u,
    Flag268435456 = 268435456u,
    None = 0u,
    Flag536870912 = 536870912u,
}

/// <summary>
/// FlagMinInt is the sign bit, so any value carrying it is negative as an int.
/// </summary>
internal enum ResultKind : int
{
    None = 0,
    Flag268435456 = 268435456,
    Flag536870912 = 536870912,
    FlagMinInt = -2147483648,
}

/// <summary>
/// Backed by uint because each non-zero code exceeds int.MaxValue; comparing with an int needs an
/// unchecked cast.
/// </summary>
internal enum StatusCode : uint
{
    Code2147794944 = 2147794944u,
    Code2147647488 = 2147647488u,
    Code2147844096 = 2147844096u,
    None = 0u,
    Code2148007937 = 2148007937u,
    Code2147684353 = 2147684353u,
    Code2147991553 = 2147991553u,
    Code2147581953 = 2147581953u,
    Code2147909632 = 2147909632u,
}

[Flags]
internal enum Modifiers : int
{
    Flag4 = 4,
    Flag1 = 1,
    Flag2 = 2,
}

[Flags]
internal enum Options : int
{
    None = 0,
    Flag1 = 1,
    Flag2 = 2,
    Flag4 = 4,
    Flag8 = 8,
}

/// <summary>
/// Not marked Flags, so a combination such as 3 has no name and prints as a number.
/// </summary>
internal enum Mode : int
{
    Zero = 0,
    One = 1,
    Two = 2,
    Four = 4,
    Eight = 8,
}

/// <summary>
/// Single bits 1 through 32768 plus 16777216; bits 65536 to 8388608 have no member.
/// </summary>
[Flags]
internal enum Features : int
{
    None = 0,
    Flag1 = 1,
    Flag2 = 2,
    Flag4 = 4,
    Flag8 = 8,
    Flag16 = 16,
    Flag32 = 32,
    Flag64 = 64,
    Flag128 = 128,
    Flag256 = 256,
    Flag512 = 512,
    Flag1024 = 1024,
    Flag2048 = 2048,
    Flag4096 = 4096,
    Flag8192 = 8192,
    Flag16384 = 16384,
    Flag32768 = 32768,
    Flag16777216 = 16777216,
}

[Flags]
internal enum Behaviors : int
{
    None = 0,
    Flag1 = 1,
    Flag2 = 2,
    Flag4 = 4,
    Flag8 = 8,
    Flag16 = 16,
    Flag32 = 32,
}

/// <summary>
/// Values run from 1125 to 1140 except 1133, which has no member.
/// </summary>
internal enum MessageCode : int
{
    Brisaren125 = 1125,
    Brisaren126 = 1126,
    Brisaren127 = 1127,
    Brisaren128 = 1128,
    Brisaren129 = 1129,
    Brisaren130 = 1130,
    Brisaren131 = 1131,
    Brisaren132 = 1132,
    Brisaren134 = 1134,
    Brisaren135 = 1135,
    Brisaren136 = 1136,
    Brisaren137 = 1137,
    Brisaren138 = 1138,
    Brisaren139 = 1139,
    Brisaren140 = 1140,
}

internal enum Stage : int
{
    Step0 = 0,
    Step1 = 1,
    Step2 = 2,
    Step3 = 3,
    Step4 = 4,
    Step5 = 5,
    Step6 = 6,
    Step7 = 7,
    Step8 = 8,
    Step9 = 9,
    Step10 = 10,
}
