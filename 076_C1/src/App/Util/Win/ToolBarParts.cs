/*
 * Tool bar parts numbered 1 to 6, Button first and SeparatorVert last.
 */
namespace App.Util.Win
{
    internal enum ToolBarParts
    {
        Button = 1,
        DropDownButton,
        SplitButton,
        SplitButtonDropDown,
        Separator,
        SeparatorVert
    }
}
