/*
 * Keeps one monitor per control in a static dictionary; creating a monitor subscribes it to the
 * control's Layout event, and repeated calls for the same control add nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class MasterLayoutMonitor
	{
		private static Dictionary<Control, MasterLayoutMonitor> Monitors
			= new Dictionary<Control, MasterLayoutMonitor>();

		internal static void EnsureLayoutMonitor(Control c)
		{
			if (!Monitors.ContainsKey(c))
				Monitors.Add(c, new MasterLayoutMonitor(c));
		}

		private MasterLayoutMonitor(Control control)
		{
			if (control == null)
				throw new ArgumentNullException();
			control.Layout += new LayoutEventHandler(ControlLayout);
		}

		private void ControlLayout(object sender, LayoutEventArgs e)
		{
		}
	}
}
