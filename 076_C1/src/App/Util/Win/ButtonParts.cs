/*
 * Button part numbers counting up from one, PushButton 1 to UserButton 5.
 */
namespace App.Util.Win
{
    internal enum ButtonParts
    {
        PushButton = 1,
        RadioButton,
        CheckBox,
        GroupBox,
        UserButton
    }
}
