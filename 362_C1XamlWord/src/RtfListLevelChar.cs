#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Specifies what character will follow a specified level's list number or bullet.
    /// </summary>
    public enum RtfListLevelChar
    {
        /// <summary>
        /// Specifies that a tab will follow the level's number
        /// </summary>
        Tab = 0x00,

        /// <summary>
        /// Specifies that a space will follow the level's number.
        /// </summary>
        Space = 0x01,

        /// <summary>
        /// Specifies that no character will follow the level's number.
        /// </summary>
        Nothing = 0x02
    }
}
