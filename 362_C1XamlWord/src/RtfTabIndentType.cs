#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Tab stop kinds, where Clear is zero and removes a stop instead of setting one.
    /// </summary>
    internal enum RtfTabIndentType
    {
        Clear = 0,
        Left = 1,
        Center = 2,
        Right = 3,
    }
}
