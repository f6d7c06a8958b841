// A styled control's state (ControlState: 519's button and check box controls) as the flags the form-field
// renderers draw by (019's RenderFlags: b focused, c pressed, d hot, e disabled, f read-only, g the default button,
// h checked; a check box in the third state sets i, which the visual-style renderer reads as mixed, and j, which
// the classic and Acrobat renderers do). Written from those callers.
internal static class ControlStateFlags
{
    public static RenderFlags ToRenderFlags(this ControlState state)
    {
        RenderFlags flags = RenderFlags.a;
        if ((state & ControlState.Focused) != 0)
            flags |= RenderFlags.b;
        if ((state & ControlState.Pressed) != 0)
            flags |= RenderFlags.c;
        if ((state & ControlState.Hot) != 0)
            flags |= RenderFlags.d;
        if ((state & ControlState.Disabled) != 0)
            flags |= RenderFlags.e;
        if ((state & ControlState.ReadOnly) != 0)
            flags |= RenderFlags.f;
        if ((state & ControlState.Default) != 0)
            flags |= RenderFlags.g;
        if ((state & ControlState.Checked) != 0)
            flags |= RenderFlags.h;
        if ((state & ControlState.Indeterminate) != 0)
            flags |= RenderFlags.i | RenderFlags.j;
        return flags;
    }
}
