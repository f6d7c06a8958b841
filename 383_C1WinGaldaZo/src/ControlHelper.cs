/*
 * Moves keyboard focus onward from a control that currently has focus. It asks each enclosing
 * container, innermost first, to select its next or previous tab stop. When a container has
 * nothing left to select, it climbs to the next container outward.
 */
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal static class ControlHelper
	{
		public static bool MoveFocus(Control focusControl, bool forward)
		{
            if (focusControl.Focused)
            {
                Control currentControl = focusControl;
                ContainerControl cc = null;
                while (currentControl.Parent != null &&
                    (cc = currentControl.Parent.GetContainerControl() as ContainerControl) != null)
                {
                    if (cc is Form)
                    {
                        if (cc.SelectNextControl(cc.ActiveControl, forward, true, true, true))
                            return true;

                        // If the form-level move fails, an MDI child or a form without a parent
                        // form tries once more from its first or last control, this time without
                        // wrapping.
                        if ((cc as Form).IsMdiChild || cc.ParentForm == null)
                            if (cc.SelectNextControl(null, forward, true, true, false))
                                return true;
                    }
                    else
                    {
                        // Non-form containers do not wrap, so stepping past their last control
                        // returns false and the loop moves up to the enclosing container.
                        if (cc.SelectNextControl(cc.ActiveControl, forward, true, true, false))
                            return true;
                    }
                    currentControl = cc;
                }
            }
		    return false;
		}
	}
}
