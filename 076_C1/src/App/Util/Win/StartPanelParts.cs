/*
 * Start panel parts numbered 1 to 11 in declared order; for example LogOff is 8 and Preview is 11.
 */
namespace App.Util.Win
{
    internal enum StartPanelParts
    {
        UserPane = 1,
        MorePrograms,
        MoreProgramsArrow,
        ProgList,
        ProgListSeparator,
        PlacesList,
        PlacesListSeparator,
        LogOff,
        LogOffButtons,
        UserPicture,
        Preview
    }
}
