/*
 * Wraps a host control as IInputBehavior, and its constructor rejects controls that do not
 * implement it.
 */
using System;
using System.Windows.Forms;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;

internal class ControlHandle
{
	internal ControlHandle(Control control)
	{
		if (!(control is IInputBehavior))
			throw new ArgumentException(GaldaZoStrings.errNoIGaldaZoControl, "control");
		m_galdaZoControl = (IInputBehavior)control;
	}

	private IInputBehavior m_galdaZoControl;
}
