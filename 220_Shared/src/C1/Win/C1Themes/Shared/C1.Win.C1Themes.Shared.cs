/*
 * Declares internal enumerations for the shared themes code, all without explicit values, so
 * members number from zero in order and the first is each type's default.
 */
namespace C1.Win.C1Themes.Shared
{
    internal enum ThumbType
    {
        Rectangle,

        Rounded,
    }

    internal enum Tile_ScrollBarStyle
    {
        Default,

        System,

        Windows11,
    }

    internal enum TreeViewBorderStyleEnum
    {
        /// <summary>
        /// Being first, this is the zero default rather than None.
        /// </summary>
        ColumnsHeaderOnly,

        None,

        ColumnsLineOnly,

        Full,
    }

    internal enum TreeViewExpandButtonStyle
    {
        System,

        VS2015,

        Windows10,

        Windows11White,

        Windows11Black,

        Office365White,

        Office365Black,
    }

    internal enum WeekTabStyle
    {
        Office2007,

        Office2016,
    }
}
