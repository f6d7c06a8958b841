/*
 * Moves focus from a focused control to the next or previous tab stop, asking each enclosing
 * container in turn and returning false if none selects anything.
 */
using System.Windows.Forms;
using System.Runtime;

internal static class FocusNavigation {
	public static bool TrySelectNextControl(Control control, bool forward)
	{
		if (control.Focused)
		{
			Control current = control;
			ContainerControl containerControl = null;
			while (current.Parent != null && (containerControl = (current.Parent.GetContainerControl() as ContainerControl)) != null)
			{
				if (containerControl is Form)
				{
					if (containerControl.SelectNextControl(containerControl.ActiveControl, forward, true, true, true))
					{
						return true;
					}
					if ((((containerControl as Form).IsMdiChild || containerControl.ParentForm == null) && containerControl.SelectNextControl(null, forward, true, true, false)))
					{
						return true;
					}
				}
				else
				{
					// No wrap here, so the search fails at the container's end and climbs to the
					// parent.
					if (containerControl.SelectNextControl(containerControl.ActiveControl, forward, true, true, false))
					{
						return true;
					}
				}
				current = containerControl;
			}
		}
		return false;
	}
}
