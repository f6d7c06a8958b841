/*
 * Wraps WinForms mouse event arguments in an input event that handlers can mark handled.
 */
using System.Windows.Forms;

internal class MouseInputEvent : InputEventBase
{
    private readonly MouseEventArgs _mouseEventArgs;

    public MouseInputEvent(MouseEventArgs mouseEventArgs)
    {
        _mouseEventArgs = mouseEventArgs;
    }

    public new MouseEventArgs Cancelled => _mouseEventArgs;
}
