/*
 * Holds a control that must be an InputControl, checking the type once at construction and keeping
 * it typed for later use.
 */
using System;
using System.Windows.Forms;

#region InputControlHolder
internal class InputControlHolder
{
	internal InputControlHolder(Control control)
	{
		// A null control also fails this type test, so it throws ArgumentException rather than a
		// null reference error.
		if (!(control is InputControl))
			throw new ArgumentException(C1.Win.GaldaZo.GaldaZoStrings.errNoIGaldaZoControl, nameof(control));
		m_Control = (InputControl)control;
	}

	private InputControl m_Control;
}
#endregion
