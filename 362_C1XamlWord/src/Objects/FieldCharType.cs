#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    /// <summary>
    /// Parts of a field: Begin, Separate and End mark its bounds, while Code and Text hold the
    /// instruction and the shown result.
    /// </summary>
    internal enum FieldCharType
    {
        Unknown,
        Begin,
        Separate,
        End,
        Code,
        Text
    }
}
