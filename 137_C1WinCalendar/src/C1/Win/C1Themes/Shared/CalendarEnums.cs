/*
 * Declares two internal enums that list named style choices, one for tree view expand buttons and
 * one for week tabs.
 */
namespace C1.Win.C1Themes.Shared
{
    #region TreeViewExpandButtonStyle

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

    #endregion
    #region WeekTabStyle

    internal enum WeekTabStyle
    {
        Office2007,
        Office2016
    }

    #endregion
}
