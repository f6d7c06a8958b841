/*
 * Style keys for calendar parts: header, previous and next buttons, day cells and the today area.
 */
namespace C1.Win.Ribbon
{
    internal enum XCalendarStyles
    {
        PaneGrid,
        Header,
        HeaderText,
        PrevButton,
        NextButton,
        PrevNextArrow,
        DayHeader,
        Day,
        DayToday,
        DayTrail,
        DayCell,
        DayCellFocused,
        BottomCell,
        TodayDemo,
        TodayDemoText,
    }
}
