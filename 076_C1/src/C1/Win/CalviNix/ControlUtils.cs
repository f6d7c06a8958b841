/*
 * Two small helpers for Windows Forms code: a null-or-whitespace string test, and a walk up a
 * control's parents that stops at an MDI child.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class ControlUtils
	{
		public static bool IsNullOrBlank(string str)
		{
			return str == null || str.Trim().Length == 0;
		}

		public static Control FindTopLevelControl(Control ctr)
		{
			Control c = ctr;
			while (c.Parent != null && !(c.Parent is MdiClient))
				c = c.Parent;

			return c;
		}
	}
}
