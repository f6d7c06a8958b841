/*
 * Combo box parts; its only member, DropDownButton, has the value 1.
 */
namespace App.Util.Win
{
    internal enum ComboBoxParts
    {
        DropDownButton = 1
    }
}
