/*
 * Check box states in three groups of four, unchecked, checked and mixed, numbered from 1; for
 * example MixedHot is 10.
 */
namespace App.Util.Win
{
    internal enum CheckBoxStates
    {
        UncheckedNormal = 1,
        UncheckedHot,
        UncheckedPressed,
        UncheckedDisabled,
        CheckedNormal,
        CheckedHot,
        CheckedPressed,
        CheckedDisabled,
        MixedNormal,
        MixedHot,
        MixedPressed,
        MixedDisabled
    }
}
