/*
 * Moves keyboard focus from a focused control to the next or previous tab stop, walking outward
 * through its enclosing container controls until one of them can select another control. It
 * returns false if the control was not focused or no container moved the focus.
 */
using System.Windows.Forms;
using C1.Win.C1Themes.Shared;
namespace C1.Win.GaldaZo
{
    internal static class ControlHelper
    {
        public static bool MoveFocus(Control focusControl, bool forward)
        {
            if (focusControl.Focused)
            {
                Control currentControl = focusControl;
                ContainerControl containerControl = null;
                // Non-form containers search without wrapping, so reaching their last stop fails
                // and focus passes up to the enclosing container; a form wraps, and an MDI child
                // or top-level form also retries from its first stop.
                while (currentControl.Parent != null && (containerControl = currentControl.Parent.GetContainerControl() as ContainerControl) != null)
                {
                    if (containerControl is Form)
                    {
                        if (containerControl.SelectNextControl(containerControl.ActiveControl, forward, true, true, true))
                            return true;
                        if ((((Form)containerControl).IsMdiChild || containerControl.ParentForm == null) && containerControl.SelectNextControl(null, forward, true, true, false))
                            return true;
                    }
                    else if (containerControl.SelectNextControl(containerControl.ActiveControl, forward, true, true, false))
                        return true;
                    currentControl = containerControl;
                }
            }
            return false;
        }
    }
}
