/*
 * Names the date and time components, from year down to millisecond, numbered 0 to 8.
 */
namespace C1.DataEngine
{
    public enum DateTimeParts
    {
        Year = 0,
        Month = 1,
        Day = 2,
        DayOfYear = 3,
        DayOfWeek = 4,
        Hour = 5,
        Minute = 6,
        Second = 7,
        Millisecond = 8
    }
}
