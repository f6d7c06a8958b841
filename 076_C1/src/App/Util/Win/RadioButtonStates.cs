/*
 * Radio button states, unchecked at 1 to 4 and checked at 5 to 8; for example CheckedHot is 6.
 */
namespace App.Util.Win
{
    internal enum RadioButtonStates
    {
        UncheckedNormal = 1,
        UncheckedHot,
        UncheckedPressed,
        UncheckedDisabled,
        CheckedNormal,
        CheckedHot,
        CheckedPressed,
        CheckedDisabled
    }
}
