/*
 * Button that runs the normal click handling and then toggles the owning date picker's drop-down.
 */
using C1.Framework;
using System.Windows.Forms;

internal class DropDownButtonElement : ButtonElement
{
    private DatePickerElementBase _parent;
    public DropDownButtonElement(DatePickerElementBase parent)
    {
        _parent = parent;
    }

    protected override void OnClick()
    {
        base.OnClick();

        _parent.ToggleDropDown();
    }
}
