/// <summary>
/// Three opacity modes: two transparent variants and opaque.
/// </summary>
internal enum OpacityMode
{
    TransparentADT,

    TransparentPTA,

    Opaque,
}
